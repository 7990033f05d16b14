namespace UniversalFunctions.Public.FileExporter
{
    /// <summary>
    /// Implemented by user C# that supplies a file exporter's header data (see
    /// CSharpTemplateController.GetHeaderDataTemplateCSharp). The class needs a public
    /// parameterless constructor.
    /// </summary>
    public interface IHeaderSourceData
    {
        void CreateHeaderSourceData(HeaderSourceDataParameters paramters);
    }
}
