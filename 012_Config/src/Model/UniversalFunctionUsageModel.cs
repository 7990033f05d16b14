/*
 * Pairs a universal function code with the place where it is used and turns that place into a
 * translated display label. Most locations map to a fixed translation, the dashboard label
 * includes the code, and any other location gives an empty label.
 */
namespace Config.Model
{
    public class UniversalFunctionUsageModel
    {
        public UniversalFunctionUsageModel(string code, UniversalFunctionUsageLocations universalFunctionUsageLocations)
        {
            Code = code;
            UniversalFunctionUsageLocations = universalFunctionUsageLocations;
        }

        public string Code { get; private set; }
        public UniversalFunctionUsageLocations UniversalFunctionUsageLocations { get; private set; }

        /// <summary>
        /// Computed on each read from the location, so it follows the current translation texts.
        /// </summary>
        public string Type
        {
            get
            {
                switch (UniversalFunctionUsageLocations)
                {
                    case UniversalFunctionUsageLocations.B1ValidationSystem:
                        return LRF.Translation.B1Validation;
                    case UniversalFunctionUsageLocations.FunctionButtons:
                        return LRF.Translation.FunctionButton;
                    case UniversalFunctionUsageLocations.FunctionButtonMultiButton:
                        return LRF.Translation.FunctionButtonMultiButton;
                    case UniversalFunctionUsageLocations.RightClickMenuCreator:
                        return LRF.Translation.RightClickMenuCreator;
                    case UniversalFunctionUsageLocations.ItemPlacementTool:
                        return LRF.Translation.ItemPlacementTool;
                    case UniversalFunctionUsageLocations.AddAndEditMenues:
                        return LRF.Translation.AddAndEditMenus;
                    case UniversalFunctionUsageLocations.B1Search:
                        return LRF.Translation.B1Search;
                    case UniversalFunctionUsageLocations.UniversalFunction:
                        return LRF.Translation.UniversalFunction;
                    case UniversalFunctionUsageLocations.UniversalFunctionBatch:
                        return LRF.Translation.UniversalFunctionBatch;
                    case UniversalFunctionUsageLocations.DashBoard:
                        // Only this label depends on Code: the code is put into the translated
                        // text's format placeholder, for example naming the widgets that use
                        // "UF01".
                        return string.Format(LRF.Translation.DashBoardUsedByWidgets, Code);
                    default:
                        // Locations without a case here show an empty label rather than throwing.
                        return string.Empty;
                }
            }
        }
    }
}
