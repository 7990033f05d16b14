namespace SBO.Feedback.Model
{
    /// <summary>
    /// How a feedback statistics entry combines with the value already reported for its key; it is
    /// written into the feedback data as its number (ModuleController).
    /// </summary>
    public enum Operation
    {
        Overwrite = 0,
        Add,
        Static,
        Addition,
        Increment,
        Sum,
        Total,
        IncrementCount,
        Ignore,
        Count,
        Average,
        SummationLifetime,
        Plus,
        Max,
        FirstOccurence,
        Replace,
        JustReport,
        Set,
        Increasing,
        Avg,
        Save,
        Amount,
    }
}
