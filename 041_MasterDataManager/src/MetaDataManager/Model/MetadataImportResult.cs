/*
 * Records the outcome of importing one metadata item: the result, the item's type and description,
 * and an error message, all fixed at construction.
 */
namespace MasterDataManager.MetaDataManager.Model
{
	public class MetadataImportResult
	{
		public ImportResult ImportResult { get; private set; }
		public string Type { get; private set; }
		public string Description { get; private set; }
		public string ErrorMessage { get; private set; }

		public MetadataImportResult(ImportResult importResult, string type, string description, string errorMessage)
		{
			this.ImportResult = importResult;
			this.Type = type;
			this.Description = description;
			this.ErrorMessage = errorMessage;
		}
	}
}
