/*
 * Moves additional database connection records between the BOY_B1UP_ADDDBINFO user-defined object,
 * an open form's data source and XML files whose root element is DATABASEINFORMATION. ImportAll is
 * the bulk path. It first gives fresh codes to records flagged as new, then adds every record
 * through AddUdoObject, then replaces stored records from the overwrite list after writing each
 * stored version to an XML backup. A failure in ImportAll prompts the user, who can continue or
 * stop the rest of the run. Export and ExportAll write files through SetXmlData, and ImportFromXml
 * reads a file through GetXmlData and fills the form through SetFormData.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;
    using Shared.LRF;
    using Shared.Model;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.IO;
    using System.Xml;

    public class AdditionalDatabaseImportExportController
    {
        /// <summary>
        /// Outcome of ImportAll: whether the user stopped the run at an error prompt, and the pairs
        /// of old code to new code for records that were renumbered.
        /// </summary>
        public class ImportResult
        {
            #region Constructor

            public ImportResult(bool canceled, List<KeyValuePair<string, string>> newCodeMappings)
            {
                this.Canceled = canceled;
                this.NewCodeMappings = newCodeMappings;
            }

            #endregion

            #region Properties

            public bool Canceled { get; private set; }

            public List<KeyValuePair<string, string>> NewCodeMappings { get; private set; }

            #endregion
        }

        /// <summary>
        /// Element names shared by SetXmlData and GetXmlData; GetXmlData matches child nodes
        /// against these exact strings, so renaming one makes files written before the change read
        /// back with that field left at its default.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "DATABASEINFORMATION";
            public const string Code = "Code";
            public const string Name = "Description";
            public const string UseIntegratedSecurity = "UseIntegratedSecurity";
            public const string DatabaseUsername = "DatabaseUsername";
            public const string DatabasePassword = "DatabasePassword";
            public const string DatabaseServer = "DatabaseServer";
            public const string Database = "Database";
            public const string ServerType = "ServerType";
        }

        /// <summary>
        /// A configuration mapped to true gets a newly generated code, and one mapped to false
        /// keeps its own code; records in overwriteConfigurations replace any stored record with
        /// the same code. The overwrite pass runs only when directoryPath is not null, since the
        /// backups go beneath that folder.
        /// </summary>
        public static ImportResult ImportAll(
            Dictionary<AdditionalDatabaseInformation, bool> configurations,
            List<AdditionalDatabaseInformation> overwriteConfigurations,
            string directoryPath
        )
        {
            try
            {
                var newCodeMappings =
                    new List<KeyValuePair<string, string>>();

                // Reserves the codes that will be written unchanged (kept records and overwrites),
                // so no generated code can collide with them; for example, with one kept record
                // coded A and one overwrite coded B, both A and B are passed to GetNextCode before
                // the first new code is made.
                var usedCodes = configurations
                    .Where(x => !x.Value)
                    .Select(configuration => configuration.Key.Code)
                    .ToList();

                usedCodes.AddRange(overwriteConfigurations.Select(x => x.Code));

                foreach (var configuration in configurations.Where(x => x.Value))
                {
                    if (configuration.Value)
                    {
                        var oldCode = configuration.Key.Code;

                        // With nothing reserved the list-free overload is used; otherwise the
                        // reserved list goes along, and adding each new code to it keeps two
                        // renumbered records in the same run from getting the same code.
                        var nextCode = usedCodes.Count == 0
                            ? AdditionalDatabaseInformationController
                                .GetNextCode()
                            : AdditionalDatabaseInformationController
                                .GetNextCode(usedCodes);

                        usedCodes.Add(nextCode);

                        // The record object itself is changed, so the add loop below writes the
                        // new code, and the old code survives only in the mapping returned to the
                        // caller.
                        configuration.Key.Code = nextCode;

                        newCodeMappings.Add(
                            new KeyValuePair<string, string>(
                                oldCode, nextCode
                            )
                        );
                    }
                }

                // Shared by both passes: once the user declines at any prompt, every remaining
                // record in both loops is skipped.
                var shouldCancel = false;
                foreach (var configuration in configurations)
                {
                    if (shouldCancel)
                    {
                        break;
                    }

                    try
                    {
                        // addNewCode is false so the code set above, or the record's own code, is
                        // what gets stored.
                        AddUdoObject(configuration.Key, false);
                    }
                    catch (Exception ex)
                    {

                        // A false answer from the prompt stops the run; a true answer moves on to
                        // the next record, leaving the failed one unadded.
                        if (!Notification.Prompt(
                                string.Format(
                                    Translation
                                        .ErrorDuringImportOfDatabaseInformation,
                                    configuration.Key.Code, ex.Message,
                                    Environment.NewLine
                                )
                            ))
                        {
                            shouldCancel = true;
                        }
                    }

                }

                if (directoryPath != null)
                {
                    // The folder name ends in the current time in invariant format, and
                    // MakeNameFileSafe turns the slashes and colons of that timestamp into
                    // underscores. The folder is only created once a stored record actually needs
                    // a backup.
                    var directoryPathBackup =
                        directoryPath + "\\Orginal_" + MakeNameFileSafe(
                            DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    foreach (var configuration in overwriteConfigurations)
                    {
                        if (shouldCancel)
                        {
                            break;
                        }

                        string backupFile = null;
                        try
                        {
                            // The cached list is searched by code; a missing record means nothing
                            // is backed up or deleted and the incoming record is simply added
                            // without a transaction.
                            var oldRecord = AdditionalDatabaseInformationController.GetDatabaseInformations()
                            .FirstOrDefault(x => x.Code == configuration.Code);

                            if (oldRecord != null)
                            {
                                //Backup bestaande records, als programma crasht
                                Transactions.Start();

                                //Backup Directory aanmaken
                                if (!Directory.Exists(directoryPathBackup))
                                {
                                    Directory.CreateDirectory(
                                        directoryPathBackup);
                                }

                                // The cached list holds decrypted passwords, so the password is
                                // encrypted again before being written, giving the backup the same
                                // encrypted form that SetFormData decrypts when a file is
                                // imported. This changes the cached object, which the ResetCache
                                // call in the finally block discards.
                                oldRecord.DatabasePassword =
                                    AdditionalDatabaseInformationController
                                        .Encrypt(oldRecord.DatabasePassword);

                                // The backup file is named after the incoming record's code and
                                // name and is written before anything is deleted.
                                var path = string.Format(
                                    "Database information - {0} - {1}.xml",
                                    configuration.Code,
                                    configuration.Name);

                                backupFile = $"{directoryPathBackup}\\{path}";
                                SetXmlData(backupFile, oldRecord);

                                //Verwijderen van originele records

                                var deleteRecord =
                                    new B1UserObjectMasterData(
                                        "BOY_B1UP_ADDDBINFO");
                                // The stored record is loaded by key and removed inside the open
                                // transaction, so a failed add below can roll the removal back.
                                deleteRecord.GetByKey(oldRecord.Code);
                                deleteRecord.Remove();
                            }

                            // Adding after the removal lets the incoming record reuse the same
                            // code; the transaction is committed only when this add has succeeded.
                            AddUdoObject(configuration, false);

                            if (Transactions.InTransAction)
                            {
                                Transactions.EndAndCommit();
                            }
                        }
                        catch (Exception ex)
                        {
                            if (Transactions.InTransAction)
                            {
                                // On failure the delete is rolled back and only the backup of this
                                // record is dropped; backups made earlier in this run are kept.
                                Transactions.EndAndRollback();

                                //Backup Directory legen
                                if (backupFile != null && File.Exists(backupFile))
                                {
                                    File.Delete(backupFile);
                                }
                            }

                            // Same continue-or-stop prompt as in the add pass, shown after the
                            // rollback and backup cleanup.
                            if (!Notification.Prompt(
                                string.Format(
                                    Translation
                                        .ErrorDuringImportOfDatabaseInformation,
                                    configuration.Code, ex.Message,
                                    Environment.NewLine
                                )
                            ))
                            {
                                shouldCancel = true;
                            }
                        }
                    }                    
                }

                // Canceled is true only when the user declined a prompt; the mappings cover every
                // renumbered record, including any whose add failed.
                return new ImportResult(shouldCancel, newCodeMappings);
            }
            finally
            {
                // Records were added and removed and cached objects were changed above, so the
                // cache is dropped on every exit, including exceptions.
                AdditionalDatabaseInformationController.ResetCache();
            }
        }

        /// <summary>
        /// Parse errors from GetXmlData reach the caller as exceptions, and the form is left
        /// untouched in that case.
        /// </summary>
        public static void ImportFromXml(
            string path,
            B1Form eventForm
        )
        {
            var configuration = GetXmlData(path);

            SetFormData(eventForm, configuration);
        }

        /// <summary>
        /// Writes the form's current data source values; the password goes to the file exactly as
        /// the data source holds it.
        /// </summary>
        public static void Export(
            B1Form eventForm,
            string path
        )
        {
            var configuration = GetFormData(eventForm);

            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Writes one file per record, named after its code, creating the folder when it does not
        /// yet exist.
        /// </summary>
        public static void ExportAll(
            string folder,
            List<AdditionalDatabaseInformation> configurationsToExport
        )
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurationsToExport)
            {
                var path = string.Format(
                    "Database information - {0}.xml", configuration.Code);
                // Only the file name is made safe, before it is joined to the folder, because the
                // backslash separator is itself an invalid file name character and would be
                // replaced.
                path = MakeNameFileSafe(path);

                SetXmlData(string.Format("{0}\\{1}", folder, path),
                    configuration);
            }
        }

        /// <summary>
        /// Creates or overwrites the file at path using the system default encoding. The flag is
        /// written as "Y" or "N", which GetXmlData reads back by comparing against "Y".
        /// WriteEndDocument closes the still-open root element before the writer is flushed and
        /// closed.
        /// </summary>
        private static void SetXmlData(
            string path,
            AdditionalDatabaseInformation config
        )
        {
            var writer =
                new XmlTextWriter(path, System.Text.Encoding.Default)
                {
                    Formatting = Formatting.Indented
                };

            writer.WriteStartDocument();

            writer.WriteStartElement(XmlStructure.Root);

            writer.WriteElementString(XmlStructure.Code, config.Code);
            writer.WriteElementString(XmlStructure.Name, config.Name);
            writer.WriteElementString(XmlStructure.UseIntegratedSecurity,
                config.UseIntegratedSecurity ? "Y" : "N");
            writer.WriteElementString(XmlStructure.DatabaseUsername,
                config.DatabaseUsername);
            writer.WriteElementString(XmlStructure.DatabasePassword,
                config.DatabasePassword);
            writer.WriteElementString(XmlStructure.DatabaseServer,
                config.DatabaseServer);
            writer.WriteElementString(XmlStructure.Database,
                config.Database);
            writer.WriteElementString(XmlStructure.ServerType,
                config.ServerType);

            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Returns true when the file loads as XML and contains at least one DATABASEINFORMATION
        /// element anywhere; a load or parse failure returns false rather than throwing. The
        /// resolver is null, so external references in the file are not fetched.
        /// </summary>
        public static bool IsAdditionalDatabaseInformation(string path)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(path);

                return xmlDoc.GetElementsByTagName(XmlStructure.Root).Count !=
                       0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads only the direct children of the first root element. Unknown elements are ignored,
        /// missing elements leave the new object's defaults, and any flag text other than "Y"
        /// yields false. Every error, including a file without the root element, is rethrown as a
        /// plain Exception whose message wraps the original message.
        /// </summary>
        public static AdditionalDatabaseInformation GetXmlData(string path)
        {
            var configuration = new AdditionalDatabaseInformation();

            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;

                xmlDoc.Load(path);

                if (xmlDoc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception(
                        "XML File does not appear to be a valid database information configuration");
                }

                foreach (XmlNode node in xmlDoc
                    .GetElementsByTagName(XmlStructure.Root)[0].ChildNodes
                    )
                {
                    switch (node.Name)
                    {
                        case XmlStructure.Code:
                            configuration.Code = node.InnerText;
                            break;
                        case XmlStructure.Name:
                            configuration.Name = node.InnerText;
                            break;
                        case XmlStructure.UseIntegratedSecurity:
                            configuration.UseIntegratedSecurity =
                                node.InnerText == "Y";
                            break;
                        case XmlStructure.DatabaseUsername:
                            configuration.DatabaseUsername = node.InnerText;
                            break;
                        case XmlStructure.DatabasePassword:
                            configuration.DatabasePassword = node.InnerText;
                            break;
                        case XmlStructure.DatabaseServer:
                            configuration.DatabaseServer = node.InnerText;
                            break;
                        case XmlStructure.Database:
                            configuration.Database = node.InnerText;
                            break;
                        case XmlStructure.ServerType:
                            configuration.ServerType = node.InnerText;
                            break;
                    }
                }

                return configuration;
            }
            catch (Exception ex)
            {
                throw new Exception(
                    "Error parsing XML File (" + ex.Message + ")");
            }
        }

        private static AdditionalDatabaseInformation GetFormData(
            B1Form eventForm
        )
        {
            var data =
                eventForm.DBDatasources["@BOY_B1UP_ADDDBINFO"];

            var code = data.GetValueAsString("Code");
            var name = data.GetValueAsString("Name");
            var useIntegratedSecurity =
                data.GetValueAsBoolean("U_BOY_UIS");
            var databaseUsername =
                data.GetValueAsString("U_BOY_DB_USER");
            var databasePassword =
                data.GetValueAsString("U_BOY_DB_PASS");
            var databaseServer =
                data.GetValueAsString("U_BOY_DB_SERVER");
            var database =
                data.GetValueAsString("U_BOY_DB_DATABASE");
            var databaseServerType =
                data.GetValueAsString("U_BOY_DB_SERVTYPE");

            return
                new AdditionalDatabaseInformation(
                    code, name, databaseServer,
                    databaseUsername, databasePassword,
                    useIntegratedSecurity,
                    database, databaseServerType
                );
        }

        /// <summary>
        /// The data source fields are set while the form is frozen, and Update runs only after the
        /// freeze is released. The password stays encrypted in the data source, while BOY_U1
        /// receives its decrypted form. Any error is rethrown with the message wrapped.
        /// </summary>
        private static void SetFormData(
            B1Form eventForm,
            AdditionalDatabaseInformation configuration
        )
        {
            try
            {
                using (eventForm.Freeze())
                {
                    var data =
                        eventForm.DBDatasources["@BOY_B1UP_ADDDBINFO"];

                    data.SetValue("Code", configuration.Code);
                    data.SetValue("Name", configuration.Name);
                    data.SetValue("U_BOY_UIS",
                        configuration.UseIntegratedSecurity);
                    data.SetValue("U_BOY_DB_USER",
                        configuration.DatabaseUsername);
                    data.SetValue("U_BOY_DB_PASS",
                        configuration.DatabasePassword);
                    data.SetValue("U_BOY_DB_SERVER",
                        configuration.DatabaseServer);
                    data.SetValue("U_BOY_DB_DATABASE",
                        configuration.Database);
                    data.SetValue("U_BOY_DB_SERVTYPE",
                        configuration.ServerType);

                    eventForm.UserDatasources["BOY_U1"]
                        .ValueAsString =
                        AdditionalDatabaseInformationController
                            .DecryptPassword(
                                configuration.DatabasePassword);
                }

                eventForm.Update();
            }
            catch (Exception e)
            {
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Builds and adds a new BOY_B1UP_ADDDBINFO record from the configuration; both calls in
        /// ImportAll pass false, so the configuration's own code is stored. Any exception raised
        /// here reaches ImportAll's prompt handling.
        /// </summary>
        private static void AddUdoObject(
            AdditionalDatabaseInformation configuration,
            bool addNewCode)
        {
            var newConfiguration =
                new B1UserObjectMasterData("BOY_B1UP_ADDDBINFO");
            if (addNewCode)
            {
                newConfiguration["Code"].ValueAsString =
                    AdditionalDatabaseInformationController.GetNextCode();
            }
            else
            {
                newConfiguration["Code"].ValueAsString = configuration.Code;
            }
            newConfiguration["Name"].ValueAsString = configuration.Name;
            newConfiguration["U_BOY_UIS"]
                .ValueAsBoolean = configuration.UseIntegratedSecurity;
            newConfiguration["U_BOY_DB_USER"]
                .ValueAsString = configuration.DatabaseUsername;
            newConfiguration["U_BOY_DB_PASS"]
                .ValueAsString = configuration.DatabasePassword;
            newConfiguration["U_BOY_DB_SERVER"]
                .ValueAsString = configuration.DatabaseServer;
            newConfiguration["U_BOY_DB_DATABASE"]
                .ValueAsString = configuration.Database;
            newConfiguration["U_BOY_DB_SERVTYPE"]
                .ValueAsString = configuration.ServerType;

            newConfiguration.Add();
        }

        /// <summary>
        /// Each character from GetInvalidFileNameChars becomes an underscore, for example "a:b"
        /// becomes "a_b"; path separators are in that set, so only a bare file name should be
        /// passed in.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            // Remove all illegal characters from name.
            return Path.GetInvalidFileNameChars()
                .Aggregate(filename, (current, invalidFileNameChar) =>
                    current.Replace(invalidFileNameChar, '_')
                );
        }
    }
}
