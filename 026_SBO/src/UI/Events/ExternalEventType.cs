namespace SBO.UI.Events
{
    /// <summary>
    /// What an external event (sent by another add-on through the named pipe) reports. The
    /// names the modules compare with for "a form was loaded" share one value.
    /// </summary>
    public enum ExternalEventType
    {
        AddonFormLoaded = 0,
        B1FormClosed = 1,
        OnFormInitialized = AddonFormLoaded,
        OnFormVisible = AddonFormLoaded,
        FormLayoutImported = AddonFormLoaded,
        DocumentLoaded = AddonFormLoaded,
    }
}
