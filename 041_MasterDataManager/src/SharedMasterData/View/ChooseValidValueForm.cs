/*
 * Implements a small floating dialog that lets the user pick one value from a list and writes it
 * into a cell of another form's data table. OpenForm builds or loads the dialog, fills its combo
 * box, and stores the target form UID, data table, value column, change column and row in the
 * dialog's user data sources. When OK is pressed, EventItem calls SelectBack. SelectBack reads
 * that stored context, writes the choice and a true change flag into the parent's table if the
 * parent form is still open, and then closes the dialog. The dialog therefore carries its own
 * context and holds no reference to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.SharedMasterData.View
    {
    public class ChooseValidValueForm : ModuleFormAdapter
        {
        /// <summary>
        /// The new modifier hides a FormType member of the base class; the constructor assigns this
        /// value to DefinedFormType, and EventItem compares incoming events with it.
        /// </summary>
        public new const string FormType = "BOY_81_CHOOSEVV";
        

        public ChooseValidValueForm(AddonData addonData)
            : base(addonData)
            {
            DefinedFormType = FormType;
            }

        public static void OpenForm(string parentFormUid,
                                    string parentDataTable,
                                    string parentDataTableColumn,
                                    string parentDataTableChangeColumn,
                                    int parentDataTableRow,
                                    Dictionary<string, string> validValues)
            {
            B1Form form = DesignForm();
            try
                {
                // Freezing holds back screen updates while the combo and data sources are filled;
                // the finally block unfreezes the form even if a step throws.
                form.Freeze();
                B1ComboBox comboBox = form.ComboBoxes[Combobox.ValidValues];
                // et_ValueDescription shows both value and description; in the dictionary built by
                // AdvancedTabUserControl the two are the same name.
                comboBox.ExpandType = BoExpandType.et_ValueDescription;
                comboBox.SetValidValues(validValues);

                // The entry that First returns is preselected, so pressing OK without touching the
                // combo still sends a value back; an empty dictionary leaves the data source
                // unset.
                if (validValues.Count > 0)
                    {
                    form.UserDatasources[UserDataSource.ValidValues].ValueAsString = validValues.First().Key;
                    }

                form.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[UserDataSource.ParentDataTable].ValueAsString = parentDataTable;
                form.UserDatasources[UserDataSource.ParentDataTableColumn].ValueAsString = parentDataTableColumn;
                form.UserDatasources[UserDataSource.ParentDataTableChangeColumn].ValueAsString =
                    parentDataTableChangeColumn;
                form.UserDatasources[UserDataSource.ParentDataTableRow].ValueAsInteger = parentDataTableRow;
                }
            finally
                {
                form.UnFreeze();
                }
            }

        private static B1Form DesignForm()
            {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
                {
                form = new B1Form(Translation.ChooseValue,
                                  FormType,
                                  BoFormBorderStyle.fbs_Floating,
                                  300,
                                  50,
                                  false);

                // The lengths limit what each source can hold: 30 characters for the chosen value,
                // 100 for the parent form UID, 10 for the table UID ("BOY_U5_DT1" has exactly 10),
                // and 20 for each column UID.
                form.UserDatasources.Add(UserDataSource.ValidValues,
                                         BoDataType.dt_SHORT_TEXT,
                                         30);
                form.UserDatasources.Add(UserDataSource.ParentFormUid,
                                         BoDataType.dt_SHORT_TEXT,
                                         100);
                form.UserDatasources.Add(UserDataSource.ParentDataTable,
                                         BoDataType.dt_SHORT_TEXT,
                                         10);
                form.UserDatasources.Add(UserDataSource.ParentDataTableColumn,
                                         BoDataType.dt_SHORT_TEXT,
                                         20);
                form.UserDatasources.Add(UserDataSource.ParentDataTableChangeColumn,
                                         BoDataType.dt_SHORT_TEXT,
                                         20);
                form.UserDatasources.Add(UserDataSource.ParentDataTableRow,
                                         BoDataType.dt_LONG_NUMBER);

                // The combo is bound to the ValidValues data source, which is where SelectBack
                // reads the selection.
                form.ComboBoxes.Add(Combobox.ValidValues,
                                    true,
                                    UserDataSource.ValidValues,
                                    280)
                    .Move(5, 5);

                form.Buttons.AddOk(Button.Ok,
                                   SboTranslation.Ok);
                form.Buttons.AddCancel();

                form.AddSupportForHebrewLanguage();


                // When GetFromXml gives no form, the dialog is built in code above and then saved
                // with SaveToXML before it is returned.
                form.SaveToXML();
                }

            return form;
            }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
            {
            base.EventItem(pVal, eventForm);

            // Events can arrive for other form types, so only this dialog's events are handled,
            // and only an OK press sends the choice back.
            if (pVal.FormTypeEx == FormType)
                {
                if (pVal.IsItemPressed(Button.Ok)) SelectBack(eventForm);
                }
            }

        private void SelectBack(B1Form eventForm)
            {
            B1Form parentForm;
            // If the parent form has been closed in the meantime, nothing is written, but the
            // dialog still closes below.
            if (B1Form.IsFormOpen(eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString,
                                  false,
                                  out parentForm))
                {
                // The using block unfreezes the parent when it ends, even if a write throws.
                using (parentForm.Freeze())
                    {
                    string value = eventForm.UserDatasources[UserDataSource.ValidValues].ValueAsString;
                    string dataTable = eventForm.UserDatasources[UserDataSource.ParentDataTable].ValueAsString;
                    string dataTableColumn = eventForm.UserDatasources[UserDataSource.ParentDataTableColumn].ValueAsString;
                    string dataTableChangeColumn =
                        eventForm.UserDatasources[UserDataSource.ParentDataTableChangeColumn].ValueAsString;
                    int row = eventForm.UserDatasources[UserDataSource.ParentDataTableRow].ValueAsInteger;

                    B1DataTable dt = parentForm.DataTables[dataTable];
                    // The value is written first, then the change column is set to true, which
                    // ticks Change in the Advanced grid.
                    dt.SetValue(dataTableColumn, row, value);
                    dt.SetValue(dataTableChangeColumn, row, true);
                    // Puts the parent form into update mode after the edit.
                    parentForm.SwitchToUpdate();
                    }
                }

            // Runs in every case, so the dialog also closes when the parent form is gone.
            eventForm.Close();
            }

        private struct Button
            {
            public const string Ok = "BOY_B1";
            }

        private struct Combobox
            {
            public const string ValidValues = "BOY_CB1";
            }

        /// <summary>
        /// Keys of the user data sources that carry the dialog's context from OpenForm to
        /// SelectBack.
        /// </summary>
        private struct UserDataSource
            {
            public const string ValidValues = "BOY_U1";
            public const string ParentFormUid = "BOY_U2";
            public const string ParentDataTable = "BOY_U3";
            public const string ParentDataTableColumn = "BOY_U4";
            public const string ParentDataTableRow = "BOY_U5";
            public const string ParentDataTableChangeColumn = "BOY_U6";
            }
        }
    }
