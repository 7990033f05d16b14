namespace B1Budget.Model
{
    /// <summary>
    /// Typer af budgetter
    /// </summary>
    public enum BudgetType
    {
        /// <summary>
        /// Budgetter på kundegrupper / leverandørgrupper
        /// </summary>
        BusinessPartnerGroup = 1,
        /// <summary>
        /// Budgetter på kunder / leverandører
        /// </summary>
        BusinessPartner = 2,
        /// <summary>
        /// Budgetter på artikelgrupper
        /// </summary>
        ItemGroup = 3,
        /// <summary>
        /// Budgetter på Varer
        /// </summary>
        Item = 4,
        /// <summary>
        /// Budgetter på konti
        /// </summary>
        GlAccount = 5
    }
}
