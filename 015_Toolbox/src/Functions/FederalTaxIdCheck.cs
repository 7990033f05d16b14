/*
 * Checks a business partner's federal tax ID against the EU VAT check web service before the OK
 * button is processed in add or update mode. The first two characters of the ID are sent as the
 * country prefix and the rest as the number, and only for partners whose country is in the EU. An
 * invalid answer or any failure asks the user whether to continue, and declining cancels the event
 * through BubbleEvent. SetupEventFilter registers the OK button only while the check is enabled in
 * configuration.
 */
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using System;
using System.Net;
using System.Security.Authentication;
using Elderix.Utilities;
using Toolbox.eu.europa.ec;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Function containing the logic for validating EU federal tax ID's
    /// </summary>
    public class FederalTaxIdCheck : IFunction, IFunctionItemEvent
    {
        #region "Private fields"
        /// <summary>
        /// Lazily created single instance; the private constructor leaves Instance as the only
        /// access point.
        /// </summary>
        private static readonly Lazy<FederalTaxIdCheck> Lazy = new Lazy<FederalTaxIdCheck>(() => new FederalTaxIdCheck());
        #endregion

        #region "Public properties"
        /// <summary>
        /// Gets the instance of FederalTaxIdCheck, which should behave as a singleton.
        /// </summary>
        public static FederalTaxIdCheck Instance
        {
            get { return Lazy.Value; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Initializes a new instance of the Toolbox.Functions.FederalTaxIdCheck class.
        /// </summary>
        private FederalTaxIdCheck()
        {
        }
        #endregion

        /// <summary>
        /// Handles the item event.
        /// </summary>
        /// <param name="pVal">The strongly typed item event wrapper.</param>
        /// <param name="eventForm">The form the event occurred in. It is a conveniece in order to avoid calling Program.SBO_Application.Forms.Item(...).</param>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "134":
                {
                    #region "Business partners"
                    // Before-action OK press on form "134"; modes other than add and update pass
                    // through unchecked.
                    if (pVal.IsItemPressed("1", EventState.Before))
                    {
                        if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
                        {
                            if (config.BusinessPartner.UseValidFederalTaxIdCheck)
                            {
                                string federalTaxId = eventForm.EditTexts["41"].Value;
                                // The country comes from the form's OCRD data source, not from the
                                // ID prefix, and the two are not compared here.
                                string country = eventForm.DBDatasources["OCRD"].GetValueAsString("Country");

                                // Only IDs longer than two characters are checked; empty or
                                // two-character input passes without a request.
                                if (federalTaxId != string.Empty && federalTaxId.Length > 2)
                                {
                                    try
                                    {
                                        // For example, "DE123456789" becomes prefix "DE" and
                                        // number "123456789", both passed by ref to checkVat.
                                        string countryPrefix = federalTaxId.Substring(0, 2);
                                        string federalTaxIdWithoutPrefix = federalTaxId.Substring(2);

                                        // Partners in non-EU countries are saved without a check.
                                        if (CountryHelper.GetB1CountryFromCode(country).IsEu)
                                        {
                                            var validation = new checkVatService();

                                            // A web proxy from Proxy.GetWebProxy is used when one
                                            // is returned; otherwise the client's default
                                            // connection settings apply.
                                            WebProxy proxy = Proxy.GetWebProxy();
                                            if (proxy != null)
                                            {
                                                validation.Proxy = proxy;
                                            }

                                            bool valid;
                                            string name;
                                            string address;

                                            // A synchronous call; the returned name and address
                                            // are not used.
                                            validation.checkVat(ref countryPrefix, ref federalTaxIdWithoutPrefix, out valid, out name, out address);

                                            // Accepting the prompt lets the save continue with the
                                            // unrecognised ID.
                                            if (!valid && !Notification.Prompt(Translation.TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway))
                                            {
                                                pVal.BubbleEvent = false;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Any exception gets the same prompt with the error text
                                        // appended, and declining it cancels the save.
                                        if (!Notification.Prompt(Translation.TheEnteredFederalTaxIdWasNotRecognisedAsValidContinueAnyway + " (Error: " + ex.Message + ")"))
                                        {
                                            pVal.BubbleEvent = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    break;
                }
            }
        }

        /// <summary>
        /// Sets up the event filter for the events the function should respond to.
        /// </summary>
        /// <param name="eventFilter">The event filter.</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // Without the flag, no OK-button filter is added here; HandleItemEvent also checks the
            // flag itself.
            if (config.BusinessPartner.UseValidFederalTaxIdCheck)
            {
                //Number validation of federal tax id
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                                new B1EventFilterForm("134", new B1EventFilterItem("1")));
            }
        }
    }
}
