namespace SBO.DI
{
    /// <summary>
    /// Names of the client's tables that the business object helpers query.
    /// </summary>
    public struct CompanyTables
    {
        public const string OACT = "OACT";
        public const string OCRD = "OCRD";
        public const string OINS = "OINS";
        public const string OSCL = "OSCL";
    }
}
