/*
 * Builds the general tab of the item-group options and converts between its controls and an
 * ItemGroupGeneral object. Design registers one user data source per value, then creates labels,
 * combo boxes, checkboxes and edit texts bound to those sources, lays them out and sets the tab
 * order. Fill loads the combo box choices, Reset puts every source back to its starting value, and
 * GetOptions reads every source into a new ItemGroupGeneral. All state lives in the form's user
 * data sources, keyed by the Userdatasource ids. The private getters look those sources up by the
 * ids Design registers, so Design has to run before Reset or GetOptions.
 */
using MasterDataManager.ItemGroupMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using DataType = SAPbouiCOM.BoDataType;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
    public class GeneralTabUserControl : B1UserControl, IOptionsTab<ItemGroupGeneral>
    {
        /// <summary>
        /// Unique item ids for the labels; each label has the same member name as the control it
        /// describes.
        /// </summary>
        private struct StaticText
        {
            public const string DefaultUomGroup = "BOY_U1_S1";
            public const string PlanningMethod = "BOY_U1_S2";
            public const string ProcurementMethod = "BOY_U1_S3";
            public const string OrderInterval = "BOY_U1_S4";
            public const string OrderMultiplier = "BOY_U1_S5";
            public const string MinOrderQty = "BOY_U1_S6";
            public const string LeadTime = "BOY_U1_S7";
            public const string ToloranceDays = "BOY_U1_S8";
            public const string DefaultValuationMethod = "BOY_U1_S9";
        }

        /// <summary>
        /// Item ids for the four numeric inputs; each one has a checkbox of the same name in
        /// CheckBox and its own value source.
        /// </summary>
        private struct EditText
        {
            public const string OrderMultiplier = "BOY_U1_E2";
            public const string MinOrderQty = "BOY_U1_E3";
            public const string LeadTime = "BOY_U1_E4";
            public const string ToloranceDays = "BOY_U1_E5";
        }

        /// <summary>
        /// Item ids for the five drop-downs, each bound to an integer or short-text source of the
        /// same name.
        /// </summary>
        private struct ComboBox
        {
            public const string PlanningMethod = "BOY_U1_CB1";
            public const string ProcurementMethod = "BOY_U1_CB2";
            public const string OrderInterval = "BOY_U1_CB3";
            public const string DefaultValuationMethod = "BOY_U1_CB4";
            public const string DefaultUomGroup = "BOY_U1_CB5";
        }

        /// <summary>
        /// Item ids for the checkboxes shown beside the numeric inputs; they are bound to the
        /// matching *Changed sources, not to the value sources.
        /// </summary>
        private struct CheckBox
        {
            public const string OrderMultiplier = "BOY_U1_C2";
            public const string MinOrderQty = "BOY_U1_C3";
            public const string LeadTime = "BOY_U1_C4";
            public const string ToloranceDays = "BOY_U1_C5";
        }

        public GeneralTabUserControl(B1Form form) : base(form)
        {
        }

        /// <summary>
        /// The sources are added first because every control below is bound to a source by its id
        /// as it is created.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            // DefaultUomGroup is the only short-text value source (length 20), yet Reset and
            // GetOptions access it through ValueAsInteger.
            Form.UserDatasources.Add(Userdatasource.DefaultUomGroup, DataType.dt_SHORT_TEXT, 20);
            Form.UserDatasources.Add(Userdatasource.PlanningMethod, DataType.dt_LONG_NUMBER);
            Form.UserDatasources.Add(Userdatasource.ProcurementMethod, DataType.dt_LONG_NUMBER);
            // OrderInterval is the only long-number source given an explicit length, here 1.
            Form.UserDatasources.Add(Userdatasource.OrderInterval, DataType.dt_LONG_NUMBER, 1);
            // Order multiplier and minimum quantity use dt_SUM, a decimal type; Reset writes them
            // as decimal, while GetOptions reads them as double. Each numeric value has a
            // one-character *Changed companion that stores its checkbox state.
            Form.UserDatasources.Add(Userdatasource.OrderMultiplier, DataType.dt_SUM);
            Form.UserDatasources.Add(Userdatasource.OrderMultiplierChanged, DataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.MinOrderQty, DataType.dt_SUM);
            Form.UserDatasources.Add(Userdatasource.MinOrderQtyChanged, DataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.LeadTime, DataType.dt_LONG_NUMBER);
            Form.UserDatasources.Add(Userdatasource.LeadTimeChanged, DataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.ToloranceDays, DataType.dt_LONG_NUMBER);
            Form.UserDatasources.Add(Userdatasource.ToloranceDaysChanged, DataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.DefaultValuationMethod, DataType.dt_LONG_NUMBER);

            // Labels on drop-down rows are 220 wide and labels on checkbox rows are 199 wide. The
            // difference of 21 equals the 20-wide checkbox plus the gap of 1 used when the edit
            // texts are placed.
            B1StaticText staticTextDefaultUomGroup = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.DefaultUomGroup, Translation.DefaultUomGroup, 220);
            B1StaticText staticTextPlanningMethod = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.PlanningMethod, Translation.PlanningMethod, 220);
            B1StaticText staticTextProcurementMethod = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.ProcurementMethod, Translation.ProcurementMethod, 220);
            B1StaticText staticTextOrderInterval = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OrderInterval, Translation.OrderInterval, 220);
            B1StaticText staticTextOrderMultiplier = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OrderMultiplier, Translation.OrderMultiplier, 199);
            B1StaticText staticTextMinOrderQty = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.MinOrderQty, Translation.MinimumOrderQty, 199);
            B1StaticText staticTextLeadTime = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.LeadTime, Translation.LeadTime, 199);
            B1StaticText staticTextToloranceDays = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.ToloranceDays, Translation.ToloranceDays, 199);
            B1StaticText staticTextDefaultValuationMethod = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.DefaultValuationMethod, Translation.DefaultValuationMethod, 220);

            // The edit texts are bound to the value sources. They are left out of the PlaceItems
            // call below and are positioned afterwards.
            B1EditText editTextOrderMultiplier = Form.EditTexts.AddToPane(placement.Panelevel, EditText.OrderMultiplier, Translation.OrderMultiplier, Userdatasource.OrderMultiplier, 280);
            B1EditText editTextMinOrderQty = Form.EditTexts.AddToPane(placement.Panelevel, EditText.MinOrderQty, Translation.MinimumOrderQty, Userdatasource.MinOrderQty, 280);
            B1EditText editTextLeadTime = Form.EditTexts.AddToPane(placement.Panelevel, EditText.LeadTime, Translation.LeadTime, Userdatasource.LeadTime, 280);
            B1EditText editTextToloranceDays = Form.EditTexts.AddToPane(placement.Panelevel, EditText.ToloranceDays, Translation.ToloranceDays, Userdatasource.ToloranceDays, 280);

            B1ComboBox comboboxDefaultUomGroup = Form.ComboBoxes.AddToPane(placement.Panelevel, ComboBox.DefaultUomGroup, true, Userdatasource.DefaultUomGroup, 280);
            B1ComboBox comboBoxPlanningMethod = Form.ComboBoxes.AddToPane(placement.Panelevel, ComboBox.PlanningMethod, true, Userdatasource.PlanningMethod, 280);
            B1ComboBox comboBoxProcurementMethod = Form.ComboBoxes.AddToPane(placement.Panelevel, ComboBox.ProcurementMethod, true, Userdatasource.ProcurementMethod, 280);
            B1ComboBox comboBoxOrderInterva = Form.ComboBoxes.AddToPane(placement.Panelevel, ComboBox.OrderInterval, true, Userdatasource.OrderInterval, 280);
            B1ComboBox comboBoxDefaultValuationMethod = Form.ComboBoxes.AddToPane(placement.Panelevel, ComboBox.DefaultValuationMethod, true, Userdatasource.DefaultValuationMethod, 280);

            // The checkboxes have no caption and are 20 wide; each one stores its state in the
            // matching *Changed source.
            B1CheckBox checkboxOrderMultiplier = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.OrderMultiplier, string.Empty, Userdatasource.OrderMultiplierChanged, 20);
            B1CheckBox checkBoxMinOrderQty = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.MinOrderQty, string.Empty, Userdatasource.MinOrderQtyChanged, 20);
            B1CheckBox checkBoxLeadTime = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.LeadTime, string.Empty, Userdatasource.LeadTimeChanged, 20);
            B1CheckBox checkBoxToloranceDays = Form.CheckBoxes.AddToPane(placement.Panelevel, CheckBox.ToloranceDays, string.Empty, Userdatasource.ToloranceDaysChanged, 20);

            // The first label is anchored at the placement point, and PlaceItems then lays out the
            // rest. Its item list alternates label and control in row order, so the row order on
            // screen follows the order of this list.
            PlaceFirstItem(staticTextDefaultUomGroup, placement);
            Form.PlaceItems(2, true, 15, 5, staticTextDefaultUomGroup, comboboxDefaultUomGroup, staticTextPlanningMethod, comboBoxPlanningMethod,
                            staticTextProcurementMethod, comboBoxProcurementMethod, staticTextOrderInterval, comboBoxOrderInterva,
                            staticTextOrderMultiplier, checkboxOrderMultiplier, staticTextMinOrderQty, checkBoxMinOrderQty, staticTextLeadTime,
                            checkBoxLeadTime, staticTextToloranceDays, checkBoxToloranceDays, staticTextDefaultValuationMethod,
                            comboBoxDefaultValuationMethod);

            // Each edit text goes one unit to the right of its checkbox, so these rows read label,
            // checkbox, value.
            editTextOrderMultiplier.PlaceRightTo(checkboxOrderMultiplier, 1);
            editTextMinOrderQty.PlaceRightTo(checkBoxMinOrderQty, 1);
            editTextLeadTime.PlaceRightTo(checkBoxLeadTime, 1);
            editTextToloranceDays.PlaceRightTo(checkBoxToloranceDays, 1);

            // The tab sequence starts at 100 and covers the drop-downs and edit texts in visual
            // order. The checkboxes are not in the list.
            Form.SetTabOrder(100, comboboxDefaultUomGroup, comboBoxPlanningMethod, comboBoxProcurementMethod, comboBoxOrderInterva,
                             editTextOrderMultiplier, editTextMinOrderQty, editTextLeadTime, editTextToloranceDays, comboBoxDefaultValuationMethod);
        }

        /// <summary>
        /// Drop-down sources are set to -999, the numeric values to zero and every *Changed flag to
        /// false. GetOptions afterwards returns these values exactly as they are set here.
        /// </summary>
        public void Reset()
        {
            UserDatasourceDefaultUomGroup.ValueAsInteger = -999;
            UserDatasourcePlanningMethod.ValueAsInteger = -999;
            UserDatasourceProcurementMethod.ValueAsInteger = -999;
            UserDatasourceOrderInterval.ValueAsInteger = -999;
            UserDatasourceOrderMultiplier.ValueAsDecimal = decimal.Zero;
            UserDatasourceOrderMultiplierChanged.ValueAsBoolean = false;
            UserDatasourceMinOrderQty.ValueAsDecimal = decimal.Zero;
            UserDatasourceMinOrderQtyChanged.ValueAsBoolean = false;
            UserDatasourceLeadTime.ValueAsInteger = 0;
            UserDatasourceLeadTimeChanged.ValueAsBoolean = false;
            UserDatasourceToloranceDays.ValueAsInteger = 0;
            UserDatasourceToloranceDaysChanged.ValueAsBoolean = false;
            UserDatasourceDefaulsValuationMethod.ValueAsInteger = -999;
        }

        #region Userdatasourse

        /// <summary>
        /// Data source ids, public unlike the item id structs. Each numeric value id is followed by
        /// the id of its *Changed flag.
        /// </summary>
        public struct Userdatasource
        {
            public const string DefaultUomGroup = "BOY_U1_U1";
            public const string PlanningMethod = "BOY_U1_U3";
            public const string ProcurementMethod = "BOY_U1_U4";
            public const string OrderInterval = "BOY_U1_U5";
            public const string OrderMultiplier = "BOY_U1_U6";
            public const string OrderMultiplierChanged = "BOY_U1_U7";
            public const string MinOrderQty = "BOY_U1_U8";
            public const string MinOrderQtyChanged = "BOY_U1_U9";
            public const string LeadTime = "BOY_U1_U10";
            public const string LeadTimeChanged = "BOY_U1_U11";
            public const string ToloranceDays = "BOY_U1_U12";
            public const string ToloranceDaysChanged = "BOY_U1_U13";
            public const string DefaultValuationMethod = "BOY_U1_U14";
        }

        /// <summary>
        /// Each getter looks up its source on the form by id on every access; nothing is cached in
        /// this class.
        /// </summary>
        private B1UserDatasource UserDatasourceDefaulsValuationMethod
        {
            get { return Form.UserDatasources[Userdatasource.DefaultValuationMethod]; }
        }

        private B1UserDatasource UserDatasourceToloranceDaysChanged
        {
            get { return Form.UserDatasources[Userdatasource.ToloranceDaysChanged]; }
        }

        private B1UserDatasource UserDatasourceToloranceDays
        {
            get { return Form.UserDatasources[Userdatasource.ToloranceDays]; }
        }

        private B1UserDatasource UserDatasourceLeadTimeChanged
        {
            get { return Form.UserDatasources[Userdatasource.LeadTimeChanged]; }
        }

        private B1UserDatasource UserDatasourceLeadTime
        {
            get { return Form.UserDatasources[Userdatasource.LeadTime]; }
        }

        private B1UserDatasource UserDatasourceMinOrderQtyChanged
        {
            get { return Form.UserDatasources[Userdatasource.MinOrderQtyChanged]; }
        }

        private B1UserDatasource UserDatasourceMinOrderQty
        {
            get { return Form.UserDatasources[Userdatasource.MinOrderQty]; }
        }

        private B1UserDatasource UserDatasourceOrderMultiplierChanged
        {
            get { return Form.UserDatasources[Userdatasource.OrderMultiplierChanged]; }
        }

        private B1UserDatasource UserDatasourceOrderMultiplier
        {
            get { return Form.UserDatasources[Userdatasource.OrderMultiplier]; }
        }

        private B1UserDatasource UserDatasourceOrderInterval
        {
            get { return Form.UserDatasources[Userdatasource.OrderInterval]; }
        }

        private B1UserDatasource UserDatasourceProcurementMethod
        {
            get { return Form.UserDatasources[Userdatasource.ProcurementMethod]; }
        }

        private B1UserDatasource UserDatasourcePlanningMethod
        {
            get { return Form.UserDatasources[Userdatasource.PlanningMethod]; }
        }

        private B1UserDatasource UserDatasourceDefaultUomGroup
        {
            get { return Form.UserDatasources[Userdatasource.DefaultUomGroup]; }
        }

        #endregion

        #region Implementation of IOptionsTab<ItemGroupGeneral>

        /// <summary>
        /// The arguments are positional and must stay in the order of the ItemGroupGeneral
        /// constructor. The integer values of the planning, procurement and valuation drop-downs
        /// are cast straight to the SAPbobsCOM enums BoPlanningSystem, BoProcurementMethod and
        /// BoInventorySystem. The two dt_SUM sources are read as double.
        /// </summary>
        public ItemGroupGeneral GetOptions()
        {
            return new ItemGroupGeneral(UserDatasourceDefaultUomGroup.ValueAsInteger,
                                        (BoPlanningSystem)UserDatasourcePlanningMethod.ValueAsInteger,
                                        (BoProcurementMethod)UserDatasourceProcurementMethod.ValueAsInteger,
                                        UserDatasourceOrderInterval.ValueAsInteger,
                                        UserDatasourceOrderMultiplier.ValueAsDouble,
                                        UserDatasourceOrderMultiplierChanged.ValueAsBoolean,
                                        UserDatasourceMinOrderQty.ValueAsDouble,
                                        UserDatasourceMinOrderQtyChanged.ValueAsBoolean,
                                        UserDatasourceLeadTime.ValueAsInteger,
                                        UserDatasourceLeadTimeChanged.ValueAsBoolean,
                                        UserDatasourceToloranceDays.ValueAsInteger,
                                        UserDatasourceToloranceDaysChanged.ValueAsBoolean,
                                        (BoInventorySystem)UserDatasourceDefaulsValuationMethod.ValueAsInteger);
        }

        /// <summary>
        /// Loads the valid values of every drop-down as integers from ValidValuesHelper.Common. The
        /// planning, procurement and valuation lists are requested with their LeaveOutDoNothing
        /// option. The UoM group and order interval lists are used as they are.
        /// </summary>
        public void Fill()
        {
            Form.PopulateComboBoxAsInteger(ComboBox.DefaultUomGroup, ValidValuesHelper.Common.DefaultUomGroup, true);
            Form.PopulateComboBoxAsInteger(ComboBox.PlanningMethod, ValidValuesHelper.Common.GetPlanningMethod(PlanningMethodKeyOption.LeaveOutDoNothing), true);
            Form.PopulateComboBoxAsInteger(ComboBox.ProcurementMethod, ValidValuesHelper.Common.GetProcurementMethod(ProcurementMethodKeyOption.LeaveOutDoNothing), true);
            Form.PopulateComboBoxAsInteger(ComboBox.OrderInterval, ValidValuesHelper.Common.OrderInterval, true);
            Form.PopulateComboBoxAsInteger(ComboBox.DefaultValuationMethod, ValidValuesHelper.Common.GetValuationMethod(ValuationMethodKeyOption.LeaveOutDoNothing), true);
        }

        #endregion
    }
}
