namespace SBO.DataAccess
{
    /// <summary>
    /// The kind of a result column. The parts' switches use several names for each kind and never
    /// two of one kind together, so the names of a kind share its value (a floating or decimal
    /// number is one kind). Numbered from 1 as 016's SqlColumnFormatType, which is cast from it.
    /// </summary>
    public enum DataLayerColumnType
    {
        String = 1,
        Text = String,

        Integer = 2,
        Int = Integer,

        Double = 3,
        Decimal = Double,
        NUMBER = Double,

        DateTime = 4,
        Date = DateTime,
        DATE = DateTime
    }
}
