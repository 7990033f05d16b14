/*
 * Lets the user edit a list of attachment file paths that belong to a parent form and writes the
 * edited list back to that form. OpenForm builds or reloads the layout through DesignForm and
 * stores the parent form's UID, the checkbox flags and the zip name in user data sources. It then
 * splits the semicolon-separated path string into one grid row per path. EventItem sends Add,
 * Remove, OK and double-clicks on the path column to private handlers that edit the grid's data
 * table. On OK, UpdateParentForm joins the non-empty paths back into one string and passes it,
 * with the checkbox and zip-name values, to ReportActionForm before closing.
 */
using System;
using System.Drawing;
using B1Print.IXVONIX;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;

namespace B1Print.View
{
    public class AdditionalAttachmentsForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_ADDAFORM";

        /// <summary>
        /// DesignForm creates items under these IDs and the handlers look the items up by the same
        /// strings, so an ID only needs changing here.
        /// </summary>
        private struct DataTable
        {
            public struct AdditionalAttachments
            {
                public const string Uid = "BOY_3";

                public struct Columns
                {
                    public const string FilePath = "a";
                }
            }
        }
        private struct Grid
        {
            public const string AdditionalAttachments = "BOY_4";
        }
        private struct Buttons
        {
            //Buttons
            public const string Ok = "BOY_1";
            public const string Add = "BOY_5";
            public const string Remove = "BOY_6";
        }
        private struct CheckBox
        {

            public const string IgnoreMissingAdditionalAttachments = "BOY_CB1";
            public const string CompressAttachmentsToZip = "BOY_CB2";
        }
        private struct EditText
        {
            //Edit texts
            public const string ZipName = "BOY_E1";
        }
        private struct StaticText
        {

            public const string ZipName = "BOY_S1";
            public const string Tip = "BOY_7";


        }
        /// <summary>
        /// ParentFormUid holds the UID of the form that opened this one; the other three back the
        /// checkboxes and the zip-name field whose values UpdateParentForm passes back.
        /// </summary>
        private struct Userdatasource
        {
            //Userdatasource
            public const string ParentFormUid = "BOY_2";
            public const string IgnoreMissingAdditionalAttachments = "BOY_U1";
            public const string CompressAttachmentsToZip = "BOY_U2";
            public const string ZipName = "BOY_U3";
        }

        public AdditionalAttachmentsForm(AddonData addonData) : base(addonData)
        {
            // Ties this adapter to FormType, the same ID DesignForm uses to create and reload the
            // form.
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Called before the FormTypeEx check, with FormType and the grid ID passed in
            // explicitly.
            pVal.DisableGridColumnSelect(FormType, Grid.AdditionalAttachments);
            if (pVal.FormTypeEx == FormType)
            {
                // The branches are exclusive, so one event runs at most one of the four actions.
                if (pVal.IsItemPressed(Buttons.Add))
                {
                    AddLine(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Remove))
                {
                    RemoveLine(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Ok))
                {
                    UpdateParentForm(eventForm);
                }
                else if (pVal.IsDoubleClick(Grid.AdditionalAttachments, DataTable.AdditionalAttachments.Columns.FilePath))
                {
                    SelectFile(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Opens a file chooser and writes the chosen path into the FilePath cell of the
        /// double-clicked row, pVal.Row. A null or empty result, as when no file is chosen, leaves
        /// the cell unchanged. The form stays frozen while the dialog is open and while the value
        /// is written.
        /// </summary>
        private static void SelectFile(B1ItemEvent pVal, B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                var additionalAttachment = OpenFileDialog.ChooseFile();
                if (!String.IsNullOrEmpty(additionalAttachment))
                {
                    eventForm.Grids[Grid.AdditionalAttachments].DataTable.SetValue(
                            DataTable.AdditionalAttachments.Columns.FilePath,
                            pVal.Row,
                            additionalAttachment
                    );
                }
            }
        }

        private static void AddLine(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.AdditionalAttachments];
            var dataTable = grid.DataTable;
            // Appends an empty row and then clicks the path cell of that new last row. With 2
            // existing rows, the new row has index 2, which is Rows.Count - 1 after the add.
            dataTable.Rows.Add();
            grid.Columns[DataTable.AdditionalAttachments.Columns.FilePath].Click(dataTable.Rows.Count - 1);
        }

        /// <summary>
        /// Asks for confirmation and then deletes one row: the first selected row in row order.
        /// Declining leaves the table as it was. With no selection, only a status-bar error is
        /// shown.
        /// </summary>
        private void RemoveLine(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.AdditionalAttachments];
            if (grid.Rows.SelectedRows.Count > 0)
            {
                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    //get the row index based on the selected row index
                    int selectedRowIndex = grid.Rows.SelectedRows.Item(0, BoOrderType.ot_RowOrder);
                    // The grid's row index is translated to the data table's row index, because
                    // the removal below works on the data table rather than on the grid.
                    int rowIndexDataTable = grid.GetDataTableRowIndex(selectedRowIndex);

                    //remove the selected row from the datatable
                    var dataTable = eventForm.DataTables[DataTable.AdditionalAttachments.Uid];
                    dataTable.Rows.Remove(rowIndexDataTable);

                }
            }
            else
            {
                Notification.StatusbarError(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Example: rows "a.pdf", "" and "b.pdf" give "a.pdf;b.pdf;". Empty cells are skipped and
        /// every path is followed by ';'. OpenForm splits with RemoveEmptyEntries, so the trailing
        /// ';' turns back into exactly two rows.
        /// </summary>
        private static void UpdateParentForm(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {

                //Gather together the Action Additional attachments
                string additionalAttachmentsString = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
                string tempAdditionalAttachmentsString = String.Empty;
                var dataTable = eventForm.DataTables[DataTable.AdditionalAttachments.Uid];
                foreach (var row in dataTable.Rows)
                {
                    string id = row.GetValueAsString(DataTable.AdditionalAttachments.Columns.FilePath);
                    if (!String.IsNullOrEmpty(id))
                    {
                        tempAdditionalAttachmentsString = tempAdditionalAttachmentsString + id + ";";
                    }
                }

                //Find the parentform
                try
                {
                    // Any exception from the lookup or the update is swallowed, and the form is
                    // closed in either case.
                    B1Form parentForm = B1Form.GetForm(additionalAttachmentsString);
                    bool tempIgnoreAdditionalAttachments = eventForm.UserDatasources[Userdatasource.IgnoreMissingAdditionalAttachments].ValueAsBoolean;
                    bool tempCompressAdditionalAttachments = eventForm.UserDatasources[Userdatasource.CompressAttachmentsToZip].ValueAsBoolean;
                    string tempZipName = eventForm.UserDatasources[Userdatasource.ZipName].ValueAsString;


                    ReportActionForm.UpdateAdditionalAttachments(parentForm, tempAdditionalAttachmentsString, tempIgnoreAdditionalAttachments, tempCompressAdditionalAttachments, tempZipName);
                }
                catch
                {
                    //Parent form no longer exists
                }
            }

            // Runs after the using block has ended the freeze, whether or not the parent was
            // updated.
            eventForm.Close();
        }

        /// <summary>
        /// Fills a new or reloaded form from the caller's values. A null or empty attachments
        /// string leaves the grid without rows. Otherwise "a.pdf;;b.pdf;" splits into two entries:
        /// both rows are added in one call and then filled by index 0 and 1.
        /// </summary>
        public static void OpenForm(string parentFormUid, string additionalAttachmentsString, bool ignoreMissingAdditionalAttachments, bool compressAdditionalAttachments, string compressAdditionalAttachmentsZipName)
        {
            var eventForm = DesignForm();
            using (eventForm.Freeze())
            {
                eventForm.AddEnviromentInformationToTitle();
                eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                if (!String.IsNullOrEmpty(additionalAttachmentsString))
                {
                    string[] additionalAttachments = additionalAttachmentsString.Split(
                            new[] { ';' },
                    StringSplitOptions.RemoveEmptyEntries);
                    var dataTableAdditionalAttachments = eventForm.DataTables[DataTable.AdditionalAttachments.Uid];
                    dataTableAdditionalAttachments.Rows.Add(additionalAttachments.Length);

                    for (int i = 0; i < additionalAttachments.Length; i++)
                    {
                        dataTableAdditionalAttachments.SetValue(DataTable.AdditionalAttachments.Columns.FilePath,
                                i,
                                additionalAttachments[i]);
                    }
                }

                // The checkboxes and the zip-name field are bound to these data sources in
                // DesignForm, so setting the data sources is what shows the values on the form.
                eventForm.UserDatasources[Userdatasource.IgnoreMissingAdditionalAttachments].ValueAsBoolean = ignoreMissingAdditionalAttachments;
                eventForm.UserDatasources[Userdatasource.CompressAttachmentsToZip].ValueAsBoolean = compressAdditionalAttachments;
                eventForm.UserDatasources[Userdatasource.ZipName].ValueAsString = compressAdditionalAttachmentsZipName;
                FormatGrid(eventForm);
            }

        }

        /// <summary>
        /// Runs on every open, after the rows are filled. It sets the path column's caption and
        /// width (464) and the row-header width (25).
        /// </summary>
        private static void FormatGrid(B1Form eventForm)
        {
            var gridAdditionalAttachments = eventForm.Grids[Grid.AdditionalAttachments];
            var colFileName = gridAdditionalAttachments.EditTextColumns[DataTable.AdditionalAttachments.Columns.FilePath];
            colFileName.TitleObject.Caption = Translation.PathToFile;
            colFileName.Width = 464;
            gridAdditionalAttachments.RowHeaders.Width = 25;
        }

        /// <summary>
        /// Returns the form from saved XML when GetFromXml finds it. The layout is built item by
        /// item only when GetFromXml returns null, and is then stored with SaveToXML. Changes to
        /// the layout code therefore show only when no saved XML is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm;
            eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.AdditionalAttachments, FormType, BoFormBorderStyle.fbs_Fixed, 627, 370);
                #region UserDatasources (Made in the designer)
                //UserDatasources (Made in the designer)
                eventForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(Userdatasource.IgnoreMissingAdditionalAttachments, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.CompressAttachmentsToZip, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.ZipName, BoDataType.dt_SHORT_TEXT, 254);
                #endregion
                #region Datatables (Made in the designer)
                //Datatables (Made in the designer)
                var dataTableAdditionalAttachments = eventForm.DataTables.Add(DataTable.AdditionalAttachments.Uid);
                // Each path cell holds at most 254 characters of text.
                dataTableAdditionalAttachments.Columns.Add(DataTable.AdditionalAttachments.Columns.FilePath, BoFieldsType.ft_Text, 254);
                #endregion
                #region StaticText
                //Static text
                var labelZipName = eventForm.StaticTexts.Add(StaticText.ZipName, Translation.FileName, 60);
                var labelTip = eventForm.StaticTexts.Add(StaticText.Tip, Translation.DoubleClickACellToSelectAFile, 200);
                labelTip.ForeColorEx = Color.Maroon;
                #endregion
                #region EditText
                //Edit text
                var editFileName = eventForm.EditTexts.Add(EditText.ZipName, Translation.FileName, Userdatasource.ZipName, 100);
                #endregion
                #region Grid
                //Grid
                var gridAdditionalAttachments = eventForm.Grids.Add(Grid.AdditionalAttachments, dataTableAdditionalAttachments, 507, 280);
                #endregion
                #region CheckBox
                // Both checkboxes are bound to their user data sources, which OpenForm sets and
                // UpdateParentForm reads as booleans.
                var checkBoxAdditionalAttachments = eventForm.CheckBoxes.Add(CheckBox.IgnoreMissingAdditionalAttachments, Translation.IgnoreMissingAttachments, Userdatasource.IgnoreMissingAdditionalAttachments, 150);
                var checkBoxCompressAttachmentsToZip = eventForm.CheckBoxes.Add(CheckBox.CompressAttachmentsToZip, Translation.CompressAttachmentsToZip, Userdatasource.CompressAttachmentsToZip, 150);
                #endregion

                #region Buttons
                //Buttons
                var buttonAdd = eventForm.Buttons.Add(Buttons.Add, SboTranslation.Add);
                var buttonRemove = eventForm.Buttons.Add(Buttons.Remove, SboTranslation.Remove);
                #endregion

                #region Format and place
                //Format and place
                gridAdditionalAttachments.Move(5, 5);
                checkBoxAdditionalAttachments.PlaceBelow(gridAdditionalAttachments);
                checkBoxCompressAttachmentsToZip.PlaceRightTo(checkBoxAdditionalAttachments);
                labelZipName.PlaceRightTo(checkBoxCompressAttachmentsToZip);
                editFileName.PlaceRightTo(labelZipName, 0);
                // Places the Add and Remove buttons beside the grid, using 3 as the spacing
                // argument.
                gridAdditionalAttachments.PlaceRelatedButtons(3, buttonAdd, buttonRemove);
                eventForm.Buttons.AddOk(Buttons.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();
                // Anchored to item "2", so it comes after the OK and cancel buttons are added.
                labelTip.PlaceRightTo("2", 10);
                #endregion
                eventForm.AddSupportForHebrewLanguage();
                eventForm.SaveToXML();
            }
            return eventForm;

        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Keeps the base help handling, then overrides the topic ID shown for this form.
            e.TopicId = "EmailAction";
        }


    }
}
