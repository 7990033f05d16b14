namespace SBO
{
    /// <summary>
    /// How a mapped property's value is read and written. ObjectGeneratorHelper.GetTypeOfProperty
    /// gives one value per property type; the readers and writers name the same value in their
    /// own words (String/SystemString/Alpha, Integer/Int/SystemInteger, ...), so those names
    /// share a value. The remaining names are distinct.
    /// </summary>
    public enum B1ValueType
    {
        String = 0,
        SystemString = String,
        Alpha = String,

        Integer = 1,
        Int = Integer,
        SystemInteger = Integer,

        Double = 2,
        SystemDouble = Double,
        Float = Double,

        Decimal = 3,
        SystemDecimal = Decimal,
        Currency = Decimal,

        DateTime = 4,
        SystemDateTime = DateTime,
        Date = DateTime,

        Boolean = 5,
        SystemBoolean = Boolean,
        YesNoLetter = Boolean,

        /// <summary>A property of the framework's time-of-day type (B1Time).</summary>
        B1Time = 6,
        Time = B1Time,
        SystemTime = B1Time,

        /// <summary>An enum property, stored as its underlying integer.</summary>
        Enum = 7,
        UserInteger = Enum,

        Object = 8,

        NullableInteger = 9,
        IntegerNullable = NullableInteger,
        NullableFloat = 10,
        NullableCurrency = 11,
        NullableDateTime = 12,
        NullableDate = NullableDateTime,
        NullableYesNoLetter = 13,

        Hour = 14,
        DateAsTime = 15,
        StringConditionSetAsYorN = 16,
        IntegerConditionSetAsYorN = 17,
        ReadOnly = 18,
        SurrogateColumn = 19,
        CharacterASCII7BitToTransferToCOMRestrictedEnvironments = 20,
        DocumentEntry = 21,
        UserString = 22,
        UserDouble = 23,
        UserDecimal = 24,
        UserDatetime = 25,
        UserBoolean = 26
    }
}
