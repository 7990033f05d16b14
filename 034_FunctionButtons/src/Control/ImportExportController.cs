/*
 * Moves function button configurations between the add-on's open form, its user-defined object
 * records and XML files on disk. Export and Duplicate read the form's header and line data sources
 * into a Configuration through GetFormData, while Import and Duplicate write one back through
 * SetFormData. Export, ExportAll and the overwrite backups all write through SetXmlData, and
 * GetXmlData is its reader. ImportAll stores parsed configurations as database records through
 * AddUdoObject; in its second pass it first backs up and removes a matching record. XmlStructure
 * holds the element names that the writer and reader share, so a file written here reads back
 * field for field.
 */
namespace FunctionButtons.Control
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using FunctionButtons.LRF;
    using FunctionButtons.Model;

    using Shared;
    using Shared.Control;
    using Shared.Model;

    using SBO.QuariFen;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Control;
    using UniversalFunctions.Model;
    using Configuration = FunctionButtons.Model.Configuration;

    #endregion

    /// <summary>The import export controller.</summary>
    public static class ImportExportController
    {
        #region Static Fields
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Captures the header and every matrix line of the open form from its data sources and
        /// writes them as one XML file at path, which the XmlTextWriter creates or overwrites.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            var configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>Exports all given configurations to the given folder/directory</summary>
        /// <param name="folder">The root directory to export all configurations to</param>
        /// <param name="configurationsToExport">The configurations to export</param>
        public static void ExportAll(string folder, IEnumerable<Configuration> configurationsToExport)
        {
            // Creating the folder first lets the caller pass a path that doesn't exist yet;
            // CreateDirectory also makes any missing parent folders.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // Each configuration is paired with a file name built from its code, description and
            // form type. For example, code 5, description "Sales / Orders" and form type 139 give
            // "FunctionButton - 5 - Sales _ Orders (139).xml" after MakeNameFileSafe. Two
            // configurations yielding the same name write to the same path, so the later one
            // replaces the earlier file.
            foreach (var configuration in
                configurationsToExport.Select(
                    configuration =>
                    new
                        {
                            Configuration = configuration, 
                            FileName =
                        MakeNameFileSafe(string.Format(
                            "FunctionButton - {0} - {1} ({2}).xml", 
                            configuration.Code, 
                            configuration.Description, 
                            configuration.FormType))
                        }))
            {
                // The folder and name are joined with a literal backslash, so a folder passed with
                // a trailing separator gives a doubled backslash in the path.
                SetXmlData(string.Format("{0}\\{1}", folder, configuration.FileName), configuration.Configuration);
            }
        }

        /// <summary>The import all.</summary>
        /// <param name="newConfigurations">The new configurations.</param>
        /// <param name="overwriteConfigurations">The overwrite configurations.</param>
        /// <param name="directoryName">The directory name.</param>
        /// <returns>Returns whether or not the process should break the import</returns>
        public static bool ImportAll(
            IEnumerable<Configuration> newConfigurations, 
            IEnumerable<Configuration> overwriteConfigurations, 
            string directoryName)
        {
            // The try has no catch. Its finally reloads the configuration cache and the event
            // filter whether the import ends normally, is stopped by the user or is left by an
            // exception, so later lookups see the records as written so far.
            try
            {
                // Set once the user declines to continue after an error. It stops the current loop
                // at its next pass, makes the overwrite loop stop at its first pass and is
                // returned to the caller.
                var breakOperation = false;

                foreach (var configuration in newConfigurations)
                {
                    if (breakOperation)
                    {
                        break;
                    }

                    try
                    {
                        // New configurations are added with warnings turned on and no code, so
                        // each gets the next free code from ConfigurationController and is added
                        // outside any transaction.
                        AddUdoObject(configuration, true, null);
                    }
                    catch (Exception exception)
                    {
                        // A failing add leaves nothing to roll back here. The user chooses between
                        // going on with the next configuration and stopping, and a false answer
                        // from the prompt stops the import.
                        if (!Notification.Prompt(
                            string.Format(
                                Translation.ErrorDuringImportOfFunctionButtonContinueImport, 
                                configuration.Code, 
                                exception.Message, 
                                Environment.NewLine)))
                        {
                            breakOperation = true;
                        }
                    }
                }

                // The overwrite pass runs only when a backup directory is given; with null,
                // overwriteConfigurations is ignored even if it holds entries.
                if (directoryName != null)
                {
                    // One backup folder serves the whole run, named "Orginal_" plus the current
                    // local time. The invariant date format contains slashes and colons, which
                    // MakeNameFileSafe turns into underscores so the result is a legal folder
                    // name.
                    var directory = directoryName + "\\Orginal_"
                                    + MakeNameFileSafe(DateTime.Now.ToString(CultureInfo.InvariantCulture));

                    foreach (var configuration in overwriteConfigurations)
                    {
                        if (breakOperation)
                        {
                            break;
                        }

                        // Declared outside the try so the catch can find the backup written for
                        // this configuration; it stays empty when no matching record exists.
                        var backupPath = string.Empty;

                        try
                        {
                            var codeToOverride = string.Empty;
                            // A record counts as the same configuration when form type, user list
                            // and user setting all match. Codes and descriptions play no part, and
                            // only the first match is replaced.
                            var exisingConfiguration =
                                ConfigurationController.GetConfigurations().FirstOrDefault(
                                    x =>
                                    x.FormType == configuration.FormType && x.Users == configuration.Users
                                    && x.UserSettings == configuration.UserSettings);

                            if (exisingConfiguration != null)
                            {
                                // Created lazily, so a run that overwrites nothing leaves no empty
                                // backup folder.
                                if (!Directory.Exists(directory))
                                {
                                    Directory.CreateDirectory(directory);
                                }

                                // The replacement takes over the removed record's code instead of
                                // receiving a new one from GetNextCode.
                                codeToOverride = exisingConfiguration.Code;

                                // A transaction opens only on this path. When no record matches,
                                // the add below runs without one, and the InTransAction checks
                                // skip both commit and rollback.
                                Transactions.Start();

                                // Uses the same naming scheme as ExportAll, built from the
                                // existing record rather than the incoming one, so the backup has
                                // the same form as any exported file.
                                var fileName = MakeNameFileSafe(
                                    string.Format(
                                        "FunctionButton - {0} - {1} ({2}).xml", 
                                        exisingConfiguration.Code, 
                                        exisingConfiguration.Description, 
                                        exisingConfiguration.FormType));

                                // The XML backup is written before removal, and it stays on disk
                                // even if the transaction later rolls back, unless the catch block
                                // deletes the file.
                                backupPath = string.Format("{0}\\{1}", directory, fileName);
                                SetXmlData(backupPath, exisingConfiguration);

                                // The removal and the add below sit in the same transaction, so a
                                // failure in the add is followed by a rollback covering both
                                // steps.
                                B1UserObject.RemoveUdoEntry(exisingConfiguration);
                            }

                            // With an empty codeToOverride, AddUdoObject falls back to the next
                            // free code, so an overwrite candidate with no match is simply added
                            // as new.
                            AddUdoObject(configuration, true, codeToOverride);

                            // Commits only when this iteration opened a transaction.
                            if (Transactions.InTransAction)
                            {
                                Transactions.EndAndCommit();
                            }
                        }
                        catch (Exception exception)
                        {
                            // An exception from any step lands here: the backup write, the removal
                            // or the add. The rollback runs only when a transaction was open, so a
                            // failed add of an unmatched configuration has nothing to undo.
                            if (Transactions.InTransAction)
                            {
                                Transactions.EndAndRollback();

                                // Only the backup of this configuration is deleted; backups from
                                // earlier overwrites that did commit are kept.
                                if (!string.IsNullOrEmpty(backupPath) && File.Exists(backupPath))
                                {
                                    File.Delete(backupPath);
                                }
                            }

                            // This is the same choice as in the first pass: a false answer stops
                            // the remaining overwrites.
                            if (!Notification.Prompt(
                                string.Format(
                                    "Error during import override of Function Button: {0} ({1}). {2}Continue import?", 
                                    configuration.Code, 
                                    exception.Message, 
                                    Environment.NewLine)))
                            {
                                breakOperation = true;
                            }
                        }
                    }
                }

                // True tells the caller the user stopped the import; errors the user chose to skip
                // still give false.
                return breakOperation;
            }

            finally
            {
                // Runs after the return value is set, so the refreshed list is in place once the
                // method returns.
                ConfigurationController.Refresh();
                // Sits in the same finally as Refresh, so it runs even when the import ends with
                // an exception.
                Addon.SetupEventFilter();
            }
        }

        /// <summary>Adds the given configuration as a new function button UDO entry.</summary>
        /// <param name="configuration">The configuration to add.</param>
        /// <param name="warnForMissingConfigurations">Whether to warn about missing categories, multi buttons and universal functions.</param>
        /// <param name="overriddenCode">The code to use; when empty the next free code is used.</param>
        public static void AddUdoObject(
            Configuration configuration, 
            bool warnForMissingConfigurations, 
            string overriddenCode)
        {
            // Builds one record of the UDO "BOY_BUTTON_UDO_EX". Header fields are set through the
            // B1UserObject view and lines through its child table, and the record is written by
            // the Add call at the end.
            var masterData = new B1UserObjectMasterData("BOY_BUTTON_UDO_EX");
            B1UserObject userObject = masterData;

            // A code from the caller wins, and null or empty asks ConfigurationController for the
            // next one. ImportAll passes null for new configurations and the existing code for
            // overwrites.
            var code = string.IsNullOrEmpty(overriddenCode) ? ConfigurationController.GetNextCode() : overriddenCode;

            userObject["Code"].ValueAsString = code;
            // Active is stored as "Y" or "N", the same flags that GetFormData reads back with a
            // "Y" comparison.
            userObject["U_BOY_ISAC"].ValueAsString = configuration.Active ? "Y" : "N";

            // A zero button width is left unset, so the field keeps its default instead of storing
            // 0. FormHeight and FormWidth below follow the same rule.
            if (configuration.ButtonWidth != 0)
            {
                userObject["U_BOY_BWDT"].ValueAsInteger = configuration.ButtonWidth;
            }

            userObject["U_BOY_DCR"].ValueAsString = configuration.Description;
            userObject["U_BOY_CATEGORY"].ValueAsString = configuration.Category;

            // This header category check runs whatever warnForMissingConfigurations says; only the
            // line checks further down follow the flag. Warnings are message boxes and do not stop
            // the add.
            if (!string.IsNullOrEmpty(configuration.Category)
                && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
            {
                Notification.MessageBox(
                    string.Format(Translation.CategoryWithCodeDoesNotExist, configuration.Category, code));
            }

            if (configuration.FormHeight != 0)
            {
                userObject["U_BOY_HGT"].ValueAsInteger = configuration.FormHeight;
            }

            userObject["U_BOY_FTEX"].ValueAsString = configuration.FormType;

            if (configuration.FormWidth != 0)
            {
                userObject["U_BOY_WDT"].ValueAsInteger = configuration.FormWidth;
            }

            userObject["U_BOY_USR"].ValueAsString = configuration.Users;
            // The enum is stored as its integer text, so a UserSetting with underlying value 1
            // becomes "1"; GetFormData casts the integer back.
            userObject["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSettings).ToString();

            // Child table "BOY_BUTTONSL" gets one line per button, added in list order, so the
            // stored lines follow configuration.Buttons.
            var lines = userObject.Childs["BOY_BUTTONSL"];

            foreach (var button in configuration.Buttons)
            {
                var line = lines.Lines.Add();
                line["U_BOY_KT"].ValueAsBoolean = button.ActiveInAddMode;
                line["U_BOY_KS"].ValueAsBoolean = button.ActiveInFindMode;
                line["U_BOY_KO"].ValueAsBoolean = button.ActiveInOkMode;
                line["U_BOY_KM"].ValueAsString = button.Arguments;
                line["U_BOY_K"].ValueAsString = button.Caption;
                line["U_BOY_KG"].ValueAsString = button.FormattedSearchTarget;
                line["U_BOY_KC"].ValueAsString = button.FormattedSearchTargetColumn;
                line["U_BOY_KI"].ValueAsString = button.FormattedSearchTargetIdentifier;
                line["U_BOY_KF"].ValueAsString = button.Function;
                line["U_KUID"].ValueAsString = button.ButtonUid;
                line["U_BOY_CATEGORY"].ValueAsString = button.Category;

                // Missing referenced records only produce messages. The line is still stored with
                // the code as given.
                if (warnForMissingConfigurations)
                {
                    if (!string.IsNullOrEmpty(button.Category)
                        && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(button.Category))
                    {
                        Notification.MessageBox(
                            string.Format(Translation.CategoryWithCodeDoesNotExist, button.Category, code));
                    }

                    if (!string.IsNullOrEmpty(button.MultiButton)
                        && !MultiButtonController.ExistMultiButton(button.MultiButton))
                    {
                        Notification.MessageBox(string.Format(Translation.MissingMultiButton, button.MultiButton));
                    }

                    if (!string.IsNullOrEmpty(button.UniversalFunction)
                        && !UniversalFunctionController.ExistUniversalFunction(button.UniversalFunction))
                    {
                        Notification.MessageBox(
                            string.Format(
                                Translation.UniversalFunctionForConfigurationDoesNotExist, 
                                code, 
                                button.UniversalFunction));
                    }
                }

                line["U_BOY_KU"].ValueAsString = button.UniversalFunction;
                line["U_BOY_MB"].ValueAsString = button.MultiButton;
            }

            // Any exception from Add propagates to the caller; in ImportAll it leads to the
            // continue prompt.
            masterData.Add();
        }

        #endregion

        #region Methods
        private static Configuration GetFormData(B1Form eventForm)
        {
            var result = Configuration.CreateEmptyConfiguration();

            var formDataSource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
            result.FormType = formDataSource.GetValueAsString("U_BOY_FTEX");
            result.Description = formDataSource.GetValueAsString("U_BOY_DCR");
            result.Category = formDataSource.GetValueAsString("U_BOY_CATEGORY");

            result.FormWidth = formDataSource.GetValueAsInteger("U_BOY_WDT");
            result.FormHeight = formDataSource.GetValueAsInteger("U_BOY_HGT");
            result.ButtonWidth = formDataSource.GetValueAsInteger("U_BOY_BWDT");
            result.Users = formDataSource.GetValueAsString("U_BOY_USR");
            result.UserSettings = (UserSetting)(formDataSource.GetValueAsInteger("U_BOY_USRS"));
            // Anything other than "Y", including an empty value, reads as inactive.
            result.Active = formDataSource.GetValueAsString("U_BOY_ISAC") == "Y";

            var dataSource = eventForm.DBDatasources["@BOY_BUTTONSL"];

            // Every record of the line data source becomes a button in index order, including rows
            // whose caption or function is empty. For Size 3 the loop reads indices 0, 1 and 2.
            for (var i = 0; i < dataSource.Size; i++)
            {
                var buttonUid = dataSource.GetValueAsString("U_KUID", i);
                var caption = dataSource.GetValueAsString("U_BOY_K", i);
                var activeInOkMode = dataSource.GetValueAsBoolean("U_BOY_KO", i);
                var activeInAddMode = dataSource.GetValueAsBoolean("U_BOY_KT", i);
                var activeInFindMode = dataSource.GetValueAsBoolean("U_BOY_KS", i);
                var function = dataSource.GetValueAsString("U_BOY_KF", i);
                var formattedSearchTarget = dataSource.GetValueAsString("U_BOY_KG", i);
                var formattedSearchTargetColumn = dataSource.GetValueAsString("U_BOY_KC", i);
                var formattedSearchTargetIdentifier = dataSource.GetValueAsString("U_BOY_KI", i);
                var arguments = dataSource.GetValueAsString("U_BOY_KM", i);
                var universalFunction = dataSource.GetValueAsString("U_BOY_KU", i);
                var multiButton = dataSource.GetValueAsString("U_BOY_MB", i);
                var category = dataSource.GetValueAsString("U_BOY_CATEGORY", i);

                result.Buttons.Add(
                    new ConfigurationButton(
                        buttonUid, 
                        caption, 
                        activeInOkMode, 
                        activeInAddMode, 
                        activeInFindMode, 
                        function, 
                        formattedSearchTarget, 
                        formattedSearchTargetColumn, 
                        formattedSearchTargetIdentifier, 
                        arguments, 
                        universalFunction, 
                        multiButton, 
                        category));
            }

            return result;
        }

        /// <summary>
        /// Writes a configuration into whatever record the form currently shows and refreshes the
        /// matrix named by matrixLineUid. Duplicate switches to add mode first; Import does not.
        /// </summary>
        private static void SetFormData(B1Form eventForm, Configuration configuration, string matrixLineUid)
        {
            try
            {
                // Freezing stops the form from redrawing during the many single-field writes, and
                // both the normal path and the catch unfreeze it again.
                eventForm.Freeze();

                var formDataSource = eventForm.DBDatasources["@BOY_BUTTONS_EX"];
                formDataSource.SetValue("U_BOY_FTEX", configuration.FormType);
                formDataSource.SetValue("U_BOY_DCR", configuration.Description);
                formDataSource.SetValue("U_BOY_CATEGORY", configuration.Category);

                if (!string.IsNullOrEmpty(configuration.Category)
                    && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
                {
                    Notification.MessageBox(
                        string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, configuration.Category));
                }

                // Zero sizes are skipped, so the form keeps whatever width, height or button width
                // it already showed in those fields.
                if (configuration.FormWidth != 0)
                {
                    formDataSource.SetValue("U_BOY_WDT", configuration.FormWidth);
                }

                if (configuration.FormHeight != 0)
                {
                    formDataSource.SetValue("U_BOY_HGT", configuration.FormHeight);
                }

                if (configuration.ButtonWidth != 0)
                {
                    formDataSource.SetValue("U_BOY_BWDT", configuration.ButtonWidth);
                }

                formDataSource.SetValue("U_BOY_USR", configuration.Users);
                // UserSettings goes in as its integer value, mirroring the cast in GetFormData.
                formDataSource.SetValue("U_BOY_USRS", Convert.ToInt32(configuration.UserSettings));
                formDataSource.SetValue("U_BOY_ISAC", configuration.Active);

                var lineDataSource = eventForm.DBDatasources["@BOY_BUTTONSL"];
                // Existing lines are cleared so the form ends with exactly the configuration's
                // buttons rather than old rows plus new ones.
                lineDataSource.Clear();

                // lineCount is both the insert position and the row index for SetValue, so each
                // button lands in the record just inserted; three buttons use rows 0, 1 and 2.
                var lineCount = 0;

                foreach (var button in configuration.Buttons)
                {
                    lineDataSource.InsertRecord(lineCount);
                    lineDataSource.SetValue("U_BOY_K", lineCount, button.Caption);
                    lineDataSource.SetValue("U_BOY_KS", lineCount, button.ActiveInFindMode);
                    lineDataSource.SetValue("U_BOY_KT", lineCount, button.ActiveInAddMode);
                    lineDataSource.SetValue("U_BOY_KO", lineCount, button.ActiveInOkMode);
                    lineDataSource.SetValue("U_BOY_KF", lineCount, button.Function);
                    lineDataSource.SetValue("U_BOY_KG", lineCount, button.FormattedSearchTarget);
                    lineDataSource.SetValue("U_BOY_KC", lineCount, button.FormattedSearchTargetColumn);
                    lineDataSource.SetValue("U_BOY_KI", lineCount, button.FormattedSearchTargetIdentifier);
                    lineDataSource.SetValue("U_BOY_KM", lineCount, button.Arguments);
                    lineDataSource.SetValue("U_KUID", lineCount, button.ButtonUid);
                    lineDataSource.SetValue("U_BOY_CATEGORY", lineCount, button.Category);

                    // Missing multi buttons, categories and universal functions only raise message
                    // boxes, and the codes are still written as given.
                    var multiButton = button.MultiButton;
                    if (!string.IsNullOrEmpty(multiButton) && !MultiButtonController.ExistMultiButton(multiButton))
                    {
                        Notification.MessageBox(string.Format(Translation.MissingMultiButton, multiButton));
                    }

                    lineDataSource.SetValue("U_BOY_MB", lineCount, multiButton);

                    if (!string.IsNullOrEmpty(button.Category)
                        && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(button.Category))
                    {
                        Notification.MessageBox(
                            string.Format(Translation.CategoryWithCodeDoesNotExistInThisDatabase, button.Category));
                    }

                    var universalFunction = button.UniversalFunction;
                    if (!string.IsNullOrEmpty(universalFunction)
                        && !UniversalFunctionController.ExistUniversalFunction(universalFunction))
                    {
                        Notification.MessageBox(
                            string.Format(
                                Translation.UniversalFunctionOnLinelevelDoesNotExist, 
                                universalFunction));
                    }

                    lineDataSource.SetValue("U_BOY_KU", lineCount, universalFunction);
                    

                    lineCount++;
                }

                // The matrix shows data source contents only after LoadFromDataSource, so this
                // step must follow the line loop.
                var matrix = eventForm.Matrixes[matrixLineUid];
                matrix.LoadFromDataSource();
                // Refreshes the matrix row headers now that the number of rows may have changed.
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.ExpandLocationImage);

                // Unfreezing before Update lets the final redraw show all changes at once.
                eventForm.UnFreeze();

                eventForm.Update();
            }
            catch (Exception ex)
            {
                // Unfreezing here keeps a failure from leaving the form frozen. The rethrown
                // exception carries only the original message, not its type or stack trace.
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Holds the element names shared by SetXmlData and GetXmlData. The header names and Button
        /// apply to the root's children and to the numbered button elements, while the Line names
        /// apply inside each ButtonLine. Several pairs share the same text, such as Caption and
        /// LineCaption, so both element forms use the same tags.
        /// </summary>
        private struct XmlStructure
        {
            #region Constants
            public const string Root = "BOY_BUTTON_CONFIG";
            public const string FormType = "Form";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Active = "Active";
            public const string FormWidth = "Form_width";
            public const string FormHeight = "Form_height";
            public const string ButtonWidth = "Button_width";
            /// <summary>
            /// Used with a suffix from 1 to 10, giving "Knap1" to "Knap10". GetXmlData reads these,
            /// but SetXmlData never writes them.
            /// </summary>
            public const string Button = "Knap";
            public const string Caption = "Caption";
            public const string Search = "Search";
            public const string Add = "Add";
            public const string Ok = "Ok";
            public const string Function = "Function";
            public const string TargetItem = "Target_item";
            public const string TargetColumn = "Target_column";
            public const string TargetIdentifier = "Target_identifier";
            /// <summary>
            /// In both button forms, this element fills the button's Arguments property.
            /// </summary>
            public const string TargetMenuUid = "Target_menu_uid";
            public const string UniversalFunction = "UniversalFunction";
            public const string Lines = "ButtonLines";
            public const string ButtonLine = "ButtonLine";
            public const string LineCaption = "Caption";
            public const string LineSearch = "Search";
            public const string LineAdd = "Add";
            public const string LineOk = "Ok";
            public const string LineFunction = "Function";
            public const string LineTargetItem = "Target_item";
            public const string LineTargetColumn = "Target_column";
            public const string LineTargetIdentifier = "Target_identifier";
            public const string LineTargetMenuUid = "Target_menu_uid";
            public const string LineUniversalFunction = "UniversalFunction";
            public const string LineMultiButton = "MultiButton";
            public const string LineButtonUid = "ButtonUid";
            /// <summary>
            /// Written as "LineCategory"; inside a ButtonLine, GetXmlData also accepts "Category"
            /// for the same property.
            /// </summary>
            public const string LineCategory = "LineCategory";
            #endregion
        }

        /// <summary>
        /// Gets the xml data.
        /// </summary>
        /// <returns>The get xml data.</returns>
        public static Configuration GetXmlData(string path)
        {
            // Fields absent from the file keep the values set by CreateEmptyConfiguration.
            var result = Configuration.CreateEmptyConfiguration();

            try
            {
                XmlDocument xmlDocument;
                try
                {
                    xmlDocument = new XmlDocument();
                    // With no resolver, external DTDs and entities referenced by the file are not
                    // fetched.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(path);
                }
                catch
                {
                    // The bare catch turns any load error into one message naming the path,
                    // whether the file is missing, access is denied or the XML is malformed. The
                    // outer catch then wraps it again, giving "Error parsing XML File (The file
                    // ... is not a valid xml file)".
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // A well-formed file without a BOY_BUTTON_CONFIG element is rejected the same way;
                // IsFunctionButtonConfiguration applies the same test.
                if (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // Only the first root element is used, and only its direct children are matched.
                // Unknown names fall into the default case and are ignored.
                var dacXmlRoot = xmlDocument.GetElementsByTagName(XmlStructure.Root)[0];
                for (var h = 0; h < dacXmlRoot.ChildNodes.Count; h++)
                {
                    var value = dacXmlRoot.ChildNodes[h].InnerText;
                    switch (dacXmlRoot.ChildNodes[h].Name)
                    {
                        case XmlStructure.ButtonWidth:
                            // An empty number becomes 0, which AddUdoObject and SetFormData treat
                            // as not set. Non-numeric text makes Convert.ToInt32 throw, and the
                            // whole parse fails.
                            result.ButtonWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.Description:
                            result.Description = value;
                            break;
                        case XmlStructure.Category:
                            result.Category = value;
                            break;
                        case XmlStructure.FormHeight:
                            result.FormHeight = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.FormWidth:
                            result.FormWidth = Convert.ToInt32(value == string.Empty ? "0" : value);
                            break;
                        case XmlStructure.FormType:
                            result.FormType = value;
                            break;
                        case XmlStructure.Users:
                            result.Users = value;
                            break;
                        case XmlStructure.UserSettings:
                            // There is no empty-value guard here. An empty UserSettings element
                            // makes Convert.ToInt32 throw a FormatException, and the file is
                            // reported as a parse error.
                            result.UserSettings = (UserSetting)Convert.ToInt32(value);
                            break;
                        case XmlStructure.Active:
                            // Only an exact "Y" counts as active; "y" or "true" read as inactive.
                            result.Active = value == "Y";
                            break;
                        default:
                            break;
                    }
                }

                // GetElementsByTagName searches the whole document, so ButtonLine elements count
                // wherever they sit, not only under ButtonLines. They are taken in document order.
                var buttonLines = xmlDocument.GetElementsByTagName(XmlStructure.ButtonLine).Cast<XmlNode>();

                foreach (var buttonLine in buttonLines)
                {
                    // Each line starts from an empty button, so missing child elements leave its
                    // defaults in place.
                    var configurationButton = ConfigurationButton.CreateEmptyButton();

                    for (var i = 0; i < buttonLine.ChildNodes.Count; i++)
                    {
                        var value = buttonLine.ChildNodes[i].InnerText;
                        switch (buttonLine.ChildNodes[i].Name)
                        {
                            case XmlStructure.LineAdd:
                                configurationButton.ActiveInAddMode = (value == "Y");
                                break;
                            case XmlStructure.LineCaption:
                                configurationButton.Caption = value;
                                break;
                            case XmlStructure.LineFunction:
                                configurationButton.Function = value;
                                break;
                            case XmlStructure.LineOk:
                                configurationButton.ActiveInOkMode = (value == "Y");
                                break;
                            case XmlStructure.LineSearch:
                                configurationButton.ActiveInFindMode = (value == "Y");
                                break;
                            case XmlStructure.LineTargetColumn:
                                configurationButton.FormattedSearchTargetColumn = value;
                                break;
                            case XmlStructure.LineTargetIdentifier:
                                configurationButton.FormattedSearchTargetIdentifier = value;
                                break;
                            case XmlStructure.LineTargetItem:
                                configurationButton.FormattedSearchTarget = value;
                                break;
                            case XmlStructure.LineTargetMenuUid:
                                configurationButton.Arguments = value;
                                break;
                            case XmlStructure.LineUniversalFunction:
                                configurationButton.UniversalFunction = value;
                                break;
                            case XmlStructure.LineMultiButton:
                                configurationButton.MultiButton = value;
                                break;
                            case XmlStructure.LineButtonUid:
                                configurationButton.ButtonUid = value;
                                break;
                            case XmlStructure.Category:
                            case XmlStructure.LineCategory:
                                configurationButton.Category = value;
                                break;
                            default:
                                break;
                        }
                    }

                    result.Buttons.Add(configurationButton);
                }

                // Buttons are supported until 10
                for (var i = 1; i <= 10; i++)
                {
                    // Looks up "Knap1" to "Knap10" anywhere in the document. An index with no
                    // element is skipped, so gaps such as Knap1 and Knap3 without Knap2 are fine.
                    var buttons = xmlDocument.GetElementsByTagName(XmlStructure.Button + i);
                    if (buttons.Count <= 0)
                    {
                        continue;
                    }

                    // Only the first element of each name is read; further elements with the same
                    // name are ignored.
                    var buttonLine = buttons[0];
                    var configurationButton = ConfigurationButton.CreateEmptyButton();
                    // The uid follows the index, so Knap3 becomes "BOY_99_3", the same pattern
                    // that NewButtonUidController suggests. These elements carry no uid, multi
                    // button or category of their own.
                    configurationButton.ButtonUid = "BOY_99_" + i;

                    for (var j = 0; j < buttonLine.ChildNodes.Count; j++)
                    {
                        var value = buttonLine.ChildNodes[j].InnerText;
                        switch (buttonLine.ChildNodes[j].Name)
                        {
                            case XmlStructure.Add:
                                configurationButton.ActiveInAddMode = (value == "Y");
                                break;
                            case XmlStructure.Caption:
                                configurationButton.Caption = value;
                                break;
                            case XmlStructure.Function:
                                configurationButton.Function = value;
                                break;
                            case XmlStructure.Ok:
                                configurationButton.ActiveInOkMode = (value == "Y");
                                break;
                            case XmlStructure.Search:
                                configurationButton.ActiveInFindMode = (value == "Y");
                                break;
                            case XmlStructure.TargetColumn:
                                configurationButton.FormattedSearchTargetColumn = value;
                                break;
                            case XmlStructure.TargetIdentifier:
                                configurationButton.FormattedSearchTargetIdentifier = value;
                                break;
                            case XmlStructure.TargetItem:
                                configurationButton.FormattedSearchTarget = value;
                                break;
                            case XmlStructure.TargetMenuUid:
                                configurationButton.Arguments = value;
                                break;
                            case XmlStructure.UniversalFunction:
                                configurationButton.UniversalFunction = value;
                                break;
                            default:
                                break;
                        }
                    }

                    // Numbered buttons are appended after all ButtonLine buttons, so a file
                    // containing both kinds yields both sets.
                    result.Buttons.Add(configurationButton);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Every failure inside, including the invalid-file messages, leaves as a plain
                // Exception whose message nests the inner one.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes a configuration as an indented XML document at path, creating or overwriting the
        /// file. The layout is the root, then the header elements, then a ButtonLines element
        /// holding one ButtonLine per button.
        /// </summary>
        private static void SetXmlData(string path, Configuration configuration)
        {
            // Encoding.Default is the system default encoding, and the writer names it in the XML
            // declaration produced by WriteStartDocument.
            var textWriter = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            textWriter.WriteStartDocument();
            textWriter.WriteStartElement(XmlStructure.Root);
            textWriter.WriteElementString(XmlStructure.FormType, configuration.FormType);
            textWriter.WriteElementString(XmlStructure.Description, configuration.Description);
            textWriter.WriteElementString(XmlStructure.Category, configuration.Category);
            // Convert.ToInt32 writes each size as a whole number, so zero is written as "0", which
            // GetXmlData reads back as 0.
            textWriter.WriteElementString(XmlStructure.FormWidth, Convert.ToInt32(configuration.FormWidth).ToString());
            textWriter.WriteElementString(XmlStructure.FormHeight, Convert.ToInt32(configuration.FormHeight).ToString());
            textWriter.WriteElementString(XmlStructure.ButtonWidth, Convert.ToInt32(configuration.ButtonWidth).ToString());
            textWriter.WriteElementString(XmlStructure.Users, configuration.Users);
            // The enum is written as its integer, which GetXmlData casts back.
            textWriter.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(configuration.UserSettings).ToString());
            textWriter.WriteElementString(XmlStructure.Active, configuration.Active ? "Y" : "N");
            textWriter.WriteStartElement(XmlStructure.Lines);
            foreach (var button in configuration.Buttons)
            {
                textWriter.WriteStartElement(XmlStructure.ButtonLine);
                textWriter.WriteElementString(XmlStructure.LineCaption, button.Caption);
                // Flags are written as "Y" or "N", matching the exact "Y" test in GetXmlData.
                textWriter.WriteElementString(XmlStructure.LineSearch, button.ActiveInFindMode ? "Y" : "N");
                textWriter.WriteElementString(XmlStructure.LineAdd, button.ActiveInAddMode ? "Y" : "N");
                textWriter.WriteElementString(XmlStructure.LineOk, button.ActiveInOkMode ? "Y" : "N");
                textWriter.WriteElementString(XmlStructure.LineFunction, button.Function);
                textWriter.WriteElementString(XmlStructure.LineTargetItem, button.FormattedSearchTarget);
                textWriter.WriteElementString(XmlStructure.LineTargetColumn, button.FormattedSearchTargetColumn);
                textWriter.WriteElementString(XmlStructure.LineTargetIdentifier, button.FormattedSearchTargetIdentifier);
                textWriter.WriteElementString(XmlStructure.LineTargetMenuUid, button.Arguments);
                textWriter.WriteElementString(XmlStructure.LineUniversalFunction, button.UniversalFunction);
                textWriter.WriteElementString(XmlStructure.LineMultiButton, button.MultiButton);
                // ButtonUid and category are written per line, so reading the file back restores
                // them; the numbered Knap form has no element for either.
                textWriter.WriteElementString(XmlStructure.LineButtonUid, button.ButtonUid);
                textWriter.WriteElementString(XmlStructure.LineCategory, button.Category);
                textWriter.WriteEndElement();
            }

            // WriteEndDocument closes the still-open ButtonLines and root elements, so they need
            // no explicit WriteEndElement.
            textWriter.WriteEndDocument();
            textWriter.Flush();
            // Close releases the file, so it can be read or overwritten right after, for example
            // by the import and backup steps.
            textWriter.Close();
        }

        /// <summary>
        /// Replaces each character that Path.GetInvalidFileNameChars reports with '_', one Replace
        /// per invalid character. On Windows, "A/B:C" becomes "A_B_C", and backslashes are replaced
        /// too, so the result is a single name, never a path.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars()
                .Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>The duplicate.</summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixLineUid">The matrix line uid.</param>
        public static void Duplicate(B1Form eventForm, string matrixLineUid)
        {
            // The data is read before SwitchToAdd, so the copy holds the values of the record
            // being duplicated.
            var configuration = GetFormData(eventForm);
            // SetFormData then writes them into the add-mode form; nothing is written to the
            // database here.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, configuration, matrixLineUid);
        }

        /// <summary>The import.</summary>
        /// <param name="path">The path.</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="matrixLineUid">The matrix line uid.</param>
        public static void Import(string path, B1Form eventForm, string matrixLineUid)
        {
            // Parse errors propagate before the form is touched, so a bad file leaves the form
            // unchanged.
            var configuration = GetXmlData(path);
            // Fills the form in whatever mode it is in; nothing is saved to the database here.
            SetFormData(eventForm, configuration, matrixLineUid);
        }

        /// <summary>Determines whether the file is a function button configuration.</summary>
        /// <param name="path">The path.</param>
        /// <returns>Whether the file is a function button configuration.</returns>
        public static bool IsFunctionButtonConfiguration(string path)
        {
            // Uses the same resolver setting and root-element test as GetXmlData, so a file
            // passing here also passes the first checks there.
            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            try
            {
                xmlDocument.Load(path);
                return xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                // Any load failure, including unreadable or non-XML files, counts as not a
                // configuration rather than as an error.
                return false;
            }
        }

        /// <summary>Gets all connfiguration files of specific type from folder</summary>
        /// <param name="folderPath">The folder path making the filter on.</param>
        /// <returns><see cref="Configuration"/>List of configuration</returns>
        public static List<Configuration> GetConfigurationsFromFolder(string folderPath)
        {
            // Only files directly in the folder are scanned, and each accepted file is loaded
            // twice: once by the filter and once by GetXmlData. A file that passes the root test
            // but fails parsing throws out of the whole call.
            return
                Directory.GetFiles(folderPath).Where(IsFunctionButtonConfiguration).Select(GetXmlData).ToList();
        }
        #endregion
    }
}
