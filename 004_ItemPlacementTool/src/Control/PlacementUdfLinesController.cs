/*
 * Turns configured UDF lines into SAP Business One form items. ApplyUdfLines creates each item
 * directly on the live form. ApplyUdfLinesViaXml builds all items into one XML batch, applies it
 * in a single step, and then finishes the work in a second pass over the live items.
 * ApplyUdfsSettingsManuallyUsingCode only re-applies layout and style to items that already exist.
 * All three methods skip inactive lines and lines with an empty ItemUid. They share the private
 * helpers for bind fields, choose-from-list conditions, SQL valid values, LinkTo and per-mode
 * editability.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ItemPlacementTool.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.Businesslogic.Control;
using SBO.Businesslogic.Model;
using SBO.DataAccess;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Shared.Control;
using Item = SAPbouiCOM.Item;
using UdfPlacementType = ItemPlacementTool.Model.PlacementType;

namespace ItemPlacementTool.Control
{
    /// <summary>
    /// Stateless: every call builds its own locals, so nothing carries over between forms or calls.
    /// Secondary items (label, proxy, user data source, choose-from-list, linked button) take uids
    /// that UdfItemUidController derives from the line's ItemUid.
    /// </summary>
    public static class PlacementUdfLinesController
    {
        /// <summary>
        /// Key of the extra entry appended to UDF-backed combo boxes whose linked table type is
        /// bott_NoObject. Its display text is the translated DefineNew string.
        /// </summary>
        public const string DefineNewKeyword = "-DefNew-";

        /// <summary>
        /// Creates and places one form item per active line, directly through the live form's
        /// collections. The item kind comes from TypeEx. An optional label is added for text-like
        /// kinds. Style, an optional linked button, a choose-from-list for edit texts and per-mode
        /// editability follow, in that order. Exceptions from valid-value loading are logged and
        /// swallowed. Any other exception, such as an unsupported UDO type, leaves the loop, so
        /// lines already processed stay on the form.
        /// </summary>
        public static void ApplyUdfLines(global::SBO.UI.B1Form eventForm, IEnumerable<UdfLine> udfLines)
        {
            // Out-parameter targets for UdfHelper.GetValidValuesFromUdf. They are reused across
            // lines, and each call overwrites them.
            string fieldgUdo = null;
            var boUtbTableType = BoUTBTableType.bott_NoObject;
            var source = default(UdfValidValuesSource);
            var udfLineHandleController = new UdfLineHandleController();

            foreach (var udfLine in udfLines)
            {
                // Inactive lines and lines with an empty ItemUid get no item at all.
                if (udfLine.Active && udfLine.ItemUid != string.Empty)
                {
                    // Decides per line whether an edit text gets a plain choose-from-list, none,
                    // or the variant that needs a separate user data source. The result is used
                    // twice: when building the edit text and when attaching the list near the end.
                    var chooseFromListSetting = udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine);

                    var linkTo = udfLine.LinkTo; // Save for later use because otherwise inner item is null

                    // Table alone binds to a column named like the ItemUid, and a non-blank Field
                    // overrides that. Example: Table "OCRD", Field "" gives the ItemUid; Field
                    // "U_Col" gives "U_Col"; with both blank the item stays unbound ("").
                    // GetBindField repeats this rule for the XML path.
                    var bindField = string.Empty;
                    if (!string.IsNullOrWhiteSpace(udfLine.Table))
                        bindField = udfLine.ItemUid;
                    if (!string.IsNullOrWhiteSpace(udfLine.Field))
                        bindField = udfLine.Field;

                    Item dataItem;
                    Item labelItem = null;

                    switch (udfLine.TypeEx)
                    {
                        case UdfOrCustomLineType.EditText:
                            // Two edit texts are created here. The visible one is bound to a new
                            // 50-character short-text user data source under ItemUid. A proxy
                            // bound to the real table column is placed at -5000/-5000, far outside
                            // the visible form area. Only the visible item becomes dataItem, so
                            // all later layout, label and choose-from-list steps act on it.
                            if (chooseFromListSetting ==
                                ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                            {
                                // Special Handling ahead!
                                // We need two lines - because numeric field type needs a UDS
                                var userDatasourceUid =
                                    UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                  SecondaryItemUidType.
                                                                                      UserDataSource);
                                eventForm.UserDatasources.Add(userDatasourceUid, BoDataType.dt_SHORT_TEXT, 50);

                                var itemWithUds = eventForm.EditTexts.Add(udfLine.ItemUid, udfLine.Description,
                                                                          userDatasourceUid);
                                // A tab order of 9999 puts the new field after the form's existing
                                // fields.
                                itemWithUds.TabOrder = 9999;
                                itemWithUds.SuppressZeros = udfLine.SuppressZeroes;
                                // Only a true flag is written, so a password setting already on
                                // the item is not cleared.
                                if (udfLine.Password)
                                    itemWithUds.IsPassword = true;
                                dataItem = itemWithUds.InnerItem;

                                // Now the Proxy Edit Box that holds the UdfBind
                                var dataBindTextBoxUid =
                                    UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                  SecondaryItemUidType.Proxy);
                                var itemWithDataBind = eventForm.EditTexts.Add(dataBindTextBoxUid, udfLine.Description,
                                                                               udfLine.Table,
                                                                               bindField);
                                itemWithDataBind.Top = -5000;
                                itemWithDataBind.Left = -5000;

                            }
                            else
                            {
                                var itemWithBinding = eventForm.EditTexts.Add(udfLine.ItemUid, udfLine.Description,
                                                                              udfLine.Table,
                                                                              bindField);
                                itemWithBinding.TabOrder = 9999;
                                itemWithBinding.SuppressZeros = udfLine.SuppressZeroes;
                                if (udfLine.Password)
                                    itemWithBinding.IsPassword = true;
                                dataItem = itemWithBinding.InnerItem;
                            }
                            break;
                        case UdfOrCustomLineType.Combobox:
                            // The combo box shows descriptions and is bound to Table/bindField.
                            // Its values come from one of three sources, tried below: an SQL
                            // query, an inline list, or the UDF's own definition.
                            var combobox = eventForm.ComboBoxes.Add(udfLine.ItemUid, true, udfLine.Table, bindField);
                            combobox.TabOrder = 9999;
                            dataItem = combobox.InnerItem;
                            try
                            {
                                // A value starting with "SQL:" is a query. Dynamic keywords are
                                // first replaced with SQL-escaped form data for row 0, and then
                                // the marker is removed. Column 0 of each row becomes the key and
                                // column 1 the description (see GetValidValuesFromSql).
                                if (udfLine.ValidValues.StartsWith("SQL:"))
                                {
                                    string sql = udfLine.ValidValues;
                                    sql =
                                        DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, sql,
                                                                                       DynamicItemDataOutputStyle.
                                                                                           SqlEscaped);
                                    combobox.SetValidValues(
                                        GetValidValuesFromSql(sql.Replace("SQL:", string.Empty)));
                                }
                                else
                                {
                                    // Inline format "key,text;key,text". Example:
                                    // "A,Alpha;B,Beta;C" yields A→Alpha and B→Beta. "C" is dropped
                                    // because it has one part, and so is any pair with more than
                                    // one comma. A repeated key makes Dictionary.Add throw, which
                                    // the catch below logs.
                                    var validValues = udfLine.ValidValues.Split(';');
                                    var pairs = new Dictionary<string, string>();
                                    var validValuePairs = validValues
                                        .Select(validValuePair => validValuePair.Split(','))
                                        .Where(validValueData => validValueData.Length == 2);

                                    foreach (var validValueData in validValuePairs)
                                    {
                                        pairs.Add(validValueData[0], validValueData[1]);
                                    }
                                    combobox.SetValidValues(pairs);
                                }

                                // UDF values are loaded only when the bound column is a UDF ("U_"
                                // prefix) and neither the SQL nor the inline source produced any
                                // value.
                                if (bindField.StartsWith("U_") && combobox.ValidValues.Count == 0)
                                {
                                    // try to load from UDF
                                    var pairs = UdfHelper.GetValidValuesFromUdf(udfLine.Table, bindField, out source,
                                                                                out fieldgUdo,
                                                                                out boUtbTableType);
                                    // Only values read straight from the database are used. Other
                                    // sources leave the combo box as it was.
                                    if (source == UdfValidValuesSource.StraightFromDb)
                                    {
                                        // A blank entry is put in front unless one of the values
                                        // already has an empty key. This gives the user a way to
                                        // clear the field.
                                        if (pairs.All(x => x.Key != string.Empty))
                                        {
                                            ValidValuesHelper.AddFixedValidValueInFront(
                                                new KeyValuePair<string, string>(string.Empty, string.Empty), ref pairs);
                                        }
                                        // bott_NoObject tables additionally get the
                                        // DefineNewKeyword entry at the end of the list.
                                        if (boUtbTableType == BoUTBTableType.bott_NoObject)
                                        {
                                            // Add define new entry!
                                            ValidValuesHelper.AddFixedValidValueInTheEnd(
                                                new KeyValuePair<string, string>(DefineNewKeyword,
                                                                                 LRF.Translation.DefineNew), ref pairs);
                                        }
                                        combobox.SetValidValues(pairs);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteDefaultLogEntry(
                                    "Unable to show valid values from Linked Table (" + ex.Message + ")",
                                    LogEntryType.EXCEPTION);
                            }

                            break;
                        case UdfOrCustomLineType.Checkbox:
                            var checkbox = eventForm.CheckBoxes.Add(udfLine.ItemUid, udfLine.Description, udfLine.Table,
                                                                    bindField);
                            // An empty ValOff/ValOn keeps the checkbox's existing off/on value.
                            if (udfLine.ValOff != string.Empty)
                                checkbox.ValOff = udfLine.ValOff;
                            if (udfLine.ValOn != string.Empty)
                                checkbox.ValOn = udfLine.ValOn;

                            dataItem = checkbox.InnerItem;
                            break;
                        case UdfOrCustomLineType.TextArea:
                            // The text area gets its size at creation. The trailing true is passed
                            // through to AddTextArea unchanged.
                            var textArea = eventForm.EditTexts.AddTextArea(udfLine.ItemUid, udfLine.Description,
                                                                           udfLine.Table, bindField, udfLine.Width,
                                                                           udfLine.Height, true);
                            dataItem = textArea.InnerItem;
                            textArea.SuppressZeros = udfLine.SuppressZeroes;
                            break;
                        case UdfOrCustomLineType.PictureBox:
                           var pictureBox = eventForm.PictureBoxes.Add(udfLine.ItemUid, string.Empty, udfLine.Width, udfLine.Height);
                            // A bound picture box shows the column's value. A static PicturePath
                            // is used only when there is no bind field.
                            if (!string.IsNullOrWhiteSpace(bindField))
                            {
                                pictureBox.DataBind.SetBound(true, udfLine.Table, bindField);
                            }
                            else if (!string.IsNullOrWhiteSpace(udfLine.PicturePath) && udfLine.TypeEx == UdfOrCustomLineType.PictureBox)
                            {
                                pictureBox.ItemValue = udfLine.PicturePath;
                            }
                            dataItem = pictureBox.InnerItem;
                            break;
                        case UdfOrCustomLineType.StaticText:
                            dataItem = eventForm.StaticTexts.Add(udfLine.ItemUid, udfLine.Description).InnerItem;
                            break;
                        case UdfOrCustomLineType.Button:
                            dataItem = eventForm.Buttons.Add(udfLine.ItemUid, udfLine.Description).InnerItem;
                            break;
                        case UdfOrCustomLineType.LinkedButton:
                            // LinkedButtonObjectType is parsed as an integer and cast to
                            // BoLinkedObject. A non-numeric value makes Convert.ToInt32 throw, and
                            // that exception is not caught here.
                            var linkedObject = (BoLinkedObject)Convert.ToInt32(udfLine.LinkedButtonObjectType);
                            dataItem =
                                eventForm.LinkedButtons.Add(udfLine.ItemUid, udfLine.LinkTo, linkedObject).InnerItem;
                            break;
                        case UdfOrCustomLineType.Tab:
                            // The new folder joins the folder group named by GroupWith.
                            dataItem = eventForm.Folders.Add(udfLine.ItemUid, udfLine.Description, udfLine.GroupWith).
                                InnerItem;
                            break;
                        case UdfOrCustomLineType.Rectangle:
                            dataItem = eventForm.Rectangles.Add(udfLine.ItemUid, udfLine.Width, udfLine.Height).
                                InnerItem;
                            break;
                        default:
                            // Any other TypeEx, including Unknown, falls back to a bound edit
                            // text.
                            dataItem = eventForm.EditTexts.Add(udfLine.ItemUid, udfLine.Description, udfLine.Table,
                                                               bindField).InnerItem;
                            break;
                    }

                    // Only edit texts, text areas, combo boxes and Unknown lines can get a label
                    // on this path. When a label is created, it also owns the positioning of the
                    // data item, and the generic placement below is skipped.
                    var placedWithLabel = false;
                    if (udfLine.TypeEx == UdfOrCustomLineType.EditText ||
                        udfLine.TypeEx == UdfOrCustomLineType.TextArea || 
                        udfLine.TypeEx == UdfOrCustomLineType.Unknown ||
                        udfLine.TypeEx == UdfOrCustomLineType.Combobox)
                    {
                        if (udfLine.Label)
                        {
                            var labelUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                         SecondaryItemUidType.Label);
                            labelItem = eventForm.StaticTexts.Add(labelUid, udfLine.Description).InnerItem;

                            var udfLineLabel = udfLine.UdfLineLabel;
                            // Explicit label placement is used only when a label layout exists and
                            // placement is not Auto. Here all four data-item coordinates are
                            // copied even when they are 0. Only this branch right-justifies the
                            // label for Hebrew.
                            if (udfLineLabel != null && udfLine.PlacementType != UdfPlacementType.Auto)
                            {
                                labelItem.Width = udfLineLabel.Width;
                                labelItem.Height = udfLineLabel.Height;
                                labelItem.Left = udfLineLabel.Left;
                                labelItem.Top = udfLineLabel.Top;
                                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                                    labelItem.RightJustified = true;

                                dataItem.Left = udfLine.Left;
                                dataItem.Top = udfLine.Top;
                                dataItem.Width = udfLine.Width;
                                dataItem.Height = udfLine.Height;
                            }
                            else
                            {
                                // Auto placement: a zero value keeps the item's current size or
                                // position. A nonzero Height applies to both the label and the
                                // data item.
                                if (udfLine.Width != 0) dataItem.Width = udfLine.Width;
                                if (udfLine.Height != 0) dataItem.Height = udfLine.Height;

                                if (udfLine.Height != 0) labelItem.Height = udfLine.Height;
                                if (udfLine.LabelWidth != 0) labelItem.Width = udfLine.LabelWidth;

                                // The data item sits 1 pixel beside the label. Example,
                                // left-to-right: label Left 100 and Width 60 give data Left 161.
                                // Hebrew (right-to-left): label Left 100 and data Width 80 give
                                // data Left 19. Because of this, the label width must be set
                                // before the data item's Left.
                                if (udfLine.Left != 0)
                                {
                                    labelItem.Left = udfLine.Left;
                                    if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                                        dataItem.Left = labelItem.Left + labelItem.Width + 1;
                                    else 
                                        dataItem.Left = labelItem.Left - dataItem.Width - 1;
                                }
                                // Label and data item share the same Top.
                                if (udfLine.Top != 0)
                                {
                                    labelItem.Top = udfLine.Top;
                                    dataItem.Top = labelItem.Top;
                                }
                            }
                            // A pane value of -1 leaves the pane range unchanged. Label and data
                            // item always get the same range.
                            if (udfLine.FromPane != -1)
                            {
                                labelItem.FromPane = udfLine.FromPane;
                                dataItem.FromPane = udfLine.FromPane;
                            }
                            if (udfLine.ToPane != -1)
                            {
                                labelItem.ToPane = udfLine.ToPane;
                                dataItem.ToPane = udfLine.ToPane;
                            }
                            // The label is tied to the data item. The data item is tied to the
                            // line's saved LinkTo, unless that value is empty.
                            labelItem.LinkTo = udfLine.ItemUid;
                            SetLinkToItem(dataItem, linkTo);
                            placedWithLabel = true;
                        }
                    }

                    // Lines without a label get each nonzero coordinate or size, and each pane
                    // value other than -1, applied directly.
                    if (!placedWithLabel)
                    {
                        if (udfLine.Left != 0) dataItem.Left = udfLine.Left;
                        if (udfLine.Top != 0) dataItem.Top = udfLine.Top;
                        if (udfLine.FromPane != -1) dataItem.FromPane = udfLine.FromPane;
                        if (udfLine.ToPane != -1) dataItem.ToPane = udfLine.ToPane;
                        if (udfLine.Width != 0) dataItem.Width = udfLine.Width;
                        if (udfLine.Height != 0) dataItem.Height = udfLine.Height;
                        SetLinkToItem(dataItem, linkTo);
                    }

                    // Applied to every line, whatever its kind. A colour or font size of 0 means
                    // "keep the current value", so 0 itself is never written.
                    dataItem.AffectsFormMode = udfLine.AffectsFormMode;
                    dataItem.RightJustified = udfLine.RightJustified;
                    dataItem.TextStyle = (int)udfLine.TextStyle;

                    if (udfLine.ForeColor != 0) dataItem.ForeColor = udfLine.ForeColor;
                    if (udfLine.BackColor != 0) dataItem.BackColor = udfLine.BackColor;

                    if (udfLine.FontSize != 0)
                        dataItem.FontSize = udfLine.FontSize;

                    // Handle Linked Button
                    if (!string.IsNullOrEmpty(udfLine.LinkedButton) && udfLine.TypeEx != UdfOrCustomLineType.LinkedButton)
                    {
                        if (labelItem != null)
                        {
                            // Reduce the label width, because the linked button is put 20 pixels before the edittext
                            labelItem.Width -= 20;
                        }
                        // The button is created pointing at the line's ItemUid. It gets the same
                        // pane range, and B1Item.LinkToLinkButton then connects it to the data
                        // item.
                        var linkedButtonUid =
                            UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                          SecondaryItemUidType.LinkedButton);
                        var newLinkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, udfLine.ItemUid);

                        if (udfLine.FromPane != -1) newLinkedButton.FromPane = udfLine.FromPane;
                        if (udfLine.ToPane != -1) newLinkedButton.ToPane = udfLine.ToPane;

                        var dataItemWrapper = new B1Item(dataItem, eventForm);
                        dataItemWrapper.LinkToLinkButton(newLinkedButton);
                    }

                    // A choose-from-list is attached only to edit texts with either
                    // choose-from-list setting.
                    if (udfLine.TypeEx == UdfOrCustomLineType.EditText)
                    {
                        if (chooseFromListSetting == ChooseFromListSetting.NormalChooseFromList ||
                            chooseFromListSetting == ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                        {
                            var chooseFromListUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.ChooseFromList);
                            var fieldToShow = new FieldController().GetFieldToShow(udfLine.ChooseFromListObjectType);
                            var objectType = udfLine.ChooseFromListObjectType;
                            // An object type of "0" means it is taken from the line's ObjectType.
                            // A UDO found in UdoController.GetAll(true) then shows Code for master
                            // data or DocEntry for documents. Any other UDO type throws
                            // ArgumentOutOfRangeException, which is not caught. When no UDO is
                            // found, the type becomes empty and no list is added.
                            if (objectType == "0")
                            {
                                // Bestimme aus ObjectType
                                objectType = udfLine.ObjectType;
                                var udo = UdoController.GetAll(true).FirstOrDefault(x => x.Code == objectType);
                                if (udo != null) // custom UDO
                                {
                                    switch (UserDefinedObjects.GetUdoType(objectType))
                                    {
                                        case BoUDOObjType.boud_MasterData: fieldToShow = "Code"; break;
                                        case BoUDOObjType.boud_Document: fieldToShow = "DocEntry"; break;
                                        default: throw new ArgumentOutOfRangeException();
                                    }
                                }
                                else objectType = string.Empty;
                            }
                            if (!string.IsNullOrEmpty(objectType))
                            {
                                // The list is registered with the line's condition (null means no
                                // filter). Then it is attached to the edit text under ItemUid,
                                // displaying fieldToShow. In the numeric case, that edit text is
                                // the UDS-bound one.
                                var condition = GetCondition(udfLine);
                                eventForm.ChooseFromLists.Add(chooseFromListUid, objectType, false, condition);
                                eventForm.EditTexts[udfLine.ItemUid].SetChooseFromList(
                                    chooseFromListUid, fieldToShow);
                            }
                        }
                    }

                    // Editing is switched off in each form mode whose flag is false. This runs
                    // last, on the data item only.
                    SetAddOkFindEnabledStatus(udfLine, dataItem);
                }
            }
        }

        /// <summary>
        /// Builds every active line as an XML item in a single XmlGuiGenerator batch and applies it
        /// once to the form. A second pass then works on the now-existing items for anything that
        /// needs the live form: LinkTo fix-ups (below a version threshold), choose-from-lists,
        /// linked buttons and picture paths. The form's pane level is read first and written back
        /// at the end.
        /// </summary>
        public static void ApplyUdfLinesViaXml(B1Form eventForm, IEnumerable<UdfLine> udfLines)
        {
            var boUtbTableType = BoUTBTableType.bott_NoObject;
            var source = default(UdfValidValuesSource);
            var paneLevel = eventForm.PaneLevel;
            var udfLineHandleController = new UdfLineHandleController();
            string fieldgUdo = null;

            // One generator collects all items, user data sources and labels. Nothing reaches the
            // form until Apply is called after the loop.
            var xmlWriter = new XmlGuiGenerator();
            foreach (var udfLine in udfLines)
            {
                if (udfLine.Active && udfLine.ItemUid != string.Empty)
                {
                    var bindField = GetBindField(udfLine);
                    XmlItem currentItem;
                    XmlItem labelItem = null;
                    var chooseFromListSetting = udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine);

                    switch (udfLine.TypeEx)
                    {
                        case UdfOrCustomLineType.EditText:
                            // XML version of the numeric choose-from-list case. The visible edit
                            // text binds to a new 50-character user data source, and an off-form
                            // proxy edit text carries the table binding.
                            if (chooseFromListSetting == ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                            {
                                // Special Handling ahead!
                                // We need two lines - because numeric field type needs a UDS
                                var userDatasourceUid =
                                    UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                  SecondaryItemUidType.UserDataSource);
                                var userDatasource = new XmlUserDatasource(userDatasourceUid, BoDataType.dt_SHORT_TEXT,
                                                                           50);
                                // Unlike the direct path, IsPassword is assigned even when it is
                                // false.
                                var xmlEditText = new XmlEditText(udfLine.ItemUid)
                                {
                                    Description = udfLine.Description,
                                    DatabindAlias = userDatasourceUid,
                                    TabOrder = 9999,
                                    SuppressZeros = udfLine.SuppressZeroes,
                                    IsPassword = udfLine.Password
                                };
                                currentItem = xmlEditText;


                                // Now the Proxy Edit Box that holds the UdfBind
                                var dataBindTextBoxUid =
                                    UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                  SecondaryItemUidType.Proxy);
                                var xmlEditText2 = new XmlEditText(dataBindTextBoxUid)
                                {
                                    Description = udfLine.Description,
                                    DataBindTable = udfLine.Table,
                                    DatabindAlias = bindField
                                };
                                XmlItem dataBindTextBox = xmlEditText2;
                                dataBindTextBox.Top = -5000;
                                dataBindTextBox.Left = -5000;

                                // The data source and proxy go into the batch immediately. They
                                // therefore precede the visible item, which is added only after
                                // placement and styling.
                                xmlWriter.AddUserDatasource(userDatasource);
                                xmlWriter.AddItem(dataBindTextBox);

                            }
                            else
                            {
                                var xmlEditText = new XmlEditText(udfLine.ItemUid)
                                {
                                    Description = udfLine.Description,
                                    DataBindTable = udfLine.Table,
                                    DatabindAlias = bindField,
                                    TabOrder = 9999,
                                    SuppressZeros = udfLine.SuppressZeroes,
                                    IsPassword = udfLine.Password
                                };
                                currentItem = xmlEditText;
                            }
                            break;
                        case UdfOrCustomLineType.StaticText:
                            XmlStaticText xmlStaticText = new XmlStaticText(udfLine.ItemUid, udfLine.Description);
                            xmlStaticText.LinkTo = udfLine.LinkTo;
                            currentItem = xmlStaticText;
                            break;
                        case UdfOrCustomLineType.Tab:
                            currentItem = new XmlFolder(udfLine.ItemUid, udfLine.Description, udfLine.GroupWith);
                            break;
                        case UdfOrCustomLineType.Button:
                            XmlButton xmlButton = new XmlButton(udfLine.ItemUid, udfLine.Description);
                            xmlButton.LinkTo = udfLine.LinkTo;
                            currentItem = xmlButton;
                            break;
                        case UdfOrCustomLineType.LinkedButton:
                            XmlLinkedButton xmlButton4 = new XmlLinkedButton(udfLine.ItemUid);
                            xmlButton4.LinkTo = udfLine.LinkTo;
                            xmlButton4.LinkedObjectType = Convert.ToInt32(udfLine.LinkedButtonObjectType).ToString();
                            currentItem = xmlButton4;
                            break;
                        case UdfOrCustomLineType.Rectangle:
                            currentItem = new XmlRectangle(udfLine.ItemUid);
                            break;
                        case UdfOrCustomLineType.Combobox:
                            var xmlCombobox = new XmlComboBox(udfLine.ItemUid)
                            {
                                DisplayDesc = true,
                                DataBindTable = udfLine.Table,
                                DatabindAlias = bindField,
                                TabOrder = 9999
                            };

                            try
                            {
                                // Same "SQL:" handling as ApplyUdfLines, with the query run
                                // inline. The recordset is closed in finally, even when a
                                // duplicate key makes pairs.Add throw into the outer catch.
                                if (udfLine.ValidValues.StartsWith("SQL:"))
                                {
                                    var pairs = new Dictionary<string, string>();
                                    string sql = udfLine.ValidValues;
                                    sql = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, sql,
                                                                                         DynamicItemDataOutputStyle.
                                                                                             SqlEscaped);

                                    var recordset =
                                        DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(
                                            sql.Replace("SQL:", string.Empty));
                                    try
                                    {
                                        foreach (IDataLayerReaderRow row in recordset.Rows)
                                        {
                                            pairs.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                                        }
                                    }
                                    finally
                                    {
                                        recordset.Close();
                                    }
                                    xmlCombobox.ValidValues = pairs;
                                }
                                else
                                {
                                    // Same inline "key,text;key,text" format as ApplyUdfLines.
                                    // Entries that do not split into exactly two parts are
                                    // skipped.
                                    var validValues = udfLine.ValidValues.Split(';');

                                    var validValuePairs = validValues
                                        .Select(validValuePair => validValuePair.Split(','))
                                        .Where(validValueData => validValueData.Length == 2);

                                    foreach (var validValueData in validValuePairs)
                                    {
                                        xmlCombobox.ValidValues.Add(validValueData[0], validValueData[1]);
                                    }
                                }

                                // Unlike ApplyUdfLines, UDF values are loaded whenever the column
                                // starts with "U_", without checking for existing values. They are
                                // appended after any SQL or inline values.
                                if (bindField.StartsWith("U_"))
                                {
                                    // try to load from UDF
                                    var pairs = UdfHelper.GetValidValuesFromUdf(udfLine.Table, bindField, out source,
                                                                                out fieldgUdo,
                                                                                out boUtbTableType);
                                    if (source == UdfValidValuesSource.StraightFromDb)
                                    {
                                        // The blank entry is appended where it stands in the list,
                                        // after any values already added, not in front of them.
                                        // The DefineNewKeyword entry follows the UDF values.
                                        if (pairs.All(x => x.Key != string.Empty))
                                        {
                                            xmlCombobox.ValidValues.Add(string.Empty, string.Empty);
                                        }
                                        foreach (var validValue in pairs)
                                        {
                                            xmlCombobox.ValidValues.Add(validValue.Key, validValue.Value);
                                        }
                                        if (boUtbTableType == BoUTBTableType.bott_NoObject)
                                        {
                                            // Add define new entry!
                                            xmlCombobox.ValidValues.Add(DefineNewKeyword, LRF.Translation.DefineNew);
                                        }
                                    }
                                }
                            }

                            catch (Exception ex)
                            {
                                Log.WriteDefaultLogEntry(
                                    string.Format("Unable to show valid values from Linked Table ({0})", ex.Message),
                                    LogEntryType.EXCEPTION);
                            }
                            currentItem = xmlCombobox;
                            break;
                        case UdfOrCustomLineType.Checkbox:
                            var checkbox = new XmlCheckBox(udfLine.ItemUid, udfLine.Description)
                            {
                                DataBindTable = udfLine.Table,
                                DatabindAlias = bindField
                            };
                            if (udfLine.ValOff != string.Empty)
                                checkbox.ValOff = udfLine.ValOff;
                            if (udfLine.ValOn != string.Empty)
                                checkbox.ValOn = udfLine.ValOn;

                            currentItem = checkbox;
                            break;
                        case UdfOrCustomLineType.TextArea:
                            // The text area gets its size and vertical scroll bars in the XML
                            // itself.
                            var xmlTextArea = new XmlTextArea(udfLine.ItemUid)
                            {
                                Description = udfLine.Description,
                                DataBindTable = udfLine.Table,
                                DatabindAlias = bindField,
                                Width = udfLine.Width,
                                Height = udfLine.Height,
                                ScrollBars = BoScrollBars.sb_Vertical
                            };
                            currentItem = xmlTextArea;
                            break;
                        case UdfOrCustomLineType.PictureBox:
                            // Only the binding is set here. A static PicturePath is assigned in
                            // the second pass.
                            var xmlPictureBox = new XmlPicture(udfLine.ItemUid) { Picture = string.Empty, Width = udfLine.Width, Height = udfLine.Height };
                            xmlPictureBox.DataBindTable = udfLine.Table;
                            xmlPictureBox.DatabindAlias = bindField;
                            currentItem = xmlPictureBox;
                            break;
                        default:
                            var xmlEditText4 = new XmlEditText(udfLine.ItemUid)
                            {
                                Description = udfLine.Description,
                                DataBindTable = udfLine.Table,
                                DatabindAlias = bindField
                            };
                            currentItem = xmlEditText4;
                            break;
                    }

                    // This path also allows a label for picture boxes. The placement rules match
                    // ApplyUdfLines, except that Height is applied only in a combined check.
                    var placedWithLabel = false;
                    switch (udfLine.TypeEx)
                    {
                        case UdfOrCustomLineType.EditText:
                        case UdfOrCustomLineType.TextArea:
                        case UdfOrCustomLineType.Unknown:
                        case UdfOrCustomLineType.Combobox:
                        case UdfOrCustomLineType.PictureBox:
                            if (udfLine.Label)
                            {
                                labelItem = new XmlStaticText(
                                    UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                  SecondaryItemUidType.Label),
                                    udfLine.Description);

                                var udfLineLabel = udfLine.UdfLineLabel;
                                if (udfLineLabel != null && udfLine.PlacementType != UdfPlacementType.Auto)
                                {
                                    labelItem.Width = udfLineLabel.Width;
                                    labelItem.Height = udfLineLabel.Height;
                                    labelItem.Left = udfLineLabel.Left;
                                    labelItem.Top = udfLineLabel.Top;

                                    // Only this explicit branch sets RightJustified for Hebrew.
                                    // The auto branch below does it inside its right-to-left case.
                                    if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                                        labelItem.RightJustified = true;

                                    currentItem.Left = udfLine.Left;
                                    currentItem.Top = udfLine.Top;
                                    currentItem.Width = udfLine.Width;
                                    currentItem.Height = udfLine.Height;
                                }
                                else
                                {
                                    if (udfLine.Width != 0)
                                        currentItem.Width = udfLine.Width;
                                    if (udfLine.LabelWidth != 0)
                                        labelItem.Width = udfLine.LabelWidth;

                                    if (udfLine.Height != 0)
                                    {
                                        currentItem.Height = udfLine.Height;
                                        labelItem.Height = udfLine.Height;
                                    }
                                    if (udfLine.Left != 0)
                                    {
                                        labelItem.Left = udfLine.Left;
                                        // Same 1-pixel gap arithmetic as in ApplyUdfLines.
                                        // Example, right-to-left: label Left 100 and item Width 80
                                        // give item Left 19.
                                        if (Addon.CurrentRunningLanguage != BoLanguages.ln_Hebrew)
                                            currentItem.Left = labelItem.Left + labelItem.Width + 1;
                                        else
                                        {
                                            // RTL Handling:
                                            currentItem.Left = labelItem.Left - currentItem.Width - 1;
                                            labelItem.RightJustified = true;
                                        }
                                    }

                                    if (udfLine.Top != 0)
                                    {
                                        labelItem.Top = udfLine.Top;
                                        currentItem.Top = labelItem.Top;
                                    }
                                }

                                if (udfLine.FromPane != -1)
                                {
                                    labelItem.FromPane = udfLine.FromPane;
                                    currentItem.FromPane = udfLine.FromPane;
                                }
                                if (udfLine.ToPane != -1)
                                {
                                    labelItem.ToPane = udfLine.ToPane;
                                    currentItem.ToPane = udfLine.ToPane;
                                }
                                placedWithLabel = true;
                            }
                            break;
                    }

                    if (!placedWithLabel)
                    {
                        if (udfLine.Left != 0)
                            currentItem.Left = udfLine.Left;
                        if (udfLine.Top != 0)
                            currentItem.Top = udfLine.Top;
                        if (udfLine.FromPane != -1)
                            currentItem.FromPane = udfLine.FromPane;
                        if (udfLine.ToPane != -1)
                            currentItem.ToPane = udfLine.ToPane;
                        if (udfLine.Width != 0)
                            currentItem.Width = udfLine.Width;
                        if (udfLine.Height != 0)
                            currentItem.Height = udfLine.Height;
                    }

                    // Each false flag writes a not-editable setting for that form mode into the
                    // XML. True flags leave the default.
                    if (!udfLine.EditAdd) currentItem.EditableInAddMode = false;
                    if (!udfLine.EditFind) currentItem.EditableInFindMode = false;
                    if (!udfLine.EditOk) currentItem.EditableInOkMode = false;

                    currentItem.AffectsFormMode = udfLine.AffectsFormMode;
                    currentItem.RightJustified = udfLine.RightJustified;

                    currentItem.TextStyle = udfLine.TextStyle;

                    // The stored integers are OLE colours. ColorTranslator.FromOle reads red from
                    // the low byte, so 255 becomes pure red. A value of 0 is not written.
                    if (udfLine.ForeColor != 0)
                        currentItem.ForeColor = ColorTranslator.FromOle(udfLine.ForeColor);
                    if (udfLine.BackColor != 0)
                        currentItem.BackColor = ColorTranslator.FromOle(udfLine.BackColor);

                    if (udfLine.FontSize != 0)
                        currentItem.FontSize = udfLine.FontSize;

                    // Unlike SetLinkToItem, both null and empty LinkTo are skipped here.
                    if (!string.IsNullOrEmpty(udfLine.LinkTo))
                        currentItem.LinkTo = udfLine.LinkTo;

                    xmlWriter.AddItem(currentItem);

                    // Picture-box labels are added without a LinkTo. Only the four text-like kinds
                    // are linked to their data item.
                    if (labelItem != null)
                    {
                        switch (udfLine.TypeEx)
                        {
                            case UdfOrCustomLineType.EditText:
                            case UdfOrCustomLineType.TextArea:
                            case UdfOrCustomLineType.Unknown:
                            case UdfOrCustomLineType.Combobox:
                                labelItem.LinkTo = currentItem.UniqueId;
                                break;
                        }

                        xmlWriter.AddItem(labelItem);
                    }
                }
            }
            // After Apply, every item from the batch exists on the form. The second pass below
            // looks items up by uid and depends on that.
            xmlWriter.Apply(eventForm.UniqueID);

            // Second pass over the same active lines, now against live items.
            foreach (var udfLine in udfLines.Where(udfLine => (udfLine.Active && udfLine.ItemUid != string.Empty)))
            {
                Item dataItem = null;
                Item labelItem = null; // Need to handle label specially
                var chooseFromListSetting = udfLineHandleController.HandleUdfLineChooseFromListAs(udfLine);

                // Below this SboVersion.Raw value, label and item LinkTo values are set again on
                // the live items after the XML has been applied.
                if (SboVersion.Raw < 920003)
                {
                    if (udfLine.Label)
                    {
                        switch (udfLine.TypeEx)
                        {
                            case UdfOrCustomLineType.EditText:
                            case UdfOrCustomLineType.TextArea:
                            case UdfOrCustomLineType.Unknown:
                            case UdfOrCustomLineType.Combobox:
                                var labelUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid,
                                                                                             SecondaryItemUidType.Label);
                                labelItem = eventForm.StaticTexts[labelUid].InnerItem;
                                labelItem.LinkTo = udfLine.ItemUid;
                                break;
                        }

                    }

                    // dataItem is fetched only when a LinkTo is set. Otherwise it stays null until
                    // the linked-button step needs it.
                    if (!string.IsNullOrEmpty(udfLine.LinkTo))
                    {
                        dataItem = eventForm.Items[udfLine.ItemUid].InnerItem;
                        SetLinkToItem(dataItem, udfLine.LinkTo);
                    }
                }

                if (udfLine.TypeEx == UdfOrCustomLineType.EditText)
                {
                    if (chooseFromListSetting == ChooseFromListSetting.NormalChooseFromList ||
                        chooseFromListSetting == ChooseFromListSetting.ChooseFromListWithUserdateSourceBecauseOfNumericField)
                    {
                        var chooseFromListUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.ChooseFromList);
                        var fieldToShow = new FieldController().GetFieldToShow(udfLine.ChooseFromListObjectType);
                        var objectType = udfLine.ChooseFromListObjectType;
                        // Same "0" rule as in ApplyUdfLines, but the UDO is recognised through
                        // GetUdoType having a value rather than through the UdoController list. A
                        // non-master-data, non-document type still throws.
                        if (objectType == "0")
                        {
                            // Bestimme aus ObjectType
                            objectType = udfLine.ObjectType;
                            var udoType = UserDefinedObjects.GetUdoType(objectType);
                            if (udoType.HasValue)
                            {
                                switch (udoType.Value)
                                {
                                    case BoUDOObjType.boud_MasterData: fieldToShow = "Code"; break;
                                    case BoUDOObjType.boud_Document: fieldToShow = "DocEntry"; break;
                                    default: throw new ArgumentOutOfRangeException();
                                }
                            }
                            else objectType = string.Empty;
                        }
                        if (!string.IsNullOrEmpty(objectType))
                        {
                            var condition = GetCondition(udfLine);
                            eventForm.ChooseFromLists.Add(chooseFromListUid, objectType, false, condition);
                            eventForm.EditTexts[udfLine.ItemUid].SetChooseFromList(chooseFromListUid, fieldToShow);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(udfLine.LinkedButton) && udfLine.TypeEx != UdfOrCustomLineType.LinkedButton)
                {
                    // labelItem is non-null only when the version branch above fetched it.
                    // Otherwise the label keeps its full width.
                    if (labelItem != null)
                    {
                        // Reduce the label width, because the linked button is put 20 pixels before the edittext
                        labelItem.Width -= 20;
                    }

                    var linkedButtonUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.LinkedButton);
                    var newLinkedButton = eventForm.LinkedButtons.Add(linkedButtonUid, udfLine.ItemUid);

                    if (udfLine.FromPane != -1) newLinkedButton.FromPane = udfLine.FromPane;
                    if (udfLine.ToPane != -1) newLinkedButton.ToPane = udfLine.ToPane;

                    // The data item is fetched from the form if the LinkTo step did not fetch it
                    // already.
                    if (dataItem == null)
                        dataItem = eventForm.Items[udfLine.ItemUid].InnerItem;

                    var dataItemWrapper = new B1Item(dataItem, eventForm);
                    dataItemWrapper.LinkToLinkButton(newLinkedButton);
                }

                // we must set the image after declaring all the items
                // (if it is done in advance there will be no indication in the combo box - bug?)
                if (!string.IsNullOrWhiteSpace(udfLine.PicturePath) && udfLine.TypeEx == UdfOrCustomLineType.PictureBox)
                {
                    eventForm.Items[udfLine.ItemUid].ItemValue = udfLine.PicturePath;
                }
            }

            // The captured pane level is written back after all additions.
            eventForm.PaneLevel = paneLevel;
        }

        /// <summary>
        /// Maps the line's condition type to list conditions; NoCondition, or an empty XML/custom
        /// condition, gives null, meaning the list is unfiltered.
        /// </summary>
        /// <summary>
        /// For lines whose items are already on the form (they cannot be loaded through XML
        /// again): applies position, size, panes, link and style to the existing item and its
        /// label, with the same zero-means-keep rules as ApplyUdfLines. Written for the build: the
        /// method was missing.
        /// </summary>
        public static void ApplyUdfsSettingsManuallyUsingCode(B1Form eventForm, IEnumerable<UdfLine> udfLines)
        {
            foreach (var udfLine in udfLines)
            {
                // The same skip rule as the other two methods applies.
                if (!udfLine.Active || udfLine.ItemUid == string.Empty) continue;

                // The Items indexer requires the item to exist already. Zero sizes or positions,
                // and -1 panes, keep the current values.
                var dataItem = eventForm.Items[udfLine.ItemUid].InnerItem;
                if (udfLine.Width != 0) dataItem.Width = udfLine.Width;
                if (udfLine.Height != 0) dataItem.Height = udfLine.Height;
                if (udfLine.Left != 0) dataItem.Left = udfLine.Left;
                if (udfLine.Top != 0) dataItem.Top = udfLine.Top;
                if (udfLine.FromPane != -1) dataItem.FromPane = udfLine.FromPane;
                if (udfLine.ToPane != -1) dataItem.ToPane = udfLine.ToPane;
                SetLinkToItem(dataItem, udfLine.LinkTo);

                dataItem.AffectsFormMode = udfLine.AffectsFormMode;
                dataItem.RightJustified = udfLine.RightJustified;
                dataItem.TextStyle = (int)udfLine.TextStyle;
                if (udfLine.ForeColor != 0) dataItem.ForeColor = udfLine.ForeColor;
                if (udfLine.BackColor != 0) dataItem.BackColor = udfLine.BackColor;
                if (udfLine.FontSize != 0) dataItem.FontSize = udfLine.FontSize;

                var labelUid = UdfItemUidController.GenerateSecondaryItemUid(udfLine.ItemUid, SecondaryItemUidType.Label);
                // The label is adjusted only when the line asks for one and an item with the
                // derived label uid exists. Only its panes and its Top change; its Left and Width
                // stay as they are.
                if (udfLine.Label && eventForm.Items.ExistItem(labelUid))
                {
                    var labelItem = eventForm.Items[labelUid].InnerItem;
                    if (udfLine.FromPane != -1) labelItem.FromPane = udfLine.FromPane;
                    if (udfLine.ToPane != -1) labelItem.ToPane = udfLine.ToPane;
                    // Whenever Top is nonzero, the label takes the data item's new Top, so both
                    // stay on one row.
                    if (udfLine.Top != 0) labelItem.Top = dataItem.Top;
                }

                SetAddOkFindEnabledStatus(udfLine, dataItem);
            }
        }

        /// <summary>
        /// An unlisted condition type throws ArgumentOutOfRangeException. Neither caller catches
        /// it, so the item-building loop stops there.
        /// </summary>
        private static B1Conditions GetCondition(UdfLine udfLine)
        {
            switch (udfLine.ConditionType)
            {
                case ConditionType.NoCondition:
                    return null;
                case ConditionType.CommonCondition:
                    return GetCommonCondition(udfLine.CommenCondition);
                case ConditionType.CustomCondition:
                    return GetCustomCondition(udfLine.CustomCondition);
                case ConditionType.XmlCondition:
                    return GetXmlCondition(udfLine.XmlCondition);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A blank or whitespace XML string gives null, meaning no filter. Otherwise the string is
        /// passed unchanged to the B1Conditions constructor.
        /// </summary>
        private static B1Conditions GetXmlCondition(string xmlCondition)
        {
            B1Conditions b1Conditions = null;
            if (!string.IsNullOrWhiteSpace(xmlCondition))
            {
                 b1Conditions = new B1Conditions(xmlCondition);
            }
            return b1Conditions;
        }
        /// <summary>
        /// Parses the JSON into CustomConditions. Entries with a blank Field are skipped, and
        /// AllMustBeTrue selects how the pairs combine. Example: two entries, one with Field "" and
        /// one with "CardType"/"C", give a single pair. If every entry is skipped, a B1Conditions
        /// with no pairs is still returned, not null.
        /// </summary>
        private static B1Conditions GetCustomCondition(string customConditionJsonString)
        {
            B1Conditions b1Conditions = null;
            if (!string.IsNullOrWhiteSpace(customConditionJsonString))
            {
                var conditions = new ConditionPairs();
                var customConditions = JsonController.DeserializeObject<CustomConditions>(customConditionJsonString);
                foreach (var customCondition in customConditions.Conditions) {
                    if (!string.IsNullOrWhiteSpace(customCondition.Field)) {
                        conditions.Add(customCondition.Field, customCondition.Value);
                    }
                }
                b1Conditions = new B1Conditions(conditions, customConditions.AllMustBeTrue);
            }
            return b1Conditions;
        }

        /// <summary>
        /// None gives null (no filter). Each other value returns the predefined condition of the
        /// same name. Unknown values throw with the parameter name.
        /// </summary>
        private static B1Conditions GetCommonCondition(CommonCondition commenCondition)
        {
            switch (commenCondition)
            {
                case CommonCondition.None:
                    return null;
                case CommonCondition.BpOnlyCustomers:
                    return B1Conditions.CommonConditions.BpOnlyCustomers;
                case CommonCondition.BpOnlySuppliers:
                    return B1Conditions.CommonConditions.BpOnlySuppliers;
                case CommonCondition.BpOnlyLeads:
                    return B1Conditions.CommonConditions.BpOnlyLeads;
                case CommonCondition.BpOnlyCustomersAndLeads:
                    return B1Conditions.CommonConditions.BpOnlyCustomersAndLeads;
                case CommonCondition.BpOnlyCustomersAndSuppliers:
                    return B1Conditions.CommonConditions.BpOnlyCustomersAndSuppliers;
                case CommonCondition.OpenDocuments:
                    return B1Conditions.CommonConditions.OpenDocuments;
                case CommonCondition.Accounts:
                    return B1Conditions.CommonConditions.Accounts;
                case CommonCondition.AccountHeaders:
                    return B1Conditions.CommonConditions.AccountHeaders;
                case CommonCondition.ItemsSales:
                    return B1Conditions.CommonConditions.ItemsSales;
                case CommonCondition.ItemsPurchase:
                    return B1Conditions.CommonConditions.ItemsPurchase;
                case CommonCondition.ItemsInventory:
                    return B1Conditions.CommonConditions.ItemsInventory;
                case CommonCondition.ProjectsActive:
                    return B1Conditions.CommonConditions.ProjectsActive;
                default:
                    throw new ArgumentOutOfRangeException("commenCondition", commenCondition, null);
            }
        }

        /// <summary>
        /// Runs the query on the data layer chosen by GetBestPossibleDataLayerInstance. Column 0 of
        /// each row becomes the key and column 1 the text. A repeated key throws from
        /// Dictionary.Add. The recordset is closed in finally either way, and the exception then
        /// reaches the caller's catch.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesFromSql(string sql)
        {
            var pairs = new Dictionary<string, string>();
            var recordSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql);
            try
            {
                foreach (IDataLayerReaderRow row in recordSet.Rows)
                {
                    pairs.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                }
            }
            finally
            {
                recordSet.Close();
            }
            return pairs;
        }

        /// <summary>
        /// Only the empty string is skipped, so a null linkTo passes the check and is assigned.
        /// </summary>
        private static void SetLinkToItem(Item dataItem, string linkTo)
        {
            if (linkTo != string.Empty)
                dataItem.LinkTo = linkTo;
        }

        /// <summary>
        /// Works per mode: each false flag sets ama_Editable to false for Add, Find or Ok mode. A
        /// true flag leaves that mode's current setting alone, so editability is never switched
        /// back on.
        /// </summary>
        private static void SetAddOkFindEnabledStatus(UdfLine udfLine, Item dataItem)
        {
            if (!udfLine.EditAdd)
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int)BoAutoFormMode.afm_Add,
                                                 BoModeVisualBehavior.mvb_False);
            if (!udfLine.EditFind)
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int)BoAutoFormMode.afm_Find,
                                                 BoModeVisualBehavior.mvb_False);
            if (!udfLine.EditOk)
                dataItem.SetAutoManagedAttribute(BoAutoManagedAttr.ama_Editable, (int)BoAutoFormMode.afm_Ok,
                                                 BoModeVisualBehavior.mvb_False);
        }

        /// <summary>
        /// Same rule as the inline bind-field code in ApplyUdfLines: Table alone binds to the
        /// ItemUid, a non-blank Field wins, and with neither the result is "".
        /// </summary>
        private static string GetBindField(UdfLine udfLine)
        {
            string bindField = "";
            if (!string.IsNullOrWhiteSpace(udfLine.Table))
                bindField = udfLine.ItemUid;
            if (!string.IsNullOrWhiteSpace(udfLine.Field))
                bindField = udfLine.Field;
            return bindField;
        }
    }
}
