/*
 * Parameter kinds; zero is NotImplementd, the default for an unset field.
 */
namespace Infra.Helper.DataAccess
{
    public enum DBParamType
    {
        NotImplementd = 0,
        InParameter = 1,
        OutParameter = 2,
        InOutParameter = 3,
        RefCursor = 4,
        UdtInParameter = 5
    }
}
