/*
 * Provides the add-on's default settings form, which edits the single record of the
 * "@BOY_95_DEFAULTS" table. The menu "BOY_95_09" opens it after the menu action: OpenForm gets the
 * form from DesignForm, fills both category combos with root categories and then queries the table
 * to load the stored values. Saving happens in EventItem, where pressing item "1" in update mode
 * reads the current data-source record into a DefaultConfig and passes it to
 * DefaultConfigurationController. The layout is built in code once and saved with SaveToXML, and
 * later opens load it from that saved XML.
 */
using B1DocumentManager.Control.Caches;
using System;
using B1DocumentManager.Control;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Notification = SBO.UI.Notification;
using Translation = B1DocumentManager.LRF.Translation;

namespace B1DocumentManager.View
{
    public class DefaultConfigForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_DEFAULT";
        /// <summary>
        /// Item ids of the two category combos, which are bound to the U_BOY_DCBP and U_BOY_DCI
        /// fields.
        /// </summary>
        private struct ComboBox
        {
            public const string CategoryBusinessPartner = "BOY_4";
            public const string CategoryItem = "BOY_5";
        }
        private struct CheckBox
        {
            public const string DefaultSearchInFiles = "BOY_1";
            public const string DefaultSearchInDocuments = "BOY_2";
            public const string DefaultAttachCreateAsCopy = "BOY_3";
            public const string IncludeClosedAndFrozenData = "BOY_8";
            public const string CurrentUseDataOnly = "BOY_9";
        }
        private struct StaticText
        {
            public const string BusinessPartner = "BOY_6";
            public const string Items = "BOY_7";
        }
        public DefaultConfigForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base handler can pass events from other form types here, so only events from
            // this form type reach the save path.
            if (pVal.FormTypeEx == FormType)
            {
                // This runs only before the action and only in update mode. The record is sent to
                // the controller before the form's own handling of item "1" runs. Pressing it in
                // any other mode does nothing here.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ET_BEFORE))
                {
                    Update(eventForm);
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var menuUID = pVal.MenuUID;
            if (menuUID != null)
            {
                if (menuUID.Equals("BOY_95_09") && (pVal.BeforeAction == false))
                {
                    OpenForm();
                }
            }
        }

        private static void Update(B1Form eventForm)
        {
            // The values come from the form's DB data source, so the current record has to be the
            // one loaded by the Query in OpenForm.
            var settings = B1DBDatasource.ObjectGenerator<DefaultConfig>.GetCurrentRecord(eventForm);
            DefaultConfigurationController.UpdateDefaultConfig(settings);
        }

        private static void OpenForm()
        {
            // Asks the controller for the default configuration before the form is designed. The
            // return value is not used here.
            DefaultConfigurationController.GetDefaultConfig();
            var eventForm = DesignForm();

            // The form stays frozen until the using block disposes the handle, so the combo setup
            // and the query below are done in one batch.
            using (eventForm.Freeze())
            {
                eventForm.AddEnviromentInformationToTitle();
                B1ComboBox categoryComboBusinessPartner = eventForm.ComboBoxes[ComboBox.CategoryBusinessPartner];
                // et_ValueDescription makes the combo show each category's description next to its
                // value.
                categoryComboBusinessPartner.ExpandType = BoExpandType.et_ValueDescription;
                B1ComboBox categoryItem = eventForm.ComboBoxes[ComboBox.CategoryItem];
                categoryItem.ExpandType = BoExpandType.et_ValueDescription;
                // Valid values have to be set before the query. Otherwise a stored category code
                // would have no matching entry in the combo.
                categoryComboBusinessPartner.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.BusinessPartner, CategoryValidValueType.Root));
                categoryItem.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.Items, CategoryValidValueType.Root));

                var dbDatasources = eventForm.DBDatasources;
                // Query is called with no conditions, so it loads whatever rows the table holds
                // into the bound items.
                dbDatasources["@BOY_95_DEFAULTS"].Query();
            }
        }
        private static B1Form DesignForm()
        {
            // GetFromXml returns null only when no saved layout exists, and only then is the form
            // built item by item.
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.DefaultsConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 500, 200, true);
                SBO.UI.FormItemCollections.DbDatasourceCollection dbDatasources = form.DBDatasources;
                dbDatasources.Add("@BOY_95_DEFAULTS");
                B1CheckBox createAsCopy = form.CheckBoxes.Add(CheckBox.DefaultAttachCreateAsCopy, Translation.Attach + ": " + Translation.CreateAsCopy, "@BOY_95_DEFAULTS", "U_BOY_CAC", 300);
                B1CheckBox searchInFiles = form.CheckBoxes.Add(CheckBox.DefaultSearchInFiles, Translation.SearchInFiles, "@BOY_95_DEFAULTS", "U_BOY_SIF", 300);
                B1CheckBox searchInSap = form.CheckBoxes.Add(CheckBox.DefaultSearchInDocuments, Translation.SearchInSap, "@BOY_95_DEFAULTS", "U_BOY_SID", 300);
                B1CheckBox includeClosedData = form.CheckBoxes.Add(CheckBox.IncludeClosedAndFrozenData, Translation.IncludeClosedData, "@BOY_95_DEFAULTS", "U_BOY_ICAFD", 300);
                B1CheckBox usersDataOnly = form.CheckBoxes.Add(CheckBox.CurrentUseDataOnly, Translation.OnlyCurrentUsersData, "@BOY_95_DEFAULTS", "U_BOY_CUDO", 300);
                B1StaticText businessPartner = form.StaticTexts.Add(StaticText.BusinessPartner, Translation.SelectDefaultCategoryForBusinessPartner, 200);
                B1StaticText items = form.StaticTexts.Add(StaticText.Items, Translation.SelectDefaultCategoryForItems, 200);
                B1ComboBox categoryBusinessPartner = form.ComboBoxes.Add(ComboBox.CategoryBusinessPartner, true, "@BOY_95_DEFAULTS", "U_BOY_DCBP", 150);
                B1ComboBox categoryItems = form.ComboBoxes.Add(ComboBox.CategoryItem, true, "@BOY_95_DEFAULTS", "U_BOY_DCI", 150);

                // The first checkbox is placed at (5,5) as an anchor. PlaceItems then positions
                // the remaining listed items relative to it.
                createAsCopy.Move(5, 5);
                form.PlaceItems(1, false, new B1Item[]
                {
                    createAsCopy,
                    searchInFiles,
                    searchInSap,
                    includeClosedData,
                    usersDataOnly,
                    businessPartner,
                    items
                });
                // Each combo is placed after PlaceItems has positioned its label, because
                // PlaceRightTo needs the label's final coordinates.
                categoryItems.PlaceRightTo(items);
                categoryBusinessPartner.PlaceRightTo(businessPartner);
                form.AddSupportForHebrewLanguage();
                // Saving the layout makes the next GetFromXml call return it, so this block runs
                // only on the first open.
                form.SaveToXML();
            }
            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The topic id is set after the base call, so it replaces any value the base handler
            // set.
            e.TopicId = "B1DMDefaults";
        }
    }

}
