namespace B1Budget.Model
{
    /// <summary>
    /// Debit eller Credit
    /// </summary>
    public enum DebitCredit
    {
        /// <summary>
        /// Debit
        /// </summary>
        Debit,
        /// <summary>
        /// Credit
        /// </summary>
        Credit
    }
}
