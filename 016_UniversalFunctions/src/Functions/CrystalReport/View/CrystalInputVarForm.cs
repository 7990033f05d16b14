/*
 * Asks the user for input-variable values before a Crystal report action runs. The constructor
 * keeps the function, parameter dictionary and configurations, builds or loads the layout, and has
 * InputVarController lay out the fields from the variable string and the report's variable
 * settings. On OK, each parameter whose value contains a variable is replaced by the entered
 * value. The parameters then go to the function's report action and the form closes. Super users
 * also get a right-click entry that opens this function's configuration.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI.Events;
using Shared.Control;
using Shared.Function.InputVars.Controller;
using UniversalFunctions.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.View;
using HelpEventArgs = SBO.QuariFen.Model.HelpEventArgs;

namespace UniversalFunctions.Functions.CrystalReport.View
{
    [B1Form(FormType, SBO.UI.B1EventTypes.BeforeEvent, SBO.UI.B1EventTypes.AfterEvent)]
    public class CrystalInputVarForm : ModuleFormAdapterEx
    {
        private readonly Function _function;
        private readonly Dictionary<string, object> _parameters;
        private readonly ConfigurationCrystalReport _configurationCrystalReport;
        private readonly Configuration _configuration;
        private readonly IFunctionActivationArguments _activationsArguments;

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }

        public const string FormType = "BOY_41_CRYSVAR";

        // ReSharper disable once TooManyArguments
        public CrystalInputVarForm(Function function, Dictionary<string, object> parameters, ConfigurationCrystalReport configurationCrystalReport, Configuration configuration, IFunctionActivationArguments activationsArguments, string vars)
            : base(string.Empty, BoFormBorderStyle.fbs_Floating, 350, 170)
        {
            _function = function;
            _parameters = parameters;
            _configurationCrystalReport = configurationCrystalReport;
            _configuration = configuration;
            _activationsArguments = activationsArguments;

            DesignForm();

            // The variable fields are laid out inside the Freeze scope, which ends with the using
            // block even if formatting throws.
            using (Freeze())
            {
                InputVarController.FormatDefineSurveyVariablesForm(this, vars, configurationCrystalReport.CrystalVars, Button.Ok,configurationCrystalReport.CrystalVarTitle);
            }
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // OK launches the report; every other item event goes to InputVarController for the
            // variable fields.
            if (pVal.IsItemPressed(Button.Ok))
            {
                Launch();
            }
            else 
            {
                InputVarController.HandleItemEvents(pVal, this);
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);
            
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                // The entry is added before the context menu appears and removed after it closes,
                // so it shows only on this form's menu.
                if (pVal.BeforeAction)
                {
                    var addonResourceFolder = Addon.AddonData.GetAddonResourceFolder();
                    var image = string.Format(@"{0}\edit_sql_report.bmp", addonResourceFolder);
                    Shared.Control.RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_41_ECRYS", Translation.EditThisCrystalReportConfiguration, image);
                }
                else
                {
                    SBO.UI.B1MenuItem.RemoveMenuItem("BOY_41_ECRYS");
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);

            var menuUid = pVal.MenuUID;
            // Only the after-action opens the configuration, so one click opens it once.
            if (menuUid == "BOY_41_ECRYS" && pVal.BeforeAction == false)
            {
                OpenUniversalFunction();
            }
        }

        private void OpenUniversalFunction()
        {
            ConfigurationForm.OpenForm(_activationsArguments.Code);
        }

        private void DesignForm()
        {
            // A layout saved earlier as XML is reused; otherwise the variable area is built and
            // saved for next time.
            if (LoadedFromXml())
            {
                return;
            }

            InputVarController.AddDesignDefineSurveyVariables(this);
            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        private void Launch()
        {
            var parametersWithPotentialVariables = new Dictionary<string, object>();

            // New values are collected first and written back after the loop, because changing a
            // dictionary while enumerating it can invalidate the enumerator.
            foreach (var param in _parameters)
            {
                // Only parameters whose text contains a variable are replaced. The variable's
                // number selects the field on this form, and that field's source type decides how
                // the entered value is read.
                if (InputVarController.DoesStringContainVars(param.Value.ToString()))
                {
                    var fieldId = InputVarController.GetVariableNumber(param.Value.ToString());
                    var type = InputVarController.GetSource(this, fieldId);
                    var value = InputVarController.GetVarDataObject(this, fieldId, type);
                    parametersWithPotentialVariables.Add(param.Key, value);
                }
            }

            foreach (var param in parametersWithPotentialVariables)
            {
                _parameters[param.Key] = param.Value;
            }

            // Close comes after the action, so the form stays open if the action throws.
            _function.PerformCystalReportAction(_activationsArguments, _configurationCrystalReport, _parameters, _configuration);
            Close();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "CrystalReport";
        }
    }
}
