/*
 * Binds a document's key, number, object type and group name to columns of data table BOY_D1.
 */
namespace Toolbox.Model
{
    using SBO;

    [B1Data("BOY_D1")]
    public class RelatedEntriesDataTableModel : IB1Object
    {
        public RelatedEntriesDataTableModel(int docKey, int docNum, string objectType, string groupName)
        {
            this.DocKey = docKey;
            this.DocNum = docNum;
            this.ObjectType = objectType;
            this.GroupName = groupName;
        }

        [B1DataColumn("BOY_D1A")]
        public int DocKey { get; set; }

        [B1DataColumn("BOY_D1C")]
        public int DocNum { get; set; }

        [B1DataColumn("BOY_D1D")]
        public string ObjectType { get; set; }

        /// <summary>
        /// Columns follow the attributes rather than declaration order, so GroupName, declared
        /// last, maps to BOY_D1B.
        /// </summary>
        [B1DataColumn("BOY_D1B")]
        public string GroupName { get; set; }
    }
}
