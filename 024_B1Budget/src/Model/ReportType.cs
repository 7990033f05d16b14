namespace B1Budget.Model
{
    /// <summary>
    /// Rapporttype
    /// </summary>
    public enum ReportType
    {
        /// <summary>
        /// Månedlig
        /// </summary>
        Monthly = 1,
        /// <summary>
        /// Kvartalsvis
        /// </summary>
        Quarterly = 2
    }
}
