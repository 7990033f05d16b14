/*
 * Shows a sign-up form for a demo license, or creates the license without showing it. OpenForm
 * returns Error while a modal form is active. It then asks the controller for a customer id
 * matching the installation id, and if there is one the demo license is created directly.
 * Otherwise it loads countries and resellers and opens the form, whose constructor builds the
 * layout and fills the combo boxes. Pressing Send checks the required fields, posts the entered
 * data as JSON, runs a second license check and closes the form. Values pass between layout and
 * handler through user datasources keyed by BOY_ ids.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Collections.Generic;

using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using BoDataType = SAPbouiCOM.BoDataType;

namespace SBO.QuariFen.View
{
    [B1FormAttribute("BOY_SBO_DEMOLICENSE", new[] { B1EventTypes.ItemPressed })]
    internal partial class CreateDemoLicenseForm : ModuleFormAdapterEx
    {
		// Must stay equal to the form type string in the B1FormAttribute above.
		public const string FormType = "BOY_SBO_DEMOLICENSE";

		/// <summary>
		/// Opens the sign-up form with the portal's countries and resellers in the two combo boxes
		/// and the product to register in BOY_44.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private CreateDemoLicenseForm(string productIdentifier, Dictionary<string, string> countries, Dictionary<string, string> partners)
			: base(SboTranslation.SignupForDemoLicense, SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 420, 420)
		{
			// Runs first because it adds the BOY_24 and BOY_26 combo boxes and the BOY_44
			// datasource that the following lines look up.
			DesignForm();
			// The using block disposes the object Freeze returns when the block exits, also when
			// one of the lines inside throws.
			using (Freeze())
			{
				ComboBoxes["BOY_24"].SetValidValues(countries);
				ComboBoxes["BOY_26"].SetValidValues(partners);
				UserDatasources["BOY_44"].ValueAsString = productIdentifier;
				Centrer();
			}
		}

		#region Event handling
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // Only a before-action press of BOY_43, the Send button added in DesignForm, is
            // handled. Before-action is what lets BubbleEvent = false cancel the press further
            // down.
            if (pVal.IsItemPressed("BOY_43", EventState.BeforeAction))
            {
                ValidateInfoAndSendIt(pVal);
            }
        }
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ValidateInfoAndSendIt(B1ItemEvent pVal)
        {
            // Each value comes from the datasource bound to an edit text in DesignForm, for
            // example BOY_28 behind BOY_14 for the company name.
            var companyName = UserDatasources["BOY_28"].ValueAsString;
            var address = UserDatasources["BOY_31"].ValueAsString;
            var zipCode = UserDatasources["BOY_32"].ValueAsString;
            var city = UserDatasources["BOY_33"].ValueAsString;
            var email = UserDatasources["BOY_35"].ValueAsString;
            var productIdentifier = UserDatasources["BOY_44"].ValueAsString;

            // Collects the translated label of every empty required field, so all of them are
            // reported at once. Contact person, country and reseller are not part of this check.
            var errorList = new List<string>();
            if (string.IsNullOrEmpty(companyName))
            {
                errorList.Add(SboTranslation.CompanyName);
            }
            if (string.IsNullOrEmpty(address))
            {
                errorList.Add(SboTranslation.Address);
            }
            if (string.IsNullOrEmpty(zipCode))
            {
                errorList.Add(SboTranslation.ZipCode);
            }
            if (string.IsNullOrEmpty(city))
            {
                errorList.Add(SboTranslation.City);
            }
            if (string.IsNullOrEmpty(email))
            {
                errorList.Add(SboTranslation.Email);
            }
            if (string.IsNullOrEmpty(productIdentifier))
            {
                errorList.Add(SboTranslation.ProductIdentifier);
            }

            if (errorList.Count == 0)
            {
                var contactPerson = UserDatasources["BOY_29"].ValueAsString;
                var country = UserDatasources["BOY_30"].ValueAsInteger;
                var partner = UserDatasources["BOY_39"].ValueAsString;

                // Built the same way as in OpenForm, for example installation "A1" and system "S2"
                // give "A1_S2".
                var installationId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;

                try
                {
                    // A reseller value that is not a number, such as an empty string, makes
                    // Convert.ToInt32 throw a FormatException. That lands in the catch below,
                    // which closes the form.
                    var partnerId = Convert.ToInt32(partner);
                    // A partner id of -1 is treated as no reseller chosen: only a warning is
                    // shown, and nothing is sent.
                    if (partnerId == -1)
                    {
                        Notification.StatusbarWarning(SboTranslation.YouHaveToSelectAReseller);
                    }
                    else
                    {
                        var controller = new CreateDemoLicenseController();
                        var demoModel = new PortalCreateDemo(installationId, productIdentifier, address, city, contactPerson, companyName, email, partnerId, country, zipCode);
                        var jsonString = controller.CreateJsonFromObject(demoModel);

                        string jsonReturn;
                        // DoASecondLicenseCheck, Close and the success message run only if the
                        // post returns without throwing. Any exception from these steps goes to
                        // the catch instead.
                        HttpElderixPortalServiceHelper.SendPostRequest("https://portal.example/api/portalapi/ActivateMainProductDemo", "POST", jsonString, "text/json", null, out jsonReturn);
                        Addon.DoASecondLicenseCheck();


                        Close();
                        Notification.StatusbarSuccess(SboTranslation.DemoRegistrationCompleteTheAddonIsNowReadyToUse);
                    }
                }
                catch (Exception ex)
                {
                    // On any failure the form is closed and the full exception is logged as a
                    // warning. If the user confirms the prompt, an external page is opened.
                    Close();
                    Log.WriteDefaultLogEntry("License creator (Could not create demo): " + ex, LogEntryType.Warning);
                    if (Notification.Prompt(SboTranslation.CouldNotCreateDemoLicense))
                    {
                        ExternalLauncher.Run("https://license.example/TryB1UsabilityPackage");
                    }
                }
            }
            else
            {
                // Appends " | " after each label, so ["City", "Email"] becomes "City | Email | ".
                string errorListString= errorList.Aggregate(string.Empty,
											(current, error)
												=> current + (error + " | "));

                Notification.StatusbarError(SboTranslation.PleaseProvide+ errorListString);
                // Cancels the Send press, so the form stays open with the entered values for
                // correction.
                pVal.BubbleEvent = false;
            }
        }
        #endregion

		 // Returns true both when the active form is modal and when reading it throws. OpenForm
		 // therefore stops in either case.
		 [MethodImpl(MethodImplOptions.NoInlining)]
		private static bool ModalFormIsActive()
        {
            try
            {
                // The ActiveForm can be different, so we actually need to check this
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Error checking for modal form in Create Demo (" + ex.Message + ")", LogEntryType.Warning);
                return true;
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static StatusOfLicenseCreation OpenForm(string productIdentifier)
        {
            // Stops here with Error before any controller call is made.
            if (ModalFormIsActive())
            {
                return StatusOfLicenseCreation.Error;
            }

	        Dictionary<string, string> countries;
	        Dictionary<string, string> partners;

			try
			{
				var installationId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
				var controller = new CreateDemoLicenseController();

				//Check if there is a customerId matching the installation id
				try
				{
					// A non-empty customer id means the license is created without the form, and
					// the method returns early. Any exception in the lookup or the creation is
					// swallowed, and the code falls through to loading the form data.
					var customerId=controller.GetCustomerIdFromInstallationId(installationId);

					if (!string.IsNullOrEmpty(customerId))
					{
						controller.CreateDemoLicense(productIdentifier,installationId );
						                        return
							StatusOfLicenseCreation.AddedDemoLicenseAutomatically;
					}
				}
				catch
				{
					//ignored
				}

				//The above did not work, there is no installation matching the info, so we will create a demo license
                countries = controller.GetCountries();
                // If loading either list throws, the method returns Error and no form is built.
                partners = controller.GetPartners();
            }
            catch (Exception )
            {
                return StatusOfLicenseCreation.Error;
            }


            try
            {
                // Only construction is needed and the instance is not kept. An exception while
                // building it is logged and reported as Error.
                new CreateDemoLicenseForm(productIdentifier, countries, partners);
                return StatusOfLicenseCreation.ShowedDemoLicenseCreationForm;
            }
            catch (Exception ex) { Log.WriteDefaultLogEntry("Could not show CreateDemoLicenseForm: " + ex); }

            return StatusOfLicenseCreation.Error;
        }

        #region Form design
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DesignForm()
        {
            // When this returns true, nothing below runs. Otherwise the layout is built in code
            // and ends with SaveToXML.
            if (LoadedFromXml())
            {
                return;
            }

           

            /************* Data fields **************/
            UserDatasources.Add("BOY_27", BoDataType.dt_LONG_TEXT, 50);
            // These ids are read back by ValidateInfoAndSendIt and the constructor, so renaming
            // one means changing both places.
            UserDatasources.Add("BOY_28", BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add("BOY_29", BoDataType.dt_LONG_TEXT, 50);
            // Numeric, because the country value is read with ValueAsInteger.
            UserDatasources.Add("BOY_30", SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 100);
            UserDatasources.Add("BOY_31", BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add("BOY_32", BoDataType.dt_LONG_TEXT, 20);
            UserDatasources.Add("BOY_33", BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add("BOY_35", BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add("BOY_39", BoDataType.dt_LONG_TEXT, 100);
            UserDatasources.Add("BOY_44", BoDataType.dt_LONG_TEXT, 100);

            /************ Form items ********************/

            /************** StaticTexts ***************/

            var thisProductNotLicensedText = StaticTexts.Add("BOY_40",
                                                          SboTranslation.WeCouldNotFindAValidLicenseFor, 300);

            var registerForFreeText = StaticTexts.Add("BOY_41",
                                                     SboTranslation.
                                                         IfYouWouldLikeA20DayFREEDemoVersionPlease, 300);
            var provideInformationText = StaticTexts.Add("BOY_42",
                                                    SboTranslation.
                                                        ProvideTheInformationBelowToRegisterForFree, 300);


           
            /************** Create the form items ***************/
            var companyNameText = StaticTexts.Add("BOY_2", SboTranslation.CompanyName);
            StaticTexts.Add("BOY_3", SboTranslation.ContactPerson);
         
            StaticTexts.Add("BOY_4", SboTranslation.Country);
            StaticTexts.Add("BOY_5", SboTranslation.Address);
            StaticTexts.Add("BOY_6", SboTranslation.ZipCode);
            StaticTexts.Add("BOY_7", SboTranslation.City);
            StaticTexts.Add("BOY_9", SboTranslation.Email);
            StaticTexts.Add("BOY_13", SboTranslation.Reseller);
            // The third argument names the bound datasource: BOY_14 to BOY_28, BOY_15 to BOY_29,
            // and so on up to BOY_20 to BOY_35.
            EditTexts.Add("BOY_14", SboTranslation.CompanyName, "BOY_28", 200);
            EditTexts.Add("BOY_15", SboTranslation.ContactPerson, "BOY_29", 200);
            ComboBoxes.Add("BOY_24", true, "BOY_30", 200);
            EditTexts.Add("BOY_16", SboTranslation.Address, "BOY_31", 200);
            EditTexts.Add("BOY_17", SboTranslation.ZipCode, "BOY_32", 200);
            EditTexts.Add("BOY_18", SboTranslation.City, "BOY_33", 200);
            EditTexts.Add("BOY_20", SboTranslation.Email, "BOY_35", 200);

            // Bound to BOY_39 and filled with the partner list in the constructor. Its selected
            // value is converted to the partner id on Send.
            ComboBoxes.Add("BOY_26", true, "BOY_39", 200);//Reseller

            /*************** Position the items on the form ****************/

            thisProductNotLicensedText.Move(5,5); 
            // The three intro texts are stacked below each other from position (5,5), and the
            // company label is placed 10 below them.
            registerForFreeText.PlaceBelow(thisProductNotLicensedText);
            provideInformationText.PlaceBelow(registerForFreeText);
            provideInformationText.PlaceBelow(registerForFreeText);
            companyNameText.PlaceBelow(provideInformationText, 10);
            

            // Each label id is directly followed by its input id, in top-to-bottom order on the
            // form.
            PlaceItems(2, true, new[]
							{
								"BOY_2", "BOY_14",
								"BOY_3", "BOY_15",
                                "BOY_4", "BOY_24", 
								"BOY_5", "BOY_16",
								"BOY_6", "BOY_17",
								"BOY_7", "BOY_18",
								"BOY_9", "BOY_20",
                                "BOY_13", "BOY_26"
							});

            /**************** Buttons ********************/

            Buttons.AddOk("BOY_43", SboTranslation.Send);

            Buttons.AddCancel();

            AddSupportForHebrewLanguage();

            // Comes last so that the saved layout contains every item and button added above.
            SaveToXML();
        }
        #endregion
    }
}
