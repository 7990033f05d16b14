/*
 * Edits the add-on's main settings: several checkboxes and a number-of-fields value, plus a matrix
 * of providers, each with an active flag and a default flag. OpenForm loads the settings table and
 * the provider table into the form; the number value is copied into a user data source. Button and
 * matrix events change provider rows in the matrix data source and switch the form to update mode.
 * Saving in update mode sends the settings to ConfigurationController and the provider rows to
 * ProviderController; if the number-of-fields value changed, it also resets a cached XML hash
 * through CacheController. Other buttons open the customization forms and the setup forms for each
 * provider.
 */
using System.Linq;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using QuickCreate.View.Providers;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using System.Collections.Generic;
using BoFormMode = SAPbouiCOM.BoFormMode;
using B1Matrix = SBO.UI.FormItems.B1Matrix;
using B1MatrixRows = SBO.UI.FormItems.B1MatrixRows;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoDataType = SAPbouiCOM.BoDataType;
using BpConfiguration = QuickCreate.Model.BpConfiguration;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using BoFieldsType = SAPbouiCOM.BoFieldsType;
using BoLinkedObject = SAPbouiCOM.BoLinkedObject;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using Translation = QuickCreate.LRF.Translation;

namespace QuickCreate.View
{
       /// <summary>
       /// Adapter for the main settings form. Its event handler dispatches to static helpers that
       /// work on the form instance they are given.
       /// </summary>
       public class ConfigurationForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_23_QCC";

        public struct EditText
        {
            public const string NumberOfFieldsPerColumn = "BOY_E1";
        }

        private struct StaticText
        {
            public const string NumberOfFieldsPerColumn = "BOY_S5";
        }

        /// <summary>
        /// Holds the number-of-fields value apart from the database row, so it can be compared with
        /// the loaded value on save.
        /// </summary>
        private struct UserDataSource
        {
            public const string NumberOfFieldsPerColumn = "BOY_U1";
        }

        private struct Checkboxes
        {
            public const string UseQuickCreateItem = "BOY_S1";
            public const string UseQuickcreateBp = "BOY_S2";
            public const string UseQuickCreateBpUseBothBillToAndShipToAddress = "BOY_S3";
            public const string CheckFederalTaxIdDuplicates = "BOY_S4";
        }

        private struct Matrix
        { 
            public struct Lines
            {
                public const string Uid = "BOY_M1";

                public struct Columns
                {
                    public const string Hash = "BOY_M1A";
                    public const string Code = "BOY_M1B";
                    public const string Name = "BOY_M1C";
                    public const string IsActive = "BOY_M1D";
                    public const string IsDefault = "BOY_M1E";
                }
            }
        }

        private struct Buttons
        {
            public const string BpCustomize = "BOY_B4";
            public const string Configure = "BOY_B5";
            public const string SetDefaultProvider = "BOY_B6";
            public const string ItemCustomize = "BOY_B7";
        }

        #endregion Constants

        #region Constructors

        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion Constructors

        #region Event Handling

        public override void EventItem(B1ItemEvent pVal, SBO.UI.B1Form f)
        {
            base.EventItem(pVal, f);

            if (pVal.FormTypeEx == FormType)
            {
                // Runs on every event for this form type, before any of the button checks.
                pVal.DisableMatrixColumnSelectEx(FormType, Matrix.Lines.Uid);

                // Save in update mode writes the settings and then the providers; this is a
                // separate if, so the else-if chain below still runs for the same event.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Bubble))
                {
                    UpdateConfiguration(f);
                    UpdateProviders(f);
                }

                // Both customization forms receive this form's uid as their parent.
                if (pVal.IsItemPressed(Buttons.BpCustomize))
                {
                    BusinessPartnerCustomizationForm.OpenForm(f.UniqueID);
                }
                else if (pVal.IsItemPressed(Buttons.ItemCustomize))
                {
                    // Opening the item customization form is left to its constructor.
                    new ItemCustomizationForm(f.UniqueID);
                }
                else if (pVal.IsValidate(EditText.NumberOfFieldsPerColumn))
                {
                    // Validation of the number-of-fields box: any value below 5 is rejected, e.g.
                    // 4 fails and 5 passes. Setting BubbleEvent to false stops the validation from
                    // going through.
                    if (f.EditTexts[EditText.NumberOfFieldsPerColumn].ValueAsInteger < 5)
                    {
                        pVal.BubbleEvent = false;
                        Notification.StatusbarError(Translation.NumberOfFieldsPerColumnCannotBeLowerThan5);
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Configure))
                {
                    // ConfigureProvider needs a selected matrix row to read the provider code
                    // from.
                    if (RowSelected(f))
                    {
                    ConfigureProvider(f);
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.NoProviderSelected);
                    }
                }
                else if (pVal.IsItemPressed(Matrix.Lines.Uid) && pVal.ColUID == Matrix.Lines.Columns.IsActive)
                {
                    // Only a click in the active column reaches the handler, which the handler
                    // checks again.
                    HandleProviderIsActiveChanges(f, pVal);
                }
                else if (pVal.IsItemPressed(Buttons.SetDefaultProvider))
                {
                    if (RowSelected(f))
                    {
                        // Clears every default flag first, so that after SetDefaultProvider only
                        // the selected row is flagged.
                        DisableDefaultProvider(f);
                        SetDefaultProvider(f);
                    }
                    else
                    {
                        Notification.StatusbarError(Translation.NoProviderSelected);
                    }
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Bubble))
                {
                    // If NOFPC has been modified, reset the XML hash
                    int currentNofpc = f.DBDatasources["@BOY_23_QCCFG"].GetValueAsInteger("U_BOY_BP_NOFPC");
                    int newNofpc = f.UserDatasources[UserDataSource.NumberOfFieldsPerColumn].ValueAsInteger;

                    // The settings data source holds the value as it was loaded in OpenForm, so
                    // any difference means the user changed it on this form.
                    if (currentNofpc != newNofpc)
                    {
                        CacheController.ResetDatabaseXmlHash("BOY_23_01");
                    }
                }
            }
        }

        /// <summary>
        /// True when the provider matrix has at least one selected row.
        /// </summary>
        private bool RowSelected(B1Form f)
        {
            return f.Matrixes[Matrix.Lines.Uid].Rows.SelectedRows.FirstOrDefault() != null;
        }

        /// <summary>
        /// Keeps a provider that has just been made inactive from staying the default by clearing
        /// its default flag.
        /// </summary>
        private static void HandleProviderIsActiveChanges(B1Form f, B1ItemEvent pVal)
        {
            B1Matrix m = f.Matrixes[Matrix.Lines.Uid];

            B1Column cIsActive = f.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.IsActive];
            B1Column cIsDefault = f.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.IsDefault];

            if (pVal.ColUID == Matrix.Lines.Columns.IsActive)
            {
                bool newIsActive = cIsActive.GetValueAsBoolean(pVal.Row);
                bool wasDefault = cIsDefault.GetValueAsBoolean(pVal.Row);
                // A provider that becomes inactive can no longer be the default
                if(!newIsActive && wasDefault)
                {
                    // GetLineData copies the matrix row into the data source, the value is changed
                    // there, and SetLineData writes it back. Without the first step, the other
                    // column values of that row would be lost.
                    m.GetLineData(pVal.Row);
                    cIsDefault.SetDatasourceValue("N");
                    m.SetLineData(pVal.Row);
                }
            }
        }

        /// <summary>
        /// Marks the selected provider as both default and active. This needs a selected row, which
        /// the caller checks with RowSelected, because sel is used without a null check.
        /// </summary>
        private static void SetDefaultProvider(SBO.UI.B1Form f)
        {
            B1Matrix m = f.Matrixes[Matrix.Lines.Uid];
            B1MatrixRows rows = m.Rows;
            B1Column cIsDefault = m.Columns[Matrix.Lines.Columns.IsDefault];
            B1Column cIsActive = m.Columns[Matrix.Lines.Columns.IsActive];
            B1MatrixRow sel = rows.SelectedRows.FirstOrDefault();

            // The same read, change and write-back pattern as in HandleProviderIsActiveChanges,
            // applied to two columns.
            m.GetLineData(sel.RowIndex);
            cIsDefault.SetDatasourceValue("Y");
            cIsActive.SetDatasourceValue("Y");
            m.SetLineData(sel.RowIndex);

            // Setting update mode makes the next press of "1" run the save branch that stores the
            // providers.
            f.Mode = BoFormMode.fm_UPDATE_MODE;
        }

        /// <summary>
        /// Sets the default flag to "N" on every matrix row through the data source.
        /// </summary>
        private static void DisableDefaultProvider(SBO.UI.B1Form f)
        {
            B1Matrix m = f.Matrixes[Matrix.Lines.Uid];
            B1MatrixRows rows = m.Rows;
            B1Column cIsDefault = m.Columns[Matrix.Lines.Columns.IsDefault];

            foreach (B1MatrixRow row in rows)
            {
                m.GetLineData(row.RowIndex);
                cIsDefault.SetDatasourceValue("N");
                m.SetLineData(row.RowIndex);
            }
        }

        /// <summary>
        /// Opens the setup form that matches the code of the selected provider.
        /// </summary>
        private static void ConfigureProvider(SBO.UI.B1Form f)
        {
            string ine = string.Empty;
            B1MatrixRow sel = f.Matrixes[Matrix.Lines.Uid].Rows.SelectedRows.FirstOrDefault();
            if (sel != null)
            {
                ine = sel.GetValueAsString(Matrix.Lines.Columns.Code);
            }

            // Codes "2" to "5" each open their own setup form; any other code, including the empty
            // string when no row is selected, opens nothing.
            switch (ine)
            {
                case "2":
                    BrønnøysundConfigurationForm.OpenForm();
                    break;
                case "3":
                    NnmConfigurationForm.OpenForm();
                    break;
                case "4":
                    CompanyHouseConfigurationForm.OpenForm();
                    break;
                case "5":
                    GraydonConfigurationForm.OpenForm();
                    break;
            }
        }

        /// <summary>
        /// Collects the checkbox and number values from their data sources into a Configuration and
        /// hands it to the controller. A checkbox counts as on only when its value is exactly "Y".
        /// </summary>
        private static void UpdateConfiguration(SBO.UI.B1Form eventForm)
        {
            bool useQcItem = eventForm.CheckBoxes[Checkboxes.UseQuickCreateItem]
                .GetDataSourceValueAsString() == "Y";

            bool useQcBp = eventForm.CheckBoxes[Checkboxes.UseQuickcreateBp]
                .GetDataSourceValueAsString() == "Y";

            bool useQcBpBothBillToAndShipToAddress = eventForm.CheckBoxes[Checkboxes.UseQuickCreateBpUseBothBillToAndShipToAddress]
                .GetDataSourceValueAsString() == "Y";

            bool checkFederalTaxIdDuplicates = eventForm.CheckBoxes[Checkboxes.CheckFederalTaxIdDuplicates]
                .GetDataSourceValueAsString() == "Y";

            // The edit box is bound to the user data source, so this reads the value the user
            // entered and not the stored one.
            int nofpc = eventForm.EditTexts[EditText.NumberOfFieldsPerColumn]
                .GetDataSourceValueAsInteger();

            var ci = new ConfigurationItem(useQcItem);

            var bpConfiguration = new BpConfiguration(
                useQcBp,
                useQcBpBothBillToAndShipToAddress,
                checkFederalTaxIdDuplicates,
                nofpc);

            var configuration = new Configuration(bpConfiguration, ci);

            ConfigurationController.UpdateConfiguration(configuration);
        }

        /// <summary>
        /// Writes every provider row, with its code, name, active flag and default flag, to the
        /// controller.
        /// </summary>
        private static void UpdateProviders(SBO.UI.B1Form f)
        {
            // Copies the matrix edits into the provider data source first; otherwise the rows read
            // below would still hold the values loaded by Query.
            f.Matrixes[Matrix.Lines.Uid].FlushToDataSource();

            B1DBDatasource datasource = f.DBDatasources["@BOY_23_QCP"];
            
            List<ProviderConfiguration> order = new List<ProviderConfiguration>();

            foreach (B1DBDatasourceRow row in datasource.Rows)
            {
                order.Add(new ProviderConfiguration
                {
                    Code = row.GetValueAsString("Code"),
                    Name = row.GetValueAsString("Name"),
                    IsActive = row.GetValueAsBoolean("U_BOY_ISACTIVE"),
                    IsDefault = row.GetValueAsBoolean("U_BOY_ISDEFAULT")
                });
            }
            
            // The full list is always sent, including rows the user did not change.
            ProviderController.UpdateProviders(order);                
        }

        public override void EventMenu(B1MenuEvent pVal, SBO.UI.B1Form f)
        {
            base.EventMenu(pVal, f);

            string menuUid = pVal.MenuUID;
            // Reacts only in the before-action phase of this menu entry.
            if (menuUid == "BOY_23_QCCONF" && pVal.BeforeAction)
            {
                // Opens the form only when one of this type is not already open, so there is at
                // most one instance.
                if (!SBO.UI.B1Form.IsFormOpen(FormType, true))
                {
                    OpenForm();
                }
            }
        }
        
        /// <summary>
        /// Reloads the provider table and shows it in the matrix.
        /// </summary>
        private static void PopulateProviderMatrix(SBO.UI.B1Form f)
        {
            try
            {
                f.Freeze();
                // Query with no conditions loads the table's rows into the data source before the
                // matrix reads them.
                f.DBDatasources["@BOY_23_QCP"].Query();

                f.Matrixes[Matrix.Lines.Uid].LoadFromDataSource();
                f.Matrixes[Matrix.Lines.Uid].AutoResizeColumns();
                f.Matrixes[Matrix.Lines.Uid].SelectionMode = BoMatrixSelect.ms_Auto;
                // The default column is read-only, so the default can be changed only with the
                // set-default button, which clears the other defaults, or by making a provider
                // inactive.
                f.Matrixes[Matrix.Lines.Uid].Columns[Matrix.Lines.Columns.IsDefault].Editable = false;
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Builds or loads the form, loads the settings row, then loads the providers, all while
        /// the form is frozen; UnFreeze is in finally so that it runs even on an error.
        /// </summary>
        internal static void OpenForm()
        {
            SBO.UI.B1Form f = DesignForm();

            try
            {
                f.Freeze();
                f.AddEnviromentInformationToTitle();

                f.DBDatasources["@BOY_23_QCCFG"].Query();
                // The edit box is bound to the user data source and not to the table column, so
                // the stored value must be copied over by hand.
                f.UserDatasources[UserDataSource.NumberOfFieldsPerColumn].ValueAsInteger =
                    f.DBDatasources["@BOY_23_QCCFG"].GetValueAsInteger("U_BOY_BP_NOFPC");
                
                PopulateProviderMatrix(f);
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from its stored XML definition, or builds the layout in code, saves it,
        /// and returns it.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                //FORM - Start
                form = new B1Form(Translation.QuickCreateConfiguration, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 365, 380, true);

                //DBDatasource - Start
                form.DBDatasources.Add("@BOY_23_QCCFG");
                form.DBDatasources.Add("@BOY_23_QCP");
                //DBDatasource - End

                //Userdatasources - Start
                form.UserDatasources.Add(UserDataSource.NumberOfFieldsPerColumn, BoDataType.dt_LONG_NUMBER);
                //Userdatasources - End

                //STATIC TEXT - Start
                B1StaticText stNofpc = form.StaticTexts.Add(StaticText.NumberOfFieldsPerColumn, "Number of fields per column", 180);
                //STATIC TEXT - End

                //EDIT TEXT - Start
                B1EditText edNofpc = form.EditTexts.Add(
                    EditText.NumberOfFieldsPerColumn,
                    "Number of fields per column",
                    UserDataSource.NumberOfFieldsPerColumn,
                    25);
                //EDIT TEXT - End

                //CheckBoxes - Start
                B1CheckBox chkQcItem = form.CheckBoxes.Add(Checkboxes.UseQuickCreateItem, Translation.UseQuickCreateItem, "@BOY_23_QCCFG", "U_BOY_UCCITM", 220);
                B1CheckBox chkQcBp = form.CheckBoxes.Add(Checkboxes.UseQuickcreateBp, Translation.UseQuickCreateBusinessPartner, "@BOY_23_QCCFG", "U_BOY_UCCBP", 220);
                B1CheckBox chkUseQcBpUseBothBillToAndShipToAddress = form.CheckBoxes.Add(Checkboxes.UseQuickCreateBpUseBothBillToAndShipToAddress, Translation.CreateAddressAsBothBillToAndShipTo, "@BOY_23_QCCFG", "U_BOY_BP_UBTANDST", 300);
                B1CheckBox chkCheckFederalTaxIdDuplicates = form.CheckBoxes.Add(Checkboxes.CheckFederalTaxIdDuplicates, Translation.CheckForFederalTaxIdDuplicates, "@BOY_23_QCCFG", "U_BOY_BP_CFTID", 200);
                //CheckBoxes - End

                //BUTTONS - Start
                B1Button btnQcBot = form.Buttons.Add(Buttons.BpCustomize, "...", 20, 14);
                B1Button btnDefault = form.Buttons.Add(Buttons.SetDefaultProvider, Translation.SetDefault);
                B1Button btnConfigure = form.Buttons.Add(Buttons.Configure, Translation.Configure);
                B1Button btnQcIOt = form.Buttons.Add(Buttons.ItemCustomize, "...", 20, 14);
                //BUTTONS - End

                //MATRIXES - Start
                B1Matrix mtxConfigurations = form.Matrixes.Add(Matrix.Lines.Uid, 250, 200);

                // A narrow column with an empty title and no data source binding.
                mtxConfigurations.Columns.AddEditText(Matrix.Lines.Columns.Hash, string.Empty, 25, false, true);
                mtxConfigurations.Columns.AddCheckBox(Matrix.Lines.Columns.IsActive,
                    SboTranslation.Active, 20, true, true, "@BOY_23_QCP",
                    "U_BOY_ISACTIVE");
                // Bound to the provider Code field with width 0. ConfigureProvider reads this
                // column to choose a setup form.
                mtxConfigurations.Columns.AddEditText(Matrix.Lines.Columns.Code, "Code", 0, false, false, "@BOY_23_QCP",
                    "Code");
                mtxConfigurations.Columns.AddEditText(Matrix.Lines.Columns.Name, "Name", 100, false, true,
                    "@BOY_23_QCP", "Name");
                mtxConfigurations.Columns.AddCheckBox(Matrix.Lines.Columns.IsDefault,
                    SboTranslation.Default, 20, true, true, "@BOY_23_QCP",
                    "U_BOY_ISDEFAULT");
                //MATRIXES - End

                //ITEMS - Start
                chkQcBp.Move(5, 5);
                // Places the customize button to the right of the checkbox and links the checkbox
                // to it.
                btnQcBot.PlaceRightTo(chkQcBp);
                chkQcBp.LinkTo(btnQcBot);
                chkUseQcBpUseBothBillToAndShipToAddress.PlaceBelow(chkQcBp);
                // Indents the address checkbox under the business partner checkbox.
                chkUseQcBpUseBothBillToAndShipToAddress.Move(15, 5);

                chkCheckFederalTaxIdDuplicates.PlaceBelow(chkUseQcBpUseBothBillToAndShipToAddress);

                stNofpc.PlaceBelow(chkCheckFederalTaxIdDuplicates);
                edNofpc.PlaceRightTo(stNofpc);

                mtxConfigurations.PlaceBelow(stNofpc, 10);
                
                btnDefault.PlaceRightTo(mtxConfigurations, 10);
                btnConfigure.PlaceBelow(btnDefault, 5);

                chkQcItem.PlaceBelow(mtxConfigurations, 5);
                btnQcIOt.PlaceRightTo(chkQcItem);

                // Adds a help button tied to the number-of-fields edit box.
                form.Buttons.AddHelpButton(EditText.NumberOfFieldsPerColumn, false);
                //ITEMS - End

                form.AddSupportForHebrewLanguage();
                // Stores the layout so that later calls to GetFromXml return it and skip this
                // branch.
                form.SaveToXML();
            }

            return form;
        }

        #endregion Event Handling

        #region Help Support

        /// <summary>
        /// Show help with the 'Help from application'
        /// </summary>
        /// <param name="eventForm">The form the help will be shown with</param>
        /// <param name="e">The event containing the strings for the help</param>
        public override void ShowHelp(SBO.UI.B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Replaces the topic that the base class set with the configuration topic.
            e.TopicId = "QuickCreateConfiguration";
        }

        #endregion Help Support
    }
}
