namespace SBO.DataAccess
{
    /// <summary>
    /// How a DateTime parameter is sent: as a date (DateTime) or as the text
    /// "yyyyMMdd HH:mm:ss:fff" (DateTimeAsString). The providers' switches handle these two; the
    /// other names the parts use are the date form and share its value.
    /// </summary>
    public enum DateTimeParameterOptions
    {
        DateTime = 0,
        DateOnly = DateTime,
        OnlyDatePartWithZeroedTime = DateTime,
        OnlyReturnDateValueIfItDiffersFromDefaultDate = DateTime,
        ParameterTypeInputOutputVariableOnStoredProceduresOnly = DateTime,
        DateTimeAsString = 1
    }
}
