/*
 * Refreshes the cached configuration of each activated submodule in a fixed order. Each block
 * looks up a submodule by its uid, skips it if it is not activated, and otherwise calls that
 * module's own refresh or clear methods. Every refresh sits in its own empty catch, so a failing
 * module does not stop the modules after it and ClearCache never reports a failure to its caller.
 */
namespace Config.Controller
{
    public class CacheController
    {
        public void ClearCache()
        {
            // The Activated lookup is outside the try, so only exceptions from the refresh call
            // itself are swallowed.
            if (Module.SubModules.GetByUid("BOY_BVAL").Activated)
            {
                try
                {
                    ValidationSystem.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("X_BOY_UNI ").Activated)
            {
                try
                {
                    UniversalFunctions.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_IPT").Activated)
            {
                try
                {
                    // Both refreshes share one try; if the instance refresh throws, the base
                    // configuration refresh is skipped.
                    ItemPlacementTool.Control.ConfigurationController.Instance.Refresh();
                    ItemPlacementTool.Control.BaseConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_MAN").Activated)
            {
                try
                {
                    MandatoryFields.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_FB").Activated)
            {
                try
                {
                    FunctionButtons.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_AAEM").Activated)
            {
                try
                {
                    // Add menus refresh before edit menus; an exception in the first skips the
                    // second.
                    AddAndEditMenus.Control.AddMenuController.Refresh();
                    AddAndEditMenus.Control.EditMenuController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_READONLY").Activated)
            {
                try
                {
                    ReadOnly.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_TABCTRL").Activated)
            {
                try
                {
                    TabControl.Control.ConfigurationController.Refresh();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_B1PRINT").Activated)
            {
                try
                {
                    // This module is refreshed through its module entry point rather than a
                    // configuration controller.
                    B1Print.Module.RefreshCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_B1CHIMP").Activated)
            {
                try
                {
                    // Clears every cache this module holds, not just its configuration.
                    B1MailChimp.Control.CacheController.ClearAllCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_B1TT").Activated)
            {
                try
                {
                    // Refreshes every cache of this module in a single call.
                    B1TimeTask.Control.CacheController.RefreshAllCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_QC").Activated)
            {
                try
                {
                    QuickCreate.Control.ConfigurationController.RefreshCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_DEF").Activated)
            {
                try
                {
                   // The uid checked above and the controller called here must belong to the same
                   // module, or its cache would be refreshed while it is inactive.
                   DefaultData.Control.ConfigController.RefreshCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_RCMC").Activated)
            {
                try
                {
                   RightClickMenuCreator.Control.ConfigurationController.RefreshCache();
                }
                catch
                {

                }
            }
            if (Module.SubModules.GetByUid("BOY_TOOL").Activated)
            {
                try
                {
                    // The help-system configuration is refreshed only if the main toolbox refresh
                    // did not throw.
                    Toolbox.Control.ConfigurationController.RefreshCache();
                    Toolbox.Control.HelpSystemConfigurationController.RefreshCache();
                }
                catch
                {

                }
            }
        }
    }
}
