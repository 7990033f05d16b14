/*
 * Runs a budget report dialog: the user picks a budget, a monthly or quarterly layout, and
 * optional sales employee, project and profit center filters, then a Crystal report opens. The
 * menu event calls OpenForm, which gets the form from DesignForm (saved XML, or built and saved)
 * and fills the combos. Selecting a budget switches each filter on or off using the budget's
 * flags, and switching one off resets its value. The OK press runs ValidateData and then
 * ShowReport, which builds the report parameters and picks the .rpt file. The value -999, labelled
 * "All" in the combos, also stands for an unused filter in the report parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using Elderix.Crystal.Control;
using CrystalDecisions.CrystalReports.Engine;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Translation = B1Budget.LRF.Translation;

namespace B1Budget.View
{
    /// <summary>
    /// Adapter for one form type; the public event overrides call the private static helpers, and
    /// only ShowReport reads instance state, through AddonData.AddonPath.
    /// </summary>
    public class BudgetReportForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves as the form type, as the key for the saved XML layout, and as the filter in
        /// EventItem, so these three must stay equal.
        /// </summary>
        public const string FormType = "BOY_90_BUD_REPORT";

        #region Constructor and destructor
        public BudgetReportForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }
        #endregion

        #region Event handling
        #region EventItem
        /// <summary>
        /// Reacts only to events raised by this form type; the branches are exclusive, so a single
        /// event triggers at most one action.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // OK is handled in the before-action phase, so validation and the report run
                // before the press itself is processed.
                if (pVal.IsItemPressed(Button.Ok, EventState.BeforeAction))
                    HandleOkButtonLogic(eventForm);

                else if (pVal.IsComboSelect(ComboBox.Budget))
                    EnableDisableOptionsBasedOnSelectedBudget(eventForm);

                else if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
                {
                    // Takes PrjCode from the first chosen row (index 0) and writes it to the
                    // datasource bound to the project edit text, which makes the code appear in
                    // the field.
                    var projectCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
                    eventForm.UserDatasources[Userdatasource.Project].ValueAsString = projectCode;
                }
            }
        }
        #endregion

        #region EventMenu
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var menuUid = pVal.MenuUID;
            // Menu events arrive both before and after the action; checking BeforeAction == false
            // opens the form once per click instead of twice.
            if (menuUid == "BOY_90_BUDGET_REPORT" && pVal.BeforeAction == false)
                OpenForm();
        }
        #endregion
        #endregion

        #region Methods
        #region OpenForm
        private static void OpenForm()
        {
            var form = DesignForm();
            
            // Groups all combo and datasource changes under one freeze; the using block disposes
            // it when the block ends, including when a step throws.
            using (form.Freeze())
            {
                #region Budget combo
                var budgetComboBox = form.ComboBoxes[ComboBox.Budget];
                budgetComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                budgetComboBox.SetValidValues(BudgetController.GetAllBudgetsAsValidValues());
                #endregion

                #region Sales employee combo
                var salesEmployeeComboBox = form.ComboBoxes[ComboBox.SalesEmployee];
                salesEmployeeComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                var salesEmployees = SBO.Businesslogic.ValidValuesHelper.Common.SalesEmployees;
                // The "-999" key is the "All" entry; it is put in front, so it is the first choice
                // in the sales employee list.
                var all = new KeyValuePair<string, string>("-999", SboTranslation.All);
                // The list is passed by ref, so the combo receives whatever collection the helper
                // leaves in the variable.
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(all, ref salesEmployees);
                salesEmployeeComboBox.SetValidValues(salesEmployees);
                #endregion

                #region Profit center combo
                var profitCenterComboBox = form.ComboBoxes[ComboBox.ProfitCenter];
                // Blank keys are dropped first because a blank entry is added explicitly below.
                // Example: keys "", "R1" become {"R1"}, then {"", "R1"}, then {"-999", "", "R1"},
                // since each insertion goes in front.
                var distributionRules = SBO.Businesslogic.ValidValuesHelper.Common.DistributionRules
                                                                                  .Where(x => !String.IsNullOrEmpty(x.Key))
                                                                                  .ToDictionary(x => x.Key, x => x.Value);
                var emptySpace = new KeyValuePair<string, string>(String.Empty, String.Empty);
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(emptySpace, ref distributionRules);
                var allValue = new KeyValuePair<string, string>("-999", SboTranslation.All);
                SBO.Businesslogic.ValidValuesHelper.AddFixedValidValueInFront(allValue, ref distributionRules);
                profitCenterComboBox.SetValidValues(distributionRules);
                #endregion

                #region Type combo
                var typeComboBox = form.ComboBoxes[ComboBox.Type];
                typeComboBox.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                // Keys are the enum's integer values as strings, so the choice round-trips through
                // the numeric Type datasource and ShowReport casts it back to ReportType.
                var options = new Dictionary<string, string>
                                  {
                                      {Convert.ToInt32(ReportType.Monthly).ToString(), Translation.MonthlyReport},
                                      {Convert.ToInt32(ReportType.Quarterly).ToString(), Translation.QuarterlyReport}
                                  };
                typeComboBox.SetValidValues(options);
                #endregion

                // Monthly is preselected, so a report can run without the user touching the type
                // combo.
                form.UserDatasources[Userdatasource.Type].ValueAsInteger = (int)ReportType.Monthly;

                // All three filters start disabled until a budget is chosen, which also sets their
                // datasources to -999, empty and "-999".
                EnableDisableOptions(form, false, false, false);
            }
        }
        #endregion
        #region DesignForm
        /// <summary>
        /// Returns the form from the saved XML layout when GetFromXml finds one; only when it
        /// returns null is the form built in code and then saved.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Declares the project choose-from-list and the user datasources with their types
                // and lengths; SalesEmployee and Type are numeric, so ValueAsInteger is used on
                // them elsewhere.
                form = new B1Form(Translation.BudgetReport, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 420, 170, false)
                           {
                               ChooseFromLists =
                                   {
                                       {ChooseFromList.Project, "63"}
                                   },
                               UserDatasources =
                                   {
                                       {
                                           Userdatasource.Budget,
                                           SAPbouiCOM.BoDataType.dt_SHORT_TEXT,
                                           50
                                       },
                                       {
                                           Userdatasource.ChildFormUid,
                                           SAPbouiCOM.BoDataType.dt_SHORT_TEXT,
                                           254
                                       },
                                       {
                                           Userdatasource.SalesEmployee,
                                           SAPbouiCOM.BoDataType.dt_SHORT_NUMBER,
                                           11
                                       },
                                       {
                                           Userdatasource.Project,
                                           SAPbouiCOM.BoDataType.dt_SHORT_TEXT,
                                           20
                                       },
                                       {
                                           Userdatasource.ProfitCenter,
                                           SAPbouiCOM.BoDataType.dt_SHORT_TEXT,
                                           8
                                       },
                                       {
                                           Userdatasource.Type,
                                           SAPbouiCOM.BoDataType.dt_SHORT_NUMBER,
                                           8
                                       }
                                   }
                           };


                var budgetStaticText = form.StaticTexts.Add(StaticText.Budget, Translation.Budget, 50);
                var typeStaticText = form.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);
                var salesEmployeeStaticText = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 105);
                // Blank project input is read by ShowReport as no project filter, as this label
                // says.
                var projectStaticText = form.StaticTexts.Add(StaticText.Project, "Project (Empty = All)", 105);
                var profitCenterStaticText = form.StaticTexts.Add(StaticText.ProfitCenter, SboTranslation.ProfitCenter, 105);

                var projectEditText = form.EditTexts.Add(EditText.Project, "Project", Userdatasource.Project, 185);
                // The edit text is bound to the Project datasource and returns the PrjCode column,
                // which matches what EventItem reads from the selected row.
                projectEditText.SetChooseFromList(ChooseFromList.Project, "PrjCode");

                var budgetComboBox = form.ComboBoxes.Add(ComboBox.Budget, true, Userdatasource.Budget, 305);
                var salesEmployeeComboBox = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 185);
                var profitCenterComboBox = form.ComboBoxes.Add(ComboBox.ProfitCenter, true, Userdatasource.ProfitCenter, 185);

                var typeComboBox = form.ComboBoxes.Add(ComboBox.Type, true, Userdatasource.Type, 305);

                // The budget label is anchored at (5, 10), and the other items are placed relative
                // to it or to the budget combo, so moving it shifts the whole layout.
                budgetStaticText.Move(5, 10);
                budgetComboBox.PlaceRightTo(budgetStaticText);
                budgetStaticText.LinkTo(budgetComboBox);

                salesEmployeeStaticText.PlaceBelow(budgetComboBox);
                form.PlaceItems(2, true, salesEmployeeStaticText, salesEmployeeComboBox, projectStaticText, projectEditText, profitCenterStaticText, profitCenterComboBox);

                // The type row is placed relative to the budget label with an offset of 50, clear
                // of the filter rows placed above.
                typeStaticText.PlaceBelow(budgetStaticText, 50);
                typeComboBox.PlaceRightTo(typeStaticText);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                // Saved only after every item, button and language setting has been added, so
                // later opens that load this XML get the complete layout.
                form.SaveToXML();
            }

            return form;
        }
        #endregion
        #region EnableDisableOptions
        /// <summary>
        /// Each flag sets one control's Enabled state; when a flag is false the matching value is
        /// reset, so a value picked under a previous budget cannot reach the report.
        /// </summary>
        private static void EnableDisableOptions(B1Form eventForm, bool salesEmployeeEnabled, bool projectEnabled, bool profitCenterEnabled)
        {
            var salesEmployeeComboBox = eventForm.ComboBoxes[ComboBox.SalesEmployee];
            salesEmployeeComboBox.Enabled = salesEmployeeEnabled;
            if (salesEmployeeEnabled == false)
            {
                // -999 is the key of the "All" entry added in OpenForm.
                eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = -999;
            }

            // The project field is looked up through EditTexts by the edit text's id; only its
            // Enabled state is changed.
            var projectEditText = eventForm.EditTexts[EditText.Project];
            projectEditText.Enabled = projectEnabled;
            if (projectEnabled == false)
            {
                eventForm.UserDatasources[Userdatasource.Project].ValueAsString = String.Empty;
            }

            var profitCenterComboBox = eventForm.ComboBoxes[ComboBox.ProfitCenter];
            profitCenterComboBox.Enabled = profitCenterEnabled;
            if (profitCenterEnabled == false)
            {
                // Profit center is a text datasource, so the same sentinel is stored as the string
                // "-999".
                eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = (-999).ToString();
            }
        }
        #endregion
        #region EnableDisableOptionsBasedOnSelectedBudget
        /// <summary>
        /// Reads the selected budget code, loads that budget and passes its three Use flags
        /// straight to EnableDisableOptions.
        /// </summary>
        private static void EnableDisableOptionsBasedOnSelectedBudget(B1Form eventForm)
        {
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            EnableDisableOptions(eventForm, budget.UseSalesEmployee, budget.UseProject, budget.UseProfitCenter);
        }
        #endregion

        #region HandleOkButtonLogic
        private void HandleOkButtonLogic(B1Form eventForm)
        {
            var validationResult = ValidateData(eventForm);
            // Errors are shown and the report is skipped whenever any validation entry exists.
            if (validationResult.HasEntries)
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.Error, validationResult);
            else
                ShowReport(eventForm);
        }
        #endregion
        #region ShowReport
        /// <summary>
        /// Each filter starts as -999 and is read from the form only when the budget uses it.
        /// Example: UseProject is true but the project field is blank or whitespace, so "-999" is
        /// sent, as for a budget without projects.
        /// </summary>
        private void ShowReport(B1Form eventForm)
        {
            // Shown before the database and report work starts; it is cleared once the report
            // document has been fetched.
            Notification.StatusbarWarning(Translation.GettingData);

            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            var salesEmployee = -999;
            var project = (-999).ToString();
            var profitCenter = (-999).ToString();

            if (budget.UseSalesEmployee)
                salesEmployee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;

            if (budget.UseProject)
            {
                var projectValue = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                if (String.IsNullOrWhiteSpace(projectValue) == false)
                    project = projectValue;
            }

            if (budget.UseProfitCenter)
                profitCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;

            // Declared outside the try block so the catch can pass the path to the error form; it
            // is still empty if the failure happens before a file is chosen.
            var fullPath = String.Empty;

            try
            {
                var databaseInformation = DatabaseInformationController.GetDatabaseInformation();

                // The stored integer is cast back to the enum; a value that is neither Monthly nor
                // Quarterly reaches the default branch, and its exception is handled by the catch
                // below.
                var reportType = (ReportType)eventForm.UserDatasources[Userdatasource.Type].ValueAsInteger;

                // Language is sent as the integer value of the running language; the filter
                // entries hold either user choices or the -999 sentinels set above.
                var parameters = new Dictionary<string, object>
                                        {
                                            {"Budget", budget.Code},
                                            {"Language", (int)Addon.CurrentRunningLanguage},
                                            {"SalesEmployee", salesEmployee},
                                            {"Project", project},
                                            {"ProfitCenter", profitCenter}
                                        };

                // Picks one of four files in the add-on folder by report type and by whether the
                // connection is HANA, e.g. quarterly on HANA gives B1Budget_Q_HANA.rpt.
                switch (reportType)
                {
                    case ReportType.Monthly:
                        if (Addon.IsHanaConnection)
                            fullPath = base.AddonData.AddonPath + @"\B1Budget_M_HANA.rpt";
                        else
                            fullPath = base.AddonData.AddonPath + @"\B1Budget_M.rpt";
                        break;
                    case ReportType.Quarterly:
                        if (Addon.IsHanaConnection)
                            fullPath = base.AddonData.AddonPath + @"\B1Budget_Q_HANA.rpt";
                        else
                            fullPath = base.AddonData.AddonPath + @"\B1Budget_Q.rpt";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Uses the connection details from DatabaseInformationController and the
                // ServerWithSchema source on HANA, Default otherwise.
                var report = CrystalReportController.GetReportDocument(fullPath, databaseInformation.Server, databaseInformation.Database, databaseInformation.DatabaseUsername,
                                                                       databaseInformation.DatabasePassword, databaseInformation.UseIntegratedSecurity,
                                                                       Addon.IsHanaConnection == false, true, parameters,
                                                                       Addon.IsHanaConnection ? Elderix.Crystal.Model.DatabaseSource.ServerWithSchema : Elderix.Crystal.Model.DatabaseSource.Default);

                Notification.StatusbarClear();

                // The report is shown only when a document came back; a null result ends silently
                // after the status bar is cleared.
                if (report != null)
                {
                    CrystalReportController.SetParameters(report, parameters);
                    CrystalReportDisplayer.Show(report);
                }
            }
            catch (Exception exception)
            {
                // Any exception from data access, path selection or report loading ends here and
                // opens the Crystal error form with the exception, the report path and the runtime
                // and add-on labels.
                var additionalInformation = new AdditionalInformation("SAP Crystal Reports runtime engine for .NET Framework (13.x)", "B1 Budget");
                CrystalErrorForm.OpenForm(exception, fullPath, additionalInformation);
            }
        }
        #endregion
        #region ValidateData
        /// <summary>
        /// The only rule checked is that the selected code resolves to a budget; an empty or
        /// unknown code yields a null budget and one error entry.
        /// </summary>
        private static ValidationResult ValidateData(B1Form eventForm)
        {
            var errorMessages = new ValidationResult();

            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            if(budget == null)
                errorMessages.Add(new ValidationResultEntry(Translation.NoBudgetSelected));

            return errorMessages;
        }
        #endregion
        #endregion

        #region ShowHelp
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Set after the base call, so this form's topic is the one used.
            e.TopicId = "BudgetReport";
        }
        #endregion

        #region Structs
        /// <summary>
        /// The nested structs hold item UIDs grouped by item kind; DesignForm and the event
        /// handlers use the same constants, and a saved XML layout must contain matching UIDs.
        /// </summary>
        struct Button
        {
            public const string Ok = "BOY_14";
        }

        struct ChooseFromList
        {
            public const string Project = "BOY_CFL1";
        }

        struct ComboBox
        {
            public const string Budget = "BOY_10";
            public const string SalesEmployee = "BOY_05";
            public const string ProfitCenter = "BOY_07";
            public const string Type = "BOY_13";
        }

        struct EditText
        {
            public const string Project = "BOY_06";
        }

        struct StaticText
        {
            public const string Budget = "BOY_01";
            public const string SalesEmployee = "BOY_02";
            public const string Project = "BOY_03";
            public const string ProfitCenter = "BOY_04";
            public const string Type = "BOY_12";
        }

        /// <summary>
        /// Datasource IDs are used both when the datasources are declared in DesignForm and when
        /// they are read and written by the handlers.
        /// </summary>
        struct Userdatasource
        {
            public const string Budget = "BOY_20";
            public const string ChildFormUid = "BOY_22";
            public const string SalesEmployee = "BOY_08";
            public const string Project = "BOY_09";
            public const string ProfitCenter = "BOY_11";
            public const string Type = "BOY_15";
        }
        #endregion
    }
}
