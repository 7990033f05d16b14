/*
 * Writes configured user-defined field values onto an employee, in the order of Udfs. Only entries
 * marked Changed with a non-null Value are used. A value starting with PROPERTY: is read from a
 * property of the employee, and one starting with SQL: is the result of a query built around the
 * employee ID. Any other value is written as its literal string. Each result goes to the field
 * named U_ plus the alias, and a COM error on any field stops the whole run.
 */
using MasterDataManager.EmployeeMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.Businesslogic;
using static SBO.Businesslogic.UdfHelper;
using System;
using System.Linq;
using QueryParsingOptions = SBO.QueryParsingOptions;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    public class EmployeeOptionSetterUdf:SetterKeywordReplacer
    {
        private readonly EmployeeManagerSettingsUdf _udfs;

        public EmployeeOptionSetterUdf(EmployeeManagerSettingsUdf udfs)
        {
            _udfs = udfs;
        }

        public void SetUdfs(IEmployeesInfo emp)
        {
            // The employee ID is the key substituted into SQL queries below.
            var docentry = emp.EmployeeID;
            var fields = emp.UserFields.Fields;
            foreach (var udf in _udfs.Udfs.Where(udf => udf.Changed && udf.Value != null))
            {
                try
                {
                    var arType = typeof(IEmployeesInfo);
                    object value = udf.Value;
                    // The prefix test is case-insensitive, and Remove drops the same number of
                    // characters, so "property:X" looks up property X; IgnoreCase also lets X
                    // differ in case.
                    if (udf.Value.ToUpperInvariant().StartsWith("PROPERTY:"))
                    {
                        value = arType.InvokeMember(udf.Value.Remove(0, "PROPERTY:".Length),
                                    System.Reflection.BindingFlags.IgnoreCase |
                                    System.Reflection.BindingFlags.Instance |
                                    System.Reflection.BindingFlags.Public |
                                    System.Reflection.BindingFlags.GetProperty, null, emp, null,
                                    System.Globalization.CultureInfo.InvariantCulture);
                        switch (udf.UdfType)
                        {
                            case UdfType.Number:
                            case UdfType.ShortNumber:
                                // This unboxing cast works only if the property returns an int;
                                // another type throws InvalidCastException, which the COMException
                                // handler does not catch.
                                value = (int)value;
                                break;
                            case UdfType.Float:
                            case UdfType.Percent:
                            case UdfType.Price:
                            case UdfType.Quantity:
                            case UdfType.Rate:
                            case UdfType.Sum:
                                value = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            case UdfType.Date:
                                value = (DateTime)value;
                                break;
                            default:
                                // Other UDF types receive the property's text form.
                                value = value.ToString();
                                break;
                        }
                    }
                    else if (udf.Value.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                        var query = udf.Value.Remove(0, "SQL:".Length);
                        // The employee ID is passed as an invariant-culture string to the
                        // inherited ReplaceDocKeyWithData before the query runs.
                        query = ReplaceDocKeyWithData(docentry.ToString(System.Globalization.CultureInfo.InvariantCulture), query);
                        // The getter matches the field's type, so the query result arrives already
                        // typed.
                        switch (udf.UdfType)
                        {
                            case UdfType.Number:
                            case UdfType.ShortNumber:
                                value = dataLayer.GetValueAsInteger(query, QueryParsingOptions.Active);
                                break;
                            case UdfType.Float:
                            case UdfType.Percent:
                            case UdfType.Price:
                            case UdfType.Quantity:
                            case UdfType.Rate:
                            case UdfType.Sum:
                                value = dataLayer.GetValueAsDouble(query, QueryParsingOptions.Active);
                                break;
                            case UdfType.Date:
                                value = dataLayer.GetValueAsDateTime(query, QueryParsingOptions.Active);
                                break;
                            default:
                                value = dataLayer.GetValueAsString(query, QueryParsingOptions.Active);
                                break;
                        }
                    }
                    // For plain values, value still holds the original string here.
                    fields.Item("U_" + udf.Alias).Value = value;
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    // Rethrown with the alias and table so the message names the field. The
                    // exception leaves the loop, so later UDFs stay unset while earlier
                    // assignments remain on the object.
                    throw new System.Runtime.InteropServices.COMException(string.Format(
                        "UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, e.Message));
                }
            }
        }
    }
}
