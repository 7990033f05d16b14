namespace SBO.UI.Events
{
    /// <summary>
    /// Fills default values into a form opened as a history (log instance) view, before its data
    /// is loaded (B1ItemEvent.SetupLogInstanceOpen).
    /// </summary>
    public delegate void LogInstanceOpenPrepareDefaultValuesDelegate(B1Form logInstanceForm);

    /// <summary>
    /// Runs after a history (log instance) view has been loaded (B1ItemEvent.SetupLogInstanceOpen).
    /// </summary>
    public delegate void LogInstanceOpenAdditionalActionsDelegate(B1Form logInstanceForm, LogInstanceOpenEventArgs e);
}
