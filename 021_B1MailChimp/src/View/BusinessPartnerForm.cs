/*
 * Extends the business partner master data form (type "134") with a MailChimp button combo placed
 * below button "115". The combo's choices are synchronizing the selected contact person with
 * MailChimp and opening its properties. It also guards edits to the U_BOY_18_UNSUB column of the
 * contact matrix. Excluded contacts are blocked, unsubscribing needs confirmation and
 * re-subscribing is refused. Every action works only when the contact matrix holds exactly one row
 * and reads that row. Two static flags, shared by all open forms, switch off the unsubscribe guard
 * while the code itself writes matrix cells during a refresh.
 */
using System;
using System.Linq;
using Elderix.MailChimpAPI;
using Elderix.MailChimpAPI.Controller;
using Elderix.MailChimpAPI.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using B1MailChimp.Control;
using B1MailChimp.LRF;
using System.Collections.Generic;

namespace B1MailChimp.View
{
    public class BusinessPartnerForm : ModuleFormAdapter
    {
        /// <summary>
        /// While false, AlertForUnsub no longer refuses a change that would re-subscribe.
        /// SetUnsubStatus clears it only around its own write.
        /// </summary>
        static bool _validateUnsubscribe = true;
        /// <summary>
        /// While false, changes to the unsubscribe column skip AlertForUnsub entirely.
        /// SyncSelectedContact clears it and restores it in a finally block.
        /// </summary>
        static bool _promptForUnsubChange = true;

        public BusinessPartnerForm(AddonData addonData)
            : base(addonData)
        {

        }

        struct Button
        { public const string Properties = "BOY_04_1"; }

        // SelectedContact = GD - Contact persons assigned to this partner"
        internal struct Matrix
        {
            /// <summary>
            /// Every handler here reads row 1 of this matrix and acts only when RowCount is exactly
            /// 1.
            /// </summary>
            public const string SelectedContact = "107";

            // SelectedContact.Email = Grid Columns - Select Contact and E-Mail
            public struct ColumnSelected
            {
                public const string Email = "8";
                public const string ContactId = "1";
            }
        }

        public struct ComboButton
        {
            public const string MailChimp = "BOY_04_6";

            public struct Items
            {
                public const string Refresh = "BOY_04_8";
                public const string Properties = "BOY_04_7";
                public const string Statistics = "BOY_04_9";
            }
        }


        //Performs requested action of toolbar-button selected on the Mailchimp BP-Form.

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // All events from other form types are ignored.
            if (pVal.FormTypeEx != "134")
            { return; }

            // On form load, only the combo button is added. No other handling runs for that event.
            if (pVal.IsFormLoading())
            {
                DesignForm(eventForm);
                return;
            }

            // Only a changed value in the unsubscribe column of the contact matrix goes through
            // the confirmation and validation in AlertForUnsub.
            if (pVal.IsComboSelect(Matrix.SelectedContact, "U_BOY_18_UNSUB") && pVal.ItemChanged)
            {
                if (_promptForUnsubChange)
                { AlertForUnsub(pVal, eventForm); }

                return;
            }

            // Pressing the button and picking from its list both go to the same handler, and both
            // are ignored in Find mode.
            if (pVal.IsItemPressed(ComboButton.MailChimp) && !pVal.IsFormModeFind)
            {
                HandleMailChimpSelection(eventForm, pVal);
                return;
            }

            if (pVal.IsComboSelect(ComboButton.MailChimp) && !pVal.IsFormModeFind)
            {
                HandleMailChimpSelection(eventForm, pVal);
            }
        }

        //Handles user's button choice and acts accordingly

        private static void HandleMailChimpSelection(B1Form eventForm, B1ItemEvent pVal)
        {
            // An empty selected value, such as a press before any choice is made, is treated like
            // Properties. Values not listed here do nothing.
            switch (eventForm.ButtonComboboxes[ComboButton.MailChimp].SelectedValue)
            {
                case ComboButton.Items.Refresh:
                    SyncSelectedContact(eventForm);
                    break;

                case "":
                case ComboButton.Items.Properties:
                    // Properties need OK or View mode, because the contact must match saved data.
                    if (pVal.IsFormModeOK || pVal.IsFormModeView)
                        ShowProperties(eventForm);
                    else
                        Notification.StatusbarWarning(LRF.Translation.PropertiesWindowIsOnlyAvailableInOkMode);
                    break;
            }
        }

        private static void AlertForUnsub(B1ItemEvent pVal, B1Form eventForm)
        {
            
            // If row 1 has no e-mail, the change goes through without checks.
            if (!string.IsNullOrEmpty(eventForm.Matrixes[Matrix.SelectedContact].Columns[Matrix.ColumnSelected.Email].GetValueAsString(1)))
            {
                var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];

                if (selectedContact.RowCount == 1)
                {
                    var ctc = selectedContact.Columns["U_BOY_18_UNSUB"];
                    var email = selectedContact.Columns[Matrix.ColumnSelected.Email].GetValueAsString(1);
                    var cardCode = eventForm.EditTexts["5"].ValueAsString;

                    // For an excluded contact, the change is cancelled by setting BubbleEvent to
                    // false.
                    if (ContactsController.Instance.IsMemberExcluded(email, cardCode))
                    {
                        Notification.StatusbarError(LRF.Translation.ContactPersonHasBeenExcluded);
                        pVal.BubbleEvent = false;
                        return;
                    }

                    // A false value in the data source takes the unsubscribe path. A true value
                    // falls to the re-subscribe refusal below.
                    if (!ctc.GetDataSourceValueAsBoolean())
                    {
                        //Unsubscribing
                        if (Notification.Prompt(LRF.Translation.AreYouSureYouWantToUnsubscribeTheSelectedContactPerson))
                        {
                            Notification.StatusbarWarning(LRF.Translation.UpdatingMailchimpWithNewInfoPleaseWait);
                            // Each list membership found for the e-mail is unsubscribed
                            // separately. If none is found, an error is shown but BubbleEvent
                            // stays true, so the cell change stands.
                            var member = MemberInfoController.Instance.FindMemberByEmail(email);
                            if (member.Count > 0)
                            {
                                foreach (var user in member)
                                {
                                    MemberController.Instance.MemberUnsubscribe(user.EmailAddress, user.ListId);
                                }
                            }
                            else
                            {
                                Notification.StatusbarError(LRF.Translation.MemberIsNotPartOfAnyListAndCannotBeUnsubscribed);
                                return;
                            }
                        }
                        else
                        {
                            // Declining the prompt cancels the change.
                            pVal.BubbleEvent = false;
                            return;
                        }
                    }
                    else if (_validateUnsubscribe)
                    {
                        // Re-subscribing not allowed - this must be done MailChimp
                        Notification.StatusbarWarning(LRF.Translation.YouCannotReubscribeAContactPersonHeOrSheWillHaveToDoItManually);
                        // Refused only while _validateUnsubscribe is set, so the write in
                        // SetUnsubStatus is not blocked.
                        pVal.BubbleEvent = false;
                    }
                }
            }
        }
        //Synchronized a selected contact

        private static void SyncSelectedContact(B1Form eventForm)
        {
            // The MailChimp lookup below needs a configured API key, so an empty one stops here.
            if (string.IsNullOrEmpty(ConfigurationController.Instance.GetConfiguration().ApiKey))
            {
                Notification.StatusbarError(LRF.Translation.InvalidConfigurationPleaseMakeSureTheAPIKeyIsCorrect);
                return;
            }

            // Refresh works only in OK mode, because it writes matrix cells that must not clash
            // with unsaved edits.
            if (eventForm.Mode != BoFormMode.fm_OK_MODE)
            {
                Notification.StatusbarWarning(LRF.Translation.OnlyAvaliableInOkMode);
                return;
            }

            Notification.StatusbarWarning(LRF.Translation.PleaseWaitWhileContactingMailChimp);

            var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];

            if (selectedContact.RowCount == 1)
            {
                var cardCode = eventForm.EditTexts["5"].ValueAsString;
                var email = selectedContact.Columns[Matrix.ColumnSelected.Email].GetValueAsString(1);

                if (ContactsController.Instance.IsMemberExcluded(email, cardCode))
                {
                    Notification.StatusbarError(LRF.Translation.ContactPersonHasBeenExcluded);
                    return;
                }

                if (!String.IsNullOrEmpty(email))
                {
                    try
                    {
                        _promptForUnsubChange = false; // dont prompt us when changing fields in the matrix

                        // Returns one entry per list that the e-mail belongs to. An empty result
                        // means the address is unknown to MailChimp.
                        var member = MemberInfoController.Instance.FindMemberByEmail(email);
                        if (member.Count > 0)
                        {
                            // Bounce is true if any list reports the address as bounced.
                            var bounce = IsBounce(member);
                            var isResubscribed = false;
                            var isCleaned = false;
                            var isUnsubscribed = false;

                            // Each pass looks the address up again and overwrites both flags.
                            // isResubscribed becomes true when any entry has the Unsubscribed
                            // status description, and isCleaned when any has Cleaned.
                            foreach (var result in member)
                            {
                                var users = MemberInfoController.Instance.FindMemberByEmail(result.EmailAddress);
                                isResubscribed = users.Any(x => x.Status == EnumHelper.GetDescription(MailChimpMemberStatus.Unsubscribed));
                                isCleaned = users.Any(x => x.Status == EnumHelper.GetDescription(MailChimpMemberStatus.Cleaned));
                                
                            }
                                // The contact is marked unsubscribed only when Unsubscribed is
                                // present and Cleaned is not. Statuses {unsubscribed, subscribed}
                                // give "Y", while {unsubscribed, cleaned} give "N".
                                if (isResubscribed && isCleaned == false)
                                {
                                    isUnsubscribed = true;
                                }
                            
                            // Set bounce and unsub status
                            SetBounceStatus(selectedContact, bounce);
                            SetUnsubStatus(isUnsubscribed, selectedContact);
         
                            // The contact code selects the business partner fields that become
                            // merge tags for each list.
                            var contactCode = ContactsController.Instance.GetContactCode(email, cardCode);

                            // Updates are sent to MailChimp only when no list has the address as
                            // Unsubscribed.
                            if (!isResubscribed)
                            {
                                UpdateContactPersonInMailchimp(contactCode, email, member);
                                Notification.StatusbarSuccess(LRF.Translation.RefreshCompleted);
                            }
                            else
                                Notification.StatusbarWarning(LRF.Translation.CouldNotUpdateInfoAsEmailIsUnsubscribed);

                        }
                        else
                        Notification.StatusbarError(LRF.Translation.CouldNotUpdateTheContactPersonAsTheEmailDoesNotExistInMailChimp);
                    }
                    finally
                    {
                        _promptForUnsubChange = true; //everything is updated; reactivate event
                    }
                }
            }
        }
        /// <remarks>
        /// Updates information a contact person in MailChimp
        /// </remarks>

        private static void UpdateContactPersonInMailchimp(int contactCode, string email, IEnumerable<MailChimpMember> member)
        {
            // One update is sent per list membership, with merge tags mapped for that list. A
            // failure on one list is reported and the loop goes on to the next.
            foreach (var cc in member)
            {
                var mergeFields = MergeTagsMapperController.Instance.GetMergeTagsForEmail(cc.ListId, contactCode);
                // Updates the existing member without a confirmation e-mail. Because
                // replaceInterests is false, the empty interests map leaves current interests
                // unchanged.
                var memberSettings = new Model.MemberSubscribeAndUpdate(
                                                    cc.ListId,
                                                    email,
                                                    mergeFields,
                                                    interests: new Dictionary<string, object>(),
                                                    emailType: "Html",
                                                    sendConfirmation: false,
                                                    updateExisting: true,
                                                    sendWelcome: true,
                                                    replaceInterests: false);
                try
                {
                    MemberController.Instance.MemberUpdate(memberSettings, false);
                    Notification.StatusbarSuccess(LRF.Translation.UpdatedMailchimpWithNewInfo);
                }
                catch
                {
                    Notification.StatusbarError(string.Format("Unable to update {0}", email));
                }
            }
        }

        private static void SetUnsubStatus(bool unsub, B1Matrix selectedContact)
        {
            // The guard is switched off just for this write, so AlertForUnsub does not refuse a
            // "N" to "Y" style change made by code.
            _validateUnsubscribe = false;
            selectedContact.Columns["U_BOY_18_UNSUB"].SetValue(1, unsub ? "Y" : "N");
            _validateUnsubscribe = true;
        }

        private static void SetBounceStatus(B1Matrix selectedContact, bool bounce)
        {
            selectedContact.Columns["U_BOY_18_BOUNCE"].SetValue(1, bounce ? "Y" : "N");
        }


        /// <summary>
        /// Stops querying further lists once one reports a bounce. With three lists and a bounce on
        /// the second, the third is not checked.
        /// </summary>
        private static bool IsBounce(IEnumerable<MailChimpMember> member)
        {
            var bounce = false;

            foreach (var mem in member)
            {
                if (!bounce)
                { bounce = MemberInfoController.Instance.IsBounce(mem.ListId, mem.EmailAddress); }
            }

            return bounce;
        }

        private static void ShowProperties(B1Form eventForm)
        {
            var selectedContact = eventForm.Matrixes[Matrix.SelectedContact];

            if (selectedContact.RowCount == 1)
            {
                var cardCode = eventForm.EditTexts["5"].ValueAsString;
                // The contact id from row 1 is passed on as a string, together with the e-mail and
                // card code.
                var id = (selectedContact.Columns[Matrix.ColumnSelected.ContactId].GetValueAsString(1));
                var email = selectedContact.Columns[Matrix.ColumnSelected.Email].GetValueAsString(1);

                if (ContactsController.Instance.IsMemberExcluded(email, cardCode))
                {
                    Notification.StatusbarError(LRF.Translation.ContactPersonHasBeenExcluded);
                    return;
                }

                if (!string.IsNullOrEmpty(email))
                { PropertiesForm.OpenForm(email, id, cardCode); }
                else
                { Notification.StatusbarError(LRF.Translation.PleaseInputAEmailForTheContactPerson); }
            }
        }

        /// <summary>
        /// Only Refresh and Properties are offered in the combo list.
        /// </summary>
        private static Dictionary<string, string> MailChimpOptionsAsValidValues()
        {
            return new Dictionary<string, string>
            {
                {ComboButton.Items.Refresh, LRF.Translation.SynchronizeSelectedContact},
                {ComboButton.Items.Properties, LRF.Translation.PropertiesForSelectedContactPerson},
            };
        }

        private static void DesignForm(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                var width = 272;
                var mailChimp = eventForm.ButtonComboboxes.AddToPane(3, ComboButton.MailChimp, LRF.Translation.MailChimpOptions,
                    displayDescription: true, width: width);
                mailChimp.SetValidValues(MailChimpOptionsAsValidValues());
                mailChimp.ExpandType = BoExpandType.et_ValueDescription;
                mailChimp.AffectsFormMode = false;
                // Placed under button "115" and kept out of form-mode changes, so choosing an
                // option does not mark the form as modified.
                mailChimp.PlaceBelow("115");

                // For Hebrew, the combo is moved left by the difference between its width and
                // button "115"'s width. A button 80 wide gives a shift of 272 − 80 = 192.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    var okWidth = eventForm.Buttons["115"].Width;
                    var moveLeft = width - okWidth;
                    mailChimp.Move(-moveLeft, 0);
                }
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx != "134")
            { return; }

            // After a successful data load, the Properties button is enabled. Any exception, for
            // example from a missing item, is swallowed.
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                try
                {
                    eventForm.Buttons[Button.Properties].Enabled = true;
                }
                catch
                {

                }
            }
        }
    }
}
