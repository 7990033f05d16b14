namespace UniversalFunctions.Model
{
    /// <summary>
    /// When a line loop's final-result function runs. Stored as a number in U_BOY_LL_FRC.
    /// </summary>
    public enum ConfigurationLineLoopFinalResultCondition
    {
        DoNotExecute = 1,
        AlwaysExecute = 2,
        ExecuteIfConditionMet = 3,
        ExecuteIfNotEmpty = 4
    }

    /// <summary>
    /// How the final result is compared with the compare value. Stored as a number in
    /// U_BOY_LL_FRCT.
    /// </summary>
    public enum ConfigurationLineLoopFinalResultCompareType
    {
        Contains = 1,
        EndsWith = 2,
        Equal = 3,
        GreaterThan = 4,
        GreaterThanOrEqual = 5,
        LessThan = 6,
        LessThanOrEqual = 7,
        NotContains = 8,
        NotEndsWith = 9,
        NotEqual = 10,
        NotStartWith = 11,
        StartsWith = 12,
        Between = 13
    }

    /// <summary>
    /// Whether the final result is compared as text or as a number. Stored as a number in
    /// U_BOY_LL_FRCVT.
    /// </summary>
    public enum ConfigurationLineLoopFinalResultCompareValueType
    {
        String = 1,
        Numeric = 2
    }
}
