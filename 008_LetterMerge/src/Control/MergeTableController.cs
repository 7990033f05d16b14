/*
 * Seeds the @BOY_20_BFMT user table with a default set of 73 rows, but only when the table is
 * found empty. Each row pairs a placeholder in <<...>> form, stored in U_BOY_DOCV, with a name in
 * U_BOY_BPVA and a two-letter code in U_BOY_TMET, and is inserted through
 * B1UserTable.AddWithAutoCode(true). The rows fall into a block without prefix, ADBT, ADST and
 * CPRS blocks, and a final FreeText row. Callers use the static AddDefaultEntries on the type
 * itself, and it leaves a table that already has rows untouched.
 */
using System;
using SBO.DI;

namespace LetterMerge.Control
{
    /// <summary>
    /// The class is abstract and has only a protected, empty constructor, so it is never created
    /// directly; its one method is static.
    /// </summary>
    public abstract class MergeTableController
    {
        protected MergeTableController()
        {
        }

        /// <summary>
        /// Add default merge entries
        /// </summary>
        public static void AddDefaultEntries()
        {
            // Seeding runs only when the count is zero. string.Format builds SELECT COUNT(*) FROM
            // [@BOY_20_BFMT], and the brackets let SQL Server read the name starting with @ as a
            // table rather than a variable. A table holding even one row gets none of the
            // defaults, so calling this at every start adds the set only once.
            if (
                SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(
                    string.Format("SELECT COUNT(*) FROM [{0}]", "@BOY_20_BFMT")) == 0)
            {
                // One B1UserTable instance is reused for all 73 inserts. It is bound to the same
                // table name the count query checked, and the two strings must stay equal for the
                // guard and the inserts to refer to the same table.
                B1UserTable boyTable = new B1UserTable("@BOY_20_BFMT");

                // BPs
                boyTable["U_BOY_DOCV"].ValueAsString = "<<CardCode>>";
                // Every row sets the same three columns in the same order: the placeholder, the
                // name it is paired with, and the code. Here <<CardCode>> is paired with CardCode
                // and AL.
                boyTable["U_BOY_BPVA"].ValueAsString = "CardCode";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                // All three columns are assigned again before each AddWithAutoCode call, so no row
                // depends on what the table object keeps from the row before it. A new entry must
                // likewise set all three before its own call.
                boyTable.AddWithAutoCode(true);

                // The placeholder need not equal the paired name: <<LicTradNum>> maps to
                // FederalTaxID. Unlike CardCode, this row uses NE. The ADST block further down
                // does the reverse, mapping <<ADST FederalTaxID>> to ADST_LicTradNum.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<LicTradNum>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "FederalTaxID";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // CardName and CardFName map to the same text that appears inside the brackets,
                // which is the usual case in this table, and they keep the AL code.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<CardName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CardName";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CardFName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CardFName";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                // Code and name come as separate rows, such as GroupCode beside GroupName and
                // CardTypeCode beside CardType. ShipType, SalesEmployee, Indicator and Project are
                // paired the same way further down.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<GroupCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "GroupCode";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<GroupName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "GroupName";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CardTypeCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CardTypeCode";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CardType>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CardType";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                // Currency is the last AL row of the first run. Every row from Phone1 through
                // PaymentTerms after it carries NE.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<Currency>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Currency";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<Phone1>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Phone1";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<Phone2>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Phone2";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // Phone1, Phone2, Cellular, Fax, E_Mail and IntrntSite each map one-to-one by
                // name. The underscore in E_Mail is kept unchanged on both sides.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<Cellular>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Cellular";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<Fax>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Fax";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<E_Mail>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "E_Mail";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<IntrntSite>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "IntrntSite";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // For ShipType the name row comes before the code row, the opposite order to
                // GroupCode and GroupName. Each row is inserted on its own, so this order only
                // changes the insertion sequence.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<ShipType>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ShipType";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ShipTypeCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ShipTypeCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<SalesEmployee>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "SalesEmployee";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // SalesEmployee, IndicatorCode and Indicator, and ProjectCode and Project,
                // continue the code/name pairing. All of them stay in the NE run.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<SalesEmployeeCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "SalesEmployeeCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<IndicatorCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "IndicatorCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<Indicator>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Indicator";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ProjectCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ProjectCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<Project>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Project";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // AddID, VatIdUnCmp and PaymentTerms are single rows with no code/name partner.
                // PaymentTerms closes the NE run that began at Phone1.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<AddID>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "AddID";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<VatIdUnCmp>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "VatIdUnCmp";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<PaymentTerms>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "PaymentTerms";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // Balance, DNotesBal, OrdersBal and OprCount switch back to AL. That makes twelve
                // AL rows in total: eight from CardCode to Currency, leaving out LicTradNum, plus
                // these four. The other 61 rows use NE.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<Balance>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "Balance";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<DNotesBal>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "DNotesBal";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<OrdersBal>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "OrdersBal";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<OprCount>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "OprCount";
                boyTable["U_BOY_TMET"].ValueAsString = "AL";
                boyTable.AddWithAutoCode(true);

                // The ADBT block has twelve rows, from Address to Building. Its placeholders use a
                // space after the prefix, while the paired names use an underscore. For example,
                // <<ADBT Address>> becomes ADBT_Address, so the two columns differ in that one
                // character on every row of the block.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Address>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Address";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Address2>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Address2";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Address3>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Address3";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Street>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Street";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Block>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Block";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT City>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_City";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT ZipCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_ZipCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // County, State and Country sit between ZipCode and StreetNo. The ADST block below
                // repeats the same order.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT County>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_County";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT State>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_State";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Country>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Country";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT StreetNo>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_StreetNo";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Building>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADBT_Building";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // The ADST block follows ADBT with the same space-to-underscore rule. It has
                // thirteen rows because it adds a FederalTaxID entry that ADBT does not have.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Address>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Address";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Address2>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Address2";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Address3>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Address3";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Street>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Street";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Block>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Block";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST City>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_City";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST ZipCode>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_ZipCode";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST County>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_County";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST State>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_State";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Country>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Country";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // Here the placeholder and the name differ by more than the separator: <<ADST
                // FederalTaxID>> maps to ADST_LicTradNum. This is the inverse of the row without
                // prefix, where <<LicTradNum>> maps to FederalTaxID.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST FederalTaxID>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_LicTradNum";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST StreetNo>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_StreetNo";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<ADST Building>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "ADST_Building";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // CPRS is the largest block, with seventeen rows from Name to LastName. It again
                // uses a space in the placeholder and an underscore in the name.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Name>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Name";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Title>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Title";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Position>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Position";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Address>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Address";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // The two telephone rows change the word as well as the separator: <<CPRS Tel1>>
                // maps to CPRS_Phone1, and <<CPRS Tel2>> maps to CPRS_Phone2. Every other CPRS row
                // keeps the same word on both sides.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Tel1>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Phone1";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Tel2>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Phone2";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Cellular>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Cellular";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Fax>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Fax";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS E_Mail>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_E_Mail";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Pager>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Pager";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Notes1>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Notes1";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Notes2>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Notes2";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Password>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Password";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Profession>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_Profession";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // FirstName, MiddleName and LastName are separate rows, alongside the single CPRS
                // Name row at the start of the block.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS FirstName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_FirstName";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS MiddleName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_MiddleName";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                boyTable["U_BOY_DOCV"].ValueAsString = "<<CPRS LastName>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "CPRS_LastName";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // FreeText is the 73rd and last row. Like the first block, it has no prefix, and
                // it carries NE.
                boyTable["U_BOY_DOCV"].ValueAsString = "<<FreeText>>";
                boyTable["U_BOY_BPVA"].ValueAsString = "FreeText";
                boyTable["U_BOY_TMET"].ValueAsString = "NE";
                boyTable.AddWithAutoCode(true);

                // Free the memory
                GC.Collect();
            }
            // This collection runs on every call, including when the table already had rows and
            // nothing was inserted. The collection inside the branch runs only after seeding.
            GC.Collect();
        }
    }
}
