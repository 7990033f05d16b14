/*
 * Adds import and export buttons to the layout selection window and runs the file transfer when
 * either is pressed. After the window loads, both buttons are sized like an existing button and
 * placed above it. Export passes the selected row's document code and a chosen file to
 * ExportController. Import lets ImportController add the layout from a file and then selects the
 * returned layout in the combo box.
 */
using PLDExtensions.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;

namespace PLDExtensions.View
{
    public class PrintLayoutDesignerForm : ModuleFormAdapter
    {
        public PrintLayoutDesignerForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != SBO.ID.FormType.PrintLayoutDesigner.LayoutSelectionWindow)
            {
                return;
            }

            // The buttons are added only in the after-load pass, when the window's own buttons
            // exist to serve as size and position references.
            if (pVal.EventType == BoEventTypes.et_FORM_LOAD && !pVal.BeforeAction)
            {
                DesignForm(eventForm);
            }
            else if(pVal.IsItemPressed(Button.Export))
            {
                // The counter rises before any file dialog opens, so a press that ends without a
                // file still counts.
                Module.ExportClicks++;
                Export(eventForm);
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Module.ImportClicks++;
                Import(eventForm);
            }
        }

        private static void DesignForm(B1Form eventForm)
        {
            var importButton = eventForm.Buttons.Add(Button.Import, SboTranslation.Import, 50);
            var exportButton = eventForm.Buttons.Add(Button.Export, SboTranslation.Export, 50);

            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                // Under Hebrew the reference is button 17, otherwise button 16. Both branches then
                // give the new buttons the reference's width, put import 5 above it and put export
                // 3 to the right of import.
                var buttonReference = eventForm.Buttons["17"];
                importButton.Width = buttonReference.Width;
                exportButton.Width = buttonReference.Width;
                importButton.PlaceAboveEx(buttonReference, 5);
                exportButton.PlaceRightTo(importButton, 3);
            }
            else
            {
                var buttonReference = eventForm.Buttons["16"];
                importButton.Width = buttonReference.Width;
                exportButton.Width = buttonReference.Width;
                importButton.PlaceAboveEx(buttonReference, 5);
                exportButton.PlaceRightTo(importButton, 3);
            }
        }

        private static void Import(B1Form eventForm)
        {
            // let the user choose a file
            var filename = OpenFileDialog.ChooseFile();

            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            // preserve the current item
            var layoutComboBox = eventForm.ComboBoxes["5"];
            // The current selection is kept to detect whether the import returned the layout
            // already shown.
            var currentlySelected = layoutComboBox.SelectedValue;

            // do the import
            var layoutId = ImportController.Import(filename);

            // give some feedback
            Notification.StatusbarSuccess(SboTranslation.ImportComplete);

            using (eventForm.Freeze())
            {
                // If the imported code equals the current one, for example both TNN3, the box goes
                // to TNN2 and then back. Any other code is simply selected.
                if (currentlySelected == layoutId)
                {
                    // quick hack to fix combobox
                    // change to another layout, then back
                    // this will refresh the combobox
                    layoutComboBox.SelectByValue(layoutId == "TNN3" ? "TNN2" : "TNN3");
                    layoutComboBox.SelectByValue(layoutId);
                }
                else
                {
                    layoutComboBox.SelectByValue(layoutId);
                }
            }
        }

        private static void Export(B1Form eventForm)
        {
            var documentTypesMatrix = eventForm.Matrixes["2"];
            var rowNum = documentTypesMatrix.GetNextSelectedRow();

            // A return of -1 means no row is selected, so the method exits before any file dialog
            // appears.
            if (rowNum == -1)
            {
                return;
            }

            var filename = SaveFileDialog.ChooseFile();
            
            // A null or empty file name stops the export before any layout is fetched.
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            var docCode = documentTypesMatrix.Columns["1"].GetValueAsString(rowNum);
            ExportController.Export(docCode, filename);
            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
        }

        /// <summary>
        /// These are the IDs of the added buttons, and Module's event filter matches presses on the
        /// same IDs.
        /// </summary>
        internal struct Button
        {
            public const string Import = "BOY_PLD_1";
            public const string Export = "BOY_PLD_2";
        }
    }
}
