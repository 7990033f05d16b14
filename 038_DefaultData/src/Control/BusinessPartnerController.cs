/*
 * Fills the open business partner form with default values from the stored configuration. The
 * business partner type in combo "40" decides whether customer or supplier defaults apply. When
 * the call comes from Ctrl+A, that type is first overwritten with the configured one. All writes
 * run inside one frozen-form scope: general fields, contact, terms, bank, tax and the property
 * matrix. The method then moves focus to the A/R contact folder and to the code field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using SBO.UI;
using SBO.UI.FormItems;

using SAPbouiCOM;

using SBO.QuariFen.LRF;

using DefaultData.Model;

using Shared.Control;


namespace DefaultData.Control
{
    public static class BusinessPartnerController
    {
        public static void Apply(B1Form eventForm, bool fromCtrlA)
        {
            // The configuration and the initial type are read before freezing, so only the form
            // writes happen inside the freeze.
            ConfigBusinessPartner config = ConfigController.GetConfiguration().BusinessPartner;
            FormItemSetter formItemSetter = new FormItemSetter(eventForm);
            B1ComboBox bpTypeComboBox = eventForm.ComboBoxes["40"];
            string type = bpTypeComboBox.SelectedValue;

            // The using scope releases the freeze when the block exits, even if a setter throws.
            using (eventForm.Freeze())
            {
                // When this is false, the type already selected on the form is kept and only the
                // dependent defaults are filled.
                if (fromCtrlA)
                {
                    formItemSetter.SetComboBoxValue(bpTypeComboBox, config.Type, null);
                    type = config.Type;
                }

                #region General

                // "C" and "L" take the customer defaults. Any other type, including an empty
                // selection, falls through to the supplier group.
                if (type == "C" || type == "L")
                {
                    formItemSetter.SetComboBoxValue("16", config.GroupCustomer, 0);
                }
                else
                {
                    formItemSetter.SetComboBoxValue("16", config.GroupSupplier, 0);
                }

                formItemSetter.SetComboBoxValue("11", config.Currency, "");
                formItemSetter.SetComboBoxValue("102", config.ShipmentType, 0);

                var projectItem = eventForm.Items["222"];

                #region Switch projectItem.Type

                // The project field can be an edit text or a combo box. Any other item type is
                // skipped, and the project is left unchanged.
                switch (projectItem.Type)
                {
                    case (BoFormItemTypes.it_EDIT):
                        formItemSetter.SetEditTextValue(new B1EditText(projectItem.InnerItem, eventForm), config.Project, "");
                        break;
                    case (BoFormItemTypes.it_COMBO_BOX):
                        formItemSetter.SetComboBoxValue(new B1ComboBox(projectItem.InnerItem, eventForm), config.Project, "");
                        break;
                }

                #endregion

                #endregion


                #region A/R Contact

                if (type == "C" || type == "L")
                {
                    formItemSetter.SetEditTextValue("345", config.TerritoryDescription, "");
                }

                #region Language

                // Both -1 and 0 mean no language is configured. A hidden language combo is also
                // skipped rather than written.
                if (config.LanguageCode != -1 && config.LanguageCode != 0)
                {
                    B1Item control = eventForm.Items["430"];
                    if (control.Visible)
                    {
                        formItemSetter.SetComboBoxValue(new B1ComboBox(control.InnerItem, eventForm), config.LanguageCode.ToString(CultureInfo.InvariantCulture), "");
                    }
                }

                #endregion

                #endregion


                #region A/R Terms

                formItemSetter.SetEditTextValue("97", config.InterestOnArrears, 0.0m);
                // This test differs from the "C"/"L" checks: every type except "S" gets the
                // customer price list. For example, an empty type selects PricelistCustomer here
                // but GroupSupplier above.
                formItemSetter.SetComboBoxValue("81", (type != "S" ? config.PricelistCustomer : config.PricelistSupplier), 0);

                formItemSetter.SetEditTextValue("83", config.Discount, 0.0m);
                formItemSetter.SetEditTextValue("85", config.CreditLimit, 0.0m);
                formItemSetter.SetEditTextValue("87", config.CommitmentLevel, 0.0m);

                formItemSetter.SetComboBoxValue("283", config.Holidays, "");

                #endregion


                #region A/P Bank

                formItemSetter.SetComboBoxValue("215", config.BankCountry, "");
                formItemSetter.SetComboBoxValue("209", config.BankName, "");
                formItemSetter.SetComboBoxValue("124", config.BankAccount, "");

                #endregion


                #region Fiscal Data

                // A failure in the tax fields is shown in the status bar only, and the remaining
                // defaults are still applied.
                try
                {
                    if (type == "C" || type == "L")
                    {
                        formItemSetter.SetComboBoxValue("76", config.TaxTypeCustomer, "");
                        formItemSetter.SetEditTextValue("183", config.TaxGroupCustomer, "");
                    }
                    else
                    {
                        formItemSetter.SetComboBoxValue("76", config.TaxTypeSupplier, "");
                        formItemSetter.SetEditTextValue("183", config.TaxGroupSupplier, "");
                    }
                }
                catch (Exception ex)
                {
                    Notification.StatusbarError("Error setting tax-data: " + ex.Message);
                }

                #endregion


                #region Properties

                // Each key is a row in matrix "136" and each flag becomes "Y" or "N" in column
                // "2". Rows not in the dictionary keep their current value.
                Dictionary<int, bool> propertyValues = PropertyStringConverter.GetDefaultPropertyValues(config.BpProperties);

                var propertyMatrix = eventForm.Matrixes["136"];
                // The form switches to the matrix's pane before its cells are written. The folder
                // focus below then decides which tab the user sees.
                eventForm.PaneLevel = propertyMatrix.FromPane;

                var changedColumn = propertyMatrix.Columns["2"];
                foreach (var item in propertyValues)
                {
                    changedColumn.SetValue(item.Key, (item.Value ? "Y" : "N"));
                }

                #endregion

                #region Action

                eventForm.Folders["3"].Focus(); // Focus on A/R Contact-Tab

                // Any error while focusing is ignored. If field "5" is disabled, focus goes to
                // field "7" instead.
                try
                {
                    // Focus on (Reference/BP-Code)
                    var bpToFocus = eventForm.EditTexts["5"];
                    if (bpToFocus.Enabled)
                    {
                        bpToFocus.Focus();
                    }
                    else
                    {
                        eventForm.EditTexts["7"].Focus();
                    }
                }
                catch
                {
                }

                #endregion
            }
        }
    }
}
