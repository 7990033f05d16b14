/*
 * Maps an object type code to the name of the column that identifies a record of that type. Sales
 * and purchase documents, as decided by ObjectType.IsSalesOrPurchaseDocument, map to DocNum. Other
 * codes are looked up in a fixed switch, and an unmatched code gives an empty string.
 */
namespace ItemPlacementTool.Control
{
    public class FieldController
    {
        public string GetFieldToShow(string objectType)
        {
            var field = string.Empty;

            // Checked before the switch, so any code this helper accepts yields DocNum even if it
            // also appears as a case below.
            if (SBO.ID.ObjectType.IsSalesOrPurchaseDocument(objectType))
            {
                field = "DocNum";
            }
            else
            {
                // Matching is exact and ordinal on the string: "2" gives "CardCode", while " 2" or
                // an unlisted code leaves the empty string. Code "0" yields the literal "#UDO"
                // rather than a column name.
                switch (objectType)
                {
                    case "97":
                        field = "OpprId";
                        break;
                    case "2":
                        field = "CardCode";
                        break;
                    case "171":
                        field = "empID";
                        break;
                    case "1":
                        field = "AcctCode";
                        break;
                    case "4":
                        field = "ItemCode";
                        break;
                    case "189":
                        field = "SltCode";
                        break;
                    case "64":
                        field = "WhsCode";
                        break;
                    case "33":
                        field = "ClgCode";
                        break;
                    case "196":
                        field = "TermCode";
                        break;
                    case "147":
                        field = "PayMethCod";
                        break;
                    case "61":
                        field = "PrcCode";
                        break;
                    case "191":
                        field = "callID";
                        break;
                    case "190":
                        field = "ContractID";
                        break;
                    case "200":
                        field = "territryID";
                        break;
                    case "12":
                        field = "USERID";
                        break;
                    case "93":
                        field = "Code";
                        break;
                    case "0":
                        field = "#UDO";
                        break;
                }
            }

            return field;
        }
    }
}
