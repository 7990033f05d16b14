namespace SBO.DataAccess
{
    /// <summary>
    /// The kind of a result column. The parts' switches use several names for each kind and never
    /// two of one kind together, so the names of a kind share its value (a floating or decimal
    /// number is one kind).
    /// </summary>
    public enum DataLayerColumnType
    {
        String = 0,
        Text = String,

        Integer = 1,
        Int = Integer,

        Double = 2,
        Decimal = Double,
        NUMBER = Double,

        DateTime = 3,
        Date = DateTime,
        DATE = DateTime
    }
}
