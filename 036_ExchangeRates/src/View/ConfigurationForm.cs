/*
 * Builds and drives the exchange rate configuration screen. The upper fields are bound to one
 * settings record in the @BOY_EXCHANGE_CONFIG table. A server pane holds its values only in user
 * data sources and stores them as a recurring schedule instead. Opening the form loads the "Setup"
 * record, fills both combo boxes, then copies any existing schedule into the pane. On save the
 * pane is validated and turned into a schedule, or the schedule is removed when disabled, before
 * the bound record is written back, so the schedule id lands in the same record. The source combo
 * toggles a small credentials button that opens CredentialsDialog, which writes a user name back
 * into this form.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using ExchangeRates.Model;
using ExchangeRates.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using Shared.Control;
using Shared.Model;
using ExchangeRates.LRF;

namespace ExchangeRates.View
{
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Converts between interval combo keys and RecuringTypeEnum in both directions and
        /// supplies the interval combo's valid values.
        /// </summary>
        private readonly IntervalController _intervalController;
        /// <summary>
        /// Supplies the valid values of the source combo box.
        /// </summary>
        private readonly RateProviderController _rateProviderController;

        /// <summary>
        /// Item UIDs of the edit fields; the UIDs in these structs are the keys every item and data
        /// source lookup on the form uses, so changing one changes which item a lookup reaches.
        /// </summary>
        public struct EditText
        {
            public const string Rounding = "BOY_6";

            public const string FillMissingDays = "BOY_7";

            public const string DeviationWarningPercentage = "BOY_8";

            public const string ProcentageFee = "BOY_14";

            public const string DirectFee = "BOY_15";

            public const string SetInFuture = "BOY_16";

            public const string RunTimeHour = "BOY_20";

            public const string RunTimeMin = "BOY_21";

            public const string ServerDayInMonth = "BOY_23";

            public const string SucessEmail = "BOY_30";

            public const string ErrorEmail = "BOY_31";
        }

        /// <summary>
        /// Keys of the user data sources holding the server pane values, which are not bound to the
        /// table and are saved through the recurring schedule instead.
        /// </summary>
        private struct UserdataSource
        {
            public const string ServerEnabled = "BOY_24";

            public const string SuccessEmail = "BOY_32";

            public const string ErrorEmail = "BOY_33";

            public const string ServerRunTimeMinute = "BOY_34";

            public const string ServerRunTimeHour = "BOY_36";

            public const string ServerDayInMonth = "BOY_35";

            public const string KillIfFinished = "BOY_38";

            public const string RetryCountBeforeKill = "BOY_39";
        }

        private struct Rectangle
        {
            public const string Server = "BOY_27";
        }

        private struct Checkbox
        {
            public const string ServerUpdateAlways = "BOY_36";

            public const string Enabled = "BOY_25";

            public const string DoNotSetRatesWhenUserLogIn = "BOY_37";
        }

        private struct StaticText
        {
            public const string Source = "BOY_1";

            public const string Rounding = "BOY_2";

            public const string Interval = "BOY_3";

            public const string FillMissingDays = "BOY_4";

            public const string DeviationWarningPercentage = "BOY_5";

            public const string ProcentageFee = "BOY_11";

            public const string DirectFee = "BOY_12";

            public const string SetInFuture = "BOY_13";

            public const string ServerSetup = "BOY_26";

            public const string ServerRunTime = "BOY_18";

            public const string TimeSeperator = "BOY_19";

            public const string ServerDayInMonth = "BOY_22";

            public const string SuccessEmail = "BOY_28";

            public const string ErrorEmail = "BOY_29";
        }

        /// <summary>
        /// Items added with AddToPane at this level appear only while the form's PaneLevel is 1,
        /// which is how the server section is shown or hidden.
        /// </summary>
        private struct PaneLevels
        {
            public const int Server = 1;
        }

        private struct Combobox
        {
            public const string Source = "BOY_9";

            public const string Interval = "BOY_10";
        }

        private struct Button
        {
            public const string CredentialsDialog = "BOY_B1";

            public const string SetRatesNow = "BOY_17";
        }

        /// <summary>
        /// Serves both as the form type and as the menu UID that EventMenu reacts to.
        /// </summary>
        public const string FormType = "BOY_EXCHANGE_CONFIG";
        /// <summary>
        /// Executable path and component name stored in every schedule SaveSchedule builds.
        /// </summary>
        private const string ServerPath = "\\Components\\Exchange rates\\ExchangeRateComponent.exe";
        private const string ComponentName = "Exchange rates";

        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            _intervalController = new IntervalController();
            _rateProviderController = new RateProviderController();
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Checks run in a fixed order and the first three return, so one event triggers at most
        /// one of these actions after the base handling.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" pressed in update mode saves; UpdateConfiguration sets BubbleEvent to
                // false to cancel the save when validation fails.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Pressed))
                {
                    UpdateConfiguration(pVal, eventForm);
                    return;
                }

                // Sets the currency rates immediately, then activates the exchange rates and
                // indexes menu entry.
                if (pVal.IsItemPressed(Button.SetRatesNow))
                {
                    CurrencyRateController.SetCurrencyRates();
                    B1MenuItem.Favorits.ExchangeRatesAndIndexes.Activate();
                    return;
                }

                // A new source selection may show the credentials button and open the dialog at
                // once.
                if (pVal.IsComboSelect(Combobox.Source))
                {
                    HandleComboboxSelect(eventForm);
                    return;
                }

                // A click and a double click on the enabled checkbox both re-evaluate which pane
                // is shown.
                if (pVal.IsClick(Checkbox.Enabled, EventState.Pressed))
                {
                    ValidateServerEnabled(eventForm);
                }
                else if (pVal.IsItemPressed(Button.CredentialsDialog))
                {
                    OpenCredentialsDialog(eventForm);
                }
                else if (pVal.IsDoubleClick(Checkbox.Enabled, EventState.Pressed))
                {
                    ValidateServerEnabled(eventForm);
                }
            }
        }

        /// <summary>
        /// Passes this form's UniqueID so the dialog can find it again to write the name back, and
        /// the stored user name as the starting value.
        /// </summary>
        private static void OpenCredentialsDialog(B1Form eventForm)
        {
            CredentialsDialog.OpenForm(eventForm.UniqueID, eventForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].GetValueAsString("U_BOY_USER"));
        }

        /// <summary>
        /// Shows the 14 wide credentials button and narrows the combo from 150 to 135 for source
        /// values 9 and 18, and hides the button and restores 150 otherwise. isFormOpening
        /// suppresses opening the dialog during form setup, so it only pops up on a user selection.
        /// </summary>
        private static void HandleComboboxSelect(B1Form eventForm, bool isFormOpening = false)
        {
            B1ComboBox comboBoxSource = eventForm.ComboBoxes[Combobox.Source];
            // Reads the bound U_BOY_SRC value as an integer, not the position in the list.
            int selectedIndex = comboBoxSource.GetDataSourceValueAsInteger();
            if (selectedIndex == 9 || selectedIndex == 18)
            {
                eventForm.Buttons[Button.CredentialsDialog].Visible = true;
                comboBoxSource.Width = 135;
                if (!isFormOpening)
                    OpenCredentialsDialog(eventForm);
            }
            else
            {
                eventForm.Buttons[Button.CredentialsDialog].Visible = false;
                comboBoxSource.Width = 150;
            }
        }

        /// <summary>
        /// Sets pane 0 when the enabled flag reads true and pane 1 when it reads false, the inverse
        /// of the stored value; the pane matches the checkbox only if the value is read before the
        /// click toggles it.
        /// </summary>
        private void ValidateServerEnabled(B1Form eventForm)
        {
            eventForm.PaneLevel = eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean ? 0 : PaneLevels.Server;
        }

        /// <summary>
        /// Copies the schedule stored under this record's config id into the server pane and shows
        /// that pane; a schedule existing is what marks the server option as enabled on opening.
        /// </summary>
        private void SetScheduleInformation(B1Form f)
        {
            string configId = f.DBDatasources["@BOY_EXCHANGE_CONFIG"].GetValueAsString("U_BOY_CONFID");
            RecurringSchedule schedule = new RecurringScheduleController().Get(configId);
            if (schedule != null)
            {
                f.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger = schedule.DayInMonth;
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = schedule.StartDate.Hour;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = schedule.StartDate.Minute;
                f.UserDatasources[UserdataSource.SuccessEmail].ValueAsString = schedule.SuccessEmail;
                f.UserDatasources[UserdataSource.ErrorEmail].ValueAsString = schedule.ErrorEmail;
                f.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean = schedule.KillIfNotFinished;
                f.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger = schedule.RetryCountBeforeKill;

                B1ComboBox itervalCombox = f.ComboBoxes[Combobox.Interval];
                // Only Daily and Monthly are mapped; any other type leaves the interval combo at
                // the value loaded from the table.
                switch (schedule.RecuringType)
                {
                    case RecuringTypeEnum.Daily:
                        itervalCombox.SetDatasourceValue(_intervalController.ConvertRecurringTypeToIntervalKey(RecuringTypeEnum.Daily));
                        break;
                    case RecuringTypeEnum.Monthly:
                        itervalCombox.SetDatasourceValue(_intervalController.ConvertRecurringTypeToIntervalKey(RecuringTypeEnum.Monthly));
                        break;
                }
                f.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean = true;
                f.PaneLevel = PaneLevels.Server;
            }
            else
            {
                // Without a schedule: defaults to day 1 at 00:00 and gives the in-memory record a
                // fresh GUID as config id, which is stored only if the user saves; the enabled
                // flag and pane level are left as they are.
                f.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger = 1;
                f.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger = 0;
                f.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger = 0;
                f.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_CONFID", Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Opens the form in the before phase of the menu event whose UID equals FormType.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string eventType = pVal.MenuUID;

            if (eventType == FormType && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Validates and saves the server schedule or removes it, then writes the bound record.
        /// Example: hour 24 or minute 60 is rejected, day 0 or 32 is rejected, day 31 passes for
        /// every month. Each failure shows a status bar error and sets BubbleEvent to false, which
        /// stops the update with nothing saved.
        /// </summary>
        private void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.UserDatasources[UserdataSource.ServerEnabled].ValueAsBoolean)
            {
                int serverRunTimeHour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
                int serverRunTimeMins = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
                int serverDayInMonth = eventForm.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger;
                
                // These bounds also keep the DateTime built in SaveSchedule from throwing on an
                // out-of-range hour or minute.
                if (serverRunTimeHour < 0 || serverRunTimeHour > 23 ||
                    serverRunTimeMins < 0 || serverRunTimeMins > 59)
                {
                    Notification.StatusbarError(Translation.InvalidServerRunTime);
                    pVal.BubbleEvent = false;
                    return;
                }
                
                if (serverDayInMonth <= 0 || serverDayInMonth > 31)
                {
                    Notification.StatusbarError(Translation.InvalidServerDayInTheMonth);
                    pVal.BubbleEvent = false;
                    return;
                }
                
                // The error email is required while the success email may stay empty.
                if (string.IsNullOrEmpty(eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString))
                {
                    Notification.StatusbarError(Translation.PleaseProvideAnErrorEmail);
                    pVal.BubbleEvent = false;
                    return;
                }
                
                SaveSchedule(eventForm);
            }
            else
            {
                // When disabled, any schedule under the current id is removed and the id is
                // blanked, so a later enable makes SaveSchedule create a new GUID.
                string configId = eventForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].GetValueAsString("U_BOY_CONFID");
                var recurringScheduleController = new RecurringScheduleController();
                if (recurringScheduleController.Get(configId) != null)
                {
                    recurringScheduleController.Remove(configId);
                }
                eventForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_CONFID", String.Empty);
            }
            // Runs after the schedule step so the record built from the data source already
            // carries the new or cleared U_BOY_CONFID.
            ConfigController.UpdateConfiguration(B1DBDatasource.ObjectGenerator<ExchangeRates.Model.Config>.GetCurrentRecord(eventForm));
        }

        /// <summary>
        /// Builds a RecurringSchedule from the pane values and stores it with AddOrUpdate. The
        /// start is today's date at the entered time with zero seconds, e.g. hour 6 and minute 30
        /// give today at 06:30:00; the schedule never ends (EndTypeEnum.Never, DateTime.MaxValue).
        /// </summary>
        private void SaveSchedule(B1Form eventForm)
        {
            string intervalText = eventForm.ComboBoxes[Combobox.Interval].GetDataSourceValueAsString();
            RecuringTypeEnum recurringType = _intervalController.ConvertIntervalKeyToRecurringType(intervalText);
            int serverRunTimeHour = eventForm.UserDatasources[UserdataSource.ServerRunTimeHour].ValueAsInteger;
            int serverRunTimeMins = eventForm.UserDatasources[UserdataSource.ServerRunTimeMinute].ValueAsInteger;
            DateTime startDateTimeTask = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, serverRunTimeHour, serverRunTimeMins, 0);
            int serverDayInMonth = eventForm.UserDatasources[UserdataSource.ServerDayInMonth].ValueAsInteger;
            string serverSuccessEmail = eventForm.UserDatasources[UserdataSource.SuccessEmail].ValueAsString;
            string serverErrorEmail = eventForm.UserDatasources[UserdataSource.ErrorEmail].ValueAsString;
            string serverConfigId = eventForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].GetValueAsString("U_BOY_CONFID");
            // Creates an id when the record has none and writes it back, so the schedule and the
            // saved record share it.
            if (string.IsNullOrEmpty(serverConfigId))
            {
                serverConfigId = Guid.NewGuid().ToString();
                eventForm.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_CONFID", serverConfigId);
            }
            bool serverKillIfNotFinished = eventForm.UserDatasources[UserdataSource.KillIfFinished].ValueAsBoolean;
            int serverRetryCountBeforeKill = eventForm.UserDatasources[UserdataSource.RetryCountBeforeKill].ValueAsInteger;

            // The component name fills two parameters; the remaining positional arguments are
            // fixed literals.
            var schedule = new RecurringSchedule(serverConfigId, ComponentName, ComponentName, ServerPath,
                serverDayInMonth, 0, recurringType, EndTypeEnum.Never, false, false, false, false, false, false, false,
                startDateTimeTask, DateTime.MaxValue, serverSuccessEmail, serverErrorEmail, serverKillIfNotFinished,
                serverRetryCountBeforeKill);

            new RecurringScheduleController().AddOrUpdate(schedule);
        }

        /// <summary>
        /// Loads or builds the form, fills it while frozen and redraws once with Update after the
        /// freeze is released.
        /// </summary>
        private void OpenForm()
        {
            ConfigController.GetConfiguration();

            B1Form f = DesignForm();

            using (f.Freeze())
            {
                f.AddEnviromentInformationToTitle();
                // Loads the record whose Code is "Setup" into the bound data source.
                f.DBDatasources["@BOY_EXCHANGE_CONFIG"].Query(new B1Conditions("Code", "Setup"));
                var comboBoxSource = f.ComboBoxes[Combobox.Source];
                // Both combos list value and description.
                comboBoxSource.ExpandType = BoExpandType.et_ValueDescription;
                comboBoxSource.SetValidValues(_rateProviderController.GetValidValues());
                var itervalCombox = f.ComboBoxes[Combobox.Interval];
                itervalCombox.ExpandType = BoExpandType.et_ValueDescription;
                itervalCombox.SetValidValues(_intervalController.GetValidValues());
                // Schedule data is applied first; the true flag then keeps the credentials dialog
                // from opening just because the form was opened.
                SetScheduleInformation(f);
                HandleComboboxSelect(f, true);
                f.Centrer();
            }
            f.Update();
        }

        /// <summary>
        /// Returns the saved form definition when GetFromXml finds one; otherwise builds the fixed
        /// 430 by 330 form in code and saves it to XML, so layout changes here apply only when no
        /// saved XML exists.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form f = B1Form.GetFromXml(FormType);

            if (f == null)
            {
                f = new B1Form(Translation.OnlineExchangeRateConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 430, 330, true);

                // Flags are one-character text; run time and day are long numbers and the retry
                // count a short number.
                f.UserDatasources.Add(UserdataSource.ServerEnabled, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserdataSource.SuccessEmail, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.ErrorEmail, BoDataType.dt_SHORT_TEXT, 254);
                f.UserDatasources.Add(UserdataSource.ServerRunTimeMinute, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserdataSource.ServerRunTimeHour, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserdataSource.ServerDayInMonth, BoDataType.dt_LONG_NUMBER);
                f.UserDatasources.Add(UserdataSource.KillIfFinished, BoDataType.dt_SHORT_TEXT, 1);
                f.UserDatasources.Add(UserdataSource.RetryCountBeforeKill, BoDataType.dt_SHORT_NUMBER);
                
                f.DBDatasources.Add("@BOY_EXCHANGE_CONFIG");

                // Top section labels, not assigned to any pane.
                B1StaticText staticTextSource = f.StaticTexts.Add(StaticText.Source, Translation.Source, 220);
                B1StaticText staticTextRounding = f.StaticTexts.Add(StaticText.Rounding, Translation.RoundingOffDecimals, 220);
                B1StaticText staticTextInterval = f.StaticTexts.Add(StaticText.Interval, Translation.IntervalOfCheck, 220);
                B1StaticText staticTextFillMissingDays = f.StaticTexts.Add(StaticText.FillMissingDays, Translation.FillInIndicatedDaysBackIfMissing, 220);
                B1StaticText staticTextDeviationWarning = f.StaticTexts.Add(StaticText.DeviationWarningPercentage, Translation.WarnIfDeviationFromLastRateIsAbove, 220);
                B1StaticText staticTextDirectFee = f.StaticTexts.Add(StaticText.DirectFee, Translation.AdditionalFeeDirect, 220);
                B1StaticText staticTextPercentageFee = f.StaticTexts.Add(StaticText.ProcentageFee, Translation.AdditionalFeePercentage, 220);
                B1StaticText staticTextSetInFuture = f.StaticTexts.Add(StaticText.SetInFuture, Translation.DaysSetInTheFuture, 220);
                B1StaticText staticServerSetup = f.StaticTexts.Add(StaticText.ServerSetup, Translation.ServerSetup, 220);

                // Labels added to the server pane appear only when PaneLevel is 1.
                B1StaticText staticServerRunTime = f.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ServerRunTime, Translation.ServerRunTime, 215);
                B1StaticText staticTimeSeperator = f.StaticTexts.AddToPane(PaneLevels.Server, StaticText.TimeSeperator, ":", 5);
                B1StaticText staticServerDayInMonth = f.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ServerDayInMonth, Translation.ServerDayInMonthToRun, 215);
                B1StaticText staticSuccessEmail = f.StaticTexts.AddToPane(PaneLevels.Server, StaticText.SuccessEmail, Translation.SuccessEmail + " (" + Shared.LRF.Translation.Optional + ")", 215);
                B1StaticText staticFailEmail = f.StaticTexts.AddToPane(PaneLevels.Server, StaticText.ErrorEmail, Translation.ErrorEmail, 215);


                // Top fields are bound to columns of @BOY_EXCHANGE_CONFIG, while the server pane
                // fields are bound to user data sources.
                B1ComboBox comboBoxSource = f.ComboBoxes.Add(Combobox.Source, true, "@BOY_EXCHANGE_CONFIG", "U_BOY_SRC");
                B1EditText editTextRounding = f.EditTexts.Add(EditText.Rounding, Translation.RoundingOffDecimals, "@BOY_EXCHANGE_CONFIG", "U_BOY_RND");
                B1ComboBox comboBoxInterval = f.ComboBoxes.Add(Combobox.Interval, true, "@BOY_EXCHANGE_CONFIG", "U_BOY_INT");
                B1EditText editTextMissingDays = f.EditTexts.Add(EditText.FillMissingDays, Translation.FillInIndicatedDaysBackIfMissing, "@BOY_EXCHANGE_CONFIG", "U_BOY_FM");
                B1EditText editTextDeviation = f.EditTexts.Add(EditText.DeviationWarningPercentage, Translation.WarnIfDeviationFromLastRateIsAbove, "@BOY_EXCHANGE_CONFIG", "U_BOY_DWP");
                B1EditText editTextServerRunTimeHour = f.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeHour, Translation.ServerRunTime, UserdataSource.ServerRunTimeHour, 69);
                B1EditText editTextServerRunTimeMinute = f.EditTexts.AddToPane(PaneLevels.Server, EditText.RunTimeMin, Translation.ServerRunTime, UserdataSource.ServerRunTimeMinute, 69);
                B1EditText editTextServerDayInMonth = f.EditTexts.AddToPane(PaneLevels.Server, EditText.ServerDayInMonth, Translation.ServerDayInMonthToRun, UserdataSource.ServerDayInMonth);
                B1EditText editTextDirectFee = f.EditTexts.Add(EditText.DirectFee, Translation.AdditionalFeeDirect, "@BOY_EXCHANGE_CONFIG", "U_BOY_DFEE");
                B1EditText editTextPercentageFee = f.EditTexts.Add(EditText.ProcentageFee, Translation.AdditionalFeePercentage, "@BOY_EXCHANGE_CONFIG", "U_BOY_PFEE");
                B1EditText editTextSetInFuture = f.EditTexts.Add(EditText.SetInFuture, Translation.DaysSetInTheFuture, "@BOY_EXCHANGE_CONFIG", "U_BOY_SIF");
                B1EditText editTextSuccessEmail = f.EditTexts.AddToPane(PaneLevels.Server, EditText.SucessEmail, Translation.SuccessEmail, UserdataSource.SuccessEmail);
                B1EditText editTextFailEmail = f.EditTexts.AddToPane(PaneLevels.Server, EditText.ErrorEmail, Translation.ErrorEmail, UserdataSource.ErrorEmail);

                // These two pane checkboxes are bound to table columns, unlike the other pane
                // fields, so they go into the record built on save.
                B1CheckBox CheckBoxServer = f.CheckBoxes.AddToPane(PaneLevels.Server, Checkbox.ServerUpdateAlways, Translation.AlwaysUpdateExchangeRates, "@BOY_EXCHANGE_CONFIG", "U_BOY_SUA", 300);
                B1CheckBox CheckBoxUser = f.CheckBoxes.AddToPane(PaneLevels.Server, Checkbox.DoNotSetRatesWhenUserLogIn, Translation.DoNotSetRatesOnUserLogin, "@BOY_EXCHANGE_CONFIG", "U_BOY_DNSRWULI", 300);

                f.Buttons.AddBottomRight(Button.SetRatesNow, Translation.SetRatesNow);

                // Hidden until HandleComboboxSelect shows it for certain source values.
                B1Button credentialsButton = f.Buttons.Add(Button.CredentialsDialog, "...", 14, 14);
                credentialsButton.Visible = false;

                B1Rectangle rectServer = f.Rectangles.Add(Rectangle.Server, 400, 120);
                // The enabled checkbox sits outside the pane so it stays visible and can switch
                // the pane on and off.
                B1CheckBox CheckBoxEnabled = f.CheckBoxes.Add(Checkbox.Enabled, Translation.Enabled + " " + Shared.LRF.Translation.NbServerComponentNeedToBeInstalledAndConfigured, UserdataSource.ServerEnabled, 360);
                staticTextSource.Move(5, 5);
                // Lays out the top label and field pairs in the given order, starting from the
                // source label at 5,5.
                f.PlaceItems(2, true, staticTextSource, comboBoxSource, staticTextRounding, editTextRounding, staticTextInterval,
                    comboBoxInterval, staticTextFillMissingDays, editTextMissingDays, staticTextDeviationWarning,
                    editTextDeviation, staticTextDirectFee, editTextDirectFee, staticTextPercentageFee,
                    editTextPercentageFee, staticTextSetInFuture, editTextSetInFuture);

                // The server section is chained below the last top field: header, rectangle,
                // enabled checkbox, emails, run time, day and the two checkboxes.
                staticServerSetup.PlaceBelow(staticTextSetInFuture);
                rectServer.PlaceBelow(staticServerSetup);
                CheckBoxEnabled.PlaceBelow(staticServerSetup, 10);
                CheckBoxEnabled.Move(5, 0);

                staticSuccessEmail.PlaceBelow(CheckBoxEnabled);

                f.PlaceItems(2, true, staticSuccessEmail, editTextSuccessEmail, staticFailEmail, editTextFailEmail);

                staticServerRunTime.PlaceBelow(staticFailEmail);
                editTextServerRunTimeHour.PlaceRightTo(staticServerRunTime);
                staticTimeSeperator.PlaceRightTo(editTextServerRunTimeHour, 2);
                editTextServerRunTimeMinute.PlaceRightTo(staticTimeSeperator, 5);

                staticServerDayInMonth.PlaceBelow(staticServerRunTime);
                editTextServerDayInMonth.PlaceRightTo(staticServerDayInMonth);
                CheckBoxServer.PlaceBelow(staticServerDayInMonth);

                CheckBoxUser.PlaceBelow(CheckBoxServer);
                
                credentialsButton.PlaceRightTo(comboBoxSource, -14);

                // Add help button
                f.Buttons.AddHelpButton(EditText.FillMissingDays, true);
                f.Buttons.AddHelpButton(EditText.DeviationWarningPercentage, true);
                f.Buttons.AddHelpButton(EditText.SetInFuture, true);
                f.Buttons.AddHelpButtonToPane(PaneLevels.Server, EditText.RunTimeMin, true);
                f.Buttons.AddHelpButtonToPane(PaneLevels.Server, EditText.ServerDayInMonth, true);
                // Tab order covers the top fields, then the enabled checkbox, then the server pane
                // fields.
                f.SetTabOrder(comboBoxSource, editTextRounding, comboBoxInterval, editTextMissingDays, editTextDeviation, editTextDirectFee,
                    editTextPercentageFee, editTextSetInFuture, CheckBoxEnabled, editTextSuccessEmail, editTextFailEmail, editTextServerRunTimeHour, editTextServerRunTimeMinute, editTextServerDayInMonth, CheckBoxServer, CheckBoxUser);

                f.AddSupportForHebrewLanguage();
                // Saved so later openings load from XML instead of rebuilding.
                f.SaveToXML();
            }
            return f;
        }

        /// <summary>
        /// Points help requests at a fixed topic, the same one CredentialsDialog uses.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "ExchangeRatesConfiguration";
        }
    }
}
