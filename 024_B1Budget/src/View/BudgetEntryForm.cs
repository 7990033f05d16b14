/*
 * Collects the selection that opens a budget scenario: a budget from a combo, plus sales employee,
 * project and profit center when the chosen budget uses them. All values sit in user data sources,
 * not a database table. Selecting a budget enables only the inputs that budget uses and resets the
 * others to fixed placeholders: -999 for employee and profit center, empty for project. After OK,
 * ValidateData rejects any enabled input still at its placeholder. Otherwise
 * BudgetScenarioForm.OpenForm receives the values and a readable criteria text. While the child
 * form UID data source holds a value, clicks on this form are cancelled.
 */
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.DataAccess;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;


namespace B1Budget.View
{
    public class BudgetEntryForm : ModuleFormAdapter
    {
        /// <summary>
        /// Event handlers compare FormTypeEx with this value, and DesignForm uses it as the cached
        /// XML key.
        /// </summary>
        public const string FormType = "BOY_90_BF";

        #region Constructor

        public BudgetEntryForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        #region Structs

        private struct Button
        {
            /// <summary>
            /// Handled after the press action, where validation runs and the scenario form is
            /// opened.
            /// </summary>
            public const string Ok = "BOY_14";
        }

        private struct ChooseFromList
        {
            public const string Project = "BOY_CFL1";
            public const string ProjectObjectType = "63";
        }

        private struct ComboBox
        {
            public const string Budget = "BOY_10";
            public const string SalesEmployee = "BOY_05";
            public const string ProfitCenter = "BOY_07";
        }

        private struct EditText
        {
            public const string Project = "BOY_06";
        }

        private struct Field
        {
            public const string ProjectCode = "PrjCode";
        }

        private struct Menu
        {
            public const string Budget = "BOY_90_BUDGET";
        }

        private struct StaticText
        {
            public const string Budget = "BOY_01";
            public const string SalesEmployee = "BOY_02";
            public const string Project = "BOY_03";
            public const string ProfitCenter = "BOY_04";
        }

        /// <summary>
        /// Public, unlike the other UID groups, so these data source UIDs can be referenced from
        /// outside the class.
        /// </summary>
        public struct Userdatasource
        {
            public const string Budget = "BOY_20";
            public const string ChildFormUid = "BOY_22";
            public const string SalesEmployee = "BOY_08";
            public const string Project = "BOY_09";
            public const string ProfitCenter = "BOY_11";
        }

        #endregion

        #region Public Overrides

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // The branches form an else-if chain, so each event triggers at most one of them.
                if (pVal.IsItemPressed(Button.Ok, EventState.ebeAfterAction))
                {
                    HandleOkButtonLogic(eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_CLICK && pVal.BeforeAction)
                {
                    // Every before-action click on this form passes through the child form check.
                    FocusChildFormIfActive(pVal, eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.Budget))
                {
                    EnableDisableOptionsBasedOnSelectedBudget(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Project, ChooseFromList.Project))
                {
                    // Only row 0 of the selection is taken: its PrjCode is stored in the Project
                    // user data source.
                    string result = pVal.SelectedObjects.GetValueAsString(Field.ProjectCode, 0);
                    eventForm.UserDatasources[Userdatasource.Project].ValueAsString = result;
                }
            }
        }

        private static void EnableDisableOptionsBasedOnSelectedBudget(B1Form eventForm)
        {
            // Looks up the budget by the combo's stored code; its three Use flags decide which
            // inputs are enabled.
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            EnableDisableOptions(eventForm, budget.UseSalesEmployee, budget.UseProject, budget.UseProfitCenter);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case Menu.Budget:
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }

        #endregion

        #region Private Methods

        private static void FocusChildFormIfActive(B1ItemEvent pVal, B1Form eventForm)
        {
            // An empty UID means no child form. A non-empty UID cancels the click even when the
            // child turns out to be closed; in that case the UID is cleared so the next click goes
            // through.
            string childFormUid = eventForm.UserDatasources[Userdatasource.ChildFormUid].ValueAsString;
            if (childFormUid != string.Empty)
            {
                pVal.BubbleEvent = false;
                if (B1Form.IsFormOpen(childFormUid, true) == false)
                {
                    eventForm.UserDatasources[Userdatasource.ChildFormUid].ValueAsString = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handles the Ok button logic.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void HandleOkButtonLogic(B1Form eventForm)
        {
            // Errors go to the status bar and nothing opens; only a clean result leads to the
            // scenario form.
            ValidationResult result = ValidateData(eventForm);
            if (result.HasEntries)
            {
                ValidationResultHelper.DisplaySimpleResult(ValidationResultHelper.DisplayType.StatusBar, result);
            }
            else
            {
                ShowBudgetScenarioForm(eventForm);
            }
        }

        /// <summary>
        /// Shows the budget scenario form.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void ShowBudgetScenarioForm(B1Form eventForm)
        {
            Model.Budget budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            // The defaults equal the placeholders that EnableDisableOptions writes. Only the
            // dimensions the budget uses overwrite them and add a bracketed part to the criteria.
            int employee = -999;
            string project = string.Empty;
            string costCenter = (-999).ToString();
            string criteria = string.Empty;

            if (budget.UseSalesEmployee)
            {
                employee = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
                // The key comes from the user data source, while the criteria text shows the
                // combo's description. For a budget using employee and project, criteria reads
                // "[label: description] [label: code] ", with a trailing space.
                criteria += string.Format("[{0}: {1}] ", SboTranslation.SalesEmployee, eventForm.ComboBoxes[ComboBox.SalesEmployee].SelectedDescription);
            }

            if (budget.UseProject)
            {
                project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
                // The criteria shows the edit text's value, the project code filled in from the
                // choose-from-list.
                criteria += string.Format("[{0}: {1}] ", SboTranslation.Project, eventForm.EditTexts[EditText.Project].ValueAsString);
            }

            if (budget.UseProfitCenter)
            {
                costCenter = eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString;
                criteria += string.Format("[{0}: {1}] ", SboTranslation.ProfitCenter, eventForm.ComboBoxes[ComboBox.ProfitCenter].SelectedDescription);
            }

            BudgetScenarioForm.OpenForm(budget, eventForm, employee, project, costCenter, criteria);
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <returns><see cref="ValidationResult"/></returns>
        private static ValidationResult ValidateData(B1Form eventForm)
        {
            // A missing budget yields that single entry. Otherwise each enabled input still at its
            // placeholder adds its own entry, so up to three messages can appear together.
            ValidationResult result = new ValidationResult();
            var budget = BudgetController.GetBudgetByCode(eventForm.UserDatasources[Userdatasource.Budget].ValueAsString);
            if (budget == null)
            {
                result.Add(new ValidationResultEntry(Translation.NoBudgetSelected));
            }
            else
            {
                if (budget.UseSalesEmployee && eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger == -999)
                {
                    result.Add(new ValidationResultEntry(Translation.NoSalesEmployeeSelected));
                }
                if (budget.UseProject && eventForm.UserDatasources[Userdatasource.Project].ValueAsString == string.Empty)
                {
                    result.Add(new ValidationResultEntry(Translation.NoProjectSelected));
                }
                if (budget.UseProfitCenter)
                {
                    // The comparison is against the text "-999". The empty key is a real option
                    // labelled Translation.Empty, so choosing it passes validation.
                    if (eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString == (-999).ToString())
                    {
                        result.Add(new ValidationResultEntry(Translation.NoProfitCenterSelected));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Opens the form.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            using (form.Freeze())
            {
                B1ComboBox budget = form.ComboBoxes[ComboBox.Budget];
                budget.ExpandType = BoExpandType.et_DescriptionOnly;
                budget.SetValidValues(BudgetController.GetAllBudgetsAsValidValues());

                B1ComboBox employee = form.ComboBoxes[ComboBox.SalesEmployee];
                employee.ExpandType = BoExpandType.et_DescriptionOnly;
                var sales = ValidValuesHelper.Common.SalesEmployees;
                // Inserts -999 with a blank description at the front of the list; ValidateData
                // treats that value as no employee chosen.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", string.Empty), ref sales);
                employee.SetValidValues(sales);

                B1ComboBox distributionRules = form.ComboBoxes[ComboBox.ProfitCenter];
                // Rules with a null or empty key are dropped, so the only empty-key entry is the
                // one added next with the Translation.Empty label. The -999 placeholder is then
                // added in front of it.
                var costCenters = ValidValuesHelper.Common.DistributionRules.Where(x => string.IsNullOrEmpty(x.Key) == false).ToDictionary(x => x.Key, x => x.Value);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, Translation.Empty), ref costCenters);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-999", string.Empty), ref costCenters);
                distributionRules.SetValidValues(costCenters);

                // All three inputs start disabled and at their placeholders until a budget is
                // selected.
                EnableDisableOptions(form, false, false, false);
            }
        }

        /// <summary>
        /// Disabling an input also resets its value. A value left from a previously selected budget
        /// therefore cannot pass validation or reach the scenario form.
        /// </summary>
        private static void EnableDisableOptions(B1Form eventForm, bool salesEmployeeEnabled, bool projectEnabled, bool profitCenterEnabled)
        {
            eventForm.ComboBoxes[ComboBox.SalesEmployee].Enabled = salesEmployeeEnabled;
            if (!salesEmployeeEnabled)
            {
                eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = -999;
            }

            eventForm.EditTexts[EditText.Project].Enabled = projectEnabled;
            if (!projectEnabled)
            {
                eventForm.UserDatasources[Userdatasource.Project].ValueAsString = string.Empty;
            }

            eventForm.ComboBoxes[ComboBox.ProfitCenter].Enabled = profitCenterEnabled;
            if (!profitCenterEnabled)
            {
                eventForm.UserDatasources[Userdatasource.ProfitCenter].ValueAsString = (-999).ToString();
            }
        }

        /// <summary>
        /// Designs the form.
        /// </summary>
        /// <returns><see cref="B1Form"/></returns>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.BudgetEntry, FormType, BoFormBorderStyle.fbs_Fixed, 420, 150, false);
                form.ChooseFromLists.Add(ChooseFromList.Project, ChooseFromList.ProjectObjectType);
                // Lengths bound what each source holds: 50 for the budget code, 8 for the profit
                // center, 20 for the project, 254 for the child form UID.
                form.UserDatasources.Add(Userdatasource.Budget, BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add(Userdatasource.ChildFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.SalesEmployee, BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add(Userdatasource.Project, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(Userdatasource.ProfitCenter, BoDataType.dt_SHORT_TEXT, 8);

                B1StaticText budget = form.StaticTexts.Add(StaticText.Budget, Translation.Budget, 50);
                B1StaticText se = form.StaticTexts.Add(StaticText.SalesEmployee, SboTranslation.SalesEmployee, 100);
                B1StaticText project = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 100);
                B1StaticText profitCenter = form.StaticTexts.Add(StaticText.ProfitCenter, SboTranslation.ProfitCenter, 100);

                B1ComboBox budgetCb = form.ComboBoxes.Add(ComboBox.Budget, true, Userdatasource.Budget, 300);
                B1ComboBox employeeCb = form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 185);
                B1EditText projectEdit = form.EditTexts.Add(EditText.Project, "Project", Userdatasource.Project, 185);
                // The choose-from-list returns PrjCode, the same field EventItem reads from the
                // selected objects.
                projectEdit.SetChooseFromList(ChooseFromList.Project, Field.ProjectCode);
                B1ComboBox distributionRules = form.ComboBoxes.Add(ComboBox.ProfitCenter, true, Userdatasource.ProfitCenter, 185);

                budget.Move(5, 10);
                budgetCb.PlaceRightTo(budget);
                budget.LinkTo(budgetCb);
                se.PlaceBelow(budgetCb);
                // The remaining labels and inputs are laid out in pairs below the budget combo.
                form.PlaceItems(2, true, se, employeeCb, project, projectEdit, profitCenter, distributionRules);


                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        #endregion

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Help for this form opens the BudgetEntry topic.
            e.TopicId = "BudgetEntry";
        }


    }
}
