/*
 * Describes one object chosen for replacement. Type and key, fixed at construction, decide what
 * the controller loads, and the other fields are copied into its result entry.
 */
namespace MasterDataManager.ReplaceSalesEmployee.Model
{
	public class ObjectToUpdate
	{
		public object PrimaryKey { get; private set; }
		public string ObjectType { get; private set; }
		public string BpCode { get; set; }
		public string BpName { get; set; }
		public int DocNum { get; set; }
		/// <summary>
		/// The controller replaces the header sales employee only when this is empty.
		/// </summary>
		public string Notes { get; set; }

		public ObjectToUpdate(object primaryKey, string objectType, string bpCode, string bpName, int docNum, string notes)
		{
			PrimaryKey = primaryKey;
			ObjectType = objectType;
			BpCode = bpCode;
			BpName = bpName;
			DocNum = docNum;
			Notes = notes;
		}
	}
}
