/*
 * Assigns configured values to public properties of a target object through reflection, with each
 * setting naming a property and giving a value. A value prefixed "PROPERTY:" copies another
 * property of the same target, one prefixed "SQL:" runs a query after ReplaceDocKeyWithData has
 * inserted the primary key, and any other value is parsed as a literal. The type of the setter's
 * parameter decides how the value is read or converted, and enum targets are parsed from the
 * resulting text. Write is the entry point, creating a setter per call.
 */
using System;
using System.Reflection;
using MasterDataManager.SharedMasterData.Model;
using SBO;
using SBO.DataAccess;

namespace MasterDataManager.SharedMasterData.Control
{
	public class SetterAdvanced : SetterKeywordReplacer
	{
		private readonly SettingsAdvanced _advanced;

		internal static void Write<T>(SettingsAdvanced settings, T target, string primaryKey)
		{
			var setter = new SetterAdvanced(settings);
			setter.SetAdvanced(target, typeof(T), primaryKey);
		}

		public SetterAdvanced(SettingsAdvanced advanced)
		{
			_advanced = advanced;
		}

		internal void SetAdvanced(object target, Type targetType, string primaryKey)
		{
			foreach (var advancedProperty in _advanced.AdvancedProperties)
			{
				// Looks up the compiler-generated setter to find the property's type; properties
				// whose setter does not take exactly one parameter are left untouched.
				var prm = targetType.GetMethod("set_" + advancedProperty.Property).GetParameters();

				if (prm.Length == 1)
				{
					var type = prm[0].ParameterType;

					object value;

					// The prefix check ignores case because the value is upper-cased first, e.g.
					// "sql:SELECT ..." counts as a query.
					if (advancedProperty.Value.ToUpperInvariant().StartsWith("PROPERTY:"))
					{
						// The property name after the prefix is trimmed and matched ignoring case.
						value = targetType.InvokeMember(advancedProperty.Value.Remove(0, "PROPERTY:".Length).Trim(), BindingFlags.GetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public, null, target, null, System.Globalization.CultureInfo.InvariantCulture);
					}
					else if (advancedProperty.Value.ToUpperInvariant().StartsWith("SQL:"))
					{
						var sql = advancedProperty.Value.Remove(0, "SQL:".Length);

						sql = ReplaceDocKeyWithData(primaryKey, sql);

						// Query results are read as int, double or DateTime to match the setter;
						// every other type, enums included, is read as a string.
						if (type == typeof(int))
							value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sql, QueryParsingOptions.ParseParameters);
						else if (type == typeof(double))
							value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDouble(sql, QueryParsingOptions.ParseParameters);
						else if (type == typeof(DateTime))
							value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sql, QueryParsingOptions.ParseParameters);
						else
							value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sql, QueryParsingOptions.ParseParameters);
					}
					else
					{
						// Literals are parsed with the invariant culture, so doubles use '.' as
						// decimal separator and dates must be in yyyy-MM-dd form.
						if (type == typeof(int))
							value = Convert.ToInt32(advancedProperty.Value, System.Globalization.CultureInfo.InvariantCulture);
						else if (type == typeof(double))
							value = Convert.ToDouble(advancedProperty.Value, System.Globalization.CultureInfo.InvariantCulture);
						else if (type == typeof(DateTime))
							value = DateTime.ParseExact(advancedProperty.Value, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
						else
							value = advancedProperty.Value;
					}

					// Enum values arrive as strings from the branches above and are parsed by name
					// or number, ignoring case.
					if (type.IsEnum)
						value = Enum.Parse(type, value.ToString(), true);

					targetType.InvokeMember(advancedProperty.Property, BindingFlags.SetProperty, null, target, new[] { value }, System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}
	}
}
