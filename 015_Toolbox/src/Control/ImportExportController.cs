/*
 * Copies the toolbox configuration between a form bound to the @BOY_TOOLBOX_CONFIG datasource and
 * an XML file. Export reads the datasource's current record into a Config object and writes it as
 * one flat element per setting under a single root element. Import parses such a file into a fresh
 * Config and only then fills the datasource from it. Both directions use the XmlStructure
 * constants as element names, so each setting needs both a WriteElementString call and a switch
 * case to round-trip. Booleans travel as "Y"/"N", text as raw element content and numbers as
 * digits, and failures surface as a plain Exception that wraps the underlying message.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using Toolbox.Model;

namespace Toolbox.Control
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of import and export calls on
    /// different forms.
    /// </summary>
    internal class ImportExportController
    {
        /// <summary>
        /// Element names shared by writing and reading. Each constant is one child element of Root,
        /// and the reading switch compares node names to these values exactly and case-sensitively.
        /// </summary>
        struct XmlStructure
        {
            /// <summary>
            /// GetXmlData needs this element to accept a file, and SetXmlData writes it as the
            /// document element.
            /// </summary>
            public const String Root = "BOY_B1_TOOLBOX";
            public const String BpAutomaticNumbers = "BpAutomaticNumbers";
            public const String BpAutoZipCodes = "BpAutoZipCodes";
            public const String BpAddressCopySystem = "BpAddressCopySystem";
            public const String BpEmailButton = "BpEmailButton";
            public const String BpUpdatePaymentTerms = "BpUpdatePaymentTerms";
            public const String BpFederalTaxIdCheck = "BpFederalTaxIdCheck";
            public const String BpStartInName = "BpStartInName";
            public const String BpHideFromList = "BpHideFromList";
            public const String ShowOnlyCurrentUserBPs = "ShowOnlyCurrentUserBPs";
            public const String BpFlags = "BpFlags";
            public const String BpGoToNew = "BpGoToNew";
            public const String BpGoToNewCtrl = "BpGoToNewCtrl";
            public const String BpWebsite = "BpWebsite";
            public const String BpWebsiteButton = "BpWebsiteButton";
            public const String BpPassword = "BpPassword";
            public const String BpPasswordButton = "BpPasswordButton";
            /// <summary>
            /// The element name keeps this spelling, so exported files contain
            /// &lt;BpPasswordLenght&gt;. Changing the value would stop earlier files from setting
            /// the password length on import.
            /// </summary>
            public const String BpPasswordLenght = "BpPasswordLenght";
            public const String ItemAutomaticNumbers = "ItemAutomaticNumbers";
            public const String ItemStartInDescription = "ItemStartInDescription";
            public const String ItemHideFromList = "ItemHideFromList";
            public const String ItemTransferItemDimensions = "ItemTransferItemDimensions";
            public const String ItemGoToNew = "ItemGoToNew";
            public const String ItemGoToNewCtrl = "ItemGoToNewCtrl";
            public const String FinanceEnterLastLine = "FinanceEnterLastLine";
            public const String FinanceChartOfAccountPrint = "FinanceChartOfAccountPrint";
            public const String HrHideFromList = "HrHideFromList";
            public const String DocsLineSearch = "DocsLineSearch";
            public const String DocsEnterLastLine = "DocsEnterLastLine";
            public const String DocsOpenItemsUpdate = "DocsOpenItemsUpdate";
            public const String DocsStartInName = "DocsStartInName";
            public const String DocsFlags = "DocsFlags";
            public const String DocsGoToNewSales = "DocsGoToNewSales";
            public const String DocsGoToNewPurchase = "DocsGoToNewPurchase";
            public const String DocsJournalRemark = "DocsJournalRemark";
            public const String DocsJournalRemarkTemplate = "DocsJournalRemarkTemplate";
            public const String AdvancedEditor = "AdvancedEditor";
            public const String ArrowKeyNavigation = "ArrowKeyNavigation";
            public const String BankPaymentMeansIn = "BankPaymentMeansIn";
            public const String BankPaymentMeansInType = "BankPaymentMeansInType";
            public const String BankPaymentMeansInTransferSum = "BankPaymentMeansInTransferSum";
            public const String BankPaymentMeansOut = "BankPaymentMeansOut";
            public const String BankPaymentMeansOutType = "BankPaymentMeansOutType";
            public const String BankPaymentMeansOutTransferSum = "BankPaymentMeansOutTransferSum";
            public const String BankStartInName = "BankStartInName";
            public const String UsabilityMainMenu = "UsabilityMainMenu";
            public const String UsabilityFormSettings = "UsabilityFormSettings";
            public const String GotoNewSalesFormtypes = "GotoNewSalesFormtypes";
            public const String GotoNewPurchaseFormtypes = "GotoNewPurchaseFormtypes";
            public const String MandatoryContactPerson = "MandatoryContactPerson";
            public const String MandatoryContactPersonType = "MandatoryContactPersonType";
            public const String MandatoryBillTo = "MandatoryBillTo";
            public const String MandatoryBillToType = "MandatoryBillToType";
            public const String MandatoryShipTo = "MandatoryShipTo";
            public const String MandatoryShipToType = "MandatoryShipToType";
            public const String UseOpenCloseRemarks = "UseOpenCloseRemarks";
            public const String LeadSql = "LeadSql";
            public const String CustomerSql = "CustomerSql";
            public const String SupplierSql = "SupplierSql";
            public const String ItemSql = "ItemSql";
            public const String BlockUndo = "BlockUndo";
            public const String EnhancedLicenseAdministration = "EnhancedLicenseAdministration";
            public const String CloseFollowupActivityOption = "CloseFollowupActivityOption";
            public const String KeepFollowupActivityWindowOpen = "KeepFollowupActivityWindowOpen";
            public const String ShowNumberOfAttachments = "ShowNumberOfAttachments";
            public const String DisableDocumentAddressFields = "DisableDocumentAddressFields";
            public const String UseHelpInformation = "UseHelpInformation";
            public const String LineSearchFormTypes = "LineSearchFormTypes";
            /// <summary>
            /// Unlike the constant's name, its value begins with uppercase "BP". A file must
            /// contain &lt;BPShowOpenRelatedEntries&gt; exactly for this setting to be read.
            /// </summary>
            public const String BpShowOpenRelatedEntries = "BPShowOpenRelatedEntries";
            public const String ItemShowOpenRelatedEntries = "ItemShowOpenRelatedEntries";
        }

        private Config GetFormData(B1Form eventForm)
        {
            // This is the only source of exported values; whatever the datasource holds for the
            // current record is what ends up in the file.
            return B1DBDatasource.ObjectGenerator<Config>.GetCurrentRecord(eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"]);
        }

        private void SetFormData(B1Form eventForm, Config config)
        {
            try
            {
                // The form stays frozen while it is filled and refreshed, so it does not redraw
                // for each column written. The using block unfreezes it even when FillFromObject
                // or Update throws.
                using (eventForm.Freeze())
                {
                    // binding info
                    eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].FillFromObject(config);

                    // refresh form
                    eventForm.Update();
                }
            }
            catch (Exception e)
            {
                // Example: a fill failing with message "X" reaches the caller as "Error setting
                // data (X)".
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Parses the file at path into a new Config that starts from the defaults of new Config().
        /// Settings absent from the file keep those defaults and unknown elements are skipped. When
        /// an element appears more than once, the last occurrence wins because each case overwrites
        /// the same member.
        /// </summary>
        private Config GetXmlData(String path)
        {
            // Created before the try, so every matched element writes into the same object that is
            // finally returned.
            var config = new Config();

            try
            {
                // A fresh document is built for each call, so nothing from an earlier import
                // carries over.
                var xmlDocument = new XmlDocument();
                // With no resolver, Load does not fetch external resources such as a referenced
                // DTD or external entities, so parsing depends only on the file's own content.
                xmlDocument.XmlResolver = null;
                // Load throws for a missing file or malformed XML. The catch at the end turns that
                // into the "Error parsing XML File" message.
                xmlDocument.Load(path);

                // Check if XML Document contains B1 Validation Configuration
                if (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    // The catch at the end of this method also catches this exception, so the
                    // caller sees "Error parsing XML File (XML File does not appear to be a valid
                    // B1 Validation Configuration)".
                    throw new Exception("XML File does not appear to be a valid B1 Validation Configuration");
                }

                // The search for Root covers the whole document, not only the document element. If
                // several Root elements exist, only the first in document order is read.
                XmlNode root = xmlDocument.GetElementsByTagName(XmlStructure.Root)[0];

                // Only direct children of Root are read. Nested elements, comments and other nodes
                // whose Name matches no constant fall through the switch with no effect.
                for (int i = 0; i < root.ChildNodes.Count; i++)
                {
                    XmlNode node = root.ChildNodes[i];
                    // InnerText is used without trimming, so "Y " or a value padded with line
                    // breaks is not equal to "Y" and reads as false.
                    String nodeText = node.InnerText;

                    // Dispatch goes by exact element name, so the order of elements in the file
                    // does not matter.
                    switch (node.Name)
                    {
                        case XmlStructure.BankPaymentMeansIn:
                            // A boolean setting is true only for the exact text "Y". "N", "y",
                            // "true", empty text and anything else all give false rather than an
                            // error.
                            config.Banking.UsePaymentMeansInConfig = nodeText == "Y";
                            break;
                        case XmlStructure.BankPaymentMeansInTransferSum:
                            config.Banking.UseAutomaticTransferSumIn = nodeText == "Y";
                            break;
                        case XmlStructure.BankPaymentMeansInType:
                            // Text settings are copied verbatim, and an empty element yields an
                            // empty string.
                            config.Banking.PaymentMeansInDefaultTab = nodeText;
                            break;
                        case XmlStructure.BankPaymentMeansOut:
                            config.Banking.UsePaymentMeansOutConfig = nodeText == "Y";
                            break;
                        case XmlStructure.BankPaymentMeansOutTransferSum:
                            config.Banking.UseAutomaticTransferSumOut = nodeText == "Y";
                            break;
                        case XmlStructure.BankPaymentMeansOutType:
                            config.Banking.PaymentMeansOutDefaultTab = nodeText;
                            break;
                        case XmlStructure.BankStartInName:
                            config.Banking.UseStartInName = nodeText == "Y";
                            break;
                        case XmlStructure.BpAddressCopySystem:
                            config.BusinessPartner.UseAddressCopySystem = nodeText == "Y";
                            break;
                        case XmlStructure.BpAutomaticNumbers:
                            config.BusinessPartner.UseAutoCodes = nodeText == "Y";
                            break;
                        case XmlStructure.BpAutoZipCodes:
                            config.BusinessPartner.UseAutoZipCode = nodeText == "Y";
                            break;
                        case XmlStructure.BpEmailButton:
                            config.BusinessPartner.UseEmailButton = nodeText == "Y";
                            break;
                        case XmlStructure.BpFederalTaxIdCheck:
                            config.BusinessPartner.UseValidFederalTaxIdCheck = nodeText == "Y";
                            break;
                        case XmlStructure.BpFlags:
                            config.BusinessPartner.UseFlags = nodeText == "Y";
                            break;
                        case XmlStructure.BpGoToNew:
                            config.BusinessPartner.UseGoToNew = nodeText == "Y";
                            break;
                        case XmlStructure.BpGoToNewCtrl:
                            config.BusinessPartner.UseGoToNewCtrlTrigger = nodeText == "Y";
                            break;
                        case XmlStructure.BpHideFromList:
                            config.BusinessPartner.UseHideFromList = nodeText == "Y";
                            break;
                        case XmlStructure.ShowOnlyCurrentUserBPs:
                            config.BusinessPartner.UseShowOnlyCurrentUserBps = nodeText == "Y";
                            break;
                        case XmlStructure.BpPassword:
                            config.BusinessPartner.UsePasswordGenerator = nodeText == "Y";
                            break;
                        case XmlStructure.BpPasswordButton:
                            config.BusinessPartner.PasswordGeneratorButton = nodeText == "Y";
                            break;
                        case XmlStructure.BpPasswordLenght:
                            // Convert.ToInt32 parses with the current culture. It throws
                            // FormatException for empty or non-numeric text and OverflowException
                            // outside the Int32 range, so one bad length aborts the whole import.
                            // Example: "12" gives 12.
                            config.BusinessPartner.PasswordGeneratorLenght = Convert.ToInt32(nodeText);
                            break;
                        case XmlStructure.BpStartInName:
                            config.BusinessPartner.UseStartInName = nodeText == "Y";
                            break;
                        case XmlStructure.BpUpdatePaymentTerms:
                            config.BusinessPartner.UseUpdatePaymentTerm = nodeText == "Y";
                            break;
                        case XmlStructure.BpWebsite:
                            config.BusinessPartner.UseOpenWebsite = nodeText == "Y";
                            break;
                        case XmlStructure.BpWebsiteButton:
                            config.BusinessPartner.WebsiteButton = nodeText == "Y";
                            break;
                        case XmlStructure.DocsEnterLastLine:
                            config.Documents.UseEnterGoToLastLine = nodeText == "Y";
                            break;
                        case XmlStructure.DocsFlags:
                            config.Documents.UseFlags = nodeText == "Y";
                            break;
                        case XmlStructure.DocsGoToNewSales:
                            config.Documents.UseGoToNewSales = nodeText == "Y";
                            break;
                        case XmlStructure.DocsGoToNewPurchase:
                            config.Documents.UseGoToNewPurchase = nodeText == "Y";
                            break;
                        case XmlStructure.DocsJournalRemark:
                            config.Documents.UseJournalRemarksSystem = nodeText == "Y";
                            break;
                        case XmlStructure.DocsJournalRemarkTemplate:
                            // The template is the element's whole text, including any line breaks
                            // inside it.
                            config.Documents.JournalRemarkTemplate = nodeText;
                            break;
                        case XmlStructure.DocsLineSearch:
                            config.Documents.UseLineSearch = nodeText == "Y";
                            break;
                        case XmlStructure.DocsOpenItemsUpdate:
                            config.Documents.UseUpdateOpenItems = nodeText == "Y";
                            break;
                        case XmlStructure.DocsStartInName:
                            config.Documents.UseStartInName = nodeText == "Y";
                            break;
                        case XmlStructure.FinanceChartOfAccountPrint:
                            config.Financials.UseChartOfAccountPrint = nodeText == "Y";
                            break;
                        case XmlStructure.FinanceEnterLastLine:
                            config.Financials.UseEnterGotoLastLine = nodeText == "Y";
                            break;
                        case XmlStructure.HrHideFromList:
                            config.HumanResources.UseHideFromList = nodeText == "Y";
                            break;
                        case XmlStructure.ItemAutomaticNumbers:
                            config.Items.UseAutoCodes = nodeText == "Y";
                            break;
                        case XmlStructure.ItemGoToNew:
                            config.Items.UseGoToNew = nodeText == "Y";
                            break;
                        case XmlStructure.ItemGoToNewCtrl:
                            config.Items.UseGoToNewCtrlTrigger = nodeText == "Y";
                            break;
                        case XmlStructure.ItemHideFromList:
                            config.Items.UseHideFromList = nodeText == "Y";
                            break;
                        case XmlStructure.ItemStartInDescription:
                            config.Items.UseStartInDescription = nodeText == "Y";
                            break;
                        case XmlStructure.ItemTransferItemDimensions:
                            config.Items.UseSaleToPurchaseDimensions = nodeText == "Y";
                            break;
                        case XmlStructure.UsabilityFormSettings:
                            // Folder paths are stored as text; nothing here checks that the folder
                            // exists.
                            config.Usability.DefaultFormSettingsFolder = nodeText;
                            break;
                        case XmlStructure.UsabilityMainMenu:
                            config.Usability.DefaultMainmenuFolder = nodeText;
                            break;
                        case XmlStructure.GotoNewSalesFormtypes:
                            // Form type lists are kept as one string exactly as written; this
                            // method does not split it.
                            config.Documents.GoToNewSalesFormTypes = nodeText;
                            break;
                        case XmlStructure.GotoNewPurchaseFormtypes:
                            config.Documents.GoToNewPurchaseFormTypes = nodeText;
                            break;
                        case XmlStructure.MandatoryContactPerson:
                            config.BusinessPartner.UseMandatoryContactPerson = nodeText == "Y";
                            break;
                        case XmlStructure.MandatoryContactPersonType:
                            // The mandatory type settings are read as raw text, with no check
                            // against a set of allowed values.
                            config.BusinessPartner.MandatoryContactPersonType = nodeText;
                            break;
                        case XmlStructure.MandatoryShipTo:
                            config.BusinessPartner.UseMandatoryShipTo = nodeText == "Y";
                            break;
                        case XmlStructure.MandatoryShipToType:
                            config.BusinessPartner.MandatoryShipToType = nodeText;
                            break;
                        case XmlStructure.MandatoryBillTo:
                            config.BusinessPartner.UseMandatoryBillTo = nodeText == "Y";
                            break;
                        case XmlStructure.MandatoryBillToType:
                            config.BusinessPartner.MandatoryBillToType = nodeText;
                            break;
                        case XmlStructure.UseOpenCloseRemarks:
                            config.Documents.UseOpenCloseRemarks = nodeText == "Y";
                            break;
                        case XmlStructure.LeadSql:
                            // SQL text is imported verbatim and is neither parsed nor validated
                            // here.
                            config.BusinessPartner.LeadSql = nodeText;
                            break;
                        case XmlStructure.CustomerSql:
                            config.BusinessPartner.CustomerSql = nodeText;
                            break;
                        case XmlStructure.SupplierSql:
                            config.BusinessPartner.SupplierSql = nodeText;
                            break;
                        case XmlStructure.ItemSql:
                            config.Items.ItemSql = nodeText;
                            break;
                        case XmlStructure.AdvancedEditor:
                            config.Usability.UseAdvancedEditor = nodeText == "Y";
                            break;
                        case XmlStructure.BlockUndo:
                            config.Usability.BlockUndo = nodeText == "Y";
                            break;
                        case XmlStructure.ArrowKeyNavigation:
                            config.Usability.UseArrowKeyNavigationOnPrompts = nodeText == "Y";
                            break;
                        case XmlStructure.EnhancedLicenseAdministration:
                            config.Usability.EnhancedLicenseAdministation = nodeText == "Y";
                            break;
                        case XmlStructure.CloseFollowupActivityOption:
                            // The number is cast straight to ClosePreviousActivityKey. An enum
                            // cast accepts any Int32, so a number that matches no named member
                            // still produces a value. Non-numeric text throws, as it does for the
                            // password length.
                            config.Usability.ClosePreviousActivityOption = ((ClosePreviousActivityKey)Convert.ToInt32(nodeText));
                            break;
                        case XmlStructure.KeepFollowupActivityWindowOpen:
                            config.Usability.KeepOpenFollowUpActivity = nodeText == "Y";
                            break;
                        case XmlStructure.ShowNumberOfAttachments:
                            config.Usability.ShowNumberOfAttachments = nodeText == "Y";
                            break;
                        case XmlStructure.DisableDocumentAddressFields:
                            config.Usability.DisableDocumentAddressFields = nodeText == "Y";
                            break;
                        case XmlStructure.UseHelpInformation:
                            config.Usability.UseHelpInformation = nodeText == "Y";
                            break;
                        case XmlStructure.LineSearchFormTypes:
                            config.Documents.LinesearchFormTypes = nodeText;
                            break;
                        case XmlStructure.BpShowOpenRelatedEntries:
                            config.BusinessPartner.ShowOpenRelatedEntries = nodeText == "Y";
                            break;
                        case XmlStructure.ItemShowOpenRelatedEntries:
                            config.Items.ShowOpenRelatedEntries = nodeText == "Y";
                            break;
                    }
                }

                // The return sits inside the try, so the caller receives either a fully parsed
                // Config or an exception, never a partly filled one.
                return config;
            }
            catch (Exception e)
            {
                // Every failure, including Load errors, the missing-root check and number parsing,
                // is rewrapped with only the original message. The inner exception and its stack
                // are not attached.
                throw new Exception("Error parsing XML File (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Writes config to path as an indented XML document with one element per setting in a
        /// fixed order. GetXmlData matches elements by name, so the order does not matter to it.
        /// </summary>
        private void SetXmlData(String path, Config config)
        {
            // The XmlTextWriter constructor creates the file at path or overwrites an existing
            // one. It writes text in Encoding.Default, and that encoding is named in the XML
            // declaration.
            var xmlWriter = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };

            // Writes the XML declaration, which has to come before any element.
            xmlWriter.WriteStartDocument();
            // Opens the single Root element that all settings go under; GetXmlData rejects files
            // that lack it.
            xmlWriter.WriteStartElement(XmlStructure.Root);

            // Booleans are written as "Y" or "N", which GetXmlData turns back into the same value
            // because it tests for "Y".
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansIn, config.Banking.UsePaymentMeansInConfig ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansInTransferSum, config.Banking.UseAutomaticTransferSumIn ? "Y" : "N");
            // String settings become element text. WriteElementString escapes characters such as <
            // and &, and Load unescapes them, so SQL and templates come back unchanged.
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansInType, config.Banking.PaymentMeansInDefaultTab);
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansOut, config.Banking.UsePaymentMeansOutConfig ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansOutTransferSum, config.Banking.UseAutomaticTransferSumOut ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BankPaymentMeansOutType, config.Banking.PaymentMeansOutDefaultTab);
            xmlWriter.WriteElementString(XmlStructure.BankStartInName, config.Banking.UseStartInName ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpAddressCopySystem, config.BusinessPartner.UseAddressCopySystem ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpAutomaticNumbers, config.BusinessPartner.UseAutoCodes ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpAutoZipCodes, config.BusinessPartner.UseAutoZipCode ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpEmailButton, config.BusinessPartner.UseEmailButton ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpFederalTaxIdCheck, config.BusinessPartner.UseValidFederalTaxIdCheck ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpFlags, config.BusinessPartner.UseFlags ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpGoToNew, config.BusinessPartner.UseGoToNew ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpGoToNewCtrl, config.BusinessPartner.UseGoToNewCtrlTrigger ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpHideFromList, config.BusinessPartner.UseHideFromList ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ShowOnlyCurrentUserBPs, config.BusinessPartner.UseShowOnlyCurrentUserBps ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpPassword, config.BusinessPartner.UsePasswordGenerator ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpPasswordButton, config.BusinessPartner.PasswordGeneratorButton ? "Y" : "N");
            // Invariant formatting gives plain digits, so 8 becomes "8", which Convert.ToInt32
            // reads back on import.
            xmlWriter.WriteElementString(XmlStructure.BpPasswordLenght, config.BusinessPartner.PasswordGeneratorLenght.ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString(XmlStructure.BpStartInName, config.BusinessPartner.UseStartInName ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpUpdatePaymentTerms, config.BusinessPartner.UseUpdatePaymentTerm ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpWebsite, config.BusinessPartner.UseOpenWebsite ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BpWebsiteButton, config.BusinessPartner.WebsiteButton ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsEnterLastLine, config.Documents.UseEnterGoToLastLine ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsFlags, config.Documents.UseFlags ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsGoToNewSales, config.Documents.UseGoToNewSales ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsGoToNewPurchase, config.Documents.UseGoToNewPurchase ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsJournalRemark, config.Documents.UseJournalRemarksSystem ? "Y" : "N");
            // A multi-line template is written as one element whose text keeps its line breaks.
            xmlWriter.WriteElementString(XmlStructure.DocsJournalRemarkTemplate, config.Documents.JournalRemarkTemplate);
            xmlWriter.WriteElementString(XmlStructure.DocsLineSearch, config.Documents.UseLineSearch ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsOpenItemsUpdate, config.Documents.UseUpdateOpenItems ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DocsStartInName, config.Documents.UseStartInName ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.FinanceChartOfAccountPrint, config.Financials.UseChartOfAccountPrint ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.FinanceEnterLastLine, config.Financials.UseEnterGotoLastLine ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.HrHideFromList, config.HumanResources.UseHideFromList ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemAutomaticNumbers, config.Items.UseAutoCodes ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemGoToNew, config.Items.UseGoToNew ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemGoToNewCtrl, config.Items.UseGoToNewCtrlTrigger ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemHideFromList, config.Items.UseHideFromList ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemStartInDescription, config.Items.UseStartInDescription ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemTransferItemDimensions, config.Items.UseSaleToPurchaseDimensions ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.UsabilityFormSettings, config.Usability.DefaultFormSettingsFolder);
            xmlWriter.WriteElementString(XmlStructure.UsabilityMainMenu, config.Usability.DefaultMainmenuFolder);
            // The form type list goes out as the single string held in Config, so the reader gets
            // back the same text.
            xmlWriter.WriteElementString(XmlStructure.GotoNewSalesFormtypes, config.Documents.GoToNewSalesFormTypes);
            xmlWriter.WriteElementString(XmlStructure.GotoNewPurchaseFormtypes, config.Documents.GoToNewPurchaseFormTypes);
            xmlWriter.WriteElementString(XmlStructure.MandatoryContactPerson, config.BusinessPartner.UseMandatoryContactPerson ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.MandatoryContactPersonType, config.BusinessPartner.MandatoryContactPersonType);
            xmlWriter.WriteElementString(XmlStructure.MandatoryBillTo, config.BusinessPartner.UseMandatoryBillTo ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.MandatoryBillToType, config.BusinessPartner.MandatoryBillToType);
            xmlWriter.WriteElementString(XmlStructure.MandatoryShipTo, config.BusinessPartner.UseMandatoryShipTo ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.MandatoryShipToType, config.BusinessPartner.MandatoryShipToType);
            xmlWriter.WriteElementString(XmlStructure.UseOpenCloseRemarks, config.Documents.UseOpenCloseRemarks ? "Y" : "N");
            // The three partner SQL strings and the item SQL string are written one after another,
            // each as its own element.
            xmlWriter.WriteElementString(XmlStructure.LeadSql, config.BusinessPartner.LeadSql);
            xmlWriter.WriteElementString(XmlStructure.CustomerSql, config.BusinessPartner.CustomerSql);
            xmlWriter.WriteElementString(XmlStructure.SupplierSql, config.BusinessPartner.SupplierSql);
            xmlWriter.WriteElementString(XmlStructure.ItemSql, config.Items.ItemSql);
            xmlWriter.WriteElementString(XmlStructure.AdvancedEditor, config.Usability.UseAdvancedEditor ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.BlockUndo, config.Usability.BlockUndo ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ArrowKeyNavigation, config.Usability.UseArrowKeyNavigationOnPrompts ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.EnhancedLicenseAdministration, config.Usability.EnhancedLicenseAdministation ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.KeepFollowupActivityWindowOpen, config.Usability.KeepOpenFollowUpActivity ? "Y" : "N");
            // The enum is written as its underlying number, so a member with value 2 becomes "2",
            // which matches the cast in GetXmlData.
            xmlWriter.WriteElementString(XmlStructure.CloseFollowupActivityOption, Convert.ToInt32(config.Usability.ClosePreviousActivityOption).ToString(CultureInfo.InvariantCulture));
            xmlWriter.WriteElementString(XmlStructure.ShowNumberOfAttachments, config.Usability.ShowNumberOfAttachments ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.DisableDocumentAddressFields, config.Usability.DisableDocumentAddressFields ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.UseHelpInformation, config.Usability.UseHelpInformation ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.LineSearchFormTypes, config.Documents.LinesearchFormTypes);
            // This uses the constant whose element name is "BPShowOpenRelatedEntries", the same
            // name the reader matches.
            xmlWriter.WriteElementString(XmlStructure.BpShowOpenRelatedEntries, config.BusinessPartner.ShowOpenRelatedEntries ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ItemShowOpenRelatedEntries, config.Items.ShowOpenRelatedEntries ? "Y" : "N");

            // WriteEndDocument closes every element still open, which here is only the Root
            // element.
            xmlWriter.WriteEndDocument();
            // Flush and then Close push the buffered output to the file and release it. The file
            // stays open until Close runs.
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        /// <summary>
        /// Export entry point: reads the form's current record and writes it to path, replacing any
        /// file already there. The form comes first in the arguments, the reverse of ImportFromXml.
        /// </summary>
        public void ExportToXml(B1Form eventForm, String path)
        {
            // The datasource is read before the file is opened, so a failure while reading the
            // form leaves any existing file at path untouched.
            Config formConfiguration = GetFormData(eventForm);
            SetXmlData(path, formConfiguration);
        }

        /// <summary>
        /// Import entry point: parses path completely before touching the form, so a file that
        /// fails to parse leaves the form's datasource unchanged.
        /// </summary>
        public void ImportFromXml(String path, B1Form eventForm)
        {
            Config configuration = GetXmlData(path);
            // The whole Config is applied, including defaults for settings the file did not
            // contain, so importing a partial file can change values it does not mention.
            SetFormData(eventForm, configuration);
        }
    }
}
