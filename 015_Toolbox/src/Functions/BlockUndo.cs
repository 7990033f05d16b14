/*
 * Cancels menu command "769" before it runs on forms whose TypeEx starts with "BOY", but only
 * while config.Usability.BlockUndo is enabled; SetupEventFilter registers nothing.
 */
namespace Toolbox.Functions
{
    using System;

    using SBO.QuariFen;
    using SBO.UI;
    using SBO.UI.Events;

    using Toolbox.Model;

    public class BlockUndo : IFunction, IFunctionMenuEvent
    {
        /// <summary>
        /// Lazy&lt;T&gt; defaults to thread-safe initialization, so all callers share one instance.
        /// </summary>
        private static readonly Lazy<BlockUndo> Lazy = new Lazy<BlockUndo>(() => new BlockUndo());

        public static BlockUndo Instance
        {
            get { return Lazy.Value; }
        }

        private BlockUndo()
        {
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "769":
                    if (config.Usability.BlockUndo && pVal.BeforeAction
                        && eventForm.TypeEx.StartsWith("BOY"))
                    {
                        // The check requires BeforeAction, so only the before-action pass is
                        // cancelled and the after-action pass is left untouched.
                        pVal.BubbleEvent = false;
                    }
                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
        }
    }
}
