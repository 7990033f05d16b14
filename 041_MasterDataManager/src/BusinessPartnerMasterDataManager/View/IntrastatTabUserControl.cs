/*
 * Builds and runs the Intrastat tab of a business-partner form, then turns its state into a
 * BusinessPartnerIntrastat. Design adds user datasources to the form, then adds labels, combo
 * boxes, a checkbox and an edit text that are bound to them, and lays them out on the tab's pane.
 * Fill loads the combo choices, Reset writes starting values, and GetOptions reads the values
 * back. The datasources are the shared state: Reset, EventItem and GetOptions all work on them
 * rather than on control text, so they depend on the ids Design registers. EventItem keeps the
 * relevance combo in step: when another Intrastat field is set, it switches relevance to yes,
 * unless relevance is already no.
 */
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    /// <summary>
    /// Tab control for a business partner's Intrastat data. It implements IOptionsTab for
    /// BusinessPartnerIntrastat, which is the type GetOptions builds.
    /// </summary>
    public class IntrastatTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerIntrastat>
    {
        /// <summary>
        /// Loads the choice lists. The relevance combo is filled by
        /// PopulateComboBoxSpecialIgnoreYesNo. Each of the six detail combos gets the integer-keyed
        /// values that Common returns for its own Intrastat category.
        /// </summary>
        public void Fill()
        {
            this.Form.PopulateComboBoxSpecialIgnoreYesNo(Combobox.IntrastatRelevant);
            this.Form.PopulateComboBoxAsInteger(Combobox.NatureOfTransactions,
                Common.GetIntrastatNatureOfTransactionsAsValidValues(), true);
            this.Form.PopulateComboBoxAsInteger(Combobox.StatisticalProcedure,
                Common.GetIntrastatStatisticalProcedureAsValidValues(), true);
            this.Form.PopulateComboBoxAsInteger(Combobox.Incoterms, Common.GetIntrastatIncotermsAsValidValues(), true);
            this.Form.PopulateComboBoxAsInteger(Combobox.TransportMode, Common.GetIntrastatTransportModeAsValidValues(), true);
            this.Form.PopulateComboBoxAsInteger(Combobox.PortOfEntryOrExit, Common.GetIntrastatPortOfEntryOrExitAsValidValues(),
                true);
            this.Form.PopulateComboBoxAsInteger(Combobox.CustomsProcedure, Common.GetIntrastatCustomsProcedureAsValidValues(), true);
        }

        public IntrastatTabUserControl(B1Form form)
            : base(form)
        {
        }

        /// <summary>
        /// The base handling runs first. Two kinds of user action can then switch the relevance
        /// datasource to tYES: a selection in one of the six detail combos, or a press on the
        /// identifier checkbox.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // This branch is only entered for one of these six ids, so pVal.ItemUID below is
            // always the detail combo that fired.
            if (pVal.IsComboSelect(Combobox.NatureOfTransactions)
                || pVal.IsComboSelect(Combobox.StatisticalProcedure)
                || pVal.IsComboSelect(Combobox.Incoterms)
                || pVal.IsComboSelect(Combobox.TransportMode)
                || pVal.IsComboSelect(Combobox.PortOfEntryOrExit)
                || pVal.IsComboSelect(Combobox.CustomsProcedure))
            {
                SAPbobsCOM.BoYesNoEnum intrastatRelevant =
                    (SAPbobsCOM.BoYesNoEnum)
                    this.Form.UserDatasources[Userdatasource.IntrastatRelevant]
                        .ValueAsInteger;
                // Worked case: after Reset every datasource holds -999. Picking an Incoterms entry
                // other than -999 while relevance is still -999 sets relevance to tYES. If
                // relevance is tNO it stays tNO, and choosing the value -999 changes nothing.
                if (this.Form.ComboBoxes[pVal.ItemUID].GetDataSourceValueAsInteger() != -999
                    && intrastatRelevant != SAPbobsCOM.BoYesNoEnum.tNO)
                {
                    this.Form.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = (int)SAPbobsCOM.BoYesNoEnum.tYES;
                }
            }
            else if (pVal.IsItemPressed(Checkbox.DomesticForeignIdentifier))
            {
                // Relevance is read as an int and cast to BoYesNoEnum. The -999 written by Reset
                // matches neither tYES nor tNO, so it passes the check below.
                SAPbobsCOM.BoYesNoEnum intrastatRelevant =
                    (SAPbobsCOM.BoYesNoEnum)
                    this.Form.UserDatasources[Userdatasource.IntrastatRelevant]
                        .ValueAsInteger;
                // The rule fires whenever the checkbox's bound datasource reads true. Nothing in
                // this class ever sets relevance back to tNO, so clearing the box leaves relevance
                // as it is.
                if (this.Form.UserDatasources[Userdatasource.DomesticForeignIdentifierChange].ValueAsBoolean
                    && intrastatRelevant != SAPbobsCOM.BoYesNoEnum.tNO)
                {
                    this.Form.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = (int)SAPbobsCOM.BoYesNoEnum.tYES;
                }
            }
        }

        /// <summary>
        /// Datasources must exist before the controls are created, because each control is bound to
        /// one by id. The detail codes are dt_LONG_NUMBER of length 11. The identifier and its
        /// change flag are one-character short text, and relevance is given no length.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            Form.UserDatasources.Add(Userdatasource.NatureOfTransactions,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.StatisticalProcedure,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.Incoterms,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.TransportMode,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.PortOfEntryOrExit,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.CustomsProcedure,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.DomesticForeignIdentifier,
                BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.DomesticForeignIdentifierChange,
                BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.IntrastatRelevant,
                BoDataType.dt_LONG_NUMBER);

            B1StaticText stNatureOfTransactions = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.NatureOfTransactions, LRF.Translation.NatureOfTransactions, 220);
            B1StaticText stStatisticalProcedure = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.StatisticalProcedure, LRF.Translation.StatisticalProcedure, 220);
            B1StaticText stIncoterms = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.Incoterms, LRF.Translation.Incoterms, 220);
            B1StaticText stTransportMode = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.TransportMode, LRF.Translation.TransportMode, 220);
            B1StaticText stPortOfEntryOrExit = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.PortOfEntryOrExit, LRF.Translation.PortOfEntryOrExit, 220);
            B1StaticText stCustomsProcedure = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.CustomsProcedure, LRF.Translation.CustomsProcedure, 220);
            // This label is 199 wide instead of 220 because its row holds the checkbox with the
            // edit text beside it.
            B1StaticText stDomesticForeignIdentifier = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.DomesticForeignIdentifier, LRF.Translation.DomesticForeignIdentifier, 199);
            B1StaticText stIntrastatRelevant = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.IntrastatRelevant, LRF.Translation.IntrastatRelevant, 220);

            B1ComboBox cbNatureOfTransactions = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.NatureOfTransactions, true, Userdatasource.NatureOfTransactions, 300);
            B1ComboBox cbStatisticalProcedure = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.StatisticalProcedure, true, Userdatasource.StatisticalProcedure, 300);
            B1ComboBox cbIncoterms = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.Incoterms, true, Userdatasource.Incoterms, 300);
            B1ComboBox cbTransportMode = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.TransportMode, true, Userdatasource.TransportMode, 300);
            B1ComboBox cbPortOfEntryOrExit = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.PortOfEntryOrExit, true, Userdatasource.PortOfEntryOrExit, 300);
            B1ComboBox cbCustomsProcedure = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.CustomsProcedure, true, Userdatasource.CustomsProcedure, 300);
            // The relevance combo is created last but ends up first on the tab through the
            // PlaceItems order below.
            B1ComboBox cbIntrastatRelevant = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.IntrastatRelevant, true, Userdatasource.IntrastatRelevant, 300);

            // The edit text is not handed to PlaceItems; it is positioned next to the checkbox
            // once the layout is done.
            B1EditText etDomesticForeignIdentifier = Form.EditTexts.AddToPane(placement.Panelevel,
                EditText.DomesticForeignIdentifier, LRF.Translation.DomesticForeignIdentifier,
                Userdatasource.DomesticForeignIdentifier, 30);

            B1CheckBox cbDomesticForeignIdentifierChange = Form.CheckBoxes.AddToPane(placement.Panelevel,
                Checkbox.DomesticForeignIdentifier, string.Empty,
                Userdatasource.DomesticForeignIdentifierChange,
                20);

            // The relevance label gets a fixed position, and it is also the first item passed to
            // PlaceItems.
            stIntrastatRelevant.Move(380, 75);

            // Items are passed as label/control pairs in the order they appear on screen. The
            // identifier row pairs its label with the checkbox, not with the edit text.
            Form.PlaceItems(2, true, 15, 5,
                stIntrastatRelevant,
                cbIntrastatRelevant,
                stNatureOfTransactions,
                cbNatureOfTransactions,
                stStatisticalProcedure,
                cbStatisticalProcedure,
                stIncoterms,
                cbIncoterms,
                stTransportMode,
                cbTransportMode,
                stPortOfEntryOrExit,
                cbPortOfEntryOrExit,
                stCustomsProcedure,
                cbCustomsProcedure,
                stDomesticForeignIdentifier,
                cbDomesticForeignIdentifierChange
            );

            // This call must come after PlaceItems, because the checkbox only has its final
            // position once that call has run.
            etDomesticForeignIdentifier.PlaceRightTo(cbDomesticForeignIdentifierChange, 1);

            // The tab stops are the seven combos and the identifier edit text; the checkbox is not
            // in the list. The payment tabs use 400 and 300 as the leading number here.
            Form.SetTabOrder(700, Combobox.IntrastatRelevant, Combobox.NatureOfTransactions, Combobox.StatisticalProcedure,
                Combobox.Incoterms, Combobox.TransportMode, Combobox.PortOfEntryOrExit, Combobox.CustomsProcedure,
                EditText.DomesticForeignIdentifier);
        }

        /// <summary>
        /// Writes -999 into relevance and the six detail datasources, sets the change flag to false
        /// and empties the identifier text. EventItem compares against the same -999, so changing
        /// this value means changing that check too.
        /// </summary>
        public void Reset()
        {
            this.Form.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.NatureOfTransactions].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.StatisticalProcedure].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.Incoterms].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.TransportMode].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.PortOfEntryOrExit].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.CustomsProcedure].ValueAsInteger = -999;
            this.Form.UserDatasources[Userdatasource.DomesticForeignIdentifierChange].ValueAsBoolean = false;
            this.Form.UserDatasources[Userdatasource.DomesticForeignIdentifier].ValueAsString =
                string.Empty;
        }

        /// <summary>
        /// Takes the current datasource values as a new BusinessPartnerIntrastat. The arguments go
        /// in this order: relevance, the six detail codes, the identifier text, then its change
        /// flag. Any field the user never touched comes back as the value Reset wrote.
        /// </summary>
        public BusinessPartnerIntrastat GetOptions()
        {
            return
                new BusinessPartnerIntrastat(
                    this.Form.UserDatasources[Userdatasource.IntrastatRelevant].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.NatureOfTransactions].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.StatisticalProcedure].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.Incoterms].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.TransportMode].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.PortOfEntryOrExit].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.CustomsProcedure].ValueAsInteger,
                    this.Form.UserDatasources[Userdatasource.DomesticForeignIdentifier].ValueAsString,
                    this.Form.UserDatasources[Userdatasource.DomesticForeignIdentifierChange].ValueAsBoolean);
        }

        /// <summary>
        /// Ids under which Design registers each item and by which EventItem, Reset and Fill look
        /// the items up again.
        /// </summary>
        private struct Checkbox
        {
            public const string DomesticForeignIdentifier = "BOY_CK1";
        }

        private struct Combobox
        {
            public const string NatureOfTransactions = "BOY_CB1";
            public const string StatisticalProcedure = "BOY_CB2";
            public const string Incoterms = "BOY_CB3";
            public const string TransportMode = "BOY_CB4";
            public const string PortOfEntryOrExit = "BOY_CB5";
            public const string CustomsProcedure = "BOY_CB6";
            public const string IntrastatRelevant = "BOY_CB7";
        }

        private struct EditText
        {
            public const string DomesticForeignIdentifier = "BOY_E1";
        }

        private struct StaticText
        {
            public const string NatureOfTransactions = "BOY_S5";
            public const string StatisticalProcedure = "BOY_S6";
            public const string Incoterms = "BOY_S7";
            public const string TransportMode = "BOY_S8";
            public const string PortOfEntryOrExit = "BOY_S9";
            public const string CustomsProcedure = "BOY_S10";
            public const string DomesticForeignIdentifier = "BOY_S11";
            public const string IntrastatRelevant = "BOY_S12";
        }

        /// <summary>
        /// Datasource ids. DomesticForeignIdentifierChange backs the checkbox whose id is
        /// Checkbox.DomesticForeignIdentifier, and DomesticForeignIdentifier backs the edit text.
        /// </summary>
        private struct Userdatasource
        {
            public const string NatureOfTransactions = "BOY_U1";
            public const string StatisticalProcedure = "BOY_U2";
            public const string Incoterms = "BOY_U3";
            public const string TransportMode = "BOY_U4";
            public const string PortOfEntryOrExit = "BOY_U5";
            public const string CustomsProcedure = "BOY_U6";
            public const string DomesticForeignIdentifier = "BOY_U7";
            public const string DomesticForeignIdentifierChange = "BOY_U8";
            public const string IntrastatRelevant = "BOY_U9";
        }
    }
}
