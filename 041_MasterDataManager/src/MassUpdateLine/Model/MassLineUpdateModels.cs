/*
 * Two plain data carriers for mass line updates. MassupdateLinesDataTableModel is one grid row,
 * bound by its attributes to data table BOY_D1, and its column ids are the same strings as the
 * form's DataTable.Columns constants. MassUpdateLinesUpdateModel names one document line to act
 * on, by DocEntry, DocNum, LineId and object type.
 */
using SBO;

namespace MasterDataManager.MassUpdateLine.Model
{
    [B1Data("BOY_D1")]
    public class MassupdateLinesDataTableModel:IB1Object
    {
        [B1DataColumn("BOY_D1a")]
        public int DocEntry { get; set; }

        [B1DataColumn("BOY_D1b")]
        public int DocNum { get; set; }

        [B1DataColumn("BOY_D1c")]
        public int LineId { get; set; }

        /// <summary>
        /// Column BOY_D1d is read back by the form as the row's object type, and that value is
        /// passed on with each line handed to the close-lines controller.
        /// </summary>
        [B1DataColumn("BOY_D1d")]
        public string Table { get; set; }
    
        [B1DataColumn("BOY_D1e")]
        public string ItemCode { get; set; }

        [B1DataColumn("BOY_D1f")]
        public string ItemDescription { get; set; }

        [B1DataColumn("BOY_D1g")]
        public decimal Quantity { get; set; }

        /// <summary>
        /// CloseLine is bound to BOY_D1h, the column the form shows as its Selected check box.
        /// </summary>
        [B1DataColumn("BOY_D1h")]
        public bool CloseLine { get; set; }

        public MassupdateLinesDataTableModel(int docEntry, int docNum, int lineId, string table, string itemCode, string itemDescription, decimal quantity, bool closeLine)
        {
            DocEntry = docEntry;
            LineId = lineId;
            Table = table;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            Quantity = quantity;
            CloseLine = closeLine;
            DocNum = docNum;
        }
    }

    public class MassUpdateLinesUpdateModel
    {
        public int DocEntry { get; set; }

        public int DocNum { get; set; }

        public int LineId { get; set; }

        public string ObjectType { get; set; }
        
        public MassUpdateLinesUpdateModel(int docEntry, int docNum, int lineId, string objectType)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            LineId = lineId;
            ObjectType = objectType;
        }
    }
}
