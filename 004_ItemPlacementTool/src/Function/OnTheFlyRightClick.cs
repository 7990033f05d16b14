/*
 * Singleton right-click handler that adds context-menu entries during the before-action phase of a
 * right-click and removes them during the after-action phase. One part serves SQL report grids
 * from the user's configuration: a refresh entry for everyone, plus an edit entry for super users
 * outside browser access. The other part, for super users only, offers the on-the-fly entries that
 * OnTheFlyEventMenu handles. It chooses between edit, move and hide entries on the main form and
 * an add-UDF entry on sidebar-style forms, and it stores the clicked item UID in a shared
 * OnTheFlyController field.
 */
using System;
using System.Linq;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using ItemPlacementTool.LRF;

namespace ItemPlacementTool.Function
{
    public class OnTheFlyRightClick : IFunctionRightClick
    {
        private static readonly Lazy<OnTheFlyRightClick> Lazy =
            new Lazy<OnTheFlyRightClick>(() => new OnTheFlyRightClick());

        public static OnTheFlyRightClick Instance
        {
            get { return Lazy.Value; }
        }

        private OnTheFlyRightClick()
        {
        }

        public void HandleRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Both checks run on every right-click event, and the SQL report check returning early
            // does not stop the on-the-fly check.
            CheckForSqlReportRightClick(pVal, eventForm, addonData);
            ShowOnTheFlyOptions(pVal, eventForm);
        }

        private void CheckForSqlReportRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData)
        {
            string formType = eventForm.TypeEx;
            ConfigFormTypeCollection configFormTypeCollection = ConfigurationController.Instance.GetConfigurations();
            // Uses the configuration for this exact form type and the current user, and a null
            // result means no entries are added.
            IptConfiguration iptConfiguration = configFormTypeCollection.GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
            if (iptConfiguration != null)
            {
                // A matching grid is searched only when at least one tab is active. The lookup
                // itself compares each tab's grid UID, built from the configuration code, with the
                // clicked item, so a click elsewhere returns here.
                if (iptConfiguration.SqlReportTabs.Any(x => x.Active))
                {
                    ItemPlacementToolSqlReport itemPlacementToolSqlReport =
                        iptConfiguration.SqlReportTabs.FirstOrDefault(x => x.GetGridUid(iptConfiguration.Code) == pVal.ItemUid);
                    if (itemPlacementToolSqlReport == null)
                    {
                        return;
                    }

                    string editRightClickMenuItemUid = itemPlacementToolSqlReport.GetRightClickEditUfUid(iptConfiguration.Code);
                    string refreshRightClickMenuItemUid = itemPlacementToolSqlReport.GetRightClickRefreshUid(iptConfiguration.Code);
                    string addonResourceFolder = addonData.GetAddonResourceFolder();
                    // Only the edit entry depends on super-user rights and on the client not being
                    // in browser access; the refresh entry below is offered to anyone.
                    if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode() &&
                        Addon.IsBrowserAccess() == false)
                    {
                        if (pVal.BeforeAction)
                        {
                            // Icons are bitmap files inside the add-on's resource folder.
                            string editIcon = $"{addonResourceFolder}\\edit_sql_report.bmp";
                            RightClickController.GetRightClickMenuItemParent().AddMenuItem(editRightClickMenuItemUid, Translation.EditThisSqlReportConfiguration, editIcon);
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem(editRightClickMenuItemUid);
                            B1MenuItem.RemoveMenuItem(refreshRightClickMenuItemUid);
                        }
                    }

                    // Added during the before-action phase so the entry is visible in the menu
                    // that opens, and removed during the after-action phase so it does not stay
                    // for the next right-click.
                    if (pVal.BeforeAction)
                    {
                        string refreshIcon = $"{addonResourceFolder}\\refresh.bmp";
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem(refreshRightClickMenuItemUid, SboTranslation.Refresh, refreshIcon);
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem(refreshRightClickMenuItemUid);
                    }
                }
            }
        }

        private void ShowOnTheFlyOptions(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                string formType = eventForm.TypeEx;
                // Continues only when Module.OnTheFly is false and the form type is not listed in
                // Module.OnTheFlyExceptions.
                if (Module.OnTheFly == false && Module.OnTheFlyExceptions.Contains(formType) == false)
                {
                    if (B1Form.IsSystemForm(formType, eventForm) ||
                        ExternalEventController.IsFormTypeSupportedForExternalEvents(formType))
                    {
                        B1MenuItem rightClickMenuItemParent = RightClickController.GetRightClickMenuItemParent();
                        string orgFormType = formType;
                        bool searchmatrix = false;
                        // A leading "-" is stripped to find the form type used for the lookup,
                        // e.g. "-150" becomes "150", and switches to the add-UDF branch.
                        if (orgFormType.StartsWith("-"))
                        {
                            orgFormType = orgFormType.Substring(1);
                            searchmatrix = true;
                        }

                        // For form type "0" the parent form of the sidebar is used instead, but
                        // only when that parent has a business object type. Otherwise the type
                        // stays "0" and the main-form branch runs.
                        if (orgFormType == "0")
                        {
                            B1Form parentForm = B1Form.GetParentFormToSidebar(eventForm.UniqueID);
                            string businessObjectType = parentForm?.BusinessObject?.Type;
                            if (!string.IsNullOrEmpty(businessObjectType))
                            {
                                searchmatrix = true;
                                orgFormType = parentForm.TypeEx;
                            }
                        }

                        // The lookup uses the resolved form type, not the type of the clicked
                        // form.
                        IptConfiguration iptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(orgFormType, UserInformation.CurrentUser.Username);

                        if (searchmatrix == false)
                        {
                            if (pVal.BeforeAction)
                            {
                                string addonResourceFolder = Addon.AddonData.GetAddonResourceFolder();
                                string editIcon = $"{addonResourceFolder}\\edit_ipt.bmp";
                                rightClickMenuItemParent.AddMenuItem("BOY_IPT_EDIT", Translation.EditItemPlacementToolConfiguration, editIcon);
                                // An empty item UID gets only the edit entry, because move and
                                // hide need a specific item.
                                if (pVal.ItemUid != string.Empty)
                                {
                                    // The clicked item's UID is kept in a shared static field
                                    // before any move or hide entry is shown.
                                    OnTheFlyController.OntheFlyItemUid = pVal.ItemUid;
                                    B1Item label = eventForm.Items[pVal.ItemUid];
                                    // Move and hide are offered only for these item types, so
                                    // labels and other types get just the edit entry.
                                    if (label.Type == SAPbouiCOM.BoFormItemTypes.it_EDIT ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_EXTEDIT ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_PICTURE ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_BUTTON ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_FOLDER ||
                                        label.Type == SAPbouiCOM.BoFormItemTypes.it_OPTION_BUTTON
                                        )
                                    {
                                        // An item already stored as a system line gets no move or
                                        // hide entry. Under relative placement, an item stored as
                                        // a UDF line is also excluded. Example: a field whose UID
                                        // appears in UdfLines still gets the entries under Pixel
                                        // but not under RelativePlacement.
                                        bool moveAndHide = iptConfiguration == null || iptConfiguration.SystemLines.Any(x => x.ItemUid == pVal.ItemUid) == false;
                                        if (moveAndHide && BaseConfigurationController.GetConfiguration().DefaultPlacementType == DefaultPlacementType.RelativePlacement)
                                        {
                                            moveAndHide = iptConfiguration == null || iptConfiguration.UdfLines.Any(x => x.ItemUid == pVal.ItemUid) == false;
                                        }

                                        if (moveAndHide)
                                        {
                                            // Folders can be hidden but are never offered the move
                                            // entry.
                                            if (label.Type != SAPbouiCOM.BoFormItemTypes.it_FOLDER)
                                            {
                                                string moveIcon = $"{addonResourceFolder}\\move_field.bmp";
                                                rightClickMenuItemParent.AddMenuItem("BOY_IPT_MOVE", Translation.MoveThisItem, moveIcon);
                                            }

                                            string hideIcon = $"{addonResourceFolder}\\hide_field.bmp";
                                            rightClickMenuItemParent.AddMenuItem("BOY_IPT_HIDE", Translation.HideThisItem, hideIcon);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // All three entries are removed after the click whether or not
                                // they were added.
                                B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");
                                B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                                B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                            }
                        }
                        else
                        {
                            if (pVal.BeforeAction)
                            {
                                // Here the clicked UID is compared with each UDF line's Field, not
                                // its ItemUid, so the add entry is shown only while that field has
                                // no UDF line yet.
                                if (iptConfiguration == null ||
                                    iptConfiguration.UdfLines.Any(x => x.Field == pVal.ItemUid) == false)
                                {
                                    string addonResourceFolder = Addon.AddonData.GetAddonResourceFolder();
                                    string addToOnScreenWindow = $"{addonResourceFolder}\\add_from_sidebar.bmp";
                                    OnTheFlyController.OntheFlyItemUid = pVal.ItemUid;
                                    rightClickMenuItemParent.AddMenuItem("BOY_IPT_ATMW", Translation.AddThisUdfOntoTheMainWindow, addToOnScreenWindow);
                                }
                            }
                            else
                            {
                                B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                            }
                        }
                    }
                }
            }
        }
    }
}
