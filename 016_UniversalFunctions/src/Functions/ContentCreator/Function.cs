/*
 * Adds the controls described by a content-creator configuration to the form that triggered a
 * universal function. The controls are built either one by one through the SAP Business One UI API
 * or as XML item descriptions that are applied together. ActivateFunction loads the configuration
 * by its code, picks the path from the render mode and refocuses the form afterwards. Both paths
 * turn each active configuration line into one item and use the same combo box value rules (a
 * query, a semicolon list or UDF values). They also share the same layout, mode and colour
 * settings. A failure on one line is shown to the user and does not stop the other lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using Form = SAPbouiCOM.Form;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Model;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.ContentCreator
{
    /// <summary>
    /// Has no fields, and every helper is static and works only on the arguments passed in, so
    /// activations share no state through an instance.
    /// </summary>
    public class Function : IFunction
    {
        #region IFunction Members

        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // A form is required because every item is added to it. Without one, the activation
            // fails with an exception instead of a message box.
            if (activationsArguments.CurrentForm != null)
            {
                Configuration configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(activationsArguments.Code);

                // A missing configuration, or one without a content-creator section, is reported
                // to the user as not found, and nothing is added to the form.
                if (configuration != null && configuration.ContentCreator != null)
                {
                    // The switch and both render paths work on the object returned by Clone, not
                    // on the one held by the configuration.
                    ConfigurationContentCreator contentCreator = configuration.ContentCreator.Clone();

                    switch (contentCreator.RenderMode)
                    {
                        case RenderMode.Xml:
                            AddContentViaXml(activationsArguments, contentCreator.Lines);
                            break;
                        case RenderMode.Code:
                            AddContent(activationsArguments, contentCreator.Lines);
                            break;
                        default:
                            // A render mode other than Xml or Code ends the activation with an
                            // exception, so the refocus step below is not reached.
                            throw new ArgumentOutOfRangeException();
                    }
                    
                    // Runs on both paths even when some lines failed, because those failures are
                    // caught and reported inside the paths.
                    SBO.Businesslogic.FormInfo.Refocus.DoRefocus(activationsArguments.CurrentForm);
                }
                else
                {
                    Notification.MessageBox(UniversalFunctions.LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + UniversalFunctions.LRF.Translation.WasNotFound);
                }
            }
            else
            {
                throw new Exception(UniversalFunctions.LRF.Translation.InOrderToActivateAcontentCreator);
            }
        }

        /// <summary>
        /// Builds items directly on the live form in configuration order. Each line runs in its own
        /// try block. A failing line is reported with the function code and its item UID, and items
        /// already added stay on the form.
        /// </summary>
        private static void AddContent(IFunctionActivationArguments activationsArguments, IEnumerable<ConfigurationContentCreatorLine> lines)
        {
            foreach (ConfigurationContentCreatorLine line in lines)
            {
                try
                {
                    DisplayItem(activationsArguments, line);
                }
                catch(Exception ex)
                {
                    Notification.MessageBox(UniversalFunctions.LRF.Translation.ErrorIfUniversalFunctionConfig + ": " + activationsArguments.Code + " - " + UniversalFunctions.LRF.Translation.RowWithUID + ": " + line.ItemUid + " (" + ex.Message + ")");
                }
            }
        }

        /// <summary>
        /// Collects one XmlItem per usable line into a single generator and applies them all in one
        /// step. It then sets LinkTo on the created items and restores the pane level captured at
        /// the start.
        /// </summary>
        private static void AddContentViaXml(IFunctionActivationArguments activationsArguments,
                                             IEnumerable<ConfigurationContentCreatorLine> lines)
        {
            // Captured before anything changes, so the form returns to this pane afterwards
            // whether or not applying the XML succeeded.
            int currentPaneLevel = activationsArguments.CurrentForm.PaneLevel;

            XmlGuiGenerator xmlGuiGenerator = new XmlGuiGenerator();
            foreach (ConfigurationContentCreatorLine line in lines)
            {
                try
                {
                    var xmlItem = DisplayItemViaXml(activationsArguments, line);
                    // DisplayItemViaXml returns null for inactive lines and lines without an item
                    // UID, and those add nothing to the generator.
                    if (xmlItem != null) xmlGuiGenerator.AddItem(xmlItem);
                }
                catch (Exception ex)
                {
                    // A line that throws while it is being described is left out of the generator,
                    // so only the remaining lines are applied.
                    Notification.MessageBox(string.Format("{0}: {1} - {2}: {3} ({4})",
                                                          UniversalFunctions.LRF.Translation.
                                                              ErrorIfUniversalFunctionConfig, activationsArguments.Code,
                                                          UniversalFunctions.LRF.Translation.RowWithUID, line.ItemUid,
                                                          ex.Message));
                }
            }

            try
            {
                // Must run before the loop below, because the Items lookup by UID needs the items
                // to already exist on the form.
                xmlGuiGenerator.Apply(activationsArguments.CurrentForm.UniqueID);

                // Uses the same filter as DisplayItemViaXml, so lines skipped as inactive or
                // without a UID are never looked up.
                var linkToUdfLines = lines
                    .Where(udfLine => udfLine.Active && udfLine.ItemUid != string.Empty);

                foreach (var linkToUdfLine in linkToUdfLines)
                {
                    if (!string.IsNullOrEmpty(linkToUdfLine.LinkTo))
                    {
                        // A UID with no item on the form throws here; for example, the UID of a
                        // line that failed earlier. The throw is caught below, which also skips
                        // the links of all later lines.
                        SetLinkToItem(activationsArguments.CurrentForm.Items[linkToUdfLine.ItemUid].InnerItem, linkToUdfLine.LinkTo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers failures in Apply and in the link loop. The message names the function
                // code but no row, and execution continues so the pane level is still restored.
                Notification.MessageBox(UniversalFunctions.LRF.Translation.ErrorIfUniversalFunctionConfig + ": " + activationsArguments.Code + " (" + ex.Message + ")");
            }

            activationsArguments.CurrentForm.PaneLevel = currentPaneLevel;
        }

        /// <summary>
        /// Assigns LinkTo on the live UI item. An empty value leaves any existing link unchanged.
        /// </summary>
        private static void SetLinkToItem(Item dataItem, string linkTo)
        {
            if (linkTo != string.Empty)
            {
                dataItem.LinkTo = linkTo;
            }
        }

        /// <summary>
        /// Creates one live item for a line and then applies the shared position, pane, mode and
        /// style settings. Inactive lines and lines with an empty item UID are skipped with no
        /// effect. Exceptions are not caught here; AddContent reports them per line.
        /// </summary>
        private static void DisplayItem(IFunctionActivationArguments activationsArguments, ConfigurationContentCreatorLine line)
        {
            B1Item currentItem;

            if (line.Active && line.ItemUid != String.Empty)
            {
                switch (line.Type)
                {
                    case ItemType.EditText:
                        Item item = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_EDIT);

                        // Specific returns the type-specific control for the item just added,
                        // which matches the it_EDIT type requested above.
                        EditText itemAsText = (EditText) item.Specific;
                        itemAsText.SuppressZeros = line.SuppressZeroes;
                        // Only ever switched on here, so a false setting leaves the control's
                        // default.
                        if (line.IsPassword) itemAsText.IsPassword = true;

                        // Binding needs both a table and a field. If either is empty, the control
                        // stays unbound.
                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            itemAsText.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        currentItem = new B1Item(item, activationsArguments.CurrentForm);

                        break;

                    case ItemType.EditTextArea:
                        Item itemTextArea = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_EXTEDIT);

                        var textArea = (EditText)itemTextArea.Specific;
                        textArea.SuppressZeros = line.SuppressZeroes;
                        textArea.ScrollBars = BoScrollBars.sb_Vertical;

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            textArea.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        currentItem = new B1Item(itemTextArea, activationsArguments.CurrentForm);

                        break;

                    case ItemType.CheckBox:
                        Item itemCheckBox = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_CHECK_BOX);

                        CheckBox itemAsCheckBox = (CheckBox)itemCheckBox.Specific;
                        itemAsCheckBox.Caption = line.DescriptionAndCaption;
                        // ValOff and ValOn are overridden only when the line gives a value;
                        // otherwise the check box keeps its own values.
                        if (line.ValOff != string.Empty) itemAsCheckBox.ValOff = line.ValOff;
                        if (line.ValOn != string.Empty) itemAsCheckBox.ValOn = line.ValOn;
                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            itemAsCheckBox.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        currentItem = new B1Item(itemCheckBox, activationsArguments.CurrentForm);

                        break;

                    case ItemType.Combobox:

                        Item itemComboBox = activationsArguments.CurrentForm.InnerForm.Items.Add(line.ItemUid, BoFormItemTypes.it_COMBO_BOX);
                        // DisplayDesc makes the combo box show the description of each valid value
                        // instead of its key.
                        itemComboBox.DisplayDesc = true;

                        ComboBox itemAsComboBox = (ComboBox)itemComboBox.Specific;

                        // A value starting with "SQL:" is treated as a query. Dynamic keywords are
                        // replaced with data from the event's source row and the current form.
                        // Every "SQL:" occurrence is then removed, and GetValidValuesFromSql turns
                        // the query's rows into the values.
                        if (line.ValidValues.StartsWith("SQL:"))
                        {
                            B1ComboBox currentItemAsB1ComboBox = new B1ComboBox(itemComboBox, activationsArguments.CurrentForm);

                            string sql = line.ValidValues;
                            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow,
                                                                                 activationsArguments.CurrentForm, sql);

                            currentItemAsB1ComboBox.SetValidValues(GetValidValuesFromSql(sql.Replace("SQL:", string.Empty)));
                        }
                        else
                        {
                            // Otherwise the text is a list of key,description pairs separated by
                            // semicolons. For "Y,Yes;N,No;X" the values are Y/Yes and N/No. "X",
                            // and any entry with more than one comma, is dropped because it does
                            // not split into exactly two parts. An empty string yields no values.
                            var validValues = line.ValidValues.Split(';')
                                .Select(validValuePair => validValuePair.Split(','))
                                .Where(validValueData => validValueData.Length == 2);

                            foreach (var validValue in validValues)
                            {
                                itemAsComboBox.ValidValues.Add(validValue[0], validValue[1]);
                            }
                        }

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            // Bound before the UDF check, so the control stays linked to its field
                            // even if reading the UDF values fails.
                            itemAsComboBox.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                            try
                            {
                                UdfValidValuesSource validValidValuesSource;
                                // Fallback for user-defined fields. Values are read from the UDF
                                // definition only when the field starts with "U_", no values were
                                // configured and the combo box is still empty.
                                if (line.BindingField.StartsWith("U_") && line.ValidValues == string.Empty && itemAsComboBox.ValidValues.Count == 0)
                                {
                                    var udfValidValues = UdfHelper.GetValidValuesFromUdf(line.BindingTable,
                                                                                     line.BindingField,
                                                                                     out validValidValuesSource);

                                    // Values are applied only when they come from a linked table,
                                    // with an empty key and description placed first so no value
                                    // can be picked. For any other source, the combo box is left
                                    // as it is.
                                    if (validValidValuesSource == UdfValidValuesSource.LinkedTable)
                                    {
                                        B1ComboBox comboBoxWithValues = new B1ComboBox(itemComboBox, activationsArguments.CurrentForm);
                                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref udfValidValues);

                                        comboBoxWithValues.SetValidValues(udfValidValues);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logged as a warning instead of being shown, so the item is still
                                // created and positioned.
                                Log.WriteDefaultLogEntry("Unable to show valid values from Linked Table (" + ex.Message + ")", LogEntryType.Warning);
                            }
                        }

                        currentItem = new B1Item(itemComboBox, activationsArguments.CurrentForm);

                        break;


                    case ItemType.Button:
                        // Buttons, pictures, rectangles, folders, linked buttons and static texts
                        // are created through the form's wrappers. Their InnerItem is wrapped in
                        // B1Item so the shared settings below apply to them alike.
                        currentItem = new B1Item(activationsArguments.CurrentForm.Buttons.Add(line.ItemUid, line.DescriptionAndCaption).InnerItem, activationsArguments.CurrentForm);
                        break;

                    case ItemType.Picture:
                        B1PictureBox pictureBox = activationsArguments.CurrentForm.PictureBoxes.Add(line.ItemUid, string.Empty, line.Width, line.Height);

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            pictureBox.DataBind.SetBound(true, line.BindingTable, line.BindingField);
                        }

                        currentItem = new B1Item(pictureBox.InnerItem, activationsArguments.CurrentForm);
                        break;

                    case ItemType.Rectangle:
                        currentItem = new B1Item(activationsArguments.CurrentForm.Rectangles.Add(line.ItemUid, line.Width, line.Height).InnerItem, activationsArguments.CurrentForm);
                        break;

                    case ItemType.Folder:
                        currentItem = new B1Item(activationsArguments.CurrentForm.Folders.Add(line.ItemUid, line.DescriptionAndCaption, line.GroupWith).InnerItem, activationsArguments.CurrentForm);
                        break;

                    case ItemType.LinkedButton:
                        currentItem = new B1Item(activationsArguments.CurrentForm.LinkedButtons.Add(line.ItemUid, line.LinkTo, line.LinkedObject).InnerItem, activationsArguments.CurrentForm);
                        break;

                    default:
                        // Any type without its own case becomes a static text showing the
                        // description.
                        currentItem = new B1Item(activationsArguments.CurrentForm.StaticTexts.Add(line.ItemUid, line.DescriptionAndCaption).InnerItem, activationsArguments.CurrentForm);
                        break;
                }

                // Position, pane range and description are set for every type and always overwrite
                // the control's values.
                currentItem.Left = line.Left;
                currentItem.Top = line.Top;
                currentItem.ToPane = line.ToPane;
                currentItem.FromPane = line.FromPane;
                currentItem.Description = line.DescriptionAndCaption;

                // Per-mode editability is set only on auto-managed forms; otherwise the line's
                // three editable flags are ignored.
                if (activationsArguments.CurrentForm.AutoManaged)
                {
                    currentItem.SetEnabledStatus(BoAutoFormMode.afm_Add, line.EditAbleInAdd);
                    currentItem.SetEnabledStatus(BoAutoFormMode.afm_Find, line.EditAbleInFind);
                    currentItem.SetEnabledStatus(BoAutoFormMode.afm_Ok, line.EditableInOk);
                }

                currentItem.AffectsFormMode = line.AffectsFormMode;
                currentItem.RightJustified = line.RightJustified;
                currentItem.TextStyle = line.TextStyle;

                if (line.LinkTo != string.Empty) currentItem.LinkTo(line.LinkTo);
                // Zero means "not set": colours, font size, height and width keep the control's
                // own values when the line holds 0.
                if (line.ForeColor != 0) currentItem.ForeColor = line.ForeColor;
                if (line.BackColor != 0) currentItem.BackColor = line.BackColor;
                if (line.FontSize != 0) currentItem.FontSize = line.FontSize;
                if (line.Height != 0) currentItem.Height = line.Height;
                if (line.Width != 0) currentItem.Width = line.Width;

                // Set after the per-mode settings, so a button or folder is enabled once it has
                // been built.
                if (currentItem.Type == BoFormItemTypes.it_BUTTON || currentItem.Type == BoFormItemTypes.it_FOLDER)
                {
                    currentItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Displays the item via xml.
        /// </summary>
        /// <param name="activationsArguments">The activations arguments.</param>
        /// <param name="line">The line.</param>
        private static XmlItem DisplayItemViaXml(IFunctionActivationArguments activationsArguments,
                                                 ConfigurationContentCreatorLine line)
        {
            // Returns the description of one line, or null when the line is inactive or has no
            // item UID. Nothing is added to the form here; the generator in AddContentViaXml does
            // that.
            XmlItem xmlItem = null;

            if (line.Active && line.ItemUid != String.Empty)
            {
                switch (line.Type)
                {
                    case ItemType.EditText:
                        // Unlike the live path, IsPassword is copied as it is, so a false setting
                        // is written explicitly.
                        XmlEditText xmlEditText = new XmlEditText(line.ItemUid)
                        {
                            SuppressZeros = line.SuppressZeroes,
                            IsPassword = line.IsPassword
                        };

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            xmlEditText.DataBindTable = line.BindingTable;
                            xmlEditText.DatabindAlias = line.BindingField;
                        }

                        xmlItem = xmlEditText;

                        break;

                    case ItemType.EditTextArea:
                        XmlTextArea xmlEditTextArea = new XmlTextArea(line.ItemUid)
                        {
                            ScrollBars = BoScrollBars.sb_Vertical
                        };

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            xmlEditTextArea.DataBindTable = line.BindingTable;
                            xmlEditTextArea.DatabindAlias = line.BindingField;
                        }

                        xmlItem = xmlEditTextArea;

                        break;

                    case ItemType.CheckBox:
                        XmlCheckBox xmlCheckBox = new XmlCheckBox(line.ItemUid, line.DescriptionAndCaption);

                        if (line.ValOff != string.Empty) xmlCheckBox.ValOff = line.ValOff;
                        if (line.ValOn != string.Empty) xmlCheckBox.ValOn = line.ValOn;

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            xmlCheckBox.DataBindTable = line.BindingTable;
                            xmlCheckBox.DatabindAlias = line.BindingField;
                        }

                        xmlItem = xmlCheckBox;
                        break;

                    case ItemType.Combobox:
                        XmlComboBox xmlComboBox = new XmlComboBox(line.ItemUid)
                        {
                            DisplayDesc = true
                        };

                        // Same "SQL:" handling as the live path, but the query runs inline. The
                        // reader is closed in finally even when a repeated first-column value
                        // makes Dictionary.Add throw. That exception then reaches the per-line
                        // handler in AddContentViaXml.
                        if (line.ValidValues.StartsWith("SQL:"))
                        {
                            var validValues = new Dictionary<string, string>();

                            string sql = line.ValidValues;
                            sql = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.SourceRow,
                                                                                 activationsArguments.CurrentForm, sql);

                            var data = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance()
                                .GetRecords(sql.Replace("SQL:", string.Empty));

                            try
                            {
                                foreach (SBO.DataAccess.IDataLayerReaderRow row in data.Rows)
                                {
                                    validValues.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                                }
                            }
                            finally
                            {
                                data.Close();
                            }

                            // The query result replaces the ValidValues dictionary instead of
                            // being added to it.
                            xmlComboBox.ValidValues = validValues;
                        }
                        else
                        {
                            // Same key,description parsing as DisplayItem: only entries that split
                            // into exactly two parts are added.
                            var validValueList = line.ValidValues.Split(';')
                                .Select(validValuePair => validValuePair.Split(','))
                                .Where(validValueData => validValueData.Length == 2);

                            foreach (var validValue in validValueList)
                            {
                                xmlComboBox.ValidValues.Add(validValue[0], validValue[1]);
                            }
                        }

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            xmlComboBox.DataBindTable = line.BindingTable;
                            xmlComboBox.DatabindAlias = line.BindingField;
                            try
                            {
                                UdfValidValuesSource validValidValuesSource;
                                // Same UDF fallback rule as DisplayItem, except that the
                                // linked-table values replace the dictionary, again with an empty
                                // first entry.
                                if (line.BindingField.StartsWith("U_") && line.ValidValues == string.Empty && xmlComboBox.ValidValues.Count == 0)
                                {
                                    var udfValidValues = UdfHelper.GetValidValuesFromUdf(line.BindingTable,
                                                                                     line.BindingField,
                                                                                     out validValidValuesSource);

                                    if (validValidValuesSource == UdfValidValuesSource.LinkedTable)
                                    {
                                        ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref udfValidValues);

                                        xmlComboBox.ValidValues = udfValidValues;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.WriteDefaultLogEntry(string.Format("Unable to show valid values from Linked Table ({0})", ex.Message), LogEntryType.Warning);
                            }
                        }

                        xmlItem = xmlComboBox;
                        break;


                    case ItemType.Button:
                        xmlItem = new XmlButton(line.ItemUid, line.DescriptionAndCaption);
                        break;

                    case ItemType.Picture:
                        XmlPicture xmlPicture = new XmlPicture(line.ItemUid);

                        if (line.BindingField != string.Empty && line.BindingTable != string.Empty)
                        {
                            xmlPicture.DataBindTable = line.BindingTable;
                            xmlPicture.DatabindAlias = line.BindingField;
                        }

                        
                        xmlItem = xmlPicture;
                        break;

                    case ItemType.Rectangle:
                        xmlItem = new XmlRectangle(line.ItemUid);
                        break;

                    case ItemType.Folder:
                        xmlItem = new XmlFolder(line.ItemUid, line.DescriptionAndCaption, line.GroupWith);
                        break;

                    case ItemType.LinkedButton:
                        XmlLinkedButton xmlLinkedButton = new XmlLinkedButton(line.ItemUid)
                        {
                            LinkTo = line.LinkTo,
                            LinkedObjectType = Convert.ToInt32(line.LinkedObject).ToString()
                        };

                        xmlItem = xmlLinkedButton;
                        break;

                    default:
                        xmlItem = new XmlStaticText(line.ItemUid, line.DescriptionAndCaption);
                        break;
                }

                xmlItem.Left = line.Left;
                xmlItem.Top = line.Top;
                xmlItem.ToPane = line.ToPane;
                xmlItem.FromPane = line.FromPane;
                xmlItem.Description = line.DescriptionAndCaption;

                if (activationsArguments.CurrentForm.AutoManaged)
                {
                    xmlItem.EditableInAddMode = line.EditAbleInAdd;
                    xmlItem.EditableInFindMode = line.EditAbleInFind;
                    xmlItem.EditableInOkMode = line.EditableInOk;
                }

                xmlItem.AffectsFormMode = line.AffectsFormMode;
                xmlItem.RightJustified = line.RightJustified;
                xmlItem.TextStyle = line.TextStyle;

                if (line.LinkTo != string.Empty) xmlItem.LinkTo = line.LinkTo;
                // Line colours are OLE integers converted to System.Drawing colours; for example,
                // 255 gives red, because the low byte holds the red part. A value of 0, which
                // would be black, is treated as not set.
                if (line.ForeColor != 0) xmlItem.ForeColor = System.Drawing.ColorTranslator.FromOle(line.ForeColor);
                if (line.BackColor != 0) xmlItem.BackColor = System.Drawing.ColorTranslator.FromOle(line.BackColor);
                if (line.FontSize != 0) xmlItem.FontSize = line.FontSize;
                if (line.Height != 0) xmlItem.Height = line.Height;
                if (line.Width != 0) xmlItem.Width = line.Width;

                // As in DisplayItem, buttons and folders are enabled after all other settings have
                // been applied.
                if (xmlItem.Type == BoFormItemTypes.it_BUTTON || xmlItem.Type == BoFormItemTypes.it_FOLDER)
                {
                    xmlItem.Enabled = true;
                }
            }

            return xmlItem;
        }

        /// <summary>
        /// Runs the query on the best available data layer and maps column 0 to the key and column
        /// 1 to the description of each row. The reader is closed in finally. A repeated key makes
        /// Dictionary.Add throw, which ends the method and reaches the caller's per-line handler.
        /// No rows give an empty dictionary.
        /// </summary>
        private static Dictionary<string, string> GetValidValuesFromSql(string sql)
        {
            var validValues = new Dictionary<string, string>();

            var data = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance()
                .GetRecords(sql);

            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in data.Rows)
                {
                    validValues.Add(row.GetValueAsString(0), row.GetValueAsString(1));
                }
            }
            finally
            {
                data.Close();
            }

            return validValues;
        }

        #endregion
    }
}
