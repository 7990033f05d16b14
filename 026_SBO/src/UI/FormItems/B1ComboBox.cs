/*
 * Wraps a form item whose Specific is a SAP Business One UI ComboBox, caches that COM object, and
 * exposes its selection, valid-value list and bound data source. Every data-source read and write
 * follows one pattern. It reads the DataBind and refuses if the combo is unbound. It then uses a
 * DB data source when TableName is set, or a user data source keyed by Alias otherwise. Valid
 * values are added in one batch: an XML update for the owning form and item is built, sent through
 * the application's LoadBatchActions, and any error elements in the batch result become an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using SAPbouiCOM;
using SBO.DataAccess;
using ApplicationException = System.ApplicationException;
using BoExpandType = SAPbouiCOM.BoExpandType;

namespace SBO.UI.FormItems
{
    public class B1ComboBox : B1Item
    {
        /// <summary>
        /// Lazily filled by InnerComboBox on first access and null until then.
        /// </summary>
        private SAPbouiCOM.ComboBox _cachedInnerSpecific;

        public B1ComboBox(SAPbouiCOM.Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }

        public SAPbouiCOM.ComboBox InnerComboBox
        {
            // The first access casts InnerItem.Specific, which throws InvalidCastException if the
            // item is not a combo box; later calls reuse the cached object.
            get { return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.ComboBox) InnerItem.Specific); }
        }

        public bool Active
        {
            get { return InnerComboBox.Active; }
            set { InnerComboBox.Active = value; }
        }

        public int TabOrder
        {
            get { return InnerComboBox.TabOrder; }
            set { InnerComboBox.TabOrder = value; }
        }

        public string Value
        {
            get { return InnerComboBox.Value; }
        }

        public BoExpandType ExpandType
        {
            get { return InnerComboBox.ExpandType; }
            set { InnerComboBox.ExpandType = value; }
        }

        public string SelectedValue
        {
            get
            {
                try
                {
                    // A null Selected makes .Value throw NullReferenceException, which the catch
                    // turns into an empty string like any other failure.
                    return InnerComboBox.Selected.Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string SelectedDescription
        {
            get
            {
                try
                {
                    // As with SelectedValue, any exception, including one from a null Selected,
                    // yields an empty string.
                    return InnerComboBox.Selected.Description;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public B1ValidValue Selected
        {
            get
            {
                // Unlike SelectedValue, this catches no exceptions; it only maps a null selection
                // to null.
                var v = InnerComboBox.Selected;
                return v != null ? new B1ValidValue(v) : null;
            }
        }

        public B1ValidValues ValidValues
        {
            // Each access wraps the current ValidValues in a new B1ValidValues object.
            get { return new B1ValidValues(InnerComboBox.ValidValues); }
        }

        public void Clear()
        {
            // The count is read once and index 0 is removed that many times, because each removal
            // shifts the remaining entries down. Removing at a rising index would skip every other
            // entry. For three entries, three removals at index 0 empty the list.
            var validValuesCount = InnerComboBox.ValidValues.Count;
            for (var i = 0; i < validValuesCount; i++)
            {
                InnerComboBox.ValidValues.Remove(0, BoSearchKey.psk_Index);
            }
        }

        public void SelectByValue(string valueToSelect)
        {
            try
            {
                ((SAPbouiCOM.ComboBox) InnerItem.Specific).Select(valueToSelect, BoSearchKey.psk_ByValue);
            }
            catch (Exception ex)
            {
                // The original exception is replaced, keeping only its message next to the
                // requested value and the item's UniqueID; SelectByIndex and SelectByDescription
                // wrap errors the same way.
                throw new Exception(string.Format("Error selecting {0} (Value) from combobox {1}: {2}", valueToSelect,
                                                  InnerItem.UniqueID, ex.Message));
            }
        }

        public void SelectByValue(int valueToSelect)
        {
            // The int is formatted with the current culture, so 42 is looked up as the value "42".
            SelectByValue(valueToSelect.ToString());
        }

        public void SelectByIndex(int indexToSelect)
        {
            try
            {
                ((SAPbouiCOM.ComboBox) InnerItem.Specific).Select(indexToSelect, BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Index) from combobox {1}: {2}", indexToSelect,
                                                  InnerItem.UniqueID, ex.Message));
            }
        }

        public void SelectByDescription(string descriptionToSelect)
        {
            try
            {
                ((SAPbouiCOM.ComboBox) InnerItem.Specific).Select(descriptionToSelect, BoSearchKey.psk_ByDescription);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Description) from combobox {1}: {2}",
                                                  descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        public void SetValidValues(Dictionary<string, string> validValues)
        {
            // Appends to the existing valid values without clearing them first.
            SetValidValues(validValues, false);
        }

        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            if (clearPreviousValidValues)
            {
                // Runs before the XML batch add, so the new entries are not passed to the clear.
                ValidValuesExtensions.Clear(InnerComboBox.ValidValues);
            }

            // Dictionary keys become the stored values and dictionary values the descriptions.
            AddValidValuesFromXml(InnerForm, this, validValues);
        }

        public bool DisplayDescription
        {
            get { return InnerItem.DisplayDesc; }
            set { InnerItem.DisplayDesc = value; }
        }

        public DataBind DataBind
        {
            get { return InnerComboBox.DataBind; }
        }

        /// <summary>
        /// Writes into whatever data source the combo is bound to; an unbound combo raises
        /// SetDatasouceValueException before anything is touched, and every typed overload follows
        /// the same steps.
        /// </summary>
        public void SetDatasourceValue(string value)
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            // A non-empty TableName means a DB data source whose column is named by Alias;
            // otherwise Alias alone names a user data source.
            if (!string.IsNullOrEmpty(dataSourceName))
                InnerForm.DBDatasources[dataSourceName].SetValue(dataSourceColumnUid, value);
            else
                InnerForm.UserDatasources[dataSourceColumnUid].ValueAsString = value;
        }

        public void SetDatasourceValue(bool value)
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            if (!string.IsNullOrEmpty(dataSourceName))
                InnerForm.DBDatasources[dataSourceName].SetValue(dataSourceColumnUid, value);
            else
                InnerForm.UserDatasources[dataSourceColumnUid].ValueAsBoolean = value;
        }

        public void SetDatasourceValue(DateTime value)
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            if (!string.IsNullOrEmpty(dataSourceName))
                InnerForm.DBDatasources[dataSourceName].SetValue(dataSourceColumnUid, value);
            else
                InnerForm.UserDatasources[dataSourceColumnUid].ValueAsDateTime = value;
        }

        public void SetDatasourceValue(decimal value)
        {
            // Goes through double, so a decimal with more significant digits than a double holds
            // is rounded before it is stored.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        public void SetDatasourceValue(double value)
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            if (!string.IsNullOrEmpty(dataSourceName))
                InnerForm.DBDatasources[dataSourceName].SetValue(dataSourceColumnUid, value);
            else
                InnerForm.UserDatasources[dataSourceColumnUid].ValueAsDouble = value;
        }

        public void SetDatasourceValue(int value)
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new SetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            if (!string.IsNullOrEmpty(dataSourceName))
                InnerForm.DBDatasources[dataSourceName].SetValue(dataSourceColumnUid, value);
            else
                InnerForm.UserDatasources[dataSourceColumnUid].ValueAsInteger = value;
        }

        /// <summary>
        /// Mirrors SetDatasourceValue: an unbound combo raises GetDatasouceValueException, a
        /// non-empty TableName reads the DB data source column named by Alias, and an empty one
        /// reads the user data source named by Alias.
        /// </summary>
        public string GetDataSourceValueAsString()
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            string value;
            if (string.IsNullOrEmpty(dataSourceName))
                value = InnerForm.UserDatasources[dataSourceColumnUid].ValueAsString;
            else
                value = InnerForm.DBDatasources[dataSourceName].GetValueAsString(dataSourceColumnUid);

            return value;
        }

        public bool GetDataSourceValueAsBoolean()
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            var value = string.IsNullOrEmpty(dataSourceName)
                            ? InnerForm.UserDatasources[dataSourceColumnUid].ValueAsBoolean
                            : InnerForm.DBDatasources[dataSourceName].GetValueAsBoolean(dataSourceColumnUid);

            return value;
        }

        public int GetDataSourceValueAsInteger()
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            var value = string.IsNullOrEmpty(dataSourceName)
                            ? InnerForm.UserDatasources[dataSourceColumnUid].ValueAsInteger
                            : InnerForm.DBDatasources[dataSourceName].GetValueAsInteger(dataSourceColumnUid);

            return value;
        }

        public decimal GetDataSourceValueAsDecimal()
        {
            // Read as double and then converted; Convert.ToDecimal rounds a double to at most 15
            // significant digits, so a stored 0.1 comes back as 0.1m.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        public double GetDataSourceValueAsDouble()
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            double value = string.IsNullOrEmpty(dataSourceName)
                               ? InnerForm.UserDatasources[dataSourceColumnUid].ValueAsDouble
                               : InnerForm.DBDatasources[dataSourceName].GetValueAsDouble(dataSourceColumnUid);

            return value;
        }

        public DateTime GetDataSourceValueAsDateTime()
        {
            var dataBind = InnerComboBox.DataBind;
            if (!dataBind.DataBound)
                throw new GetDatasouceValueException(this);

            var dataSourceName = dataBind.TableName;
            var dataSourceColumnUid = dataBind.Alias;

            DateTime value;
            if (string.IsNullOrEmpty(dataSourceName))
                value = InnerForm.UserDatasources[dataSourceColumnUid].ValueAsDateTime;
            else
                value = InnerForm.DBDatasources[dataSourceName].GetValueAsDateTime(dataSourceColumnUid);

            return value;
        }

        /// <summary>
        /// Static helper used by SetValidValues; eventForm and item supply only the UniqueIDs that
        /// address the update.
        /// </summary>
        private static void AddValidValuesFromXml(B1Form eventForm, B1Item item, Dictionary<string, string> validValues)
        {
            try
            {
                var validValueBuilder = new System.Text.StringBuilder();
                foreach (var key in validValues.Keys)
                {
                    // Both value and description are escaped before going into XML attributes, but
                    // only the description is length-limited.
                    var validValue = TransformIllegalXmlChars(key);
                    var description = TransformIllegalXmlChars(validValues[key]);

                    // Descriptions are cut to their first 100 characters after escaping, so the
                    // limit counts entity text too. A single '<' already takes four characters as
                    // "&lt;".
                    if (description.Length > 100)
                    {
                        description = description.Substring(0, 100);
                        // Truncation can cut an entity in half, for example leaving "&am" at the
                        // end, which would break the XML, so the partial entity is dropped.
                        description = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(description);
                    }

                    // Entries are emitted in dictionary enumeration order, and keys cannot repeat
                    // because they come from a Dictionary.
                    validValueBuilder.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", validValue,
                                                   description);
                }

                // An update action addresses the form and item by UniqueID, with one add action
                // inside ValidValues holding every entry; an empty dictionary still sends an empty
                // add action.
                var xmlString =
                    "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                    "<Application>" +
                    "<forms>" +
                    "<action type=\"update\">" +
                    "<form uid=\"" + eventForm.UniqueID + "\">" +
                    "<items>" +
                    "   <action type=\"update\">" +
                    "       <item uid=\"" + item.UniqueID + "\">" +
                    "           <specific>" +
                    "               <ValidValues>" +
                    "                   <action type=\"add\">" +
                    validValueBuilder +
                    "                   </action>" +
                    "               </ValidValues>" +
                    "           </specific>" +
                    "       </item>" +
                    "   </action>" +
                    "</items>" +
                    "</form>" +
                    "</action>" +
                    "</forms>" +
                    "</Application>";

                var application = Connection.SboApplication;
                application.LoadBatchActions(ref xmlString);
                // Errors from the batch are read from GetLastBatchResults: the result XML is
                // parsed and searched for error elements, whose outer XML is joined into the
                // message.
                var result = application.GetLastBatchResults();
                var xmldoc = new XmlDocument();
                xmldoc.LoadXml(result);
                var nList = xmldoc.GetElementsByTagName("error");

                if (nList.Count != 0)
                {
                    string xml = string.Empty;
                    for (int i = 0; i < nList.Count; i++)
                    {
                        XmlNode node = nList[i];
                        xml = xml + node.OuterXml;
                    }
                    // Thrown as COMException so the catch below wraps it the same way as a COM
                    // failure raised by LoadBatchActions itself.
                    throw new COMException("Error working with xml: " + xml);
                }
            }
            catch (COMException ex)
            {
                // Only the keys are listed, each in brackets, for example "[A][B]" for keys A and
                // B. Other exception types, such as an XmlException from parsing the result, pass
                // through unwrapped.
                var validValueBuilder = new System.Text.StringBuilder();
                foreach (KeyValuePair<string, string> validValue in validValues)
                {
                    validValueBuilder.AppendFormat("[{0}]", validValue.Key);
                }

                throw new ApplicationException(
                    string.Format("Error adding valid values to item with itemUid: {0} - {1}", item.UniqueID,
                                  ex.Message),
                    new ApplicationException("Values that was tried to be inserted: " + validValueBuilder));
            }
        }

        /// <summary>
        /// If the last '&amp;' comes after the last ';', the text from that '&amp;' on is an
        /// incomplete entity and is cut off. Since every '&amp;' starts an entity after escaping,
        /// any trailing '&amp;' without ';' must be a cut one. For example, a 100-character
        /// description ending in "&amp;qu" is shortened to 97 characters. One ending in "&amp;lt;",
        /// or with no '&amp;', is returned unchanged.
        /// </summary>
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            var andPosition = description.LastIndexOf("&");
            if (andPosition != -1)
            {
                if (description.LastIndexOf(";") < andPosition)
                {
                    description = description.Substring(0, andPosition);
                }
            }
            return description;
        }

        /// <summary>
        /// Each entity is first written with the placeholder "$AND$", so the final '&amp;'
        /// replacement does not escape the ampersands of entities just inserted; the placeholder
        /// then becomes '&amp;'. For example, "a&lt;b&amp;c" becomes "a$AND$lt;b&amp;c", then
        /// "a$AND$lt;b$AND$amp;c", then "a&amp;lt;b&amp;amp;c".
        /// </summary>
        private static string TransformIllegalXmlChars(string data)
        {
            return data
                .Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace(@"""", "$AND$quot;")
                .Replace(@"&", "$AND$amp;")
                .Replace("$AND$", "&");
        }
    }
}
