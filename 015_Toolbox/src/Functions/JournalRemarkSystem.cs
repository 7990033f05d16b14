/*
 * Writes a journal remark onto sales and purchase documents right after they are added.
 * HandleFormDataEvent reacts to the after-action form data add event and reads DocEntry from the
 * XML object key. It then uses GetDocument to load the document through the DI API according to
 * the form type. Next it fills the configured template via ReplaceKeywords, using the type label
 * from GetTypeName, stores the result in JournalMemo and calls Update. Problems along the way are
 * logged rather than thrown. SetupEventFilter limits the event to a listed set of form types when
 * the option is on.
 */
namespace Toolbox.Functions
{

    #region Using

    using System;
    using System.Runtime.InteropServices;
    using System.Xml;

    using SAPbobsCOM;

    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.DI;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;

    using Toolbox.Model;

    using Logging = SBO.Logging;
    using Purchase = SBO.DI.B1BusinessObjects.Documents.Purchase;
    using Sales = SBO.DI.B1BusinessObjects.Documents.Sales;

    #endregion

    /// <summary>
    /// Singleton through a private constructor and Lazy; no per-document state is kept between
    /// events.
    /// </summary>
    public class JournalRemarkSystem : IFunction, IFunctionFormDataEvent
    {

        #region Initialisering

        private JournalRemarkSystem() { }

        #endregion

        #region Lazy initialisering

        private static readonly Lazy<JournalRemarkSystem> Lazy = new Lazy<JournalRemarkSystem>(() => new JournalRemarkSystem());

        public static JournalRemarkSystem Instance { get { return Lazy.Value; } }

        #endregion

        #region IFunctionFormDataEvent

        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Documents.UseJournalRemarksSystem)
            {
                if (pVal.IsFormTypePurchaseDocument || pVal.IsFormTypeSalesDocument)
                {
                    // Only the after-action add is handled; the DocEntry read below comes from the
                    // object key of the document that was just added.
                    if (!pVal.BeforeAction && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD)
                    {
                        // An empty key is only logged, in the else branch below.
                        if (pVal.ObjectKey != string.Empty)
                        {
                            XmlDocument objectKey = new XmlDocument();
                            objectKey.LoadXml(pVal.ObjectKey);
                            
                            // Only the first DocEntry element is used; a key without any DocEntry
                            // element ends the handler with no log entry.
                            XmlNodeList docEntryNodeList = objectKey.GetElementsByTagName("DocEntry");
                            if (docEntryNodeList.Count > 0)
                            {
                                if (docEntryNodeList[0].InnerText == string.Empty)
                                {
                                    Logging.Log.WriteDefaultLogEntry("Error during retrival of DocEntry (Empty) for newly added document of type " + pVal.FormTypeEx + ". Please manually check the Journal Remark for this document");
                                }
                                else
                                {
                                    int docEntry;
                                    try
                                    {
                                        // Non-numeric text such as "12a" throws here, as does a
                                        // value outside the Int32 range. Both are logged with the
                                        // exception message and shown on the status bar without
                                        // it, and both end the handler.
                                        docEntry = Convert.ToInt32(docEntryNodeList[0].InnerText);
                                    }
                                    catch (Exception ex)
                                    {
                                        string userMessage = "Error during retrival of DocEntry (Conversion error) for newly added document of type " + pVal.FormTypeEx + ". Please manually check the Journal Remark for this document";
                                        Logging.Log.WriteDefaultLogEntry(userMessage + " (" + ex.Message + ")");
                                        Notification.StatusbarError(userMessage);
                                        return;
                                    }

                                    // Null when the form type has no case in GetDocument or the
                                    // load finds nothing; then nothing is written and nothing is
                                    // logged.
                                    Documents document = GetDocument(pVal, docEntry);
                                    if (document != null)
                                    {
                                        // Values are copied into locals before JournalMemo is set;
                                        // address is kept for the second update further down.
                                        string cardCode = document.CardCode;
                                        string cardName = document.CardName;
                                        string numAtCard = document.NumAtCard;
                                        string docNum = document.DocNum.ToString();
                                        // ToShortDateString formats by the current culture, so the
                                        // same date can read differently under different regional
                                        // settings.
                                        string docDate = document.DocDate.ToShortDateString();
                                        string paymentReference = document.PaymentReference;
                                        // Item code and description come from whichever line the
                                        // Lines object currently points at, not from every line.
                                        string itemCode = document.Lines.ItemCode;
                                        string itemDescription = document.Lines.ItemDescription;
                                        string typeName = GetTypeName(document);
                                        string address = document.Address;
                                        string dueDate = document.DocDueDate.ToShortDateString();
                                        string taxDate = document.TaxDate.ToShortDateString();

                                        // The resulting remark is at most 50 characters long; see
                                        // ReplaceKeywords.
                                        document.JournalMemo = ReplaceKeywords(
                                            config.Documents.JournalRemarkTemplate, 
                                            typeName, 
                                            cardCode, 
                                            cardName, 
                                            numAtCard, 
                                            docNum, 
                                            docDate,
                                            paymentReference,
                                            itemCode,
                                            itemDescription,
                                            dueDate, 
                                            taxDate);
                                        
                                        // Update returns 0 on success. Any other value is logged
                                        // with the last DI error number and description, and the
                                        // second step is skipped.
                                        if (document.Update() != 0)
                                        {
                                            Logging.Log.WriteDefaultLogEntry("Journal Remark System was unable to update document (" + GetLastError.ErrorNumberAndDescription + ")");
                                        }
                                        else if (Addon.CurrentInstallationId == "0020181508")
                                        {
                                            // Runs only for one installation id. It reloads the
                                            // document by the same DocEntry, writes back the
                                            // Address captured before the first update, and
                                            // updates again with the same error logging.
                                            document = GetDocument(pVal, docEntry);
                                            if (document != null)
                                            {
                                                document.Address = address;

                                                if (document.Update() != 0)
                                                {
                                                    Logging.Log.WriteDefaultLogEntry("Journal Remark System was unable to update document (" + GetLastError.ErrorNumberAndDescription + ")");
                                                }
                                            }
                                        }

                                        // Releases the COM object that document refers to at this
                                        // point (the DI stand-in's documents are managed objects).
                                        if (document != null && Marshal.IsComObject(document))
                                        {
                                            Marshal.ReleaseComObject(document);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logging.Log.WriteDefaultLogEntry("FormEventHandlers ObjectKey was empty");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the document's object code to a translated label for the [Type] placeholder, for
        /// example "13" to SboTranslation.ArInvoices and "22" to PurchaseOrder; any code without a
        /// case yields an empty string, so [Type] simply vanishes from the remark.
        /// </summary>
        private string GetTypeName(Documents doc)
        {
            String result = String.Empty;
            switch (doc.DocObjectCodeEx)
            {
                case "13":
                    result = SboTranslation.ArInvoices;
                    break;
                case "14":
                    result = SboTranslation.CreditNote;
                    break;
                case "15":
                    result = SboTranslation.Delivery;
                    break;
                case "16":
                    result = SboTranslation.Return;
                    break;
                case "17":
                    result = SboTranslation.SalesOrder;
                    break;
                case "18":
                    result = SboTranslation.ApInvoice;
                    break;
                case "19":
                    result = SboTranslation.ApCreditMemo;
                    break;
                case "20":
                    result = SboTranslation.GoodsReceiptPo;
                    break;
                case "21":
                    result = SboTranslation.GoodsReturns;
                    break;
                case "22":
                    result = SboTranslation.PurchaseOrder;
                    break;
                case "23":
                    result = SboTranslation.SalesQuotation;
                    break;
                case "203":
                    result = SboTranslation.ArDownPayment;
                    break;
                case "204":
                    result = SboTranslation.ApDownPayment;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Picks the DI collection by the event's form type, not by the document's own object type.
        /// Form types "133", "60090" and "60091" all load from Sales.Invoices, and "141" and
        /// "60092" load from Purchase.Invoices. Form types without a case, such as "65213" from the
        /// event filter, return null.
        /// </summary>
        private Documents GetDocument(B1FormDataEvent pVal, int docEntry)
        {
            Documents result = null;
            switch (pVal.FormTypeEx)
            {
                case "149":
                    result = Sales.Quotations.GetByKey(docEntry);
                    break;
                case "60091":
                    result = Sales.Invoices.GetByKey(docEntry);
                    break;
                case "140":
                    result = Sales.DeliveryNotes.GetByKey(docEntry);
                    break;
                case "139":
                    result = Sales.Orders.GetByKey(docEntry);
                    break;
                case "180":
                    result = Sales.Returns.GetByKey(docEntry);
                    break;
                case "179":
                    result = Sales.CreditNotes.GetByKey(docEntry);
                    break;
                case "133":
                    result = Sales.Invoices.GetByKey(docEntry);
                    break;
                case "60090":
                    result = Sales.Invoices.GetByKey(docEntry);
                    break;
                case "60092":
                    result = Purchase.Invoices.GetByKey(docEntry);
                    break;
                case "141":
                    result = Purchase.Invoices.GetByKey(docEntry);
                    break;
                case "540000988":
                    // Purchase quotations are loaded through a raw business object only when the
                    // running version supports them; otherwise result stays null. Here GetByKey
                    // returns a bool, so a missing entry yields null rather than an unpositioned
                    // object.
                    if (SboVersion.IsPurchaseQuotationSupported())
                    {
                        Documents purchaseQuotation = (Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oPurchaseQuotations);
                        result = purchaseQuotation.GetByKey(docEntry) ? purchaseQuotation : null;
                    }
                    break;
                case "142":
                     result = Purchase.Orders.GetByKey(docEntry);
                     break;
                case "181":
                    result = Purchase.CreditNotes.GetByKey(docEntry);
                    break;
                case "182":
                    result = Purchase.Returns.GetByKey(docEntry);
                    break;
                case "143":
                    result = Purchase.DeliveryNotes.GetByKey(docEntry);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Replaces each bracketed placeholder with its value in a fixed order, then cuts the text
        /// to its first 50 characters. Example: "[Type] [DocNum] [CardName]" with a 10-character
        /// type, a 4-character number and a 46-character name gives 10+1+4+1+46 = 62 characters, of
        /// which the first 50 are kept. Matching is case-sensitive, so "[cardcode]" stays as typed.
        /// </summary>
        private string ReplaceKeywords(string template, string typeName, string cardCode, string cardName, string numAtCard, string docNum, string docDate,
            string paymentReference, string itemCode, string itemDescription, string dueDate, string taxDate)
        {

            // A null value makes String.Replace remove the placeholder. A value that itself
            // contains a later placeholder, such as a card name holding "[DocNum]", is substituted
            // again by the later calls.
            template = template.Replace("[CardCode]", cardCode);
            template = template.Replace("[CardName]", cardName);
            template = template.Replace("[Ref]", numAtCard);
            template = template.Replace("[DocNum]", docNum);
            template = template.Replace("[DocDate]", docDate);
            template = template.Replace("[DueDate]", dueDate);
            template = template.Replace("[TaxDate]", taxDate);
            template = template.Replace("[PayRef]", paymentReference);
            template = template.Replace("[Item]", itemCode);
            template = template.Replace("[Description]", itemDescription);
            template = template.Replace("[Type]", typeName);
            // The cut happens after all substitutions, so a long card name can push later parts of
            // the template off the end.
            if (template.Length > 50)
            {
                template = template.Substring(0, 50);
            }
            return template;
        }
        
        /// <summary>
        /// Registers et_FORM_DATA_ADD for the listed form types only when the option is on;
        /// HandleFormDataEvent checks the same option again and also requires a purchase or sales
        /// form type.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Documents.UseJournalRemarksSystem)
            {
                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD,
                    new[]
                        {
                            "65213",
                            "65214",
                            "720",
                            "721",
                            "149",  // Sales Quotation
                            "60091",
                            "65300",
                            "65308",
                            "140",  // Delivery
                            "139",  // Order
                            "180",  // Returns
                            "179",  // CreditNote
                            "133",  // AR Invoice
                            "60090",
                            "60092",
                            "65309",
                            "65301",
                            "141",  // AP Invoice
                            "142",  // PurchaseOrder
                            "540000988", // Purchase Quotation
                            "181", // AP Credit Note
                            "182", // Purchase Return
                            "143" // Purchase Delivery
                        });
            }
        }
        
        #endregion
    }
}
