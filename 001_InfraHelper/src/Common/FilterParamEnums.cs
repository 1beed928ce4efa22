namespace Infra.Helper.Common
{
    /// <summary>
    /// Define Filter and Expression with Operator in FilterParam, it should be underlying db opertor. 
    /// </summary>
    public enum FilterOperatorOption
    {
        IsLessThan = 0,
        IsLessThanOrEqualTo = 1,
        IsEqualTo = 2,
        IsNotEqualTo = 3,
        IsGreaterThanOrEqualTo = 4,
        IsGreaterThan = 5,
        StartsWith = 6,
        EndsWith = 7,
        Contains = 8,
        IsContainedIn = 9,
        IsContainedNotIn = 10
    }

    public enum FilterDataType
    {
        None = 0,
        VarChar = 1,
        Number = 2,
        DateTime = 3,
        Char = 4
    }
}
