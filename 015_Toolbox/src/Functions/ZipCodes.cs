/*
 * Fills in the city from the zip code on the business partner form (134, matrix 178) and the
 * address form (13000000, matrix 10000003). After the zip column of row 1 is validated by the user
 * rather than by an inner event, the country in that row is read. For DK, NO, FR, CZ or SK, the
 * matching per-country lookup supplies a city. The city is written to row 1's city column only if
 * that column is editable and visible; otherwise a warning is shown. Validate events are
 * subscribed only while UseAutoZipCode is on.
 */
using System;

using SAPbouiCOM;

using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.ZipCodes;
using SBO.UI.Events;
using SBO.UI;
using SBO.UI.FormItems;


using Toolbox.LRF;

namespace Toolbox.Functions
{
    public class ZipCodes : IFunction, IFunctionItemEvent
    {
        private static readonly Lazy<ZipCodes> Lazy = new Lazy<ZipCodes>(() => new ZipCodes());

        private ZipCodes() { }

        public static ZipCodes Instance
        {
            get { return Lazy.Value; }
        }

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Model.Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "134": // Business partner form
                    {
                        if (!config.BusinessPartner.UseAutoZipCode) break;

                        // Skipping inner events avoids running the lookup again for validations
                        // the application raises itself.
                        if (pVal.IsValidate("178", "5") && !pVal.InnerEvent)
                        {
                            SetCityFromZipcode(eventForm);
                        }
                    }
                    break;
                case "13000000": // Address (formerly Branches and Alternate addresses)
                    {
                        if (!config.BusinessPartner.UseAutoZipCode) break;

                        // Same rule as form 134, here using matrix 10000003 and zip column
                        // 10000013.
                        if (pVal.IsValidate("10000003", "10000013") && !pVal.InnerEvent)
                        {
                            SetCityFromZipcodeAddressComponent(eventForm);
                        }
                    }
                    break;
            }
        }

        private void SetCityFromZipcodeAddressComponent(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes["10000003"];
            // Only row 1 is read and written on this form.
            string country = matrix.Columns["10000019"].GetValueAsString(1);
            // Countries outside the five supported ones are ignored without any message.
            if (country == "DK" || country == "NO"  || country == "FR" || country=="CZ" || country=="SK")
            {
                string value = matrix.Columns["10000013"].GetValueAsString(1);
                string city = GetCity(country, value);
                // An empty city from the lookup leaves the city field unchanged.
                if (city != string.Empty)
                {
                    var column = matrix.Columns["10000011"];
                    if (column.Editable && column.Visible)
                    {
                        // The form is frozen only around the single write.
                        eventForm.Freeze();
                        column.SetValue(1, city);
                        eventForm.UnFreeze();
                    }
                    else
                    {
                        // This warning appears only when a city was found but the city column
                        // cannot be written.
                        Notification.StatusbarWarning(Translation.TheCityFieldMustBeActiveAndVisibleInOrderForTheAutomaticZipcodesToWork);
                    }
                }
            }
        }

        private void SetCityFromZipcode(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes["178"];
            // Column 8 holds the country, column 5 the zip code, and column 4 the city, all read
            // from row 1.
            string country = matrix.Columns["8"].GetValueAsString(1);
            // The same five countries are checked as on the address form.
            if (country == "DK" || country == "NO"  || country == "FR" || country=="CZ" || country=="SK")
            {
                string value = matrix.Columns["5"].GetValueAsString(1);
                string city = GetCity(country, value);
                if (city != string.Empty)
                {
                    var column = matrix.Columns["4"];
                    if (column.Editable && column.Visible)
                    {
                        eventForm.Freeze();
                        column.SetValue(1, city);
                        eventForm.UnFreeze();
                    }
                    else
                    {
                        // The same warning is shown as on the address form when a city was found
                        // but column 4 is not editable and visible.
                        Notification.StatusbarWarning(Translation.TheCityFieldMustBeActiveAndVisibleInOrderForTheAutomaticZipcodesToWork);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the zip code to the matching country class. An unmatched country returns an empty
        /// string.
        /// </summary>
        private string GetCity(string selectedCountry, string value)
        {
            string city = string.Empty;
            switch (selectedCountry)
            {
                case "DK":
                    city = Denmark.GetCityFromZipcode(value);
                    break;
                case "NO":
                    city = Norway.GetCityFromZipcode(value);
                    break;
                case "FR":
                    city = France.GetCityFromZipcode(value);
                    break;
                case "CZ":
                    city = CzechRepublic.GetCityFromZipcode(value);
                    break;
                case "SK":
                    city = Slovakia.GetCityFromZipcode(value);
                    break;
            }
            return city;
        }

        public void SetupEventFilter(AddonEventFilter eventFilter, Model.Config config)
        {
            if(config.BusinessPartner.UseAutoZipCode)
            {
                // Validate events are subscribed only for matrix 178 on form 134 and matrix
                // 10000003 on form 13000000.
                eventFilter.Add(B1EventTypes.et_VALIDATE, new B1EventFilterForm("134", new B1EventFilterItem("178")));
                eventFilter.Add(B1EventTypes.et_VALIDATE, new B1EventFilterForm("13000000", new B1EventFilterItem("10000003")));
            }
        }
    }
}
