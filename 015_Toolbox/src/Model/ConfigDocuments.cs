/*
 * Holds the document settings stored in the shared @BOY_TOOLBOX_CONFIG row and turns three of its
 * string columns into form type lists. Each list getter splits its semicolon-separated column when
 * it has text; otherwise it builds a built-in default list, fresh on every call. The IsPartOf… and
 * FormUsesLineSearch checks call those getters each time. They therefore reflect the current
 * property value rather than a cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigDocuments : IB1Object
    {
        [B1Field("U_BOY_OPEN")]
        public bool UseUpdateOpenItems { get; internal set; }

        [B1Field("U_BOY_ENT")]
        public bool UseEnterGoToLastLine { get; internal set; }

        [B1Field("U_BOY_LINE")]
        public bool UseLineSearch { get; internal set; }

        [B1Field("U_BOY_DOFL")]
        public bool UseFlags { get; internal set; }

        [B1Field("U_BOY_JR")]
        public bool UseJournalRemarksSystem { get; internal set; }

        [B1Field("U_BOY_SIND")]
        public bool UseStartInName { get; internal set; }

        [B1Field("U_BOY_GTNP")]
        public bool UseGoToNewPurchase { get; internal set; }

        [B1Field("U_BOY_GTNS")]
        public bool UseGoToNewSales { get; internal set; }

        /// <summary>
        /// The three form type strings hold semicolon-separated values. An empty or null string
        /// means the built-in defaults apply, not an empty list.
        /// </summary>
        [B1Field("U_BOY_JRS")]
        public string JournalRemarkTemplate { get; internal set; }

        [B1Field("U_BOY_GTNSS")]
        public string GoToNewSalesFormTypes { get; internal set; }

        [B1Field("U_BOY_GTNPS")]
        public string GoToNewPurchaseFormTypes { get; internal set; }

        [B1Field("U_BOY_UOCR")]
        public bool UseOpenCloseRemarks { get; internal set; }

        [B1Field("U_BOY_LINESEARCHFT")]
        public string LinesearchFormTypes { get; internal set; }

        /// <summary>
        /// Example: "181;;143;" splits to ["181", "143"] because empty entries are dropped. Entries
        /// are not trimmed, so "181; 143" yields " 143" with a leading space.
        /// </summary>
        public List<string> GetGoToNewPurchaseFormTypesAsList()
        {
            if (!string.IsNullOrEmpty(GoToNewPurchaseFormTypes))
            {
                return GoToNewPurchaseFormTypes.Split(new char[] { ';'}, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            // The default purchase list has eight form types, plus a ninth when
            // SboVersion.IsPurchaseQuotationSupported() returns true.
            var formTypes = new List<string>();
            formTypes.Add("181");
            formTypes.Add("65301");
            formTypes.Add("65309");
            formTypes.Add("143");
            formTypes.Add("182");
            formTypes.Add("141");
            formTypes.Add("142");
            formTypes.Add("60092");
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                formTypes.Add("540000988");
            }
            return formTypes;
        }

        public List<string> GetGoToNewSalesFormTypesAsList()
        {
            if (!string.IsNullOrEmpty(GoToNewSalesFormTypes))
            {
                return GoToNewSalesFormTypes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            // The default sales list has ten entries and, unlike the purchase list, no
            // version-dependent addition.
            return new List<string>() { "179", "140", "65300", "65308", "133", "60090", "139", "149", "60091", "180" };
        }

        /// <summary>
        /// When the column is empty, the default list contains every sales and purchase default
        /// above, including the version-dependent entry. It then adds eleven further form types,
        /// giving 29 or 30 entries.
        /// </summary>
        public List<string> GetLineSearchFormTypesAsList()
        {
            if (!string.IsNullOrEmpty(LinesearchFormTypes))
            {
                return LinesearchFormTypes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            var formTypes = new List<string>();
            formTypes.Add("149");
            formTypes.Add("139");
            formTypes.Add("140");
            formTypes.Add("180");
            formTypes.Add("133");
            formTypes.Add("60090");
            formTypes.Add("179");
            formTypes.Add("60091");
            formTypes.Add("65300");
            formTypes.Add("65308");
            formTypes.Add("181");
            formTypes.Add("65301");
            formTypes.Add("65309");
            formTypes.Add("143");
            formTypes.Add("182");
            formTypes.Add("141");
            formTypes.Add("142");
            formTypes.Add("60092");
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                formTypes.Add("540000988");
            }
            formTypes.Add("85");
            formTypes.Add("720");
            formTypes.Add("721");
            formTypes.Add("940");
            formTypes.Add("1250000940");
            formTypes.Add("1474000001");
            formTypes.Add("1474000006");
            formTypes.Add("81");
            formTypes.Add("668");
            formTypes.Add("672");
            formTypes.Add("65211");
            return formTypes;
        }

        /// <summary>
        /// Uses List.Contains, so the form type must equal an entry exactly, case and whitespace
        /// included; a null formType returns false.
        /// </summary>
        public bool IsPartOfGotoSalesConfiguration(string formType)
        {
            return GetGoToNewSalesFormTypesAsList().Contains(formType);
        }

        public bool IsPartOfGotoPurchaseConfiguration(string formType)
        {
            return GetGoToNewPurchaseFormTypesAsList().Contains(formType);
        }

        public bool FormUsesLineSearch(string formType)
        {
            return GetLineSearchFormTypesAsList().Contains(formType);
        }

        /// <summary>
        /// Arguments are positional, with eight bools up front. linesearchFormtypes comes last,
        /// after useOpenCloseRemarks, so the three form type strings are not adjacent.
        /// </summary>
        public ConfigDocuments(bool useUpdateOpenItems, bool useEnterGoToLastLine, bool useLineSearch, bool useFlags, bool useJournalRemarksSystem, bool useStartInName, bool useGoToNewPurchase, bool useGoToNewSales, 
            string journalRemarkTemplate, string goToNewSalesFormTypes, string goToNewPurchaseFormTypes, bool useOpenCloseRemarks, string linesearchFormtypes)
        {
            UseUpdateOpenItems = useUpdateOpenItems;
            JournalRemarkTemplate = journalRemarkTemplate;
            GoToNewSalesFormTypes = goToNewSalesFormTypes;
            GoToNewPurchaseFormTypes = goToNewPurchaseFormTypes;
            UseOpenCloseRemarks = useOpenCloseRemarks;

            UseEnterGoToLastLine = useEnterGoToLastLine;
            UseLineSearch = useLineSearch;
            UseFlags = useFlags;
            UseJournalRemarksSystem = useJournalRemarksSystem;
            UseStartInName = useStartInName;
            UseGoToNewPurchase = useGoToNewPurchase;
            UseGoToNewSales = useGoToNewSales;
            LinesearchFormTypes = linesearchFormtypes;
        }

        /// <summary>
        /// With this constructor all three form type strings are null, so each list getter falls
        /// back to its defaults.
        /// </summary>
        public ConfigDocuments()
        {
        }
    }
}
