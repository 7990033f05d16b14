/*
 * Registers the Letter Merge module with the add-on framework: its permission tree, four
 * user-defined tables and their fields, default data, two menu entries, the event filter and usage
 * feedback. The fields all belong to the tables added in SetupTables, so those tables must exist
 * when SetupFields runs. SetupTables, SetupFields, SetupData and SetupMenuItems each call the base
 * implementation before adding their own items. The two static merge counters are shared state
 * that ReportFeedback reads and reports; nothing in this file writes to them.
 */
using System;

using LetterMerge.Control;
using LetterMerge.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using MainMenuSections = SBO.UI.B1MenuItem.MainMenuSections;

namespace LetterMerge
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Static, so it holds one running total for the process rather than one per module
        /// instance; it is reported as "Number Of Merges".
        /// </summary>
        internal static int FeedbackNumberOfMerges;

        /// <summary>
        /// Counterpart of FeedbackNumberOfMerges, reported as "Number Of Merges With Activity".
        /// </summary>
        internal static int FeedbackNumberOfMergesWithActivity;

        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        public override PermissionTree SetupUserPermissionTree()
        {
            // One root entry with an empty third argument and four children; each child's third
            // argument matches a form type registered in SetupEventFilter (BOY_20_LMC, BOY_20_LM,
            // BOY_20_MLM, BOY_20_FSK).
            return new PermissionTree(
                null,
                new PermissionEntry(
                    "BOY_B1UP_LM",
                    LRF.Translation.LetterMerge,
                    string.Empty,
                    permissionChildren:
                        new[]
                        {
                            new PermissionEntry("BOY_B1UP_LM_C", SboTranslation.Customization, "BOY_20_LMC"),
                            new PermissionEntry("BOY_B1UP_LM_M", LRF.Translation.Merge, "BOY_20_LM"),
                            new PermissionEntry("BOY_B1UP_LM_MM", LRF.Translation.MassMerge, "BOY_20_MLM"),
                            new PermissionEntry("BOY_B1UP_LM_BPS", LRF.Translation.BpSelection, "BOY_20_FSK")
                        }));
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            // Base tables are set up first; each Add below can set metadataChanges through the ref
            // parameter.
            base.SetupTables(ref metadataChanges);

            // All four tables use bott_NoObject, so none of them is bound to a business object
            // type.
            UserDefinedTables.Add("@BOY_20_BFCFG", "Letter Merge Config", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);

            UserDefinedTables.Add("@BOY_20_BFMT", "Letter Merge table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);

            UserDefinedTables.Add("@BOY_20_SKA", "Letter Merge Template", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);

            UserDefinedTables.Add("@BOY_20_BFCFGD", "Letter Merge Defaults", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Rows of @BOY_20_BFCFG describe template files: a path and a description of up to 254
            // characters each, plus a one-character default flag.
            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFG", "U_BOY_PATH", "Absolute path to doc file", 254, metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFG", "U_BOY_DESC", "Description of doc file", 254, metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFG", "U_BOY_DEFA", "Default file", 1, "N", true, metadataChanges: ref metadataChanges);

            // Rows of @BOY_20_BFMT map a placeholder in the document, with "<<Value>>" passed as
            // its default, to a business partner field ("CardCode" passed as the default), with
            // text placed before and after that value.
            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFMT", "U_BOY_DOCV", "Document value", 50, "<<Value>>", true, metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFMT", "U_BOY_PREV", "Pre BP value", 100, metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFMT",
                "U_BOY_BPVA",
                "BP Value",
                50,
                "CardCode",
                true,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFMT", 
                "U_BOY_POSV", 
                "Post BP value", 
                100, 
                string.Empty, 
                metadataChanges: ref metadataChanges);

            // Unlike the other fields, this one restricts input to two valid values: AL (always
            // replace) and NE (leave blank when the BP value is empty), with AL passed as the
            // default.
            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFMT",
                "BOY_TMET",
                "Replace method",
                2,
                new UserDefinedFieldsValidValues { { "AL", "Always" }, { "NE", "Leave blank if BP value is empty" } },
                "AL",
                true,
                ref metadataChanges);

            // Fields of @BOY_20_SKA hold a business partner selection template: SQL text plus
            // filter criteria such as group, country, BP type, project, sales employee and an
            // and/or switch.
            UserDefinedFields.AddText("@BOY_20_SKA", "U_BOY_20_SQLB", "SqlBox", ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_EGEN", "Properties", 64, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_SKA", "U_BOY_20_OPBT", "SimpleAdvanced", 1, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_GRUP", "BpGroup", 20, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_LAND", "Country", 2, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_FPTY", "BpType", 1, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_PROJ", "Project", 20, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_SAMB", "Sales Employee", 32, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("@BOY_20_SKA", "U_BOY_20_OGEL", "AndOr", 1, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_SKA", "U_BOY_20_IGPR", "IgnoreProperties", 1, ref metadataChanges);

            UserDefinedFields.AddText("@BOY_20_SKA", "U_BOY_20_SKSQ", "Template SQL", ref metadataChanges);

            // Fields of @BOY_20_BFCFGD hold the default settings for the activity a merge can
            // create: type, attachment, status flags and reminder.
            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD", "U_BOY_A", "Default Activity", 1, "T", true, metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD", "U_BOY_AMF", "Attach Merge File", 1, "N", true, metadataChanges: ref metadataChanges);

            // The default is the integer value of AttachmentType.Template written as a string, so
            // the stored default follows that enum member's numeric value.
            UserDefinedFields.AddNumeric(
                "@BOY_20_BFCFGD",
                "U_BOY_AMFT",
                "Attach Merge Type",
                11,
                Convert.ToInt32(AttachmentType.Template).ToString(),
                true,
               metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD",
                "U_BOY_CLO",
                "Closed",
                1,
                "N",
                true,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD",
                "U_BOY_IN",
                "Inactive",
                1,
                "N",
                true,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD",
                "U_BOY_PER",
                "Personal",
                1,
                "N",
                true,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD",
                "U_BOY_REM",
                "Reminder",
                1,
                "N",
                true,
                metadataChanges: ref metadataChanges);

            // A quantity field, so the reminder period can hold a non-integer amount; its unit is
            // chosen by U_BOY_REMT below.
            UserDefinedFields.AddQuantity(
                "@BOY_20_BFCFGD",
                "U_BOY_REMP",
                "Reminder Period",
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddNumeric(
                "@BOY_20_BFCFGD",
                "U_BOY_REMT",
                "Reminder Type",
                11,
                "0",
                true,
                metadataChanges: ref metadataChanges);

            UserDefinedFields.AddAlphaRegular(
                "@BOY_20_BFCFGD",
                "U_BOY_SAA",
                "Save As Activity",
                1,
                "N",
                true,
                metadataChanges: ref metadataChanges);
        }

        public override void SetupData()
        {
            base.SetupData();

            // Default rows are inserted only after the base data; the merge table entries come
            // before the default business partner selections.
            MergeTableController.AddDefaultEntries();
            BusinessPartnerSelectionController.AddDefaultBusinessPartnerSelections();
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The configuration entry goes under the add-on's own menu header; the mass merge
            // entry goes into the Business Partners main menu at position 2.
            AddonData.AddonMenuItemHeader.AddMenuItem("BOY_20_01", LRF.Translation.LetterMergeConfiguration);
            MainMenuSections.BusinessPartners.AddMenuItem("BOY_20_02", LRF.Translation.MassLetterMerge, 2);
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are not restricted to any form.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);

            EventFilter.Add(
                B1EventTypes.et_CLICK,
                new B1EventFilterForm("BOY_20_LMC"),
                new B1EventFilterForm("BOY_20_FSK"));

            // Form type 134 is the form extended by BusinessPartnerForm; its load event is where
            // the Letter Merge button gets added.
            EventFilter.Add(B1EventTypes.et_FORM_LOAD, new B1EventFilterForm("134"));
            
            // On form 134 only the item BOY_20_LM raises pressed events; the module's own forms
            // receive all of theirs.
            EventFilter.Add(
                 B1EventTypes.et_ITEM_PRESSED,
                new B1EventFilterForm("134", new B1EventFilterItem("BOY_20_LM")),
                new B1EventFilterForm("BOY_20_LMC"),
                new B1EventFilterForm("BOY_20_LM"),
                new B1EventFilterForm("BOY_20_MLM"),
                new B1EventFilterForm("BOY_20_FSK"));

            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new B1EventFilterForm("BOY_20_MLM"));

            EventFilter.Add(
                B1EventTypes.et_COMBO_SELECT, 
                new B1EventFilterForm("BOY_20_FSK"),
                new B1EventFilterForm("BOY_20_MLM"),
                new B1EventFilterForm("BOY_20_LM"),
                new B1EventFilterForm("BOY_20_LMC"));

            EventFilter.Add(
                 B1EventTypes.et_FORM_RESIZE, new B1EventFilterForm("BOY_20_MLM"));

            EventFilter.Add(
                 B1EventTypes.et_VALIDATE, 
                new B1EventFilterForm("BOY_20_MLM"),
                new B1EventFilterForm("BOY_20_LM"), 
                new B1EventFilterForm("BOY_20_LMC"));

            // Lets BusinessPartnerForm re-enable its button each time a record loads into form
            // 134.
            EventFilter.Add(
                 B1EventTypes.et_FORM_DATA_LOAD,
                new B1EventFilterForm("134"));

            EventFilter.Add(
                B1EventTypes.et_CHOOSE_FROM_LIST, new B1EventFilterForm("BOY_20_FSK"));

            // Returns the inherited EventFilter instance, now holding every filter added above.
            return EventFilter;
        }

        /// <summary>
        /// Returns the module specific usage data.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule feedbackModule = new FeedbackModule("BOY_20", "Letter Merge");

            feedbackModule.AddEntry(new ModuleEntry("Number Of Merges", FeedbackNumberOfMerges));

            feedbackModule.AddEntry(new ModuleEntry("Number Of Merges With Activity", FeedbackNumberOfMergesWithActivity));

            // The template count is queried only when the configuration file cache is filled;
            // otherwise the entry is left out of the feedback.
            if (ConfigurationFileController.IsCached)
            {
                // The table name is formatted into "SELECT COUNT(*) FROM [@BOY_20_BFCFG]", and the
                // result is passed with Operation.Set, whereas the two counters above use the
                // default ModuleEntry operation.
                feedbackModule.AddEntry(new ModuleEntry(
                    "Number Of Template",
                    DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(
                        string.Format("SELECT COUNT(*) FROM [{0}]", "@BOY_20_BFCFG")),
                    Operation.Set));
            }

            return feedbackModule;
        }
    }
}
