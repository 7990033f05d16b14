/*
 * Builds a single list of configuration entries across several feature areas, filtered by form
 * type, category and user, and opens the matching editor when an entry is picked.
 * GetConfigOverviewData visits each feature area whose sub-module is activated, loads that area's
 * configurations, and runs every one through ShouldShow. Each entry that passes becomes a
 * ConfigOverviewData carrying a key and an object type code.
 * OpenConfigurationWindowFromObjectTypeAndKey takes that same key and code back and sends them to
 * the right editor. The object type constants are the shared contract between the two halves, so
 * building an entry and opening it must use the same code.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Config.LRF;
using Config.Model;
using Shared.Control;

namespace Config.Controller
{
    /// <summary>
    /// Stateless; every member is static and each call reloads configurations from the feature
    /// controllers, so results reflect the current stored data rather than a cached snapshot.
    /// </summary>
    internal class ConfigOverviewDataController
    {
        #region Private constants

        // B1 Validation
        private const string B1ValidationObjectType = "BOY_40";

        // Universal Functions
        private const string UniversalFunctionObjectType = "BOY_41";

        // Item Placement Tool
        private const string ItemPlacementToolObjectType = "BOY_IPT";

        // Mandatory Fields
        private const string MandatoryFieldsObjectType = "BOY_MANDATORY";

        // Function Buttons
        private const string FunctionButtonsObjectType = "BOY_99";

        // Add And Edit Menus
        private const string AddAndEditMenuObjectType = "BOY_60";

        // B1 Search
        private const string B1SearchObjectType = "BOY_63";

        // Make Items Read Only
        private const string MakeItemReadOnlyObjectType = "BOY_A2";
        
        // Tab Control
        private const string TabControlObjectType = "BOY_61";

        // B1 Print
        private const string B1PrintObjectType = "BOY_85";

        // Right Click Menu Creator
        private const string B1RightClickMenuCreator = "BOY_I7";

        #endregion Private constants

        #region Public methods

        /// <summary>
        /// Expects the key and object type stored in a ConfigOverviewData built by the Add methods.
        /// An object type that matches no case is ignored silently, with no window and no message.
        /// </summary>
        public static void OpenConfigurationWindowFromObjectTypeAndKey(string objectType, string key)
        {
            switch (objectType)
            {
                // B1 Validation
                case B1ValidationObjectType:
                    // The B1 Validation key is a DocEntry number written as text. Convert.ToInt32
                    // throws FormatException for non-numeric text, and an empty key does the same.
                    ValidationSystem.View.ValidationConfigForm.OpenForm(Convert.ToInt32(key));
                    break;

                // Universal Functions
                case UniversalFunctionObjectType:
                    UniversalFunctions.View.ConfigurationForm.OpenForm(key);
                    break;

                // Item Placement Tool
                case ItemPlacementToolObjectType:
                    ItemPlacementTool.View.ConfigurationForm.OpenForm(key);
                    break;

                // Mandatory Fields
                case MandatoryFieldsObjectType:
                    MandatoryFields.View.ConfigurationForm.OpenForm(key);
                    break;

                // Function Buttons
                case FunctionButtonsObjectType:
                    FunctionButtons.View.ConfigurationForm.OpenForm(key);
                    break;

                // Add And Edit Menus
                case AddAndEditMenuObjectType:
                    // Takes no key, because every Add And Edit Menus entry is built with an empty
                    // key and the form opens in its general view.
                    AddAndEditMenus.View.ConfigurationForm.OpenForm();
                    break;

                // B1 Search
                case B1SearchObjectType:
                    B1Search.View.SearchCustomizationForm.OpenForm(key);
                    break;

                // Make Items Read Only
                case MakeItemReadOnlyObjectType:
                    // Make Items Read Only entries carry a key, but it is not used here; the user
                    // gets a message pointing them to the right-click menu on the target window
                    // instead.
                    SBO.UI.Notification.MessageBox(
                        Translation.ThisConfigurationCanotBeOpenedDirectly +
                        Translation.NavigateToTheWindowRightClickAndSelectMakeItemsReadOnly);
                    break;

                // Tab Control
                case TabControlObjectType:
                    // Tab Control entries are keyed by form type only, and there is no form to
                    // open them with, so only the message is shown.
                    SBO.UI.Notification.MessageBox(Translation.ThisConfigurationCanotBeOpenedDirectly);
                    break;

                // The key comes from DocEntry formatted with the invariant culture in
                // AddB1PrintAndDelivery, so it parses back as a plain integer.
                case B1PrintObjectType:
                    B1Print.View.ReportConfigurationForm.OpenForm(Convert.ToInt32(key));
                    break;

                // Constructing the form is the whole action here; no OpenForm call follows, so the
                // constructor is what shows it.
                case B1RightClickMenuCreator:
                    new RightClickMenuCreator.View.RightClickMenuCreatorForm(Convert.ToInt32(key));
                    break;
            }
        }

        /// <summary>
        /// Sections are appended in the order of the checks below, so the result is grouped by
        /// feature area in this order. A feature whose sub-module is not activated contributes
        /// nothing, even if it has stored configurations. Each Add method appends to the same list
        /// rather than returning its own.
        /// </summary>
        public static List<ConfigOverviewData> GetConfigOverviewData(ConfigOverviewSearchModel searchModel)
        {
            List<ConfigOverviewData> result = new List<ConfigOverviewData>();

            // B1 Validation
            if (Module.SubModules.GetByUid("BOY_BVAL").Activated)
                AddB1Validation(searchModel, result);

            // Universal Functions
            if (Module.SubModules.GetByUid("X_BOY_UNI ").Activated)
                AddUniversalFunction(searchModel, result);

            // Item Placement Tool
            if (Module.SubModules.GetByUid(ItemPlacementToolObjectType).Activated)
                AddItemPlacementTool(searchModel, result);

            // Mandatory Fields
            if (Module.SubModules.GetByUid("BOY_MAN").Activated)
                AddMandatoryFields(searchModel, result);

            // Function Buttons
            if (Module.SubModules.GetByUid("BOY_FB").Activated)
                AddFunctionButtons(searchModel, result);

            // Add And Edit Menus
            if (Module.SubModules.GetByUid("BOY_AAEM").Activated)
                AddAddAndEditMenus(searchModel, result);

            // B1 Search
            if (Module.SubModules.GetByUid("BOY_B1SE").Activated)
                AddB1Search(searchModel, result);

            // Make Items Read Only
            if (Module.SubModules.GetByUid("BOY_READONLY").Activated)
                AddMakeItemsReadOnly(searchModel, result);

            // Tab Control
            if (Module.SubModules.GetByUid("BOY_TABCTRL").Activated)
                AddTabControl(searchModel, result);
            
            // B1 Print
            if (Module.SubModules.GetByUid("BOY_B1PRINT").Activated)
                AddB1PrintAndDelivery(searchModel, result);

            // Right Click Menu Creator
            if (Module.SubModules.GetByUid("BOY_RCMC").Activated)
                AddRightClickMenuCreator(searchModel, result);

            // May be empty when no sub-module is active or no entry passes the filters; it is
            // never null.
            return result;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Each menu configuration is checked against its form type only. Category and users are
        /// passed as empty, with UserSetting.None, so when a category filter is set these entries
        /// cannot match it.
        /// </summary>
        private static void AddRightClickMenuCreator(ConfigOverviewSearchModel searchModel,
            List<ConfigOverviewData> result)
        {
            var list = RightClickMenuCreator.Control.ConfigurationController.GetConfigurations();
            foreach (var configuration in list)
            {
                var formType = configuration.FormType;
                if (ShouldShow(searchModel, formType, string.Empty, string.Empty, Shared.Model.UserSetting.None))
                {
                    var typeText = Translation.RightClickMenuCreator;

                    var resultText = string.Format(
                        "{0} - {1}",
                        formType,
                        configuration.Description);

                    // The DocEntry is written with the invariant culture so
                    // OpenConfigurationWindowFromObjectTypeAndKey can turn it back into an int
                    // with Convert.ToInt32.
                    result.Add(new ConfigOverviewData(
                        configuration.DocEntry.ToString(
                            CultureInfo.InvariantCulture),
                        B1RightClickMenuCreator,
                        resultText,
                        typeText,
                        configuration.Active));
                }
            }
        }


        /// <summary>
        /// The configurations come as key/value pairs. Only the value is used; the key shown and
        /// later opened is the DocEntry held inside the configuration.
        /// </summary>
        private static void AddB1PrintAndDelivery(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurationsAll = B1Print.Control.ReportConfigurationController.GetConfigurations();
            foreach (var pair in configurationsAll)
            {
                var configuration = pair.Value;
                // The form type comes from the report type rather than from the configuration
                // itself. Like the right-click menus, only form type takes part in filtering.
                var formType = configuration.Type.FormType;
                if (ShouldShow(
                    searchModel,
                    formType,
                    string.Empty,
                    string.Empty,
                    Shared.Model.UserSetting.None))
                {
                    var typeText = Translation.B1PrintAndDelivery;

                    var resultText = string.Format(
                        "{0} - {1}",
                        formType,
                        configuration.Description);

                    result.Add(new ConfigOverviewData(
                        configuration.DocEntry.ToString(
                            CultureInfo.InvariantCulture),
                        B1PrintObjectType,
                        resultText,
                        typeText,
                        configuration.Active));
                }
            }
        }


        /// <summary>
        /// Tab control entries have no code, description or active flag of their own, so the form
        /// type serves as key and display text, and the entry is always marked active.
        /// </summary>
        private static void AddTabControl(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var tabControlEntrys = TabControl.Control.ConfigurationController.GetAllTabControlEntries();
            foreach (var tabControlEntry in tabControlEntrys)
            {
                if (ShouldShow(searchModel, tabControlEntry.FormType, string.Empty, string.Empty, Shared.Model.UserSetting.None))
                {
                    var typeText = Translation.TabControl;

                    var resultText = string.Format(
                        "{0}",
                        tabControlEntry.FormType);

                    result.Add(new ConfigOverviewData(
                        tabControlEntry.FormType,
                        TabControlObjectType,
                        resultText,
                        typeText,
                        true));
                }
            }
        }


        private static void AddMakeItemsReadOnly(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = ReadOnly.Control.ConfigurationController.GetConfigurations();
            foreach (var configuration in configurations)
            {
                // Filtered on all three criteria, including the entry's own user list and user
                // setting, so a user filter is applied exactly as for validation rules.
                if (ShouldShow(searchModel, configuration.FormType, configuration.Category,
                    configuration.Users, configuration.UserSetting))
                {
                    var typeText = Translation.MakeItemsReadOnly;

                    var resultText = string.Format("{0} - {1}",
                        configuration.Code,
                        configuration.FormType);

                    // Marked active unconditionally; the entry's code is stored as the key, even
                    // though opening it only shows a message.
                    result.Add(new ConfigOverviewData(
                        configuration.Code,
                        MakeItemReadOnlyObjectType,
                        resultText,
                        typeText,
                        true));
                }
            }
        }

        /// <summary>
        /// Search customizations have no form type, so they are skipped whenever a form type filter
        /// is set, and ShouldShow only ever sees category and user criteria.
        /// </summary>
        private static void AddB1Search(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var searchCustomizations = B1Search.Control.SearchOptionsController.GetCustomSearches();
            foreach (var searchCustomization in searchCustomizations)
            {
                // An empty form type is passed on purpose. With the FormType filter already known
                // to be empty, the branches in ShouldShow that test form type are never reached.
                if (string.IsNullOrEmpty(searchModel.FormType) &&
                    ShouldShow(searchModel, string.Empty, searchCustomization.Category, searchCustomization.Users, searchCustomization.UserSetting))
                {
                    var typeText = Translation.B1Search;

                    var resultText = string.Format(
                        "{0} - {1}",
                        searchCustomization.Code,
                        searchCustomization.Name);

                    result.Add(new ConfigOverviewData(
                        searchCustomization.Code,
                        B1SearchObjectType,
                        resultText,
                        typeText,
                        searchCustomization.Active));
                }
            }
        }

        /// <summary>
        /// Covers two lists. Add menus are dropped when a form type filter is set; edit menus are
        /// not dropped here, but with an empty form type passed to ShouldShow they still cannot
        /// match a form type filter.
        /// </summary>
        private static void AddAddAndEditMenus(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            // GetInternalList exposes the underlying items of the add-menu collection so they can
            // be enumerated here.
            var addMenus = AddAndEditMenus.Control.AddMenuController.GetAddMenus().GetInternalList();
            foreach (var addMenu in addMenus)
            {
                if (string.IsNullOrEmpty(searchModel.FormType) &&
                    ShouldShow(searchModel, string.Empty, addMenu.Category, addMenu.Users, addMenu.UserSetting))
                {
                    var typeText = Translation.AddAndEditMenus;

                    var resultText = string.Format(
                        "{0} - {1}",
                        Translation.NewMenu,
                        addMenu.Title);

                    // The key is empty because the editor for this area opens without a key. Two
                    // menus with the same title produce entries that cannot be told apart.
                    result.Add(new ConfigOverviewData(
                        string.Empty,
                        AddAndEditMenuObjectType,
                        resultText,
                        typeText,
                        true));
                }
            }

            var editMenus = AddAndEditMenus.Control.EditMenuController.GetEditMenus();

            foreach (var editMenu in editMenus)
            {
                // Edit menus are filtered by category only. Users are passed as empty with
                // UserSetting.None, so any user filter depends entirely on how UserController
                // treats an empty user list.
                if (ShouldShow(searchModel, string.Empty, editMenu.Category, string.Empty, Shared.Model.UserSetting.None))
                {
                    var typeText = Translation.AddAndEditMenus;

                    var resultText = string.Format(
                        "{0} - {1}",
                        Translation.ExistingMenu,
                        editMenu.NewTitle);

                    result.Add(new ConfigOverviewData(
                        string.Empty,
                        AddAndEditMenuObjectType,
                        resultText,
                        typeText,
                        true));
                }
            }
        }


        /// <summary>
        /// A configuration is listed if it matches as a whole, or if any one of its buttons matches
        /// with that button's own category. Example: a configuration with category "A" and a button
        /// with category "B" appears for a category filter of "B".
        /// </summary>
        private static void AddFunctionButtons(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = FunctionButtons.Control.ConfigurationController.GetConfigurations();
            foreach (var configuration in configurations)
            {
                // The per-button check reuses the configuration's form type, users and user
                // settings, so only the category can differ between the two halves of the
                // condition.
                if (ShouldShow(searchModel, configuration.FormType, configuration.Category, configuration.Users,
                    configuration.UserSettings) ||
                    configuration.Buttons.Any(
                        x =>
                            ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users,
                                configuration.UserSettings)))
                {
                    var typeText = Translation.FunctionButtons;

                    var resultText = string.Format("{0} - {1}",
                        configuration.Code,
                        configuration.Description);

                    result.Add(new ConfigOverviewData(
                        configuration.Code,
                        FunctionButtonsObjectType,
                        resultText,
                        typeText,
                        configuration.Active));
                }
            }
        }

        /// <summary>
        /// Same rule as function buttons, applied per mandatory field: the configuration is listed
        /// once if it or any one of its fields matches the filters.
        /// </summary>
        private static void AddMandatoryFields(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = MandatoryFields.Control.ConfigurationController.GetConfigurations();
            foreach (var configuration in configurations)
            {
                // Any stops at the first matching field, and the outer condition stops at the
                // first true part, so each configuration is added at most once however many of its
                // fields match.
                if (ShouldShow(searchModel, configuration.FormType, configuration.Category,
                    configuration.Users, configuration.UserSetting) ||
                    configuration.MandatoryFields.Any(
                        x =>
                            ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users,
                                configuration.UserSetting)))
                {
                    var typeText = Translation.MandatoryFields;

                    var resultText = string.Format("{0} - {1}",
                        configuration.Code,
                        configuration.Description);

                    result.Add(new ConfigOverviewData(
                        configuration.Code,
                        MandatoryFieldsObjectType,
                        resultText,
                        typeText,
                        configuration.Active));
                }
            }
        }

        /// <summary>
        /// The configurations come from a singleton controller instance rather than a static call.
        /// A configuration matches on its own category or on the category of any of its system
        /// lines or UDF lines.
        /// </summary>
        private static void AddItemPlacementTool(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = ItemPlacementTool.Control.ConfigurationController.Instance.GetConfigurations();
            foreach (var configuration in configurations)
            {
                // Three alternatives, all evaluated with the configuration-level form type and
                // users; only the category source changes between them.
                if (ShouldShow(searchModel, configuration.FormType, configuration.Category, configuration.Users,
                    configuration.UserSetting) ||
                    configuration.SystemLines.Any(
                        x =>
                            ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users,
                                configuration.UserSetting)) ||
                    configuration.UdfLines.Any(
                        x =>
                            ShouldShow(searchModel, configuration.FormType, x.Category, configuration.Users,
                                configuration.UserSetting)))
                {
                    var typeText = Translation.ItemPlacementTool;

                    var resultText = string.Format("{0} - {1}",
                        configuration.Code,
                        configuration.Description);

                    result.Add(new ConfigOverviewData(
                        configuration.Code,
                        ItemPlacementToolObjectType,
                        resultText,
                        typeText,
                        configuration.Active));
                }
            }
        }

        /// <summary>
        /// Configurations are keyed by code. The key is used both as the display prefix and as the
        /// value later passed to ConfigurationForm.OpenForm.
        /// </summary>
        private static void AddUniversalFunction(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = UniversalFunctions.Control.ConfigurationController.GetConfigurations();
            foreach (var pair in configurations)
            {
                var configuration = pair.Value;
                // Universal functions carry no form type, so when a form type filter is set
                // IsValidForFormType gets an empty string and the entry is left out.
                if (ShouldShow(searchModel, string.Empty, configuration.Category, string.Empty, Shared.Model.UserSetting.None))
                {
                    var typeText = Translation.UniversalFunctions;

                    // Adds a readable function name in brackets, giving display text such as "CODE
                    // - Name [FunctionName]".
                    var functionText = UniversalFunctions.Module.GetFunctionNameFromFunctionType(configuration.Function);

                    var resultText = string.Format(
                        "{0} - {1} [{2}]",
                        pair.Key,
                        configuration.Name,
                        functionText);

                    // Always marked active, since this configuration type exposes no active flag
                    // here.
                    result.Add(new ConfigOverviewData(
                        pair.Key,
                        UniversalFunctionObjectType,
                        resultText,
                        typeText,
                        true));
                }
            }
        }

        /// <summary>
        /// The form type used for filtering is the one on the rule's trigger, not a form type of
        /// the rule itself.
        /// </summary>
        private static void AddB1Validation(ConfigOverviewSearchModel searchModel, List<ConfigOverviewData> result)
        {
            var configurations = ValidationSystem.Control.ConfigurationController.GetConfigurations();
            foreach (var config in configurations)
            {
                if (ShouldShow(searchModel, config.Trigger.FormType, config.Category, config.Users, config.UserSetting))
                {
                    var typeText = Translation.B1ValidationSystem;

                    var resultText = string.Format("{0} - {1}",
                        config.DocEntry,
                        config.Name);

                    // The DocEntry is converted with the current culture here, and
                    // OpenConfigurationWindowFromObjectTypeAndKey parses it back with
                    // Convert.ToInt32.
                    result.Add(new ConfigOverviewData(
                        config.DocEntry.ToString(),
                        B1ValidationObjectType,
                        resultText,
                        typeText,
                        config.Active));
                }
            }
        }

        /// <summary>
        /// Treats an empty FormType or Category and a User of "-1" as "no filter" for that
        /// criterion. Of the eight combinations of active filters, exactly one branch can apply,
        /// and it returns true only if every active filter matches. Example: FormType "139",
        /// Category empty, User "-1" reaches only the form type branch, so the entry's category and
        /// users are ignored.
        /// </summary>
        private static bool ShouldShow(ConfigOverviewSearchModel searchModel, string formType, string categoryCode, string users, Shared.Model.UserSetting userSetting)
        {
            // No filters at all: everything is shown without consulting the entry's own data.
            if (string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1")
                return true;
            // All three filters are active, so form type, category and user must all match.
            if (!string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1" &&
                IsValidForFormType(searchModel, formType) &&
                IsValidForCategory(searchModel, categoryCode) &&
                IsValidForUser(searchModel, users, userSetting))
                return true;
            if (!string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1" &&
                IsValidForFormType(searchModel, formType) &&
                IsValidForCategory(searchModel, categoryCode))
                return true;
            if (!string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1" &&
                IsValidForFormType(searchModel, formType) &&
                IsValidForUser(searchModel, users, userSetting))
                return true;
            if (!string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1" &&
                IsValidForFormType(searchModel, formType))
                return true;
            if (string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1" &&
                IsValidForCategory(searchModel, categoryCode) &&
                IsValidForUser(searchModel, users, userSetting))
                return true;
            if (string.IsNullOrEmpty(searchModel.FormType) && !string.IsNullOrEmpty(searchModel.Category) && searchModel.User == "-1" &&
                IsValidForCategory(searchModel, categoryCode))
                return true;
            // Only the user filter is active, so visibility depends only on UserController's
            // verdict for the entry's user list and setting.
            if (string.IsNullOrEmpty(searchModel.FormType) && string.IsNullOrEmpty(searchModel.Category) && searchModel.User != "-1" &&
                IsValidForUser(searchModel, users, userSetting))
                return true;

            // Reached when the active filters are set but at least one of them fails for this
            // entry.
            return false;

        }

        /// <summary>
        /// An exact, case-sensitive string comparison; an entry with an empty category never
        /// matches a non-empty category filter.
        /// </summary>
        private static bool IsValidForCategory(ConfigOverviewSearchModel searchModel, string categoryCode)
        {
            return searchModel.Category == categoryCode;
        }

        /// <summary>
        /// Hands the whole decision to UserController, passing the selected user, the entry's
        /// stored user list and its user setting unchanged.
        /// </summary>
        private static bool IsValidForUser(ConfigOverviewSearchModel searchModel, string users, Shared.Model.UserSetting userSetting)
        {
            return UserController.IsRelevantForUser(searchModel.User, users, userSetting);
        }

        /// <summary>
        /// The entry's form type may hold several form types separated by semicolons, and a match
        /// on any one element counts. Only called when the search form type is non-empty.
        /// </summary>
        private static bool IsValidForFormType(ConfigOverviewSearchModel searchModel, string formType)
        {
            if (searchModel.FormType == formType)
                return true;
            // Matches the searched form type as the first, last or a middle element of the list.
            // Example: searching "139" matches "139;140", "140;139" and "140;139;142", but not
            // "1390;140", because the separator is part of the pattern.
            if (formType.StartsWith(searchModel.FormType + ";") || (formType.EndsWith(";" + searchModel.FormType) || formType.Contains(";" + searchModel.FormType + ";")))
                return true;

            // Also the result for an empty entry form type, since no delimited pattern can occur
            // in an empty string.
            return false;
        }

        #endregion Private methods
    }
}
