/*
 * Writes changed user-defined fields from the settings into an item's UserFields, working out each
 * value in one of three ways. A value starting with PROPERTY: in any case reads the named public
 * property of the item by reflection. A value starting with SQL: runs a query built from the rest
 * of the text and the item code. Anything else is stored as the literal string. Reflected and
 * queried values are converted to the CLR type matching the field's UdfType before field "U_" plus
 * alias is assigned.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using SAPbobsCOM;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.ItemMasterDataManager.Control
{
    public class ItemOptionSetterUdf : SetterKeywordReplacer
    {
        private readonly ManagerSettingsUdf _udfs;

        public ItemOptionSetterUdf(ManagerSettingsUdf udfs)
        {
            _udfs = udfs;
        }

        public void SetUdfs(Items itm)
        {
            // The item code is read once and used as the key for every SQL value in the loop.
            var docKey = itm.ItemCode;
            var fields = itm.UserFields.Fields;

            // Entries not flagged Changed, or with a null Value, are skipped, which keeps the
            // ToUpperInvariant calls below away from null.
            var udfsToUpdate = _udfs.Udfs.Where(udf => udf.Changed && udf.Value != null);
            foreach (var udf in udfsToUpdate)
            {
                try
                {
                    var t = typeof(Items);
                    object objValue = udf.Value;

                    if (udf.Value.ToUpperInvariant().StartsWith("PROPERTY:"))
                    {
                        // Removing the prefix by length works for any casing: for
                        // "property:ItemName" nine characters are dropped, and InvokeMember finds
                        // ItemName while ignoring case.
                        objValue = t.InvokeMember(udf.Value.Remove(0, "PROPERTY:".Length), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, itm, null, CultureInfo.InvariantCulture);
                        switch (udf.UdfType)
                        {
                            case UdfType.Autonumber:
                            case UdfType.Integer:
                                // This is an unboxing cast, so the property must return a boxed
                                // int exactly. Any other type throws InvalidCastException, which
                                // the catch below does not wrap.
                                objValue = (int)objValue;
                                break;
                            case UdfType.Percentage:
                            case UdfType.Measurement:
                            case UdfType.Price:
                            case UdfType.Quantity:
                            case UdfType.Ration:
                            case UdfType.Sum:
                                objValue = Convert.ToDouble(objValue, CultureInfo.InvariantCulture);
                                break;
                            case UdfType.Date:
                                objValue = (DateTime)objValue;
                                break;
                            default:
                                objValue = objValue.ToString();
                                break;
                        }
                    }
                    // This test runs on the original text, and no value can start with both
                    // prefixes, so at most one branch replaces the literal.
                    if (udf.Value.ToUpperInvariant().StartsWith("SQL:"))
                    {
                        var sqlValue = udf.Value.Remove(0, "SQL:".Length);
                        sqlValue = ReplaceDocKeyWithData(docKey, sqlValue);

                        switch (udf.UdfType)
                        {
                            case UdfType.Autonumber:
                            case UdfType.Integer:
                                objValue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlValue, QueryParsingOptions.PassThroughQuery);
                                break;
                            case UdfType.Percentage:
                            case UdfType.Measurement:
                            case UdfType.Price:
                            case UdfType.Quantity:
                            case UdfType.Ration:
                            case UdfType.Sum:
                                objValue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sqlValue, QueryParsingOptions.PassThroughQuery);
                                break;
                            case UdfType.Date:
                                objValue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sqlValue, QueryParsingOptions.PassThroughQuery);
                                break;
                            default:
                                objValue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlValue, QueryParsingOptions.PassThroughQuery);
                                break;
                        }
                    }
                    // Fields are addressed by alias with the U_ prefix, so an alias of Color
                    // writes field U_Color.
                    fields.Item("U_" + udf.Alias).Value = objValue;
                }
                catch (COMException comException)
                {
                    // A COM failure is rethrown with the alias and table added to its message.
                    // Other exceptions leave the loop as they are, and fields assigned earlier
                    // stay set.
                    throw new COMException(string.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, comException.Message));
                }
            }
        }
    }
}
