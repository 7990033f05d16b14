/*
 * Header tab of the activity manager, with combo boxes for activity, type, subject, assign-to kind
 * and target, and personal. Each combo is bound to a form user data source, and GetOptions reads
 * those sources into an ActivityHeader. Design has to run before Fill, Reset or GetOptions,
 * because they resolve items and data sources by uid. Two combos cascade: choosing a type reloads
 * the subject list, and choosing an assign-to kind reloads the target list.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.ActivityDataManager.Model;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ActivityDataManager.View
{
    public class HeaderTabUserControl : B1UserControl, SharedMasterData.Model.IOptionsTab<ActivityHeader>
    {
        /// <summary>
        /// Combo uids; each is bound in Design to the user data source with the same suffix.
        /// </summary>
        private struct Combobox
        {
            public const string Personal = "BOY_U6_CB1";
            public const string Activity = "BOY_U6_CB2";
            public const string Type = "BOY_U6_CB3";
            public const string Subject = "BOY_U6_CB4";
            public const string AssignTo = "BOY_U6_CB5";
            public const string AssignToSelection = "BOY_U6_CB6";
        }

        private struct StaticText
        {
            public const string Personal = "BOY_U6_S1";
            public const string Activity = "BOY_U6_S2";
            public const string Type = "BOY_U6_S3";
            public const string Subject = "BOY_U6_S4";
            public const string AssignTo = "BOY_U6_S5";
        }

        /// <summary>
        /// Data sources hold the selected values that GetOptions and Reset read and write.
        /// </summary>
        private struct Userdatasource
        {
            public const string Personal = "BOY_U6_U1";
            public const string Activity = "BOY_U6_U2";
            public const string Type = "BOY_U6_U3";
            public const string Subject = "BOY_U6_U4";
            public const string AssignTo = "BOY_U6_U5";
            public const string AssignToSelection = "BOY_U6_U6";
        }

        public HeaderTabUserControl(B1Form form)
            : base(form)
        {
        }

        /// <summary>
        /// The base handler runs first; only the assign-to and type combos trigger list refreshes
        /// here.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.IsComboSelect(Combobox.AssignTo))
            {
                UpdateAssignToSelection();
            }
            else if (pVal.IsComboSelect(Combobox.Type))
            {
                UpdateSubject();
            }
        }

        /// <summary>
        /// Reloads subjects for the newly selected type's value; until a type is chosen, Fill and
        /// Reset leave the subject list empty.
        /// </summary>
        private void UpdateSubject()
        {
            var type = Form.ComboBoxes[Combobox.Type].Selected.ValueAsString;

            Module.PopulateComboBoxAsInteger(Form, Combobox.Subject,
                Common.GetActivitySubjectLinkedToTypeAsValidValues(type));
        }

        /// <summary>
        /// Reads the bound data source, not the combo. "U" loads the ActivityAssignedTo list and
        /// "E" the employees; any other value leaves the current list as it is.
        /// </summary>
        private void UpdateAssignToSelection()
        {
            var assignTo = UserDatasourceAssignTo.ValueAsString;
            switch (assignTo)
            {
                case "U":
                    Module.PopulateComboBoxAsInteger(Form, Combobox.AssignToSelection,
                        Common.ActivityAssignedTo);
                    break;

                case "E":
                    Module.PopulateComboBoxAsInteger(Form, Combobox.AssignToSelection,
                        Common.Employees);
                    break;
            }
        }

        /// <summary>
        /// Activity and AssignTo are 50-character text sources; the others are numeric, with
        /// Personal a long number.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            Form.UserDatasources.Add(Userdatasource.Activity, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
            Form.UserDatasources.Add(Userdatasource.AssignTo, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
            Form.UserDatasources.Add(Userdatasource.AssignToSelection, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER);
            Form.UserDatasources.Add(Userdatasource.Personal, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
            Form.UserDatasources.Add(Userdatasource.Subject, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER);
            Form.UserDatasources.Add(Userdatasource.Type, SAPbouiCOM.BoDataType.dt_SHORT_NUMBER);

            var stActivity = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Activity,
                SBO.QuariFen.LRF.SboTranslation.Activity, 200);
            var stAssignTo = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.AssignTo,
                "Assign to", 200);
            var stPersonal = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Personal,
                "Personal", 200);
            var stSubject = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Subject,
                "Subject", 200);
            var stType = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.Type,
                SBO.QuariFen.LRF.SboTranslation.Type, 200);

            var cbActivity = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Activity,
                true, Userdatasource.Activity, 300);
            var cbAssignTo = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.AssignTo,
                true, Userdatasource.AssignTo, 90);
            var cbAssignToSelection = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.AssignToSelection,
                 true, Userdatasource.AssignToSelection, 209);
            var cbPersonal = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Personal,
                true, Userdatasource.Personal, 300);
            var cbSubject = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Subject,
                true, Userdatasource.Subject, 300);
            var cbType = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.Type,
                true, Userdatasource.Type, 300);

            PlaceFirstItem(stActivity, placement);

            // Label/combo pairs are laid out in sequence; the assign-to target combo is left out
            // and placed to the right of the assign-to combo, so both share its row.
            Form.PlaceItems(2, true, 15, 5, stActivity, cbActivity,
                stType, cbType,
                stSubject, cbSubject,
                stAssignTo, cbAssignTo,
                stPersonal, cbPersonal);

            cbAssignToSelection.PlaceRightTo(cbAssignTo);

            // Tab order follows the visual order, with the target combo right after the assign-to
            // combo.
            Form.SetTabOrder(100, cbActivity,
                cbType, cbSubject,
                cbAssignTo, cbAssignToSelection, cbPersonal);
        }

        /// <summary>
        /// The target list is preloaded with ActivityAssignedTo to match the "U" default set at the
        /// end.
        /// </summary>
        public void Fill()
        {
            Module.PopulateComboBoxSpecialIgnoreYesNo(Form, Combobox.Personal);
            Module.PopulateComboBoxAsString(Form, Combobox.Activity,
                Common.Activity);
            Module.PopulateComboBoxAsInteger(Form, Combobox.Type,
                Common.ActivityTypes);
            Module.PopulateComboBoxAsInteger(Form, Combobox.Subject,
                new Dictionary<string, string>());
            Module.PopulateComboBoxAsInteger(Form, Combobox.AssignToSelection,
                Common.ActivityAssignedTo);

            // Assign-to takes its valid values directly and shows value and description.
            ComboBoxAssignTo.SetValidValues(Common.ActivityAssignedToType);
            ComboBoxAssignTo.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            UserDatasourceAssignTo.ValueAsString = "U";
        }

        private B1UserDatasource UserDatasourceAssignTo
        {
            get { return Form.UserDatasources[Userdatasource.AssignTo]; }
        }

        private B1ComboBox ComboBoxAssignTo
        {
            get { return Form.ComboBoxes[Combobox.AssignTo]; }
        }

        /// <summary>
        /// Writes -999 into every numeric source, "X" into activity and "U" into assign-to. It then
        /// restores the target list for "U" and empties subjects, since no type is selected.
        /// </summary>
        public void Reset()
        {
            Form.UserDatasources[Userdatasource.Type].ValueAsInteger = -999;
            Form.UserDatasources[Userdatasource.Activity].ValueAsString = "X";
            Form.UserDatasources[Userdatasource.AssignTo].ValueAsString = "U";
            Form.UserDatasources[Userdatasource.AssignToSelection].ValueAsInteger = -999;
            Form.UserDatasources[Userdatasource.Personal].ValueAsInteger = -999;
            Form.UserDatasources[Userdatasource.Subject].ValueAsInteger = -999;

            Module.PopulateComboBoxAsInteger(Form, Combobox.AssignToSelection,
                Common.ActivityAssignedTo);
            Module.PopulateComboBoxAsInteger(Form, Combobox.Subject,
                new Dictionary<string, string>());
        }

        /// <summary>
        /// Builds the snapshot from data-source values in the ActivityHeader constructor's
        /// parameter order.
        /// </summary>
        public ActivityHeader GetOptions()
        {
            return new ActivityHeader(
                Form.UserDatasources[Userdatasource.Activity].ValueAsString,
                Form.UserDatasources[Userdatasource.AssignTo].ValueAsString,
                Form.UserDatasources[Userdatasource.AssignToSelection].ValueAsInteger,
                Form.UserDatasources[Userdatasource.Personal].ValueAsInteger,
                Form.UserDatasources[Userdatasource.Subject].ValueAsInteger,
                Form.UserDatasources[Userdatasource.Type].ValueAsInteger);
        }
    }
}
