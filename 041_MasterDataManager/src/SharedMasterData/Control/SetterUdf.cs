/*
 * Fills user-defined fields of a business object from settings, skipping every field that is
 * unchanged or has no value. As in SetterAdvanced, a value prefixed "PROPERTY:" is read from a
 * property of the object, one prefixed "SQL:" comes from a query with the primary key substituted,
 * and any other value is written as the literal string. The field's UdfType decides whether the
 * value becomes an int, double, DateTime or string before it is assigned to the "U_"-prefixed
 * field.
 */
using System;
using System.Linq;
using System.Reflection;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;

namespace MasterDataManager.SharedMasterData.Control
{
	internal class SetterUdf : SetterKeywordReplacer
	{
		#region Constants and Fields

		private const string PropertyKeyword = "PROPERTY:";

		private const string SqlKeyword = "SQL:";

		private readonly ManagerSettingsUdf _udfs;

		#endregion

		#region Factory

		internal static void Write<T>(ManagerSettingsUdf settings, T target, IFields fields, string primaryKey)
		{
			var setter = new SetterUdf(settings);

			setter.SetUdfs(target, typeof(T), fields, primaryKey);
		}

		#endregion

		#region Constructors and Destructors

		public SetterUdf(ManagerSettingsUdf udfs)
		{
			_udfs = udfs;
		}

		#endregion

		#region Public methods

		public void SetUdfs(object obj, Type type, IFields fields, string primaryKey)
		{
			foreach (var udf in from x in _udfs.Udfs
			                    where x.Changed && x.Value != null
				                    select x)
			{
				try
				{
					var val = udf.Value;

					object newvalue = val;

					// Unlike SetterAdvanced, the property name after the prefix is not trimmed.
					if (val.StartsWith(PropertyKeyword, StringComparison.InvariantCultureIgnoreCase))
					{
						// Setting Property
						string property = val.Remove(0, PropertyKeyword.Length);

						newvalue = type.InvokeMember(property, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, obj, null, System.Globalization.CultureInfo.InvariantCulture);

						switch (udf.UdfType)
						{
							case UdfType.Number:
							case UdfType.Numeric:
								// Unboxing cast, so for these types the source property must
								// return an int exactly; a double or long throws
								// InvalidCastException, which is not caught below.
								newvalue = (int)newvalue;
								break;
							case UdfType.Quantity:
							case UdfType.Sum:
							case UdfType.Rate:
							case UdfType.Price:
							case UdfType.Percentage:
							case UdfType.Measure:
								// Convert accepts any convertible numeric type, e.g. an int
								// quantity of 5 becomes 5.0.
								newvalue = Convert.ToDouble(newvalue, System.Globalization.CultureInfo.InvariantCulture);
								break;
							case UdfType.Date:
								newvalue = (DateTime)newvalue;
								break;
							default:
								newvalue = newvalue.ToString();
								break;
						}
					}

					// A value can match only one of the two prefixes, so at most one branch
					// replaces the raw string.
					if (val.StartsWith(SqlKeyword, StringComparison.InvariantCultureIgnoreCase))
					{
						// Setting SQL
						var sql = val.Remove(0, SqlKeyword.Length);

						sql = ReplaceDocKeyWithData(primaryKey, sql);

						switch (udf.UdfType)
						{
							case UdfType.Number:
							case UdfType.Numeric:
								newvalue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql, QueryParsingOptions.ParseParameters);
								break;
							case UdfType.Quantity:
							case UdfType.Sum:
							case UdfType.Rate:
							case UdfType.Price:
							case UdfType.Percentage:
							case UdfType.Measure:
								newvalue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sql, QueryParsingOptions.ParseParameters);
								break;
							case UdfType.Date:
								newvalue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sql, QueryParsingOptions.ParseParameters);
								break;
							default:
								newvalue = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql, QueryParsingOptions.ParseParameters);
								break;
						}
					}

					fields.Item("U_" + udf.Alias).Value = newvalue;
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					throw new System.Runtime.InteropServices.COMException(string.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, e.Message));
				}
			}
		}

		#endregion
	}
}
