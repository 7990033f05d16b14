/*
 * Wraps a form item whose specific object is a button combo and adds selection helpers, access to
 * its list of valid values, and typed reads and writes of the datasource the item is bound to.
 * Every member works through the typed combo object, which is taken from the item once and cached.
 * Selection calls rethrow failures as a plain Exception that names the key, the item UID and the
 * original message. Datasource reads and writes first check that the item is bound, then use a
 * database datasource when the binding names a table and a user datasource keyed by the alias
 * otherwise. Valid values are added in bulk: a batch XML update is built, loaded into the
 * application, and its result is checked for error elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using SBO.DataAccess;

namespace SBO.UI.FormItems
{
    public class B1ButtonCombobox : B1Item
    {
        /// <summary>
        /// Holds the typed combo object after its first successful cast, and is null until
        /// InnerButtonCombo is read.
        /// </summary>
        private SAPbouiCOM.ButtonCombo _cachedInnerSpecific;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ButtonCombobox(SAPbouiCOM.Item innerItem, B1Form innerForm) : base(innerItem, innerForm)
        {
        }

        public SAPbouiCOM.ButtonCombo InnerButtonCombo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A failed cast leaves the cache null, so each later call tries the cast again and
                // throws again.
                return _cachedInnerSpecific ?? (_cachedInnerSpecific = (SAPbouiCOM.ButtonCombo)InnerItem.Specific);
            }
        }

        public bool DisplayDescription
        {
            // Uses the item-level DisplayDesc flag, not a property of the combo object.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerItem.DisplayDesc; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerItem.DisplayDesc = value; }
        }

        /// <summary>
        /// Selects the specified value in the combobox
        /// </summary>
        /// <param name="valueToSelect">value to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectByValue(string valueToSelect)
        {
            // Each select helper wraps a single combo call in its own try, so the message gives
            // the item UID and the search mode (Value, Index or Description).
            try
            {
                InnerButtonCombo.Select(valueToSelect, SAPbouiCOM.BoSearchKey.psk_ByValue);
            }
            catch (Exception ex)
            {
                // Only the message text of the original exception is kept. Its type and stack
                // trace are not attached as an inner exception.
                throw new Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}", valueToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Selects the specified value in the combobox
        /// </summary>
        /// <param name="valueToSelect">value to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectByValue(int valueToSelect)
        {
            // The integer is turned into a string with ToString() and then matched as a value, so
            // 5 selects the entry whose value is the string "5".
            SelectByValue(valueToSelect.ToString());
        }

        /// <summary>
        /// Selects the specified index in the combobox
        /// </summary>
        /// <param name="indexToSelect">index to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectByIndex(int indexToSelect)
        {
            try
            {
                InnerButtonCombo.Select(indexToSelect, SAPbouiCOM.BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}", indexToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Selects the specified description in the combobox
        /// </summary>
        /// <param name="descriptionToSelect">description to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectByDescription(string descriptionToSelect)
        {
            try
            {
                InnerButtonCombo.Select(descriptionToSelect, SAPbouiCOM.BoSearchKey.psk_ByDescription);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}", descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Exclusively selects the specified value in the combobox
        /// </summary>
        /// <param name="valueToSelect">value to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectExclusiveByValue(string valueToSelect)
        {
            try
            {
                // Unlike the index and description variants, no search key is passed here.
                InnerButtonCombo.SelectExclusive(valueToSelect);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Value) from buttoncombo {1}: {2}", valueToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Exclusively selects the specified value in the combobox
        /// </summary>
        /// <param name="valueToSelect">value to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectExclusiveByValue(int valueToSelect)
        {
            SelectExclusiveByValue(valueToSelect.ToString());
        }

        /// <summary>
        /// Exclusively selects the specified index in the combobox
        /// </summary>
        /// <param name="indexToSelect">index to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectExclusiveByIndex(int indexToSelect)
        {
            try
            {
                // The index is passed together with psk_Index, so it is read as a position and not
                // as a value.
                InnerButtonCombo.SelectExclusive(indexToSelect, SAPbouiCOM.BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Index) from buttoncombo {1}: {2}", indexToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Exclusively selects the specified description in the combobox
        /// </summary>
        /// <param name="descriptionToSelect">description to select</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectExclusiveByDescription(string descriptionToSelect)
        {
            try
            {
                InnerButtonCombo.SelectExclusive(descriptionToSelect, SAPbouiCOM.BoSearchKey.psk_ByDescription);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Error selecting {0} (Description) from buttoncombo {1}: {2}", descriptionToSelect, InnerItem.UniqueID, ex.Message));
            }
        }

        /// <summary>
        /// Gets the valid values.
        /// </summary>
        /// <value>The valid values.</value>
        public B1ValidValues ValidValues
        {
            // Each read creates a new B1ValidValues wrapper around the combo's current collection.
            // Nothing is cached here.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1ValidValues(InnerButtonCombo.ValidValues); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            // Removes the entries one at a time by always deleting index 0, because each removal
            // moves the remaining entries down by one.
            SAPbouiCOM.ValidValues validValues = InnerButtonCombo.ValidValues;
            // The count is read once before the loop because the collection shrinks with each
            // removal. With 4 entries the loop runs for i = 0..3 and removes index 0 four times,
            // leaving none. An empty list gives a count of 0 and nothing is removed.
            int validValueCount = validValues.Count;
            for (var i = 0; i < validValueCount; i++)
            {
                validValues.Remove(0, SAPbouiCOM.BoSearchKey.psk_Index);
            }
        }

        /// <summary>
        /// Gets the selected valid value's value.
        /// </summary>
        /// <value>The selected val.</value>
        public string SelectedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Any exception while reading the selection is swallowed and an empty string is
                // returned, so callers see an empty value and a failed read the same way.
                try
                {
                    return InnerButtonCombo.Selected.Value;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the selected valid value's description.
        /// </summary>
        /// <value>The selected val.</value>
        public string SelectedDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Follows the same swallow-and-return-empty rule as SelectedValue, applied to the
                // description.
                try
                {
                    return InnerButtonCombo.Selected.Description;
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the selected valid value.
        /// </summary>
        /// <value>The selected val.</value>
        public B1ValidValue Selected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Unlike SelectedValue, no exception is caught here. A null selection gives null,
                // not an empty wrapper.
                SAPbouiCOM.ValidValue t = InnerButtonCombo.Selected;
                return t != null ? new B1ValidValue(t) : null;
            }
        }

        public SAPbouiCOM.DataBind DataBind
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButtonCombo.DataBind; }
        }

        public string Caption
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButtonCombo.Caption; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButtonCombo.Caption = value; }
        }

        public SAPbouiCOM.BoExpandType ExpandType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return InnerButtonCombo.ExpandType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { InnerButtonCombo.ExpandType = value; }
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(string value)
        {
            // Every typed setter uses the same routing: check the binding, then pick the
            // datasource by whether the binding names a table.
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            // An unbound item has no datasource to write to, so the call stops with
            // SetDatasouceValueException before any datasource is touched.
            if (!databind.DataBound)
                throw new SetDatasouceValueException(this);
            // The table name and alias are read from the binding once and used for the routing
            // below.
            string tableName = databind.TableName;
            string alias = databind.Alias;
            // A non-empty table name means a database datasource, written by column alias;
            // otherwise the alias names a user datasource. With table "T" and alias "C" the value
            // goes to column "C" of DBDatasources["T"]; with an empty table and alias "U" it goes
            // to UserDatasources["U"].
            if (!String.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsString = value;
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(bool value)
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!String.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsBoolean = value;
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(DateTime value)
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!String.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDateTime = value;
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(decimal value)
        {
            // A decimal is converted to double with the invariant culture and handed to the double
            // overload, so digits beyond double precision are rounded.
            SetDatasourceValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(double value)
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!String.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsDouble = value;
        }

        /// <summary>
        /// Sets the value in items datasource.
        /// <param name="value">Value to set</param>
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDatasourceValue(int value)
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new SetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            if (!String.IsNullOrEmpty(tableName))
                InnerForm.DBDatasources[tableName].SetValue(alias, value);
            else
                InnerForm.UserDatasources[alias].ValueAsInteger = value;
        }

        /// <summary>
        /// Gets the value in items datasource as string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetDataSourceValueAsString()
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new GetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            // Reads use the same routing as the setters but test the table name the other way
            // round: an empty name means the user datasource.
            return String.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsString : InnerForm.DBDatasources[tableName].GetValueAsString(alias);
        }

        /// <summary>
        /// Gets the value in items datasource as boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetDataSourceValueAsBoolean()
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new GetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            return String.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsBoolean : InnerForm.DBDatasources[tableName].GetValueAsBoolean(alias);
        }

        /// <summary>
        /// Gets the value in items datasource as int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetDataSourceValueAsInteger()
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new GetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            return String.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsInteger : InnerForm.DBDatasources[tableName].GetValueAsInteger(alias);
        }

        /// <summary>
        /// Gets the value in items datasource as decimal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal GetDataSourceValueAsDecimal()
        {
            // The value is read through the double getter and then converted, so the result has no
            // more than double precision.
            return Convert.ToDecimal(GetDataSourceValueAsDouble(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the value in items datasource as double.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetDataSourceValueAsDouble()
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new GetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            // The cast gives both branches of the conditional the same double type.
            return String.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDouble : (double) InnerForm.DBDatasources[tableName].GetValueAsDouble(alias);
        }

        /// <summary>
        /// Gets the value in items datasource as datetime.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetDataSourceValueAsDateTime()
        {
            SAPbouiCOM.DataBind databind = InnerButtonCombo.DataBind;
            if (!databind.DataBound)
                throw new GetDatasouceValueException(this);
            string tableName = databind.TableName;
            string alias = databind.Alias;
            return String.IsNullOrEmpty(tableName) ? InnerForm.UserDatasources[alias].ValueAsDateTime : InnerForm.DBDatasources[tableName].GetValueAsDateTime(alias);
        }
/// <summary>
        /// Sets the valid values for the ButtonCombo by parsing the xml rep. of the items. The method will clear the previous valid values
        /// </summary>
        /// <param name="validValues">The new valid values to add/update</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValidValues(Dictionary<string, string> validValues)
        {
            // Passes false, so nothing is cleared before the new entries are added.
            SetValidValues(validValues, false);
        }
        /// <summary>
        /// Sets the valid values for the ButtonCombo by parsing the xml rep. of the items. The method will clear the previous valid values
        /// </summary>
        /// <param name="validValues">The new valid values to add/update</param>
        /// <param name="clearPreviousValidValues">If true, the method will clear the previous valid values during this process</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValidValues(Dictionary<string, string> validValues, bool clearPreviousValidValues)
        {
            // Clears with a single call on the combo's own ValidValues collection, not with this
            // class's index-by-index Clear method.
            if (clearPreviousValidValues)
                InnerButtonCombo.ValidValues.Clear();
            // The batch call identifies the form and the item only by their UIDs.
            AddValidValuesFromXml(InnerForm, this, validValues);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddValidValuesFromXml(B1Form eventForm, B1Item item, Dictionary<string, string> validValues)
        {
            try
            {
                // Collects one ValidValue element for each dictionary entry. An empty dictionary
                // produces an add action that contains no elements.
                var xmllInnerData = new System.Text.StringBuilder();
                foreach (string key in validValues.Keys)
                {
                    // Keys and descriptions are escaped before they go into XML attributes, so
                    // quotes, angle brackets and ampersands in the data do not break the markup.
                    string newKey = TransformIllegalXmlChars(key);
                    string newDescription = TransformIllegalXmlChars(validValues[key]);
                    //cut string because of max description length in saptable = 100
                    if (newDescription.Length > 100)
                    {
                        // The cut counts characters of the already escaped text, so an escaped
                        // character uses several of the 100 and the cut can split an entity such
                        // as &amp;. The next line repairs that case.
                        newDescription = newDescription.Substring(0, 100);
                        // Example: 98 plain characters followed by "&amp;" are cut to the 98
                        // characters plus "&a". The repair removes the trailing "&a", leaving 98
                        // characters.
                        newDescription = FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(newDescription);
                    }
                    // Only descriptions are shortened, not keys. The escaped key becomes the value
                    // attribute and the escaped description the description attribute.
                    xmllInnerData.AppendFormat("<ValidValue value=\"{0}\" description=\"{1}\"/>", newKey, newDescription);
                }
                // Places the entries in an update action for this form and this item, inside a
                // ValidValues action of type add.
                string xmlBoilerPlateData = "<?xml version=\"1.0\" encoding=\"utf-16\"?>"
                                            + "<Application>"
                                            + "<forms>"
                                            + "<action type=\"update\">"
                                            + "<form uid=\"" + eventForm.UniqueID + "\">"
                                            + "<items>"
                                            + "   <action type=\"update\">"
                                            + "       <item uid=\"" + item.UniqueID + "\">"
                                            + "           <specific>"
                                            + "               <ValidValues>"
                                            + "                   <action type=\"add\">"
                                            + xmllInnerData
                                            + "                   </action>"
                                            + "               </ValidValues>"
                                            + "           </specific>"
                                            + "       </item>"
                                            + "   </action>"
                                            + "</items>"
                                            + "</form>"
                                            + "</action>"
                                            + "</forms>"
                                            + "</Application>";

                SAPbouiCOM.Application application = Connection.SboApplication;
                // LoadBatchActions takes the XML by reference, so it is given the local string
                // variable.
                application.LoadBatchActions(ref xmlBoilerPlateData);
                // The batch result comes back as an XML string, which is parsed below to look for
                // errors.
                string result = application.GetLastBatchResults();

                //verify that no errors has occured
                var xmlDoc = new System.Xml.XmlDocument();
                // With no resolver set, the parser does not fetch external DTDs or entities
                // referenced in the result string.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(result);
                // An error element anywhere in the result means the batch failed. An empty list
                // means it succeeded.
                System.Xml.XmlNodeList errorNodes = xmlDoc.GetElementsByTagName("error");
                if (errorNodes.Count != 0)
                {
                    string error = string.Empty;
                    for (int i = 0; i < errorNodes.Count; i++)
                    {
                        System.Xml.XmlNode errorNode = errorNodes[i];
                        // The full markup of each error element is appended, so two errors put
                        // both elements one after the other in the message.
                        error += errorNode.OuterXml;
                    }
                    // This plain Exception is not a COMException, so the catch below does not wrap
                    // it and it reaches the caller unchanged.
                    throw new Exception("Error working with xml: " + error);
                }
            }
            catch (System.Runtime.InteropServices.COMException exception)
            {
                // Only COM failures from the batch calls are caught here, and the keys that were
                // being added are listed in the inner exception's message.
                var vvValues = new System.Text.StringBuilder();
                foreach (var vValKvp in validValues)
                {
                    // Each key is put in brackets, so keys "A" and "B" give "[A][B]". The
                    // unescaped keys are used, and descriptions are left out.
                    vvValues.AppendFormat("[{0}]", vValKvp.Key);
                }
                // The outer message gives the item UID and the COM message. The original
                // COMException is not attached; only the key list is, as the inner exception.
                throw new ApplicationException(string.Format("Error adding valid values to item with itemUid: {0} - {1}", item.UniqueID, exception.Message), new ApplicationException("Values that was tried to be inserted: " + vvValues));
            }
        }
        /// <summary>
        /// Its only caller passes text that has already been escaped and cut to 100 characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FixDefectiveSpecialCharSequenceAtTheEndAfterSubstring(string description)
        {
            //&#45...    &#45;   etc.
            int indexOfSpecialChar = description.LastIndexOf("&");
            // If the last "&" has no ";" after it, an entity was cut by the truncation, and
            // everything from that "&" on is dropped. For example "a&amp;b&am" becomes "a&amp;b".
            if (indexOfSpecialChar != -1 && description.LastIndexOf(";") < indexOfSpecialChar)
                description = description.Substring(0, indexOfSpecialChar);
            return description;
        }

        /// <summary>
        /// Escapes the five XML special characters using a placeholder for the ampersand. Each
        /// entity is first written with "$AND$" in place of "&amp;", then real ampersands are
        /// escaped, and last the placeholder becomes "&amp;", so the entities just produced are not
        /// escaped a second time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string TransformIllegalXmlChars(string data)
        {
            // Trace: "a<b&c" becomes "a$AND$lt;b&c", then "a$AND$lt;b$AND$amp;c", and finally
            // "a&lt;b&amp;c".
            return data.Replace("<", "$AND$lt;")
                .Replace(">", "$AND$gt;")
                .Replace("'", "$AND$apos;")
                .Replace("\"", "$AND$quot;")
                .Replace("&", "$AND$amp;")
                .Replace("$AND$", "&"); 
        }
    }
}
