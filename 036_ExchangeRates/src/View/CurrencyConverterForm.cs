/*
 * Implements a two-currency converter shown either as a regular form or as a widget: the user
 * picks From and To currencies, types an amount on either side, and the other side is computed
 * from today's rates. All state lives in the form's user data sources. EventItem sends validate,
 * combo, switch and resize events to Convert, Switch and Resize; EventMenu opens the regular form;
 * EventWidget builds the widget and restores and saves its two currency codes. GetRate gives 1 for
 * the local currency and reads the rate table otherwise.
 */
using System;
using System.Collections.Generic;
using ExchangeRates.LRF;
using ExchangeRates.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Environment = System.Environment;

namespace ExchangeRates.View
{
    public class CurrencyConverterForm : ModuleFormAdapter
    {
        /// <summary>
        /// Regular and widget forms share all item ids and handlers, and EventItem accepts events
        /// from either type.
        /// </summary>
        public const string FormType = "BOY_EXCHANGE_CONV";
        public const string WidgetFormType = "BOY_EXCHANGE_CONVWIDGET";

        public CurrencyConverterForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base handler runs first; events from other forms stop here.
            if (pVal.FormTypeEx != FormType && pVal.FormTypeEx != WidgetFormType) return;

            // Only a changed value triggers conversion, so leaving a field untouched keeps both
            // amounts.
            if (pVal.IsValidate(EditText.FromCurrencyValue) && pVal.ItemChanged)
            {
                Convert(eventForm, ConvertSource.From);
            }
            else if (pVal.IsValidate(EditText.ToCurrencyValue) && pVal.ItemChanged)
            {
                Convert(eventForm, ConvertSource.To);
            }
            else if (pVal.IsComboSelect(Combobox.FromCurrency, EventState.After) && pVal.ItemChanged)
            {
                string fromCurrency = eventForm.UserDatasources[Userdatasource.FromCurrency].ValueAsString;
                SetFromCurrencyRate(eventForm, fromCurrency);
                // Conversion starts from the From amount, so choosing a new From currency keeps
                // the typed amount and recomputes the To side.
                Convert(eventForm, ConvertSource.From); 
            }
            else if (pVal.IsComboSelect(Combobox.ToCurrency, EventState.After) && pVal.ItemChanged)
            {
                string toCurrency = eventForm.UserDatasources[Userdatasource.ToCurrency].ValueAsString;
                SetToCurrencyRate(eventForm, toCurrency);
                // Also converts from the From side: the From amount stays and the To amount
                // changes.
                Convert(eventForm, ConvertSource.From);
            }
            else if (pVal.IsItemPressed(Button.Switch))
            {
                Switch(eventForm);
            }
            else if (pVal.IsFormResized(eventForm))
            {
                Resize(eventForm);
            }
            else if (pVal.IsWidgetSettingsPressed())
            {
                Notification.StatusbarWarning(Translation.ThereAreCurrentlyNoSettingsForThisWidget);
            }
            else if (pVal.IsWidgetAboutPressed())
            {
                // The about text receives a newline and the current year as its format arguments.
                Notification.MessageBox(string.Format(Translation.AboutCurrencyConverter, Environment.NewLine, DateTime.Today.Year));
            }
        }

        private static void SetToCurrencyRate(B1Form eventForm, string toCurrency)
        {
            // The stored rate is not read by Convert, which queries both rates again.
            double rate = GetRate(toCurrency, DateTime.Today);
            eventForm.UserDatasources[Userdatasource.ToCurrencyRate].ValueAsDouble = rate;
        }

        private static void SetFromCurrencyRate(B1Form eventForm, string fromCurrency)
        {
            double rate = GetRate(fromCurrency, DateTime.Today);
            eventForm.UserDatasources[Userdatasource.FromCurrencyRate].ValueAsDouble = rate;
        }

        private void Resize(B1Form eventForm)
        {
            B1ComboBox cbFrom = eventForm.ComboBoxes[Combobox.FromCurrency];
            B1ComboBox cbTo = eventForm.ComboBoxes[Combobox.ToCurrency];
            B1Button switchBtn = eventForm.Buttons[Button.Switch];
            B1EditText etFromValue = eventForm.EditTexts[EditText.FromCurrencyValue];
            B1EditText etToValue = eventForm.EditTexts[EditText.ToCurrencyValue];
            B1StaticText stFrom = eventForm.StaticTexts[StaticText.FromWarning];
            B1StaticText stTo = eventForm.StaticTexts[StaticText.ToWarning];

            // Each combo and amount field gets half the form width minus 30; a 255-wide form gives
            // 97.
            int margin = (eventForm.Width / 2) - 30;
            cbFrom.Width = margin;
            cbTo.Width = margin;
            etFromValue.Width = margin;
            etToValue.Width = margin;

            // Order matters: the switch button is placed from the From combo, the To combo from
            // the button, and only then is the button shifted, so the To combo keeps the unshifted
            // position.
            switchBtn.PlaceRightTo(cbFrom, 3);
            cbTo.PlaceRightTo(switchBtn, 3);
            switchBtn.Move(0, 13);

            // Amount fields and warning labels are placed from their combos, so they follow the
            // new widths.
            etFromValue.PlaceBelow(cbFrom, 5);
            etToValue.PlaceBelow(cbTo, 5);

            stFrom.PlaceBelow(etFromValue);
            stTo.PlaceBelow(etToValue);
        }

        private void Switch(B1Form eventForm)
        {
            B1UserDatasource udFromCurrency = eventForm.UserDatasources[Userdatasource.FromCurrency];
            B1UserDatasource udToCurrency = eventForm.UserDatasources[Userdatasource.ToCurrency];
            B1UserDatasource udFromCurrencyRate = eventForm.UserDatasources[Userdatasource.FromCurrencyRate];
            B1UserDatasource udToCurrencyRate = eventForm.UserDatasources[Userdatasource.ToCurrencyRate];

            string fromCurrency = udFromCurrency.ValueAsString;
            string toCurrency = udToCurrency.ValueAsString;
            double fromRate = udFromCurrencyRate.ValueAsDouble;
            // All four values are read before any is written, so the swap does not overwrite one
            // side with the other.
            double toRate = udToCurrencyRate.ValueAsDouble;

            udFromCurrency.ValueAsString = toCurrency;
            udToCurrency.ValueAsString = fromCurrency;

            udFromCurrencyRate.ValueAsDouble = toRate;
            udToCurrencyRate.ValueAsDouble = fromRate;
            // Amounts are not swapped: the From amount stays and the To amount is recomputed for
            // the reversed pair.
            Convert(eventForm, ConvertSource.From);
        }

        private static void Convert(B1Form eventForm, ConvertSource source)
        {
            string fromCurrency = eventForm.UserDatasources[Userdatasource.FromCurrency].ValueAsString;
            string toCurrency = eventForm.UserDatasources[Userdatasource.ToCurrency].ValueAsString;

            // A rate of 0 counts as not set; the local currency is never 0 because GetRate returns
            // 1 for it.
            double rateFrom = GetRate(fromCurrency, DateTime.Today);
            double rateTo = GetRate(toCurrency, DateTime.Today);

            eventForm.StaticTexts[StaticText.FromWarning].Caption = rateFrom == 0 ? Translation.NoRateSet : "";
            eventForm.StaticTexts[StaticText.ToWarning].Caption = rateTo == 0 ? Translation.NoRateSet : "";

            // Without both rates, both amounts are cleared, which also keeps the division below
            // from dividing by zero.
            if (rateFrom == 0 || rateTo == 0)
            {
                eventForm.UserDatasources[Userdatasource.FromCurrencyValue].ValueAsDouble = 0;
                eventForm.UserDatasources[Userdatasource.ToCurrencyValue].ValueAsDouble = 0;
                return;
            }

            double conversionRate;

            // Example: rateFrom 0.9 and rateTo 1.0 give 0.9 under direct quotation, so 100 becomes
            // 90; otherwise the ratio is 1/0.9, about 1.11.
            if (B1CompanyInfo.GetCompanyInfo().DirectRate)
            {
                conversionRate = rateFrom / rateTo;
            }
            else
            {
                conversionRate = rateTo / rateFrom;
            }

            if (source == ConvertSource.From)
            {
                double toValue = eventForm.UserDatasources[Userdatasource.FromCurrencyValue].ValueAsDouble*conversionRate;
                eventForm.UserDatasources[Userdatasource.ToCurrencyValue].ValueAsDouble = toValue;
            }
            else if (source == ConvertSource.To)
            {
                // Typing on the To side divides by the same ratio, undoing the From-side
                // multiplication.
                double fromValue = eventForm.UserDatasources[Userdatasource.ToCurrencyValue].ValueAsDouble/conversionRate;
                eventForm.UserDatasources[Userdatasource.FromCurrencyValue].ValueAsDouble = fromValue;
            }
        }

        /// <summary>
        /// The default size of 255 by 110 applies to the menu-opened form; the widget passes its
        /// own size.
        /// </summary>
        public static B1Form OpenForm(bool widget, int width=255, int height=110)
        {
            // The regular form may come from its saved XML; the widget is always built fresh.
            B1Form eventForm = DesignForm(widget, width, height, widget ? WidgetFormType : FormType);


            // The return sits inside the using block, so the form is unfrozen as it is returned.
            using (eventForm.Freeze())
            {
                Dictionary<string, string> validValues = ValidValuesHelper.Common.Currencies;
                eventForm.ComboBoxes[Combobox.FromCurrency].SetValidValues(validValues);
                eventForm.ComboBoxes[Combobox.ToCurrency].SetValidValues(validValues);

                B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

                DateTime today = DateTime.Today;
                string localCurrency = companyInfo.LocalCurrency;
                string systemCurrency = companyInfo.SystemCurrency;

                // New forms start as local-to-system currency; the widget can override this with
                // its saved keys.
                eventForm.UserDatasources[Userdatasource.FromCurrency].ValueAsString = localCurrency;
                eventForm.UserDatasources[Userdatasource.ToCurrency].ValueAsString = systemCurrency;

                eventForm.UserDatasources[Userdatasource.FromCurrencyRate].ValueAsDouble = GetRate(localCurrency, today);
                eventForm.UserDatasources[Userdatasource.ToCurrencyRate].ValueAsDouble = GetRate(systemCurrency, today);
                return eventForm;
            }
        }

        private static double GetRate(string currency, DateTime date)
        {
            // The local currency returns 1.0 without a query, so it never shows the no-rate
            // warning.
            if (currency == B1CompanyInfo.GetCompanyInfo().LocalCurrency)
                return 1.0;

            const string query = "SELECT Rate FROM ORTT WHERE RateDate = @RateDate AND Currency = @Currency";
            var command = new DataLayerCommand(query);
            // Matching is by date only, so only rates stored for today's date are found.
            command.AddParameter("@RateDate", date, DateTimeParameterOptions.DateOnly);
            command.AddParameter("@Currency", currency);
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(command);
        }
        

        /// <summary>
        /// Used to create the form.
        /// </summary>
        /// <returns>B1 form object</returns>
        private static B1Form DesignForm(bool widget, int width, int height, string formType)
        {
            B1Form eventForm;

            if (!widget)
            {
                // A regular form reuses a saved design when one exists; otherwise it is built
                // below and saved at the end.
                eventForm = B1Form.GetFromXml(formType);

                if (eventForm != null)
                    return eventForm;
            }

            if (widget)
            {
                // Each widget gets a fresh id from a GUID in compact form, so every instance has
                // its own id.
                eventForm = new B1Form(Guid.NewGuid().ToString("N"), Translation.CurrencyConverter, formType,
                                     BoFormBorderStyle.fbs_Fixed, width, height);
            }
            else
            {
                eventForm = new B1Form(Translation.CurrencyConverter, formType,
                                     BoFormBorderStyle.fbs_Fixed, width, height, false);
            }

            #region Add userdatasource 

            // Currency data sources are limited to three characters; amounts and rates use the sum
            // type.
            eventForm.UserDatasources.Add(Userdatasource.FromCurrency, BoDataType.dt_SHORT_TEXT, 3);
            eventForm.UserDatasources.Add(Userdatasource.ToCurrency, BoDataType.dt_SHORT_TEXT, 3);
            eventForm.UserDatasources.Add(Userdatasource.FromCurrencyValue, BoDataType.dt_SUM);
            eventForm.UserDatasources.Add(Userdatasource.ToCurrencyValue, BoDataType.dt_SUM);
            eventForm.UserDatasources.Add(Userdatasource.FromCurrencyRate, BoDataType.dt_SUM);
            eventForm.UserDatasources.Add(Userdatasource.ToCurrencyRate, BoDataType.dt_SUM);

            #endregion
            
            // Warning labels start empty and are filled in maroon by Convert with the no-rate
            // text.
            B1StaticText stFrom = eventForm.StaticTexts.Add(StaticText.FromWarning, "");
            stFrom.ForeColorEx = System.Drawing.Color.Maroon;
            B1StaticText stTo = eventForm.StaticTexts.Add(StaticText.ToWarning, "");
            stTo.ForeColorEx = System.Drawing.Color.Maroon;
            // Each combo and amount field is bound to its data source, so the handlers read and
            // write values through the data sources rather than the items.
            B1ComboBox cbFrom = eventForm.ComboBoxes.Add(Combobox.FromCurrency, true, Userdatasource.FromCurrency, 100);
            cbFrom.FontSize = 12;
            cbFrom.TextStyle = BoTextStyle.ts_BOLD;
            cbFrom.Height = 18;
            B1ComboBox cbTo = eventForm.ComboBoxes.Add(Combobox.ToCurrency, true, Userdatasource.ToCurrency, 100);
            cbTo.FontSize = 12;
            cbTo.TextStyle = BoTextStyle.ts_BOLD;
            cbTo.Height = 18;
            B1EditText etFromValue = eventForm.EditTexts.Add(EditText.FromCurrencyValue, "", Userdatasource.FromCurrencyValue, 100);
            etFromValue.FontSize = 12;
            etFromValue.Height = 18;
            // Zero amounts are shown blank, so the amounts cleared after a missing rate appear
            // empty.
            etFromValue.SuppressZeros = true;
            B1EditText etToValue = eventForm.EditTexts.Add(EditText.ToCurrencyValue, "", Userdatasource.ToCurrencyValue, 100);
            etToValue.FontSize = 12;
            etToValue.Height = 18;
            etToValue.SuppressZeros = true;

            // The switch button image is loaded from the add-on's resource folder.
            string imagePath = Addon.AddonData.GetAddonResourceFolder() + "\\converter.bmp";
            var switchBtn = eventForm.Buttons.AddImageBtn(Button.Switch, imagePath,14,14);

            // This is the same placement chain that Resize repeats after changing widths, starting
            // from the From combo.
            cbFrom.Move(5, 10);
            switchBtn.PlaceRightTo(cbFrom, 3);
            cbTo.PlaceRightTo(switchBtn, 3);
            switchBtn.Move(0, 13);
            
            etFromValue.PlaceBelow(cbFrom, 5);
            etToValue.PlaceBelow(cbTo, 5);
            
            stFrom.PlaceBelow(etFromValue);
            stTo.PlaceBelow(etToValue);

            // The regular form's design is saved to XML so the next opening loads it through
            // GetFromXml.
            if (widget)
            {
                eventForm.EndDesignNotification();
            }
            else
            {
                eventForm.SaveToXML();
            }
            return eventForm;
        }

        /// <summary>
        /// The nested structs only hold item and data source ids as constants.
        /// </summary>
        private struct Button
        {
            public const string Switch = "BOY_B2";
        }

        private struct Combobox
        {
            public const string FromCurrency = "BOY_CB1";
            public const string ToCurrency = "BOY_CB2";
        }

        private struct EditText
        {
            public const string FromCurrencyValue = "BOY_E1";
            public const string ToCurrencyValue = "BOY_E2";
        }

        private struct StaticText
        {
            public const string FromWarning = "BOY_S1";
            public const string ToWarning = "BOY_S2";
        }

        private struct Userdatasource
        {
            /// <summary>
            /// These ids also serve as the widget's saved key names in EventWidget.
            /// </summary>
            public const string FromCurrency = "BOY_U1";
            public const string ToCurrency = "BOY_U2";
            public const string FromCurrencyValue = "BOY_U3";
            public const string ToCurrencyValue = "BOY_U4";
            public const string FromCurrencyRate = "BOY_U5";
            public const string ToCurrencyRate = "BOY_U6";
        }


        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            string uid = pVal.MenuUID;
            // Acts only after the menu action, opening a new regular form.
            if (uid == "BOY_EXCHANGE_CONVERT" && !pVal.BeforeAction)
            {
                OpenForm(false);
            }
        }

        public override void EventWidget(B1WidgetEvent pVal)
        {
            base.EventWidget(pVal);

            if (pVal.IsWidgetCreated(FormType))
            {
                // With a modal dialog open, the widget is not built; a warning is shown and
                // logged.
                if (ModalFormIsActive())
                {
                    string warning = Translation.CouldNotLoadWidget;
                    Notification.StatusbarWarning(warning);
                    Log.WriteDefaultLogEntry(warning);
                    return;
                }

                // The widget uses the size given by the event instead of the defaults.
                pVal.B1Form = OpenForm(true, pVal.Width, pVal.Height);
                
                string fromCurrency = pVal.GetWidgetKeyValue(Userdatasource.FromCurrency);
                string toCurrency = pVal.GetWidgetKeyValue(Userdatasource.ToCurrency);

                // Empty saved keys leave the local and system currency defaults in place.
                if (!string.IsNullOrEmpty(fromCurrency))
                {
                    pVal.B1Form.UserDatasources[Userdatasource.FromCurrency].ValueAsString = fromCurrency;
                    // Only the stored rate is refreshed; no conversion runs here.
                    SetFromCurrencyRate(pVal.B1Form, fromCurrency);
                }

                if (!string.IsNullOrEmpty(toCurrency))
                {
                    pVal.B1Form.UserDatasources[Userdatasource.ToCurrency].ValueAsString = toCurrency;
                    SetToCurrencyRate(pVal.B1Form, toCurrency);
                }
            }
            else if (pVal.IsWidgetContentSaved(FormType))
            {
                try
                {
                    // Persists the two currency codes under their data source ids so the next
                    // creation can restore them.
                    pVal.SetWidgetKeyValue(Userdatasource.FromCurrency, pVal.B1Form.UserDatasources[Userdatasource.FromCurrency].ValueAsString);
                    pVal.SetWidgetKeyValue(Userdatasource.ToCurrency, pVal.B1Form.UserDatasources[Userdatasource.ToCurrency].ValueAsString);
                }
                catch
                {
                    //I dont capture any exception because there is no parameter "form not loaded" that i can check. I dont know the reason for the exception.
                }
            }
        }

        /// <summary>
        /// Reports whether the active form is modal; any failure to read it is logged and counted
        /// as modal, so the widget is not loaded.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            try
            {
                // A modal dialog is open - we cannot open another
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in B1 Search (" + exception.Message + ")",
                                         LogEntryType.Error);
                return true;
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points help at the converter's topic after the base handler runs.
            e.TopicId = "ExchangeRatesCurrencyConverter";
        }
    }
}
