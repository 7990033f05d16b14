using System;
using System.Runtime.CompilerServices;
using SBO.UI;
using SBO.DI;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Static helpers that drive the standard print console through its UI items. Each public
    /// method maps its document kind onto the console's type combo index and passes -999 for a
    /// series it does not use.
    /// </summary>
    public abstract class DocumentPrinting
    {

        #region Private

        /// <summary>
        /// Every filter is written straight into the console form opened by menu 2058, so the item
        /// IDs used here must match that form. A DateTime.MinValue date leaves its field empty, and
        /// fromNumber and toNumber are copied as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OpenTemplateEx(
            int type, 
            int series,
            int productionsSeries,
            bool onlyReleased,
            bool onlyNotPrinted,
            DateTime fromDate,
            DateTime toDate,
            string fromNumber,
            string toNumber,
            string numberOfCopies,
            bool obtainPrinterSettingsFromDefaultPrintingLayout)
        {
            // Open the printing for chosen document type
            B1MenuItem.ActivateMenuItem("2058");
            // The console has to be the active form right after the menu is activated, since every
            // later step writes to this form.
            B1Form B1Form = B1Form.ActiveForm;

            // The finally block unfreezes and refreshes the form even when a selection throws, so
            // the console is not left frozen.
            try
            {
                // Freezing before the many field writes lets the form redraw once at the end
                // instead of after each change.
                B1Form.Freeze();
                
                // Document type
                B1Form.ComboBoxes["3"].SelectByIndex(type);

                // Document series
                switch (type)
                {
                    // Types 18 and 26 skip the ordinary series combo. 26 is also a production type
                    // below, and there item 25 takes productionsSeries instead.
                    case 18:
                    case 26:
                        break;
                   default:
			
			            // Production and pick-list types take no ordinary series here, so -999 is
			            // never passed to SelectByValue for them.
			            if (type != 27 &&
                            type != 25 &&
                            type != 26)
			            {
                            // Item 25 holds the document series for every type that reaches this
                            // line.
                            B1Form.ComboBoxes["25"].SelectByValue(series);
			            }
                        break;
                }

                // For production types the same combo 25 takes the production series, so
                // production documents are filtered by productionsSeries rather than series.
                if ((type == 25 ||
                    type == 26) &&
                    productionsSeries != -999)
                {
                    B1Form.ComboBoxes["25"].SelectByValue(productionsSeries);
                }
                

                // Only released ("Kun frigivne")
                if (type != 15 &&
                    type != 16 &&
                    type != 17 &&
                    type != 18)
                {
                    // Types 15 to 18 have no released filter, so onlyReleased is ignored for them.
                    B1Form.CheckBoxes["6"].Checked = onlyReleased;
                }

                // Only not printed
                if (type != 25 ||
                    type == 26)
                {
                    // The condition is true for every type except 25, so only type 25 leaves the
                    // not-printed box alone.
                    B1Form.CheckBoxes["5"].Checked = onlyNotPrinted;        
                }
                
                // Document date - from
                B1Form.EditTexts["7"].String = fromDate != DateTime.MinValue
                    ? new B1BOB().FormatDateToString(fromDate)
                    : string.Empty;

                // Document date - to
                B1Form.EditTexts["9"].String = toDate != DateTime.MinValue
                    ? new B1BOB().FormatDateToString(toDate)
                    : string.Empty;

                // Document number - from
                B1Form.Items["11"].ItemValue = fromNumber;

                // Document number - to
                B1Form.Items["13"].ItemValue = toNumber;

                // Checkbox 1320002007 may not be present on every console, and if writing it
                // throws, the catch still sets the number of copies.
                try
                {
                    // Ignore layout settings => use printer default values
                    B1Form.CheckBoxes["1320002007"].Checked = obtainPrinterSettingsFromDefaultPrintingLayout;

                    // Copies are written only when the layout defaults are not used, because the
                    // layout then supplies the printer settings.
                    if (!obtainPrinterSettingsFromDefaultPrintingLayout)
                    {
                        // Number of copies
                        if (numberOfCopies.Length > 2)
                        {
                            // Values of three or more characters, e.g. "100", are rejected with
                            // this message and item 22 is left untouched. The number is not
                            // actually set to 1 here.
                            Notification.StatusbarError(
                                "Too large number of copies entered: Addon have reduced the number to 1");
                        }
                        else
                        {
                            // numberOfCopies must not be null, because its Length is read before
                            // this write.
                            B1Form.Items["22"].ItemValue = numberOfCopies;
                        }
                    }
                }
                catch
                {
                    // Number of copies
                    if (numberOfCopies.Length > 2)
                    {
                        // This mirrors the copies rule above for the case where the layout
                        // checkbox could not be set.
                        Notification.StatusbarError("Too large number of copies entered: Addon have reduced the number to 1");
                    }
                    else
                    {
                        B1Form.Items["22"].ItemValue = numberOfCopies;
                    }

                }
            }
            finally
            {
                // Unfreeze comes before Update so that the refresh shows the finished filter
                // values.
                B1Form.UnFreeze();
                B1Form.Update();
            }
        }

        #endregion


        #region Public

        /// <summary>
        /// Requirement: To use this the printing services must be installed
        /// Opens the standard SAP printing console for the specified type of document with the given filters
        /// </summary>
        /// <param name="type">Document type</param>
        /// <param name="series">Document series</param>
        /// <param name="onlyOpen">Documents must be released</param>
        /// <param name="onlyNotPrinted">Documents must only not been printed before</param>
        /// <param name="fromDate">Only documents from this document date</param>
        /// <param name="toDate">Only documents to this document date</param>
        /// <param name="fromNumber">Only documents from this document number</param>
        /// <param name="toNumber">Only documents to this document number</param>
        /// <param name="numberOfCopies">Number of copies</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenSalesAndPurchasingEx(DocumentTypeSalesAndPurchasing type, int series,
                                                        bool onlyOpen, bool onlyNotPrinted, DateTime fromDate, DateTime toDate,
                                                        string fromNumber, string toNumber, string numberOfCopies)
        {
            // This overload always uses the layout's printer settings, and it has no production
            // series.
            OpenTemplateEx((int) type, series, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, true);
        }


        
        /// <summary>
        /// Requirement: To use this the printing services must be installed
        /// Opens the standard SAP printing console for the specified type of sales and purchasing document with the given filters
        /// </summary>
        /// <param name="type">Sales/pursasing document type</param>
        /// <param name="series">Document series</param>
        /// <param name="onlyOpen">Documents must be released</param>
        /// <param name="onlyNotPrinted">Documents must only not been printed before</param>
        /// <param name="fromDate">Only documents from this document date</param>
        /// <param name="toDate">Only documents to this document date</param>
        /// <param name="fromNumber">Only documents from this document number</param>
        /// <param name="toNumber">Only documents to this document number</param>
        /// <param name="numberOfCopies">Number of copies</param>
        /// <param name="obtainPrinterSettingsFromDefaultPrintingLayout">Use the settings from SAP to deiced what printer to send the print to</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenSalesAndPurchasingEx1(DocumentTypeSalesAndPurchasing type, int series,
                                                        bool onlyOpen, bool onlyNotPrinted, DateTime fromDate, DateTime toDate,
                                                        string fromNumber, string toNumber, string numberOfCopies, bool obtainPrinterSettingsFromDefaultPrintingLayout)
        {
            // Same as OpenSalesAndPurchasingEx, except the caller decides whether the layout's
            // printer settings are used.
            OpenTemplateEx((int)type, series, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, obtainPrinterSettingsFromDefaultPrintingLayout);
        }



        /// <summary>
        /// Requirement: To use this the printing services must be installed
        /// Opens the standard SAP printing console for banking documnts with the given filters
        /// </summary>
        /// <param name="type">Banking document type</param>
        /// <param name="series">Document series</param>
        /// <param name="onlyNotPrinted">Documents must only not been printed before</param>
        /// <param name="fromDate">Only documents from this document date</param>
        /// <param name="toDate">Only documents to this document date</param>
        /// <param name="fromNumber">Only documents from this document number</param>
        /// <param name="toNumber">Only documents to this document number</param>
        /// <param name="numberOfCopies">Number of copies</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenBankingEx(DocumentTypeBanking type, int series, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, 
                                        string fromNumber, string toNumber, string numberOfCopies)
        {
            // Banking types never use the released filter and never take settings from the layout.
            OpenTemplateEx((int)type, series, -999, false, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }


        
        /// <summary>
        /// Requirement: To use this the printing services must be installed
        /// Opens the standard SAP printing console for pick lists with the given filters
        /// </summary>
        /// <param name="onlyOpen">Documents must be released</param>
        /// <param name="onlyNotPrinted">Documents must only not been printed before</param>
        /// <param name="fromDate">Only documents from this document date</param>
        /// <param name="toDate">Only documents to this document date</param>
        /// <param name="fromNumber">Only documents from this document number</param>
        /// <param name="toNumber">Only documents to this document number</param>
        /// <param name="numberOfCopies">Number of copies</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenPickListEx(bool onlyOpen, bool onlyNotPrinted, DateTime fromDate, DateTime toDate, 
                                        string fromNumber, string toNumber, string numberOfCopies)
        {
            // From raw version 881305 the pick-list console index is 27, and before that it is 26.
            // Production shifts the same way below, so the two must change together.
            if (SboVersion.Raw >= 881305)
            {
                OpenTemplateEx(27, -999, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
                return;
            }
            OpenTemplateEx(26, -999, -999, onlyOpen, onlyNotPrinted, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }

        
        /// <summary>
        /// Requirement: To use this the printing services must be installed
        /// Opens the standard SAP printing console for production documnts with the given filters
        /// </summary>
        /// <param name="series">Document series</param>
        /// <param name="onlyReleased">Documents must be released</param>
        /// <param name="fromDate">Only documents from this document date</param>
        /// <param name="toDate">Only documents to this document date</param>
        /// <param name="fromNumber">Only documents from this document number</param>
        /// <param name="toNumber">Only documents to this document number</param>
        /// <param name="numberOfCopies">Number of copies</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenProductionEx(int series, bool onlyReleased, DateTime fromDate, DateTime toDate, 
                                        string fromNumber, string toNumber, string numberOfCopies)
        {
            // From 881305 production moves from index 25 to 26, and both indexes select the
            // production series path in OpenTemplateEx.
            if (SboVersion.Raw >= 881305)
            {
                OpenTemplateEx(26, -999, series, onlyReleased, false, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
                return;
            }
            OpenTemplateEx(25, -999, series, onlyReleased, false, fromDate, toDate, fromNumber, toNumber, numberOfCopies, false);
        }
        #endregion
    }
}
