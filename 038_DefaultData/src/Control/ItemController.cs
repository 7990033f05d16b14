/*
 * Fills an item form with configured default values, then answers a popup that can follow the item
 * group selection. Apply reads the configuration and passes each value through a FormItemSetter
 * while the form is frozen, skipping values equal to their sentinel. When group auto-press is
 * enabled, Apply queues a timestamped entry before it selects the group. HandlePopupEvent takes
 * entries from that shared static queue and clicks item "1" for the first entry that is still
 * fresh.
 */
using System;
using System.Collections.Generic;
using Shared.Control;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;

namespace DefaultData.Control {
    public static class ItemController {
        /// <summary>
        /// Shared by every call and every form for the life of the process. Apply only adds entries
        /// and HandlePopupEvent only removes them.
        /// </summary>
        private static readonly Queue<PressNextPopup> Queue = new Queue<PressNextPopup>();

        /// <summary>
        /// Marks one pending popup press, and its age decides whether it is still used. Example: if
        /// it is created at time t, it stays usable until the elapsed time exceeds 5 seconds.
        /// </summary>
        private class PressNextPopup {
            private readonly DateTime _timestamp;

            private int TimeoutInSeconds { get; set; }

            public PressNextPopup() {
                _timestamp = DateTime.Now;
                TimeoutInSeconds = 5;
            }

            public bool IsTimedOut => (DateTime.Now - _timestamp).TotalSeconds > TimeoutInSeconds;
        }

        public static void Apply(B1Form eventForm) {
            var companyInfo = B1CompanyInfo.GetCompanyInfo();

            var configuration = ConfigController.GetConfiguration();
            var item = configuration.Item;

            var setter = new FormItemSetter(eventForm);

            // Every write happens inside the freeze, and the using block ends the freeze even if a
            // write throws.
            using (eventForm.Freeze()) {
                setter.SetComboBoxValue("214", item.Type);

                // The four check boxes are written only when the configured type is "I"; otherwise
                // they keep the values already on the form.
                if (item.Type == "I") {
                    setter.SetCheckBoxValue("42", item.FixedAssetItem);
                    setter.SetCheckBoxValue("14", item.InventoryItem);
                    setter.SetCheckBoxValue("13", item.SalesItem);
                    setter.SetCheckBoxValue("12", item.PurchaseItem);
                }

                // -1 means no group is configured. The entry is queued before the combo is set, so
                // it is already waiting when a popup follows. If the combo is hidden or disabled,
                // the entry is still queued and simply expires.
                if (item.ItemGroup != -1) {
                    if (item.ItemGroupAutoPressPopup)
                        Queue.Enqueue(new PressNextPopup());

                    setter.SetComboBoxValue("39", item.ItemGroup, -1);
                }

                setter.SetCheckBoxValue("172", item.PhantomItem);

                // Issue method is left untouched when the company info hides production.
                if (!companyInfo.HiddenFunctions.IsProductionHidden)
                    setter.SetComboBoxValue("249", item.IssueMethod);

                // The last argument is a sentinel that makes the setter return early. For example,
                // a manufacturer of -1 or a shipment type of 0 leaves both the combo and the pane
                // level unchanged.
                setter.SetComboBoxValue("114", item.Manufacturer, -1);
                setter.SetComboBoxValue("35", item.ShipmentType, 0);

                setter.SetEditTextValue("16", item.DefaultVendor, string.Empty);
                setter.SetEditTextValue("20", item.PurchaseUnit, string.Empty);

                setter.SetEditTextValue("151", item.PackagePurchaseUnit, string.Empty);

                // Only quantities above 1 are written, so a configured 1 leaves the form's own
                // value in place.
                if (item.PackagePurchaseQuantity > 1)
                    setter.SetEditTextValue("153", item.PackagePurchaseQuantity, 0);

                setter.SetComboBoxValue("117", item.CustomsGroup, -1);

                // A blank tax group means no tax is configured. These combos bypass the setter: the
                // enabled state is not checked and the pane is not switched.
                if (string.IsNullOrEmpty(item.PurchaseTax) == false) {
                    var purchaseTax = eventForm.ComboBoxes["149"];

                    if (purchaseTax.Visible)
                        purchaseTax.SelectByValue(item.PurchaseTax);
                }

                setter.SetComboBoxValue("74", item.ItemPurchaseTaxType);

                setter.SetEditTextValue("55", item.SalesUnit, string.Empty);

                setter.SetEditTextValue("155", item.PackageSalesUnit, string.Empty);

                if (item.PackageSalesQuantity > 0)
                    setter.SetEditTextValue("157", item.PackageSalesQuantity, 0.0M);

                if (string.IsNullOrEmpty(item.SalesTax) == false) {
                    var salesTax = eventForm.ComboBoxes["69"];

                    if (salesTax.Visible)
                        salesTax.SelectByValue(item.SalesTax);
                }

                setter.SetEditTextValue("251", item.WarehouseUnit, string.Empty);

                if (item.RequiredStock > 0)
                    setter.SetEditTextValue("88", item.RequiredStock, 0.0M);

                if (item.MinimumStock > 0)
                    setter.SetEditTextValue("90", item.MinimumStock, 0.0M);

                if (item.MaximumStock > 0)
                    setter.SetEditTextValue("213", item.MaximumStock, 0.0M);

                // Turns the stored property string into key/flag pairs for the matrix below.
                var itemProperties = PropertyStringConverter.GetDefaultPropertyValues(item.ItemProperties);

                var itemPropertyMatrix = eventForm.Matrixes["129"];

                eventForm.PaneLevel = itemPropertyMatrix.FromPane;

                var column = itemPropertyMatrix.Columns["2"];

                foreach (var itemProperty in itemProperties) {
                    // Each pair addresses a row by its key and writes "Y" or "N" into column "2".
                    column.SetValue(itemProperty.Key, itemProperty.Value ? "Y" : "N");
                }

                eventForm.Folders["163"].Focus();

                // Focus goes to edit text "5" if it is enabled, otherwise to "7". Any exception
                // here is swallowed, so Apply still finishes and the freeze is released.
                try {
                    var editText = eventForm.EditTexts["5"];

                    if (editText.Enabled)
                        editText.Focus();
                    else
                        eventForm.EditTexts["7"].Focus();
                } catch {
                    /* Just to prevent from closing the form because the focus could not be set */
                }
            }
        }

        public static void HandlePopupEvent(B1Form eventForm) {
            // Each prompt consumes one fresh entry. Timed-out entries ahead of it are discarded
            // without a click.
            while (Queue.Count > 0) {
                var pressEntry = Queue.Dequeue();
                if (!pressEntry.IsTimedOut) {
                    eventForm.Items["1"].Click();
                    break;
                }
            }
        }
    }
}
