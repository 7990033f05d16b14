/*
 * Finds every configuration across the add-on's modules that refers to a given universal function
 * code, and opens the configuration window for a chosen hit.
 * GetConfigurationsThereUseUniversalFunction runs twelve private lookups in parallel and merges
 * their lists. Each lookup returns UniversalFunctionUsageModel entries that pair an identifier
 * with a UniversalFunctionUsageLocations value. OpenWindowWhereUniversalFunctionisUsed takes such
 * a pair back and routes it to that location's form, so the identifier each lookup stores must be
 * what the matching form expects. Most lookups return nothing when their module is switched off in
 * the general configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.UI;
using UniversalFunctions.Control;
using Config.LRF;
using Config.Model;

namespace Config.Controller
{
    public class UniversalFunctionUsageController
    {
        /// <summary>
        /// Returns an empty list when nothing refers to the code. The order of entries depends on
        /// which lookup finishes first, so callers should not rely on it.
        /// </summary>
        public List<UniversalFunctionUsageModel> GetConfigurationsThereUseUniversalFunction(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();
            // Each lookup builds its own list, and only this merge touches the shared one. The
            // lock is needed because List<T> does not support concurrent AddRange calls.
            Action<List<UniversalFunctionUsageModel>> add = found =>
            {
                lock (results)
                {
                    results.AddRange(found);
                }
            };

            // Parallel.Invoke waits for all twelve delegates. If any lookup throws, the exceptions
            // surface together as an AggregateException once the others finish, and no partial
            // result is returned.
            System.Threading.Tasks.Parallel.Invoke(
                () => add(this.GetB1ValidationsConfigurationsWithUf(ufCode)),
                () => add(this.GetFunctionButtonConfigurationsWithUf(ufCode)),
                () => add(this.GetRightClickMenuCreatorConfigurationsWithUf(ufCode)),
                () => add(this.GetItemPlacementToolConfigurationsWithUf(ufCode)),
                () => add(this.GetB1SearchConfigurationsWithUf(ufCode)),
                () => add(this.GetUniversalFunctionBatchConfigurationsWithUf(ufCode)),
                () => add(this.GetUniversalFunctionConfigurationsWithUfSqlReport(ufCode)),
                () => add(this.GetUniversalFunctionConfigurationsWithUfLineLoop(ufCode)),
                () => add(this.GetUniversalFunctionConfigurationsWithUfMacro(ufCode)),
                () => add(this.GetMultiFunctionButtonConfigurationsWithUf(ufCode)),
                () => add(this.GetDashBoardConfigurationsWithUf(ufCode)),
                () => add(this.GetAddAndEditMenusConfigurationsWithUf(ufCode)));

            return results;
        }

        /// <summary>
        /// A universal function matches when its line loop names ufCode in any of these places: the
        /// first-pass or line-pass function of its unconditional action, the same fields of any
        /// SQL-condition line action, or the function executed by any final result.
        /// </summary>
        private List<UniversalFunctionUsageModel> GetUniversalFunctionConfigurationsWithUfLineLoop(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            foreach (var config in UniversalFunctions.Control.ConfigurationController.GetConfigurations().
                Where(x => x.Value.LineLoop != null &&
                          (x.Value.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.FirstPassUniversalFunction == ufCode ||
                           x.Value.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction == ufCode ||
                           x.Value.LineLoop.SqlCondition.LineActions.Any(y => y.UniversalFunctions.FirstPassUniversalFunction == ufCode ||
                           y.UniversalFunctions.LinePassUniversalFunction == ufCode) ||
                           x.Value.LineLoop.FinalResults.Any(z => z.UniversalFunctionToExecute == ufCode))).ToList())
            {
                results.Add(new UniversalFunctionUsageModel(config.Value.Code, UniversalFunctionUsageLocations.UniversalFunction));
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetUniversalFunctionConfigurationsWithUfSqlReport(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            // Looks for the token [LB:code] in the SQL report format; for ufCode "PRICE" the
            // searched text is "[LB:PRICE]". Contains is an ordinal, case-sensitive test, and
            // blank or missing formats are filtered out before it is called.
            foreach (var config in UniversalFunctions.Control.ConfigurationController.GetConfigurations().Where(x => !string.IsNullOrWhiteSpace(x.Value.SqlReport?.Format) && x.Value.SqlReport.Format.Contains(string.Format("{0}LB:{1}{2}", "[", ufCode, "]"))).ToList())
            {
                results.Add(new UniversalFunctionUsageModel(config.Value.Code, UniversalFunctionUsageLocations.UniversalFunction));
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetUniversalFunctionConfigurationsWithUfMacro(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            // Searches the macro text for UF(code), e.g. "UF(PRICE)" for ufCode "PRICE". A null or
            // whitespace macro is filtered out first.
            foreach (var config in UniversalFunctions.Control.ConfigurationController.GetConfigurations().Where(x => !string.IsNullOrWhiteSpace(x.Value.Macro?.Macro) && x.Value.Macro.Macro.Contains(string.Format("{0}({1})", "UF", ufCode))).ToList())
            {
                results.Add(new UniversalFunctionUsageModel(config.Value.Code, UniversalFunctionUsageLocations.UniversalFunction));
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetUniversalFunctionBatchConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            // Batches are checked without any module flag, and the batch's own Code is what
            // BatchConfigurationForm is later opened with.
            foreach (var config in UniversalFunctionBatchController.GetConfigurations().Where(x => x.UniversalFunction == ufCode).ToList())
            {
                results.Add(new UniversalFunctionUsageModel(config.Code, UniversalFunctionUsageLocations.UniversalFunctionBatch));
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetB1SearchConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            // Reads the general configuration on every call. When B1 Search is disabled this
            // lookup contributes nothing, even if stored customizations refer to the code.
            if (ConfigurationController.GetConfiguration().UseB1Search)
            {
                foreach (var config in B1Search.Control.SearchCustomizationController.Instance.GetConfigurations().Where(x => x.Value.UniversalFunction == ufCode).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.Value.Code, UniversalFunctionUsageLocations.B1Search));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetRightClickMenuCreatorConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseRightClickMenuCreator)
            {
                // A menu matches when it calls the function directly or when one of its condition
                // results contains |code|#; for ufCode "PRICE" that is the substring "|PRICE|#". A
                // configuration is listed once even if several of its menus match.
                foreach (var config in RightClickMenuCreator.Control.ConfigurationController.GetConfigurations().Where(x => x.Menues.Any(y => y.UniversalFunction == ufCode || y.ConditionResults.Contains(string.Format("{0}{1}{2}", "|", ufCode, "|#")))).ToList())
                {
                    // DocEntry is stored as text and turned back into an int by Convert.ToInt32
                    // when the form is opened.
                    results.Add(new UniversalFunctionUsageModel(config.DocEntry.ToString(), UniversalFunctionUsageLocations.RightClickMenuCreator));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetFunctionButtonConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseFunctionButtons)
            {
                foreach (var config in FunctionButtons.Control.ConfigurationController.GetConfigurations().Where(x => x.Buttons.Any(y => y.UniversalFunction == ufCode)).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.Code, UniversalFunctionUsageLocations.FunctionButtons));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetMultiFunctionButtonConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            // Multi-buttons are gated by the same UseFunctionButtons flag as single function
            // buttons.
            if (ConfigurationController.GetConfiguration().UseFunctionButtons)
            {
                foreach (var config in FunctionButtons.Control.MultiButtonController.GetConfigurations().Where(x => x.Lines.Any(y => y.UniversalFunction == ufCode)).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.Code, UniversalFunctionUsageLocations.FunctionButtonMultiButton));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetItemPlacementToolConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseItemPlacementTool)
            {
                // A tool configuration matches through its own function or through any SQL report
                // tab whose UfCode equals ufCode. It is listed once either way.
                foreach (var config in ItemPlacementTool.Control.ConfigurationController.Instance.GetConfigurations().Where(x => x.UniversalFunction == ufCode || x.SqlReportTabs.Any(y => y.UfCode == ufCode)).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.Code, UniversalFunctionUsageLocations.ItemPlacementTool));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetB1ValidationsConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseB1ValidationSystem)
            {
                // Any of the three condition kinds can reference the function, and one match is
                // enough. Each validation is listed once by its DocEntry.
                foreach (var config in ValidationSystem.Control.ConfigurationController.GetConfigurations().Where(x => x.NoCondition.UniversalFunction == ufCode || x.SimpleCondition.UniversalFunction == ufCode || x.SqlCondition.ConditionResults.Any(y => y.UniversalFunction == ufCode)).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.DocEntry.ToString(), UniversalFunctionUsageLocations.B1ValidationSystem));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetAddAndEditMenusConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseAddAndEditMenus)
            {
                // Compares ufCode with each menu's Function field. The menu Code is kept, but the
                // form opened for this location does not receive it.
                foreach (var config in AddAndEditMenus.Control.AddMenuController.GetAddMenus().GetInternalList().Where(x => x.Function == ufCode).ToList())
                {
                    results.Add(new UniversalFunctionUsageModel(config.Code, UniversalFunctionUsageLocations.AddAndEditMenues));
                }
            }

            return results;
        }

        private List<UniversalFunctionUsageModel> GetDashBoardConfigurationsWithUf(string ufCode)
        {
            var results = new List<UniversalFunctionUsageModel>();

            if (ConfigurationController.GetConfiguration().UseB1Dashboard)
            {
                // Counts widget data rows whose key is UF_CODE and whose string value matches the
                // code. The parameter is used as a LIKE pattern with no added wildcards, so it
                // acts as an equality test unless the code itself contains % or _ characters.
                var cnt = new DataLayerCommand("SELECT COUNT(*) FROM [@BOY_E7_WIDGETDATA] WHERE U_BOY_KEY ='UF_CODE' AND U_BOY_STRING LIKE @UfCode");
                cnt.AddParameter("@UfCode", ufCode);
                var count = DataLayer.GetValueAsInteger(cnt);
                if (count > 0)
                {
                    // One entry stands for all matching widgets, and its identifier carries the
                    // row count rather than a widget key (e.g. "3" for three rows). That is why
                    // the dashboard branch below cannot navigate.
                    results.Add(new UniversalFunctionUsageModel(count.ToString(), UniversalFunctionUsageLocations.DashBoard));
                }
            }

            return results;
        }

        /// <summary>
        /// Expects a pair produced by the lookups above. For the validation and right-click menu
        /// locations, code must parse as an int, or Convert.ToInt32 throws.
        /// </summary>
        public void OpenWindowWhereUniversalFunctionisUsed(string code, UniversalFunctionUsageLocations places)
        {
            switch (places)
            {
                case UniversalFunctionUsageLocations.B1ValidationSystem:
                    ValidationSystem.View.ValidationConfigForm.OpenForm(Convert.ToInt32(code));
                    break;
                case UniversalFunctionUsageLocations.FunctionButtons:
                    FunctionButtons.View.ConfigurationForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.RightClickMenuCreator:
                    // This module is opened by constructing its form with the DocEntry, not
                    // through a static OpenForm call.
                    new RightClickMenuCreator.View.RightClickMenuCreatorForm(Convert.ToInt32(code));
                    break;
                case UniversalFunctionUsageLocations.ItemPlacementTool:
                    ItemPlacementTool.View.ConfigurationForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.AddAndEditMenues:
                    // No code is passed, so the general add-and-edit menu configuration opens
                    // instead of the specific menu.
                    AddAndEditMenus.View.ConfigurationForm.OpenForm();
                    break;
                case UniversalFunctionUsageLocations.B1Search:
                    B1Search.View.SearchCustomizationForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.UniversalFunction:
                    UniversalFunctions.View.ConfigurationForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.UniversalFunctionBatch:
                    UniversalFunctions.View.BatchConfigurationForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.FunctionButtonMultiButton:
                    FunctionButtons.View.MultiButtonForm.OpenForm(code);
                    break;
                case UniversalFunctionUsageLocations.DashBoard:
                    // Shows a translated notice instead of opening a window.
                    Notification.MessageBox(Translation.UnableToNavigateToDashBoardWidgetUsingTheSelectedUniversalFunction);
                    break;
                default:
                    // Any enum value without a case here is rejected.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
