namespace UniversalFunctions.Public.FileExporter
{
    /// <summary>
    /// Implemented by user C# that marks an exported document as handled (see
    /// CSharpTemplateController.GetMarkAsHandledTemplateCSharp). The class needs a public
    /// parameterless constructor.
    /// </summary>
    public interface IMarkAsHandled
    {
        void MarkAsHandled(MarkAsHandledParameters parameters);
    }
}
