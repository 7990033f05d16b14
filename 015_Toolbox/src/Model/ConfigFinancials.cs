/*
 * Holds the four financial settings stored in the shared @BOY_TOOLBOX_CONFIG row, embedded by
 * Config as a sub-object. Three are switches, and JournalSeries keeps a series as text.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using SBO.Enviroment;
using SBO;


namespace Toolbox.Model
{
    [B1Table("@BOY_TOOLBOX_CONFIG")]
    public class ConfigFinancials : IB1Object
    {
        [B1Field("U_BOY_ENTJ")]
        public bool UseEnterGotoLastLine { get; internal set; }

        [B1Field("U_BOY_DJES")]
        public bool UseDefaultJournalEntrySeries { get; internal set; }

        /// <summary>
        /// Stored separately from UseDefaultJournalEntrySeries; each is set on its own.
        /// </summary>
        [B1Field("U_BOY_JES")]
        public string JournalSeries { get; internal set; }

        [B1Field("U_BOY_COAP")]
        public bool UseChartOfAccountPrint { get; internal set; }

        public ConfigFinancials(bool useEnterGotoLastLine, bool useDefaultJournalEntrySeries, string journalSeries, bool useChartOfAccountPrint)
        {
            UseEnterGotoLastLine = useEnterGotoLastLine;
            UseDefaultJournalEntrySeries = useDefaultJournalEntrySeries;
            JournalSeries = journalSeries;
            UseChartOfAccountPrint = useChartOfAccountPrint;
        }

        /// <summary>
        /// Leaves all three switches false and JournalSeries null.
        /// </summary>
        public ConfigFinancials()
        {
        }
    }
}
