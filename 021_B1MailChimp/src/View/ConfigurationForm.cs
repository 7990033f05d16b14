/*
 * Shows and saves the MailChimp add-on settings in SAP Business One: the API key, the secure
 * connection and batch mode flags, and an optional daily server run. OpenForm builds or loads the
 * form, reads the "Setup" row of the @BOY_18_CONFIG table and fills the schedule fields from the
 * RecurringSchedule whose id is stored in that row. When the user updates the form, EventItem
 * calls UpdateConfiguration, which checks the schedule input and then either saves or removes the
 * schedule before it stores the configuration. Other buttons clear the cache, run a MailChimp to
 * SAP sync or open the merge tag mapping form.
 */
using System;
using System.Collections.Generic;
using SBO.UI;
using B1MailChimp.LRF;
using B1MailChimp.Control;
using SBO.QuariFen;
using SBO.UI.FormItems;
using SAPbouiCOM;
using SBO.UI.Events;
using SBO.QuariFen.Model;
using B1MailChimp.Model;
using Shared;
using Shared.Control;
using Shared.Model;

namespace B1MailChimp.View
{
    /// <summary>
    /// This form setup configuration parameters for the plugin
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id, used both to build or load the form and to filter item events in
        /// EventItem.
        /// </summary>
        public const string FormType = "BOY_18_CONF";
        /// <summary>
        /// Path of the server component, passed to the recurring schedule as the program it runs.
        /// </summary>
        private const string ServerPath = @"\Components\B1MailChimp\B1MailChimpComponent.exe";
        /// <summary>
        /// Passed twice to the RecurringSchedule constructor in SaveSchedule.
        /// </summary>
        private const string ComponentName = "B1 MailChimp";

        private struct UserdataSource
        {
            /// <summary>
            /// Same id as Checkbox.Enabled, because the Enabled checkbox is bound to this data
            /// source in DesignForm.
            /// </summary>
            public const string ServerEnabled = "BOY_14";
            public const string SuccessEmail = "BOY_15";
            public const string ErrorEmail = "BOY_16";
            public const string ServerRunTimeMinute = "BOY_17";
            public const string ServerRunTimeHour = "BOY_18";
            public const string KillIfFinished = "BOY_23";
            public const string RetryCountBeforeKill = "BOY_24";
        }
        private struct CheckBox
        {
            public const string SecureConnection = "BOY_03";
            public const string BatchMode = "BOY_CB1";
        }
        /// <summary>
        /// Ids of the buttons handled in EventItem.
        /// </summary>
        private struct Button
        {
            public const string Sync = "BOY_05";
            public const string OpenMergeConfiguration = "BOY_06";
            public const string ClearCache = "BOY_04";
        }
        /// <summary>
        /// Public ids of the edit texts; EditText.ApiKey is also the item the help button is
        /// attached to.
        /// </summary>
        public struct EditText
        {
            public const string ApiKey = "BOY_01";
            public const string RunTimeHour = "BOY_07";
            public const string RunTimeMin = "BOY_08";
            public const string SuccessEmail = "BOY_09";
            public const string ErrorEmail = "BOY_10";
        }
        /// <summary>
        /// A separate struct from CheckBox; its Enabled item shares its id with the ServerEnabled
        /// user data source.
        /// </summary>
        private struct Checkbox
        {
            public const string Enabled = "BOY_14";
        }

        /// <summary>
        /// Items added with AddToPane use this level and show only when the form's PaneLevel is set
        /// to it.
        /// </summary>
        private struct PaneLevels
        {
            public const int Server = 1;
        }
        private struct Rectangle
        {
            public const string Server = "BOY_20";
        }

        private struct StaticText
        {
            public const string ApiKey = "BOY_02";
            public const string ServerSetup = "BOY_11";
            public const string SuccessEmail = "BOY_12";
            public const string ErrorEmail = "BOY_13";
            public const string ServerRunTime = "BOY_21";
            public const string TimeSeperator = "BOY_22";
        }        


        /// <summary>
        /// Creates a new instance of the class <see cref="ConfigurationForm"/>.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            // Sets the form type this adapter handles before any event reaches it.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Occurs when an item event happens on the form.
        /// </summary>
        /// <param name="pVal">The <see cref="ItemEvent"/> associated with the form.</param>
        /// <param name="eventForm">The <see cref="B1Form"/> associated with the event.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Runs the base handling first, then acts only on events from this form type.
            base.EventItem(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" is the form's standard OK button; it is only handled here while the
                // form is in update mode, so pressing it in other modes saves no configuration.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE))
                {
                    UpdateConfiguration(pVal, eventForm);

                }
                else if (pVal.IsItemPressed(Button.ClearCache))
                {
                    // Empties the cache on demand, with no prompt.
                    CacheController.ClearAllCache();
                    Notification.StatusbarSuccess(Translation.CacheCleared);
                }
                else if (pVal.IsItemPressed(Button.Sync))
                {
                    SyncMailChimpToSap();
                }
                else if (pVal.IsItemPressed(Button.OpenMergeConfiguration)) OpenMergeTagConfiguration();
                else if (pVal.IsClick(Checkbox.Enabled))
                {
                    // Both a click and a double click on the Enabled checkbox run the same pane
                    // switch.
                    ValidateServerEnabled(pVal, eventForm);
                }
                else if (pVal.IsDoubleClick(Checkbox.Enabled))
                {
                    ValidateServerEnabled(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Opens the merge tag configuration
        /// </summary>
        private void OpenMergeTagConfiguration()
        {
            MergeTagsMapperForm.OpenForm();
        }


        /// <summary>
        /// Validates if the server is enabled
        /// </summary>
        /// <param name="pVal">The ItemEvent</param>
        /// <param name="eventForm">The form</param>
        private void ValidateServerEnabled(B1ItemEvent pVal, B1Form eventForm)
        {
            // Reads the ServerEnabled value as it stands when the event is handled; if it is false
            // the server pane (level 1) is shown, otherwise the form goes to pane 0, which hides
            // the items added to pane 1.
            if (!eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean)
            {
                eventForm.PaneLevel = PaneLevels.Server;
            }
            else
            {
                eventForm.PaneLevel = 0;
            }
        }


        /// <summary>
        /// Syncs the data
        /// </summary>
        private static void SyncMailChimpToSap()
        {
            // Nothing happens unless the user confirms the prompt.
            bool proceed = Notification.Prompt(Translation.AreYouSureYouWantToSynchronize);

            if (proceed)
            {
                Notification.StatusbarWarning(Translation.PleaseWaitWhileDoingTheSynchronization);
                // The cache is emptied before the sync runs.
                CacheController.ClearAllCache();

                SyncController.SyncMailChimpToSapEx();
            }
        }


        /// <summary>
        /// Update the configuration settings
        /// </summary>
        /// <param name="pVal">The ItemEvent</param>
        /// <param name="eventForm">The Form</param>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            // Id of the recurring schedule, kept in the configuration row; it is read before the
            // branch because the disabled path needs it to remove the schedule.
            string guid = eventForm.DBDatasources["@BOY_18_CONFIG"].GetValueAsString("U_BOY_18_CONFID");

            if (eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean)
            {
                // Hour and minute must form a valid time of day: 23:59 passes, while 24:00 or
                // 10:60 are rejected.
                int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
                int minute = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
                if ((hour < 0 || hour > 23) || (minute < 0 || minute > 59))
                {
                    Notification.StatusbarError(Translation.InvalidServerRunTime);
                    // Setting BubbleEvent to false stops the OK press, so nothing is saved and the
                    // form stays open with the invalid input.
                    pVal.BubbleEvent = false;
                    return;
                }

                // An error email is required whenever the server run is enabled; the success email
                // is optional.
                if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
                {
                    Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                    pVal.BubbleEvent = false;
                    return;
                }
                // The schedule is saved before the configuration, and SaveSchedule reads the same
                // id again from the data source.
                SaveSchedule(eventForm);
            }
            else
            {
                // With the server run turned off, any schedule stored under the id is removed.
                RecurringScheduleController recurringScheduleController = new RecurringScheduleController();
                if (recurringScheduleController.Get(guid) != null)
                {
                    recurringScheduleController.Remove(guid);
                }
                // The configuration is then stored with an empty schedule id, so the next OpenForm
                // finds no schedule and creates a new id.
                guid = string.Empty;
            }

            string apiKey = eventForm.EditTexts[EditText.ApiKey].ValueAsString;
            bool secure = eventForm.CheckBoxes[CheckBox.SecureConnection].Checked;
            bool batch = eventForm.CheckBoxes[CheckBox.BatchMode].Checked;
            // The API key and both flags come from items bound to @BOY_18_CONFIG, and the schedule
            // id is the one decided above.
            Configuration configuration = new Configuration(apiKey, secure, guid, batch);
            ConfigurationController.Instance.UpdateConfiguration(configuration);
        }


        /// <summary>
        /// Saves the schedule information
        /// </summary>
        /// <param name="eventForm"></param>
        private static void SaveSchedule(B1Form eventForm)
        {
            // No range check is done here; UpdateConfiguration checks hour and minute before it
            // calls this method.
            int hour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
            int minute = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
            bool killIfFinished = eventForm.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean;
            int retryCount = eventForm.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger;

            // The start is today at the chosen time with zero seconds; for example 2 and 0 on any
            // day give that day at 02:00:00.
            DateTime startDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour,
                                              minute, 0);
            string successEmail = eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString;
            string errorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            string guid = eventForm.DBDatasources["@BOY_18_CONFIG"].GetValueAsString("U_BOY_18_CONFID");
            // A daily schedule with no end date, so the end is set to DateTime.MaxValue; the
            // emails, the kill flag and the retry count come from the form.
            RecurringSchedule recurringSchedule = new RecurringSchedule(guid, ComponentName, ComponentName, ServerPath, 1, 0,
                                    RecuringTypeEnum.Daily, EndTypeEnum.NoEndDate, false, false, false, false, false, false, false,
                                    startDate, DateTime.MaxValue, successEmail, errorEmail, killIfFinished, retryCount);

            RecurringScheduleController recurringScheduleController = new RecurringScheduleController();
            // The id from the configuration row decides which schedule is added or updated.
            recurringScheduleController.AddOrUpdate(recurringSchedule);

        }

        /// <summary>
        /// Occurs when a menu event happens
        /// </summary>
        /// <param name="pVal">The <see cref="MenuEvent"/> associated with the form.</param>
        /// <param name="eventForm">The <see cref="B1Form"/> associated with the event.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            string mid = pVal.MenuUID;
            // The form opens on the before-action pass of the menu with this UID.
            if (mid == "BOY_18_CONFIG" && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Opens this form
        /// </summary>
        public static void OpenForm()
        {
            // The configuration is loaded before the form is built; the return value is not used
            // here.
            ConfigurationController.Instance.GetConfiguration();
            B1Form form = DesignForm();
            // Form updates are frozen while the data is loaded and released when the using block
            // ends.
            using (var freezer = form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                // Loads the single configuration row whose Code is "Setup" into the bound items.
                form.DBDatasources["@BOY_18_CONFIG"].Query(new B1Conditions("Code", "Setup"));

                // Must run after the query, because it reads the schedule id from the loaded row.
                SetScheduleInformation(form);



            }

        }

        /// <summary>
        /// Sets the schedule information
        /// </summary>
        /// <param name="f">The form</param>
        private static void SetScheduleInformation(B1Form f)
        {
            string guid = f.DBDatasources["@BOY_18_CONFIG"].GetValueAsString("U_BOY_18_CONFID");
            // Looks up the schedule by the id stored in the configuration row; an empty id gives
            // no schedule.
            RecurringSchedule recurringSchedule = new RecurringScheduleController().Get(guid);
            if (recurringSchedule != null)
            {
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = recurringSchedule.StartDate.Hour;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = recurringSchedule.StartDate.Minute;

                f.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = recurringSchedule.SuccessEmail;
                f.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = recurringSchedule.ErrorEmail;

                // A stored schedule means the server run is on, so the Enabled checkbox is ticked
                // and the server pane is shown.
                f.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean = true;

                // The kill flag on the form is filled from the schedule's KillIfNotFinished value.
                f.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean = recurringSchedule.KillIfNotFinished;
                f.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger = recurringSchedule.RetryCountBeforeKill;

                f.PaneLevel = PaneLevels.Server;
            }
            else
            {
                // With no schedule, the time defaults to 02:00 and a new GUID is written into the
                // row, so a later save has an id to store the schedule under.
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = 2;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = 0;

                f.DBDatasources["@BOY_18_CONFIG"].SetValue("U_BOY_18_CONFID", Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Designs the form
        /// </summary>
        /// <returns>B1Form</returns>
        private static B1Form DesignForm()
        {
            // Loads the saved layout for this form type if there is one; layout changes below only
            // take effect when no saved layout exists.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // Fixed small border style with the given size in pixels.
                form = new B1Form(Translation.MailChimpConfiguration, FormType,
                    BoFormBorderStyle.fbs_FixedSmall, 408, 250, true);
                form.DBDatasources.Add("@BOY_18_CONFIG");

                //Userdatasources
                form.UserDatasources.Add(UserdataSource.ServerEnabled, BoDataType.dt_SHORT_TEXT, 1);
                // The 1-character sources hold the boolean flags, and the 254-character sources
                // hold the email addresses.
                form.UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserdataSource.ServerRunTimeMinute, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserdataSource.ServerRunTimeHour, BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add(UserdataSource.KillIfFinished, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserdataSource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);



                B1StaticText staticText_apiKey = form.StaticTexts.Add(StaticText.ApiKey, Translation.ApiKey, 50);

                // The API key, secure and batch items are bound to columns of @BOY_18_CONFIG, so
                // the table query fills them and the form save writes them back.
                B1EditText editTextApiKey = form.EditTexts.Add(EditText.ApiKey, Translation.ApiKey, "@BOY_18_CONFIG", "U_BOY_18_APIKEY", 300);
                
                B1CheckBox secureConnection = form.CheckBoxes.Add(CheckBox.SecureConnection, Translation.SecureConnection, "@BOY_18_CONFIG", "U_BOY_18_SECURE", 260);

                B1CheckBox batchMode = form.CheckBoxes.Add(CheckBox.BatchMode, Translation.BatchMode, "@BOY_18_CONFIG", "U_BOY_18_BATCH", 260);

                B1Button clearCache = form.Buttons.AddBottomRight(Button.ClearCache, Translation.ClearCache);


                B1Button syncMailChimpWithSAP = form.Buttons.Add(Button.Sync, Translation.Sync, 188);

                B1Button openMergeTagConfiguration = form.Buttons.Add(Button.OpenMergeConfiguration, Translation.MergeTagMapping, 188);


                B1StaticText staticTextServerSetup = form.StaticTexts.Add(StaticText.ServerSetup, Translation.ServerSetup, 121);

                // The run time, email and separator items are added to pane 1 and only show while
                // the server pane is active.
                B1StaticText staticTextRunTime = form.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ServerRunTime, Translation.ServerRunTime, 116);
                B1StaticText textTextSeperator = form.StaticTexts.AddToPane(PaneLevels.Server, StaticText.TimeSeperator, ":", 5);
                B1StaticText staticTextSuccessEmail = form.StaticTexts.AddToPane(PaneLevels.Server, StaticText.SuccessEmail, Translation.SuccessEmail + " (" + global::Shared.LRF.Translation.Optional + ")", 116);
                B1StaticText staticTextErrorEmail = form.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ErrorEmail, Translation.ErrorEmail, 116);
                // The hour and minute edit texts are bound to the user data sources that
                // UpdateConfiguration and SaveSchedule read.
                B1EditText editTextRunTimeHour = form.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.ServerRunTimeHour, 59);
                B1EditText editTextRunTimeMin = form.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.ServerRunTimeMinute, 59);
                B1EditText editTextSuccessEmail = form.EditTexts.AddToPane(PaneLevels.Server, EditText.SuccessEmail, Translation.SuccessEmail, UserdataSource.SuccessEmail, 130);
                B1EditText editTextErrorEmail = form.EditTexts.AddToPane(PaneLevels.Server, EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail, 130);
                SBO.UI.FormItems.B1Rectangle serverPane = form.Rectangles.Add(Rectangle.Server, 380, 80);
                // The Enabled checkbox is bound to the user data source with its own id, so its
                // state is the ServerEnabled value.
                B1CheckBox checkBoxEnabled = form.CheckBoxes.Add(Checkbox.Enabled, Translation.Enabled + " " + global::Shared.LRF.Translation.NbServerComponentNeedToBeInstalledAndConfigured, Checkbox.Enabled, 360);


                // Items are placed relative to ones already placed, so this order of placement
                // matters.
                staticText_apiKey.Move(5, 5);
                editTextApiKey.PlaceRightTo(staticText_apiKey);
                secureConnection.PlaceBelow(staticText_apiKey);
                batchMode.PlaceBelow(secureConnection);
                // The clear cache button is placed to the right of the standard item "2".
                clearCache.PlaceRightTo("2", 5);

                staticTextServerSetup.PlaceBelow(batchMode);
                // The rectangle and the Enabled checkbox are both placed below the server setup
                // label, with the checkbox offset 10 so it sits inside the frame.
                serverPane.PlaceBelow(staticTextServerSetup);
                checkBoxEnabled.PlaceBelow(staticTextServerSetup, 10);
                checkBoxEnabled.Move(5, 0);
                staticTextSuccessEmail.PlaceBelow(checkBoxEnabled);
                form.PlaceItems(2, true, staticTextSuccessEmail, editTextSuccessEmail, staticTextErrorEmail, editTextErrorEmail);
                staticTextRunTime.PlaceBelow(staticTextErrorEmail);
                editTextRunTimeHour.PlaceRightTo(staticTextRunTime);
                textTextSeperator.PlaceRightTo(editTextRunTimeHour, 2);
                editTextRunTimeMin.PlaceRightTo(textTextSeperator, 5);


                // The sync and merge tag buttons go below the server frame, side by side.
                syncMailChimpWithSAP.PlaceBelow(serverPane, 10);
                openMergeTagConfiguration.PlaceRightTo(syncMailChimpWithSAP, 5);

                form.Buttons.AddHelpButtonToPane(0, EditText.ApiKey, true);
                form.AddSupportForHebrewLanguage();
                // The finished layout is saved, so later calls load it through GetFromXml instead
                // of building it again.
                form.SaveToXML();
            }
            return form;
        }


        /// <summary>
        /// Shows the help at the system online help page.
        /// </summary>
        /// <param name="eventForm">The form where the event should be triggered</param>
        /// <param name="e">A <see cref="HelpEventArgs" /> object that contian the help topic to set.</param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            // The topic is set after the base call, so it replaces any topic the base set.
            base.ShowHelp(eventForm, e);
            e.TopicId = "MailChimpConfiguration";
        }
    }
}
