namespace alsaNia.Shared.Model
{
    /// <summary>
    /// Object type codes of the sales documents the payment code reads, named after their header
    /// tables (constants, so they can be used as switch labels).
    /// </summary>
    public static class ObjectsTypes
    {
        public const string OINV = "13";
        public const string ORIN = "14";
        public const string ODLN = "15";
        public const string ORDN = "16";
        public const string ORDR = "17";
        public const string OQUT = "23";
        public const string ODPI = "203";
    }
}
