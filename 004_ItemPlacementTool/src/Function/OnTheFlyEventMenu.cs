/*
 * Singleton handler for the four on-the-fly menu entries that OnTheFlyRightClick adds to the
 * right-click menu. It acts only in the before-action phase, and other menu IDs and after-action
 * events are ignored. Each entry first removes all four entries from the menu, then starts
 * OnTheFlyController setup with its own OnTheFlyType or opens the configuration form for the event
 * form's type.
 */
using System;
using ItemPlacementTool.Control;
using ItemPlacementTool.Function.Interface;
using ItemPlacementTool.LRF;
using ItemPlacementTool.Model;
using ItemPlacementTool.View;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;

namespace ItemPlacementTool.Function
{
    public class OnTheFlyEventMenu : IFunctionEventMenu
    {
        /// <summary>
        /// Lazy&lt;T&gt; builds the single instance on first access to Instance, and the private
        /// constructor keeps it the only one.
        /// </summary>
        private static readonly Lazy<OnTheFlyEventMenu> Lazy =
            new Lazy<OnTheFlyEventMenu>(() => new OnTheFlyEventMenu());

        public static OnTheFlyEventMenu Instance
        {
            get { return Lazy.Value; }
        }

        private OnTheFlyEventMenu()
        {
        }


        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData)
        {
            switch (pVal.MenuUID)
            {
                case "BOY_IPT_ATMW":
                    if (pVal.BeforeAction)
                    {
                        // All four entries are removed, not only the chosen one, because
                        // OnTheFlyRightClick may have added any mix of them and their after-action
                        // cleanup does not run once a menu item is picked.
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");

                        OnTheFlyController.Instance.OnTheFlySetupConfiguration(eventForm, OnTheFlyType.AddUdfField);
                    }
                    break;
                case "BOY_IPT_HIDE":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");

                        OnTheFlyController.Instance.OnTheFlySetupConfiguration(eventForm, OnTheFlyType.HideField);
                    }
                    break;
                case "BOY_IPT_MOVE":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");

                        OnTheFlyController.Instance.OnTheFlySetupConfiguration(eventForm, OnTheFlyType.MoveField);
                    }
                    break;
                case "BOY_IPT_EDIT":
                    if (pVal.BeforeAction)
                    {
                        B1MenuItem.RemoveMenuItem("BOY_IPT_ATMW");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_HIDE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_MOVE");
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EDIT");

                        // This entry opens the configuration form for the form's type instead of
                        // running an on-the-fly setup.
                        ConfigurationForm.OpenFormAndFindExitingConfiguration(eventForm.TypeEx, false, false);
                    }
                    break;
            }
        }
    }
}
