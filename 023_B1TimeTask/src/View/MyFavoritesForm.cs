/*
 * Lets the user keep a list of favorite tasks for one employee in a matrix bound to the
 * @BOY_38_FAV table. OpenForm builds the form or reuses the saved layout, stores the caller's form
 * uid and the employee id in user data sources, and loads that employee's rows. EventItem then
 * sends Add and Remove presses, task picks, task links and the update press to private handlers.
 * Saving flushes the matrix, gives every row that has a task to FavoritesController and reloads
 * from the table. On close, a week-sheet parent reloads its favorites and is brought to front.
 */
namespace B1TimeTask.View
{
    using System;
    using LRF;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.Events;
    using SAPbouiCOM;
    using Control;
    using SBO.UI.FormItems;
    using Model;
    using System.Linq;

    public class MyFavoritesForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. It is used to build or reuse the form from saved XML and to filter
        /// incoming events in EventItem.
        /// </summary>
        public const string FormType = "BOY_38_MYFAV";

        #region Ctor

        public MyFavoritesForm(AddonData addonData)
            : base(addonData)
        {
            // Records which form type this handler stands for. EventItem still checks FormTypeEx
            // itself before handling anything.
            this.DefinedFormType = FormType;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Dispatches item events for this form. Only the first matching branch runs for each
        /// event, in the order written.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // Base handling and the column-select block on the Hash column (BOY_M1a) of matrix
            // BOY_M1 run before the form-type guard. The helper is passed FormType along with the
            // matrix and column ids.
            pVal.DisableMatrixColumnSelectEx(FormType, "BOY_M1", "BOY_M1a");
            // Events raised by any other form stop here, after base handling.
            if (pVal.FormTypeEx != FormType) return;

            if (pVal.IsItemPressed(Button.Add))
            {
                AddLine(pVal, eventForm);
            }
            else if (pVal.IsItemPressed(Button.Remove))
            {
                RemoveLine(pVal, eventForm);
            }
            else if (pVal.IsChooseFromList("BOY_M1", "BOY_M1b","BOY_C1"))
            {
                ChooseTask(eventForm, pVal);
            }
            else if (pVal.IsColumnLinkedButtonPressed("BOY_M1", "BOY_M1b"))
            {
                GoToTask(eventForm, pVal);
            }
            else if(pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE,EventState.ES_NOTOVERRIDED))
            {
                // Item "1" pressed while the form is in update mode starts the save. In any other
                // mode this branch is skipped.
                Update(eventForm, pVal);
            }
            else if (pVal.IsFormClosing())
            {
                // Closing hands control back to the form that opened this one.
                ReturnToParentForm(eventForm);
            }
        }

        /// <summary>
        /// Finds the parent form by the uid stored in OpenForm and does nothing if that form is no
        /// longer open. A week-sheet parent reloads favorites for the stored employee so edits made
        /// here show up there. Any open parent is then selected.
        /// </summary>
        private static void ReturnToParentForm(B1Form eventForm)
        {
            string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            int employeeId = eventForm.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;

            if (B1Form.IsFormOpen(parentFormUid, false))
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                string parentFormType = parentForm.TypeEx;

                if (parentFormType == WeekSheetForm.FormType)
                {
                    WeekSheetForm.ReloadFavorites(employeeId,parentForm);
                }

                parentForm.Select();
            }
        }


        /// <summary>
        /// Saves all matrix rows for the stored employee, then reads them back from the table so
        /// the matrix shows what was stored.
        /// </summary>
        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            try
            {
                B1Matrix matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
                // Copies on-screen edits into @BOY_38_FAV. Without this, the records read next
                // would miss cell changes not yet flushed.
                matrix.FlushToDataSource();

                var dataSource = eventForm.DBDatasources["@BOY_38_FAV"];
                var records = B1DBDatasource.ObjectGenerator<Favorite>.GetRecords(dataSource);

                int employeeId = eventForm.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;
                foreach (var record in records)
                {
                    // Rows added through AddLine get the form's employee id here, so every record
                    // given to the controller belongs to the same employee.
                    record.Employee = employeeId;
                }
                // Rows with an empty TaskId, such as one added with Add but never given a task,
                // are dropped before saving. For example, rows with task ids 12, empty and 7 leave
                // two records.
                records.RemoveAll(x => x.TaskId == string.Empty);

                FavoritesController.UpdateFavorites(employeeId, records);

                // Requeries the table for this employee only, replacing the data source contents
                // with the stored rows before the matrix reloads.
                dataSource.Query(new B1Conditions("U_BOY_EMP", employeeId.ToString()));

                matrix.LoadFromDataSource();
            }
            catch (Exception e)
            {
                // Setting BubbleEvent to false stops the button press from completing, so the user
                // can correct the rows and try again. The exception message is appended to the
                // status-bar text.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.ErrorUpdatingFavorites + ": " + e.Message);
            }
        }


        /// <summary>
        /// Opens the task referenced by the row whose link was pressed.
        /// </summary>
        private static void GoToTask(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
            // Copies the pressed row into the data source's current record, so U_BOY_TASK below is
            // read from that row and not from the record that was current before.
            matrix.GetLineData(pVal.Row);
            int taskId = eventForm.DBDatasources["@BOY_38_FAV"].GetValueAsInteger("U_BOY_TASK");
            TaskForm.OpenForm(taskId);
        }

        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            // Nothing is removed unless the user confirms the prompt.
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                B1Matrix matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];

                matrix.Data.RemoveSelected(
                    pVal,
                    eventForm.DBDatasources["@BOY_38_FAV"],
                    true,
                    SboTranslation.NoLineSelected,
                    false
                    );
            }
        }

        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];

            matrix.Data.Add(
                pVal,
                eventForm.DBDatasources["@BOY_38_FAV"],
                true);
            return;
        }

        /// <summary>
        /// Fills the row where the task choose-from-list was used with the picked task's DocEntry,
        /// name and remarks. Only the first selected object (index 0) is read.
        /// </summary>
        private static void ChooseTask(B1Form eventForm, B1ItemEvent pVal)
        {
            int docEntry = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);
            string taskname = pVal.SelectedObjects.GetValueAsString("U_BOY_NAME", 0);
            string intRem = pVal.SelectedObjects.GetValueAsString("U_BOY_INT_REM", 0);
            string extRem = pVal.SelectedObjects.GetValueAsString("U_BOY_EXT_REM", 0);

            B1Matrix matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
            // Loads the row into the data source first so its other columns, such as hours and
            // transport fields, are kept when SetLineData writes the whole record back to the same
            // row.
            matrix.GetLineData(pVal.Row);

            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_38_FAV"];

            
            // The task's U_BOY_INT_REM and U_BOY_EXT_REM values go into the favorite's U_BOY_INREM
            // and U_BOY_EXREM fields.
            dataSource.SetValue("U_BOY_TASK", docEntry);
            dataSource.SetValue("U_BOY_NAME", taskname);
            dataSource.SetValue("U_BOY_EXREM", extRem);
            dataSource.SetValue("U_BOY_INREM", intRem);
            matrix.SetLineData(pVal.Row);
        }

        #endregion

        #region Show

        /// <summary>
        /// Entry point used by another form. parentFormUid is kept so ReturnToParentForm can find
        /// the caller on close, and employeeId selects whose favorites are shown and saved.
        /// </summary>
        public static void OpenForm(string parentFormUid, int employeeId)
        {
            B1Form f = DesignForm();

            try
            {
                // Freezing hides redraws while data loads. The finally block unfreezes even if the
                // query or the load throws.
                f.Freeze();

                f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                f.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger = employeeId;

                // Only rows whose U_BOY_EMP equals the employee id are loaded.
                f.DBDatasources["@BOY_38_FAV"].Query(new B1Conditions("U_BOY_EMP", employeeId.ToString()));

                B1Matrix matrix = f.Matrixes[Matrix.MyFavorites.Uid];
                matrix.LoadFromDataSource();
                matrix.AutoResizeColumns();
            }
            finally
            {
                f.UnFreeze();
            }
        }

        #endregion

        #region Design

        /// <summary>
        /// Reuses the layout saved by an earlier call when GetFromXml finds one. Otherwise it
        /// builds the form and saves it, so later opens skip the build.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.MyFavorites, FormType, width: 900, height: 400);

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.EmployeeId, BoDataType.dt_LONG_NUMBER, 11);

                form.DBDatasources.Add("@BOY_38_FAV");
                // Choose-from-list BOY_C1 picks BOY_38_TASK objects. The Task column below uses it
                // with DocEntry, which ChooseTask writes into U_BOY_TASK.
                form.ChooseFromLists.Add("BOY_C1", "BOY_38_TASK");
                
                B1Matrix matrix =
                    form.Matrixes.Add(Matrix.MyFavorites.Uid, 770, 310, BoMatrixSelect.ms_Auto);

                // Unbound Hash column. EventItem blocks column selection on it.
                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.Hash, string.Empty, 25, false, true);
                matrix.Columns.AddLinkedButton(Matrix.MyFavorites.Columns.Task, Translation.Task, 60, true, true,
                    "@BOY_38_FAV", "U_BOY_TASK", BoLinkedObject.lf_None).SetChooseFromList("BOY_C1", "DocEntry");
                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.Name, SboTranslation.Name, 100, true, true, "@BOY_38_FAV", "U_BOY_NAME");
                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.Hours, Translation.Hours, 50, true, true, "@BOY_38_FAV", "U_BOY_HOURS");

                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.TransportationUnit, Translation.TransportationUnit, 50, true, true, "@BOY_38_FAV", "U_BOY_TRANU");
                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.TransportationTime, Translation.TransportationTime, 50, true, true, "@BOY_38_FAV", "U_BOY_TRANT");

                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.InternalRemarks, Translation.InternalRemark, 100, true, true, "@BOY_38_FAV", "U_BOY_INREM");
                matrix.Columns.AddEditText(Matrix.MyFavorites.Columns.ExternalRemarks, Translation.ExternalRemark, 100, true, true, "@BOY_38_FAV", "U_BOY_EXREM");
                


                form.Buttons.Add("BOY_B1", SboTranslation.Add);
                form.Buttons.Add("BOY_B2", SboTranslation.Remove);

                
                matrix.Move(5, 5);
                
                // The Add and Remove buttons are placed relative to the matrix. Their ids match
                // the Button constants that EventItem listens for.
                matrix.PlaceRelatedButtons(5, "BOY_B1", "BOY_B2");

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }

        #endregion

        #region Help

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Replaces whatever topic the base handler set.
            e.TopicId = "WooksheetWeek";
        }

        #endregion

        /// <summary>
        /// The ids below must match the ones DesignForm passes when it creates the items, since
        /// events and lookups go by these strings.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_B1";
            public const string Remove = "BOY_B2";
        }
        private struct ChooseFromList
        {
            public const string Task = "BOY_C1";
        }

        private struct Matrix
        {
            public struct MyFavorites
            {
                public const string Uid = "BOY_M1";

                public struct Columns
                {
                    public const string Hash = "BOY_M1a";
                    public const string Task = "BOY_M1b";
                    public const string Name = "BOY_M1c";
                    public const string Hours = "BOY_M1d";
                    public const string InternalRemarks = "BOY_M1e";
                    public const string ExternalRemarks = "BOY_M1f";
                    public const string TransportationUnit = "BOY_M1gf";
                    public const string TransportationTime = "BOY_M1h";
                }
            }
        }

        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_U1";
            public const string EmployeeId = "BOY_U2";
        }
    }
}
