/*
 * Copies the first row of address matrix "178" from one form into the shared store
 * Module.AddressData and writes it back into the same matrix on another form. When the feature is
 * enabled, a right-click on item "69" of form type "134" adds an export entry and an import entry
 * to the Edit menu in the before phase and removes them in the after phase. Export clears the
 * store and refills it with one value per column, keyed by column UniqueID. Import reads that
 * store, so an export must come first. An import with an empty store writes nothing but still
 * reports success.
 */
using System;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    public class AddressCopySystem : IFunction, IFunctionMenuEvent, IFunctionRightClick
    {
        /// <summary>
        /// Lazy&lt;T&gt; with the default constructor builds the single instance on the first read
        /// of Instance, and that first creation is thread-safe.
        /// </summary>
        private static readonly Lazy<AddressCopySystem> Lazy = new Lazy<AddressCopySystem>(() => new AddressCopySystem());

        public static AddressCopySystem Instance
        {
            get { return Lazy.Value; }
        }
        /// <summary>
        /// The private constructor means Instance is the only way to get an object.
        /// </summary>
        private AddressCopySystem()
        {
        }

        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                case "BOY_TOOLBOX_ADSE":
                    // All work runs in the before-action phase, so the after-action call for the
                    // same menu choice falls through and does nothing.
                    if (pVal.BeforeAction)
                    {
                        var matrix = eventForm.Matrixes["178"];
                        // Clearing first leaves only columns from this export in the store, even
                        // when the source matrix has fewer columns than an earlier one.
                        Module.AddressData.Clear();
                        // The loop counts columns on InnerMatrix but reads them by position
                        // through matrix.Columns, and only row 1 is copied.
                        for (int col = 0; col < matrix.InnerMatrix.Columns.Count; col++)
                        {
                            string id = matrix.Columns[col].UniqueID;
                            string value = matrix.Columns[col].GetValueAsString(1);
                            Module.AddressData.Add(id, value);
                        }
                        Notification.StatusbarSuccess(Translation.AddressExportSuccessfull);
                    }
                    break;
                case "BOY_TOOLBOX_ADSI":
                    if (pVal.BeforeAction)
                    {
                        // Freezing stops redraws while many cells are written. UnFreeze is called
                        // on both the normal path and the catch path, so an exception still leaves
                        // the form usable. The success message is shown either way.
                        eventForm.Freeze();
                        try
                        {
                            var matrix = eventForm.Matrixes["178"];

                            // A value is written to row 1 only if the target column is visible and
                            // editable. Any error from SetValue is swallowed, so one rejected
                            // column does not stop the rest.
                            Action<string> setValue = id =>
                            {
                                B1Column column = matrix.Columns[id];
                                if (column.Visible && column.Editable)
                                {
                                    try
                                    {
                                        column.SetValue(1, Module.AddressData[id]);
                                    }
                                    catch
                                    {
                                    }
                                }
                            };

                            // Column "7" is skipped here and written separately afterwards, so its
                            // value is set after every other stored column.
                            foreach (string id in Module.AddressData.Keys)
                            {
                                if (id != "7")
                                {
                                    setValue(id);
                                }
                            }
                            if (Module.AddressData.ContainsKey("7"))
                            {
                                setValue("7");
                            }
                            eventForm.UnFreeze();
                        }
                        catch
                        {
                            eventForm.UnFreeze();
                        }
                        // Update runs after UnFreeze so the written values are redrawn.
                        eventForm.Update();
                        Notification.StatusbarSuccess(Translation.AddressImportSuccessful);
                    }
                    break;
            }
        }

        public void HandleRightClick(B1RightClickEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (eventForm.TypeEx)
            {
                case "134":
                    // The check uses the config flag and the right-clicked item, so right-clicks
                    // elsewhere on form "134" leave the menu unchanged.
                    if (config.BusinessPartner.UseAddressCopySystem && pVal.ItemUid == "69")
                    {
                        if (pVal.BeforeAction)
                        {
                            // These IDs are the ones HandleMenuEvent switches on. The entries
                            // exist only between the before phase and the after phase of this
                            // right-click.
                            B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TOOLBOX_ADSE",
                                Translation.ExportAddress);
                            B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_TOOLBOX_ADSI",
                                Translation.ImportAddress);
                        }
                        else
                        {
                            B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_ADSE");
                            B1MenuItem.RemoveMenuItem("BOY_TOOLBOX_ADSI");
                        }
                    }
                    break;
            }
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseAddressCopySystem)
            {
                // Right-click events are requested only for form type "134", and only while the
                // feature is on.
                eventFilter.Add(B1EventTypes.ET_RIGHT_CLICK, new B1EventFilterForm("134"));
            }
        }
    }
}
