namespace SBO.UI
{
    /// <summary>
    /// Where a user control's first item goes relative to another item (B1UserControl.PlaceFirstItem).
    /// </summary>
    public enum B1UserControlPlacementRule
    {
        Below,
        Above,
        LeftTo,
        RightTo,
    }
}
