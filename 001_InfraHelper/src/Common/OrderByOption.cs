namespace Infra.Helper.Common
{
    /// <summary>
    /// Define sort order in OrderByParam, it should be underlying db order. 
    /// </summary>
    public enum OrderByOption
    {
        Asc = 0,
        Desc = 1
    }
}
