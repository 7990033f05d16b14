/*
 * Registers the add-on's user-defined tables through the DI metadata helper when the module sets
 * up its tables. The single override first lets the base adapter do its own setup and then adds
 * every table in a fixed list. Each registration passes a table name, a description, a SAPbobsCOM
 * table type and the shared metadataChanges flag by reference, so the helper can change the
 * caller's flag.
 */
using SBO.QuariFen;

namespace B1Print
{
    public partial class Module : ModuleAdapter
    {
        /// <summary>
        /// Overrides the adapter's table setup step. Because metadataChanges is passed by ref, the
        /// caller sees whatever value the base call and the helper calls below leave in it.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {

            // Runs the base adapter's setup before any add-on table is added, so its work and any
            // change it makes to metadataChanges come first.
            base.SetupTables(ref metadataChanges);

            // A bott_NoObject table is a plain table with no header or line structure, as are the
            // category, type, selection, mail configuration and log tables further down.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_BASECONFIG", "B1Print: BaseConfig", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            // A bott_Document header table, registered next to its bott_DocumentLines table on the
            // following line.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_CONFIG", "B1Print: Report Config", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_CONFIGL", "B1Print: Report Config Lines", SAPbobsCOM.BoUTBTableType.bott_DocumentLines, ref metadataChanges, true);
            // Report definitions pair a bott_MasterData table with the bott_MasterDataLines table
            // on the next line.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_DEF", "B1Print: Report Def.", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_DEF_L", "B1Print: Report Def. Param", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_CATEGORY", "B1Print: Category", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_REP_TYPE", "B1Print: Type", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            // The action master-data table is followed by ten bott_MasterDataLines tables,
            // numbered 01 to 10, registered one after another.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION", "B1Print: ReportActions", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L01", "B1Print: ReportActions Line 01", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L02", "B1Print: ReportActions Line 02", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L03", "B1Print: ReportActions Line 03", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L04", "B1Print: ReportActions Line 04", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L05", "B1Print: ReportActions Line 05", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L06", "B1Print: ReportActions Line 06", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L07", "B1Print: ReportActions Line 07", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L08", "B1Print: ReportActions Line 08", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L09", "B1Print: ReportActions Line 09", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ACTION_L10", "B1Print: ReportActions Line 10", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges, true);

            // The two business-partner selection tables are both plain bott_NoObject tables.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_BP_SELORDER", "B1Print: BP Selection Order", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_BP_SEL", "B1Print: BP Selection", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            // Mail sending settings are split across the SMTP, Exchange, personal Exchange and
            // email category tables, all registered as bott_NoObject.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_SMTP_CONF", "B1Print: SMTP Configuration", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_EXCH_CONF", "B1Print: Exchange Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("@BOY_85_EXC_CRED", "B1Print: Personal Exchange", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_EMAIL_CAT", "B1Print: Email Category", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            // Delivery and error logs get short descriptions without the B1Print prefix that most
            // other tables use.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_DEL_LOG", "Delivery Log", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_ERR_LOG", "Error Log", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            SBO.DI.Metadata.UserDefinedTables.Add("BOY_ACCOUNT_BANK", "Account Balance Invoice table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

            // Registered as bott_MasterData with no lines table listed for it here.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_CUSTOMPRINT", "B1Print: Custom Doc Print", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges, true);

            // A bott_Document table with no bott_DocumentLines table listed for it here.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_SCHEDULES", "B1Print: Schedules", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges, true);

            // The final table in the list, also a plain bott_NoObject table.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_85_DYN_SYN", "B1Print: Dynamic syntax", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);

        }
    }
}
