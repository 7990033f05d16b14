/*
 * Provides the general options pane for changing business partner fields in bulk: shipping type,
 * project, sales employee, territory, channel code, technician, factoring indicator, language and
 * active state. Design creates a user datasource for each option and binds every combo box, edit
 * text and checkbox to one of them, so the rest of the class works only through those datasources.
 * Fill loads the combo lists, Reset writes default values, and GetOptions reads all datasources
 * into one BusinessPartnerGeneral. EventItem copies a project chosen from the list into its
 * datasource. Every method besides Design looks items and datasources up by UID, so Design must
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;

using Common = SBO.Businesslogic.ValidValuesHelper.Common;
using Translation = MasterDataManager.LRF.Translation;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    public class GeneralTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerGeneral>
    {
        /// <summary>
        /// UID of the choose-from-list that the project edit text opens; EventItem matches its
        /// result by the same UID.
        /// </summary>
        private struct ChooseFromList
        {
            public const string OptionProject = "BOY_CFL1";
        }

        /// <summary>
        /// Datasource UIDs. Each option has one datasource, and channel code, technician and
        /// project each have a second one-character flag that records whether that field should
        /// change.
        /// </summary>
        private struct Userdatasource
        {
            public const string OptionShippingType = "BOY_82";
            public const string OptionProject = "BOY_83";
            public const string OptionSalesEmployee = "BOY_84";
            public const string OptionTerritory = "BOY_85";
            public const string OptionBpChannelCode = "BOY_86";
            public const string OptionTechnician = "BOY_87";
            public const string OptionFactoringIndicator = "BOY_88";
            public const string OptionLanguage = "BOY_197";
            public const string OptionActiveInactive = "BOY_202";
            public const string OptionBpChannelCodeChange = "BOY_108";
            public const string OptionTechnicianChange = "BOY_109";
            public const string OptionProjectChange = "BOY_G_U1";
        }

        /// <summary>
        /// Label item UIDs, one per option row.
        /// </summary>
        private struct StaticText
        {
            public const string OptionShippingType = "BOY_27";
            public const string OptionProject = "BOY_28";
            public const string OptionSalesEmployee = "BOY_29";
            public const string OptionTerritory = "BOY_30";
            public const string OptionBpChannelCode = "BOY_31";
            public const string OptionTechnician = "BOY_32";
            public const string OptionFactoringIndicator = "BOY_33";
            public const string OptionLanguage = "BOY_199";
            public const string OptionActiveInactive = "BOY_200";
        }

        /// <summary>
        /// Combo box UIDs; each box is bound to the datasource of the same option name.
        /// </summary>
        private struct Combobox
        {
            public const string OptionShippingType = "BOY_62";
            public const string OptionSalesEmployee = "BOY_64";
            public const string OptionTerritory = "BOY_65";
            public const string OptionFactoringIndicator = "BOY_66";
            public const string OptionLanguage = "BOY_198";
            public const string OptionActiveInactive = "BOY_201";
        }

        /// <summary>
        /// Edit text UIDs for the options entered as free values or picked from a list.
        /// </summary>
        private struct Edittext
        {
            public const string OptionBpChannelCode = "BOY_53";
            public const string OptionTechnician = "BOY_54";
            public const string OptionProject = "BOY_63";
        }

        /// <summary>
        /// Checkbox UIDs that set the change flags for the three edit-text options.
        /// </summary>
        private struct Checkbox
        {
            public const string OptionBpChannelCodeChange = "BOY_110";
            public const string OptionTechnicanChange = "BOY_111";
            public const string OptionProjectChange = "BOY_28C";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralTabUserControl"/> class.
        /// </summary>
        /// <param name="form">The form in which the control is placed.</param>
        public GeneralTabUserControl(B1Form form)
            : base(form)
        { }

        /// <summary>
        /// Creates the list, datasources and items first, then lays them out, so placement can
        /// refer to items that already exist.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            //add choose from list
            Form.ChooseFromLists.Add(ChooseFromList.OptionProject, "63");

            //add userdatasource
            Form.UserDatasources.Add(Userdatasource.OptionBpChannelCode, BoDataType.dt_SHORT_TEXT, 15);
            // The change flags are one character wide and hold the checkbox state, which Reset
            // sets to "N" and GetOptions reads as a boolean.
            Form.UserDatasources.Add(Userdatasource.OptionBpChannelCodeChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionFactoringIndicator, BoDataType.dt_SHORT_TEXT, 2);
            Form.UserDatasources.Add(Userdatasource.OptionProject, BoDataType.dt_SHORT_TEXT, 20);
            Form.UserDatasources.Add(Userdatasource.OptionProjectChange, BoDataType.dt_SHORT_TEXT, 1);
            // Sales employee, shipping type, technician, territory, language and active state are
            // numeric datasources, matching ValueAsInteger in GetOptions and the numeric defaults
            // in Reset.
            Form.UserDatasources.Add(Userdatasource.OptionSalesEmployee, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionShippingType, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionTechnician, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionTechnicianChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionTerritory, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionLanguage, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionActiveInactive, BoDataType.dt_SHORT_NUMBER, 11);

            //add static text
            B1StaticText stBpChannelCode = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionBpChannelCode, Translation.BpChannelCode, 199);
            B1StaticText stFactoringIndicator = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionFactoringIndicator, Translation.FactoringIndicator, 220);
            B1StaticText stProject = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionProject, SboTranslation.Project, 199);
            B1StaticText stSalesEmployee = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionSalesEmployee, SboTranslation.SalesEmployee, 220);
            B1StaticText stShippingType = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionShippingType, SboTranslation.ShippingType, 220);
            B1StaticText stTechnician = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionTechnician, Translation.Technician, 199);
            B1StaticText stTerritory = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionTerritory, Translation.Territory, 220);
            B1StaticText stLanguage = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionLanguage, SboTranslation.Language, 220);
            B1StaticText stActive = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionActiveInactive, Translation.ActiveInactive, 220);

            //add combo box
            B1ComboBox cbLanguage = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionLanguage, true, Userdatasource.OptionLanguage, 300);
            B1ComboBox cbActiveInActive = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionActiveInactive, true, Userdatasource.OptionActiveInactive, 300);

            //add edit text
            B1EditText etBpChannelCode = Form.EditTexts.AddToPane(placement.Panelevel, Edittext.OptionBpChannelCode, Translation.BpChannelCode, Userdatasource.OptionBpChannelCode, 300);
            B1EditText etTechnician = Form.EditTexts.AddToPane(placement.Panelevel, Edittext.OptionTechnician, Translation.Technician, Userdatasource.OptionTechnician, 300);
            // The technician datasource is numeric and Reset sets it to 0, so hiding zeros keeps
            // the reset field blank rather than showing 0.
            etTechnician.SuppressZeros = true;
            
            B1ComboBox cbFactoringIndicator = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionFactoringIndicator, true, Userdatasource.OptionFactoringIndicator, 300);
            B1EditText etProject = Form.EditTexts.AddToPane(placement.Panelevel, Edittext.OptionProject, SboTranslation.Project, Userdatasource.OptionProject, 300);
            // The edit text opens the project list, and PrjCode is the field that EventItem reads
            // from the selection.
            etProject.SetChooseFromList(ChooseFromList.OptionProject, "PrjCode");
            B1ComboBox cbSalesEmployee = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionSalesEmployee, true, Userdatasource.OptionSalesEmployee, 300);
            B1ComboBox cbShippingType = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionShippingType, true, Userdatasource.OptionShippingType, 300);
            B1ComboBox cbTerritory = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionTerritory, true, Userdatasource.OptionTerritory, 300);
            B1CheckBox cbBpChannelCode = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.OptionBpChannelCodeChange, string.Empty, Userdatasource.OptionBpChannelCodeChange, 20);
            B1CheckBox cbTechnician = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.OptionTechnicanChange, string.Empty, Userdatasource.OptionTechnicianChange, 20);
            // These checkboxes have no caption. Their meaning comes from the label placed before
            // them and the edit text placed after them.
            B1CheckBox cbProject = Form.CheckBoxes.AddToPane(placement.Panelevel, Checkbox.OptionProjectChange, string.Empty, Userdatasource.OptionProjectChange, 20);

            PlaceFirstItem(stShippingType, placement);
            // Items are passed as label/control pairs. For channel code, technician and project,
            // the checkbox takes the control slot, and the matching edit text is placed to its
            // right below.
            Form.PlaceItems(2, true, 15, 5, stShippingType, cbShippingType, stProject, cbProject, stSalesEmployee, cbSalesEmployee, stTerritory, cbTerritory,
                stBpChannelCode, cbBpChannelCode, stTechnician, cbTechnician, stFactoringIndicator, cbFactoringIndicator, stLanguage, cbLanguage, stActive, cbActiveInActive);

            // This runs after PlaceItems, because it places each edit text relative to where its
            // checkbox has just been put.
            etBpChannelCode.PlaceRightTo(cbBpChannelCode, 1);
            etTechnician.PlaceRightTo(cbTechnician, 1);
            etProject.PlaceRightTo(cbProject, 1);

            // Tab order runs through the editable options in their on-screen order and skips the
            // labels and checkboxes.
            Form.SetTabOrder(200, Combobox.OptionShippingType, Edittext.OptionProject, Combobox.OptionSalesEmployee, Combobox.OptionTerritory, Edittext.OptionBpChannelCode, Edittext.OptionTechnician, Combobox.OptionFactoringIndicator, Combobox.OptionLanguage, Combobox.OptionActiveInactive);
        }

        /// <summary>
        /// Writes defaults through the datasources. Text edits become empty, technician becomes 0,
        /// every change flag becomes "N", the factoring indicator becomes "X" and the numeric
        /// combos become -999.
        /// </summary>
        public void Reset()
        {
            Form.EditTexts[Edittext.OptionBpChannelCode].SetDatasourceValue(string.Empty);
            Form.EditTexts[Edittext.OptionTechnician].SetDatasourceValue(0);
            Form.EditTexts[Edittext.OptionProject].SetDatasourceValue(string.Empty);

            Form.CheckBoxes[Checkbox.OptionBpChannelCodeChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionTechnicanChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionProjectChange].SetDatasourceValue("N");

            Form.ComboBoxes[Combobox.OptionFactoringIndicator].SetDatasourceValue("X");
            // -999 is the same value the header tab's type combo lists as "do not change this
            // field".
            Form.ComboBoxes[Combobox.OptionSalesEmployee].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionShippingType].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionTerritory].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionLanguage].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionActiveInactive].SetDatasourceValue(-999);
        }

        /// <summary>
        /// Builds the options from the datasources rather than from the controls. A value set in
        /// code, such as the project chosen in EventItem, is therefore read the same way as one
        /// typed by the user.
        /// </summary>
        public BusinessPartnerGeneral GetOptions()
        {
            UserDatasourceCollection userDs = Form.UserDatasources;

            // Arguments follow the BusinessPartnerGeneral constructor's order: each option value,
            // followed by its change flag where the option has one.
            return new BusinessPartnerGeneral(
                userDs[Userdatasource.OptionBpChannelCode].ValueAsString,
                userDs[Userdatasource.OptionBpChannelCodeChange].ValueAsBoolean,
                userDs[Userdatasource.OptionFactoringIndicator].ValueAsString,
                userDs[Userdatasource.OptionProject].ValueAsString,
                userDs[Userdatasource.OptionProjectChange].ValueAsBoolean,
                userDs[Userdatasource.OptionSalesEmployee].ValueAsInteger,
                userDs[Userdatasource.OptionShippingType].ValueAsInteger,
                userDs[Userdatasource.OptionTechnician].ValueAsInteger,
                userDs[Userdatasource.OptionTechnicianChange].ValueAsBoolean,
                userDs[Userdatasource.OptionTerritory].ValueAsInteger,
                userDs[Userdatasource.OptionLanguage].ValueAsInteger,
                (ActiveInactive)(userDs[Userdatasource.OptionActiveInactive].ValueAsInteger));
        }

        /// <summary>
        /// Loads the combo lists and appends removal entries. It can run again without error
        /// because each added key is checked first.
        /// </summary>
        public void Fill()
        {
            Dictionary<string, string> validValues = Common.ShippingTypes;

            // Dictionary.Add throws on a duplicate key, so the removal entry "-1" is added only
            // when it is not already there.
            if (!validValues.ContainsKey("-1"))
            {
                // The entry shows the translated removal text in brackets, for example "[Remove
                // value]" if that is the translation.
                validValues.Add("-1", string.Format("[{0}]", Translation.RemoveValue));
            }

            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionShippingType, validValues, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionSalesEmployee, Common.SalesEmployees, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionTerritory, Common.Territories, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionLanguage, Common.Languages, true);
            
            // For the factoring indicator, an empty key stands for removal, because this combo is
            // filled as strings rather than integers.
            Dictionary<string, string> validVals = Common.Indicators;
            if (!validVals.ContainsKey(string.Empty))
            {
                validVals.Add(string.Empty, string.Format("[{0}]", Translation.RemoveValue));
            }

            // This is the only combo in Fill that gets false as the last argument, unlike the
            // integer combos.
            Module.PopulateComboBoxAsString(Form, Combobox.OptionFactoringIndicator, validVals, false);

            // The keys are the enum values converted to invariant integer text, so the selected
            // key casts straight back to ActiveInactive in GetOptions.
            Dictionary<string, string> validActiveInactiveStates = new Dictionary<string, string>
            {
                {Convert.ToInt32(ActiveInactive.Active).ToString(CultureInfo.InvariantCulture), SboTranslation.Active},
                {Convert.ToInt32(ActiveInactive.Inactive).ToString(CultureInfo.InvariantCulture), SboTranslation.Inactive}
            };

            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionActiveInactive, validActiveInactiveStates, true);
        }
        
        public override void EventItem(B1ItemEvent pVal)
        {
            // The base handler runs first, and then the project selection is handled here.
            base.EventItem(pVal);
            if (pVal.IsChooseFromList(Edittext.OptionProject, ChooseFromList.OptionProject))
            {
                // Only the PrjCode of the first selected row (index 0) is used.
                Form.UserDatasources[Userdatasource.OptionProject].ValueAsString = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
                // Sets the change flag as well, so a project picked from the list counts as a
                // change without the user ticking the checkbox.
                Form.UserDatasources[Userdatasource.OptionProjectChange].ValueAsBoolean = true;
            }
        }
    }
}
