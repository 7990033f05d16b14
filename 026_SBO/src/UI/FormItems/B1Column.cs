/*
 * Wraps one SAP Business One UI API matrix column (SAPbouiCOM.Column) together with the B1Matrix
 * that owns it, and forwards most properties straight to the COM column. Cell reads and writes
 * switch on the column's BoFormItemTypes and cast the cell's specific object to EditText,
 * ComboBox, CheckBox or PictureBox. Typed setters turn their value into an invariant-culture
 * string, with dates as yyyyMMdd, and end in the string SetValue. The WithoutValidation variants
 * instead pass the string to the matrix's SetCellWithoutValidation. Data-source methods read the
 * column's DataBind: a non-empty table name selects the form's DB data source, and otherwise the
 * user data source keyed by the alias is used. Valid values are added by sending an XML batch to
 * Connection.SboApplication and then checking the batch result for error elements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using SAPbouiCOM;
using SBO.Businesslogic;
using System.Drawing;
using System.Collections.Generic;
using ValidValues = System.Collections.Generic.Dictionary<string, string>;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Holds no cell data of its own. Every read and write goes to the COM column or, for cell
    /// objects, data sources and the form, through the owning matrix passed in at construction.
    /// </summary>
    public class B1Column
    {
        /// <summary>
        /// The COM column every forwarding property and method uses. It is never replaced after
        /// construction.
        /// </summary>
        private readonly Column _innerColumn;
        /// <summary>
        /// The owning matrix. It supplies the form for data sources and XML batches, the matrix
        /// UID, cell objects through GetCellSpecific, row counts for sums, and the
        /// write-without-validation and focus calls.
        /// </summary>
        private readonly B1Matrix _innerMatrix;
        /// <summary>
        /// Null until UniqueID is first read. After that it holds the column ID so later reads skip
        /// the COM call.
        /// </summary>
        private string _cachedUniqueId;

        /// <summary>
        /// Only stores both references. Neither argument is checked here, so a null matrix shows up
        /// later, when a method first goes through InnerMatrix.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public B1Column([NotNull] Column innerColumn, B1Matrix innerMatrix)
        {
            _innerColumn = innerColumn;
            _innerMatrix = innerMatrix;
        }
        /// <summary>
        /// Exposes the wrapped COM column itself, for features this class does not forward.
        /// </summary>
        public Column InnerColumn
        {
           [MethodImpl(MethodImplOptions.NoInlining)] [ContractVerification(false)] get
            {                
                return _innerColumn;
            }
        }
        /// <summary>
        /// The matrix given at construction. Cell access, data-source lookups and batch XML all go
        /// through it.
        /// </summary>
        public B1Matrix InnerMatrix { [MethodImpl(MethodImplOptions.NoInlining)] [ContractVerification(false)]  get { return _innerMatrix; } }

        /// <summary>
        /// Links the column to a choose-from-list by its UID and names the field (alias) whose
        /// value the list fills in. Both are written directly on the COM column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetChooseFromList([NotNull] string uid, [NotNull] string alias)
        {
            _innerColumn.ChooseFromListUID = uid;
            _innerColumn.ChooseFromListAlias = alias;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        [NotNull]
        public string GetChooseFromListUID()
        {
            return _innerColumn.ChooseFromListUID;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        [NotNull]
        public string GetChooseFromListAlias()
        {
            return _innerColumn.ChooseFromListAlias;
        }

        /// <summary>
        /// Builds a new B1ValidValues wrapper around the column's collection on every read, so two
        /// reads give two wrapper objects over the same COM collection.
        /// </summary>
        public B1ValidValues ValidValues { [MethodImpl(MethodImplOptions.NoInlining)] get { return new B1ValidValues(_innerColumn.ValidValues); } }

        public bool Visible { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Visible; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.Visible = value; } }
        /// <summary>
        /// The first read fetches the ID from the COM column and stores it in _cachedUniqueId.
        /// Every later read returns that stored string. All cell access in this class addresses the
        /// column through this ID.
        /// </summary>
        public string UniqueID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _cachedUniqueId ?? (_cachedUniqueId = _innerColumn.UniqueID); } }
        public bool Editable { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Editable; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.Editable = value; } }

        /// <summary>
        /// Adds the entries without clearing the existing ones first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValidValues([NotNull] ValidValues validValues)
        {
            SetValidValues(validValues, false);
        }

        /// <summary>
        /// Clears the existing entries only when asked, then adds every dictionary entry as a valid
        /// value with the key as value and the dictionary value as description.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValidValues([NotNull] ValidValues validValues, bool clearPreviousValidValues)
        {
            // Only used for clearing. The adding itself goes through a form-level XML batch, not
            // through this collection.
            SAPbouiCOM.ValidValues valids = _innerColumn.ValidValues;
            if (clearPreviousValidValues)
            {
                ValidValuesExtensions.Clear(valids);
            }

            // The batch addresses the column by three IDs: the form's, the matrix's and the
            // column's own.
            AddValidValuesFromXml(_innerMatrix.InnerForm, _innerMatrix.UniqueID, _innerColumn.UniqueID, validValues);
        }

        /// <summary>
        /// Builds one XML batch that updates form, item and column and adds a ValidValues entry per
        /// dictionary pair. It sends the batch to the application and reads back the batch result.
        /// Any COMException raised on the way, including the one thrown here for error elements in
        /// the result, is rewrapped as an ApplicationException whose inner exception lists the keys
        /// that were being added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        private static void AddValidValuesFromXml([NotNull] B1Form eventForm, string itemUid, string columnUid, [NotNull] ValidValues validValues)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // One ValidValue element per key, in the order the dictionary's Keys enumeration
                // yields them.
                foreach (string key in validValues.Keys)
                {
                    // Keys are escaped but never shortened. Only the description is subject to the
                    // 100-character cut.
                    string tempKey = TransformIllegalXmlChars(key);
                    string validValue = TransformIllegalXmlChars(validValues[key]);
                    // The cut to 100 characters is made after escaping, so each entity counts by
                    // its full length. A description of 98 letters followed by "&" becomes 98
                    // letters plus "&amp;", 103 characters in all, and is cut back to 100.
                    if (validValue.Length > 100)
                    {
                        validValue = validValue.Substring(0, 100);
                        // Cutting may leave a partial entity such as "&am" at the end. That tail
                        // is removed so the attribute text stays well-formed.
                        validValue = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(validValue);
                    }
                    // Both values sit inside double-quoted attributes, which is why double quotes
                    // are among the escaped characters.
                    sb.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", tempKey, validValue);

                }

                // The whitespace inside the literal becomes part of the XML text and carries no
                // meaning. The dictionary content goes inside the add action of the column's
                // ValidValues element.
                string xml = string.Concat("<?xml version=\"1.0\" encoding=\"utf-16\"?><Application><forms><action type=\"update\"><form uid=\"", eventForm.UniqueID, "\"><items>   <action type=\"update\">       <item uid=\"", itemUid, "\">           <specific>           <columns>            <action type=\"update\">             <column uid=\"", columnUid, "\">              <ValidValues>                <action type=\"add\">", sb, "                </action>               </ValidValues>              </column>            </action>           </columns>           </specific>       </item>   </action></items></form></action></forms></Application>");

                // The batch goes through the application connection, not through the form or
                // matrix objects.
                Application app = Connection.SboApplication;
                // The XML is passed by ref, as the LoadBatchActions signature requires.
                app.LoadBatchActions(ref xml);
                // Read right after loading, so the result belongs to this batch.
                string result = app.GetLastBatchResults();
                XmlDocument doc;
                XmlNodeList list;
                
                doc = new XmlDocument();
                // With no resolver, parsing the result never fetches external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(result);
                // Looks for elements named error at any depth of the result. A result without any
                // counts as success.
                list = doc.GetElementsByTagName("error");
                if (list.Count != 0)
                {
                    string errors = string.Empty;
                    // Joins the full markup of every error element, so all reported problems
                    // appear in one message.
                    for (int i = 0; i < list.Count; i++)
                    {
                        XmlNode node = list[i];
                        errors += node.OuterXml;
                    }

                    // Thrown as a COMException so that the catch below handles batch errors and
                    // COM call failures the same way.
                    throw new COMException("Error working with xml: " + errors);
                }                
            }
            catch (COMException ex)
            {
                // Only the keys are collected. For keys A and B the inner message ends in
                // "[A][B]".
                StringBuilder sb = new StringBuilder();

                foreach (KeyValuePair<string, string> keyValuePair in validValues)
                {
                    sb.AppendFormat("[{0}]", keyValuePair.Key);
                }
                
                // The outer message names matrix and column as "itemUid>>columnUid" plus the
                // original message. The list of attempted values travels as the inner exception.
                throw new ApplicationException(string.Format("Error adding valid values to item with itemUid: {0}>>{1} - {2}", itemUid, columnUid, ex.Message), new ApplicationException("Values that was tried to be inserted: " + sb));
            }
        }

        /// <summary>
        /// Replaces the five XML special characters with their predefined entities, so that keys
        /// and descriptions can be placed inside an attribute of the batch XML.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        private static string TransformIllegalXmlChars(string data)
        {            
            // Each special character is first turned into a "$AND$" token and all tokens become
            // "&" only at the end. If "&" were replaced first, the later replacements would escape
            // the ampersands they create again. For example, "a<b" gives "a$AND$lt;b" and then
            // "a&lt;b", where escaping "&" first would end with "a&amp;lt;b".
            return data.Replace("<", "$AND$lt;").Replace(">", "$AND$gt;").Replace("'", "$AND$apos;").Replace("\"", "$AND$quot;").Replace("&","$AND$amp;").Replace("$AND$", "&");
        }

        /// <summary>
        /// Drops a cut-off entity at the end of a shortened description. For "abc&amp;am" the last
        /// "&amp;" is at index 3 and there is no ";" (index -1), so the result is "abc". For
        /// "ab&amp;amp;c" the last ";" at 6 follows the "&amp;" at 2, so the text is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            //Part of startment is an "&" (ampersand) that may close of the substring without "closing" the startement (&amp), finds the last occurence of the char
            int lastIndexOfAmp = description.LastIndexOf("&");

            // Without any "&" there is no entity that could have been cut, so the text is returned
            // as it is.
            if (lastIndexOfAmp != -1)
            {
                //Finds the last index of statement end
                int lastIndexOfEndStatament = description.LastIndexOf(";");

                // A description with no ";" at all gets -1 here, which is below any found "&", so
                // it is also cut at that "&".
                if (lastIndexOfEndStatament < lastIndexOfAmp)
                {
                    //Means that last ";" comes before "&" so a part of the startement might be chopped of (e.g. "&am")
                    description = description.Substring(0, lastIndexOfAmp);
                }
            }

            // Either the unchanged input or the text before the last "&". At most the final entity
            // is ever removed.
            return description;
        }

        /// <summary>
        /// Reads and writes the header caption through the column's title object.
        /// </summary>
        public string Title { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.TitleObject.Caption; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.TitleObject.Caption = value; } }

        /// <summary>
        /// Calls Click on the cell at rowIndex, so the column gets focus the same way a clicked
        /// cell would. FocusWithoutInteraction sets focus through the matrix instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void Focus(int rowIndex)
        {
            InnerColumn.Cells.Item(rowIndex).Click();
        }

        /// <summary>
        /// Identical to Focus; both click the cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void Click(int rowIndex)
        {
            Focus(rowIndex);
        }

        /// <summary>
        /// Reads the cell through Cells.Item(rowIndex).Specific on every call and returns the raw
        /// text without trimming, unlike GetValueAsString.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ObsoleteAttribute("Use GetValueAsXXX (Faster and more correct)")]
        [ContractVerification(false)]
        [NotNull]
        public string GetValue(int rowIndex)
        {   
            BoFormItemTypes columnType = _innerColumn.Type;
            switch (columnType)
            {
                case BoFormItemTypes.it_EDIT:
                    return ((EditText)(_innerColumn.Cells.Item(rowIndex).Specific)).Value;
                case BoFormItemTypes.it_EXTEDIT:
                    return ((EditText)(_innerColumn.Cells.Item(rowIndex).Specific)).Value;
                case BoFormItemTypes.it_LINKED_BUTTON:
                    return ((EditText)(_innerColumn.Cells.Item(rowIndex).Specific)).Value;
                case BoFormItemTypes.it_PICTURE:
                    return ((PictureBox)(_innerColumn.Cells.Item(rowIndex).Specific)).Picture;
                case BoFormItemTypes.it_COMBO_BOX:
                    // For combo boxes the selected entry's value is returned. Any exception while
                    // reading the selection yields an empty string.
                    string value;
                    try
                    {
                        value = ((ComboBox)(_innerColumn.Cells.Item(rowIndex).Specific)).Selected.Value;
                    }
                    catch
                    {
                        value = string.Empty;
                    }
                    return value;
                    
                // A check box reports its ValOn string when checked and its ValOff string
                // otherwise.
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox checkBox = ((CheckBox)(_innerColumn.Cells.Item(rowIndex).Specific));
                    return (checkBox.Checked ? checkBox.ValOn : checkBox.ValOff);
                default:
                    // Every other column type, for example a button column, throws a plain
                    // Exception.
                    throw new Exception("The Item you get/set can't return/receive a string value");
            }
        }

        /// <summary>
        /// Every typed SetValue overload ends here. The cell object comes from the matrix by column
        /// ID and row, and the column type decides how the string is applied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValue(int rowIndex, [NotNull] string value)
        {
            try
            {
                // Read from the COM column on each call, not cached.
                BoFormItemTypes columnType = InnerColumn.Type;
                switch (columnType)
                {
                    case BoFormItemTypes.it_EDIT:
                    case BoFormItemTypes.it_LINKED_BUTTON:
                    case BoFormItemTypes.it_EXTEDIT:
                        ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value = value;
                        break;
                    case BoFormItemTypes.it_PICTURE:
                        ((PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Picture = value;
                        break;
                    // The string must match an existing valid value, because the combo selects by
                    // value and not by description.
                    case BoFormItemTypes.it_COMBO_BOX:
                        ((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Select(value, BoSearchKey.psk_ByValue);
                        break;
                    // The box is checked only when the string equals ValOn exactly, and anything
                    // else unchecks it. With ValOn "Y", the string "Y" checks while "y" or ""
                    // unchecks.
                    case BoFormItemTypes.it_CHECK_BOX:
                        CheckBox checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                        checkBox.Checked = (value == checkBox.ValOn);
                        break;
                    // This plain Exception is not a COMException, so it passes through the catch
                    // below unchanged.
                    default:
                        throw new Exception("The Item you get/set can't return/receive a string value");
                }
            }
            catch (COMException comex)
            {
                // Only COM failures are rewrapped, into a COMException whose message names matrix,
                // column, row and value next to the original message.
                throw
                    new COMException(
                        string.Format(
                            "Error setting Matrix '{0}' - Column '{1}' - Row '{2}' with value '{3}' [Check that it is visible and active] ({4})",
                            InnerMatrix.UniqueID, UniqueID, rowIndex, value, comex.Message));
            }
        }

        /// <summary>
        /// Accepts only it_EDIT columns, not linked-button or extended-edit ones. The price is
        /// formatted with the company's separators and then written through the string SetValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(int rowIndex, [NotNull] B1Price value)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
            {
                throw new ApplicationException("Column is not of type EditText.");
            }
            // A null price writes an empty string into the cell.
            string priceText = string.Empty;
            if (value != null)
            {
                B1CompanyInfo b1ci = B1CompanyInfo.GetCompanyInfo();
                NumberFormatInfo info = new NumberFormatInfo();
                info.NumberDecimalSeparator = b1ci.DecimalAndSeparators.DecimalSeperator;
                info.NumberGroupSeparator = b1ci.DecimalAndSeparators.ThousandsSeparator;

                
                // One space separates currency and price. The price comes first when
                // DisplayCurrencyOnTheRight is set, and the currency first otherwise. With "," as
                // decimal separator a price of 12.5 appears as "12,5".
                if (value.Currency != null)
                    priceText = string.Format(b1ci.DecimalAndSeparators.DisplayCurrencyOnTheRight ? "{1} {0}" : "{0} {1}", value.Currency, value.Price.ToString(info));
                else
                    priceText = value.Price.ToString(info);
            }
            // Goes through the string overload, so its type switch and COM error wrapping also
            // apply here.
            SetValue(rowIndex, priceText);
        }

        /// <summary>
        /// Writes the date as eight digits, year then month then day. The time of day is dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(int rowIndex, DateTime value)
        {
            SetValue(rowIndex, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Uses the invariant culture, so 12.5 is written as "12.5" whatever the current thread
        /// culture is.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValue(int rowIndex, double value)
        {
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Converts to double first, so digits beyond double precision are lost before the value is
        /// formatted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValue(int rowIndex, decimal value)
        {
            SetValue(rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Invariant formatting without group separators, for example 1234 becomes "1234".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValue(int rowIndex, int value)
        {
            SetValue(rowIndex, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Passes the string straight to the matrix's SetCellWithoutValidation, addressed by row
        /// and column ID. There is no type switch here, and COM errors are not rewrapped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValueWithoutValidation(int rowIndex, [NotNull] string value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value);
        }

        /// <summary>
        /// Formats the price as SetValue(int, B1Price) does, then requires an it_EDIT column before
        /// writing. Unlike that overload there is no null branch, so the price is read before any
        /// check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValueWithoutValidation(int rowIndex, [NotNull] B1Price value)
        {
            string priceText = string.Empty;
            B1CompanyInfo b1ci = B1CompanyInfo.GetCompanyInfo();
            NumberFormatInfo info = new NumberFormatInfo();
            info.NumberDecimalSeparator = b1ci.DecimalAndSeparators.DecimalSeperator;
            info.NumberGroupSeparator = b1ci.DecimalAndSeparators.ThousandsSeparator;

            if (value.Currency != null)
                priceText = string.Format(b1ci.DecimalAndSeparators.DisplayCurrencyOnTheRight? "{1} {0}" : "{0} {1}", value.Currency, value.Price.ToString(info));
            else
                priceText = value.Price.ToString(info);

            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
            {
                throw new ApplicationException("Column is not of type EditText.");
            }
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, priceText);
        }

        /// <summary>
        /// Same yyyyMMdd invariant text as SetValue(int, DateTime), written without validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValueWithoutValidation(int rowIndex, DateTime value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same invariant text as SetValue(int, double), for example "12.5".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValueWithoutValidation(int rowIndex, double value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Goes through double, as SetValue(int, decimal) does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void SetValueWithoutValidation(int rowIndex, decimal value)
        {
            SetValueWithoutValidation(rowIndex, Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Invariant integer text, written without validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValueWithoutValidation(int rowIndex, int value)
        {
            InnerMatrix.InnerMatrix.SetCellWithoutValidation(rowIndex, UniqueID, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool RightJustified { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.RightJustified; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.RightJustified = value; } }
        public int FontSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.FontSize; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.FontSize = value; } }
        /// <summary>
        /// Display type and the sum settings below live on the column's ColumnSetting object, not
        /// on the column itself.
        /// </summary>
        public BoColumnDisplayType DisplayType { [MethodImpl(MethodImplOptions.NoInlining)] get { return InnerColumn.ColumnSetting.DisplayType; } [MethodImpl(MethodImplOptions.NoInlining)] set { InnerColumn.ColumnSetting.DisplayType = value; } }
        public BoColumnSumType SumType { [MethodImpl(MethodImplOptions.NoInlining)] get { return InnerColumn.ColumnSetting.SumType; } [MethodImpl(MethodImplOptions.NoInlining)] set { InnerColumn.ColumnSetting.SumType = value; } }
        /// <summary>
        /// The sum is exchanged as a string. Numeric sums over the data source come from
        /// GetSumAsDouble and GetSumAsInteger instead.
        /// </summary>
        public string SumValueAsString { [MethodImpl(MethodImplOptions.NoInlining)] get { return InnerColumn.ColumnSetting.SumValue; } [MethodImpl(MethodImplOptions.NoInlining)] set { InnerColumn.ColumnSetting.SumValue = value; } }
        public BoExpandType ExpandType { [MethodImpl(MethodImplOptions.NoInlining)] get { return InnerColumn.ExpandType; } [MethodImpl(MethodImplOptions.NoInlining)] set { InnerColumn.ExpandType = value; } }
        /// <summary>
        /// The string a checked-out cell stands for. GetValue and GetValueAsString report it for an
        /// unchecked cell.
        /// </summary>
        public string ValOff { [MethodImpl(MethodImplOptions.NoInlining)] get { return (_innerColumn).ValOff; } [MethodImpl(MethodImplOptions.NoInlining)] set { (_innerColumn).ValOff = value; } }
        public int Width { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Width; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.Width = value; } }
        public int BackColor { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.BackColor; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.BackColor = value; } }
        /// <summary>
        /// Converts between System.Drawing.Color and the OLE color integer the COM column stores,
        /// which orders bytes as blue, green, red. Color.Red becomes 255 and 255 reads back as red.
        /// </summary>
        public Color BackColorEx { [MethodImpl(MethodImplOptions.NoInlining)] get { return ColorTranslator.FromOle(_innerColumn.BackColor); } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.BackColor = ColorTranslator.ToOle(value); } }
        public int ForeColor { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.ForeColor; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.ForeColor = value; } }
        /// <summary>
        /// Same OLE conversion for the text color.
        /// </summary>
        public Color ForeColorEx { [MethodImpl(MethodImplOptions.NoInlining)] get { return ColorTranslator.FromOle(_innerColumn.ForeColor); } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.ForeColor = ColorTranslator.ToOle(value); } }
        /// <summary>
        /// The string a checked cell stands for. SetValue checks a box only when given exactly this
        /// string.
        /// </summary>
        public string ValOn { [MethodImpl(MethodImplOptions.NoInlining)] get { return (_innerColumn).ValOn; } [MethodImpl(MethodImplOptions.NoInlining)] set { (_innerColumn).ValOn = value; } }
        public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Description; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.Description = value; } }
        public int TextStyle { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.TextStyle; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.TextStyle = value; } }

        /// <summary>
        /// Read-only. The selection state comes from the COM column.
        /// </summary>
        public bool Selected { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Selected; } }
        /// <summary>
        /// Describes the column's binding. All data-source and sum methods read DataBound,
        /// TableName and Alias from it.
        /// </summary>
        public DataBind DataBind { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.DataBind; } }
        public bool DisplayDesc { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.DisplayDesc; } [MethodImpl(MethodImplOptions.NoInlining)] set { _innerColumn.DisplayDesc = value; } }
        public ColumnTitle TitleObject { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.TitleObject; } }
        public BoFormItemTypes Type { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Type; } }
        public object ExtendedObject { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.ExtendedObject; } }
        public bool AffectsFormMode { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.AffectsFormMode; } [MethodImpl(MethodImplOptions.NoInlining)] set { (_innerColumn).AffectsFormMode = value; } }
        public Cells Cells { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerColumn.Cells; } }

        #region DataSource
        /// <summary>
        /// Writes the data source the column is bound to, not a cell. An unbound column throws
        /// SetDatasouceValueException. A non-empty TableName selects the form's DB data source and
        /// sets the field named by Alias, and otherwise the user data source named by Alias gets
        /// the value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue([NotNull] string value)
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new SetDatasouceValueException(this);                
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString = value;
            }
        }

        /// <summary>
        /// Same binding lookup as the string overload. A user data source gets the value through
        /// ValueAsBoolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(bool value)
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean = value;
            }
        }

        /// <summary>
        /// Same binding lookup. A user data source gets the value through ValueAsDateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(DateTime value)
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime = value;
            }
        }

        /// <summary>
        /// Converts to double and uses the double overload, so precision is limited to double.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(decimal value)
        {
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same binding lookup. A user data source gets the value through ValueAsDouble.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(double value)
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble = value;
            }
        }

        /// <summary>
        /// Same binding lookup. A user data source gets the value through ValueAsInteger.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(int value)
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new SetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (!string.IsNullOrEmpty(tableName))
            {
                InnerMatrix.InnerForm.DBDatasources[tableName].SetValue(alias, value);
            }
            else
            {
                InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger = value;
            }
        }

        /// <summary>
        /// Reverse of SetDatasourceValue. An unbound column throws GetDatasouceValueException, an
        /// empty TableName reads the user data source by Alias, and otherwise the DB data source
        /// field named by Alias is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        [NotNull]
        public string GetDataSourceValueAsString()
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerMatrix.InnerForm.UserDatasources[alias].ValueAsString;
            }
             
            return InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        /// Same binding checks, read as a boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDataSourceValueAsBoolean()
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerMatrix.InnerForm.UserDatasources[alias].ValueAsBoolean;
            }

            return InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Same binding checks, read as an integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataSourceValueAsInteger()
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerMatrix.InnerForm.UserDatasources[alias].ValueAsInteger;
            }
            else
            {
                return InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
            }
        }

        /// <summary>
        /// Reads as double, then converts to decimal, so the result carries only double precision.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public decimal GetDataSourceValueAsDecimal()
        {
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same binding checks, read as a double.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetDataSourceValueAsDouble()
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDouble;
            }
            else
            {
                return InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
            }
        }

        /// <summary>
        /// Same binding checks, read as a DateTime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetDataSourceValueAsDateTime()
        {
            DataBind db = InnerColumn.DataBind;
            if (!db.DataBound)
            {
                throw new GetDatasouceValueException(this);
            }

            string tableName = db.TableName;
            string alias = db.Alias;

            if (string.IsNullOrEmpty(tableName))
            {
                return InnerMatrix.InnerForm.UserDatasources[alias].ValueAsDateTime;
            }
            else
            {
                return InnerMatrix.InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
            }
        }
        #endregion

        #region Sums
        /// <summary>
        /// Adds the bound field over the visual rows 1 to VisualRowCount, loading each row with
        /// GetLineData before reading. With no rows the result is 0. Rows of 1.5, 2 and 0.25 give
        /// 3.75. Any exception, including the one for an unbound column, is rethrown as a plain
        /// Exception carrying only the message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public double GetSumAsDouble()
        {
            try
            {
                double sum = 0;

                DataBind db = InnerColumn.DataBind;
                bool dataBound = db.DataBound;
                string tableName = db.TableName;
                string alias = db.Alias;

                if (dataBound)
                {
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        B1DBDatasource datasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        // Rows are numbered from 1, and VisualRowCount is read again on every pass
                        // of the loop.
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; ++i)
                        {
                            // The data source is read right after GetLineData(i), so the value
                            // added is the one that call leaves in the data source for row i.
                            InnerMatrix.GetLineData(i);
                            sum += datasource.GetValueAsDouble(alias);
                        }
                    }
                    else
                    {
                        // For a user data source the value is read through ValueAsDouble after
                        // each row load.
                        B1UserDatasource userDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; ++i)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += userDatasource.ValueAsDouble;
                        }
                    }
                }
                else
                {    
                    throw new GetDatasouceValueException(this);           
                }

                // Reached only for a bound column, since the unbound branch always throws.
                return sum;
            }
            catch (Exception ex)
            {
                throw new Exception("Error getting column sum as double: " + ex.Message);
            }
        }

        /// <summary>
        /// Sums as double, then converts, so the decimal result has double precision.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public decimal GetSumAsDecimal()
        {
            return Convert.ToDecimal(GetSumAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same row walk as GetSumAsDouble, reading each row as an integer and adding in int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public int GetSumAsInteger()
        {
            try
            {
                int sum = 0;

                DataBind db = InnerColumn.DataBind;
                bool dataBound = db.DataBound;
                string tableName = db.TableName;
                string alias = db.Alias;

                if (dataBound)
                {
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        B1DBDatasource datasource = InnerMatrix.InnerForm.DBDatasources[tableName];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; ++i)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += datasource.GetValueAsInteger(alias);
                        }
                    }
                    else
                    {
                        B1UserDatasource userDatasource = InnerMatrix.InnerForm.UserDatasources[alias];
                        for (int i = 1; i <= InnerMatrix.VisualRowCount; ++i)
                        {
                            InnerMatrix.GetLineData(i);
                            sum += userDatasource.ValueAsInteger;
                        }
                    }
                }
                else
                {
                    throw new GetDatasouceValueException(this);
                }

                return sum;
            }
            catch (Exception ex)
            {
                throw new Exception("Error getting column sum as integer: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the entry at index 0 once for each entry counted at the start. Count is read
        /// before the loop because it shrinks with each removal. With 3 entries, index 0 is removed
        /// three times.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void ClearValidValues()
        {
            SAPbouiCOM.ValidValues validValues = InnerColumn.ValidValues;
            int count = validValues.Count;
            for (int i = 0; i < count; i++)
            {
                validValues.Remove(0, BoSearchKey.psk_Index);
            }
        }
        #endregion

        #region Value retrival
        /// <summary>
        /// Reads the cell through the matrix and trims the result. A combo box reports its Value
        /// property here, and a check box its trimmed ValOn or ValOff.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public string GetValueAsString(int rowIndex)
        {
            BoFormItemTypes columnType = Type;
            switch (columnType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    return ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value.Trim();
                case BoFormItemTypes.it_COMBO_BOX:
                    return ((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value.Trim();
                case BoFormItemTypes.it_PICTURE:
                    return ((PictureBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Picture.Trim();
                case BoFormItemTypes.it_CHECK_BOX:
                    CheckBox checkBox = (CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex);
                    return (checkBox.Checked ? checkBox.ValOn.Trim() : checkBox.ValOff.Trim());
                default:
                    // Any type not listed, for example a button column, throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// For text and combo cells only "Y" in any case is true: "y" and "Y" give true, while "N",
        /// "" or "yes" give false. A check box reports Checked directly, without looking at ValOn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetValueAsBoolean(int rowIndex)
        {
            switch (Type)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    return ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_COMBO_BOX:
                    return ((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value.ToUpperInvariant() == "Y";
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an bool");
                case BoFormItemTypes.it_CHECK_BOX:
                    return ((CheckBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Checked;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Blank or whitespace-only edit text gives 0, and other text is parsed invariantly, so
        /// "12" gives 12 and "12.5" throws FormatException. A combo value is parsed with no blank
        /// check, so an empty combo also throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public int GetValueAsInteger(int rowIndex)
        {
            BoFormItemTypes columnType = Type;
            switch (columnType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    string value = ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value;
                    if(!String.IsNullOrWhiteSpace(value))
                    {
                        return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                    }
                    return 0;
                case BoFormItemTypes.it_COMBO_BOX:
                    return Convert.ToInt32(((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value,
                                           CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as an integer");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as an integer");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public decimal GetValueAsDecimal(int rowIndex)
        {
            return Convert.ToDecimal(GetValueAsDouble(rowIndex), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses with the invariant culture, so "12.5" gives 12.5 whatever the company separators
        /// are. Blank edit text gives 0, while an empty combo value throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public double GetValueAsDouble(int rowIndex)
        {
            BoFormItemTypes columnType = Type;
            switch (columnType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    string value = ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value;
                    if (!String.IsNullOrWhiteSpace(value))
                    {
                        return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    }
                    return 0;
                case BoFormItemTypes.it_COMBO_BOX:
                    return Convert.ToDouble(((ComboBox)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value,
                                            CultureInfo.InvariantCulture);
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a double");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a double");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Expects exactly eight digits in yyyyMMdd form, the format the DateTime setters write.
        /// Only the empty string maps to DateTime.MinValue, so whitespace or any other layout
        /// throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetValueAsDateTime(int rowIndex)
        {
            BoFormItemTypes columnType = Type;
            switch (columnType)
            {
                case BoFormItemTypes.it_EDIT:
                case BoFormItemTypes.it_LINKED_BUTTON:
                case BoFormItemTypes.it_EXTEDIT:
                    string value = ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value;
                    return value != string.Empty ? DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.MinValue;
                case BoFormItemTypes.it_COMBO_BOX:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_PICTURE:
                    throw new ArgumentException("A picturebox column can't get its value as a datetime");
                case BoFormItemTypes.it_CHECK_BOX:
                    throw new ArgumentException("A checkbox column can't get its value as a datetime");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Accepts only it_EDIT columns. Blank text gives a price of 0 with no currency. Otherwise
        /// the currency found in the text is removed, and the rest is parsed with the company's
        /// decimal and thousands separators.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        [NotNull]
        public B1Price GetValueAsB1Price(int rowIndex)
        {
            if (_innerColumn.Type != BoFormItemTypes.it_EDIT)
            {
                throw new ApplicationException("Column is not of type EditText.");
            }
            B1CompanyInfo b1ci = B1CompanyInfo.GetCompanyInfo();
            NumberFormatInfo info = new NumberFormatInfo();
            info.NumberDecimalSeparator = b1ci.DecimalAndSeparators.DecimalSeperator;
            info.NumberGroupSeparator = b1ci.DecimalAndSeparators.ThousandsSeparator;

            string value = ((EditText)InnerMatrix.GetCellSpecific(UniqueID, rowIndex)).Value;

            if (string.IsNullOrWhiteSpace(value))
            {
                return new B1Price(null, 0);
            }

            // The currency code and the parentheses are removed before parsing, so "(EUR
            // 1.234,50)" parses as -1234.50 when "," is the decimal separator and "." the thousands
            // separator. The parentheses make the number negative.
            var currency = Currencies.GetCurrencyFromString(value);

            value = value.Replace(currency.CurrencyCode, string.Empty);
            // The value counts as negative only when both parentheses are present.
            var isNegative = value.Contains("(") && value.Contains(")");
            value = value.Replace("(", string.Empty);
            value = value.Replace(")", string.Empty);

            double price;
            try
            {
                // Uses the company separators built above, not the invariant culture used by
                // GetValueAsDouble.
                price = Convert.ToDouble(value.Trim(), info);
            }
            catch (FormatException)
            {
                // Only a FormatException is rewrapped, with the stripped text in the message.
                // Other conversion errors pass through unchanged.
                throw new ApplicationException("Error while converting " + value + "to a number");
            }

            return new B1Price(currency, isNegative ? -price : price);
        }
        #endregion

        /// <summary>
        /// Asks the matrix to focus the cell, addressed by row and then column ID, instead of
        /// clicking it as Focus does.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [ContractVerification(false)]
        public void FocusWithoutInteraction(int rowIndex)
        {
            InnerMatrix.SetCellFocus(rowIndex, UniqueID);
        }
    }
}
