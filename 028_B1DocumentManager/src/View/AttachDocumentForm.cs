/*
 * Drives a SAP Business One form that files a document under a configured root folder for a
 * business partner or an item. OpenForm checks the folder configuration, gets the layout from
 * DesignForm, fills the category, link type and keyword controls, and can prefill the link from
 * the form the menu was chosen on. Item events write into the form's user datasources (link key,
 * chosen file or template, category, keyword values), and most of them then call UpdatePreview,
 * which computes the target path through GetSaveFileParams and FileHandler.GetFileNameToSave.
 * SaveFile repeats that computation, asks for confirmation, hands the parameters to
 * FileHandler.SaveFile and closes the form. The AttachFileType datasource, shared by the two
 * option buttons, decides whether the typed file path or the selected template is the source.
 */
using B1DocumentManager.Control.Caches;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.Dialogs;
using SBO.UI;
using SBO.QuariFen;
using B1DocumentManager.LRF;

namespace B1DocumentManager.View
{
    /// <summary>
    /// Event handlers and layout code for the attach form; every helper is static and keeps its
    /// state in the B1Form passed in, not in fields.
    /// </summary>
    public class AttachDocumentForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used three ways: as DefinedFormType, as the filter in EventItem, and as the
        /// key DesignForm passes to B1Form.GetFromXml.
        /// </summary>
        public const string FormType = "BOY_ATTACH";

        /// <summary>
        /// Menu UID that opens this form from another form; EventMenu compares against it.
        /// </summary>
        private const string AttachMenu = "BOY_95_05";

        #region CHFLs, Menus, etc...

        /// <summary>
        /// UIDs of the choose-from-list objects. The business partner pair and the item pair each
        /// serve one code field and one name field, so the user can search by either.
        /// </summary>
        private struct ChooseFromList
        {
            public const string BusinesPartner = "BOY_27";
            public const string Items = "BOY_28";
            public const string BusinesPartnerName = "BOY_31";
            public const string ItemsName = "BOY_32";
        }

        /// <summary>
        /// UIDs of the user datasources that hold the form's state. The helpers read and write
        /// these values rather than the controls' displayed text.
        /// </summary>
        private struct UserDatasource
        {
            public const string RootType = "BOY_17";
            public const string NewFilePath = "BOY_18";
            public const string Preview = "BOY_19";
            public const string AttachFileType = "BOY_20";
            public const string LinkedBusinessPartner = "BOY_21";
            public const string LinkedBusinessPartnerName = "BOY_22";
            public const string LinkedItem = "BOY_23";
            public const string LinkedItemName = "BOY_24";
            public const string TemplateFile = "BOY_25";
            public const string CreateAsCopy = "BOY_26";
            public const string PreviewFolder = "BOY_33";
            public const string PreviewFile = "BOY_34";
            public const string CategoryFolderBusinessPartner = "BOY_40";
            public const string CategoryFolderItem = "BOY_41";
        }

        /// <summary>
        /// Button UIDs. Save is added through AddOk, so pressing it is the form's OK action.
        /// </summary>
        private struct Button
        {
            public const string SelectNewFile = "BOY_10";
            public const string AdministerTemplates = "BOY_11";
            public const string Save = "BOY_11a";
        }

        /// <summary>
        /// Combo box UIDs. Only one of the two category combos applies at a time, chosen by the
        /// selected root type.
        /// </summary>
        private struct ComboBox
        {
            public const string TemplateFile = "BOY_12";
            public const string LinkType = "BOY_13";
            public const string CategoryBusinessPartner = "BOY_38";
            public const string CategoryItems = "BOY_37";
        }

        /// <summary>
        /// Edit text UIDs. The preview fields are disabled in DesignForm and are filled only by
        /// UpdatePreview.
        /// </summary>
        private struct EditText
        {
            public const string NewFile = "BOY_1";
            public const string PreviewFolder = "BOY_35";
            public const string PreviewFile = "BOY_36";
            public const string LinkedBusinessPartner = "BOY_3";
            public const string LinkedBusinessPartnerName = "BOY_4";
            public const string LinkedItem = "BOY_5";
            public const string LinkedItemName = "BOY_6";
        }

        /// <summary>
        /// The two option buttons share the AttachFileType datasource, so selecting one writes its
        /// ValOn value there.
        /// </summary>
        private struct RadionButton
        {
            public const string NewFile = "BOY_14";
            public const string ExistingFile = "BOY_15";
        }

        /// <summary>
        /// Label UIDs. Metadata is the anchor for the position of the dynamic keyword rows.
        /// </summary>
        private struct StaticText
        {
            public const string Category = "BOY_39";
            public const string PreviewFolder = "BOY_7";
            public const string PreviewFile = "BOY_2";
            public const string Metadata = "BOY_8";
            public const string Link = "BOY_9";
        }

        /// <summary>
        /// Checkbox bound to the CreateAsCopy datasource; GetSaveFileParams reads it only when the
        /// source is a new file.
        /// </summary>
        private struct CheckBox
        {
            public const string CopyFile = "BOY_16";
        }

        /// <summary>
        /// Link arrow UIDs, attached to the business partner code and item code fields.
        /// </summary>
        private struct LinkedButton
        {
            public const string BusinesPartner = "BOY_29";
            public const string Items = "BOY_30";
        }

        /// <summary>
        /// Pane numbers for the business partner and item controls. The same values 1 and 2 are
        /// passed as the pane argument to AddKeywordItems, so each keyword set shows only with its
        /// root type.
        /// </summary>
        private struct PaneLevel
        {
            public const int BpMetadata = 1;
            public const int ItmsMetadata = 2;
        }

        #endregion

        /// <summary>
        /// Registers the form type with the adapter base so that events for this form type reach
        /// this class.
        /// </summary>
        public AttachDocumentForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Opens the attach form when the attach menu fires, before the default menu action runs,
        /// seeded with the root type and key read from the form the menu was used on.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            if(pVal.MenuUID == AttachMenu)
                if (pVal.BeforeAction)
                    OpenForm(FormDataController.GetRootTypeAndKeyFromString(eventForm));
        }

        /// <summary>
        /// Routes item events. Dynamic keyword controls are handled first and refresh the preview
        /// when they report a change. The rest is an if/else-if chain, so at most one branch runs
        /// per event, and events from other form types skip it.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // This check runs before the form type filter, so DynamicKeywordItemController sees
            // every item event and decides itself which ones it handles.
            if (DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm))
                UpdatePreview(eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.SelectNewFile))
                {
                    SelectNewFile(eventForm);
                }
                else if (pVal.IsValidate(EditText.NewFile) && pVal.ItemChanged)
                {
                    // Fires only when the path field was edited; plain focus changes without an
                    // edit do not re-check the file.
                    ValidateEnteredFile(pVal, eventForm);
                }
                else  if (pVal.IsItemPressed(Button.AdministerTemplates))
                {
                    TemplateAdministrationForm.OpenForm();
                }
                else if (pVal.IsComboSelect(ComboBox.LinkType) && pVal.ItemChanged)
                {
                    // Switching root type rebuilds the template list and clears the link and file
                    // fields, so values from the other root type don't carry over.
                    SwitchLinkType(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.TemplateFile))
                {
                    // Choosing a template switches the source to Template and clears the typed
                    // path before the preview is recomputed.
                    HandleTemplateSelected(eventForm);
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.LinkedBusinessPartner, ChooseFromList.BusinesPartner))
                {
                    SetBusinessPartner(pVal, eventForm);
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.LinkedBusinessPartnerName, ChooseFromList.BusinesPartnerName))
                {
                    SetBusinessPartner(pVal, eventForm);
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.LinkedItem, ChooseFromList.Items))
                {
                    SetItem(pVal, eventForm);
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.LinkedItemName, ChooseFromList.ItemsName))
                {
                    SetItem(pVal, eventForm);
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsValidate(EditText.LinkedBusinessPartner))
                {
                    // Only an emptied code field is handled here: the name field is cleared too
                    // and focus returns to the code. A non-empty code typed by hand is left as it
                    // is.
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.LinkedBusinessPartner].ValueAsString))
                    {
                        eventForm.EditTexts[EditText.LinkedBusinessPartnerName].SetDatasourceValue(string.Empty);
                        eventForm.EditTexts[EditText.LinkedBusinessPartner].Focus();
                        UpdatePreview(eventForm);
                    }
                }
                else if (pVal.IsValidate(EditText.LinkedItem))
                {
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.LinkedItem].ValueAsString))
                    {
                        eventForm.EditTexts[EditText.LinkedItemName].SetDatasourceValue(string.Empty);
                        eventForm.EditTexts[EditText.LinkedItem].Focus();
                        UpdatePreview(eventForm);
                    }
                }
                else if (pVal.IsComboSelect(ComboBox.CategoryItems, EventState.Both))
                {
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.CategoryBusinessPartner, EventState.Both))
                {
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsItemPressed(Button.Save))
                {
                    SaveFile(eventForm);
                }
                else if (pVal.IsItemPressed(RadionButton.ExistingFile))
                {
                    UpdatePreview(eventForm);
                }
                else if (pVal.IsItemPressed(RadionButton.NewFile))
                {
                    UpdatePreview(eventForm);
                }
            }
        }

        #region Child, GUI Handling

        /// <summary>
        /// Accepts a typed path only if File.Exists finds it. An empty field is let through
        /// untouched. A missing file shows an error, and BubbleEvent = false rejects the validate
        /// event so the entry is not accepted.
        /// </summary>
        private static void ValidateEnteredFile(B1ItemEvent pVal, B1Form eventForm)
        {
            var filePath = eventForm.EditTexts[EditText.NewFile].GetDataSourceValueAsString();
            if (!string.IsNullOrEmpty(filePath))
            {
                if (File.Exists(filePath))
                {
                    HandleFileSelected(eventForm, filePath);

                    UpdatePreview(eventForm);
                }
                else
                {
                    Notification.StatusbarError(string.Format(Translation.FileDoesNotExist, filePath));
                    pVal.BubbleEvent = false;
                }
            }
        }

        /// <summary>
        /// Order matters here: FillTemplatesComboBox returns the default template code before
        /// ClearFields empties the template combo, and the default is written back only after the
        /// clearing and the preview, so ClearFields can't wipe it.
        /// </summary>
        private static void SwitchLinkType(B1Form eventForm)
        {
            // Shows the pane for the new root type and puts focus on its code field; an unknown
            // root type throws.
            SetPaneLevel(eventForm);

            var defaultTemplate = FillTemplatesComboBox(eventForm);
            ClearFields(eventForm);
            UpdatePreview(eventForm);

            if (!string.IsNullOrEmpty(defaultTemplate))
                eventForm.ComboBoxes[ComboBox.TemplateFile].SetDatasourceValue(defaultTemplate);
        }

        /// <summary>
        /// A dialog that returns null or empty (cancelled) leaves the form unchanged.
        /// </summary>
        private static void SelectNewFile(B1Form eventForm)
        {
            var newFile = OpenFileDialog.ChooseFile();
            if (!string.IsNullOrEmpty(newFile))
            {
                HandleFileSelected(eventForm, newFile);

                UpdatePreview(eventForm);
            }
        }

        /// <summary>
        /// Clears the link code and name for both root types plus the file path and template
        /// selection. AttachFileType, the copy checkbox and the categories are kept.
        /// </summary>
        private static void ClearFields(B1Form form)
        {
            form.UserDatasources[UserDatasource.LinkedBusinessPartner].ValueAsString = string.Empty;
            form.UserDatasources[UserDatasource.LinkedBusinessPartnerName].ValueAsString = string.Empty;
            form.UserDatasources[UserDatasource.LinkedItem].ValueAsString = string.Empty;
            form.UserDatasources[UserDatasource.LinkedItemName].ValueAsString = string.Empty;
            form.EditTexts[EditText.NewFile].SetDatasourceValue(string.Empty);
            form.ComboBoxes[ComboBox.TemplateFile].SetDatasourceValue(string.Empty);
        }

        /// <summary>
        /// Requires both a source file and a link key. The target path is shown in a confirmation
        /// prompt; only if the user agrees does FileHandler.SaveFile run, after which the form
        /// closes and success is reported.
        /// </summary>
        private static void SaveFile(B1Form eventForm)
        {
            var fileName = GetFileNameFromSelection(eventForm);
            if (!string.IsNullOrEmpty(fileName))
            {
                var linkedSaveFileParam = GetSaveFileParams(eventForm, fileName);
                // Key is the linked business partner or item code taken in GetSaveFileParams;
                // without it there is no folder to file under.
                if (!string.IsNullOrEmpty(linkedSaveFileParam.Key))
                {
                    var combinedFileName = FileHandler.GetFileNameToSave(linkedSaveFileParam);
                    if (Notification.Prompt(string.Format(Translation.FileWillBeSavedContinue, combinedFileName)))
                    {
                        FileHandler.SaveFile(linkedSaveFileParam);
                        eventForm.Close();
                        Notification.StatusbarSuccess(Translation.FileSavedSuccessfully);
                    }
                }
                else
                {
                    Notification.StatusbarError(Translation.NoLinkKeySelected);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.NoFileSelected);
            }
        }

        /// <summary>
        /// Returns the source file for the current AttachFileType: the typed path for NewFile, or
        /// the template path looked up from the selected template code. Any other value gives an
        /// empty string, which callers treat as "nothing selected".
        /// </summary>
        private static string GetFileNameFromSelection(B1Form eventForm)
        {
            var selectedFileType = (AttachFileType)eventForm.UserDatasources[UserDatasource.AttachFileType].ValueAsInteger;
            switch (selectedFileType)
            {
                case AttachFileType.NewFile:
                    return eventForm.EditTexts[EditText.NewFile].GetDataSourceValueAsString();
                case AttachFileType.Template:
                    return TemplateAdministrationFormController.GetTemplateFromCode(eventForm.ComboBoxes[ComboBox.TemplateFile].GetDataSourceValueAsString());
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the SaveFileParams from the whole form state: keyword values, root folder and
        /// link code and name for the root type, category subfolder, and whether to copy or move.
        /// Both UpdatePreview and SaveFile call it, so the preview and the saved path come from the
        /// same inputs.
        /// </summary>
        private static SaveFileParams GetSaveFileParams(B1Form eventForm, string fileName)
        {
            var folderConfig = FolderConfigurationController.GetConfiguration();

            var rootType = (RootType)eventForm.UserDatasources[UserDatasource.RootType].ValueAsInteger;
            // Each configured keyword is read by its position i from its dynamic control. Empty
            // values are dropped, and the rest become a key-to-value map; ToDictionary requires
            // the keys to be distinct.
            var keywords =
                KeywordController.GetKeywords(rootType, true)
                   .Select((t, i) => DynamicKeywordItemController.GetDynamicKeywordValue(eventForm, rootType, i))
                   .Where(value => !string.IsNullOrEmpty(value.Value))
                   .ToDictionary(value => value.Key, value => value.Value);

            string rootFolder, linkedObjectKey, linkedObjectType;
            
            // Chooses root folder and link fields per root type; any value other than
            // BusinessPartner or Items throws ArgumentOutOfRangeException.
            var rootRootType = (RootType) eventForm.UserDatasources[UserDatasource.RootType].ValueAsInteger;
            switch (rootRootType)
            {
                case RootType.BusinessPartner:
                    rootFolder = folderConfig.BpRootFolder;
                    linkedObjectKey = eventForm.UserDatasources[UserDatasource.LinkedBusinessPartner].ValueAsString;
                    // The linked name datasource is passed as the linkedObjectType argument of
                    // SaveFileParams.
                    linkedObjectType = eventForm.UserDatasources[UserDatasource.LinkedBusinessPartnerName].ValueAsString;
                    break;
                case RootType.Items:
                    rootFolder = folderConfig.ItemsRootFolder;
                    linkedObjectKey = eventForm.UserDatasources[UserDatasource.LinkedItem].ValueAsString;
                    linkedObjectType = eventForm.UserDatasources[UserDatasource.LinkedItemName].ValueAsString;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            FileOperationType copyFile;
            // A template is always copied, so the stored template stays where it is. A chosen new
            // file is copied when the checkbox is set and moved otherwise.
            if (eventForm.UserDatasources[UserDatasource.AttachFileType].ValueAsInteger == (int)AttachFileType.Template)
            {
                copyFile = FileOperationType.Copy;
            }
            else
            {
                copyFile = eventForm.CheckBoxes[CheckBox.CopyFile].Checked
                               ? FileOperationType.Copy
                               : FileOperationType.Move;
            }

            var category = GetCategory(eventForm);

            return new SaveFileParams(fileName, rootFolder, category, linkedObjectKey, linkedObjectType, keywords, copyFile);
        }

        /// <summary>
        /// Fills the three preview datasources. When no source is selected or no link key is set,
        /// all three are reset to empty so no old path stays visible. Example: a combined name
        /// X:\Root\K1\Offer.pdf splits into folder X:\Root\K1 and file Offer.pdf.
        /// </summary>
        private static void UpdatePreview(B1Form eventForm)
        {
            string combinedFileName = string.Empty;
            string fileName = string.Empty;
            string fileFolder = string.Empty;
            var selectedFileName = GetFileNameFromSelection(eventForm);

            if (!string.IsNullOrEmpty(selectedFileName))
            {
                var saveFileParam = GetSaveFileParams(eventForm, selectedFileName);
                if (!string.IsNullOrEmpty(saveFileParam.Key))
                {
                    combinedFileName = FileHandler.GetFileNameToSave(saveFileParam);
                    fileFolder = Path.GetDirectoryName(combinedFileName);
                    fileName = Path.GetFileName(combinedFileName);
                }
            }
            eventForm.UserDatasources[UserDatasource.Preview].ValueAsString = combinedFileName;
            eventForm.UserDatasources[UserDatasource.PreviewFolder].ValueAsString = fileFolder;
            eventForm.UserDatasources[UserDatasource.PreviewFile].ValueAsString = fileName;
        }

        /// <summary>
        /// Returns the category subfolder with a leading backslash, for example FolderName
        /// Contracts gives \Contracts. The literal "-999B" in the business partner combo, or
        /// "-999I" in the items combo, returns an empty string, so no subfolder is added; so does
        /// an unknown root type.
        /// </summary>
        private static string GetCategory(B1Form eventForm)
        {
            var rootType = (RootType)eventForm.UserDatasources[UserDatasource.RootType].ValueAsInteger;
            switch (rootType)
            {
                case RootType.BusinessPartner:
                    {
                        var combobox = eventForm.ComboBoxes[ComboBox.CategoryBusinessPartner];
                        if (combobox.Selected.Value != "-999B")
                        {
                            return string.Format("\\{0}", CategoryController.GetCategoryByCode(combobox.Selected.Value).FolderName);
                        }

                        return string.Empty;
                    }
                case RootType.Items:
                    {
                        var combobox = eventForm.ComboBoxes[ComboBox.CategoryItems];
                        if (combobox.Selected.Value != "-999I")
                        {
                            return string.Format("\\{0}", CategoryController.GetCategoryByCode(combobox.Selected.Value).FolderName);
                        }

                        return string.Empty;
                    }

            }

            return string.Empty;
        }

        /// <summary>
        /// Marks a chosen file as the source: the template selection is cleared, the path is stored
        /// and AttachFileType is set to NewFile, which also moves the bound option button.
        /// </summary>
        private static void HandleFileSelected(B1Form eventForm, string newFile)
        {
            eventForm.ComboBoxes[ComboBox.TemplateFile].SelectByValue(string.Empty);
            eventForm.EditTexts[EditText.NewFile].SetDatasourceValue(newFile);
            eventForm.UserDatasources[UserDatasource.AttachFileType].ValueAsInteger = Convert.ToInt32(AttachFileType.NewFile);
        }

        /// <summary>
        /// Mirror of HandleFileSelected for templates: the typed path is cleared so only one source
        /// is held at a time.
        /// </summary>
        private static void HandleTemplateSelected(B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasource.AttachFileType].ValueAsInteger = Convert.ToInt32(AttachFileType.Template);
            eventForm.EditTexts[EditText.NewFile].SetDatasourceValue(string.Empty);
        }

        /// <summary>
        /// Takes row 0 of the choose-from-list result, so if several rows are picked only the first
        /// is used, and writes code and name through the edit texts' datasources.
        /// </summary>
        private static void SetItem(B1ItemEvent pVal, B1Form eventForm)
        {
            var selectedItemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            var selectedItemName = pVal.SelectedObjects.GetValueAsString("ItemName", 0);
            eventForm.EditTexts[EditText.LinkedItem].SetDatasourceValue(selectedItemCode);
            eventForm.EditTexts[EditText.LinkedItemName].SetDatasourceValue(selectedItemName);
        }

        /// <summary>
        /// Same as SetItem, reading the CardCode and CardName columns for the business partner
        /// fields.
        /// </summary>
        private static void SetBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            var selectedItemCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var selectedItemName = pVal.SelectedObjects.GetValueAsString("CardName", 0);
            eventForm.EditTexts[EditText.LinkedBusinessPartner].SetDatasourceValue(selectedItemCode);
            eventForm.EditTexts[EditText.LinkedBusinessPartnerName].SetDatasourceValue(selectedItemName);
        }

        /// <summary>
        /// Pane numbers make only the chosen root type's link fields, link arrow, category combo
        /// and keyword rows visible.
        /// </summary>
        private static void SetPaneLevel(B1Form eventForm)
        {
            switch ((RootType)eventForm.UserDatasources[UserDatasource.RootType].ValueAsInteger)
            {
                case RootType.BusinessPartner:
                    eventForm.PaneLevel = PaneLevel.BpMetadata;
                    eventForm.EditTexts[EditText.LinkedBusinessPartner].Focus();
                    break;
                case RootType.Items:
                    eventForm.PaneLevel = PaneLevel.ItmsMetadata;
                    eventForm.EditTexts[EditText.LinkedItem].Focus();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Opening and Design Form

        /// <summary>
        /// Opens the form only when the folder configuration validates; otherwise the validation
        /// message goes to the status bar. The setup runs inside a Freeze scope so the form is not
        /// redrawn for each change; form.Update is called at the end of that scope.
        /// </summary>
        public static void OpenForm(FormData formData)
        {
            var config = FolderConfigurationController.GetConfiguration();
            var configValidationResult = FolderConfigurationController.IsConfigurationValid(config);
            if (configValidationResult.Success)
            {
                var form = DesignForm();
                using (form.Freeze())
                {
                    var categoryCombobox = form.ComboBoxes[ComboBox.CategoryItems];
                    categoryCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    categoryCombobox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.Items, CategoryValidValueType.Root));
                    // Each category combo starts on the default from
                    // DefaultConfigurationController, set separately for items and business
                    // partners.
                    categoryCombobox.SetDatasourceValue(DefaultConfigurationController.GetDefaultConfig().CategoyItem);

                    var categoryBpCombobox = form.ComboBoxes[ComboBox.CategoryBusinessPartner];
                    categoryBpCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    categoryBpCombobox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.BusinessPartner, CategoryValidValueType.Root));
                    categoryBpCombobox.SetDatasourceValue(DefaultConfigurationController.GetDefaultConfig().CategoryBusinessPartner);

                    var bpKeywords = KeywordController.GetKeywords(RootType.BusinessPartner, true);
                    var itemsKeywords = KeywordController.GetKeywords(RootType.Items, true);
                    
                    // The layout leaves room for 10 keyword rows of 15 each (150). Example: at
                    // most 4 keywords gives 150 - 60 = 90, so the form shrinks by 90 and every
                    // control below the keywords moves up 90. More than 10 keywords makes the
                    // difference negative, and the form grows instead.
                    var heightDiff = 150 - Math.Max(bpKeywords.Count, itemsKeywords.Count) * 15;
                    form.Height -= heightDiff;
                    var staticText2 = form.StaticTexts[StaticText.PreviewFolder];
                    staticText2.Top -= heightDiff;
                    var staticText3 = form.StaticTexts[StaticText.PreviewFile];
                    staticText3.Top -= heightDiff;
                    var patchFolder = form.EditTexts[EditText.PreviewFolder];
                    patchFolder.Top -= heightDiff;
                    var patchFile = form.EditTexts[EditText.PreviewFile];
                    patchFile.Top -= heightDiff;
                    var okButton = form.Buttons[Button.Save];
                    okButton.Top -= heightDiff;
                    // Item "2" is the cancel button added in DesignForm by AddCancel; it moves
                    // with the Save button.
                    var cancelButton = form.Buttons["2"];
                    cancelButton.Top -= heightDiff;

                    // Only active root types are offered, keyed by the enum value as an
                    // invariant-culture string, because the same string is stored in the RootType
                    // datasource and compared when prefilling.
                    var rootTypes = new Dictionary<string, string>();
                    if (config.BpActive)
                        rootTypes.Add(((int)RootType.BusinessPartner).ToString(CultureInfo.InvariantCulture), SboTranslation.BusinessPartner);
                    if (config.ItemsActive)
                        rootTypes.Add(((int)RootType.Items).ToString(CultureInfo.InvariantCulture), SboTranslation.Items);

                    var linkTypeCombobox = form.ComboBoxes[ComboBox.LinkType];
                    linkTypeCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    linkTypeCombobox.SetValidValues(rootTypes);
                    // Selects the first offered root type as the starting choice.
                    linkTypeCombobox.SelectByIndex(0);
                    switch (form.PaneLevel)
                    {
                        case PaneLevel.BpMetadata:
                            form.EditTexts[EditText.LinkedBusinessPartner].Focus();
                            break;
                        case PaneLevel.ItmsMetadata:
                            form.EditTexts[EditText.LinkedItem].Focus();
                            break;
                    }

                    var metaLabel = form.StaticTexts[StaticText.Metadata];

                    // Keyword rows start 15 to the right of the Metadata label, or for Hebrew 15
                    // to its left, since that layout runs right to left.
                    var left = metaLabel.Left + metaLabel.Width + 15;
                    if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                        left = metaLabel.Left - 15;
                    
                    var top = metaLabel.Top;

                    // Both keyword sets are built at the same top position; pane 1 and pane 2 keep
                    // them apart on screen.
                    AddKeywordItems(form, bpKeywords, left, top, 1, formData);
                    AddKeywordItems(form, itemsKeywords, left, top, 2, formData);

                    var defaultConfig = DefaultConfigurationController.GetDefaultConfig();
                    form.CheckBoxes[CheckBox.CopyFile].SetDatasourceValue(defaultConfig.AttachCreateAsCopy ? "Y" : "N");
                    form.UserDatasources[UserDatasource.AttachFileType].ValueAsInteger = Convert.ToInt32(AttachFileType.NewFile);

                    // The link is prefilled only when a key came with the form data and its root
                    // type is one of the offered, active ones; otherwise the user starts with
                    // empty link fields.
                    if (formData != null && !string.IsNullOrEmpty(formData.Key) && rootTypes.ContainsKey(((int)formData.RootType).ToString(CultureInfo.InvariantCulture)))
                    {
                        linkTypeCombobox.SelectByValue(((int)formData.RootType).ToString(CultureInfo.InvariantCulture));

                        switch (formData.RootType)
                        {
                            case RootType.BusinessPartner:
                                form.EditTexts[EditText.LinkedBusinessPartner].ValueAsString = formData.Key;
                                break;
                            case RootType.Items:
                                form.EditTexts[EditText.LinkedItem].ValueAsString = formData.Key;
                                break;
                            default:
                                // FormData with a root type other than BusinessPartner or Items
                                // throws at this point.
                                throw new ArgumentOutOfRangeException("formData");
                        }
                    }

                    form.Update();
                }
            }
            else
            {
                Notification.StatusbarError(configValidationResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Creates one label and input row per keyword configuration on the given pane, 15 apart
        /// starting at top. It applies the keyword's default value if it has one, and prefills the
        /// row when the opening form's object type matches what the keyword expects.
        /// </summary>
        private static void AddKeywordItems(B1Form f, IList<KeywordConfiguration> bpKeywords, int left, int top, int pane, FormData formData)
        {   
            for (int i = 0; i < bpKeywords.Count; i++)
            {
                var configuration = bpKeywords[i];

                // The index i is the row's position; GetSaveFileParams reads values back by the
                // same position, so the order of the keyword list must match between the two
                // calls.
                var dynamicItem = DynamicKeywordItemController.Create(f, i, configuration, pane);

                dynamicItem.StaticText.Left = left;
                dynamicItem.StaticText.Top = top;
                dynamicItem.StaticText.Width = 200;

                // For Hebrew the 200-wide label is placed to the left of the anchor, so its right
                // edge sits at left.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                    dynamicItem.StaticText.Left = left - dynamicItem.StaticText.Width;

                if (configuration.Type == KeywordType.Document)
                {
                    if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                    {
                        // Document keywords get a type combo and a value field: 93 + 1 gap + 121 =
                        // 215, the same width as the single value field of other keyword types.
                        dynamicItem.DocumentTypeCombobox.Width = 93;
                        dynamicItem.DocumentTypeCombobox.PlaceRightTo(dynamicItem.StaticText);

                        dynamicItem.DataItem.Width = 121;
                        dynamicItem.DataItem.PlaceRightTo(dynamicItem.DocumentTypeCombobox, 1);
                        if (dynamicItem.LinkedButton != null)
                            dynamicItem.DocumentTypeCombobox.LinkToLinkButton(dynamicItem.LinkedButton);
                    }
                    else
                    {
                        dynamicItem.DocumentTypeCombobox.Width = 93;
                        dynamicItem.DocumentTypeCombobox.PlaceLeftTo(dynamicItem.StaticText);

                        dynamicItem.DataItem.Width = 121;
                        dynamicItem.DataItem.PlaceLeftTo(dynamicItem.DocumentTypeCombobox, 1);
                        if (dynamicItem.LinkedButton != null)
                            dynamicItem.DocumentTypeCombobox.LinkToLinkButton(dynamicItem.LinkedButton);
                    }
                }
                else
                {
                    dynamicItem.DataItem.Width = 215;
                    if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                        dynamicItem.DataItem.PlaceRightTo(dynamicItem.StaticText);
                    else
                        dynamicItem.DataItem.PlaceLeftTo(dynamicItem.StaticText);

                    if (dynamicItem.LinkedButton != null)
                        dynamicItem.DataItem.LinkToLinkButton(dynamicItem.LinkedButton);
                }

                dynamicItem.DataItem.LinkTo(dynamicItem.StaticText);

                // Only Custom keywords take a configured default. A value the control refuses is
                // reported on the status bar, and the loop continues with the next keyword.
                if (configuration.Type == KeywordType.Custom && !string.IsNullOrEmpty(configuration.DefaultValue))
                {
                    try
                    {
                        dynamicItem.DataItem.ItemValue = configuration.DefaultValue;
                    }
                    catch (Exception ex)
                    {
                        Notification.StatusbarError(string.Format(LRF.Translation.CouldNotSetDefaultValue, ex.Message));
                    }
                }

                if (formData != null)
                {
                    switch (configuration.Type)
                    {
                        case KeywordType.Document:
                            {
                                // Only the object types in this case list put their type and key
                                // into a Document keyword; any other object type leaves the row
                                // empty.
                                switch (formData.ObjectType)
                                {
                                    case "14":
                                    case "15":
                                    case "203":
                                    case "13":
                                    case "17":
                                    case "23":
                                    case "16":
                                    case "19":
                                    case "204":
                                    case "20":
                                    case "18":
                                    case "540000006":
                                    case "22":
                                    case "21":
                                        dynamicItem.DocumentTypeCombobox.SetDatasourceValue(formData.ObjectType);
                                        // Wraps the row's inner item as a B1EditText so the key
                                        // can be written through its datasource.
                                        new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                                        break;
                                }
                            }
                            break;

                        // Each of these keyword types accepts the key only from one matching
                        // object type code.
                        case KeywordType.SalesOpportunity:
                            if(formData.ObjectType == "97")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                        case KeywordType.JournalEntry:
                            if (formData.ObjectType == "30")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                        case KeywordType.ProductionOrder:
                            if (formData.ObjectType == "202")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                        case KeywordType.ServiceCall:
                            if (formData.ObjectType == "191")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                        case KeywordType.PaymentIn:
                            if (formData.ObjectType == "24")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                        case KeywordType.PaymentOut:
                            if (formData.ObjectType == "46")
                                new B1EditText(dynamicItem.DataItem.InnerItem, f).SetDatasourceValue(formData.ObjectKey);
                            break;
                    }
                }

                // Row spacing of 15 matches the 15 per keyword used for the height adjustment in
                // OpenForm.
                top += 15;
            }
        }

        /// <summary>
        /// Rebuilds the template combo for the current root type with a leading empty entry, so "no
        /// template" can be chosen. It returns the code of the template flagged as default; if
        /// several are flagged the last one wins, and none gives an empty string. Dictionary.Add
        /// throws on a duplicate code.
        /// </summary>
        private static string FillTemplatesComboBox(B1Form form)
        {
            var templatesCombobox = form.ComboBoxes[ComboBox.TemplateFile];
            templatesCombobox.ExpandType = BoExpandType.et_ValueDescription;
            templatesCombobox.Clear();

            var templates = TemplateAdministrationFormController.GetTemplates((RootType) form.UserDatasources[UserDatasource.RootType].ValueAsInteger);

            var validValues = new Dictionary<string, string> {{string.Empty, string.Empty }};
            string defaultTemplateCode = string.Empty;
            foreach (var template in templates)
            {
                validValues.Add(template.Code, template.TemplateName);
                if(template.IsDefaultTemplate)
                    defaultTemplateCode = template.Code;
            }

            templatesCombobox.SetValidValues(validValues);

            return defaultTemplateCode;
        }

        /// <summary>
        /// Returns the form from B1Form.GetFromXml when that succeeds. Only when it returns null is
        /// the whole layout built in code and then passed to SaveToXML.
        /// </summary>
        private static B1Form DesignForm()
        {
            var myForm = B1Form.GetFromXml(FormType);
            if (myForm == null)
            {
                myForm = new B1Form(Translation.AttachDocument, FormType,
                    BoFormBorderStyle.fbs_FixedNoTitle, 600, 370);

                myForm.UserDatasources.Add(UserDatasource.LinkedBusinessPartner, BoDataType.dt_SHORT_TEXT, 20);
                myForm.UserDatasources.Add(UserDatasource.LinkedBusinessPartnerName, BoDataType.dt_SHORT_TEXT, 100);
                myForm.UserDatasources.Add(UserDatasource.LinkedItem, BoDataType.dt_SHORT_TEXT, 50);
                myForm.UserDatasources.Add(UserDatasource.LinkedItemName, BoDataType.dt_SHORT_TEXT, 100);
                myForm.UserDatasources.Add(UserDatasource.NewFilePath, BoDataType.dt_SHORT_TEXT, 254);
                myForm.UserDatasources.Add(UserDatasource.TemplateFile, BoDataType.dt_SHORT_TEXT, 254);
                // Holds the AttachFileType integer written by the two option buttons and by
                // HandleFileSelected and HandleTemplateSelected.
                myForm.UserDatasources.Add(UserDatasource.AttachFileType, BoDataType.dt_SHORT_NUMBER, 1);
                myForm.UserDatasources.Add(UserDatasource.Preview, BoDataType.dt_LONG_TEXT);
                myForm.UserDatasources.Add(UserDatasource.PreviewFile, BoDataType.dt_SHORT_TEXT, 254);
                myForm.UserDatasources.Add(UserDatasource.PreviewFolder, BoDataType.dt_SHORT_TEXT, 254);
                myForm.UserDatasources.Add(UserDatasource.RootType, BoDataType.dt_SHORT_TEXT, 11);
                myForm.UserDatasources.Add(UserDatasource.CreateAsCopy, BoDataType.dt_SHORT_TEXT, 1);
                myForm.UserDatasources.Add(UserDatasource.CategoryFolderBusinessPartner, BoDataType.dt_SHORT_TEXT, 50);
                myForm.UserDatasources.Add(UserDatasource.CategoryFolderItem, BoDataType.dt_SHORT_TEXT, 50);

                var staticText3 = myForm.StaticTexts.Add(StaticText.PreviewFolder, Translation.PreviewFolder, 80);
                var staticText2 = myForm.StaticTexts.Add(StaticText.PreviewFile, Translation.PreviewFile, 80);

                var metaLabel = myForm.StaticTexts.Add(StaticText.Metadata, Translation.Metadata, 80);
                var categoryFolderLabel = myForm.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 80);

                var linkTypeLabel = myForm.StaticTexts.Add(StaticText.Link, Translation.Link, 80);

                myForm.ChooseFromLists.Add(ChooseFromList.BusinesPartner, "2", false);
                myForm.ChooseFromLists.Add(ChooseFromList.Items, "4", false);
                myForm.ChooseFromLists.Add(ChooseFromList.BusinesPartnerName, "2", false);
                myForm.ChooseFromLists.Add(ChooseFromList.ItemsName, "4", false);

                var radioNewFile = myForm.OptionBtns.Add(RadionButton.NewFile, Translation.NewFile, UserDatasource.AttachFileType);
                // The last argument groups this button with the NewFile button, so the two are
                // exclusive on the shared datasource.
                var radioTemplate = myForm.OptionBtns.Add(RadionButton.ExistingFile, SboTranslation.Template, UserDatasource.AttachFileType, RadionButton.NewFile);

                // ValOn values are the enum integers, so the datasource can be cast straight back
                // to AttachFileType.
                radioNewFile.ValOn = Convert.ToInt32(AttachFileType.NewFile).ToString();
                radioTemplate.ValOn = Convert.ToInt32(AttachFileType.Template).ToString();

                // Code and name fields sit on the business partner pane; the item fields below are
                // placed at the same spot on the item pane, and pane level decides which pair
                // shows.
                var linkedBusinessPartnerEditText = myForm.EditTexts.AddToPane(
                    PaneLevel.BpMetadata, EditText.LinkedBusinessPartner, string.Empty, UserDatasource.LinkedBusinessPartner,
                    75);
                linkedBusinessPartnerEditText.SetChooseFromList(ChooseFromList.BusinesPartner, "CardCode");

                var linkedBusinessPartnerNameEditText = myForm.EditTexts.AddToPane(
                    PaneLevel.BpMetadata, EditText.LinkedBusinessPartnerName, string.Empty, UserDatasource.LinkedBusinessPartnerName, 189);
                linkedBusinessPartnerNameEditText.SetChooseFromList(ChooseFromList.BusinesPartnerName, "CardName");

                var linkedItemEditText = myForm.EditTexts.AddToPane(
                    PaneLevel.ItmsMetadata, EditText.LinkedItem, SboTranslation.Item, UserDatasource.LinkedItem, 75);
                linkedItemEditText.SetChooseFromList(ChooseFromList.Items, "ItemCode");

                var linkedNameItemEditText = myForm.EditTexts.AddToPane(
                    PaneLevel.ItmsMetadata, EditText.LinkedItemName, SboTranslation.Item, UserDatasource.LinkedItemName, 189);
                linkedNameItemEditText.SetChooseFromList(ChooseFromList.ItemsName, "ItemName");

                myForm.EditTexts.Add(EditText.NewFile, Translation.NewFile, UserDatasource.NewFilePath, 430);
                var previewFolderEditText = myForm.EditTexts.Add(EditText.PreviewFolder, SboTranslation.Preview, UserDatasource.PreviewFolder, 470);
                previewFolderEditText.Enabled = false;
                var previewFileEditText = myForm.EditTexts.Add(EditText.PreviewFile, SboTranslation.Preview, UserDatasource.PreviewFile, 470);
                previewFileEditText.Enabled = false;

                var linkTypeCombobox = myForm.ComboBoxes.Add(ComboBox.LinkType, true, UserDatasource.RootType, 175);
                // Changing the link type doesn't change the form mode.
                linkTypeCombobox.AffectsFormMode = false;
                myForm.ComboBoxes.Add(ComboBox.TemplateFile, true, UserDatasource.TemplateFile, 430);

                myForm.LinkedButtons.AddToPane(PaneLevel.BpMetadata, LinkedButton.BusinesPartner, EditText.LinkedBusinessPartner, BoLinkedObject.lf_BusinessPartner);
                myForm.LinkedButtons.AddToPane(PaneLevel.ItmsMetadata, LinkedButton.Items, EditText.LinkedItem, BoLinkedObject.lf_Items);
                
                // The two category combos share one position beside the category label and are
                // separated by pane.
                var bpCategory = myForm.ComboBoxes.AddToPane(PaneLevel.BpMetadata, ComboBox.CategoryBusinessPartner, true, UserDatasource.CategoryFolderBusinessPartner, 430);
                var itemsCategory = myForm.ComboBoxes.AddToPane(PaneLevel.ItmsMetadata, ComboBox.CategoryItems, true, UserDatasource.CategoryFolderItem, 430);

                var selectNewFile = myForm.Buttons.Add(Button.SelectNewFile, "...", 38, 14);
                var administerTemplates = myForm.Buttons.Add(Button.AdministerTemplates, "...", 38, 14);

                myForm.Buttons.AddOk(Button.Save, LRF.Translation.SaveFile);
                myForm.Buttons.AddCancel();

                var createAsCopy = myForm.CheckBoxes.Add(CheckBox.CopyFile, Translation.CreateAsCopy, UserDatasource.CreateAsCopy, 125);

                // Layout is built relative to the link label at (5, 5): file row, copy checkbox,
                // template row, category, then metadata. The preview rows are placed above Save,
                // so OpenForm can shift them together with the buttons.
                linkTypeLabel.Move(5, 5);
                radioNewFile.PlaceBelow(linkTypeLabel, 10);
                myForm.PlaceItems(2, false, RadionButton.NewFile, EditText.NewFile);
                selectNewFile.PlaceRightTo(EditText.NewFile);
                createAsCopy.PlaceBelow(EditText.NewFile);
                
                radioTemplate.PlaceBelow(radioNewFile, 25);
                myForm.PlaceItems(2, false, RadionButton.ExistingFile, ComboBox.TemplateFile);
                administerTemplates.PlaceRightTo(ComboBox.TemplateFile);

                linkTypeCombobox.PlaceRightTo(linkTypeLabel);

                linkedBusinessPartnerEditText.PlaceRightTo(linkTypeCombobox, 30);
                linkedBusinessPartnerNameEditText.PlaceRightTo(linkedBusinessPartnerEditText, 1);
                
                linkedItemEditText.PlaceRightTo(linkTypeCombobox, 30);
                linkedNameItemEditText.PlaceRightTo(linkedItemEditText, 1);
                
                categoryFolderLabel.PlaceBelow(radioTemplate, 15);
                bpCategory.PlaceRightTo(categoryFolderLabel);
                itemsCategory.PlaceRightTo(categoryFolderLabel);

                metaLabel.PlaceBelow(categoryFolderLabel);

                staticText3.PlaceAboveEx(Button.Save, 20);
                staticText2.PlaceBelow(staticText3);

                previewFolderEditText.PlaceRightTo(staticText3);
                previewFileEditText.PlaceBelow(previewFolderEditText);

                linkedBusinessPartnerEditText.LinkToLinkButton(LinkedButton.BusinesPartner);
                linkedItemEditText.LinkToLinkButton(LinkedButton.Items);

                // The Hebrew support call comes after all placement, before the layout is saved.
                myForm.AddSupportForHebrewLanguage();
                myForm.SaveToXML();
            }
            return myForm;
        }

        #endregion

        /// <summary>
        /// Points the help call at the attach topic after the base handling.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1DMAttach";
        }
    }
}
