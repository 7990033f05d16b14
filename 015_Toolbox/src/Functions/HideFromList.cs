/*
 * Restricts choose-from-list lookups when forms load, and refreshes sales employee data after form
 * "666" is confirmed. HandleItemEvent skips a fixed set of form types. For any other form whose
 * load event arrives while at least one hide or current-user option is on,
 * LoopChooseFromListsAndApplyCondition walks every choose-from-list on the form and attaches
 * conditions by object type. The two helper methods only hand a prepared B1Conditions to
 * SetConditions. SetupEventFilter registers the form load and item pressed events these paths rely
 * on.
 */
namespace Toolbox.Functions
{
    #region Using

    using System;

    using SAPbouiCOM;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Collections;
    using SBO.UI.Events;
    using SBO.UI.FormItems;

    using Toolbox.Control;
    using Toolbox.LRF;
    using Toolbox.Model;

    #endregion Using

    /// <summary>
    /// Singleton built from a private constructor and Lazy, so all callers share Instance; the
    /// class has no fields besides Lazy, so each event works only on its arguments.
    /// </summary>
    public class HideFromList : IFunction, IFunctionItemEvent
    {
        #region Initialisering

        private HideFromList() { }

        #endregion Initialisering

        #region Lazy initialisering

        private static readonly Lazy<HideFromList> Lazy = new Lazy<HideFromList>(() => new HideFromList());

        public static HideFromList Instance { get { return Lazy.Value; } }

        #endregion Lazy initialisering

        #region IFunctionItemEvent implementering

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Forms listed in these cases never get conditions, including form type "0", which the
            // case comment ties to the main menu opening or closing; every other form type falls
            // to default.
            switch (pVal.FormTypeEx)
            {
                case "134": //Business partner
                case "150": //Item Groups
                case "60100": //Item Groups
                case "672": //Banks
                case "96": //Cash Registers
                case "854": // Petty Cash
                case "4000": //Activites
                case "0": //Main menu opened / closed
                case "65201":
                case "857":
                case "870":
                case "1470000010": // Logistic Priority
                    break;
                default:
                    // The outer check only avoids work when all four options are off; each
                    // per-type option is checked again inside the loop, so with only
                    // Items.UseHideFromList on, business partner lists are left alone.
                    if (config.BusinessPartner.UseShowOnlyCurrentUserBps || config.BusinessPartner.UseHideFromList ||
                        config.Items.UseHideFromList || config.HumanResources.UseHideFromList)
                    {
                        if (pVal.IsFormLoading())
                        {
                            // A failure on one list stops the loop for the rest of the form but is
                            // not rethrown; it is shown on the status bar after the translated
                            // prefix, and the second switch below still runs.
                            try
                            {
                                LoopChooseFromListsAndApplyCondition(config, eventForm);
                            }
                            catch (Exception ex)
                            {
                                Notification.StatusbarError(string.Format("{0}: {1}", Translation.UnableToApplyHideFromList, ex.Message));
                            }
                        }
                    }
                    break;
            }

            // Runs independently of the first switch: form "666" is not among its excluded cases,
            // so it can also receive conditions on load.
            switch (pVal.FormTypeEx)
            {
                case "666":
                    // Acts only when item "1" is pressed while the form is in OK mode;
                    // SetupEventFilter registers this item press only when
                    // UseShowOnlyCurrentUserBps is on.
                    if (pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE))
                    {
                        SalesEmployeeController.Refresh();
                    }
                    break;
            }
        }

        private void LoopChooseFromListsAndApplyCondition(Config config, B1Form eventForm)
        {
            // Each condition stays null until the first list of its type needs it, so a form
            // without matching lists builds none, and a form with several item lists shares one
            // instance.
            B1Conditions bpCondition = null, itemCondition = null, hrCondition = null, salesEmployeeCondition = null;
            // The count is read once into i before iterating.
            for (int i = eventForm.ChooseFromLists.Count, chooseListIndex = 0; chooseListIndex < i; chooseListIndex++)
            {
                B1ChooseFormList chooseFormList = eventForm.ChooseFromLists[chooseListIndex];
                switch (chooseFormList.ObjectType)
                {
                    case "2":
                        if (config.BusinessPartner.UseHideFromList)
                        {
                            if (bpCondition == null)
                            {
                                bpCondition = new B1Conditions("U_BOY_TB_0", "N");
                            }
                            ApplyHideFromListCondition(chooseFormList, bpCondition);
                        }

                        // Runs after the hide-from-list condition for the same list, so when both
                        // options are on this call's SetConditions comes last.
                        if (config.BusinessPartner.UseShowOnlyCurrentUserBps)
                        {
                            ApplyCurrentUserCondition(chooseFormList, salesEmployeeCondition);
                        }
                        break;

                    case "4":
                        if (config.Items.UseHideFromList)
                        {
                            if (itemCondition == null)
                            {
                                itemCondition = new B1Conditions("U_BOY_TB_0", "N");
                            }
                            ApplyHideFromListCondition(chooseFormList, itemCondition);
                        }
                        break;

                    case "171":
                        if (config.HumanResources.UseHideFromList)
                        {
                            if (hrCondition == null)
                            {
                                hrCondition = new B1Conditions("U_BOY_TB_0", "N");
                            }
                            ApplyHideFromListCondition(chooseFormList, hrCondition);
                        }
                        break;
                }
            }
        }

        private void ApplyHideFromListCondition(B1ChooseFormList chooseFormList, B1Conditions hideFromListCondition)
        {
            chooseFormList.SetConditions(hideFromListCondition);
        }

        /// <summary>
        /// When no condition is passed in, builds one from two pairs: SlpCode set to the current
        /// user's sales employee code (for example 7 becomes "7") and U_BOY_TB_0 with "N". If the
        /// user has no sales employee code, it returns before SetConditions, leaving the list
        /// unchanged.
        /// </summary>
        private void ApplyCurrentUserCondition(B1ChooseFormList chooseFormList, B1Conditions salesEmployeeCondition)
        {
            if (salesEmployeeCondition == null)
            {
                int? salesEmployeeCode = SalesEmployeeController.GetSalesEmployeeCodeForCurrentUser();
                if (!salesEmployeeCode.HasValue)
                {
                    return;
                }

                ConditionPairs conditions = new ConditionPairs();
                conditions.Add("SlpCode", salesEmployeeCode.Value.ToString());
                conditions.Add("U_BOY_TB_0", "N");
                salesEmployeeCondition = new B1Conditions(conditions, true);
            }
            chooseFormList.SetConditions(salesEmployeeCondition);
        }

        /// <summary>
        /// Each enabled option adds et_FORM_LOAD. Only the current-user option also adds the item
        /// press of item "1" on form "666".
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseHideFromList)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD);
            }

            if (config.HumanResources.UseHideFromList)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD);
            }

            if (config.Items.UseHideFromList)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD);
            }

            if (config.BusinessPartner.UseShowOnlyCurrentUserBps)
            {
                eventFilter.Add(B1EventTypes.et_FORM_LOAD);
                eventFilter.Add(
                    B1EventTypes.et_ITEM_PRESSED,
                    new B1EventFilterForm("666", new B1EventFilterItem("1")));
            }
        }

        #endregion IFunctionItemEvent implementering
    }
}
