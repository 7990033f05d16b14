namespace UniversalFunctions.Public.FileExporter
{
    /// <summary>
    /// Implemented by user C# that supplies a file exporter's line data (see
    /// CSharpTemplateController.GetLineDataTemplateCSharp). The class needs a public
    /// parameterless constructor.
    /// </summary>
    public interface ILineSourceData
    {
        void CreateLineSourceData(LineSourceDataParameters paramters);
    }
}
