/*
 * Shows the add-on's log entries in a SAP Business One grid, filtered by three checkboxes (error,
 * warning, information) and by the current database. OpenForm gets the form from DesignForm, ticks
 * all three filters and calls FillEventLog. FillEventLog reads matching entries from
 * Log.DefaultLog, copies them into the form's data table and then calls FormatEventLog to set
 * column titles and the type combo. EventItem handles checkbox clicks, the archive, clear and
 * open-folder buttons, and grid clicks, and reloads through FillEventLog after a filter change or
 * a confirmed archive or clear. The nested constant structs hold the item IDs that the form
 * designer and the event handlers share.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItemCollections;

namespace Config.View
{
    public class EventLogForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the form type when the form is built, as the key under which its layout is
        /// loaded and saved as XML, and as the filter that makes EventItem ignore events from other
        /// forms.
        /// </summary>
        public const string FormType = "BOY_B1UP_EVENTLOG";

        /// <summary>
        /// Passed to ExternalLauncher.Run with the log folder path as its argument.
        /// </summary>
        private const string WindowsExplorerExecuteable = "explorer.exe";

        /// <summary>
        /// Produces 16 characters, which fits the 20-character Date column created in DesignForm.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm";

        /// <summary>
        /// Used only as a namespace for the data table and column IDs; it is unrelated to the
        /// B1DataTable type used at run time.
        /// </summary>
        private struct DataTable
        {
            public struct EventLog
            {
                public const string Uid = "BOY_1";

                /// <summary>
                /// Column IDs shared by DesignForm, which creates them, FillEventLog, which writes
                /// them, FormatEventLog, which titles them, and the double-click handler, which
                /// reads them.
                /// </summary>
                public struct Columns
                {
                    public const string Message = "BOY_1a";

                    public const string Source = "BOY_1b";

                    public const string Type = "BOY_1c";

                    public const string EventId = "BOY_1d";

                    public const string Category = "BOY_1e";

                    public const string Date = "BOY_1f";

                    public const string User = "BOY_1g";

                    public const string Database = "BOY_1h";
                }
            }
        }

        private struct Grid
        {
            public const string EventLog = "BOY_2";
        }

        private struct Checkbox
        {
            public const string Information = "BOY_5";

            public const string Warning = "BOY_6";

            public const string Error = "BOY_7";
        }

        private struct StaticText
        {
            public const string Tip = "BOY_15";
        }

        /// <summary>
        /// One-character user data sources bound to the three checkboxes; FillEventLog reads them
        /// through ValueAsBoolean to build the log filter.
        /// </summary>
        private struct UserdataSource
        {
            public const string Information = "BOY_11";

            public const string Warning = "BOY_12";

            public const string Error = "BOY_13";
        }

        private struct Buttons
        {
            public const string Clear = "BOY_3";

            public const string Archive = "BOY_4";

            public const string OpenEventLogFolder = "BOY_14";
        }

        /// <summary>
        /// Sets DefinedFormType to the same form type that DesignForm uses.
        /// </summary>
        public EventLogForm(AddonData addonData) : base(addonData)
        {
            this.DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, whatever the form type.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Any of the three filter checkboxes reloads the grid from the current checkbox
                // values.
                if (pVal.IsItemPressed(EventLogForm.Checkbox.Information) || pVal.IsItemPressed(EventLogForm.Checkbox.Error) || pVal.IsItemPressed(EventLogForm.Checkbox.Warning))
                {
                    FillEventLog(eventForm);
                }
                else if (pVal.IsItemPressed(EventLogForm.Buttons.Archive))
                {
                    // Archiving happens only if the user confirms the prompt; the grid is then
                    // reloaded so it shows what is left in the log.
                    if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToArchiveTheCurrentEventlog))
                    {
                        Log.DefaultLog.Archive();
                        Notification.MessageBox(LRF.Translation.ArchiveComplete);
                        FillEventLog(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(EventLogForm.Buttons.Clear))
                {
                    // Clearing also needs confirmation and is followed by a reload, so the grid
                    // never keeps rows that are no longer in the log.
                    if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToClearTheCurrentEventlog))
                    {
                        Log.DefaultLog.Clear();
                        Notification.MessageBox(LRF.Translation.ClearComplete);
                        FillEventLog(eventForm);
                    }
                }
                else if (pVal.IsItemPressed(EventLogForm.Buttons.OpenEventLogFolder))
                {
                    // The directory part of the log file's path, so Explorer opens the folder that
                    // contains the log and not the file itself.
                    string pathToEventLogFolder = System.IO.Path.GetDirectoryName(Log.DefaultLog.Path);

                    ExternalLauncher.Run(WindowsExplorerExecuteable, pathToEventLogFolder);
                }
                else if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.ItemUID == EventLogForm.Grid.EventLog && !pVal.BeforeAction && pVal.Row != -1 && pVal.ColUID != "RowsHeader")
                {
                    eventForm.Grids[EventLogForm.Grid.EventLog].Rows.SelectedRows.Add(pVal.Row);
                }
                else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ItemUID == EventLogForm.Grid.EventLog && !pVal.BeforeAction && pVal.Row != -1)
                {
                    // A double click on a data row shows its date, type and full message in a
                    // message box.
                    B1DataTable evenLogDT = eventForm.DataTables[EventLogForm.DataTable.EventLog.Uid];
                    string date = evenLogDT.GetValueAsString(EventLogForm.DataTable.EventLog.Columns.Date, pVal.Row);
                    // FillEventLog stores the type as the integer value of LogEntryType, so
                    // casting it back gives the enum name in the message text.
                    LogEntryType messageType = (LogEntryType)evenLogDT.GetValueAsInteger(EventLogForm.DataTable.EventLog.Columns.Type, pVal.Row);
                    string errorMessage = evenLogDT.GetValueAsString(EventLogForm.DataTable.EventLog.Columns.Message, pVal.Row);

                    Notification.MessageBox(date + " - " + messageType + Environment.NewLine + errorMessage);
                }
            }
        }

        /// <summary>
        /// Builds or loads the form, sets every filter to true so the first view lists all entry
        /// types, and then fills the grid.
        /// </summary>
        public static void OpenForm()
        {
            B1Form form = EventLogForm.DesignForm();
            // The form stays frozen while the title and data sources change; the freeze ends
            // before the fill, because FillEventLog freezes the form itself.
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                form.UserDatasources[UserdataSource.Error].ValueAsBoolean = true;
                form.UserDatasources[UserdataSource.Warning].ValueAsBoolean = true;
                form.UserDatasources[UserdataSource.Information].ValueAsBoolean = true;
            }

            EventLogForm.FillEventLog(form);
        }

        /// <summary>
        /// Runs after every fill, so it has to be safe to repeat.
        /// </summary>
        private static void FormatEventLog(B1Form f)
        {
            B1Grid b1Grid = f.Grids[EventLogForm.Grid.EventLog];
            GridEditTextColumnCollection gridEditTextColumnCollection = b1Grid.EditTextColumns;

            // Titles come from two translation sources, the SBO ones for standard terms and the
            // add-on's own for the rest.
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.Date].Title = SBO.QuariFen.LRF.SboTranslation.Date;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.Message].Title = SBO.QuariFen.LRF.SboTranslation.Message;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.EventId].Title = LRF.Translation.EventId;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.Source].Title = LRF.Translation.Source;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.Category].Title = SBO.QuariFen.LRF.SboTranslation.Category;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.Database].Title = LRF.Translation.Database;
            gridEditTextColumnCollection[EventLogForm.DataTable.EventLog.Columns.User].Title = SBO.QuariFen.LRF.SboTranslation.User;

            B1GridColumnComboBox comboBox = b1Grid.ComboBoxColumns[EventLogForm.DataTable.EventLog.Columns.Type];
            comboBox.Title = SBO.QuariFen.LRF.SboTranslation.Type;
            // The valid values are added only while the combo has none, so repeated calls from
            // FillEventLog do not add them again.
            if (comboBox.ValidValues.Count == 0)
            {
                // Keys are the LogEntryType integers as strings, matching the values FillEventLog
                // writes into the Type column; with cdt_Description the grid shows the translated
                // name instead of the number.
                Dictionary<string, string> validValues = new Dictionary<string, string>
                {
                    {
                        Convert.ToInt32(LogEntryType.Error).ToString(),
                        SBO.QuariFen.LRF.SboTranslation.Error
                    },
                    {
                        Convert.ToInt32(LogEntryType.Information).ToString(),
                        SBO.QuariFen.LRF.SboTranslation.Information
                    },
                    {
                        Convert.ToInt32(LogEntryType.Unknown).ToString(),
                        LRF.Translation.Unknown
                    },
                    {
                        Convert.ToInt32(LogEntryType.Warning).ToString(),
                        SBO.QuariFen.LRF.SboTranslation.Warning
                    }
                };
                comboBox.SetValidValues(validValues);
                comboBox.DisplayType = BoComboDisplayType.cdt_Description;
            }

            b1Grid.AutoResizeColumns();
        }

        /// <summary>
        /// Builds a LogFilter from the three checkbox data sources and the current database, then
        /// replaces the whole content of the data table with the matching entries.
        /// </summary>
        private static void FillEventLog(B1Form f)
        {
            bool showError = f.UserDatasources[EventLogForm.UserdataSource.Error].ValueAsBoolean;
            bool showWarning = f.UserDatasources[EventLogForm.UserdataSource.Warning].ValueAsBoolean;
            bool showInformation = f.UserDatasources[EventLogForm.UserdataSource.Information].ValueAsBoolean;
            // Only entries for the database the add-on is connected to are requested.
            string database = Addon.CurrentDatabaseName;
            LogFilter logFilter = new LogFilter
            {
                IncludeEventTypeError = showError,
                IncludeEventTypeInformation = showInformation,
                IncludeEventTypeWarning = showWarning,
                Database = database
            };
            LogEntryCollection entries = Log.DefaultLog.GetEntries(logFilter);
            B1DataTable eventLogDT = f.DataTables[EventLogForm.DataTable.EventLog.Uid];
            using (f.Freeze())
            {
                // All old rows are removed and one row is added per entry in a single call, so the
                // loop can write each entry by its index i.
                eventLogDT.Rows.Clear();
                eventLogDT.Rows.Add(entries.Count);
                for (int i = 0; i < entries.Count; i++)
                {
                    // Updates the status bar on every tenth row. For example, with 25 entries it
                    // shows 1, 11 and 21 of 25, because i + 1 is displayed.
                    if (i % 10 == 0)
                    {
                        Notification.StatusbarWarning(string.Format(LRF.Translation.LoadingEventlogPleaseWait, i + 1, entries.Count));
                    }

                    string message = entries[i].Message;
                    // Messages longer than 64000 characters are cut to their first 64000
                    // characters before they are stored.
                    if (message.Length > 64000)
                    {
                        message = message.Substring(0, 64000);
                    }

                    string source = entries[i].Source;
                    // Sources longer than 100 characters are cut to their first 100 characters.
                    if (source.Length > 100)
                    {
                        source = source.Substring(0, 100);
                    }

                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Message, i, message);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Category, i, entries[i].Category);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Database, i, entries[i].Database);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.User, i, entries[i].User);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Date, i, entries[i].DateTime.ToString(EventLogForm.DateTimeFormat));
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.EventId, i, entries[i].EventId);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Source, i, source);
                    eventLogDT.SetValue(EventLogForm.DataTable.EventLog.Columns.Type, i, (int)entries[i].Type);
                }
                // Formatting runs inside the freeze, after the rows are written.
                EventLogForm.FormatEventLog(f);
            }
            // Reports success once the table is filled, even when the filter matched no entries.
            Notification.StatusbarSuccess(LRF.Translation.EventLogLoaded);
        }

        /// <summary>
        /// Loads the stored form layout if one exists; otherwise builds the form in code and saves
        /// it, so later calls take the XML path and skip this block.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form b1Form = B1Form.GetFromXml(FormType);
            if (b1Form == null)
            {
                b1Form = new B1Form(LRF.Translation.EventLog, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);
                b1Form.UserDatasources.Add(EventLogForm.UserdataSource.Information, BoDataType.dt_SHORT_TEXT, 1);
                b1Form.UserDatasources.Add(EventLogForm.UserdataSource.Warning, BoDataType.dt_SHORT_TEXT, 1);
                b1Form.UserDatasources.Add(EventLogForm.UserdataSource.Error, BoDataType.dt_SHORT_TEXT, 1);

                B1StaticText tipText = b1Form.StaticTexts.Add(EventLogForm.StaticText.Tip, LRF.Translation.TipDoubleclickOnALineToSeeDetails, 300);

                // Every column except Message is alphanumeric with a fixed length; Message uses
                // ft_Text.
                B1DataTable b1DataTable = b1Form.DataTables.Add(EventLogForm.DataTable.EventLog.Uid);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Date, BoFieldsType.ft_AlphaNumeric, 20);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Type, BoFieldsType.ft_AlphaNumeric, 50);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.User, BoFieldsType.ft_AlphaNumeric, 100);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Database, BoFieldsType.ft_AlphaNumeric, 254);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Message, BoFieldsType.ft_Text, -1);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Source, BoFieldsType.ft_AlphaNumeric, 254);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.Category, BoFieldsType.ft_AlphaNumeric, 20);
                b1DataTable.Columns.Add(EventLogForm.DataTable.EventLog.Columns.EventId, BoFieldsType.ft_AlphaNumeric, 20);

                // The grid is bound to the event log data table, so writing to the table is how
                // FillEventLog fills the grid.
                B1Grid b1Grid = b1Form.Grids.Add(EventLogForm.Grid.EventLog, b1DataTable, 770, 390, BoMatrixSelect.ms_Auto);

                b1Grid.Enabled = false;

                B1CheckBox errorBox = b1Form.CheckBoxes.Add(EventLogForm.Checkbox.Error, SBO.QuariFen.LRF.SboTranslation.Error, EventLogForm.UserdataSource.Error);
                B1CheckBox warningBox = b1Form.CheckBoxes.Add(EventLogForm.Checkbox.Warning, SBO.QuariFen.LRF.SboTranslation.Warning, EventLogForm.UserdataSource.Warning);
                B1CheckBox informationBox = b1Form.CheckBoxes.Add(EventLogForm.Checkbox.Information, SBO.QuariFen.LRF.SboTranslation.Information, EventLogForm.UserdataSource.Information);

                // The Error checkbox is anchored at 5,5, the other two checkboxes follow to its
                // right, and the grid sits 10 below them.
                errorBox.Move(5, 5);
                warningBox.PlaceRightTo(errorBox);
                informationBox.PlaceRightTo(warningBox);
                b1Grid.PlaceBelow(errorBox, 10);

                // Archive sits at the bottom right, Clear to its left and the open-folder button
                // to the left of Clear.
                b1Form.Buttons.AddBottomRight(EventLogForm.Buttons.Archive, LRF.Translation.Archive);
                B1Button clearButton = b1Form.Buttons.Add(EventLogForm.Buttons.Clear, LRF.Translation.Clear);
                B1Button openEventLogFolderButton = b1Form.Buttons.Add(EventLogForm.Buttons.OpenEventLogFolder, LRF.Translation.OpenEventLogFolder, 150);
                openEventLogFolderButton.LinkTo(clearButton);

                clearButton.PlaceLeftTo(EventLogForm.Buttons.Archive);
                openEventLogFolderButton.PlaceLeftTo(clearButton);

                // Adds the button with item ID "2" and the Cancel caption; the tip text is then
                // placed 5 above it.
                b1Form.Buttons.AddOk("2", SBO.QuariFen.LRF.SboTranslation.Cancel);

                tipText.PlaceAboveEx("2", 5);

                b1Form.AddSupportForHebrewLanguage();
                // Saves the finished layout so that GetFromXml finds it on the next open.
                b1Form.SaveToXML();
            }

            return b1Form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Sets the help topic after the base handler, so this topic ID is the one that
            // remains.
            e.TopicId = "OtherOptions";
        }
    }
}
