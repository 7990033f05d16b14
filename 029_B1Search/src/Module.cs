/*
 * Plugs the search module into the host add-in framework. The framework's override hooks declare
 * the module's user tables, fields and customization object, its menu entries, permission tree,
 * event filter and help tips. At runtime, item events go to B1SearchEventItem. Menu events open
 * the search toolbar or realign it. The menu ID BOY_63_01 connects four places: SetupMenuItems
 * adds it, PostStartup drops it for cockpit users, RemoveMenuItems removes it, and EventMenu opens
 * the toolbar from it. At startup the cockpit flag of the current user decides between a separate
 * toolbar form and items placed on the main form, and the 1025 menu handler repeats that choice
 * when it resizes.
 */
using B1Search.Control;
using B1Search.Function;
using B1Search.LRF;
using B1Search.Model;
using B1Search.View;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SAPbobsCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1Search
{
    /// <summary>
    /// Represents the module.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// A single help video address shared by every tip in SetupHelpButtons, so changing it here
        /// updates all of them at once.
        /// </summary>
        private const string HelpVideoUrl = "http://videos.example/b1search-help";

        /// <summary>
        /// Indicates whether the B1 Search toolbar form should display at startup, or not. This is default <c>true</c>.
        /// </summary>
        public bool ShouldShowSearchToolbarAtStartup = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        public Module(AddonData addonData) : base(addonData)
        {
            // Set in the constructor so the overridden help file name is in place before any other
            // hook of this module runs.
            OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Builds the usage report. The module name is always filled in, but counters are added
        /// only when the customization cache is loaded. The custom search count is tagged Sum and
        /// the four activity counters are tagged Max.
        /// </summary>
        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            SBO.Feedback.Control.FeedbackModule retour = new SBO.Feedback.Control.FeedbackModule("BOY_63", "B1 Search");

            // When the cache has not been loaded, the report goes back with no entries. As a
            // result, GetCustomSearches and the form counters are only read once cached data
            // exists.
            if (SearchCustomizationController.Instance.IsCached)
            {
                retour.AddEntry(new SBO.Feedback.Model.ModuleEntry("Search customization count",
                        SearchOptionsController.GetCustomSearches().Count(), SBO.Feedback.Model.Operation.Sum));

                retour.AddEntry(new SBO.Feedback.Model.ModuleEntry("Web Searches count", WebSearchController.WebSearches,
                        SBO.Feedback.Model.Operation.Max));

                retour.AddEntry(new SBO.Feedback.Model.ModuleEntry("Searches count", View.SearchForm.FeedbackSearches,
                        SBO.Feedback.Model.Operation.Max));

                retour.AddEntry(new SBO.Feedback.Model.ModuleEntry("Link Button Click count", View.SearchForm.FeedbackLinkButtonClicks,
                        SBO.Feedback.Model.Operation.Max));

                retour.AddEntry(new SBO.Feedback.Model.ModuleEntry("Right Click count", View.SearchForm.FeedbackRightClicks,
                        SBO.Feedback.Model.Operation.Max));
            }

            return retour;
        }

        public override void SetupData()
        {
            base.SetupData();
            // Runs after base.SetupData so the base module's data is in place before the default
            // search customizations are created.
            SearchCustomizationController.Instance.CreateDefaultConfiguration();
        }

        /// <summary>
        /// Shows the search UI once startup finishes, then hides the Window menu entry for cockpit
        /// users.
        /// </summary>
        public override void PostStartup()
        {
            base.PostStartup();

            try
            {
                // The toolbar flag is checked inside the try, so an exception while opening the
                // form or placing items cannot stop startup.
                if (ShouldShowSearchToolbarAtStartup)
                {
                    // Users without the cockpit get the separate toolbar form, while cockpit users
                    // get search items placed directly on the main form.
                    if (!SBO.Enviroment.UserInformation.CurrentUser.HasCockpitEnabled)
                    {
                        //If the search form is already open and we are showing the form again
                        //close the form we have no way of telling if its visible or not
                        B1Form.GetFirstFormOfType(SearchToolbarForm.FormType)?.Close();

                        // Opens a fresh toolbar form after any earlier instance has been closed,
                        // so at most the newly opened one remains from this call.
                        SearchToolbarForm.OpenForm();
                    }
                    else
                    {
                        B1SearchOnMainForm.Instance.PlaceItemsOnMainFormIfNeeded();
                    }
                }
            }
            catch (System.Exception ex)
            {
                SBO.Logging.Log.WriteDefaultLogEntry("Error displaying B1 Search toolbar: " + ex);
                Notification.StatusbarWarning("Could not display the B1 Search toolbar - see log for more");
            }

            // Dont show search entry in window menu if on cockpit.
            if (SBO.Enviroment.UserInformation.CurrentUser.HasCockpitEnabled)
            {
                // Removes the entry that SetupMenuItems added, so cockpit users cannot open the
                // separate toolbar from the Window menu.
                B1MenuItem.RemoveMenuItem("BOY_63_01");
            }
                
        }

        /// <summary>
        /// Declares one root permission, BOY_B1UP_B1S, which has no parent. It has three children,
        /// each linked to a form type: BOY_63_02 is the result form also named in the event filter,
        /// BOY_63_03 matches ConfigurationForm.FormType, and BOY_63_SC is the same key the help
        /// tips use. Each child has an empty array of sub-entries.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null, new[]
                {
                    new PermissionEntry("BOY_B1UP_B1S", Translation.B1Search, string.Empty, true, new[]
                        {
                            new PermissionEntry("BOY_B1UP_B1S_RS", Translation.Result, "BOY_63_02", true, new PermissionEntry[] {}),
                            new PermissionEntry("BOY_B1UP_B1S_CC", SboTranslation.Configuration, "BOY_63_03", true,  new PermissionEntry[] {}),
                            new PermissionEntry("BOY_B1UP_B1S_CUS", SboTranslation.Customization, "BOY_63_SC", true,  new PermissionEntry[] {})
                        })
                });
        }

        #region Setup DI Functions

        /// <summary>
        /// Creates three tables. BOY_63_0 and BOY_63_CONFIG are plain no-object tables.
        /// BOY_63_SCONFIG is a master data table because SetupUDO registers a customization object
        /// on it. metadataChanges is passed by reference through every call so any of them can
        /// report a change.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add("BOY_63_0", "B1 Search - Defaults", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_63_CONFIG", "B1 Search Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_63_SCONFIG", "B1 Search Customization", BoUTBTableType.bott_MasterData, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            #region Tab

            // BOY_63_0 holds per-user default search settings: a user code of up to 25 characters,
            // then a run of one-character flags, one per search area.
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_USERCODE", "User Code", 25, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ACTIVITIES", "Activities", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ALSOCLOSED", "Also Closed Data", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AP_DOCS", "A/P Documents", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AR_DOCS", "A/R Documents", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AP_DOCSL", "A/P Document Lines", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_AR_DOCSL", "A/R Document Lines", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_BPS", "Business Partners", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_EMPLOYEES", "Employees", 1, ref metadataChanges);

            // Two date fields give the From/To range stored with the defaults.
            UserDefinedFields.AddDate("BOY_63_0", "BOY_63_FROM_DATE", "From Date", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_63_0", "BOY_63_TO_DATE", "To Date", ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_INPAYMENTS", "Incoming Payments", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ITEMS", "Items", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_ONLYMYDATA", "Only My Data", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_OUTPAYMENTS", "Outgoing Payments", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_PRODUCTION", "Production", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SALES_OPP", "Sales Opportunities", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SERVICE_CLS", "Service Calls", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_SERCON", "Service Contract", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_0", "BOY_63_CEC", "Customer Equipment Card", 1, ref metadataChanges);
            // Custom searches are stored as a text field, not a fixed-length alpha field, so the
            // stored value is not limited to a set alpha length.
            UserDefinedFields.AddText("BOY_63_0", "BOY_63_CUSTOMSE", "Custom searches", ref metadataChanges);

            // The search result limit is a numeric field of 4 digits, so values above 9999 do not
            // fit. ConfigurationForm binds its edit text to U_BOY_63_SRL and rejects empty values
            // and values of zero or less.
            UserDefinedFields.AddNumeric("BOY_63_CONFIG", "BOY_63_SRL", "Search Result Limit", 4, ref metadataChanges);

            // The BOY_63_SCONFIG fields describe one search customization: its remarks, group
            // name, type, flags, SQL, result string, universal function, activator string, users,
            // user setting and category.
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_RMKS", "Remarks", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_GNAME", "Group Name", 254, ref metadataChanges);
            // Search Type, Can Delete and Active use the overloads that take a default value
            // ("999", "Y" and "Y"), each followed by true.
            UserDefinedFields.AddNumeric("BOY_63_SCONFIG", "BOY_STYPE", "Search Type", 5, "999", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_CANDELETE", "Can Delete", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            // SQL and Users use text fields because their content can be longer than the
            // 254-character alpha fields around them.
            UserDefinedFields.AddText("BOY_63_SCONFIG", "BOY_SQL", "SQL", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_RESTRING", "Result string", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_UFUNCTION", "Universal function", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOU_ACSTRING", "Activator string", 254, ref metadataChanges);
            UserDefinedFields.AddText("BOY_63_SCONFIG", "BOY_USR", "Users", ref metadataChanges);
            // The default is the numeric value of UserSetting.All (read back as an integer), one
            // character long.
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_USRS", "Usersettings", 1, ((int)Shared.Model.UserSetting.All).ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_63_SCONFIG", "BOY_CATE", "Category", 50, ref metadataChanges);

            #endregion // Tab
        }

        /// <summary>
        /// Registers a master data object over the BOY_63_SCONFIG table that SetupTables creates,
        /// so the table must already exist when this runs.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Only Code and Name are offered as find columns, with translated captions.
            UserDefinedObjectsSearchFields findCols = new UserDefinedObjectsSearchFields();
            findCols.Add("Code", SboTranslation.Code);
            findCols.Add("Name", SboTranslation.Name);

            UserDefinedObjects.AddMasterDataUdo("BOY_63_SCONFIG", "B1 Search Customization", "BOY_63_SCONFIG", false, true,
                false, findCols, "ABOY_63_SCONFIG", ref metadataChanges);
        }
        #endregion // Setup DI Functions

        #region Menus

        /// <summary>
        /// Adds the Window menu entry BOY_63_01 at position 3 and a configuration entry under the
        /// add-on's own menu header. ConfigurationForm.EventMenu handles that configuration entry.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            B1MenuItem.TopmenuSections.Window.AddMenuItem("BOY_63_01", "B1 &Search", 3);
            
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_63_CONFIG", Translation.B1SearchConfiguration);
        }

        /// <summary>
        /// The reverse of SetupMenuItems. It also closes the search toolbar form through its
        /// controller, so no toolbar stays open without its menu entry.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            B1MenuItem.RemoveMenuItem("BOY_63_01");

            SearchToolbarFormController.Instance.CloseSearchBarToolForm();
        }

        #endregion // Menus

        #region Form Functions

        #region Events

        /// <summary>
        /// Every item event that passes the module's event filter is handled by the base class
        /// first and then passed to B1SearchEventItem.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            B1SearchEventItem.Instance.HandleEventItem(pVal, eventForm);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            #region SearchForm

            // Only two menu IDs are handled here. Any other menu event gets only the base
            // handling.
            switch (pVal.MenuUID)
            {
                case "BOY_63_01":
                    {
                        // Menu events arrive once before and once after the action, so returning
                        // on the after-action pass keeps the toolbar from opening twice per click.
                        if (!pVal.BeforeAction) return;

                        SearchToolbarForm.OpenForm();

                        break;
                    }
                // For menu 1025 the work is done only after the action, so the resize acts on the
                // layout the menu command leaves behind.
                case "1025":
                    {
                        if (!pVal.BeforeAction)
                        {
                            //Figure out if we are on the Cockpit - if so use a special Cockpit alignment   
                            if (SBO.Enviroment.UserInformation.CurrentUser.HasCockpitEnabled == true)
                            {
                                // Cockpit users realign the search items attached to the main
                                // form, matching the cockpit branch in PostStartup.
                                B1SearchOnMainForm.Instance.ResizeAndAttachSmallSearchFormToMainMenuForCockpit();
                            }
                            else
                            {
                                // Other users resize the separate small toolbar form, the one
                                // PostStartup opens.
                                SearchToolbarFormController.Instance.ResizeSmallToolbarForm();
                            }
                        }

                        break;
                    }
            }
            #endregion
        }

        #endregion

        #endregion // Form Functions

        #region Setup EventFilter

        /// <summary>
        /// Fills the EventFilter member, which limits the events routed to this module's handlers.
        /// Menu clicks are registered with an empty form list. Form BOY_63_02 is listed for resize,
        /// item pressed, matrix link, right click, click and combo select. Forms 169 and 9999 are
        /// narrowed to the items BOY_3 and BOY_31 where an item list is given.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(B1EventTypes.et_MENU_CLICK, new B1EventFilterForm[] { });

            EventFilter.Add(B1EventTypes.et_FORM_RESIZE, new[]
                {
                    new B1EventFilterForm("169", new B1EventFilterItem[]{}),
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{}), 
                });

            // On ITEM_PRESSED these are the forms we need to handle the behaviours for
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                {
                    new B1EventFilterForm("169", new[]{new B1EventFilterItem("BOY_3")}),
                    new B1EventFilterForm("9999", new[]{new B1EventFilterItem("BOY_31")}),
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{}),
                    new B1EventFilterForm(ConfigurationForm.FormType, new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED, new[]
                {
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new[]
                {
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_CLICK, new[]
                {
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{})
                });

            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[]
                {                    
                    new B1EventFilterForm("169", new[]{new B1EventFilterItem("BOY_3")}),
                    new B1EventFilterForm("BOY_63_02", new B1EventFilterItem[]{})
                });

            // Form load is filtered for forms 9999 and 169 with empty item lists.
            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                {
                    new B1EventFilterForm("9999", new B1EventFilterItem[]{}),  
                    new B1EventFilterForm("169", new B1EventFilterItem[]{})
                });
            
            // Returns the same EventFilter member it just filled, not a new object.
            return EventFilter;
        }

        #endregion // Event Filter

        #region Setup Help Buttons

        /// <summary>
        /// Builds one help entry keyed BOY_63_SC, the customization form type also used in the
        /// permission tree. It has one tip per item ID (BOY_5, BOY_10, BOY_18, BOY_15, BOY_19,
        /// BOY_24), and each tip's text is built line by line with a StringBuilder.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            HelpButtonEntry helpTip = new HelpButtonEntry("BOY_63_SC");

            #region Name

            StringBuilder sbSearchName = new StringBuilder();
            sbSearchName.AppendLine("This is your name for the configuration for reference, this is also the name that will be shown in the search criteria and the single search option");
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_5", "Search Customization > Name", sbSearchName.ToString(),
                HelpVideoUrl, "help_b1search_name.bmp"));
            #endregion

            #region Group Name

            StringBuilder sbSearchGroupName = new StringBuilder();
            sbSearchGroupName.AppendLine("This is the name that will be shown in the search result window (Type of search)");
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_10", "Search Customization > Group name", sbSearchGroupName.ToString(),
                HelpVideoUrl, "help_b1search_groupname.bmp"));
            #endregion

            #region Selection and Result string

            StringBuilder sbSearchResultString = new StringBuilder();
            sbSearchResultString.AppendLine("This is the text that will be shown in the search result window. ");
            sbSearchResultString.AppendLine();
            // Tells users that {FieldName} placeholders in the result string refer to columns
            // selected by their SQL.
            sbSearchResultString.AppendLine("You can access fields from your SQL using {FieldName}.");
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_18", "Search Customization > Result String", sbSearchResultString.ToString(),
                HelpVideoUrl, "help_b1search_resultstring.bmp"));
            #endregion

            #region SQL

            StringBuilder sbSearchSQLString = new StringBuilder();
            sbSearchSQLString.AppendLine("The SQL to be executed.");
            sbSearchSQLString.AppendLine();
            sbSearchSQLString.AppendLine("The search term entered by the user can be accessed using {SearchTerm}");
            sbSearchSQLString.AppendLine();
            sbSearchSQLString.AppendLine("Example:");
            sbSearchSQLString.AppendLine();
            sbSearchSQLString.AppendLine("SELECT CardCode, CardName ");
            sbSearchSQLString.AppendLine("FROM OCRD ");
            sbSearchSQLString.AppendLine("WHERE CardName LIKE '%{SearchTerm}%'");
            // The SQL tip passes an empty image name, as does the universal function tip below.
            // The other tips name a bitmap.
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_15", "Search Customization > SQL", sbSearchSQLString.ToString(), HelpVideoUrl, string.Empty));

            #endregion

            #region Universal function

            StringBuilder sbSearchUF = new StringBuilder();
            sbSearchUF.AppendLine("You can select a universal function to execute when the golden arrow is clicked in the search result window. See UF string for more help.");
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_19", "Search Customization > Universal Function", sbSearchUF.ToString(),
                HelpVideoUrl, string.Empty));

            #endregion

            #region UF string

            StringBuilder sbSearchUFString = new StringBuilder();
            // Describes the $[B1SRESULT.STRING] keyword and walks through a three-line macro
            // example that uses it.
            sbSearchUFString.AppendLine("You can send a value from the SQL to the universal function and it can then be accessed using the special keyword $[B1SRESULT.TYPE] ex $[B1SRESULT.STRING]");
            sbSearchUFString.AppendLine();
            sbSearchUFString.AppendLine("Example:");
            sbSearchUFString.AppendLine("If you in the SQL select a CardCode and you want the golden arrow to navigate to that Business Partner you:");
            sbSearchUFString.AppendLine();
            sbSearchUFString.AppendLine("1 - Write 'CardCode' in the UF String");
            sbSearchUFString.AppendLine("2 - Call the following UF Macro");
            sbSearchUFString.AppendLine();
            sbSearchUFString.AppendLine("Activate(2561);");
            sbSearchUFString.AppendLine("SET($[$5.0.0]|$[B1SRESULT.STRING]);");
            sbSearchUFString.AppendLine("Click($[$1.0.0])");
            helpTip.HelpButtonItems.Add(new HelpButtonItem("BOY_24", "Search Customization > UF String", sbSearchUFString.ToString(),
                HelpVideoUrl, "help_b1search_ufString.bmp"));

            #endregion

            // Returns a list holding only this one help entry.
            return new List<HelpButtonEntry> {helpTip};
        }

        #endregion
    }
}
