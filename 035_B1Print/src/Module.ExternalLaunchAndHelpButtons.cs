/*
 * Lets an outside caller run a stored report configuration against a form, and builds the help
 * texts shown behind the help buttons of three configuration screens. ExternalLaunchRequest checks
 * the component license, looks the configuration up by its doc entry, and maps the caller's event
 * value onto the internal ReportEvent of the same name. It then hands the form, event and
 * configuration to the shared report execution controller and passes the result, with the same
 * form, to FinalizeExecution. SetupHelpButtons answers the base adapter's hook by collecting one
 * HelpButtonEntry per screen from three builder methods. Feedback is a bag of static counters, and
 * ForceEnglishCulture resets the translation culture.
 */
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.Model;
using UniversalFunctions.Functions.Macro.Model;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// Runs one report configuration on behalf of an external caller, using the form carried in
        /// the event args. Both failure paths, missing license and unknown configuration id, end
        /// with a status bar error and return normally, so the caller gets no exception and no
        /// execution result. The only thrown path is an event value with no case in the switch, and
        /// that is reached only after the license check and the lookup have both succeeded.
        /// </summary>
        private void ExternalLaunchRequest(B1PrintAndDeliveryLaunchRequestArgs e)
        {
            // The license check wraps everything else, so with no valid license the configuration
            // store is not even read. ProductIdentifier and Addon.License are the same values for
            // every call, so the outcome depends only on the current user's license state.
            if (SBOLicense.LicenseController.IsComponentValid(ProductIdentifier, Addon.License))
            {
                // Loads the configurations and picks the one whose doc entry equals
                // ConfigurationToLaunch. A null result is treated as not found, which sends
                // control to the else branch below instead of executing.
                var configuration = ReportConfigurationController.GetConfigurations().GetByDocEntry(e.ConfigurationToLaunch);
                if (configuration != null)
                {
                    ReportEvent reportEvent;
                    // Translates the caller's event enum into the internal ReportEvent one member
                    // at a time, by name. The two enums are separate types, so a member added to
                    // the external enum needs its own case here or it falls to default and throws.
                    // Example: an args value of EmailButton becomes ReportEvent.EmailButton, and
                    // DocumentPrinting becomes ReportEvent.DocumentPrinting.
                    switch (e.B1PrintAndDeliverReportEvent)
                    {
                        case B1PrintAndDeliverReportEvent.PrintButton:
                            reportEvent = ReportEvent.PrintButton;
                            break;
                        case B1PrintAndDeliverReportEvent.PrintPreviewButton:
                            reportEvent = ReportEvent.PrintPreviewButton;
                            break;
                        case B1PrintAndDeliverReportEvent.AddDocument:
                            reportEvent = ReportEvent.AddDocument;
                            break;
                        case B1PrintAndDeliverReportEvent.EmailButton:
                            reportEvent = ReportEvent.EmailButton;
                            break;
                        case B1PrintAndDeliverReportEvent.PdfButton:
                            reportEvent = ReportEvent.PdfButton;
                            break;
                        case B1PrintAndDeliverReportEvent.DocumentPrinting:
                            reportEvent = ReportEvent.DocumentPrinting;
                            break;
                        case B1PrintAndDeliverReportEvent.WordButton:
                            reportEvent = ReportEvent.WordButton;
                            break;
                        case B1PrintAndDeliverReportEvent.ExcelButton:
                            reportEvent = ReportEvent.ExcelButton;
                            break;
                        case B1PrintAndDeliverReportEvent.SmsButton:
                            reportEvent = ReportEvent.SmsButton;
                            break;
                        case B1PrintAndDeliverReportEvent.FaxButton:
                            reportEvent = ReportEvent.FaxButton;
                            break;
                        default:
                            // Reached by any value without a case, including an integer cast to
                            // the enum that matches no member. The exception carries no parameter
                            // name or message, and nothing in this method catches it.
                            throw new ArgumentOutOfRangeException();
                    }
                    // The false flag and ExecutionSource.Window are the same for every external
                    // launch, so the caller cannot change them. The form from the args is passed
                    // both here and to FinalizeExecution, which keeps the execution and its
                    // follow-up tied to the same window.
                    var executionResult = _reportExecutionController.ReactToEvent(e.EventForm, reportEvent, configuration, false, ExecutionSource.Window);
                    FinalizeExecution(e.EventForm, executionResult);
                }
                else
                {
                    // The requested id is passed as the argument for the {0} placeholder, so the
                    // message names the exact doc entry that failed the lookup.
                    Notification.StatusbarError("Reportconfiguration with id = {0} not found", e.ConfigurationToLaunch);
                }
            }
            else
            {
                // Shown only when the license check above fails; no configuration has been looked
                // up at this point.
                Notification.StatusbarError("Current user does not have a license to B1 Print and Delivery and can not use this function");
            }
        }

        /// <summary>
        /// Static, so it needs no Module instance and can be called from anywhere in the add-on. It
        /// replaces the Culture on LRF.Translation with the neutral culture "en", and every later
        /// read of that property sees this value until something sets it again.
        /// </summary>
        public static void ForceEnglishCulture()
        {
            LRF.Translation.Culture = new CultureInfo("en");
        }


        /// <summary>
        /// Holds only static int fields, so every value is shared across the process and a Feedback
        /// instance carries no data of its own. The fields are internal, so only code in this
        /// assembly can read or change them, and all of them start at zero.
        /// </summary>
        public struct Feedback
        {
            /// <summary>
            /// Two counters declared together; they are independent values that merely share one
            /// declaration.
            /// </summary>
            internal static int DunningWizardRuns, MassDeliveryRuns;
            internal static int NumberOfCrystalDefinitionImports;
            internal static int NumberOfCrystalDefinitionExports;
            internal static int NumberOfSingleReportActionImports;
            internal static int NumberOfSingleReportActionExports;
            internal static int NumberOfMultipleReportActionImports;
            internal static int NumberOfMultipleReportActionExports;
            internal static int NumberOfLanguageImports;
            internal static int NumberOfSingleMassDeliveryImports;
            internal static int NumberOfSingleMassDeliveryExports;
            internal static int NumberOfMultipleMassDeliveryImports;
            internal static int NumberOfMultipleMassDeliveryExports;
            internal static int NumberOfSingleReportConfigurationImport;
            internal static int NumberOfSingleReportConfigurationExports;
            internal static int AccountBalanceRuns;
            internal static int GoldenArrowDrillDown;
            internal static int WizardRuns;
        }

        /// <summary>
        /// Builds a fresh list on every call, so the caller can change the result without affecting
        /// later calls. The list always has exactly three entries, in this order: crystal
        /// definition, mass delivery configuration, report action. That order differs from the
        /// order the builder methods appear in below, so reordering the methods does not change the
        /// list.
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            return new List<HelpButtonEntry>
                       {
                           AddHelpForB1PrintAndDeliveryCrystalDefinition(),
                           AddHelpForB1PrintAndDeliveryMassDeliveryConfiguration(),
                           AddHelpForB1PrintAndDeliveryReportAction()
                       };
        }

        /// <summary>
        /// Builds the help for the screen keyed "BOY_85_REP_DEF", holding a single item. Paragraphs
        /// are joined with AppendLine, so each ends with the environment newline, and each empty
        /// AppendLine() call leaves a blank line between paragraphs.
        /// </summary>
        private HelpButtonEntry AddHelpForB1PrintAndDeliveryCrystalDefinition()
        {
            var helpButtonEntry = new HelpButtonEntry("BOY_85_REP_DEF");

            var strReportOptionHelp = new StringBuilder();
            strReportOptionHelp.AppendLine(
                "Here you can define what data source the crystal report is using when launching. A Crystal Report as default have a data source attached to it within the report-files, and choosing the option \"As in report\" will let the report know that it should use the source as it was designed. In scenarios where you use the report in multiple database or if it is not designed on location you can choose the \"This database\". Doing this will cause B1 Print and Delivery, to on the fly, tell the report that it should use the currently logged in database instead of the data source embedded into the report.");
            strReportOptionHelp.AppendLine();
            strReportOptionHelp.AppendLine(
                "Customer connection - If you select 'Custom connection' as the connection type you can specify an alternative connection method using the '- Define new - ' option. This allows you to connect to a different database system.");
            strReportOptionHelp.AppendLine();
            strReportOptionHelp.AppendLine(
                "If you have problem with “This database” you can try the “This database Compatible Connection”. This will force the Crystal Report to use predefined value that should work on every system.");

            // The arguments are item id, title, body text, link and a final empty string. The body
            // is the builder's text at this moment, so anything appended to the builder afterwards
            // would not reach this item.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_CB1", "Report Options",
                                                                    strReportOptionHelp.ToString(),
                                                                    "http://www.helpcenter.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            return helpButtonEntry;
        }

        /// <summary>
        /// Builds the help for the screen keyed "BOY_85_REPORT_ACTION", holding three items: the
        /// save file template, the email attachment template and the group email type. The first
        /// two bodies share the same keyword list line for line, so a keyword added or renamed has
        /// to be changed in both builders.
        /// </summary>
        private HelpButtonEntry AddHelpForB1PrintAndDeliveryReportAction()
        {
            var helpButtonEntry = new HelpButtonEntry("BOY_85_REPORT_ACTION");

            var strSaveReportHelp = new StringBuilder();
            strSaveReportHelp.AppendLine("Here you choose the full path of the location you wish to store the file");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("You have the option to user various keywords to define the path and filename:");
            strSaveReportHelp.AppendLine();
            // The $[...] placeholders here are plain help text shown to the user; nothing in this
            // file parses or expands them.
            strSaveReportHelp.AppendLine(
                "User the Dynamic syntax: $[$item.col.type] and $[table.field.type]. Example $[$8.0.0] will give you the document if used on a Sale Order");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("You can furthermore use these keywords:");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine(
                "$[OBJECTNAME] = Keyword that give back the name of the type of object you are working on (Example: If you use it on an A/R Invoice then $[OBJECTNAME] = 'A/R Invoice')");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[ATTACHMENT_FOLDER] = The path to SAP’s Attachment folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[BITMAP_FOLDER] = The path to SAP’s Bitmap (picture) folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[WORD_FOLDER] = The path to SAP’s Word folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[EXTENSION_FOLDER] = The path to SAP’s Extension folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[EXCEL_FOLDER] = The path to SAP’s Excel folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("$[XML_FOLDER] = The path to SAP’s XML folder");
            strSaveReportHelp.AppendLine();
            strSaveReportHelp.AppendLine("(For a complete press the Full Help button and navigate to appendix 1)");

            // The item id "BOY_35" pairs this text with one control on the report action screen,
            // and the title names the tab and field the user sees it under.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_35", "Save Report > File Template",
                                                                    strSaveReportHelp.ToString(),
                                                                    "http://www.helpcenter.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            // A separate builder is used for the email attachment help. Its first lines say the
            // value is a file name only, not a full path, while the rest repeats the save-template
            // keyword list word for word.
            var strEmailHelp = new StringBuilder();
            strEmailHelp.AppendLine(
                "Here you choose the name of the crystal attachment (Name only - not full path)");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("You have the option to user various keywords to define the filename:");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine(
                "User the Dynamic syntax: $[$item.col.type] and $[table.field.type]. Example $[$8.0.0] will give you the document if used on a Sale Order");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("You can furthermore use these keywords:");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine(
                "$[OBJECTNAME] = Keyword that give back the name of the type of object you are working on (Example: If you use it on an A/R Invoice then $[OBJECTNAME] = 'A/R Invoice')");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[ATTACHMENT_FOLDER] = The path to SAP’s Attachment folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[BITMAP_FOLDER] = The path to SAP’s Bitmap (picture) folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[WORD_FOLDER] = The path to SAP’s Word folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[EXTENSION_FOLDER] = The path to SAP’s Extension folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[EXCEL_FOLDER] = The path to SAP’s Excel folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("$[XML_FOLDER] = The path to SAP’s XML folder");
            strEmailHelp.AppendLine();
            strEmailHelp.AppendLine("(For a complete press the Full Help button and navigate to appendix 1)");

            // Uses the same link as the save-template item; only the item id, title and first
            // paragraph differ from the one above.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_27", "Email Report > Attachment Template",
                                                                    strEmailHelp.ToString(),
                                                                    "http://www.helpcenter.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            // Describes the three grouping choices, document level, business partner level and
            // business partner level with consolidation, as paragraphs each headed by its own
            // title line.
            var strGroupTypeHelp = new StringBuilder();
            strGroupTypeHelp.AppendLine("When you send multiple documents in the same action (Multiple report in a single action or multiple action (Mass Delivery/Document Printing) you have the group the emails into one instead of sending multiple emails.");
            strGroupTypeHelp.AppendLine();
            strGroupTypeHelp.AppendLine("You can either group on document level or Business Partner level");
            strGroupTypeHelp.AppendLine();
            strGroupTypeHelp.AppendLine("Document Level:");
            strGroupTypeHelp.AppendLine("If sending multiple reports per action they can be grouped into a single mail given that the delivery type and emails are the same. The sent email will be based on the first encountered report action and subsequent report action emails subject and body will be ignored.");
            strGroupTypeHelp.AppendLine();
            strGroupTypeHelp.AppendLine("Business Partner Level:");
            strGroupTypeHelp.AppendLine("This will group all emails to the same Business Partner in a batch run. Example if you run the document and select 5 Invoices to Business Panrtner 'Norm Thompson' the grouping will result in a single email to 'Norm' with all 5 Invoice Documents attached");
            strGroupTypeHelp.AppendLine();
            strGroupTypeHelp.AppendLine("Business Partner Level (with consolidation):");
            strGroupTypeHelp.AppendLine("As above but the BP Matching will happen on the consolidating BP (or itself if no consolidation)");

            // The item id "151" is purely numeric, unlike the other ids in this file, but it is
            // still passed as a string like the rest.
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("151", "Email Report > Group email type",
                                                                    strGroupTypeHelp.ToString(),
                                                                    "http://www.helpcenter.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            // The entry is returned with its three items in the order they were added, which is
            // the order the help texts appear in.
            return helpButtonEntry;
        }

        /// <summary>
        /// Builds the help for the screen keyed "BOY_85_CDPC" with thirteen items. Only the first,
        /// the SQL condition item, carries a link; every other item passes string.Empty for it. The
        /// items are added in the order the fields are described, not in order of their ids.
        /// </summary>
        private HelpButtonEntry AddHelpForB1PrintAndDeliveryMassDeliveryConfiguration()
        {
            var helpButtonEntry = new HelpButtonEntry("BOY_85_CDPC");

            var strSqlHelp = new StringBuilder();
            strSqlHelp.AppendLine("This is your Where condition to be used for filtering the data.");
            strSqlHelp.AppendLine();
            // The example condition filters by one customer code. It is help text only and is not
            // run as SQL here.
            strSqlHelp.AppendLine(
                "An example (Invoice document type) could be WHERE T0.CardCode = 'C20000' this would when Mass delivery is run only return the Invoices with CardCode = C20000.");

            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_13", "Mass Delivery Configuration > SQL",
                                                                    strSqlHelp.ToString(),
                                                                    "http://www.helpcenter.example/Link/ELearning/B1PrintAndDelivery", string.Empty));

            // Explains that a custom mass delivery needs the full SQL rather than only a WHERE
            // condition, plus field mappings. It sets the context for the UI and DI field items
            // that follow.
            var strCustomSql = new StringBuilder();
            strCustomSql.AppendLine("In a custom mass delivery you can make deliveries on any data stored in the SAP Business One database. ");
            strCustomSql.AppendLine();
            strCustomSql.AppendLine("Compared to a normal mass deliveries where the system can, based on the selected type, deduce the table, keys, formtypes etc. In mass delivery due to it's open ended nature we do not have that option so you need to provide the system with the SQL and the data below in order for the delivery to collect and send the correct data.");
            strCustomSql.AppendLine();
            strCustomSql.AppendLine("First thing we need is the SQL that should executed in the Mass delivery run. In normal scenarios you only need to provide the WHERE condition but in Custom you need to provide the full SQL. The selected columns should the be paired the fields with the DI - Field Info below");
            strCustomSql.AppendLine();
            strCustomSql.AppendLine("In addition to the SQL and DI- Field info you can also provide how to get the data via UI (Dynamic Syntax in order to have the delivery work directly of the for in question (if any)");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E1", "Custom SQL",
                                                                    strCustomSql.ToString(),
                                                                    string.Empty, string.Empty));

            // The UI items (UI Formtype, DocKey, Bp Code, Contact Code, Language Id) describe
            // reading values from items on a form with dynamic syntax. The DI items further down
            // describe the same values as column names from the custom SQL.
            var strCustomUiFormtype = new StringBuilder();
            strCustomUiFormtype.AppendLine("In this field you can write the formtype the this mass configuration. This is optional but if you provide the information you will be able to go to the window and interact with the window as it was any and of the out of the box supported delivery types");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E4", "Custom - UI Formtype",
                                                                    strCustomUiFormtype.ToString(),
                                                                    string.Empty, string.Empty));

            var strUiDocKey = new StringBuilder();
            strUiDocKey.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the primary key to report against is.");
            strUiDocKey.AppendLine();
            // The example shows the placeholder pattern $[$uid.0.0] for a form item with uid
            // BOY_123; the BP code, contact code and language id items below use the same pattern
            // with other uids.
            strUiDocKey.AppendLine("Example: If you on a screen have an item with uid = BOY_123 and that item holds the primary key of what you are reporting against you would need to write $[$BOY_123.0.0] in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E6", "Custom - UI DocKey",
            strUiDocKey.ToString(),
                                                                    string.Empty, string.Empty));

            var strUiBpCode = new StringBuilder();
            // Marked optional in the text, but needed for email report actions to find addresses;
            // the DI BP code item below repeats this rule.
            strUiBpCode.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the BP code (if any) is located. This is optional but needed if you need you Report Action - Email configurations to pick up the emails.");
            strUiBpCode.AppendLine();
            strUiBpCode.AppendLine("Example: If you on a screen have an item with uid = BOY_456 and that item holds the BP Code you are reporting against you would need to write $[$BOY_456.0.0] in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E8", "Custom - UI Bp Code",
            strUiBpCode.ToString(),
                                                                    string.Empty, string.Empty));

            var strUiContactCode = new StringBuilder();
            // The contact code is described as needed only for the 'Selected Document Contact
            // person' email type, and is the internal contact number, not a name.
            strUiContactCode.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the BP Contact Person Code (if any) is located. This is optional but needed if you need you Report Action - Email configurations to pick up the emails of type 'Selected Document Contact person'.");
            strUiContactCode.AppendLine();
            strUiContactCode.AppendLine("Example: If you on a screen have an item with uid = BOY_789 and that item holds the BP Contact person id (The internal number) you are reporting against you would need to write $[$BOY_789.0.0] in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E2", "Custom - UI Contact Code",
            strUiContactCode.ToString(),
                                                       string.Empty, string.Empty));
            // The language id list here is repeated word for word in the DI language id builder
            // below, so both lists must be edited together to stay in step.
            var strUiLanguageId = new StringBuilder();
            strUiLanguageId.AppendLine("In this field you need to provide the dynamic syntax of where on the provided form above the wished language id (if any) of emails sent. This is optional or can be statically typed but needed if you need you Report Action - Email to be able to translate you emails automatically");
            strUiLanguageId.AppendLine();
            strUiLanguageId.AppendLine("Example: If you on a screen have an item with uid = BOY_111 and that item holds the Language Id (The internal number) you are reporting against you would need to write $[$BOY_111.0.0] in this field");
            strUiLanguageId.AppendLine();
            strUiLanguageId.AppendLine("List of valid language ids: ");
            strUiLanguageId.AppendLine("- 1 = Hebrew");
            strUiLanguageId.AppendLine("- 3 = English");
            strUiLanguageId.AppendLine("- 5 = Polish");
            strUiLanguageId.AppendLine("- 8 = English (UK)");
            strUiLanguageId.AppendLine("- 9 = German");
            strUiLanguageId.AppendLine("- 11 = Danish");
            strUiLanguageId.AppendLine("- 12 = Norwegian");
            strUiLanguageId.AppendLine("- 13 = Italian");
            strUiLanguageId.AppendLine("- 14 = Hungarian");
            strUiLanguageId.AppendLine("- 16 = Dutch");
            strUiLanguageId.AppendLine("- 17 = Finnish");
            strUiLanguageId.AppendLine("- 18 = Greek");
            strUiLanguageId.AppendLine("- 19 = Portuguese");
            strUiLanguageId.AppendLine("- 20 = Swedish");
            strUiLanguageId.AppendLine("- 22 = French");
            strUiLanguageId.AppendLine("- 23 = Spanish");
            strUiLanguageId.AppendLine("- 24 = Russian");
            strUiLanguageId.AppendLine("- 25 = Spanish (LA)");
            strUiLanguageId.AppendLine("- 26 = Czech");
            strUiLanguageId.AppendLine("- 27 = Slovak");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E3", "Custom - UI Language Id",
            strUiLanguageId.ToString(),
                                                                    string.Empty, string.Empty));

            // The text calls the DI table required whenever the mass delivery itself is used,
            // unlike the optional BP, contact and language fields.
            var strCustomDiTable = new StringBuilder();
            strCustomDiTable.AppendLine("In this field you can write the table of this mass configuration (The main table you used in above SQL). This is required unless you are not using the mass delivery");

            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E5", "Custom - DI Table",
            strCustomDiTable.ToString(),
                                                                    string.Empty, string.Empty));


            // From here the DI items name columns returned by the custom SQL rather than form
            // items. Example: a query returning column U_KEY would have U_KEY typed in the DocKey
            // field.
            var strDiDocKey = new StringBuilder();
            strDiDocKey.AppendLine("In this field you need to provide the field from the above SQL that represent primary key to report against is.");
            strDiDocKey.AppendLine();
            strDiDocKey.AppendLine("Example: If you on a SQL where column U_KEY holds the primary key of what you are reporting against you would need to write U_KEY in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E12", "Custom - Di DocKey",
            strDiDocKey.ToString(),
                                                                    string.Empty, string.Empty));

            // Same rule as the UI BP code item above, but the value is the name of the SQL column
            // holding the BP code.
            var strDiBpCode = new StringBuilder();
            strDiBpCode.AppendLine("In this field you need to provide the field from the above SQL that represent the BP code (if any). This is optional but needed if you need you Report Action - Email configurations to pick up the emails.");
            strDiBpCode.AppendLine();
            strDiBpCode.AppendLine("Example: If you on a SQL where column U_BP holds the BP Code of what you are reporting against you would need to write U_BP in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E13", "Custom - Di Bp Code",
            strDiBpCode.ToString(),
                                                                    string.Empty, string.Empty));

            // Mirrors the UI contact code item; the column must hold the internal contact number.
            var strDiContactCode = new StringBuilder();
            strDiContactCode.AppendLine("In this field you need to provide the field from the above SQL that represent the BP Contact Person Code (if any). This is optional but needed if you need you Report Action - Email configurations to pick up the emails of type 'Selected Document Contact person'.");
            strDiContactCode.AppendLine();
            strDiContactCode.AppendLine("Example: If you on a SQL where column U_CNCTC holds the Contact code (Internal number) you are reporting against you would need to write U_CNTCT in this field");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E10", "Custom - Di Contact Code",
            strDiContactCode.ToString(),
                                                                    string.Empty, string.Empty));
            // Mirrors the UI language id item, including its full list of language ids, so a
            // change to one list belongs in both.
            var strDiLanguageId = new StringBuilder();
            strDiLanguageId.AppendLine("In this field you need to provide the field from the above SQL that represent the wished language id (if any) of emails sent. This is optional or can be statically typed but needed if you need you Report Action - Email to be able to translate you emails automatically");
            strDiLanguageId.AppendLine();
            strDiLanguageId.AppendLine("Example: If you on a SQL where column U_LANG holds the Language id (Internal number) you are reporting against you would need to write U_LANG in this field");
            strDiLanguageId.AppendLine();
            strDiLanguageId.AppendLine("List of valid language ids: ");
            strDiLanguageId.AppendLine("- 1 = Hebrew");
            strDiLanguageId.AppendLine("- 3 = English");
            strDiLanguageId.AppendLine("- 5 = Polish");
            strDiLanguageId.AppendLine("- 8 = English (UK)");
            strDiLanguageId.AppendLine("- 9 = German");
            strDiLanguageId.AppendLine("- 11 = Danish");
            strDiLanguageId.AppendLine("- 12 = Norwegian");
            strDiLanguageId.AppendLine("- 13 = Italian");
            strDiLanguageId.AppendLine("- 14 = Hungarian");
            strDiLanguageId.AppendLine("- 16 = Dutch");
            strDiLanguageId.AppendLine("- 17 = Finnish");
            strDiLanguageId.AppendLine("- 18 = Greek");
            strDiLanguageId.AppendLine("- 19 = Portuguese");
            strDiLanguageId.AppendLine("- 20 = Swedish");
            strDiLanguageId.AppendLine("- 22 = French");
            strDiLanguageId.AppendLine("- 23 = Spanish");
            strDiLanguageId.AppendLine("- 24 = Russian");
            strDiLanguageId.AppendLine("- 25 = Spanish (LA)");
            strDiLanguageId.AppendLine("- 26 = Czech");
            strDiLanguageId.AppendLine("- 27 = Slovak");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_E11", "Custom - Di Language Id",
            strDiLanguageId.ToString(),
                                                                    string.Empty, string.Empty));

            // The additional columns are written as a comma separated list. The note warns that
            // when the condition uses joins, column names need table prefixes so the preview shows
            // the intended column.
            var strAdditionalColumns = new StringBuilder();
            strAdditionalColumns.AppendLine("Here you can write a “,” separated list of additional columns in the database you want to be shown on the mass delivery preview window.");
            strAdditionalColumns.AppendLine();
            strAdditionalColumns.AppendLine("NB: if you use joins in the where condition you need to use prefixes on the column names to ensure the correct column is shown");
            helpButtonEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_B2", "Additional column format",
            strAdditionalColumns.ToString(),
                                                                    string.Empty, string.Empty));
            // Returns the entry with all thirteen items, each keyed by its own item id on this
            // screen.
            return helpButtonEntry;
        }
    }
}
