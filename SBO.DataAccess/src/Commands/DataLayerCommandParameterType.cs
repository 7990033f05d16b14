namespace SBO.DataAccess
{
    /// <summary>The CLR type a command parameter carries.</summary>
    public enum DataLayerCommandParameterType
    {
        String = 0,
        Integer = 1,
        Double = 2,
        Decimal = 3,
        DateTime = 4
    }
}
