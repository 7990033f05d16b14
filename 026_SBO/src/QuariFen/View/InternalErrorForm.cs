/*
 * Shows a borderless 810x410 window with the details of an exception and of the running
 * environment. The constructor builds the layout through DesignForm, then, under a freeze, gathers
 * data in a fixed order. It first forms the subject and add-on description from AddonData and the
 * license. It then copies the exception text into the U02–U04 data sources and appends version and
 * installation data, taken from cached startup information, to U01 and U05. Finally it composes a
 * one-line environment summary in S06. Each lookup sits in its own try block, so a failing lookup
 * leaves a placeholder such as "?", "-" or an empty string and the form still opens. The readonly
 * fields keep the collected values and are set only in the constructor.
 */
using System;
using System.Globalization;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace SBO.QuariFen.View
{
    [B1Form(FormType, B1EventTypes.ItemPressed)]
    internal class InternalErrorForm : ModuleFormAdapterEx
    {
        internal const string FormType = "BOY_SBO_INTERROR";

        private readonly string _subject;

        private readonly string _addonDetails;
        private readonly string _addonMessage;
        private readonly string _stackTrace;
        private readonly string _addOnVersion;
        private readonly int? _sapVersionRaw;
        private readonly string _installationId;
        private readonly string _localization;
        private readonly string _databaseType;
        private readonly string _userName;
        private readonly string _addonHumanName;
        private readonly string _platform;

        public InternalErrorForm(AddonData addonData, Exception ex)
            : base("Detailed Error", SAPbouiCOM.BoFormBorderStyle.fbs_FixedNoTitle, 810, 410)
        {
            DesignForm();

            using (Freeze())
            {
                // The window is centered before it is filled.
                Centrer();

                // With null addonData, _platform, _addonHumanName and _addonDetails stay null and
                // interpolate as empty text, so the subject ends in "- ".
                if (addonData != null)
                {
                    try
                    {
                        // A failure while reading the process bitness gives "?" instead of "x64"
                        // or "x86".
                        _platform = AddonProcess.Is64BitProcess ? "x64" : "x86";
                    }
                    catch (Exception)
                    {
                        _platform = "?";
                    }

                    _addonHumanName = addonData.AddonHumanName;
                    // For example, name "MyAddon", identifier 12 and a 64-bit process give
                    // "MyAddon [ID: 12 (x64)]".
                    _addonDetails = $"{_addonHumanName} [ID: {addonData.ProductIdentifier} ({_platform})]";
                }

                _subject = $"Error from SAP Business One Addon - {_addonHumanName}";

                try
                {
                    // The out-of-maintenance marker with the installation ID is added only for
                    // this license status when MaintenanceTo is before today. Any exception from
                    // the license lookup leaves the subject unchanged.
                    if (Addon.License.Status == SBOLicense.SboLicenseStatus.UnknownUnit_AnnualLicenseServerIssue)
                    {
                        if (Addon.License.AdditionalData.MaintenanceTo < DateTime.Today)
                        {
                            _subject += $" [Out of maintenance ({Addon.CurrentInstallationId})]";
                        }
                    }
                }
                catch
                {
                    //Ignored
                }

                Title = _subject;

                if (ex != null)
                {
                    // Each NUL character is replaced by the two characters backslash and zero
                    // before the text is stored. The same replacement is applied to Source,
                    // TargetSite and Message.
                    _stackTrace = ex.ToString().Replace("\0", "\\0");
                    UserDatasources["U02"].ValueAsString = _stackTrace;

                    // U04 is filled only when both Source and TargetSite are non-null; otherwise
                    // it stays empty.
                    if (ex.Source != null && ex.TargetSite != null)
                    {
                        UserDatasources["U04"].ValueAsString = $"{ex.Source.Replace("\0", "\\0")} | Method failed: {ex.TargetSite.ToString().Replace("\0", "\\0")}";
                    }

                    _addonMessage = ex.Message.Replace("\0", "\\0");
                    UserDatasources["U03"].ValueAsString = _addonMessage;
                }

                // U01 receives the add-on details only now, and the next block appends the version
                // data to it.
                UserDatasources["U01"].ValueAsString = _addonDetails;

                string currentDate = string.Empty;
                string company = string.Empty;
                string addOnConnection;
                string dbConnection;

                TimeSpan ts;
                string localization = string.Empty;
                string databaseType = string.Empty;
                string dbInstance = "?";
                string userName = string.Empty;

                //Try to get information without using the database
                try
                {
                    SboVersionMajor? sapVersion;

                    // Without cached startup information, every value becomes empty or null. U01
                    // then shows "[Add-On Version: ]" and "[SAP Version:  ()]", and U05 gets
                    // nothing appended.
                    if (Addon.CachedStartupInformation != null)
                    {
                        _addOnVersion = Addon.CachedStartupInformation.AddonVersion;
                        _sapVersionRaw = Addon.CachedStartupInformation.SapVersionRaw;
                        sapVersion = Addon.CachedStartupInformation.SapVersionMajor;
                        _installationId = Addon.CachedStartupInformation.InstallationId;
                        _localization = Addon.CachedStartupInformation.Localization;
                        _userName = Addon.CachedStartupInformation.UserName;
                    }
                    else
                    {
                        _addOnVersion = string.Empty;
                        _sapVersionRaw = null;
                        sapVersion = null;
                        _installationId = string.Empty;
                        _localization = string.Empty;
                        _userName = string.Empty;
                    }

                    var u = UserDatasources["U01"];
                    u.ValueAsString += $" [Add-On Version: {_addOnVersion}]";

                    // The same data source is fetched again, and the SAP version is appended after
                    // the add-on version.
                    u = UserDatasources["U01"];
                    u.ValueAsString += $" [SAP Version: {sapVersion} ({_sapVersionRaw})]";

                    u = UserDatasources["U05"];
                    u.ValueAsString += _installationId;

                    localization = _localization;
                    userName = _userName;
                }
                catch
                {
                    //Ignored
                }

                try
                {
                    var now = DateTime.Now;
                    // Uptime is measured from Addon.AddonStartTime and rounded to two decimals: 3
                    // hours 15 minutes gives "(3.25 hours)". The timestamp itself is formatted
                    // with the invariant culture.
                    ts = now - Addon.AddonStartTime;
                    currentDate = $"{now.ToString(CultureInfo.InvariantCulture)} ({Math.Round(ts.TotalHours, 2)} hours)";

                    // Reading addonData when it is null throws here. The outer catch then sets
                    // localization to "?" and both connections to "-", while the date already
                    // computed is kept.
                    if (addonData.ConnectedToUi)
                    {
                        try
                        {
                            // Shows "CompanyName (DatabaseName)", or "?" if either lookup fails.
                            company = $"{Addon.CurrentCompanyName} ({Addon.CurrentDatabaseName})";
                        }
                        catch
                        {
                            company = "?";
                        }

                        addOnConnection = "OK";
                    }
                    else
                    {
                        company = "?";
                        addOnConnection = "-";
                    }

                    if (addonData.ConnectedToDi)
                    {
                        dbConnection = "OK";

                        try
                        {
                            // The type string is kept in both the field and the local used for the
                            // summary line; a failure shows "?".
                            _databaseType = Addon.CurrentDatabaseType.ToString();
                            databaseType = _databaseType;
                        }
                        catch
                        {
                            databaseType = "?";
                        }

                        try
                        {
                            // On HANA, the column-store memory of the current schema is summed and
                            // divided by 1024³ to give GB. Single quotes in the schema name are
                            // doubled so the SQL string literal stays intact. For example,
                            // 1610612736 bytes gives " (1.5gb)".
                            if (Addon.IsHanaConnection)
                            {
                                var schemaName = (Addon.CurrentDatabaseName ?? string.Empty).Replace("'", "''");
                                var sqlQuery = $"SELECT sum(MEMORY_SIZE_IN_TOTAL) /1024.0/1024.0/1024.0 AS \"GB\" FROM M_CS_TABLES WHERE SCHEMA_NAME = '{schemaName}'";
                                double size = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sqlQuery, QueryParsingOptions.SkipTranslation);
                                dbInstance = $" ({Math.Round(size, 1)}gb)";
                            }
                            else
                            {
                                // sysfiles reports size in 8 KB pages, so dividing by 128 gives MB
                                // and by 1024 gives GB. For example, 262144 pages gives 2048 MB,
                                // shown as " (2gb)".
                                var sqlQuery = "SELECT SUM(size)/128.0/1024 AS size FROM sysfiles";
                                double size = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sqlQuery, QueryParsingOptions.Default);
                                dbInstance = $" ({Math.Round(size, 1)}gb)";
                            }
                        }
                        catch (Exception)
                        {
                            //Ignored
                        }
                    }
                    else
                    {
                        // Without a DI connection, no database type or size is looked up.
                        dbConnection = "-";
                        databaseType = "?";
                    }
                }
                catch
                {
                    // Any other failure in this block ends up here; currentDate, company and
                    // databaseType keep whatever values were set before the exception.
                    localization = "?";
                    addOnConnection = "-";
                    dbConnection = "-";
                }

                // dbInstance begins with a space when a size was found, so "DB:" is followed by
                // two spaces in that case.
                StaticTexts["S06"].Caption = $"Date: {currentDate} | Local: {localization} | UI: {addOnConnection} | DI: {dbConnection} [{databaseType}] | DB: {dbInstance} {company} | User: {userName}";
            }
        }

        private void DesignForm()
        {
            // Skips building when the layout was already loaded from XML; SaveToXML at the end
            // stores the built design.
            if (LoadedFromXml()) return;

            // Five text sources back the Addon, Details, Message, Source and Install No fields,
            // and DesignForm disables all five of those fields.
            UserDatasources.Add("U01", SAPbouiCOM.BoDataType.dt_TEXT);
            UserDatasources.Add("U02", SAPbouiCOM.BoDataType.dt_TEXT);
            UserDatasources.Add("U03", SAPbouiCOM.BoDataType.dt_TEXT);
            UserDatasources.Add("U04", SAPbouiCOM.BoDataType.dt_TEXT);
            UserDatasources.Add("U05", SAPbouiCOM.BoDataType.dt_TEXT);

            var staticTextAddonName = StaticTexts.Add("S01", "Addon:", 45);
            var staticTextAddonMessage = StaticTexts.Add("S03", "Message:", 45);
            var staticTextAddonStack = StaticTexts.Add("S02", "Details:", 45);
            var staticTextAddonMethod = StaticTexts.Add("S04", "Source:", 45);
            var staticTextInstallationId = StaticTexts.Add("S05", "Install No:", 54);
            var staticTextEnviroment = StaticTexts.Add("S06", "", 800);

            var editTextAddOnName = EditTexts.Add("E01", "", "U01", 711);
            var editTextAddOnMessage = EditTexts.Add("E03", "", "U03", 711);
            var editTextAddonStack = EditTexts.AddTextArea("E02", "", "U02", 711, 273, true);
            var editTextMethod = EditTexts.Add("E04", "", "U04", 489);
            var editTextInstallationNo = EditTexts.Add("E05", "", "U05", 138);

            editTextAddOnName.Enabled = false;
            editTextAddOnMessage.Enabled = false;
            editTextAddonStack.Enabled = false;

            editTextMethod.Enabled = false;
            editTextInstallationNo.Enabled = false;

            staticTextAddonName.Move(5, 5);
            editTextAddOnName.PlaceRightTo(staticTextAddonName);

            staticTextAddonMessage.PlaceBelow(staticTextAddonName);
            editTextAddOnMessage.PlaceRightTo(staticTextAddonMessage);

            staticTextAddonStack.PlaceBelow(staticTextAddonMessage);
            editTextAddonStack.PlaceRightTo(staticTextAddonStack);

            editTextMethod.PlaceBelow(editTextAddonStack);

            staticTextAddonMethod.PlaceLeftTo(editTextMethod);
            // The Source label is first placed to the left of its field, then its Left is reset so
            // it lines up with the labels above it.
            staticTextAddonMethod.Left = staticTextAddonStack.Left;

            staticTextInstallationId.PlaceRightTo(editTextMethod);
            editTextInstallationNo.PlaceRightTo(staticTextInstallationId);

            // The summary label spans nearly the full window width and sits under the Source row.
            staticTextEnviroment.PlaceBelow(staticTextAddonMethod);

            Buttons.AddOk();
            AddEnviromentInformationToTitle();
            SaveToXML();
        }
    }
}
