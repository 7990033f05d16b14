/*
 * A fixed-size dialog edits ten reporting-group flags stored on a parent form's functions record.
 * OpenForm gets the dialog design, either loaded from saved XML or built once and saved. It then
 * records the parent's UniqueID and copies the ten U_BOY_REPGRP fields into one-character user
 * datasources that the checkboxes are bound to. When item "1" is pressed in update mode, EventItem
 * calls UpdateParentForm, which finds the parent again through the stored UID and writes the flags
 * back. It then puts the parent into update mode and closes the dialog.
 */
using UniversalFunctions.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace UniversalFunctions.View
{
    public class ReportingGroupsForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to filter events down to this dialog and as the key passed to GetFromXml when
        /// looking for a saved design.
        /// </summary>
        public const string FormType = "BOY_41_SQLREPGRP";

        /// <summary>
        /// Name of the DB datasource on the parent form; both OpenForm and UpdateParentForm expect
        /// the parent to carry it.
        /// </summary>
        private const string FunctionsTable = "@BOY_41_FUNCTIONS";

        public ReportingGroupsForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Runs the base handling first, then reacts only to this dialog's own events. Only the
        /// after-event of item "1" in update mode writes back; pressing it in any other mode leaves
        /// the parent untouched.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.OnAfter))
                {
                    UpdateParentForm(eventForm);
                }
            }
        }

        /// <summary>
        /// The parent is located only through the UID that OpenForm stored, so the dialog carries
        /// no direct reference to it. If that form is no longer open, nothing is written and the
        /// dialog stays open.
        /// </summary>
        private void UpdateParentForm(B1Form eventForm)
        {
            var parentFormUid = eventForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                var dsFunction = parentForm.DBDatasources[FunctionsTable];

                // Field N is always paired with datasource N, mirroring the reads in OpenForm;
                // changing one side without the other swaps flags between groups.
                dsFunction.SetValue("U_BOY_REPGRP1", eventForm.UserDatasources[UserDataSource.ReportingGroup1].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP2", eventForm.UserDatasources[UserDataSource.ReportingGroup2].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP3", eventForm.UserDatasources[UserDataSource.ReportingGroup3].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP4", eventForm.UserDatasources[UserDataSource.ReportingGroup4].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP5", eventForm.UserDatasources[UserDataSource.ReportingGroup5].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP6", eventForm.UserDatasources[UserDataSource.ReportingGroup6].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP7", eventForm.UserDatasources[UserDataSource.ReportingGroup7].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP8", eventForm.UserDatasources[UserDataSource.ReportingGroup8].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP9", eventForm.UserDatasources[UserDataSource.ReportingGroup9].ValueAsBoolean);
                dsFunction.SetValue("U_BOY_REPGRP10", eventForm.UserDatasources[UserDataSource.ReportingGroup10].ValueAsBoolean);

                // The parent is switched to update mode only after all ten values are set.
                parentForm.SwitchToUpdate();

                // Closing happens only after a successful write-back, so a dialog whose parent has
                // closed remains on screen.
                eventForm.Close();
            }
        }

        /// <summary>
        /// Reads the flags from the parent's datasource as strings into the one-character user
        /// datasources. Because the checkboxes are bound to those datasources, they show the
        /// parent's values as soon as the form appears.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            var newForm = DesignForm();
            // Title and value changes are made while the form is frozen, and the freeze ends when
            // the using block disposes it.
            using (newForm.Freeze())
            {
                newForm.AddEnviromentInformationToTitle();
                newForm.Title = Translation.CrmForOutlookSettings;
                // Stored here so UpdateParentForm can later reach the same parent form.
                newForm.UserDatasources[UserDataSource.ParentFormUid].ValueAsString = parentForm.UniqueID;

                var dsFunction = parentForm.DBDatasources[FunctionsTable];
                newForm.UserDatasources[UserDataSource.ReportingGroup1].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP1");
                newForm.UserDatasources[UserDataSource.ReportingGroup2].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP2");
                newForm.UserDatasources[UserDataSource.ReportingGroup3].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP3");
                newForm.UserDatasources[UserDataSource.ReportingGroup4].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP4");
                newForm.UserDatasources[UserDataSource.ReportingGroup5].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP5");
                newForm.UserDatasources[UserDataSource.ReportingGroup6].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP6");
                newForm.UserDatasources[UserDataSource.ReportingGroup7].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP7");
                newForm.UserDatasources[UserDataSource.ReportingGroup8].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP8");
                newForm.UserDatasources[UserDataSource.ReportingGroup9].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP9");
                newForm.UserDatasources[UserDataSource.ReportingGroup10].ValueAsString = dsFunction.GetValueAsString("U_BOY_REPGRP10");
            }
        }

        /// <summary>
        /// If GetFromXml returns a saved design, the whole build branch is skipped. Any layout or
        /// datasource change made below only takes effect once no saved XML exists for FormType.
        /// </summary>
        private static B1Form DesignForm()
        {
            var newForm = B1Form.GetFromXml(FormType);
            if (newForm == null)
            {
                // Builds a fixed-border dialog sized 300 by 175 with the default title.
                newForm = new B1Form(Translation.CrmForOutlookSettings, FormType, BoFormBorderStyle.fbs_Fixed, 300, 175, true);
        
                // The parent UID gets 254 characters, while each flag is a single character,
                // enough for one checkbox value.
                newForm.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup1, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup2, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup3, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup4, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup5, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup6, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup7, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup8, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup9, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(UserDataSource.ReportingGroup10, BoDataType.dt_SHORT_TEXT, 1);

                // Each checkbox has width 120, is labelled with the translated text plus its
                // number, and is bound to the user datasource of the same number.
                var chkRepGrp1 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup1, Translation.ReportingGroup + " 1", UserDataSource.ReportingGroup1, 120);
                var chkRepGrp2 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup2, Translation.ReportingGroup + " 2", UserDataSource.ReportingGroup2, 120);
                var chkRepGrp3 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup3, Translation.ReportingGroup + " 3", UserDataSource.ReportingGroup3, 120);
                var chkRepGrp4 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup4, Translation.ReportingGroup + " 4", UserDataSource.ReportingGroup4, 120);
                var chkRepGrp5 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup5, Translation.ReportingGroup + " 5", UserDataSource.ReportingGroup5, 120);
                var chkRepGrp6 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup6, Translation.ReportingGroup + " 6", UserDataSource.ReportingGroup6, 120);
                var chkRepGrp7 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup7, Translation.ReportingGroup + " 7", UserDataSource.ReportingGroup7, 120);
                var chkRepGrp8 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup8, Translation.ReportingGroup + " 8", UserDataSource.ReportingGroup8, 120);
                var chkRepGrp9 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup9, Translation.ReportingGroup + " 9", UserDataSource.ReportingGroup9, 120);
                var chkRepGrp10 = newForm.CheckBoxes.Add(Checkbox.ReportingGroup10, Translation.ReportingGroup + " 10", UserDataSource.ReportingGroup10, 120);

                chkRepGrp1.Move(5, 5);
                // Only the first checkbox is positioned explicitly, at 5,5. The list interleaves
                // the groups as 1, 6, 2, 7 … 5, 10, so when filled row by row in pairs, groups 1–5
                // fall in one column and 6–10 in the other.
                newForm.PlaceItems(2, true, 20, 5, new B1Item[] { chkRepGrp1, chkRepGrp6, chkRepGrp2, chkRepGrp7, chkRepGrp3, chkRepGrp8, chkRepGrp4, chkRepGrp9, chkRepGrp5, chkRepGrp10 });
                newForm.AddSupportForHebrewLanguage();
                // Saving the built design lets the next GetFromXml call return it instead of
                // rebuilding.
                newForm.SaveToXML();
            }

            return newForm;
        }

        /// <summary>
        /// The topic is set after the base call, so it replaces any topic the base assigned.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            e.TopicId = "SQLReportFunction";
        }
        /// <summary>
        /// Item UIDs for the ten checkboxes, numbered to match the UserDataSource names.
        /// </summary>
        private struct Checkbox
        {
            public const string ReportingGroup1 = "BOY_CHB1";
            public const string ReportingGroup2 = "BOY_CHB2";
            public const string ReportingGroup3 = "BOY_CHB3";
            public const string ReportingGroup4 = "BOY_CHB4";
            public const string ReportingGroup5 = "BOY_CHB5";
            public const string ReportingGroup6 = "BOY_CHB6";
            public const string ReportingGroup7 = "BOY_CHB7";
            public const string ReportingGroup8 = "BOY_CHB8";
            public const string ReportingGroup9 = "BOY_CHB9";
            public const string ReportingGroup10 = "BOY_CHB10";
        }

        /// <summary>
        /// User datasource names: ten one-character flags bound to the checkboxes, plus
        /// ParentFormUid holding the parent form's UniqueID.
        /// </summary>
        private struct UserDataSource
        {
            public const string ReportingGroup1 = "BOY_UDS1";
            public const string ReportingGroup2 = "BOY_UDS2";
            public const string ReportingGroup3 = "BOY_UDS3";
            public const string ReportingGroup4 = "BOY_UDS4";
            public const string ReportingGroup5 = "BOY_UDS5";
            public const string ReportingGroup6 = "BOY_UDS6";
            public const string ReportingGroup7 = "BOY_UDS7";
            public const string ReportingGroup8 = "BOY_UDS8";
            public const string ReportingGroup9 = "BOY_UDS9";
            public const string ReportingGroup10 = "BOY_UDS10";
            public const string ParentFormUid = "BOY_U1";
        }
    }
}
