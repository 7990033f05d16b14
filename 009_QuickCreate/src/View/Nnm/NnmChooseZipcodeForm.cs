/*
 * Shows a picker of all Danish zip codes with their cities and writes the checked codes, joined as
 * text, into an edit text on another open form. OpenForm records the calling form's UID and the
 * target edit text UID in user data sources, then sets up the grid and loads every entry of
 * Denmark.ZipCodes. When Ok is pressed, ReturnValue collects the checked codes and ZipCodesString
 * turns them into at most three ranges followed by the remaining single codes. SelectBack then
 * writes that text to the target and closes the picker. Text of 2000 characters or more is refused
 * with a status bar error, and the picker stays open.
 */
using SBO.Businesslogic;

namespace QuickCreate.View.Nnm
{
    using System;
    using System.Collections.Generic;

    using SAPbouiCOM;
    using SBO.QuariFen;
    using static SBO.Businesslogic.ValidValuesHelper;
    using SBO.Businesslogic.ZipCodes;
    using static SBO.DI.B1BusinessObjects;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using QuickCreate.Control;
    using QuickCreate.Model;
    using QuickCreate.Model.Nnm;

    using BoEventTypes = SAPbouiCOM.BoEventTypes;
    using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
    using System.Linq;

    public class NnmChooseZipcodeForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_23_CZF";

        #region Constructors and Destructors

        public NnmChooseZipcodeForm(AddonData addonData)
            : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        #endregion

        /// <summary>
        /// Stores the caller's form UID and edit text UID, so SelectBack knows where to write when
        /// Ok is pressed. Columns are resized after the data is loaded, so their widths fit the
        /// content.
        /// </summary>
        internal static void OpenForm(string edittextUid, string formUid)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                eventForm.UserDatasources[UserDatasources.ParentForm].ValueAsString = formUid;
                eventForm.UserDatasources[UserDatasources.EditText].ValueAsString = edittextUid;
                FormatGrid(eventForm);
                LoadData(eventForm);
                eventForm.Grids[Grids.Uid].AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Choose is the first column of the table, and ReturnValue relies on this by reading the
        /// checkbox at index 0.
        /// </summary>
        public struct Datatables
        {
            public struct ZipGrid
            {
                public const string Uid = "BOY_ZIPDT1";
                public struct Columns
                {
                    public const string Choose = "BOY_ZIPDT1_A";
                    public const string Zipcode = "BOY_ZIPDT1_B";
                    public const string City = "BOY_ZIPDT1_C";
                }
            }
        }

        private struct Buttons
        {
            public const string OkButton = "BOY_B1";
        }

        private struct Grids
        {
            public const string Uid = "BOY_G1";
        }

        private struct UserDatasources
        {
            public const string ParentForm = "BOY_UD1";
            public const string EditText = "BOY_UD2";
        }
        private static B1Form DesignForm()
        {
            /************************************************************************
             * COLS *************** 2 *************** 2 *************** 2 *************
             * 1    *          *          *          *          *          *          *
             *      * Grid1    *          *          *          *          *          *
             *      *          *          *          *          *          *          *
             * ROWS *          *          *          *          *          *          *
             * 2    *          *          *          *          *          *          *
             *      *          *          *          *          *          *          *
             * 2    *          *          *          *          *          *          *
             * 3    *          *          *          *          *          *          *
             * 4    *          *          *          *          *          *          *
             * 5    *          *          *          *          *          *          *
             * 6    *          *          *          *          *          *          *
             ***********************************************************************/
            var eventForm = B1Form.GetFromXml(FormType);
            // The form is built in code only when no saved XML design is found. SaveToXML stores
            // the design for later opens.
            if (eventForm == null)
            {
                eventForm = new B1Form("Choose zipcodes", FormType, BoFormBorderStyle.fbs_Sizable, 400, 400);

                /* Userdatasources */
                eventForm.UserDatasources.Add(UserDatasources.ParentForm, BoDataType.dt_SHORT_TEXT, 100);
                // These sources hold the parent form UID, up to 100 characters, and the edit text
                // UID, up to 20.
                eventForm.UserDatasources.Add(UserDatasources.EditText, BoDataType.dt_SHORT_TEXT, 20);

                /* Grid */
                var gridDataTable = eventForm.DataTables.Add(Datatables.ZipGrid.Uid);

                var gridDataTableColumns = gridDataTable.Columns;
                // A single character holds the checkbox state, and "Y" means checked.
                gridDataTableColumns.Add(Datatables.ZipGrid.Columns.Choose, BoFieldsType.ft_AlphaNumeric, 1);
                gridDataTableColumns.Add(Datatables.ZipGrid.Columns.Zipcode, BoFieldsType.ft_Integer, 4);/* Zipcode */
                gridDataTableColumns.Add(Datatables.ZipGrid.Columns.City, BoFieldsType.ft_AlphaNumeric, 100);


                // The grid allows only one selected row at a time. Codes are chosen through the
                // checkboxes.
                eventForm.Grids.Add(Grids.Uid,gridDataTable, 380, 325, BoMatrixSelect.ms_Single);

                /* Buttons */
                eventForm.Buttons.AddCancel();
                var buttonOk = eventForm.Buttons.Add(Buttons.OkButton, "Ok");
                // Item "2" is the Cancel button added just above, so Ok is placed to its left.
                buttonOk.PlaceLeftTo("2");

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Copies every key and value pair of Denmark.ZipCodes into a list and loads it into the
        /// form's data table.
        /// </summary>
        private static void LoadData(B1Form form)
        {
            string test = Denmark.GetCityFromZipcode("8464");
            var toenum = Denmark.ZipCodes.GetEnumerator();
            List<NnmZipcodeObject> nnmAddressFilter = new List<NnmZipcodeObject>();
            while (toenum.MoveNext())
            {
                // The dictionary key is the zip code as text, converted to int for the Zipcode
                // column. The value is the city.
                nnmAddressFilter.Add(new NnmZipcodeObject() {City = toenum.Current.Value, Zipcode = Convert.ToInt32(toenum.Current.Key)});
            }
            B1DataTable.LoadData(form, nnmAddressFilter);
        }

        /// <summary>
        /// Leaves the checkbox column editable and makes the zip and city columns read-only. All
        /// three columns get sortable titles.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            var gridChooseBoxColumn = form.Grids[Grids.Uid].CheckBoxColumns[Datatables.ZipGrid.Columns.Choose];
            gridChooseBoxColumn.TitleObject.Caption = "";
            gridChooseBoxColumn.TitleObject.Sortable = true;

            var zipcodeGridColumn = form.Grids[Grids.Uid].EditTextColumns[Datatables.ZipGrid.Columns.Zipcode];
            zipcodeGridColumn.Editable = false;
            zipcodeGridColumn.TitleObject.Caption = "Zipcode";
            zipcodeGridColumn.TitleObject.Sortable = true;

            var cityGridColumn = form.Grids[Grids.Uid].EditTextColumns[Datatables.ZipGrid.Columns.City];
            cityGridColumn.Editable = false;
            cityGridColumn.TitleObject.Caption = "City";
            cityGridColumn.TitleObject.Sortable = true;
        }

        #region Event Handling

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed(Buttons.OkButton))
            {
                string result = ReturnValue(eventForm);
                // Only text shorter than 2000 characters is written back.
                if (result.Length < 2000) { SelectBack(eventForm, result); }
                else
                {
                    pVal.BubbleEvent = false;
                    Notification.StatusbarError("Length must not exceed 2000 characters");
                }
                return;
            }
        }

        private string ReturnValue(B1Form eventForm)
        {
            // Takes the rows whose first column is "Y" and reads the zip code of each as an int.
            List<int> chosenZipcodes =
                eventForm.Grids[Grids.Uid].Rows.Where(x => x.GetValueAsString(0) == "Y").Select(row => row.GetValueAsInteger(Datatables.ZipGrid.Columns.Zipcode)).ToList();
            return ZipCodesString(chosenZipcodes);
        }

        /// <summary>
        /// If the parent form has been closed, nothing is written, but the picker still closes.
        /// </summary>
        private void SelectBack(B1Form eventForm, string val)
        {
            var parentformUid = eventForm.UserDatasources[UserDatasources.ParentForm].ValueAsString;
            var edittextUid = eventForm.UserDatasources[UserDatasources.EditText].ValueAsString;
            if (B1Form.IsFormOpen(parentformUid))
            {
                B1Form.GetForm(parentformUid).EditTexts[edittextUid].ValueAsString = val;
            }
            eventForm.Close();
        }

        /// <summary>
        /// Runs are found by position in the key order of Denmark.ZipCodes, not by numeric
        /// difference. Suppose 8000, 8200, 8210 and 8220 sit at positions 10 to 13 and 9000 at
        /// position 50, and the checked codes are 8000, 8200, 8210 and 9000. The runs found are
        /// positions 10 to 12, giving "8000-8210". Those codes are then removed, and the leftover
        /// 9000 is appended, giving "8000-8210, 9000". An empty list returns an empty string.
        /// </summary>
        private string ZipCodesString(List<int> zipcodes)
        {
            zipcodes.Sort();
            var allPostCodes = Denmark.ZipCodes.Keys.Select(Int32.Parse).ToList();
            var zipcodesInterval = new List<NumPair>();
            int firstnum = int.MinValue;
            int nextnum = -1;
            var pair = new NumPair();
            string sb;
            List<NumPair> resultInt;
            for (int i = 0; i < zipcodes.Count; i++)
            {
                if (i == 0)
                {
                    // The first code only anchors firstnum. Its own offset of 0 leads to the reset
                    // branch at the bottom.
                    firstnum = allPostCodes.IndexOf(zipcodes[i]);
                }
                int secondnum = allPostCodes.IndexOf(zipcodes[i]);
                // An offset of 1 from the anchor opens a pair. After that, nextnum is the offset
                // that extends the run by one more position.
                if (secondnum - firstnum == 1)
                {
                    pair.FirstIndex = firstnum;
                    pair.LastIndex = secondnum;
                    nextnum = 2;
                    if (i == zipcodes.Count - 1)
                    {
                        zipcodesInterval.Add(pair);
                    }
                }
                else if (secondnum - firstnum == nextnum)
                {
                    nextnum++;
                    pair.LastIndex = secondnum;
                    if (i == zipcodes.Count - 1)
                    {
                        zipcodesInterval.Add(pair);
                    }
                }
                else if (nextnum != -1)
                {
                    // The run is broken. The current pair is saved, and the current code becomes
                    // the anchor for the next run.
                    firstnum = allPostCodes.IndexOf(zipcodes[i]);
                    zipcodesInterval.Add(pair);
                    nextnum = -1;
                    pair = new NumPair();
                }
                else if (nextnum == -1)
                {
                    // No run was open, so the current code simply becomes the new anchor.
                    firstnum = allPostCodes.IndexOf(zipcodes[i]);
                    pair = new NumPair();
                }
            }

            // If there are more than three runs, only the three longest become ranges. The codes
            // of the other runs are listed later as single codes.
            if (zipcodesInterval.Count > 3)
            {
                resultInt = zipcodesInterval.OrderByDescending(x => x.Lenght()).Take(3).ToList();
                sb = resultInt.Aggregate(string.Empty, (x, y) => x + allPostCodes.ElementAt(y.FirstIndex) + "-" + allPostCodes.ElementAt(y.LastIndex) + ", ").TrimEnd(',',' ');
            }
            else
            {
                resultInt = zipcodesInterval;
                sb = zipcodesInterval.Aggregate(string.Empty, (x, y) => x + allPostCodes.ElementAt(y.FirstIndex) + "-" + allPostCodes.ElementAt(y.LastIndex) + ", ").TrimEnd(',',' ');
            }
            // Each code covered by an emitted range is removed from the list, so only the
            // uncovered codes are appended.
            foreach (var p in resultInt)
            {
                for (int i = p.FirstIndex; i <= p.LastIndex; i++)
                {
                    var val = allPostCodes.ElementAt(i);
                    zipcodes.Remove(val);
                }
            }
            // Each remaining code is appended after a comma. The final Trim removes the leading ",
            // " that appears when no range was written.
            var last = zipcodes.Aggregate(sb, (x,y) => x + ", " + y);
            return last.Trim(',',' ');
        }

        /// <summary>
        /// Holds the start and end positions of a run within the ordered list of all postcodes.
        /// </summary>
        private class NumPair
        {
            public int FirstIndex { get; set; }
            public int LastIndex { get; set; }
            /// <summary>
            /// Counts both ends of the run, so positions 10 to 12 give a length of 3.
            /// </summary>
            public int Lenght()
            {
                return LastIndex - FirstIndex + 1;
            }
        }
        #endregion

        /// <summary>
        /// Runs the base help handling, then sets the topic id to "QuickCreate".
        /// </summary>
        public override void ShowHelp(B1Form eventForm, SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreate";
        }
    }
}
