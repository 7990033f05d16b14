/*
 * Resets every cache in one call. Configuration, task, task status, task type, employee and
 * connected object caches are reloaded, while business partner, item and special price caches are
 * cleared.
 */
using SBO.Businesslogic.ItemPriceHelper.Control;

namespace B1TimeTask.Control
{
    public static class CacheController
    {
        public static void RefreshAllCache()
        {
            ConfigurationController.RefreshCache();
            TaskController.RefreshCache();
            TaskStatusController.RefreshCache();
            TaskTypeController.RefreshCache();
            EmployeeController.RefreshCache();
            ConnectedObjectController.RefreshCache();
            BusinessPartnerController.ClearCache();
            // The name is fully qualified because B1TimeTask.Control has its own ItemController,
            // which would otherwise be chosen and has no ClearCache.
            SBO.Businesslogic.ItemPriceHelper.Control.ItemController.ClearCache();
            SpecialPriceController.ClearCache();
        }
    }
}
