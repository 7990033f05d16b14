/*
 * Checks the fields listed in a MustHaveSpecificValue configuration and blocks the triggering
 * event when any of them has an empty or disallowed value. ActivateFunction finds the
 * configuration by code and passes it to CheckValues. CheckValues reads each configured item from
 * the form: every visible row of a matrix column, a checkbox's on or off value, or another item's
 * value. IsValueValid judges each value by its type against a list, a range or an empty value.
 * SetInvalidItems builds the error text, and any failure or exception ends in a status bar error
 * with BubbleEvent set to false.
 */
namespace UniversalFunctions.Functions.MustHaveValue
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.FormItems;
    using UniversalFunctions.Control;
    using UniversalFunctions.Model;
    using B1Matrix = SBO.UI.FormItems.B1Matrix;

    /// <summary>
    /// Implements the functionality of the UniversalFunction "MustHaveValue"
    /// </summary>
    public class Function : IFunction
    {
        /// <summary>
        /// Activate Function if the requested moment / event occurs.
        /// </summary>
        /// <param name="activationsArguments">
        /// Object-package that gives all infos regarding the activation, e.g. ItemEvent
        /// </param>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            // An unknown code only shows a message box and leaves the event running.
            var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.MustHaveSpecificValue != null)
            {
                // CheckValues works on the object returned by Clone, not on the one held by the
                // configuration.
                var config = configuration.MustHaveSpecificValue.Clone();
                if (activationsArguments.CommonEvent != null && activationsArguments.CurrentForm != null)
                {
                    CheckValues(activationsArguments.CurrentForm, activationsArguments, config);
                }
                else
                {
                    // An activation without an event or a form throws, since CheckValues needs
                    // both.
                    throw new Exception(LRF.Translation.InOrderToActivateAMustHave);
                }
            }
            else
            {
                Notification.MessageBox(LRF.Translation.TheWantedUniversalFunctionCode + " '" + activationsArguments.Code + "' " + LRF.Translation.WasNotFound);
            }
        }

        /// <summary>
        /// The check values.
        /// </summary>
        /// <param name="eventForm">
        /// The event form.
        /// </param>
        /// <param name="activationArguments">
        /// The activationsArguments.
        /// </param>
        /// <param name="config">
        /// The config.
        /// </param>
        /// <exception cref="Exception">
        /// If checking items throws an Exception
        /// </exception>
        private static void CheckValues(B1Form eventForm, IFunctionActivationArguments activationArguments, ConfigurationMustHaveSpecificValue config)
        {
            // invalidItems collects one entry per failed line. currentItemUid and currentName are
            // declared outside the try block so the catch can name the line being processed.
            var invalidItems = string.Empty;
            var currentItemUid = string.Empty; // ItemUID in Order of item not needing a value
            var currentName = string.Empty; // Name in Order of item not needing a value

            try
            {
                // Set to false once the first invalid edit item has received focus, so later
                // invalid items don't take it away.
                bool focusChecked = true;
                foreach (var line in config.Lines)
                {
                    line.ValidValues.Replace("_", " ");
                    currentItemUid = line.ItemUid;

                    // Lines without an item uid are skipped entirely.
                    if (currentItemUid != string.Empty)
                    {
                        var currentColumnUid = line.ColumnUid;
                        currentName = line.Description;
                        bool ignoreLastRow = line.IgnoreLastRow;
                        var emptyValue = line.EmptyValue;
                        var validValues = line.ValidValues;
                        DynamicItemDataFormatType valueType = line.ValueType;

                        // A column uid marks the item as a matrix, whose cells in that column are
                        // checked row by row.
                        if (currentColumnUid != string.Empty)
                        {
                            // On sales and purchase document forms, a row is checked only while
                            // its column '257' is empty. The matrix with uid '39' reads no such
                            // column, so all of its rows are checked.
                            if (FormType.IsSalesOrPurchaseDocument(activationArguments.CommonEvent.FormTypeEx))
                            {
                                B1Matrix currentMatrix = eventForm.Matrixes[currentItemUid];
                                B1Column currentColumn = currentMatrix.Columns[currentColumnUid];

                                B1Column columnWithItemCode = null;
                                if (currentItemUid != "39")
                                {
                                    columnWithItemCode = currentMatrix.Columns["257"];
                                }

                                // Matrix rows count from 1. Example: with VisualRowCount 5,
                                // IgnoreLastRow checks rows 1 to 4; without it, rows 1 to 5 are
                                // checked.
                                int currentRow = 1;
                                bool hasWrongValue = false;

                                int visibleRowCount = currentMatrix.VisualRowCount;
                                if (ignoreLastRow)
                                {
                                    visibleRowCount--;
                                }

                                // The loop stops at the first invalid row, so a column adds at
                                // most one entry to invalidItems however many of its rows fail.
                                while (!hasWrongValue && currentRow <= visibleRowCount)
                                {
                                    if (columnWithItemCode == null || columnWithItemCode.GetValueAsString(currentRow) == string.Empty)
                                    {
                                        if (!IsValueValid(currentColumn.GetValueAsString(currentRow), emptyValue, validValues, valueType))
                                        {
                                            invalidItems = SetInvalidItems(invalidItems, currentName, validValues);
                                            hasWrongValue = true;
                                        }
                                        else
                                        {
                                            currentRow++;
                                        }
                                    }
                                    else
                                    {
                                        // A row with a value in column '257' is passed over
                                        // without a check.
                                        currentRow++;
                                    }
                                }
                            }
                            else
                            {
                                B1Matrix currentMatrix = eventForm.Matrixes[currentItemUid];
                                B1Column currentColumn = currentMatrix.Columns[currentColumnUid];

                                int currentRow = 1;
                                bool hasWrongValue = false;

                                int visibleRowCount = currentMatrix.VisualRowCount;
                                if (ignoreLastRow)
                                {
                                    visibleRowCount--;
                                }

                                // Same walk as above without the column '257' condition: each row
                                // up to visibleRowCount is checked until the first invalid one.
                                while (!hasWrongValue && currentRow <= visibleRowCount)
                                {
                                    if (!IsValueValid(currentColumn.GetValueAsString(currentRow), emptyValue, validValues, valueType))
                                    {
                                        invalidItems = SetInvalidItems(invalidItems, currentName, validValues);
                                        hasWrongValue = true;
                                    }
                                    else
                                    {
                                        currentRow++;
                                    }
                                }
                            }
                        }
                        else if (eventForm.Items[currentItemUid].Type == BoFormItemTypes.it_CHECK_BOX)
                        {
                            // A checkbox is judged by the value of its current state: ValOn when
                            // checked, ValOff otherwise.
                            B1CheckBox currentCheckbox = eventForm.CheckBoxes[currentItemUid];
                            if (currentCheckbox.Checked)
                            {
                                if (!IsValueValid(currentCheckbox.ValOn, emptyValue, validValues, valueType))
                                {
                                    invalidItems = SetInvalidItems(invalidItems, currentName, validValues);
                                    if (focusChecked && eventForm.Items[currentItemUid].Type == BoFormItemTypes.it_EDIT)
                                    {
                                        eventForm.Items[currentItemUid].Focus();
                                        focusChecked = false;
                                    }
                                }
                            }
                            else
                            {
                                if (!IsValueValid(currentCheckbox.ValOff, emptyValue, validValues, valueType))
                                {
                                    invalidItems = SetInvalidItems(invalidItems, currentName, validValues);
                                    if (focusChecked && eventForm.Items[currentItemUid].Type == BoFormItemTypes.it_EDIT)
                                    {
                                        eventForm.Items[currentItemUid].Focus();
                                        focusChecked = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other item type is checked by its ItemValue. When it fails and
                            // is an edit field, it gets focus if no earlier item has.
                            if (!IsValueValid(eventForm.Items[currentItemUid].ItemValue, emptyValue, validValues, valueType))
                            {
                                invalidItems = SetInvalidItems(invalidItems, currentName, validValues);
                                if (focusChecked && eventForm.Items[currentItemUid].Type == BoFormItemTypes.it_EDIT)
                                {
                                    eventForm.Items[currentItemUid].Focus();
                                    focusChecked = false;
                                }
                            }
                        }
                    }
                }

                // Every entry ends with ' |', so cutting the last character removes the final
                // separator. Example: failed lines A and B without valid values give ' A
                // AnyValue-text | B AnyValue-text |', and the trailing '|' is cut here.
                if (invalidItems != string.Empty)
                {
                    invalidItems = invalidItems.Substring(0, invalidItems.Length - 1);
                }

                if (invalidItems != string.Empty)
                {
                    SBO.UI.Notification.StatusbarError(LRF.Translation.TheFollowingFieldsMustHaveValues + ": " + invalidItems);
                    // Setting BubbleEvent to false stops the triggering event from continuing.
                    activationArguments.CommonEvent.BubbleEvent = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as an unparsable value or a missing item, is reported with
                // the name and item uid of the line being processed.
                SBO.UI.Notification.StatusbarError(LRF.Translation.ErrorDuringCheckOf + " " + currentName + " (" + currentItemUid + ") " + ex.Message);
                activationArguments.CommonEvent.BubbleEvent = false;
            }
        }

        /// <summary>
        /// The is value valid.
        /// </summary>
        /// <param name="value">
        /// The value
        /// </param>
        /// <param name="emptyValue">
        /// The empty value
        /// </param>
        /// <param name="validValues">
        /// The valid values with ";" as separator
        /// </param>
        /// <param name="valueType">
        /// The value type.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool IsValueValid(string value, string emptyValue, string validValues, DynamicItemDataFormatType valueType)
        {
            // The configured type decides the parsing. For every type, a non-empty validValues
            // decides alone and emptyValue is then ignored. When validValues is empty, any value
            // other than emptyValue is valid.
            switch (valueType)
            {
                case DynamicItemDataFormatType.String:
                    {
                        string stringValue = value;
                        string stringEmptyValue = emptyValue;
                        // Duplicates in the ';' list are dropped, and the comparison is exact and
                        // case-sensitive. Example: 'A;B;A' gives A and B, so 'A' is valid and 'a'
                        // is not.
                        var validValuesListString = new List<string>();
                        foreach (var validValuesSplitString in from validValuesList in validValues.Split(';')
                                                               where !validValuesListString.Contains(validValuesList)
                                                               select validValuesList)
                        {
                            validValuesListString.Add(validValuesSplitString);
                        }

                        if (validValues != string.Empty)
                        {
                            return validValuesListString.Contains(stringValue);
                        }

                        // With an empty emptyValue, an empty field is invalid and any other text
                        // is valid.
                        return stringEmptyValue != stringValue;
                    }

                case DynamicItemDataFormatType.Numeric:
                    {
                        // The field has to hold integer text; an empty field or '1.5' makes
                        // Convert.ToInt32 throw, which CheckValues reports. An empty emptyValue
                        // stands for 0.
                        int currentValueInt = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        int emptyValueInt = 0;
                        if (emptyValue != string.Empty)
                        {
                            emptyValueInt = Convert.ToInt32(emptyValue, CultureInfo.InvariantCulture);
                        }

                        var validValuesListInteger = new List<int>();
                        if (validValues != string.Empty)
                        {
                            // A '-' that is not the first character means a range 'start-end' with
                            // both ends included. Example: '10-20' accepts 10, 15 and 20 and
                            // rejects 21, while '20-10' throws. A leading '-' is read as a ';'
                            // list starting with a negative number.
                            if (validValues.Contains("-") && !validValues.StartsWith("-"))
                            {
                                var start = Convert.ToInt32(validValues.Substring(0, validValues.IndexOf("-")));
                                var end = Convert.ToInt32(validValues.Substring(validValues.IndexOf("-") + 1));

                                if (start > end)
                                {
                                    throw new Exception(LRF.Translation.SpecifiedRange + ": " + validValues + " " + LRF.Translation.CanNotBeResolved);
                                }

                                return start <= currentValueInt && end >= currentValueInt;
                            }
                            
                            // Otherwise every ';' part has to be an integer; '1;2;2' gives the
                            // list 1, 2.
                            foreach (var intToAdd in from validValuesList in validValues.Split(';')
                                                     let validValuesSplitInteger = Convert.ToInt32(validValuesList, CultureInfo.InvariantCulture)
                                                     where !validValuesListInteger.Contains(validValuesSplitInteger)
                                                     select validValuesSplitInteger)
                            {
                                validValuesListInteger.Add(intToAdd);
                            }

                            return validValuesListInteger.Contains(currentValueInt);
                        }

                        // Without valid values, only a value equal to emptyValue, or to 0 when
                        // none is set, is invalid.
                        return emptyValueInt != currentValueInt;
                    }

                case DynamicItemDataFormatType.Date:
                    {
                        // The field value is parsed as 'yyyyMMdd', while emptyValue and
                        // validValues use 'yyyy-MM-dd'. An empty field or any other format throws.
                        // An empty emptyValue stands for DateTime.MinValue.
                        var dateTimeCurrentValue = DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture);
                        DateTime dateTimeEmptyValue = DateTime.MinValue;
                        if (emptyValue != string.Empty)
                        {
                            dateTimeEmptyValue = DateTime.ParseExact(emptyValue, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        }

                        var validValuesListDateTime = new List<DateTime>();
                        if (validValues != string.Empty)
                        {
                            foreach (var dateToAdd in from validValuesList in validValues.Split(';')
                                                      let validValuesSplitDateTime = DateTime.ParseExact(validValuesList, "yyyy-MM-dd", CultureInfo.InvariantCulture)
                                                      where !validValuesListDateTime.Contains(validValuesSplitDateTime)
                                                      select validValuesSplitDateTime)
                            {
                                validValuesListDateTime.Add(dateToAdd);
                            }
                        }

                        // Dates have only the list form; a '-' in validValues belongs to the date
                        // format and is not read as a range.
                        if (validValues != string.Empty)
                        {
                            return validValuesListDateTime.Contains(dateTimeCurrentValue);
                        }

                        return dateTimeEmptyValue != dateTimeCurrentValue;
                    }

               case DynamicItemDataFormatType.Currency:
                    {
                        // The field text is cleaned by
                        // RemoveSymbolsCodesAndFixDecimalAndSeperators and then parsed with the
                        // invariant culture. Configured numbers are also parsed with the invariant
                        // culture, so they use '.' as the decimal point.
                        double currentValueDouble = Convert.ToDouble(DynamicItemData.RemoveSymbolsCodesAndFixDecimalAndSeperators(value), CultureInfo.InvariantCulture);
                        double emptyValueDouble = 0;
                        if (emptyValue != string.Empty)
                        {
                            emptyValueDouble = Convert.ToDouble(emptyValue, CultureInfo.InvariantCulture);
                        }

                        var validValuesListDouble = new List<double>();
                        if (validValues != string.Empty)
                        {
                            // Uses the same range and list rules as Numeric, but on doubles with
                            // exact equality for list entries. Example: '0.5-100' accepts both 0.5
                            // and 100.
                            if (validValues.Contains("-") && !validValues.StartsWith("-"))
                            {
                                var start = Convert.ToDouble(validValues.Substring(0, validValues.IndexOf("-")), CultureInfo.InvariantCulture);
                                var end = Convert.ToDouble(validValues.Substring(validValues.IndexOf("-") + 1), CultureInfo.InvariantCulture);

                                if (start > end)
                                {
                                    throw new Exception(LRF.Translation.SpecifiedRange + ": " + validValues + " " + LRF.Translation.CanNotBeResolved);
                                }

                                return start <= currentValueDouble && end >= currentValueDouble;
                            }
                            
                            foreach (var doubleToAdd in from validValuesList in validValues.Split(';')
                                                        let validValuesSplitDouble = Convert.ToDouble(validValuesList, CultureInfo.InvariantCulture)
                                                        where !validValuesListDouble.Contains(validValuesSplitDouble)
                                                        select validValuesSplitDouble)
                            {
                                validValuesListDouble.Add(doubleToAdd);
                            }

                            return validValuesListDouble.Contains(currentValueDouble);
                        }

                        return emptyValueDouble != currentValueDouble;
                    }

                // Any other format type throws, and CheckValues turns that into a status bar
                // error.
                default:
                    {
                        throw new Exception(LRF.Translation.ErrorValidatingValidValues);
                    }
            }
        }

        /// <summary>
        /// Sets the invalid items to the out-variable and returns it.
        /// </summary>
        /// <param name="invalidItems">The invalid items.</param>
        /// <param name="name">The name.</param>
        /// <param name="validValues">The valid values.</param>
        /// <returns>invalid items</returns>
        private static string SetInvalidItems(string invalidItems, string name, string validValues)
        {
            // A ';' list is shown with ', ' in the message; a range such as '10-20' appears
            // unchanged.
            validValues = validValues.Replace(";", ", ");

            if (validValues != string.Empty)
            {
                // Each entry starts with a space and ends with ' |'; CheckValues relies on that
                // last character when it trims the final separator.
                invalidItems = invalidItems + " " + name + " (" + LRF.Translation.Valid + ": " + validValues + ") |";
            }
            else
            {
                invalidItems = invalidItems + " " + name + " " + LRF.Translation.AnyValue + " |";
            }

            return invalidItems;
        }
    }
}
