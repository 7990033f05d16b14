namespace SBO.Feedback.Model
{
    /// <summary>
    /// The type of a feedback statistics entry's value (ModuleEntry, ModuleController.TransformValue).
    /// </summary>
    public enum ValueType
    {
        String,
        Integer,
        Double,
        Boolean,
        DateTime,
    }
}
