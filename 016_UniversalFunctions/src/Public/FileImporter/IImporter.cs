using Elderix.Utilities.FileHandler.Model;

namespace UniversalFunctions.Public.FileImporter
{
    /// <summary>
    /// Implemented by user C# that imports one file (see
    /// CSharpImportTemplateController.GetImportTemplate). The class needs a public parameterless
    /// constructor.
    /// </summary>
    public interface IImporter
    {
        FileHandlerResultEntry Import(FileHandlerParameters parameters);
    }
}
