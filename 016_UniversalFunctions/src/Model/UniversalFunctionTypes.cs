// The function type numbers go by several names in this part: UniversalFunctionTypes,
// ConfigurationType, UfFunctionType and, as configuration form panes, TabOrder. They are one set.
global using ConfigurationType = UniversalFunctions.UniversalFunctionTypes;
global using UfFunctionType = UniversalFunctions.UniversalFunctionTypes;
global using TabOrder = UniversalFunctions.UniversalFunctionTypes;

namespace UniversalFunctions
{
    /// <summary>
    /// Function type numbers. U_BOY_FUNC stores them zero-padded (Module.GetPaneLevelAsString), and
    /// the configuration form shows each type on the pane of the same number.
    /// </summary>
    public static class UniversalFunctionTypes
    {
        public const int MustHaveValue = 1;
        public const int MustHaveSpecificValueFunction = MustHaveValue;
        public const int Message = 2;
        public const int SqlReport = 3;
        public const int ContentCreator = 4;
        public const int ExternalLauncher = 5;
        public const int Macro = 6;
        public const int CrystalReport = 7;
        public const int DynamicCode = 8;
        public const int LineLoop = 9;
        public const int FileExporter = 10;
        public const int FileImporter = 11;
        public const int Dashboard = 12;
    }

    /// <summary>
    /// Character codes the client reports in B1ItemEvent.CharPressed.
    /// </summary>
    public enum SystemKeys
    {
        Tab = 9
    }
}
