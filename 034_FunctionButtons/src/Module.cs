/*
 * Registers the function-buttons module with the add-on framework through ModuleAdapter overrides.
 * These overrides declare the user-defined tables, fields and objects, the permission tree, a menu
 * entry, the event filter and help texts, and add version-gated data migrations and a usage
 * report. Every override calls its base implementation before adding its own entries, and the
 * Setup methods pass metadataChanges by reference to each helper they call. SetupEventFilter
 * merges fixed filters for the module's own forms with filters taken from stored configurations
 * for the current user. ReportFeedback counts buttons per function code in NameAndCount objects
 * whose counts are updated in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.Model;
using Shared.Control;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.UI;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using AddonVersionController = SBO.QuariFen.Control.AddonVersionController;

namespace FunctionButtons
{
    /// <summary>
    /// Module entry point; each override contributes one kind of setup or reporting data for this
    /// feature.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Only sets the help file name; everything else is supplied by the overrides below.
        /// </summary>
        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }
        

        /// <summary>
        /// Creates seven tables. Two header/lines pairs back the UDOs registered in SetupUDO, and
        /// three no-object tables hold data-launcher rows. The base tables are set up first.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // This header/lines pair must match the UDO in SetupUDO: BOY_BUTTONS_EX is the UDO's
            // main table and BOY_BUTTONSL is listed as its child, so their master-data and
            // master-data-lines types have to agree.
            UserDefinedTables.Add("BOY_BUTTONS_EX", "FunctionButtons", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_BUTTONSL", "FunctionButtons Lines", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            // Same header/lines pattern for multi-button definitions; the UDO code in SetupUDO
            // equals this table name.
            UserDefinedTables.Add("BOY_99_MBC", "MultiButton", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_99_MBCL", "MultiButton Line", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);

            // The data-launcher tables are created as bott_NoObject and no UDO is registered for
            // them in SetupUDO.
            UserDefinedTables.Add("BOY_BUTTONS_DL", "Data launcher", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_BUTTONS_DLF", "Data Launcher Functions", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_BUTTONS_DLAF", "Data Launcher Allo. Func", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        /// <summary>
        /// Builds one root entry with three children. Each child's third argument is a form type
        /// that also appears in SetupEventFilter, such as BOY_BUTTON_CONFIG; the root passes
        /// string.Empty there.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null,
                                      new PermissionEntry("BOY_B1UP_FB", LRF.Translation.FunctionButtons, string.Empty, true,
                                                          new PermissionEntry("BOY_B1UP_FB_CONFIG", SboTranslation.Configuration, "BOY_BUTTON_CONFIG", true),
                                                          new PermissionEntry("BOY_B1UP_FB_MB", LRF.Translation.MultiButtonConfiguration, "BOY_99_MBC", true),
                                                          new PermissionEntry("BOY_B1UP_FB_DL", LRF.Translation.DataLauncher, "BOY_BUTTON_DL", true)));
        }

        /// <summary>
        /// Adds the columns for the tables created in SetupTables, so it depends on those table
        /// names matching exactly. Base fields are added first.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
            // The three size fields are numeric with length 11; the help texts in SetupHelpButtons
            // describe the matching form items.
            UserDefinedFields.AddNumeric("BOY_BUTTONS_EX", "BOY_WDT", "Form Width", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_BUTTONS_EX", "BOY_HGT", "Form Height", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_BUTTONS_EX", "BOY_BWDT", "Button Width", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_EX", "BOY_DCR", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_EX", "BOY_CATEGORY", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_EX", "BOY_FTEX", "Formtype Ex", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_BUTTONS_EX", "BOY_USR", "Users", ref metadataChanges);
            // The one-character default is built from the integer 0 with the invariant culture,
            // which gives "0" on every locale.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_EX", "BOY_USRS", "Usersettings", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_EX", "BOY_ISAC", "Active", 1, "Y", true, ref metadataChanges);
            // Line fields of the button configuration. Each button row carries its caption, its
            // Find/Add/OK flags (defaulting to "Y"), a function code and its arguments.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "KUID", "Uid", 9, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_K", "Caption", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KS", "Find", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KT", "Add", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KO", "OK", 1, "Y", true, ref metadataChanges);
            // The function code defaults to "000", which the ReportFeedback dictionary labels
            // Formatted Search; ReportFeedback compares each button's Function against those
            // codes.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KF", "Function", 25, "000", true, ref metadataChanges);
            // The three FMS target fields are limited to 10 characters each.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KG", "FMS Target", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KC", "FMS Target Column", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KI", "FMS Target Identifier", 10, ref metadataChanges);
            // Arguments are capped at 254 characters, the longest alpha field used in this method.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KM", "Arguments", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_KU", "Universal Function", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_MB", "MultiButtion", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONSL", "BOY_CATEGORY", "Category", 50, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_99_MBCL", "BOY_CAP", "Caption", 30, ref metadataChanges);
            // Multi-button lines default to function "036", which ReportFeedback labels Universal
            // Function.
            UserDefinedFields.AddAlphaRegular("BOY_99_MBCL", "BOY_TYPE", "Function", 50, "036", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_99_MBCL", "BOY_UF", "Universal Function", 50, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DLF", "BOY_NAME", "Name", 50, ref metadataChanges);
            // File and arguments use AddText rather than a length-limited alpha field.
            UserDefinedFields.AddText("BOY_BUTTONS_DLF", "BOY_FILE", "File", ref metadataChanges);
            UserDefinedFields.AddText("BOY_BUTTONS_DLF", "BOY_ARG", "Args", ref metadataChanges);

            // The name BOY_TYPE is reused here for a form type, independent of the BOY_TYPE
            // function field on BOY_99_MBCL, because fields are scoped per table.
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DL", "BOY_TYPE", "FormType", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DL", "BOY_KEY", "Object Key", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DL", "BOY_DESC", "Description", 254, ref metadataChanges);
            UserDefinedFields.AddText("BOY_BUTTONS_DL", "BOY_DATA", "Data", ref metadataChanges);
            // Unlike the size fields above, this numeric field is added without an explicit
            // length.
            UserDefinedFields.AddNumeric("BOY_BUTTONS_DL", "BOY_SORT", "Sorting", ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DLAF", "BOY_FUNK", "Function", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_BUTTONS_DLAF", "BOY_DATA", "Data", 30, ref metadataChanges);
        }

        /// <summary>
        /// Registers two master-data UDOs, each with its own search fields and one child table.
        /// Both use tables created in SetupTables and fields from SetupFields.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Maps column names to search captions. The U_ prefix refers to the user fields
            // BOY_FTEX and BOY_DCR defined on BOY_BUTTONS_EX.
            UserDefinedObjectsSearchFields findFormsBtn = new UserDefinedObjectsSearchFields
                                                          {
                                                                  { "Code", "Code" },
                                                                  { "U_BOY_FTEX", "Formtype" },
                                                                  { "U_BOY_DCR", "Description" }
                                                          };
            // Pairs the child table with a second name formed by prefixing "A", following the same
            // pattern as the "ABOY_BUTTONS_EX" argument below.
            UserDefinedObjectsLines linesBtn = new UserDefinedObjectsLines
                                               {
                                                   {"BOY_BUTTONSL", "ABOY_BUTTONSL"}
                                               };
            // The UDO code BOY_BUTTON_UDO_EX differs from its table name BOY_BUTTONS_EX, while the
            // multi-button UDO below uses its table name as its code.
            UserDefinedObjects.AddMasterDataUdo("BOY_BUTTON_UDO_EX", "FunctionButtons", "BOY_BUTTONS_EX", false, true, false, findFormsBtn, "ABOY_BUTTONS_EX", linesBtn, ref metadataChanges);

            UserDefinedObjectsSearchFields findFormsMBC = new UserDefinedObjectsSearchFields
                                                          {
                                                                  { "Code", "Code" },
                                                                  { "Name", "Name" }
                                                          };
            UserDefinedObjectsLines linesMBC = new UserDefinedObjectsLines
                                               {
                                                   {"BOY_99_MBCL", "ABOY_99_MBCL"}
                                               };
            UserDefinedObjects.AddMasterDataUdo("BOY_99_MBC", "MultiButtons", "BOY_99_MBC", false, true, false, findFormsMBC, "ABOY_99_MBC", linesMBC, ref metadataChanges);
        }

        /// <summary>
        /// Runs after the base upgrade logic. Two migrations are each gated by ShouldDoUpgradeLogic
        /// against a fixed threshold version. When both gates pass in a single upgrade, the
        /// settings conversion runs before the header-to-lines conversion.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
            {
                MigrationController.ConvertOldSettingsToUserSpecific();
            }
            
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 9, 9, 0)))
            {
                MigrationController.ConvertHeaderToLines();
            }
        }

        /// <summary>
        /// Builds the usage report: the configuration totals, then one summed entry per known
        /// function code with the number of buttons that use it.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // Maps to filter functions
            var formFunctionCount = new Dictionary<string, NameAndCount>
                                    {
                                        { "000", new NameAndCount("Formatted Search", 0) },
                                        { "025", new NameAndCount("User Defined Menu", 0) },
                                        { "038", new NameAndCount("User Query", 0) },
                                        { "033", new NameAndCount("Sales Opportunity", 0) },
                                        { "001", new NameAndCount("Quotation", 0) },
                                        { "002", new NameAndCount("Order", 0) },
                                        { "003", new NameAndCount("Delivery Or Goods Receipt Po", 0) },
                                        { "012", new NameAndCount("Return", 0) },
                                        { "004", new NameAndCount("Invoice", 0) },
                                        { "005", new NameAndCount("Credit Note", 0) },
                                        { "006", new NameAndCount("Incoming Payment", 0) },
                                        { "007", new NameAndCount("Outgoing Payment", 0) },
                                        { "039", new NameAndCount("Service Call", 0) },
                                        { "009", new NameAndCount("Posting Periods", 0) },
                                        { "011", new NameAndCount("Reconciliation", 0) },
                                        { "018", new NameAndCount("Goods Receipt", 0) },
                                        { "019", new NameAndCount("Goods Issue", 0) },
                                        { "040", new NameAndCount("Inventory Transfer", 0) },
                                        { "024", new NameAndCount("Last Prices Report", 0) },
                                        { "026", new NameAndCount("Special Prices", 0) },
                                        { "027", new NameAndCount("Discount Groups", 0) },
                                        { "028", new NameAndCount("Aging", 0) },
                                        { "034", new NameAndCount("Data Launcher", 0) },
                                        { "035", new NameAndCount("External Launcher", 0) },
                                        { "036", new NameAndCount("Universal Function", 0) },
                                        { "042", new NameAndCount("Multi Button", 0) },
                                        { "037", new NameAndCount("Do Nothing", 0) }
                                    };

            // All entries below are attached to this module object, which is returned at the end.
            var feedbackModule = new FeedbackModule("BOY_99", "Function buttons");

            var configurations = ConfigurationController.GetConfigurations();
            // Operation.Sum is passed for each entry here and for the per-function entries below.
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configurations.Count, Operation.Sum));
            // Counts only configurations whose FormType is not classed as a system form by
            // SystemFormController.
            feedbackModule.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configurations.Count(c => !SystemFormController.IsSystemForm(c.FormType)), Operation.Sum));

            // Counts the buttons per function
            foreach (var configuration in configurations)
            {
                // For each configuration, all known codes are checked against its buttons. A
                // button whose Function matches no dictionary key is not counted anywhere.
                var buttons = configuration.Buttons;
                foreach (var type in formFunctionCount)
                {
                    // KeyValuePair is a struct, so this is a copy, but its Value is a NameAndCount
                    // reference; the += below therefore updates the object stored in the
                    // dictionary. Example: two configurations with three and one "002" buttons
                    // leave Order at 4.
                    var currentType = type;
                    currentType.Value.Count += buttons.Count(a => a.Function == currentType.Key);
                }
            }

            // Adds feedback
            foreach (var nameAndCount in formFunctionCount.Values)
            {
                // An entry is added for every code, including those whose count stayed 0.
                feedbackModule.AddEntry(new ModuleEntry(nameAndCount.Name, nameAndCount.Count, Operation.Sum));
            }

            return feedbackModule;
        }

        /// <summary>
        /// Adds the configuration menu item after the base menu items, and only when the add-on is
        /// not running under browser access.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            
            if (!Addon.IsBrowserAccess())
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_BUTTONS_CONFIG", LRF.Translation.FunctionbuttonsConfiguration);
            }
        }

        /// <summary>
        /// Resets the shared EventFilter and rebuilds it from fixed entries for this module's
        /// forms, then adds entries derived from the current user's configurations, and returns it.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();
            // Click events are filtered only for the module's own configuration, data-launcher and
            // multi-button forms.
            EventFilter.Add(B1EventTypes.et_CLICK, new []
                                              {
                                                  new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                                  new B1EventFilterForm("BOY_BUTTON_DL"),
                                                  new B1EventFilterForm("BOY_BUTTON_DLF"),
                                                  new B1EventFilterForm("BOY_99_MBC")
                                              });
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new[]
                                        {
                                            new B1EventFilterForm("BOY_BUTTON_DLF"),
                                            new B1EventFilterForm("BOY_BUTTON_DLADD")
                                        });
            EventFilter.Add(B1EventTypes.et_VALIDATE, new[]
                                           {
                                               new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                               new B1EventFilterForm("BOY_99_MBC")
                                           });
            EventFilter.Add(B1EventTypes.et_LOST_FOCUS, new[]
                                         {
                                             new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                             new B1EventFilterForm("BOY_99_MBC")
                                         });
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new[]
                                     {
                                         new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                         new B1EventFilterForm("BOY_99_MBC")
                                     });
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new[]
                                     {
                                         new B1EventFilterForm("BOY_BUTTON_CONFIG")
                                     });
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED, new[]
                                     {
                                         new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                         new B1EventFilterForm("BOY_99_MBC"),
                                         new B1EventFilterForm("BOY_99_IRF")
                                     });
            // Form "9999" is limited to the single item BOY_99_1; the other forms in this list are
            // given without item filters.
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
                                       {
                                           new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                           new B1EventFilterForm("BOY_BUTTON_DL"),
                                           new B1EventFilterForm("BOY_BUTTON_DLADD"),
                                           new B1EventFilterForm("BOY_BUTTON_DLF"),
                                           new B1EventFilterForm("9999", new B1EventFilterItem("BOY_99_1")),
                                           new B1EventFilterForm("BOY_99_IE"),
                                           new B1EventFilterForm("BOY_99_MBIE"),
                                           new B1EventFilterForm("BOY_99_MBC")
                                       });
            // Form load is registered here for form "9999", and further form types are added below
            // from the user's configurations.
            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new[]
                                              {
                                                  new B1EventFilterForm("9999")
                                              });
            EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, new[]
                                            {
                                                new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                                new B1EventFilterForm("BOY_99_MBC")
                                            });
            EventFilter.Add(B1EventTypes.et_FORM_DATA_DELETE, new[]
                                           {
                                               new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                               new B1EventFilterForm("BOY_99_MBC")
                                           });
            EventFilter.Add(B1EventTypes.et_FORM_DATA_UPDATE, new[]
                                           {
                                               new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                               new B1EventFilterForm("BOY_99_MBC")
                                           });
            EventFilter.Add(B1EventTypes.et_FORM_DATA_ADD, new[]
                                    {
                                        new B1EventFilterForm("BOY_BUTTON_CONFIG"),
                                        new B1EventFilterForm("BOY_99_MBC")
                                    });
            // Combo selection is limited to item "24" on form "150"; dynamic filters are added to
            // this event below.
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[]
                                           {
                                               new B1EventFilterForm("150", new B1EventFilterItem("24"))
                                           });
            
            // Only when this check passes is RIGHT_CLICK added a second time, here with an empty
            // form array.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new B1EventFilterForm[0]);
            }

            // Add event filter to dynamically added forms
            var dynamicFilters = ConfigurationController.GetUsedEventFilter(UserInformation.CurrentUser.Username).ToArray();
            // Reduces each dynamic filter to a plain form filter built from its FormType alone,
            // for events that need only the form type.
            var setResizeEventFilters = dynamicFilters.Select(x => new B1EventFilterForm(x.FormType)).ToArray();
            // With no user configurations, no dynamic entries are added and only the fixed filters
            // remain.
            if (dynamicFilters.Length > 0)
            {
                EventFilter.Add(B1EventTypes.et_FORM_LOAD, setResizeEventFilters);
                // Item-pressed and combo-select receive the dynamic filters unchanged, while the
                // load events use the form-type-only versions.
                EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, dynamicFilters);
                EventFilter.Add(B1EventTypes.et_COMBO_SELECT, dynamicFilters);

                EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, setResizeEventFilters);
                // Form-visible is registered only when the running version supports it, and only
                // for form types starting with "UDO" in any case; for example, "udo_x" becomes
                // "UDO_X" and matches.
                if (SboVersion.IsEventFormVisibleSupported())
                {
                    EventFilter.Add(B1EventTypes.et_FORM_VISIBLE, setResizeEventFilters.Where(x => x.FormType.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }
            }
            return EventFilter;
        }

        /// <summary>
        /// Returns one help entry for the configuration form. It carries three items keyed by form
        /// item IDs, with captions, text and links.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var configurationHelpButton = new HelpButtonEntry("BOY_BUTTON_CONFIG");
            // This text is reused for both the width and the height items, so editing it changes
            // both.
            var indentation = new System.Text.StringBuilder();
            indentation.AppendLine("NB: From B1UP 6.2.1 and higher these fields are only relevant for Add-on and UDO forms and for legacy configurations.");
            indentation.AppendLine();
            indentation.AppendLine("Special Note: If you use Function Buttons and Item Placement Tool on the same form type, please clear the width and height of the Item Placement Tool configuration to allow the sizing for the buttons.");
            indentation.AppendLine();
            indentation.AppendLine("If you have issues with missing add/cancel buttons or buttons does not look right then please see the video below");
            configurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_20", "Form width", indentation.ToString(), "http://www.youtube.com/v/0jycXVWc71M", null));
            configurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_34", "Form height", indentation.ToString(), "http://www.youtube.com/v/0jycXVWc71M", null));

            var buttonWidthDescription = new System.Text.StringBuilder();
            buttonWidthDescription.AppendLine("This is an optional field that allows you to specify the button width. ");
            buttonWidthDescription.AppendLine();
            buttonWidthDescription.AppendLine("If nothing is specified the button will use its default 100 pixel width.");
            // The text tells users that a button with no width set keeps a default 100-pixel
            // width.
            configurationHelpButton.HelpButtonItems.Add(new HelpButtonItem("BOY_21", "Button width", buttonWidthDescription.ToString(), "http://www.vendor.example/Link/ELearning/FunctionButtons", string.Empty));

            return new List<HelpButtonEntry> {configurationHelpButton};
        }
    }

    /// <summary>
    /// Mutable counter paired with a display name. As a reference type, its Count can be increased
    /// while the dictionary is enumerated without reassigning any entry.
    /// </summary>
    public class NameAndCount
    {
        /// <summary>
        /// The name is fixed at construction, while Count stays publicly settable for in-place
        /// accumulation.
        /// </summary>
        public string Name { get; private set; }
        public int Count { get; set; }

        public NameAndCount(string name, int count)
        {
            Name = name;
            Count = count;
        }
    }
}
