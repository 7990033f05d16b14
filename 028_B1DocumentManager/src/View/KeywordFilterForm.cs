/*
 * Provides a modal-style filter form where the user enters values for the configured keywords of
 * one root type, business partners or items, and sends them back to the form that opened it.
 * OpenForm receives the parent's form uid and the values chosen earlier, keyed by keyword index.
 * It stores the uid and root type in user data sources, builds one row per keyword through
 * DynamicKeywordItemController and pre-fills those rows. When OK is pressed,
 * GetDataAndReturnToParentForm collects the non-empty values under the same indexes, closes the
 * form and passes them to SearchForm.UpdateSelectedKeywords.
 */
using System;
using System.Collections.Generic;
using B1DocumentManager.Control;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using Translation = B1DocumentManager.LRF.Translation;

namespace B1DocumentManager.View
{
    public class KeywordFilterForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_95_KWF";
        private struct Button
        {
            public const string Ok = "BOY_1";
        }
        /// <summary>
        /// User data sources that carry the parent form uid and the root type. Through them the OK
        /// handler knows where to return the values without any other shared state.
        /// </summary>
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_2";
            public const string Type = "BOY_3";
        }

        public KeywordFilterForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // This runs for every item event that reaches the handler, before the form-type check,
            // with this form type passed in. It handles the events of the dynamically created
            // keyword items.
            DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    GetDataAndReturnToParentForm(eventForm);
                }
            }
        }

        private static void GetDataAndReturnToParentForm(B1Form eventForm)
        {
            // Both values are read before Close, because the form and its data sources are gone
            // afterwards.
            var parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var rootType = (RootType)eventForm.UserDatasources[Userdatasource.Type].ValueAsInteger;

            var keywordValuesWithIndex = new Dictionary<int, KeyValuePair<String, String>>();
            var keywordConfigurations = KeywordController.GetKeywords(rootType, false);
            // The loop index is the key used by OpenForm for pre-filling, so a value selected here
            // appears in the same row the next time. For example, if only keyword 2 has a value,
            // the dictionary holds just the entry 2.
            for (int i = 0; i < keywordConfigurations.Count; i++)
            {
                var valueForKeyword = DynamicKeywordItemController.GetDynamicKeywordValue(eventForm, rootType, i);
                if (String.IsNullOrEmpty(valueForKeyword.Value) == false)
                {
                    keywordValuesWithIndex.Add(i, valueForKeyword);
                }
            }

            // The values are collected before the form closes. After Close, the parent form is
            // only updated if it is still open.
            eventForm.Close();

            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                // The values go to the currently active form rather than to a lookup by the stored
                // uid. The uid is used only to check that the parent is still open.
                SearchForm.UpdateSelectedKeywords(B1Form.ActiveForm, rootType, keywordValuesWithIndex);
            }
        }


        public static void OpenForm(RootType rootType, String parentFormUid, Dictionary<int, KeyValuePair<String, String>> keywordValuesWithIndex)
        {
            // The keyword list is fetched with the same arguments as in
            // GetDataAndReturnToParentForm. Both rely on the same order so that indexes match
            // between opening and returning.
            var keyWordConfigurations = KeywordController.GetKeywords(rootType, false);
            var form = DesignForm();
            try
            {
                using (form.Freeze())
                {
                    form.AddEnviromentInformationToTitle();

                    // The designed height of 230 has room for 10 rows of 15 pixels. The unused
                    // part is taken off the form and the buttons. With 4 keywords the space is 150
                    // - 60 = 90, so the height becomes 140 and both buttons move up by 90. With
                    // more than 10 keywords the value is negative and the form grows instead.
                    int keywordSpace = 150 - (keyWordConfigurations.Count * 15);
                    form.Height -= keywordSpace;
                    switch (rootType)
                    {
                        case RootType.BusinessPartner:
                            form.Title += " (" + SboTranslation.BusinessPartner + ")";
                            break;
                        case RootType.Items:
                            form.Title += " (" + SboTranslation.Item + ")";
                            break;
                    }

                    var okButton = form.Buttons[Button.Ok];
                    okButton.Top -= keywordSpace;
                    // Item "2" is the cancel button added by AddCancel in DesignForm.
                    var cancelButton = form.Buttons["2"];
                    cancelButton.Top -= keywordSpace;
                    form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                    form.UserDatasources[Userdatasource.Type].ValueAsInteger = (int)rootType;

                    // The vertical position of the next keyword row, starting at 5 and growing by
                    // 15 for each keyword.
                    int spacer = 5;

                    for (int index = 0; index < keyWordConfigurations.Count; index++)
                    {
                        var keywordConfiguration = keyWordConfigurations[index];
                        var dynamicKeywordItem = DynamicKeywordItemController.Create(form, index, keywordConfiguration, 0);

                        dynamicKeywordItem.StaticText.Top = spacer; 
                        dynamicKeywordItem.StaticText.Left = 5;
                        dynamicKeywordItem.StaticText.Width = 120;

                        // A document keyword splits its row into a document-type combo (74 wide)
                        // and a value item (75 wide). Any other keyword gets a single value item
                        // 150 wide.
                        if(keywordConfiguration.Type == KeywordType.Document)
                        {
                            dynamicKeywordItem.DocumentTypeCombobox.PlaceRightTo(dynamicKeywordItem.StaticText);
                            dynamicKeywordItem.DocumentTypeCombobox.Width = 74;

                            dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.DocumentTypeCombobox, 1);
                            dynamicKeywordItem.DataItem.Width = 75;
                            
                            if (dynamicKeywordItem.LinkedButton != null)
                            {
                                dynamicKeywordItem.DocumentTypeCombobox.LinkToLinkButton(dynamicKeywordItem.LinkedButton);
                            }
                        }
                        else
                        {
                            dynamicKeywordItem.DataItem.PlaceRightTo(dynamicKeywordItem.StaticText);
                            dynamicKeywordItem.DataItem.Width = 150;
                            if (dynamicKeywordItem.LinkedButton != null)
                            {
                                dynamicKeywordItem.DataItem.LinkToLinkButton(dynamicKeywordItem.LinkedButton);
                            }
                        }

                        dynamicKeywordItem.StaticText.LinkTo(dynamicKeywordItem.DataItem);

                        spacer += 15;

                        // Only keywords with a stored entry under their index are pre-filled. All
                        // others stay empty.
                        if (keywordValuesWithIndex.ContainsKey(index))
                        {
                            var valueToSelect = keywordValuesWithIndex[index].Value;
                            var documentType = keywordValuesWithIndex[index].Key;
                            if (keywordConfiguration.Type == KeywordType.Document)
                            {
                                // For document keywords, the pair's key holds a prefix and the
                                // document type, separated by the first "-". For example, "A-17"
                                // selects "17" in the type combo. If the key contains no "-",
                                // nothing is pre-filled for that row.
                                var replace = documentType.IndexOf("-", StringComparison.Ordinal);
                                if (replace != -1 && documentType.Length >= replace + 1)
                                {
                                    var selectedUserType = documentType.Substring(replace + 1);
                                    dynamicKeywordItem.DocumentTypeCombobox.SetDatasourceValue(selectedUserType);
                                    dynamicKeywordItem.GetDataItemAsEditText(form).SetDatasourceValue(valueToSelect);
                                }
                            }
                            else if (dynamicKeywordItem.DataItem.Type == BoFormItemTypes.it_COMBO_BOX)
                            {
                                dynamicKeywordItem.GetDataItemAsComboBox(form).SetDatasourceValue(valueToSelect);
                            }
                            else
                            {
                                dynamicKeywordItem.GetDataItemAsEditText(form).SetDatasourceValue(valueToSelect);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Update runs in the finally block, so the form is refreshed even if building the
                // rows throws.
                form.Update();
            }
        }

        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                // The form is created with a height of 230, which OpenForm then shrinks or grows
                // to fit the number of keywords.
                form = new B1Form(Translation.KeywordFilter, FormType, BoFormBorderStyle.fbs_Fixed, 320, 230, false);

                // The uid field allows 254 characters, and the root type is stored as a long
                // number so it can be cast back to RootType.
                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.Type, BoDataType.dt_LONG_NUMBER, 11);

                form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                form.Buttons.AddCancel();
                form.AddSupportForHebrewLanguage();
                // Only the buttons and user data sources are saved in the XML layout. The keyword
                // rows are added on every open in OpenForm.
                form.SaveToXML();
            }
            return form;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {            
            base.ShowHelp(eventForm, e);
            e.TopicId = "BOY_95_SEARCH";
        }       
    }

}
