/*
 * Each test works on a freshly reset application and database with a newly connected company. The
 * constructor hands application and company to CalsaZo by ref, the same way CALRALOR_Holiday later
 * receives them. The tests cover four areas: creating user tables, fields and keys; reading
 * document numbers per document type; reading a permission level; and counting working days back.
 */
using System.Collections.Generic;
using SAPbobsCOM;
using Xunit;

namespace CalsaZo.Tests
{
    /// <summary>
    /// The plug-in helper against the stand-in host: metadata creation and document look-ups in
    /// the forms the 010 plug-in calls them.
    /// </summary>
    [Collection("StandInHost")]
    public class CalsaZoTests
    {
        /// <summary>
        /// This field cannot be readonly because the holiday test passes it by ref to
        /// CALRALOR_Holiday.
        /// </summary>
        private CalsaZo _calsaZo;
        private readonly Company _company;

        public CalsaZoTests()
        {
            SAPbouiCOM.Application application = SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            Company company = new CompanyClass();
            company.Connect();
            _company = company;
            _calsaZo = new CalsaZo(ref application, ref company);
        }

        [Fact]
        public void Creates_a_user_table_with_fields_and_a_key_once()
        {
            // The table name is given without @, and the field and key calls name the table with
            // @.
            Assert.True(_calsaZo.AddTableToDB("LBSITEST", "Test table", BoUTBTableType.bott_NoObject));
            Assert.True(_calsaZo.AddFieldToTable("@LBSITEST", "ItemCode", "Item", BoFieldTypes.db_Alpha, 20));
            Assert.True(_calsaZo.AddFieldToTable("@LBSITEST", "Qty", "Quantity", BoFieldTypes.db_Float, 20, BoFldSubTypes.st_Quantity));
            var columns = new List<string> { "U_ItemCode" };
            Assert.True(_calsaZo.AddUserKey("LBSITESTK", "@LBSITEST", true, ref columns));

            // Adding the same table a second time still returns true, and OUTB keeps a single row
            // for it.
            Assert.True(_calsaZo.AddTableToDB("LBSITEST", "Test table", BoUTBTableType.bott_NoObject));
            Assert.Equal(1, System.Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM OUTB WHERE TableName = 'LBSITEST'").Rows[0][0]));
            // CheckUdfExists gives a non-negative value for an existing field and -1 for a missing
            // one.
            Assert.True(_calsaZo.CheckUdfExists("@LBSITEST", "Qty") >= 0);
            Assert.Equal(-1, _calsaZo.CheckUdfExists("@LBSITEST", "Missing"));
            Assert.Equal(1, System.Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM UKD1 WHERE TableName = '@LBSITEST'").Rows[0][0]));
        }

        [Fact]
        public void Document_numbers_are_read_from_the_table_of_the_document_type()
        {
            StandInDatabase.Query("CREATE TABLE OPOR (DocEntry INTEGER, DocNum INTEGER)");
            StandInDatabase.Query("INSERT INTO OPOR VALUES (5, 1005)");
            StandInDatabase.Query("CREATE TABLE OWTQ (DocEntry INTEGER, DocNum INTEGER)");
            StandInDatabase.Query("INSERT INTO OWTQ VALUES (5, 2005)");

            // Both calls use DocEntry 5 and get different numbers, which shows each document type
            // is read from its own table. A DocEntry with no row gives an empty string.
            Assert.Equal("1005", _calsaZo.GetDocNumber("5", CalsaZo.DocumentTypes.iPurchaseOrder));
            Assert.Equal("2005", _calsaZo.GetDocNumber("5", CalsaZo.DocumentTypes.StockTransferRequest));
            Assert.Equal("", _calsaZo.GetDocNumber("6", CalsaZo.DocumentTypes.PurchaseOrder));
        }

        [Fact]
        public void Permission_level_is_read_for_the_permission_number()
        {
            var bridge = (SBObob)_company.GetBusinessObject(BoObjectTypes.BoBridge);
            // Granting level 2 on permission "91" must read back as RO_ReadOnly when asked for
            // PriceLists.
            bridge.SetSystemPermission(_company.UserName, "91", 2);

            Assert.Equal(CalsaZo.CALRALOR_PermissionType.RO_ReadOnly, _calsaZo.GetPermissionLevel(_company.UserName, CalsaZo.CALRALOR_PermissionID.PriceLists));
        }

        [Fact]
        public void Start_date_counts_working_days_back_past_the_weekend_and_holidays()
        {
            StandInDatabase.Query("CREATE TABLE OHLD (HldCode TEXT, WndFrm INTEGER, WndTo INTEGER, ignrWnd TEXT)");
            // The company is pointed at holiday set H1, with weekend bounds 7 to 1, and HLD1 marks
            // the 13th as a holiday.
            StandInDatabase.Query("INSERT INTO OHLD VALUES ('H1', 7, 1, 'N')");
            StandInDatabase.Query("CREATE TABLE HLD1 (HldCode TEXT, StrDate TEXTDATE, EndDate TEXTDATE)");
            StandInDatabase.Query("INSERT INTO HLD1 VALUES ('H1', '2025-01-13', '2025-01-13')");
            StandInDatabase.Query("UPDATE OADM SET HldCode = 'H1'");
            SAPbouiCOM.Application application = SAPbouiCOM.Application.Current;
            Company company = _company;

            var calendar = new CALRALOR_Holiday(ref _calsaZo, ref company, ref application);

            // Three working days before Wednesday 15 January 2025: Tuesday, then (Monday is a
            // holiday, Saturday and Sunday are the weekend) Friday and Thursday.
            Assert.Equal(new System.DateTime(2025, 1, 9), calendar.GetStartDate(new System.DateTime(2025, 1, 15), 3));
            // With zero working days, GetStartDate returns the given date unchanged.
            Assert.Equal(new System.DateTime(2025, 1, 15), calendar.GetStartDate(new System.DateTime(2025, 1, 15), 0));
        }
    }
}
