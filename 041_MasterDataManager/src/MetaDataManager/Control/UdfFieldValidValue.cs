/*
 * Holds one valid value and its description for a user-defined field, identified by table id and
 * field id; every property is set only in the constructor.
 */
namespace MasterDataManager.MetaDataManager.Control
{
	internal class UdfFieldValidValue
	{
		public string TableId  { get; private set; }
		public int FieldId { get; private set; }
		public string Value  { get; private set; }
		public string Description { get; private set; }
		
		public UdfFieldValidValue(string tableId, int fieldId, string value, string description)
		{
			TableId = tableId;
			FieldId = fieldId;
			Value = value;
			Description = description;
		}
	}
}
