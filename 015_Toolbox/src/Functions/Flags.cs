/*
 * Shows a country flag picture on business partner forms and on a fixed list of document form
 * types in the SAPbouiCOM client. SetupEventFilter subscribes those forms to events. When a form
 * loads, a picture item is placed next to an anchor item, and the form is then routed through the
 * item, form data and menu handlers below. Country codes are read from chooser selections, the
 * form's data sources or a business partner lookup. Each code becomes a bitmap path in the add-on
 * resource folder, which is assigned to the picture. The shared picture id links creation, lookup
 * and filtering, and separate config switches gate the document paths and the business partner
 * paths.
 */
namespace Toolbox.Functions
{
    using System;
    using System.IO;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.Businesslogic;
    using SBO.ID;
    using SBO.Logging;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.UI.FormItems.Xml;
    using Toolbox.Control;
    using Toolbox.Model;

    /// <summary>
    /// A single instance serves all forms, so it holds no per-form state and every handler reads
    /// what it needs from the form and event passed in.
    /// </summary>
    public class Flags : IFunction, IFunctionItemEvent, IFunctionFormDataEvent, IFunctionMenuEvent
    {
        /// <summary>
        /// Lazy&lt;T&gt; with the default mode builds the instance once, on first access to
        /// Instance, and publishes it safely across threads.
        /// </summary>
        private static readonly Lazy<Flags> Lazy = new Lazy<Flags>(() => new Flags());

        /// <summary>
        /// The private constructor forces callers to go through Instance.
        /// </summary>
        private Flags()
        {
        }

        public static Flags Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        /// <summary>
        /// Holds the unique id of the added picture item, so that creation, lookups and the event
        /// filter all agree on one id.
        /// </summary>
        private struct PictureBox
        {
            #region Picture box identifiers
            public const string Flag = "BOY_FLAG";
            #endregion
        }

        /// <summary>
        /// Reads the file name of the current flag picture back as a country code. For example, a
        /// picture of "folder\\se.bmp" yields "se", which is passed to CountryHelper. A name is
        /// shown only when both the picture path and the looked-up name are non-empty.
        /// </summary>
        private void ShowFlagName(B1Form eventForm)
        {
            // Looks up the picture by id on the event form, so this needs the picture item to have
            // been added at load time.
            var picture = eventForm.PictureBoxes[PictureBox.Flag].Picture;
            if (picture != string.Empty)
            {
                var countryName = CountryHelper.GetNameFromCode(Path.GetFileNameWithoutExtension(picture));
                if (countryName != string.Empty)
                {
                    Notification.StatusbarWarning(countryName);
                }
            }
        }

        /// <summary>
        /// Handles a choose-from-list result on a document form by taking the chosen business
        /// partner's country and passing it to ChooseFlags. For any other event, or any form type
        /// outside the switch, countryCode stays empty and ChooseFlags does nothing.
        /// </summary>
        private void ChooseDocumentFlags(B1ItemEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // An empty string means no new flag, and ChooseFlags skips empty codes, so the current
            // picture is left alone.
            string countryCode = string.Empty;

            // The form type cases here must stay in line with SetupDocumentFlags and the filters
            // in SetupEventFilter; otherwise a form gets a picture that is never updated, or
            // events that are never handled.
            switch (pVal.FormTypeEx)
            {
                case "133":
                case "139":
                case "140":
                case "141":
                case "142":
                case "143":
                case "149":
                case "179":
                case "180":
                case "181":
                case "182":
                case "540000988":
                case "60090":
                case "60091":
                case "60092":
                case "65300":
                case "65301":
                case "65302":
                case "65303":
                case "65304":
                case "65305":
                case "65306":
                case "65307":
                case "65308":
                case "65309":
                    // Find mode is skipped so that searching for a partner does not change the
                    // flag shown.
                    if (!pVal.IsFormModeFind && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST)
                    {
                        // Only these chooser ids carry a partner selection on these forms; choices
                        // from any other list are ignored.
                        if (pVal.ChooseFromListUID == "4" || pVal.ChooseFromListUID == "2" || pVal.ChooseFromListUID == "3")
                        {
                            if (pVal.ActionSuccess && pVal.SelectedObjects != null)
                            {
                                // Only the first selected row, index 0, is used, even if several
                                // objects were chosen.
                                countryCode = pVal.SelectedObjects.GetValueAsString("Country", 0);
                            }
                        }
                    }

                    break;
                // This form type uses a different set of chooser ids from the document group
                // above.
                case "320":
                    /* Change "Country" when other business partner is choosen */
                    if (!pVal.IsFormModeFind && pVal.EventType == SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST && (pVal.ChooseFromListUID == "1" || pVal.ChooseFromListUID == "12" || pVal.ChooseFromListUID == "16"))
                    {
                        if (pVal.ActionSuccess && pVal.SelectedObjects != null)
                        {
                            countryCode = pVal.SelectedObjects.GetValueAsString("Country", 0);
                        }
                    }

                    break;
                // Unlike the other cases, this one does not check find mode, and it reports a
                // failed read in the status bar instead of letting it escape.
                case "60110":
                    /* Change "Country" on service calls when other business partner is choosen */
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST && (pVal.ChooseFromListUID == "1" || pVal.ChooseFromListUID == "2" || pVal.ChooseFromListUID == "3"))
                    {
                        if (pVal.ActionSuccess && pVal.SelectedObjects != null)
                        {
                            try
                            {
                                countryCode = pVal.SelectedObjects.GetValueAsString("Country", 0);
                            }
                            catch
                            {
                                Notification.StatusbarWarning("Unable to set the new country flag");
                            }
                        }
                    }

                    break;
            }

            // Called on every item event that reaches this method; an empty countryCode makes the
            // call a no-op.
            ChooseFlags(eventForm, countryCode, addonData);
        }

        /// <summary>
        /// Choose flags
        /// </summary>
        /// <param name="eventForm">Instance of a form object</param>
        /// <param name="country">Country code.</param>
        /// <param name="addonData">Instance of AddonData object</param>
        private void ChooseFlags(B1Form eventForm, string country, AddonData addonData)
        {
            // A null code passes this check and an empty one does not. Callers that read from data
            // sources test IsNullOrEmpty before calling.
            if (country != string.Empty)
            {
                string addonResourceFolder = addonData.GetAddonResourceFolder();
                string flagPictureSource = string.Empty;

                // The path is built as "<folder>\\<code>.bmp". For example, folder "C:\\res" and
                // code "se" give "C:\\res\\se.bmp". When no such file exists, flagPictureSource
                // stays empty, so an unknown code clears the picture instead of keeping the
                // previous flag.
                if (File.Exists(string.Format("{0}\\{1}.bmp", addonResourceFolder, country)))
                {
                    flagPictureSource = string.Format("{0}\\{1}.bmp", addonResourceFolder, country);
                }

                // Any exception from finding or setting the picture is ignored, for example on a
                // form where the picture item was never added.
                try
                {
                    eventForm.PictureBoxes[PictureBox.Flag].Picture = flagPictureSource;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Make flag space on documents
        /// </summary>
        /// <param name="pVal">SAP item event vars</param>
        /// <param name="eventForm">Form reference</param>
        /// <param name="addonData">Tools class reference</param>
        private void SetupDocumentFlags(B1ItemEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Runs only while the form is loading, so the picture item is added once per form
            // instance, before data events try to set it.
            if (pVal.IsFormLoading())
            {
                B1Item item = null;

                // Picks the item the flag is placed beside. A form type not listed leaves item
                // null, and nothing is added.
                switch (pVal.FormTypeEx)
                {
                    case "133":
                    case "139":
                    case "140":
                    case "141":
                    case "142":
                    case "143":
                    case "149":
                    case "179":
                    case "180":
                    case "181":
                    case "182":
                    case "540000988":
                    case "60090":
                    case "60091":
                    case "60092":
                    case "65300":
                    case "65301":
                    case "65302":
                    case "65303":
                    case "65304":
                    case "65305":
                    case "65306":
                    case "65307":
                    case "65308":
                    case "65309":
                        item = eventForm.Items["4"];
                        break;
                    case "320":
                        item = eventForm.Items["9"];
                        break;
                    case "60110":
                        item = eventForm.Items["14"];
                        break;
                }

                // Everything inside is wrapped so that a missing anchor item or a layout failure
                // is logged and the form still opens without a flag.
                if (item != null)
                {
                    try
                    {
                        /* Calculate new width */
                        var height = item.Height;
                        // The flag width scales with the anchor height at a ratio of 22 to 14. A
                        // height of 14 gives 22, and a height of 20 gives 22 * 20 / 14 = 31.43,
                        // rounded to 31.
                        var offset = Convert.ToInt32(22 * (Convert.ToDouble(height) / Convert.ToDouble(14)));
                        // The anchor is narrowed by the flag width to free space at its right
                        // edge. Widths must be read and changed before the picture's left is
                        // computed below.
                        item.Width -= offset;

                        var top = item.Top;
                        // Uses the already reduced width. For example, left 100, width 150 and
                        // height 14 give a width of 128 and a flag left of 228, so the flag fills
                        // the 22 pixels just freed.
                        var left = item.Left + item.Width;

                        this.AddXmlPicturebox(eventForm, left, top, offset, height);

                        /* Set country on existing document */
                        if (pVal.IsFormTypePurchaseDocument || pVal.IsFormTypeSalesDocument)
                        {
                            // On a form that opens with a value already in the anchor item, the
                            // flag is set right away from the partner's country instead of waiting
                            // for a data or chooser event.
                            if (item.ItemValue != string.Empty)
                            {
                                // The item value is used as the business partner key for the
                                // controller lookup.
                                var countryCode = CountryController.GetCountryFromBusinessPartner(item.ItemValue);
                                this.ChooseFlags(eventForm, countryCode, addonData);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The full exception text goes into the default log as an error; the user
                        // is not notified.
                        Log.WriteDefaultLogEntry("Could not add flags: " + ex, LogEntryType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Show flags on document load and update when/if document is modified
        /// </summary>
        /// <param name="pVal">SAP base form data vars</param>
        /// <param name="eventForm">Form reference</param>
        /// <param name="addonData">Tools class reference</param>
        private void ChooseDocumentFlagsOnDataLoadAndUpdate(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Acts only after the action, when the form's data sources hold the loaded or updated
            // record.
            if (!pVal.BeforeAction)
            {
                // Load covers browsing to a record; update covers saving changes that may have
                // switched the partner.
                if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD || pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE)
                {
                    // In find mode the data sources hold search criteria, not a record, so the
                    // flag is not changed.
                    if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
                    {
                        string countryCode = null;

                        // Form type "320" is in this group, so it reads the country from the OCRD
                        // data source, as the document forms do.
                        switch (pVal.FormTypeEx)
                        {
                            case "133":
                            case "139":
                            case "140":
                            case "141":
                            case "142":
                            case "143":
                            case "149":
                            case "179":
                            case "180":
                            case "181":
                            case "182":
                            case "320":
                            case "540000988":
                            case "60090":
                            case "60091":
                            case "60092":
                            case "65300":
                            case "65301":
                            case "65302":
                            case "65303":
                            case "65304":
                            case "65305":
                            case "65306":
                            case "65307":
                            case "65308":
                            case "65309":
                                // The country code is lowercased before use, so the bitmap file
                                // name built in ChooseFlags uses the lowercase code.
                                countryCode = eventForm.DBDatasources["OCRD"].GetValueAsString("Country").ToLowerInvariant();
                                break;

                            case "60110":
                                // This form type reads the customer code from OSCL, lowercases it
                                // and asks CountryController for that partner's country.
                                countryCode = CountryController.GetCountryFromBusinessPartner(eventForm.DBDatasources["OSCL"].GetValueAsString("customer").ToLowerInvariant());
                                break;
                        }

                        // A form type outside both lists leaves countryCode null, and that is
                        // skipped here as well.
                        if (!string.IsNullOrEmpty(countryCode))
                        {
                            this.ChooseFlags(eventForm, countryCode, addonData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a document is added successfully, the flag is cleared so the form no longer shows
        /// the previous partner's country.
        /// </summary>
        private void ClearDocumentFlagsOnDataAdd(B1FormDataEvent pVal, B1Form eventForm)
        {
            string formType = pVal.FormTypeEx;

            switch (formType)
            {
                case "133":
                case "139":
                case "140":
                case "141":
                case "142":
                case "143":
                case "149":
                case "179":
                case "180":
                case "181":
                case "182":
                case "320":
                case "540000988":
                case "60090":
                case "60091":
                case "60092":
                case "60110":
                case "65300":
                case "65301":
                case "65302":
                case "65303":
                case "65304":
                case "65305":
                case "65306":
                case "65307":
                case "65308":
                case "65309":
                    // ActionSuccess limits this to adds that succeeded; a failed add keeps the
                    // flag as it was.
                    if (pVal.ActionSuccess && pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD)
                    {
                        if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
                        {
                            try
                            {
                                // An empty picture path removes the shown bitmap; a failure is
                                // logged instead of thrown.
                                eventForm.PictureBoxes[PictureBox.Flag].Picture = string.Empty;
                            }
                            catch
                            {
                                Log.WriteDefaultLogEntry("ClearDocumentFlagsOnDataAdd: Unable to clear flags", LogEntryType.Error);
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Show flags on business partner load and update when/if business partner is modified
        /// </summary>
        /// <param name="pVal">SAP base form data vars</param>
        /// <param name="eventForm">Form reference</param>
        /// <param name="addonData">Tools class reference</param>
        private void ChooseBpFlagsOnDataLoadAndUpdate(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData)
        {
            // Business partner counterpart of the document data handler. It is limited to form
            // type "134" and reads the country straight from OCRD.
            if (!pVal.BeforeAction)
            {
                if (pVal.FormTypeEx == "134")
                {
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD || pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE)
                    {
                        if (eventForm.Mode != SAPbouiCOM.BoFormMode.fm_FIND_MODE)
                        {
                            // Unlike the document handler, there is no IsNullOrEmpty check here.
                            // An empty code is filtered out inside ChooseFlags instead.
                            var countryCode = eventForm.DBDatasources["OCRD"].GetValueAsString("Country").ToLowerInvariant();
                            this.ChooseFlags(eventForm, countryCode, addonData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entry point for item events. Pressing the flag shows its country name whatever the
        /// config says; document setup and chooser handling run only when document flags are on.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Runs after the press, when the picture id is that of the added flag item.
            if (pVal.IsItemPressed(PictureBox.Flag, EventState.AfterAction))
            {
                this.ShowFlagName(eventForm);
            }

            // SetupDocumentFlags runs before ChooseDocumentFlags on the same event. Setup acts
            // only during load, and choose acts only on chooser results, so in practice only one
            // of them does work on a given event.
            if (config.Documents.UseFlags)
            {
                this.SetupDocumentFlags(pVal, eventForm, addonData);
                this.ChooseDocumentFlags(pVal, eventForm, addonData);
            }

            // Business partner forms get their picture only at load time; their flag is set later,
            // by the form data handler.
            if (config.BusinessPartner.UseFlags)
            {
                if (pVal.FormTypeEx == "134" && pVal.IsFormLoading())
                {
                    this.SetupBusinessPartnerFlags(eventForm);
                }
            }
        }

        /// <summary>
        /// Places the flag beside item "40" on form "134" without resizing that item. Any failure
        /// is logged.
        /// </summary>
        private void SetupBusinessPartnerFlags(B1Form eventForm)
        {
            try
            {
                /* Find the correct item to use as base for placement */
                B1Item item = eventForm.Items["40"];

                /* Calculate placement */
                int top = item.Top;
                int left;
                int height = item.Height;
                // Same scaling as for documents: a height of 14 gives a width of 22.
                int offset = Convert.ToInt32(22 * (Convert.ToDouble(height) / Convert.ToDouble(14)));

                // For Hebrew the placement is mirrored to the left of the anchor. For example,
                // left 200 and offset 22 give 200 - 22 - 5 = 173.
                if (Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew)
                {
                    left = item.Left - offset - 5;
                }
                else
                {
                    // Otherwise the flag goes 5 pixels past the anchor's right edge. For example,
                    // left 200 and width 80 give 285.
                    left = item.Left + item.Width + 5;
                }

                this.AddXmlPicturebox(eventForm, left, top, offset, height);
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Could not add flags: " + ex, LogEntryType.Error);
            }
        }

        /// <summary>
        /// Builds the picture item through the XML GUI generator and applies it to the live form,
        /// found by its UniqueID. All placement values come from the callers, in the form's
        /// coordinates.
        /// </summary>
        private void AddXmlPicturebox(B1Form eventForm, int left, int top, int width, int height)
        {
            XmlGuiGenerator gui = new XmlGuiGenerator();

            XmlPicture flag = new XmlPicture(PictureBox.Flag)
            {
                Left = left,
                Top = top,
                Width = width,
                Height = height
            };

            gui.AddItem(flag);
            // Apply must come after AddItem, or the picture is not part of what is applied to the
            // form.
            gui.Apply(eventForm.UniqueID);
        }

        /// <summary>
        /// Routes form data events. The business partner and document handlers each filter by form
        /// type, so both can be called for the same event without overlap.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.BusinessPartner.UseFlags)
            {
                this.ChooseBpFlagsOnDataLoadAndUpdate(pVal, eventForm, addonData);
            }

            if (config.Documents.UseFlags)
            {
                this.ChooseDocumentFlagsOnDataLoadAndUpdate(pVal, eventForm, addonData);
                // The clear step runs after the load/update step; the clear only acts on
                // successful data-add events, which the load/update handler ignores.
                this.ClearDocumentFlagsOnDataAdd(pVal, eventForm);
            }
        }

        /// <summary>
        /// Clears the flag after either of two menu actions, so the form does not show a stale
        /// country once its record context changes. Before-action calls are ignored.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.MenuUID)
            {
                // Form "134" is handled under the business partner switch, and sales or purchase
                // documents and form "320" under the document switch. Exceptions from clearing are
                // ignored.
                case "1282":
                    if (config.BusinessPartner.UseFlags && !pVal.BeforeAction && eventForm.TypeEx == "134")
                    {
                        try
                        {
                            eventForm.PictureBoxes[PictureBox.Flag].Picture = string.Empty;
                        }
                        catch
                        {
                        }
                    }

                    if (config.Documents.UseFlags)
                    {
                        var formType = eventForm.TypeEx;
                        if (!pVal.BeforeAction && (FormType.IsSalesOrPurchaseDocument(formType) || formType == "320"))
                        {
                            try
                            {
                                eventForm.PictureBoxes[PictureBox.Flag].Picture = string.Empty;
                            }
                            catch
                            {
                            }
                        }
                    }

                    break;
                // Same clearing as the menu above, with the after-action check nested instead of
                // combined.
                case "1281":
                    if (config.BusinessPartner.UseFlags && !pVal.BeforeAction && eventForm.TypeEx == "134")
                    {
                        try
                        {
                            eventForm.PictureBoxes[PictureBox.Flag].Picture = string.Empty;
                        }
                        catch
                        {
                        }
                    }

                    if (config.Documents.UseFlags)
                    {
                        var formType = eventForm.TypeEx;
                        if (!pVal.BeforeAction)
                        {
                            if (FormType.IsSalesOrPurchaseDocument(formType) || formType == "320")
                            {
                                try
                                {
                                    eventForm.PictureBoxes[PictureBox.Flag].Picture = string.Empty;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Registers which events and forms reach this function. The form type lists must match the
        /// switch statements in the handlers, or events arrive for forms that are not handled, or
        /// are never delivered at all.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.BusinessPartner.UseFlags)
            {
                // For form "134", item presses are delivered only for the flag item, which keeps
                // unrelated clicks out of HandleItemEvent.
                eventFilter.Add(
                    B1EventTypes.et_ITEM_PRESSED,
                    new B1EventFilterForm("134",
                        new B1EventFilterItem(PictureBox.Flag)));

                eventFilter.Add(
                    B1EventTypes.et_FORM_DATA_LOAD,
                    new B1EventFilterForm("134"));

                eventFilter.Add(
                    B1EventTypes.et_FORM_DATA_UPDATE,
                    new B1EventFilterForm("134"));

                eventFilter.Add(
                    B1EventTypes.et_FORM_LOAD,
                    new B1EventFilterForm("134"));
            }

            // Document registrations cover every form type handled by the document methods,
            // including "320" and "60110".
            if (config.Documents.UseFlags)
            {
                // As with form "134", item presses on each document form are limited to the flag
                // item, which ShowFlagName reacts to.
                eventFilter.Add(
                    B1EventTypes.et_ITEM_PRESSED,
                    new B1EventFilterForm("133", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("139", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("140", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("141", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("142", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("143", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("149", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("179", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("180", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("181", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("182", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("320", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("540000988", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("60090", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("60091", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("60092", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("60110", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65300", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65301", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65302", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65303", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65304", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65305", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65306", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65307", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65308", new B1EventFilterItem(PictureBox.Flag)),
                    new B1EventFilterForm("65309", new B1EventFilterItem(PictureBox.Flag)));

                // Chooser events feed ChooseDocumentFlags when a partner is picked.
                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST,
                    "133",
                    "139",
                    "140",
                    "141",
                    "142",
                    "143",
                    "149",
                    "179",
                    "180",
                    "181",
                    "182",
                    "320",
                    "540000988",
                    "60090",
                    "60091",
                    "60092",
                    "60110",
                    "65300",
                    "65301",
                    "65302",
                    "65303",
                    "65304",
                    "65305",
                    "65306",
                    "65307",
                    "65308",
                    "65309");

                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_FORM_DATA_LOAD,
                    "133",
                    "139",
                    "140",
                    "141",
                    "142",
                    "143",
                    "149",
                    "179",
                    "180",
                    "181",
                    "182",
                    "320",
                    "540000988",
                    "60090",
                    "60091",
                    "60092",
                    "60110",
                    "65300",
                    "65301",
                    "65302",
                    "65303",
                    "65304",
                    "65305",
                    "65306",
                    "65307",
                    "65308",
                    "65309");

                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE,
                    "133",
                    "139",
                    "140",
                    "141",
                    "142",
                    "143",
                    "149",
                    "179",
                    "180",
                    "181",
                    "182",
                    "320",
                    "540000988",
                    "60090",
                    "60091",
                    "60092",
                    "60110",
                    "65300",
                    "65301",
                    "65302",
                    "65303",
                    "65304",
                    "65305",
                    "65306",
                    "65307",
                    "65308",
                    "65309");

                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD,
                    "133",
                    "139",
                    "140",
                    "141",
                    "142",
                    "143",
                    "149",
                    "179",
                    "180",
                    "181",
                    "182",
                    "320",
                    "540000988",
                    "60090",
                    "60091",
                    "60092",
                    "60110",
                    "65300",
                    "65301",
                    "65302",
                    "65303",
                    "65304",
                    "65305",
                    "65306",
                    "65307",
                    "65308",
                    "65309");

                // Form load events are registered so that SetupDocumentFlags, which checks
                // IsFormLoading, gets the chance to add the picture.
                eventFilter.Add(
                    SAPbouiCOM.BoEventTypes.et_FORM_LOAD,
                    "133",
                    "139",
                    "140",
                    "141",
                    "142",
                    "143",
                    "149",
                    "179",
                    "180",
                    "181",
                    "182",
                    "320",
                    "540000988",
                    "60090",
                    "60091",
                    "60092",
                    "60110",
                    "65300",
                    "65301",
                    "65302",
                    "65303",
                    "65304",
                    "65305",
                    "65306",
                    "65307",
                    "65308",
                    "65309");
            }
        }
    }
}
