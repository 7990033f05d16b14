/*
 * Fills the code field of the item and business partner forms, and of the quick-create form, with
 * the next code from SQL that AutoCodeController builds for the form. HandleItemEvent reacts to
 * form load, to the OK button in add mode and to business partner type changes. HandleMenuEvent
 * repeats the fill after two menu commands, and the two QuickCreate methods do it when
 * quick-create loads. All paths end in SetNextAutoNumberFromSql, which runs the query and writes
 * the returned value into an enabled edit text. Each path first checks its UseAutoCodes flag and
 * skips HANA connections, and business partner type changes share Module.PreviousBpType between
 * the before and after halves of the combo event.
 */
using Elderix.Utilities;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using System;
using SAPbouiCOM;
using Toolbox.Control;
using Toolbox.LRF;
using Toolbox.Model;

namespace Toolbox.Functions
{
    /// <summary>
    /// Writes the next available auto code to the 'code' item field.
    /// Limited to SQL Server.
    /// </summary>
    public class AutoCodes : IFunction, IFunctionItemEvent, IFunctionMenuEvent
    {
        #region "Private fields"
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance on the first read of Instance,
        /// and concurrent first reads get the same object. The private constructor leaves Instance
        /// as the only way to get one.
        /// </summary>
        private static readonly Lazy<AutoCodes> Lazy = new Lazy<AutoCodes>(() => new AutoCodes());
        #endregion

        #region "Public properties"
        /// <summary>
        /// Gets the instance of AutoCodes, which should behave as a singleton.
        /// </summary>
        public static AutoCodes Instance
        {
            get { return Lazy.Value; }
        }
        #endregion

        #region "Constructors"
        /// <summary>
        /// Initializes a new instance of the Toolbox.Functions.AutoCodes class.
        /// </summary>
        private AutoCodes()
        {
        }
        #endregion

        /// <summary>
        /// Dispatches on the form type string. Inside a branch the ifs are tested independently
        /// rather than as else-if, because each one matches a different event type or phase.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            switch (pVal.FormTypeEx)
            {
                case "150": // Items
                {
                    #region "Items"
                    if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        // Handle FormLoaded event -> write the next auto code to the code field
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_LOAD && pVal.IsFormModeAdd)
                        {
                            // After the form has loaded in add mode, the proposed code is written
                            // into edit text "5" before the user types anything.
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                        }

                        // Handle Form pressed OK-event -> check if an item with the entered code exists, if it does - write the next auto code 
                        // to the code field - else allow the user to use the manually entered code
                        if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                        {
                            // Before the add is processed, the typed code is looked up in OITM. It
                            // is passed through PrepareAsSqlValue before being placed inside the
                            // N'...' literal.
                            string itemCode = eventForm.EditTexts["5"].ValueAsString;
                            int count = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM OITM WHERE ItemCode=N'" +
                                                                                                             StringHelper.PrepareAsSqlValue(itemCode) + "'");
                            // A taken code is replaced with the next auto code and the event is
                            // not cancelled, so the add goes ahead with the replacement. With a
                            // count of 0 the typed code is kept: a free "A100" stays, while an
                            // existing "A100" is overwritten with whatever ItemSql returns.
                            if (count > 0)
                            {
                                SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                            }
                        }
                    }
                    #endregion

                    break;
                }
                

                case "134": // Business partners
                {
                    #region "Business partners"
                    if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        // Handle FormLoaded event -> write the next auto code to the code field
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_LOAD && pVal.IsFormModeAdd)
                        {
                            // Combo "40" selects the SQL. "L" uses LeadSql, "C" uses CustomerSql,
                            // and any other value, including an empty selection, falls to
                            // SupplierSql. The same mapping is repeated in each business partner
                            // path below.
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;

                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                        }

                        // Handle Form pressed OK-event -> check if a business partner with the entered code exists, if it does - write the next auto code 
                        // to the code field - else allow the user to use the manually entered code
                        if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.Before))
                        {
                            // Same duplicate check as for items, but against OCRD.CardCode. The
                            // SQL is chosen from the current type before the lookup, so a clash is
                            // replaced with a code of the selected type.
                            string cardCode = eventForm.EditTexts["5"].ValueAsString;
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;

                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            int count = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM OCRD WHERE CardCode=N'" +
                                                                                                             StringHelper.PrepareAsSqlValue(cardCode) + "'");
                            if (count > 0)
                            {
                                SetNextAutoNumberFromSql(eventForm, sql, "5");
                            }
                        }

                        // Capture selected value before change, for later comparison
                        if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "40" && !pVal.IsFormModeFind)
                        {
                            // Before-action half of the combo event: the old type goes into the
                            // shared Module.PreviousBpType so the after-action half can compare
                            // old and new.
                            Module.PreviousBpType = eventForm.ComboBoxes["40"].SelectedValue;
                        }

                        // If UseAutoCodes is true and manipulation of the BP Type combo is allowed and the selected value has changed - write the next auto
                        // code to the code field - else allow the user to use the manually entered code
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "40" && !pVal.IsFormModeFind && pVal.ItemChanged)
                        {
                            // After-action half, reached only when the selection actually changed
                            // and the form is not in find mode.
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;

                            // Re-selecting the same type ("C" to "C", "S" to "S" or "L" to "L")
                            // clears the stored value and keeps the current code.
                            if (Module.PreviousBpType == "C" && bpType == "C")
                            {
                                Module.PreviousBpType = string.Empty;
                                return;
                            }
                            if (Module.PreviousBpType == "S" && bpType == "S")
                            {
                                Module.PreviousBpType = string.Empty;
                                return;
                            }
                            if (Module.PreviousBpType == "L" && bpType == "L")
                            {
                                Module.PreviousBpType = string.Empty;
                                return;
                            }
                            // When LeadSql and CustomerSql produce the same text ignoring case, a
                            // switch between "L" and "C" keeps the current code. For example, if
                            // both return the same query, "L" to "C" exits here, while "L" to "S"
                            // falls through and fetches a supplier code.
                            if (AutoCodeController.LeadSql(eventForm).ToUpperInvariant() == AutoCodeController.CustomerSql(eventForm).ToUpperInvariant())
                            {
                                if (Module.PreviousBpType == "L" && bpType == "C")
                                {
                                    Module.PreviousBpType = string.Empty;
                                    return;
                                }
                                if (Module.PreviousBpType == "C" && bpType == "L")
                                {
                                    Module.PreviousBpType = string.Empty;
                                    return;
                                }
                            }

                            string sql;

                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            // Reached only when the type change needs a different query.
                            // Module.PreviousBpType is cleared only on the early returns above, so
                            // here it keeps the old value until the next before-action capture
                            // overwrites it.
                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                            eventForm.Update();
                        }
                    }
                    #endregion

                    break;
                }

                // Quick-create form: reacts only to a changed selection in combo "BOY_23_10" and
                // writes into "BOY_23_14".
                case "BOY_23_01": // QuickCreate
                {
                    #region "QuickCreate"
                    if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        // Handle card type combo selected event -> write the next auto code to the code field
                        if (!pVal.BeforeAction && pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == "BOY_23_10" && pVal.ItemChanged)
                        {
                            // The combo's data-source value is read as an integer and cast to
                            // BoCardTypes. cCustomer and cLid pick their own SQL, and every other
                            // value, including a number outside the enum, uses SupplierSql.
                            var cardType = (BoCardTypes)eventForm.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger();
                            string sql;

                            switch (cardType)
                            {
                                case BoCardTypes.cCustomer:
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                case BoCardTypes.cLid:
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            SetNextAutoNumberFromSql(eventForm, sql, "BOY_23_14");
                            eventForm.Update();
                        }
                    }
                    #endregion

                    break;
                }
            }
        }

        /// <summary>
        /// Helper method for setting a textbox with an automatically selected value from a SQL string.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="sql">The SQL statement.</param>
        /// <param name="itemUid">The Uid of the item to assign the value to.</param>
        private static void SetNextAutoNumberFromSql(B1Form eventForm, string sql, string itemUid)
        {
            // Starts empty. If the query throws, the SQL error form is shown and execution
            // continues to the second block, which then writes this empty string into the field
            // when it is enabled.
            string docNumber = string.Empty;
            string errorMessage = Translation.CouldNotSetNextAutoNumber;

            try
            {
                var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                // Only the single string value the statement yields is used as the code.
                docNumber = dataLayer.GetValueAsString(sql);
            }
            catch (Exception ex)
            {
                // The SQL error form receives the translated message, the statement and the
                // original exception.
                SqlErrorForm.OpenForm(new SBO.QuariFen.Model.SqlErrorException(errorMessage, sql, ex));
            }

            try
            {
                var editText = eventForm.EditTexts[itemUid];

                // A disabled field is left untouched, so a value the form does not allow editing
                // is never overwritten.
                if (editText.Enabled)
                {
                    editText.Value = docNumber;
                }
            }
            catch (Exception ex)
            {
                // The log entry gets the full exception text, while the message box shows only
                // ex.Message; both go into the "({0})" slot.
                string err = errorMessage + " ({0})";
                Log.WriteDefaultLogEntry(string.Format(err, ex));
                Notification.MessageBox(string.Format(err, ex.Message));
            }
        }

        /// <summary>
        /// Handles the Menu events of the function.
        /// </summary>
        /// <param name="pVal">The strongly typed menu event wrapper.</param>
        /// <param name="eventForm">The form the event occurred in.</param>
        /// <param name="addonData">The addon data.</param>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Both menu IDs run the same logic after the action: the business partner form or the
            // item form receives a new code, chosen by TypeEx.
            switch (pVal.MenuUID)
            {
                case "1282":
                {
                    if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        if (!Addon.IsHanaConnection && eventForm.TypeEx == "134" && !pVal.BeforeAction)
                        {
                            // Uses the same L/C/other mapping as the item event handler, based on
                            // the combo value present after the menu action.
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;

                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                            eventForm.Update();
                        }
                    }

                    // Checked independently of the business partner block; the TypeEx test limits
                    // it to form "150".
                    if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        if (!Addon.IsHanaConnection && eventForm.TypeEx == "150" && !pVal.BeforeAction)
                        {
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                            eventForm.Update();
                        }
                    }

                    break;
                }
                // Handled exactly like the previous menu ID.
                case "1287":
                {
                    if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        if (!Addon.IsHanaConnection && eventForm.TypeEx == "134" && !pVal.BeforeAction)
                        {
                            string bpType = eventForm.ComboBoxes["40"].SelectedValue;
                            string sql;

                            switch (bpType)
                            {
                                case "L":
                                    sql = AutoCodeController.LeadSql(eventForm);
                                    break;
                                case "C":
                                    sql = AutoCodeController.CustomerSql(eventForm);
                                    break;
                                default:
                                    sql = AutoCodeController.SupplierSql(eventForm);
                                    break;
                            }

                            SetNextAutoNumberFromSql(eventForm, sql, "5");
                            eventForm.Update();
                        }
                    }

                    if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
                    {
                        if (!Addon.IsHanaConnection && eventForm.TypeEx == "150" && !pVal.BeforeAction)
                        {
                            SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "5");
                            eventForm.Update();
                        }
                    }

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
            // Items
            if (config.Items.UseAutoCodes && !Addon.IsHanaConnection)
            {
                // Form pressed OK-button
                eventFilter.Add(B1EventTypes.et_FORM_LOAD,
                                new B1EventFilterForm("150", new B1EventFilterItem[] { }));
                // The OK button "1" entry feeds the duplicate-code check, and the form-load entry
                // just above uses an empty item list. Neither is added while the flag is off or on
                // HANA.
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                                new B1EventFilterForm("150", new B1EventFilterItem("1")));                
            }
            
            // Business partners
            if (config.BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
            {
                // Form pressed OK-button
                eventFilter.Add(B1EventTypes.et_FORM_LOAD,
                                new B1EventFilterForm("134", new B1EventFilterItem[] { }));
                // Business partner entries mirror the item ones and add COMBO_SELECT for combo
                // "40", which drives the type-change logic. No entry for the quick-create form
                // type is added in this method.
                eventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                                new B1EventFilterForm("134", new B1EventFilterItem("1")));

                // Form BP Type combo selected event
                eventFilter.Add(B1EventTypes.et_COMBO_SELECT,
                                new B1EventFilterForm("134", new B1EventFilterItem("40")));
            }
        }

        /// <summary>
        /// Occurs when quick create, for business partners, is loaded.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="defaultCardType">Default card type.</param>
        public void QuickCreateBusinessPartnerLoadedEvent(B1Form eventForm, BoCardTypes defaultCardType)
        {
            // Reads the configuration itself instead of taking a Config parameter. defaultCardType
            // chooses the SQL as the quick-create combo handler does, with SupplierSql for
            // anything other than customer or lead.
            if (ConfigurationController.GetConfiguration().BusinessPartner.UseAutoCodes && !Addon.IsHanaConnection)
            {
                string sql;

                switch (defaultCardType)
                {
                    case BoCardTypes.cCustomer:
                        sql = AutoCodeController.CustomerSql(eventForm);
                        break;
                    case BoCardTypes.cLid:
                        sql = AutoCodeController.LeadSql(eventForm);
                        break;
                    default:
                        sql = AutoCodeController.SupplierSql(eventForm);
                        break;
                }

                // Writes into "BOY_23_14", the same target as the combo handler, so a later type
                // change overwrites this value.
                SetNextAutoNumberFromSql(eventForm, sql, "BOY_23_14");
            }
        }

        /// <summary>
        /// Occurs when quick create, for items, is loaded.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        public void QuickCreateItemLoadedEvent(B1Form eventForm)
        {
            if (ConfigurationController.GetConfiguration().Items.UseAutoCodes && !Addon.IsHanaConnection)
            {
                // On the quick-create form, item codes go to "BOY_23_13" instead of the business
                // partner target.
                SetNextAutoNumberFromSql(eventForm, AutoCodeController.ItemSql(eventForm), "BOY_23_13");
            }
        }
    }
}
