/*
 * Reports whether the item's BOY_38_IISW field in OITM is set to Y.
 */
using SBO.DataAccess;

namespace B1TimeTask.Control
{
    public static class ItemController
    {
        public static bool ShouldItemDefaultBeIncludedInWizard(string itemCode)
        {
            DataLayerCommand command = new DataLayerCommand(string.Format("SELECT U_{0} FROM OITM WHERE ItemCode = @ItemCode", "BOY_38_IISW"));
            // The item code goes in as a parameter, not into the SQL text; any value other than
            // exactly Y gives false.
            command.AddParameter("@ItemCode", itemCode);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command) == "Y";
        }
    }
}
