/*
 * Writes the configured user-defined field values into a document's UserFields. Each setting that
 * is marked changed and has a non-null value is resolved in one of three ways. A PROPERTY: prefix
 * reads a public property of the document by reflection. An SQL: prefix runs a query through the
 * data layer after ReplaceDocKeyWithData has processed it with the document's DocEntry. Any other
 * value is written as the raw string. The result goes to the field named U_ followed by the alias,
 * and COM errors are rethrown with the alias and table attached.
 */
using System;
using System.Globalization;
using System.Linq;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SBO.DataAccess;

namespace MasterDataManager.DocumentDataManager.Control
    {
    public class DocumentOptionSetterUdf : SetterKeywordReplacer
        {
        private readonly ManagerSettingsUdf _udfs;

        public DocumentOptionSetterUdf(ManagerSettingsUdf udfs)
            {
            _udfs = udfs;
            }

        public void SetUdfs(SAPbobsCOM.IDocuments doc)
            {
            // DocEntry is read once before the loop, so every SQL query in this pass uses the same
            // key.
            int docEntry = doc.DocEntry;
            SAPbobsCOM.Fields fields = doc.UserFields.Fields;
            // Settings with Changed false or a null Value are skipped; an empty string still
            // passes and is written as an empty string.
            foreach (var udf in _udfs.Udfs.Where(udf => udf.Changed && udf.Value != null))
                {
                try
                    {
                    // Properties are looked up on the IDocuments interface type, not on the
                    // runtime class of the COM object.
                    Type type = typeof (SAPbobsCOM.IDocuments);
                    object value = udf.Value;
                    // The prefix test ignores case, so "property:DocTotal" matches too; Remove
                    // then strips exactly the prefix's 9 characters, whatever their case.
                    if (udf.Value.ToUpperInvariant().StartsWith("PROPERTY:"))
                        {
                        // IgnoreCase lets "DocTotal" and "doctotal" reach the same property; if no
                        // property matches, InvokeMember throws a reflection error, which isn't a
                        // COMException and therefore escapes the handler below without the UDF
                        // alias.
                        value = type.InvokeMember(
                            udf.Value.Remove(0,
                                             "PROPERTY:".Length),
                            System.Reflection.BindingFlags.IgnoreCase |
                            System.Reflection.BindingFlags.Instance |
                            System.Reflection.BindingFlags.Public |
                            System.Reflection.BindingFlags.GetProperty,
                            null, doc, null, CultureInfo.InvariantCulture);

                        // Values for double fields are converted, so an int property can fill a
                        // Percent field; the int and date casts are unboxing conversions, so the
                        // property's runtime type must match exactly.
                        switch (udf.UdfType)
                            {
                                case SBO.Businesslogic.UdfType.Percent:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                case SBO.Businesslogic.UdfType.Integer:
                                    // An unboxing failure here throws InvalidCastException, which
                                    // the COMException handler doesn't catch, so it leaves the
                                    // loop without the alias.
                                    value = (int) value;
                                    break;
                                case SBO.Businesslogic.UdfType.ShortNumber:
                                    value = (int) value;
                                    break;
                                case SBO.Businesslogic.UdfType.Sum:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                case SBO.Businesslogic.UdfType.Price:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                case SBO.Businesslogic.UdfType.Date:
                                    value = (DateTime) value;
                                    break;
                                case SBO.Businesslogic.UdfType.Float:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                case SBO.Businesslogic.UdfType.Rate:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                case SBO.Businesslogic.UdfType.Quantity:
                                    value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    // Every other UDF type takes the property's ToString result,
                                    // so an enum-typed property is written as its member name, and
                                    // a null property value throws here.
                                    value = value.ToString();
                                    break;
                            }
                        }

                    // This test reads the original udf.Value, not the resolved value; a value
                    // can't start with both prefixes, so at most one branch runs.
                    if (udf.Value.ToUpperInvariant().StartsWith("SQL:"))
                        {
                        // A data layer instance is fetched separately for each SQL-valued field.
                        var dr = DataLayerHelper.GetBestPossibleDataLayerInstance();
                        string query = udf.Value.Remove(0,
                                                        "SQL:".Length);
                        // The text after the prefix passes through the inherited
                        // ReplaceDocKeyWithData with DocEntry formatted with the invariant
                        // culture, for example entry 125 as "125", before the query runs.
                        query = ReplaceDocKeyWithData(docEntry.ToString(CultureInfo.InvariantCulture),
                                                      query);

                        // The getter is chosen by UDF type, so the field receives a double, int,
                        // DateTime or string, matching the cases of the property branch; every
                        // call passes ReplaceDbNull.
                        switch (udf.UdfType)
                            {
                                case SBO.Businesslogic.UdfType.Percent:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Integer:
                                    value = dr.GetValueAsInteger(query,
                                                           SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.ShortNumber:
                                    value = dr.GetValueAsInteger(query,
                                                           SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Sum:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Price:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Date:
                                    value = dr.GetValueAsDateTime(query,
                                                            SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Float:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Rate:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                case SBO.Businesslogic.UdfType.Quantity:
                                    value = dr.GetValueAsDouble(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                                default:
                                    value = dr.GetValueAsString(query,
                                                          SBO.QueryParsingOptions.ReplaceDbNull);
                                    break;
                            }
                        }

                    // Fields are addressed as U_ followed by the alias, so alias Region gives
                    // U_Region; when no prefix matched, value is still the original string.
                    fields.Item("U_" + udf.Alias).Value = value;
                    }
                catch (System.Runtime.InteropServices.COMException ex)
                    {
                    // The loop stops at the first COM error, so later UDFs aren't written; the new
                    // exception carries the alias, the table and the original message text.
                    throw new System.Runtime.InteropServices.COMException(string.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, ex.Message));
                    }
                }
            }
        }
    }
