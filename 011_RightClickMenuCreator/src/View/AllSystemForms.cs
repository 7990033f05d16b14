/*
 * Adds configured right-click menus to forms and runs the action behind the chosen entry. On the
 * before pass of a right click, CreateRightClickMenu fetches the menu tree for the form, keeps it
 * in _toUse and builds it under menu "768", turning entries with children into headers. On the
 * after pass it removes the top-level entries and clears _toUse. A menu click handled while _toUse
 * still holds the tree is matched by uid and dispatched by PerformFunction on the entry's function
 * code. Users who pass the super-user check also get an entry that opens the editor on this form
 * type's configuration, or on a new one.
 */
using System.Collections.Generic;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.LRF;
using RightClickMenuCreator.Model;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.FunctionExecution;

namespace RightClickMenuCreator.View
{
    public class AllSystemForms : ModuleFormAdapter
    {
        /// <summary>
        /// Menu tree from the latest right click; EventMenu's default case looks up clicked uids in
        /// it. It is null when no configuration applied and after every after-action right-click
        /// pass.
        /// </summary>
        private List<RightClickMenuItem> _toUse;

        public AllSystemForms(AddonData addonData)
            : base(addonData)
        {
        }

        #region Events
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            // Both helpers run on both passes; each adds items on the before pass and removes them
            // on the after pass.
            CreateRightClickMenu(pVal, eventForm);
            ShowAddEditRightClickMenues(pVal, eventForm);
        }

        private void ShowAddEditRightClickMenues(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Users failing this check get neither the entry nor its removal.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                string formType = eventForm.TypeEx;
                // Any other case, whether the after pass or an ignored form type, falls to the
                // removal branch, so an entry added on a before pass is removed on the next after
                // pass.
                if (pVal.BeforeAction && !this.ShouldIgnoreFormType(formType))
                {
                    string caption;
                    string iconPath = string.Format(@"{0}\RightClick.bmp",
                                                    AddonData.GetAddonResourceFolder());
                    // The caption depends on whether a configuration exists for this form type and
                    // current user. AddRightClickMenuesOntheFly uses the same lookup to choose
                    // between editing and creating.
                    if (ConfigurationController.GetConfigByFromType(formType, UserInformation.CurrentUser.Username) != null)
                        caption = Translation.EditRightClickMenusToThisWindow;
                    else
                        caption = Translation.AddRightClickMenusToThisWindow;
                    Shared.Control.RightClickController.GetRightClickMenuItemParent().AddMenuItem("BOY_I7_ADDMENUES", caption, iconPath);
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_I7_ADDMENUES");
                }
            }
        }

        private bool ShouldIgnoreFormType(string formType)
        {
            // Exact, case-sensitive match against a list rebuilt on every call.
            List<string> formTypesToIgnore = new List<string> { "beas" };
            return formTypesToIgnore.Contains(formType);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                // Menu uid "0" is passed through with no lookup.
                case "0":
                    break;
                case "BOY_I7_ADDMENUES":
                    // Handled on the before pass, unlike Module's configuration entry, which opens
                    // on the after pass.
                    if (pVal.BeforeAction)
                        AddRightClickMenuesOntheFly(eventForm, UserInformation.CurrentUser.Username);
                    break;
                default:
                    if (pVal.BeforeAction)
                    {
                        // When _toUse is null, either because the after-action right-click pass
                        // has run or because the form had no configuration, the click is ignored;
                        // uids not found in the tree are ignored too.
                        if (_toUse != null)
                        {
                            var menuItem = GetRightClickMenuLine(pVal.MenuUID, _toUse);
                            if (menuItem != null)
                                PerformFunction(eventForm, menuItem.FunctionToExecute, menuItem.UniversalFunction, pVal);
                        }
                    }

                    break;
            }
        }

        private void AddRightClickMenuesOntheFly(B1Form eventForm, string user)
        {
            string formType = eventForm.TypeEx;
            Configuration config = ConfigurationController.GetConfigByFromType(formType, user);
            // docEntry stays null when no configuration exists for this form type and user, which
            // selects a new configuration prefilled with the form type.
            int? docEntry = null;
            if (config != null)
                docEntry = config.DocEntry;
            var form = new RightClickMenuCreatorForm(null);
            // The form stays frozen while it loads and is released when the using block disposes
            // the returned handle.
            using (form.Freeze())
            {
                if (docEntry != null)
                    form.OpenExistingConfiguration(docEntry.Value);
                else
                    form.AddNewConfiguration(formType);
            }
        }

        #endregion

        #region Methods

        private void CreateRightClickMenu(B1RightClickEvent pVal, B1Form eventForm)
        {
            // Reassigned on both passes, so the after pass queries the configuration again and
            // removes the entries of the tree it gets back.
            _toUse = new RightClickMenuCreator.Control.RightClickController().GetConfigByFromType(eventForm, pVal);
            if (_toUse != null)
            {
                if (pVal.BeforeAction)
                {
                    // Top-level entries go directly under menu "768"; an entry with children
                    // becomes a header that CreateRightClickSubmenus fills recursively.
                    B1MenuItem rightClickItem = B1MenuItem.GetMenuItem("768");
                    foreach (var line in _toUse)
                    {
                        if (line.Children.Count == 0)
                        {
                            rightClickItem.AddMenuItem(line.Uid, line.Caption, line.IconPath);
                        }
                        else
                        {
                            B1MenuItem submnu = rightClickItem.AddMenuHeader(line.Uid, line.Caption, line.IconPath);
                            CreateRightClickSubmenus(submnu, line.Children);
                        }
                    }
                }
                else
                {
                    // Only top-level uids are removed by name.
                    foreach (var line in _toUse)
                    {
                        B1MenuItem.RemoveMenuItem(line.Uid);
                    }
                    _toUse = null;
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search in which an entry is checked before its children and the
        /// first match wins. For [A(B, C), D], looking up C checks A, then B, then C, and never
        /// reaches D.
        /// </summary>
        private RightClickMenuItem GetRightClickMenuLine(string menuUid, List<RightClickMenuItem> lines)
        {
            foreach (var child in lines)
            {
                if (child.Uid == menuUid) return child;
                if (child.Children.Count != 0)
                {
                    RightClickMenuItem justFoundChild = GetRightClickMenuLine(menuUid, child.Children);
                    if (justFoundChild != null)
                        return justFoundChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors the top-level loop in CreateRightClickMenu, with one recursion level per menu
        /// level, so any nesting depth in the tree is reproduced.
        /// </summary>
        private void CreateRightClickSubmenus(B1MenuItem header, List<RightClickMenuItem> children)
        {
            foreach (var child in children)
            {
                if (child.Children.Count == 0)
                {
                    header.AddMenuItem(child.Uid, child.Caption, child.IconPath);
                }
                else
                {
                    B1MenuItem submenu = header.AddMenuHeader(child.Uid, child.Caption, child.IconPath);
                    CreateRightClickSubmenus(submenu, child.Children);
                }
            }
        }


        private void PerformFunction(B1Form eventForm, string functionToExecute, string universalFunction, B1MenuEvent pVal)
        {
            try
            {
                // Codes not listed here, including the "037" default of BOY_FUNCTOEXE, match no
                // case and do nothing.
                switch (functionToExecute)
                {
                    // These four cases share one helper and differ only in the pair of ids passed.
                    case "004":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2053", "2308");
                        break;
                    case "005":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2055", "2309");
                        break;
                    case "003":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2051", "2306");
                        break;
                    case "012":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2052", "2307");
                        break;
                    case "001":
                        ActivateWindow.ExecuteQuotation(eventForm);
                        break;
                    case "002":
                        ActivateWindow.ExecuteOrder(eventForm);
                        break;
                    case "033":
                        ActivateWindow.ExecuteOpportunity(eventForm);
                        break;
                    case "039":
                        ActivateWindow.ExecuteServiceCall(eventForm);
                        break;
                    case "006":
                        ActivateWindow.ExecuteBankIn(eventForm);
                        break;
                    case "007":
                        ActivateWindow.ExecuteBankOut(eventForm);
                        break;
                    case "009":
                        ActivateWindow.ExecutePostingPeriod();
                        break;
                    case "011":
                        ActivateWindow.ExecuteReconciliation(eventForm);
                        break;
                    case "018":
                        ActivateWindow.ExecuteGoodReceipt(eventForm);
                        break;
                    case "019":
                        ActivateWindow.ExecuteGoodsIssue(eventForm);
                        break;
                    case "040":
                        ActivateWindow.ExecuteInventoryTransfer(eventForm);
                        break;
                    case "024":
                        ActivateWindow.ExecuteLastPricesReport(eventForm);
                        break;
                    case "026":
                        ActivateWindow.ExecuteSpecialPrices(eventForm);
                        break;
                    case "027":
                        ActivateWindow.ExecuteDiscountGroups(eventForm);
                        break;
                    case "028":
                        ActivateWindow.ExecuteAgeing(eventForm);
                        break;
                    case "041":
                        ActivateWindow.ExecuteActivity(eventForm);
                        break;
                    case "036":
                        // Only this code uses universalFunction; every other case ignores it.
                        UniversalFunctions.Module.ActivateUniversalFunction(AddonData, pVal, eventForm, universalFunction);
                        break;
                    case "043":
                        ActivateWindow.ExecuteBlanketAgreement(eventForm);
                        break;
                    case "044":
                        ActivateWindow.ExecuteDownPayment(eventForm);
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // Failures go to the status bar and are not rethrown, so menu handling carries on
                // after an action fails.
                Notification.StatusbarError(string.Format("Error during activation of menu: {0}", ex.Message));
            }
        }

        #endregion
    }
}
