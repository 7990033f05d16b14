using System.Linq;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI.Metadata;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using Xunit;

namespace SBO.Tests
{
    [Collection("host")]
    public class DataAccessTests
    {
        /// <summary>
        /// xUnit passes in the fixture of the "host" collection, so the framework is running before
        /// any test here.
        /// </summary>
        public DataAccessTests(StartedHost host)
        {
        }

        [Fact]
        public void MappedClassIsWrittenThroughItsUserTableAndReadBackThroughTheDataLayer()
        {
            // The same record is then read through both the static and the instance object
            // generator, and also through a raw command, so the write is checked along three read
            // paths.
            DataLayer.GetInstance().UserTable.AddRecord(new PartnerInformation("P1", "Partner one", "one@example.com"));

            Assert.Contains(DataLayer.ObjectGenerator<PartnerInformation>.GetRecords(), p => p.Code == "P1" && p.Email == "one@example.com");
            Assert.Equal("Partner one", DataLayer.GetInstance().ObjectGenerator<PartnerInformation>().GetRecordByKey("Code", "P1").Name);

            var command = new DataLayerCommand("SELECT U_BOY_EMAIL FROM [@BOY_SBO_PARTNER] WHERE Code = @code");
            command.AddParameter("@code", "P1");
            // GetValueAsString returns the single column of the first row; GetRecord below gives a
            // disposable reader over that row instead.
            Assert.Equal("one@example.com", DataLayer.GetValueAsString(command));
            using (var record = DataLayer.GetRecord(command))
            {
                Assert.True(record.HasRow);
                Assert.Equal("one@example.com", record.GetValueAsString("U_BOY_EMAIL"));
            }
            // The same query with the parameter written into its text.
            Assert.Equal("SELECT U_BOY_EMAIL FROM [@BOY_SBO_PARTNER] WHERE Code = N'P1'", command.CommandTextWithPreparedParameters);

            // Removing P1 keeps the shared table free of it for the other tests in the collection.
            DataLayer.GetInstance().UserTable.RemoveRecord(new PartnerInformation("P1", "Partner one", "one@example.com"));
            Assert.DoesNotContain(DataLayer.ObjectGenerator<PartnerInformation>.GetRecords(), p => p.Code == "P1");
        }

        [Fact]
        public void RowsOfAResultReadTwiceGiveTheSameRowsBothTimes()
        {
            DataLayer.GetInstance().UserTable.AddRecord(new PartnerInformation("R1", "Reader one", "r1@example.com"));
            DataLayer.GetInstance().UserTable.AddRecord(new PartnerInformation("R2", "Reader two", "r2@example.com"));

            // Rows is enumerated twice, first by Count() and then by Select. The second pass
            // returning R1 and R2 shows that the rows stay readable after the first enumeration.
            using (var records = DataLayer.GetRecords(new DataLayerCommand("SELECT Code FROM [@BOY_SBO_PARTNER] WHERE Code IN ('R1', 'R2') ORDER BY Code")))
            {
                Assert.Equal(2, records.Rows.Count());
                Assert.Equal(new[] { "R1", "R2" }, records.Rows.Select(row => row.GetValueAsString("Code")).ToArray());
            }

            DataLayer.GetInstance().UserTable.RemoveRecord(new PartnerInformation("R1", "Reader one", "r1@example.com"));
            DataLayer.GetInstance().UserTable.RemoveRecord(new PartnerInformation("R2", "Reader two", "r2@example.com"));
        }

        [Fact]
        public void RowWithoutCodeOrNameIsAddedUnderAGeneratedCode()
        {
            // With an empty code and name, AddRecord returns the code it made up, and the name is
            // set to that same code.
            var code = DataLayer.GetInstance().UserTable.AddRecord(new PartnerInformation(string.Empty, string.Empty, "two@example.com"));

            var row = DataLayer.GetInstance().ObjectGenerator<PartnerInformation>().GetRecordByKey("Code", code);
            Assert.False(string.IsNullOrEmpty(code));
            Assert.Equal(code, row.Name);
            Assert.Equal("two@example.com", row.Email);
        }

        [Fact]
        public void MetadataCreatesTablesFieldsAndKeysOnceAndRejectsTooLongDescriptions()
        {
            // Each metadata call sets the shared ref flag to true when it creates something, so
            // after these three calls it reports that at least one was new.
            var changed = false;
            UserDefinedTables.Add("BOY_TST_MD", "Test table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changed);
            UserDefinedFields.AddAlphaRegular("@BOY_TST_MD", "BOY_COLOR", "Color", 10, ref changed);
            UserDefinedKeys.Add("BOY_COLOR_KEY", "@BOY_TST_MD", "BOY_COLOR", true, ref changed);

            Assert.True(changed);
            Assert.True(UserDefinedTables.ExistTable("BOY_TST_MD"));
            Assert.True(UserDefinedFields.ExistField("@BOY_TST_MD", "BOY_COLOR"));
            Assert.True(UserDefinedKeys.ExistKey("@BOY_TST_MD", "BOY_COLOR_KEY"));

            // A key removed by name is gone, and adding it again creates it again.
            UserDefinedKeys.Remove("@BOY_TST_MD", "BOY_COLOR_KEY", ref changed);
            Assert.False(UserDefinedKeys.ExistKey("@BOY_TST_MD", "BOY_COLOR_KEY"));
            UserDefinedKeys.Add("BOY_COLOR_KEY", "@BOY_TST_MD", "BOY_COLOR", true, ref changed);
            Assert.True(UserDefinedKeys.ExistKey("@BOY_TST_MD", "BOY_COLOR_KEY"));

            // After a reset, adding a field that already exists leaves the flag false, which shows
            // that an existing field is not created again.
            changed = false;
            UserDefinedFields.AddAlphaRegular("@BOY_TST_MD", "BOY_COLOR", "Color", 10, ref changed);
            Assert.False(changed);

            // A 31-character description is already too long here, while the 5-character "Color"
            // was accepted above.
            Assert.Throws<UdfDecriptionToLongException>(() =>
                UserDefinedFields.AddAlphaRegular("@BOY_TST_MD", "BOY_OTHER", "A description of thirty-one chr", 10, ref changed));
        }

        [Fact]
        public void AnAddressOverTwoLinesIsSplitAtTheLineBreak()
        {
            // The street and the "1000 Town" part are joined by a CRLF, and the second line is
            // parsed into zip code 1000 and city Town.
            var address = new AddressFunctions("$1$T$N$3$2", "Main 5\r\n1000 Town", null, "DK");

            Assert.Equal("1000", address.ZipCode);
            Assert.Equal("Town", address.City);
        }

        [Fact]
        public void AnAddressShowsTheNameOfItsOwnState()
        {
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OADF (Code, Format) VALUES ('BOYST', '$5 $5[D]')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRY (Code, Name, AddrFormat) VALUES ('XS', 'Stateland', 'BOYST')");
            // Two states of the test country XS are stored, so the state's name has to be looked
            // up by the address's own state code.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCST (Code, Name, Country) VALUES ('NY', 'New York', 'XS'), ('CA', 'California', 'XS')");
            var bp = (SAPbobsCOM.BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            bp.CardCode = "CST1";
            bp.CardName = "State test";
            bp.Country = "XS";
            // The partner's billing state is CA, but the address passed in names NY. The expected
            // "NY New York" shows that the name comes from the address and not from the partner.
            bp.BillToState = "CA";
            Assert.Equal(0, bp.Add());

            Assert.Equal("NY New York", AddressFunctions.GetAddressAsString(bp, new B1Address("Main", "5", "Town", "1000", "", "NY", "XS", "")));
        }

        /// <summary>
        /// The attribute maps Price to the item UDF U_BOY_TSTPRC, which the generator reads when it
        /// builds an item object.
        /// </summary>
        public class PricedItem : SBO.DI.BusinessObjectGenerators.Common.IB1BusinessObject
        {
            [SBO.DI.BusinessObjectGenerators.Item.Attributes.B1ItemProperty(SBO.DI.BusinessObjectGenerators.Item.PropertyTypes.B1ItemPropertyType.UserDefinedField, false, "U_BOY_TSTPRC")]
            public decimal Price { get; set; }
        }

        [Fact]
        public void ADecimalPropertyIsWrittenToItsCurrencyUdfByTheItemGenerator()
        {
            var changed = false;
            // The currency field has to exist on OITM before the generator can fill it.
            UserDefinedFields.AddPrice("OITM", "BOY_TSTPRC", "Test price", ref changed);

            var item = new SBO.DI.BusinessObjectGenerators.Item.B1ItemGenerator().GetBusinessObject(new PricedItem { Price = 12.5m });

            // The UDF value is compared as a double: 12.5m becomes 12.5.
            Assert.Equal(12.5, System.Convert.ToDouble(item.UserFields.Fields.Item("U_BOY_TSTPRC").Value));
        }

        [Fact]
        public void ACopiedLineIsTaxLiableByItsTaxStatusNotItsWithholdingTaxFlag()
        {
            // TaxStatus is "Y" and WtLiable is "N", so a TaxLiable of tYES can only have come from
            // the tax status.
            var line = new SBO.Businesslogic.DocumentsHandler.Model.DocumentLine { ItemCode = "TL1", Quantity = 1, TaxStatus = "Y", WtLiable = "N" };
            var document = new SBO.Businesslogic.DocumentsHandler.Model.Document { ObjectType = "17", DocTime = 1200 };
            document.Lines.Add(line);

            SBO.Businesslogic.DocumentsHandler.Control.DocumentsController.CreateSboDocument(document);

            var order = (SAPbobsCOM.Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders);
            // MAX(DocEntry) in ORDR picks the order that was created last, which is the one
            // CreateSboDocument just added.
            Assert.True(order.GetByKey(System.Convert.ToInt32(SAPbobsCOM.StandInDatabase.Query("SELECT MAX(DocEntry) FROM ORDR").Rows[0][0])));
            Assert.Equal(SAPbobsCOM.BoYesNoEnum.tYES, order.Lines.TaxLiable);
        }

        [Fact]
        public void AfterMoveLastTheXmlRecordsetReadsTheLastRow()
        {
            // The UNION gives two rows in order, "first" then "last", so MoveLast must land on the
            // second.
            var rs = SBO.DI.B1XmlRecordset.DoQuery("SELECT 'first' AS V UNION ALL SELECT 'last' AS V");

            rs.MoveLast();

            Assert.Equal("last", rs.GetValueAsString("V"));
        }

        [Fact]
        public void MenuItemsUnderBusinessPartnersAndWindowLandUnderTheirOwnMenus()
        {
            // The generator gets its own AddonData with the same values as the fixture's.
            var generator = new SBO.UI.XmlMenuItemGenerator(new SBO.QuariFen.AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm"));
            generator.MainMenuSections.BusinessPartners.AddMenuItem("BOY_TST_BP", "Partner item");
            generator.TopmenuSections.Window.AddMenuItem("BOY_TST_WIN", "Window item");

            generator.Apply();

            var menus = SAPbouiCOM.Application.Current.Menus;
            // Items added to the BusinessPartners section are expected under menu 43535, and
            // Window section items under menu 1024.
            Assert.Contains(menus.Item("43535").SubMenus.Cast<SAPbouiCOM.MenuItem>(), m => m.UID == "BOY_TST_BP");
            Assert.Contains(menus.Item("1024").SubMenus.Cast<SAPbouiCOM.MenuItem>(), m => m.UID == "BOY_TST_WIN");
        }

        [Fact]
        public void TsqlConvertedWithoutCasingCorrectionKeepsItsNamesUnquoted()
        {
            const string sql = "SELECT CardCode FROM OCRD";

            // With casing correction off, the framework's converter must return exactly what the
            // library returns for the same query.
            Assert.Equal(Elderix.TSQLToHANA.Converter.ConvertToHANA(sql, false), TsqlToHanaConverter.ConvertTsqlToHana(sql, false));
        }
    }
}
