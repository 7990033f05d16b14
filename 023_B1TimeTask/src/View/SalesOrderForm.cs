/*
 * Adds task-linking actions to the line matrix of form type 139. When that form loads, DesignForm
 * registers a set of user data sources. A right-click in OK mode on a matrix row copies that row's
 * line and header values into those sources and adds context-menu entries, based on the line and
 * order status and on whether the line already holds a task id. The menu handlers then read the
 * values back, so a right-click must come before them. Linking opens TaskForm or TaskChooserForm,
 * unlinking and the chooser write into the line through SetTaskIdOnLine, and going to a task opens
 * TaskForm.
 */
using System;
using System.Collections.Generic;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1TimeTask.View
{
    public class SalesOrderForm : ModuleFormAdapter
    {
        public SalesOrderForm(AddonData addonData) : base(addonData) {}

        /// <summary>
        /// Dispatches the entries added in AddRightClickMenuEntries after the base handler runs. It
        /// acts only in the before-action phase, so AddTaskToOrderLine can still cancel the default
        /// handling.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.MenuUID == "BOY_38_ORDER_LINE_ADD" && pVal.BeforeAction)
            {
                AddTaskToOrderLine(pVal, eventForm);
            }
            else if (pVal.MenuUID == "BOY_38_ORDER_LINE_REM" && pVal.BeforeAction)
            {
                RemoveTaskFromOrderLine(eventForm);
            }
            else if (pVal.MenuUID == "BOY_38_GOTOTASK" && pVal.BeforeAction)
            {
                GoToTask(eventForm);
            }
        }

        /// <summary>
        /// Opens the task whose id the last right-click stored; an empty id, meaning the line is
        /// not linked, does nothing. Convert.ToInt32 throws on a non-numeric id.
        /// </summary>
        private static void GoToTask(B1Form eventForm)
        {
            string taskId = eventForm.UserDatasources[UserDataSource.ExistingTaskId].ValueAsString;

            if (!string.IsNullOrEmpty(taskId))
            {
                TaskForm.OpenForm(Convert.ToInt32(taskId));
            }
        }

        /// <summary>
        /// Passing task id 0 to SetTaskIdOnLine clears the line's task column and then clicks that
        /// form's button "1". The add and remove entries are taken off the menu first, and nothing
        /// is written when the stored task id is empty.
        /// </summary>
        private static void RemoveTaskFromOrderLine(B1Form eventForm)
        {
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");

            if (!string.IsNullOrEmpty(eventForm.UserDatasources[UserDataSource.ExistingTaskId].ValueAsString))
            {
                string parentFormUid = eventForm.UniqueID;
                int lineNum = eventForm.UserDatasources[UserDataSource.LineId].ValueAsInteger;
                SetTaskIdOnLine(0, lineNum, parentFormUid);
            }
        }

        /// <summary>
        /// Starts linking the right-clicked line to a task. If the line already carries a task id,
        /// the user must confirm through Notification.Prompt; declining leaves the link unchanged
        /// and lets the menu event continue.
        /// </summary>
        private static void AddTaskToOrderLine(B1MenuEvent pVal, B1Form eventForm)
        {
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
            B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");
            
            string existingTaskId = eventForm.UserDatasources[UserDataSource.ExistingTaskId].ValueAsString;
            bool addLinkToTask = false;

            if (!string.IsNullOrEmpty(existingTaskId))
            {
                bool result = Notification.Prompt(string.Format(Translation.LineIsAlreadyConnectedToTask, existingTaskId));
                if (result)
                    addLinkToTask = true;
            }
            else
            {
                addLinkToTask = true;
            }

            // Every input comes from the user data sources filled at right-click, not from the
            // live matrix, so the values describe the row that was clicked.
            if (addLinkToTask)
            {
                int orderDocEntry = eventForm.UserDatasources[UserDataSource.SalesDocEntry].ValueAsInteger;
                string callingFormId = eventForm.UniqueID;
                int lineNum = eventForm.UserDatasources[UserDataSource.LineId].ValueAsInteger;
                string itemCode = eventForm.UserDatasources[UserDataSource.ItemCode].ValueAsString;
                DateTime deliveryDate = eventForm.UserDatasources[UserDataSource.DeliveryDate].ValueAsDateTime;
                double quantity = eventForm.UserDatasources[UserDataSource.Quantity].ValueAsDouble;
                string description = eventForm.UserDatasources[UserDataSource.Description].ValueAsString;

                // With no task recorded for this sales order, TaskForm opens directly for a new
                // task; otherwise the chooser lists the existing tasks. Only the chooser receives
                // callingFormId, which it needs to write the chosen id back into this form's line.
                List<Model.Task> tasks = Control.TaskController.GetTasksForSalesOrder(orderDocEntry);
                if (tasks.Count == 0)
                {
                    TaskForm.OpenForm(orderDocEntry, lineNum, deliveryDate, quantity, description);
                }
                else
                {
                    TaskChooserForm.OpenForm(orderDocEntry, callingFormId, lineNum, itemCode, deliveryDate, quantity, description);
                }

                // Cancels further handling of the menu event once one of the forms has been
                // opened.
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Registers the user data sources while a form of type 139 is loading, so later
        /// right-clicks have somewhere to store line values.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "139" && pVal.IsFormLoading())
            {
                DesignForm(eventForm);
            }
        }

        /// <summary>
        /// Keys of the user data sources that carry the clicked line to the menu handlers.
        /// SetUserdatasourcesForRightClick writes them by literal ids, so a change to a value here
        /// must be repeated there.
        /// </summary>
        private struct UserDataSource
        {
            public const string LineId = "BOY_38_1";
            public const string CardCode = "BOY_38_2";
            public const string SalesDocEntry = "BOY_38_3";
            public const string ItemCode = "BOY_38_4";
            public const string ExistingTaskId = "BOY_38_5";
            public const string DeliveryDate = "BOY_38_6";
            public const string Quantity = "BOY_38_7";
            public const string Description = "BOY_38_8";
        }

        /// <summary>
        /// Adds each source in UserDataSource with its type and length. Besides form load, it also
        /// runs when filling the sources throws during a right-click.
        /// </summary>
        private static void DesignForm(B1Form eventForm)
        {
            eventForm.UserDatasources.Add(UserDataSource.LineId, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER, 8);
            eventForm.UserDatasources.Add(UserDataSource.CardCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            eventForm.UserDatasources.Add(UserDataSource.SalesDocEntry, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            eventForm.UserDatasources.Add(UserDataSource.ItemCode, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            eventForm.UserDatasources.Add(UserDataSource.ExistingTaskId, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            eventForm.UserDatasources.Add(UserDataSource.DeliveryDate, SAPbouiCOM.BoDataType.dt_DATE);
            eventForm.UserDatasources.Add(UserDataSource.Quantity, SAPbouiCOM.BoDataType.dt_QUANTITY);
            eventForm.UserDatasources.Add(UserDataSource.Description, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 100);
        }

        /// <summary>
        /// Only right-clicks on form type 139 receive the task entries.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == "139")
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        /// <summary>
        /// Writes a task id into the line whose LineNum equals lineNum on the form with formUid.
        /// Matrix rows are numbered from 1 and need not match LineNum. For that reason, each row is
        /// loaded into the RDR1 data source with GetLineData, and its LineNum is compared there.
        /// </summary>
        public static void SetTaskIdOnLine(int taskId, int lineNum, string formUid)
        {
            B1Form form = B1Form.GetForm(formUid);
            B1Matrix matrix = form.Matrixes["38"];
            B1DBDatasource lines = form.DBDatasources["RDR1"];

            for (int i = 1; i <= matrix.RowCount; i++)
            {
                matrix.GetLineData(i);
                
                if (lines.GetValueAsInteger("LineNum") == lineNum)
                {
                    try
                    {
                        // A taskId of 0 or less writes an empty string instead, which is how a
                        // line is unlinked. A failed write is only reported on the status bar.
                        if (taskId > 0)
                        {
                            matrix.Columns["U_BOY_38_TASK_ID"].SetValue(i, taskId);
                        }
                        else
                        {
                            matrix.Columns["U_BOY_38_TASK_ID"].SetValue(i, string.Empty);
                        }
                    }
                    catch (Exception exception)
                    {
                        Notification.StatusbarError(Translation.ErrorSettingTaskId + ": " + exception.Message);
                    }

                    // Stops at the first matching line; when no line matches, nothing is written.
                    break;
                }
            }

            // Button "1" is clicked whether or not a line was found and written.
            B1Button cancelButton = form.Buttons["1"];
            cancelButton.Click();
        }

        /// <summary>
        /// Rebuilds the context menu on each right-click. Entries are added only before the action
        /// with the form in OK mode; in any other case all four ids are removed, so none carries
        /// over.
        /// </summary>
        private void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            B1DBDatasource headerData = eventForm.DBDatasources["ORDR"];

            if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                string orderStatus = headerData.GetValueAsString("DocStatus");

                // Line entries need a click on matrix 38 within 1..RowCount.
                if (pVal.ItemUid == "38" && pVal.Row > 0)
                {
                    B1Matrix matrix = eventForm.Matrixes["38"];
                    if (pVal.Row <= matrix.RowCount)
                    {
                        B1DBDatasource lines = eventForm.DBDatasources["RDR1"];
                        string itemCode = matrix.Columns["1"].GetValueAsString(pVal.Row);
                        string lineStatus = matrix.Columns["40"].GetValueAsString(pVal.Row);

                        // Rows with an empty item code get no line entries.
                        if (!String.IsNullOrEmpty(itemCode))
                        {
                            matrix.GetLineData(pVal.Row);
                            int lineNum = lines.GetValueAsInteger("LineNum");
                            string existingTaskId;

                            // If the sources cannot be filled, DesignForm registers them and the
                            // fill is tried once more; a second failure is not caught.
                            try
                            {
                                existingTaskId = SetUserdatasourcesForRightClick(
                                                     eventForm, lines, headerData, lineNum);
                            }
                            catch
                            {
                                DesignForm(eventForm);
                                existingTaskId = SetUserdatasourcesForRightClick(
                                                     eventForm, lines, headerData, lineNum);
                            }

                            // Linking and unlinking need both statuses to differ from "C"; going
                            // to a linked task is offered for any status.
                            if (lineStatus != "C" && orderStatus != "C")
                            {
                                string iconFile = new FolderController(this.AddonData).GetAddonResourceFolder() +
                                                  "\\b1project_add.bmp";
                                
                                B1MenuItem.TopmenuSections.Data.AddMenuItem(
                                    "BOY_38_ORDER_LINE_ADD", Translation.LinkToTask, iconFile);
                            }

                            if (!string.IsNullOrEmpty(existingTaskId))
                            {
                                if (lineStatus != "C" && orderStatus != "C")
                                {
                                    string iconFile = new FolderController(this.AddonData).GetAddonResourceFolder() +
                                                      "\\b1project_remove.bmp";

                                    B1MenuItem.TopmenuSections.Data.AddMenuItem(
                                        "BOY_38_ORDER_LINE_REM", Translation.RemoveLinkToTask, iconFile);
                                }

                                string iconCompletedFile = new FolderController(this.AddonData).GetAddonResourceFolder() +
                                                      "\\b1project_edit.bmp";

                                B1MenuItem.TopmenuSections.Data.AddMenuItem(
                                    "BOY_38_GOTOTASK", Translation.GoToTask, iconCompletedFile);
                            }
                        }
                    }
                }

                // This entry depends only on the order status, so it can appear even when the
                // click was outside the matrix.
                if (orderStatus != "C")
                {
                    string iconToProjectFile = new FolderController(this.AddonData).GetAddonResourceFolder() +
                                               "\\b1project_add.bmp";

                    B1MenuItem.TopmenuSections.Data.AddMenuItem(
                        "BOY_38_ORDER_LINE_ADDM", Translation.LinkToTask + " (" + Translation.Multi + ")", iconToProjectFile);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADD");
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_ADDM");
                B1MenuItem.RemoveMenuItem("BOY_38_ORDER_LINE_REM");
                B1MenuItem.RemoveMenuItem("BOY_38_GOTOTASK");
            }
        }

        /// <summary>
        /// Copies the header's CardCode and DocEntry and the current RDR1 line into the user data
        /// sources, so GetLineData must already have loaded the clicked row. Returns the line's
        /// task id, which is empty when the line is not linked.
        /// </summary>
        private static string SetUserdatasourcesForRightClick(B1Form eventForm, B1DBDatasource lines, B1DBDatasource headerData, int lineNum)
        {
            eventForm.UserDatasources["BOY_38_1"].ValueAsInteger = lineNum;
            eventForm.UserDatasources["BOY_38_2"].ValueAsString = headerData.GetValueAsString("CardCode");
            eventForm.UserDatasources["BOY_38_3"].ValueAsString = headerData.GetValueAsString("DocEntry");
            eventForm.UserDatasources["BOY_38_4"].ValueAsString = lines.GetValueAsString("ItemCode");
            eventForm.UserDatasources["BOY_38_6"].ValueAsDateTime = lines.GetValueAsDateTime("ShipDate");
            eventForm.UserDatasources["BOY_38_7"].ValueAsDouble = lines.GetValueAsDouble("Quantity");
            eventForm.UserDatasources["BOY_38_8"].ValueAsString = lines.GetValueAsString("Dscription");
            string existingTaskId = lines.GetValueAsString("U_BOY_38_TASK_ID");
            eventForm.UserDatasources["BOY_38_5"].ValueAsString = existingTaskId;
            return existingTaskId;
        }
    }
}
