namespace QuickCreate.Control.NNM
{
    /// <summary>
    /// The address kind fetchCompany returns a company with; -1 asks for the company's default
    /// address, as the lookup by TDC id in NnmSearchController does.
    /// </summary>
    public enum AddressType
    {
        DefaultAddress = -1
    }
}
