namespace QuickCreate.Model
{
    /// <summary>
    /// Where a configured user-defined field lives: the master data header (OCRD or OITM), the
    /// business partner's addresses (CRD1) or contact persons (OCPR). The item window asks for
    /// Header and the item controller for StandardItemMaster: both name the same section.
    /// </summary>
    public enum UdfSource
    {
        Header,
        StandardItemMaster = Header,
        Addresses,
        ContactPersons
    }
}
