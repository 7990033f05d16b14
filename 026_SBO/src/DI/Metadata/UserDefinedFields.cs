using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.Logging;

namespace SBO.DI.Metadata
{
	/// <summary>
	/// Contains different methods for handling UDF's in SAP.
	/// </summary>
	public abstract class UserDefinedFields
	{
		/// <summary>
		/// Cache of existing fields, keyed by upper-cased table id, the separator text and the
		/// upper-cased alias. It stays null until first use and goes back to null after ClearCache,
		/// which forces a reload from CUFD.
		/// </summary>
		private static Dictionary<string, FieldEntry> _cachedUserDefinedFields;

		/// <summary>
		/// Fired after a field have been added to the company
		/// </summary>
		internal static event FieldAddedDelegate FieldAdded;

		/// <summary>
		/// Fired after a field have been updated on the company
		/// </summary>
		internal static event FieldUpdatedDelegate FieldUpdated;

		/// <summary>
		/// Alpha data type (max. 254 characters) with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="linkedTable">Linked table for the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		[Obsolete("Please contact TKM if you use this method (Candidate for deletion)")]
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size,
			UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, string linkedTable, 
			ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, 
				defaultValue, mandatory, linkedTable, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Alpha data type (max. 254 characters) with no limitations.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="linkedTable">Linked table for the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, string linkedTable, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, 
				string.Empty, false, linkedTable, null, ref metadataChanges);
		}

		/// <summary>
		/// Alpha data type (max. 254 characters) with no limitations.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. 
		/// If it already exists, it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size,
			ref bool metadataChanges, string defaultValue = "", UserDefinedFieldsValidValues valuesType = null)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, 
				defaultValue, false, string.Empty, valuesType, ref metadataChanges);
		}

		/// <summary>
		/// Alpha data type (max. 254 characters) with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size, 
										   UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None, 
				string.Empty, false, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Alpha data type (max. 254 characters) with no limitations.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size,
										   string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None,
				defaultValue, mandatory, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Alpha data type (max. 254 characters) with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAlphaRegular(string tableUid, string fieldUid, string description, int size,
			UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, 
			ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Alpha, BoFldSubTypes.st_None,
				defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as Address.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAddress(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			// A size of -1 marks a type with no caller-chosen size. DoesFieldNeedAnUpdate never
			// enlarges it.
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address,
				string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as Address with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAddress(string tableUid, string fieldUid, string description,
			UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, 
				string.Empty, false, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as Address with a default value.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddAddress(string tableUid, string fieldUid, string description,
			string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Address, 
				defaultValue, mandatory, string.Empty, null, ref metadataChanges);
		}


		/// <summary>
		/// Set the data type as phone with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPhone(string tableUid, string fieldUid, string description,
			UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone,
				defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as phone without a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPhone(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, 
				string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as phone with a limitation of regular values.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPhone(string tableUid, string fieldUid, string description,
			UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, 
				string.Empty, false, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as phone with a default value.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPhone(string tableUid, string fieldUid, string description, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Phone, defaultValue, mandatory, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Adds a field with the memo (text) data type.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddText(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_None,
				string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Adds a field with the memo (text) data type.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddText(string tableUid, string fieldUid, string description,
			string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_None, 
				defaultValue, mandatory, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Numeric data type with a limitation possibility.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddNumeric(string tableUid, string fieldUid, string description, int size,
			UserDefinedFieldsValidValues validValues, string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None,
				defaultValue, mandatory, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Numeric data type without limitations.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddNumeric(string tableUid, string fieldUid, string description, ref bool metadataChanges, string defaultValue = "")
		{
			// This overload creates numeric fields with a fixed size of 11.
			Add(tableUid, fieldUid, description, 11, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None, 
				defaultValue, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Numeric data type without limitations.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddNumeric(string tableUid, string fieldUid, string description, int size, 
										ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None,
				string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Numeric data type with a limitation possibility.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddNumeric(string tableUid, string fieldUid, string description, int size,
										UserDefinedFieldsValidValues validValues, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None,
			    string.Empty, false, string.Empty, validValues, ref metadataChanges);
		}

		/// <summary>
		/// Numeric data type with default value and mandatory.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddNumeric(string tableUid, string fieldUid, string description, int size, 
										string defaultValue, bool mandatory, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, size, BoFieldTypes.db_Numeric, BoFldSubTypes.st_None,
				defaultValue, mandatory, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Set the data type as date.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. 
		/// If it already exists, it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddDate(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_None,
			    string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type to time.
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddTime(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Date, BoFldSubTypes.st_Time, string.Empty,
			    false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as a Rate
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddRate(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Rate, string.Empty,
			    false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as sum
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddSum(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Sum, string.Empty,
			    false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as price
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed? 
		///     If new field, this would be true. If it already exists, it would be false</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPrice(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Price, string.Empty, 
				false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as quantity
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed?</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddQuantity(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Quantity, string.Empty,
			    false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as percantage
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed?</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddPercentage(string tableUid, string fieldUid, string description, 
											ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Percentage,
			    string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the data type as measure
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed?</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddMeasure(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Float, BoFldSubTypes.st_Measure,
			    string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Set the field as a Link field
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed?</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddLink(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Memo, BoFldSubTypes.st_Link, 
				string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Sets the field as an image field
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="metadataChanges">Have anything been changed?</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void AddImage(string tableUid, string fieldUid, string description, ref bool metadataChanges)
		{
			Add(tableUid, fieldUid, description, -1, BoFieldTypes.db_Alpha, BoFldSubTypes.st_Image,
			    string.Empty, false, string.Empty, null, ref metadataChanges);
		}

		/// <summary>
		/// Adds a new user defined field to the company (creates new, does nothing if it already exists)
		/// </summary>
		/// <param name="tableUid">The table to add the field to</param>
		/// <param name="fieldUid">The unique ID of the field</param>
		/// <param name="description">Description of the field</param>
		/// <param name="size">The size of the field</param>
		/// <param name="type">The type to be set (alpha, time etc.)</param>
		/// <param name="subType">The sub type (phone, email etc.)</param>
		/// <param name="defaultValue">The default value, default null</param>
		/// <param name="mandatory">Is it mandatory? Default false</param>
		/// <param name="linkedTable">Linked table for the field</param>
		/// <param name="validValues">The valid values of the field, leave null if no limitation.</param>
		/// <param name="metadataChanges">Have anything been changed? If new field, this would be true. If it already exists,
		/// it would be false</param>
		/// <param name="retry">Whether to retry, if a lock has occurred</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between 
		/// the type, subtype, description and length.</exception>
		public static void Add(string tableUid, string fieldUid, string description, int size, BoFieldTypes type, 
			BoFldSubTypes subType, string defaultValue, bool mandatory, string linkedTable,
			UserDefinedFieldsValidValues validValues, ref bool metadataChanges, bool retry = true)
		{
			// Prefixes are stripped so that the cache key and the values written to the metadata
			// object all use the bare table and field names.
			tableUid = MetaDataHelper.RemoveTablePrefix(tableUid);
			fieldUid = MetaDataHelper.RemoveFieldPrefix(fieldUid);

			// First, check if the user field already exists
			var field = GetField(tableUid, fieldUid);
			// An existing field is only ever enlarged. Its type, subtype, description, default
			// value and valid values are left as they are, and metadataChanges stays untouched
			// unless the size changes.
			if (field != null)
			{
				// Check if the size needs an update.
				if (field.DoesFieldNeedAnUpdate(type, size))
				{
					UpdateSize(field, size, description, ref metadataChanges);
				}

				// Returning here skips CheckInput, so length and mandatory rules apply only when a
				// field is created.
				return;
			}

			// Rules for a new field: description up to 30 characters, field id up to 18, table and
			// linked table up to 19 each, and a non-empty default when the field is mandatory.
			// Null description or linkedTable throws a NullReferenceException, which is why the
			// overloads pass string.Empty instead of null.
			CheckInput(tableUid, fieldUid, description, linkedTable, defaultValue, mandatory);

			var ufMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);
			try
			{
				ufMd.TableName = tableUid;
				ufMd.Name = fieldUid;
				ufMd.Description = description;
				ufMd.LinkedTable = linkedTable;
				ufMd.DefaultValue = defaultValue;
				ufMd.Mandatory = mandatory ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
				// Size and EditSize always get the same value. The typed overloads pass -1 where
				// the type takes no explicit size.
				ufMd.Size = size;
				ufMd.EditSize = size;

				// SetType runs before SetValidValues and Add. An invalid type/subtype pair throws
				// here, before anything is written to the database.
				SetType(tableUid, fieldUid, ufMd, type, subType);
				SetValidValues(ufMd, validValues);

				var output = ufMd.Add();
				// On success, the cache, metadataChanges and the FieldAdded event are updated in
				// that order.
				if ( output == 0 )
				{
					var tableIndexer = tableUid.ToUpperInvariant();
					var fieldIndexer = fieldUid.ToUpperInvariant();

					// The key must be built the same way as in
					// GetAllUserDefinedFieldsFromDatabase, or GetField will miss the new entry.
					// Example: table "ordr" and field "myfld" become "ORDR" + separator + "MYFLD".
					var indexer = tableIndexer + "_ELDERIX_UNIQUE_SEPARATOR_" + fieldIndexer;

					// Set in dictionary cache.
					if ( !GetAllUserDefinedFields().ContainsKey(indexer) )
							_cachedUserDefinedFields.Add(indexer, new FieldEntry(tableIndexer, fieldIndexer));

					metadataChanges = true;

					// The event is raised only after a successful add, never on the retry path
					// itself. The nested call raises it if the retry succeeds.
					if (FieldAdded != null)
						FieldAdded(new FieldAddedEventArgs(tableUid, fieldUid, description));
				}
				else if(retry && GetLastError.ErrorNumber == -1120)
				{
					// Error -1120 gets exactly one more attempt: the nested call passes retry =
					// false, so there are at most two tries. The metadata object is released and
					// collected first so it does not stay alive during the second attempt.
					ufMd = null;
					GC.Collect();

					// Retry the method.
					Log.WriteDefaultLogEntry("Retry of creating field: " + fieldUid + " in table: " + tableUid);
					Add(tableUid, fieldUid, description, size, type, subType, defaultValue, mandatory, linkedTable,
						 validValues, ref metadataChanges, false);
				}
				else
				{
					// Any other failure, or a second -1120, surfaces as a UdfException carrying
					// the error number and description.
					throw new UdfException(fieldUid, tableUid, GetLastError.ErrorNumberAndDescription, 
											"Error adding UDF");
				}
			}
			finally
			{
				// The metadata object is released and collected on every path, including after
				// exceptions.
				ufMd = null;
				GC.Collect();
			}
		}

		/// <summary>
		/// Enlarges an existing field to newSize. It is called only when DoesFieldNeedAnUpdate
		/// returned true, so the size never shrinks here.
		/// </summary>
		private static void UpdateSize(FieldEntry fieldEntry, int newSize, string description, 
									   ref bool metadataChanges)
		{
			var ufMd = (UserFieldsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);
			try
			{
				// If the field cannot be loaded by table and id, nothing is changed, no event is
				// raised and metadataChanges stays as it was.
				if (!ufMd.GetByKey(fieldEntry.TableId, fieldEntry.FieldId))
					return;

				ufMd.Size = newSize;
				ufMd.EditSize = newSize;

				// Like the add path, a successful update sets both Size and EditSize, which keeps
				// them equal.
				if (ufMd.Update() == 0)
				{
					// Update the field entry 
					fieldEntry.EditSize = newSize;

					metadataChanges = true;

					// The event carries the cached, upper-cased table id and alias, not the
					// caller's spelling.
					if (FieldUpdated != null)
						FieldUpdated(new FieldUpdatedEventArgs(fieldEntry.TableId, fieldEntry.FieldAlias, description));
				}
				else
				{

					throw new UdfException(fieldEntry.FieldAlias, fieldEntry.TableId,
										   GetLastError.ErrorNumberAndDescription,
										   "Error updating UDF");
				}
			}
			finally
			{
				ufMd = null;
				GC.Collect();
			}
		}

		/// <summary>
		/// A null validValues leaves the field without a value limitation.
		/// </summary>
		private static void SetValidValues(IUserFieldsMD ufMd, UserDefinedFieldsValidValues validValues)
		{
			if (validValues == null)
				return;

			// Valid values are written to lines 0, 1, 2 and so on, in the collection's enumeration
			// order, which becomes the order in the database.
			var i = 0;
			var validValueMd = ufMd.ValidValues;
			foreach (var item in validValues)
			{
				validValueMd.SetCurrentLine(i);

				validValueMd.Value = item.Key;
				validValueMd.Description = item.Value;
				validValueMd.Add();
				i++;
			}
		}

		/// <summary>
		/// Sets the type of the user field md
		/// </summary>
		/// <param name="tableName">The table of the field</param>
		/// <param name="uid">UID of the field</param>
		/// <param name="ufMd">The md object</param>
		/// <param name="type">The type of the field</param>
		/// <param name="subType">The subtype of the field</param>
		/// <exception cref="UdfTypeMatchException">Is thrown when there is a type mismatch between the type, subtype, description and length.</exception>
		private static void SetType(string tableName, string uid, IUserFieldsMD ufMd, BoFieldTypes type, BoFldSubTypes subType)
		{
			// A type not listed here leaves SubType unset but is still assigned as Type below.
			switch (type)
			{
				case BoFieldTypes.db_Alpha:
					switch (subType)
					{
						// Alpha accepts only none, address, phone and image. Any other subtype
						// throws before Add.
						case BoFldSubTypes.st_None:
						case BoFldSubTypes.st_Address:
						case BoFldSubTypes.st_Phone:
						case BoFldSubTypes.st_Image:
							ufMd.SubType = subType;
							break;
						default:
							throw new UdfTypeMatchException(uid, tableName, type, subType);
					}
					break;
				case BoFieldTypes.db_Date:
					if (subType == BoFldSubTypes.st_None || subType == BoFldSubTypes.st_Time)
						ufMd.SubType = subType;
					else throw new UdfTypeMatchException(uid, tableName, type, subType);
					break;
				// Float has no plain variant: it needs one of the six listed subtypes, so st_None
				// throws.
				case BoFieldTypes.db_Float:
					if (subType == BoFldSubTypes.st_Rate || subType == BoFldSubTypes.st_Sum ||
						subType == BoFldSubTypes.st_Price || subType == BoFldSubTypes.st_Quantity ||
						subType == BoFldSubTypes.st_Percentage || subType == BoFldSubTypes.st_Measure)
						ufMd.SubType = subType;
					else throw new UdfTypeMatchException(uid, tableName, type, subType);
					break;
				case BoFieldTypes.db_Memo:
					if (subType == BoFldSubTypes.st_None || subType == BoFldSubTypes.st_Link)
						ufMd.SubType = subType;
					else throw new UdfTypeMatchException(uid, tableName, type, subType);
					break;
				case BoFieldTypes.db_Numeric:
					if (subType == BoFldSubTypes.st_None)
						ufMd.SubType = subType;
					else throw new UdfTypeMatchException(uid, tableName, type, subType);
					break;
			}

			// Type is set after SubType on every path that does not throw.
			ufMd.Type = type;
		}

		/// <summary>
		/// Checks the input.
		/// </summary>
		/// <param name="tableName">The table UID</param>
		/// <param name="uid">The  UID</param>
		/// <param name="description">The description</param>
		/// <param name="linkedTable">The linked table</param>
		/// <param name="defaultValue">The default value</param>
		/// <param name="mandatory">If it's mandatory</param>
		/// <exception cref="UdfDecriptionToLongException">Is thrown when the description is too long.</exception>
		/// <exception cref="UdfUidToLongException">Is thrown when then UID is too long.</exception>
		/// <exception cref="UdfTableNameToLongException">Is thrown when the table UID is too long.</exception>
		/// <exception cref="UdfLinkTableNameToLongException">Is thrown when the linked table UID is too long.</exception>
		/// <exception cref="UdfMandatoryException">Is thrown, when a UDF is set to mandatory and no default value is set.</exception>
		private static void CheckInput(string tableName, string uid, string description, string linkedTable,
			string defaultValue, bool mandatory)
		{
			// The order of the checks decides which exception the caller sees when several limits
			// are exceeded.
			if (description.Length > 30)
				throw new UdfDecriptionToLongException(uid, tableName, description, 30);

			if (uid.Length > 18)
				throw new UdfUidToLongException(uid, tableName, 18);

			if (tableName.Length > 19)
				throw new UdfTableNameToLongException(uid, tableName, 19);

			if (linkedTable.Length > 19)
				throw new UdfLinkTableNameToLongException(uid, tableName, linkedTable, 19);

            // Only an empty default together with mandatory is rejected here.
            if (defaultValue == string.Empty & mandatory)
                throw new UdfMandatoryException(uid, tableName);
		}

		/// <summary>
		/// Checks if the field exists in the company.
		/// </summary>
		/// <param name="tableName">The table name to look in</param>
		/// <param name="uid">The unique ID of the field to look for</param>
		/// <returns>True, if it exists</returns>
		public static bool ExistField(string tableName, string uid)
		{
			// The lookup goes through the cache, so fields created outside this class are seen
			// only after ClearCache.
			tableName = MetaDataHelper.RemoveTablePrefix(tableName);
			uid = MetaDataHelper.RemoveFieldPrefix(uid);

			return GetField(tableName, uid) != null;
		}

		/// <summary>
		/// Looks up the cache by the upper-cased key, first as given and then with '@' in front of
		/// the whole key. Returns null when neither form is present.
		/// </summary>
		private static FieldEntry GetField(string tableName, string uid)
		{
			var tableIndexer = tableName.ToUpperInvariant();
			var fieldIndexer = uid.ToUpperInvariant();

			// Try look for a field with the id standalone.
			var indexer = tableIndexer + "_ELDERIX_UNIQUE_SEPARATOR_" + fieldIndexer;

			var dic = GetAllUserDefinedFields();

			if ( dic.ContainsKey(indexer) )
				return dic[indexer];

			// Try look for a field with the '@'.
			indexer = "@" + indexer;

			if ( dic.ContainsKey(indexer) )
				return dic[indexer];

			return null;
		}

		private static Dictionary<string, FieldEntry> GetAllUserDefinedFields()
		{
			// Loads the cache on first use. Later calls return the same dictionary until
			// ClearCache.
			return _cachedUserDefinedFields ?? (_cachedUserDefinedFields = GetAllUserDefinedFieldsFromDatabase());
		}

		private static Dictionary<string, FieldEntry> GetAllUserDefinedFieldsFromDatabase()
		{
			var list = B1Recordset.ObjectGenerator<FieldEntry>.GetRecords();

			foreach ( var fieldEntry in list )
			{
				// Table ids and aliases are upper-cased so that lookups ignore the caller's
				// casing.
				fieldEntry.FieldAlias = fieldEntry.FieldAlias.ToUpperInvariant();
				fieldEntry.TableId = fieldEntry.TableId.ToUpperInvariant();
			}

			// ToDictionary throws ArgumentException if two records produce the same upper-cased
			// key.
			return list.ToDictionary(x => x.TableId + "_ELDERIX_UNIQUE_SEPARATOR_" + x.FieldAlias, y => y);
		}

		/// <summary>
		/// Removes the specified field from the SAP companies.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="uid">The uid.</param>
		/// <param name="metadataChanges">Have anything been changed</param>
		/// <exception cref="UdfException">Is thrown, when a UDF could not be removed</exception>
		public static void Remove(string tableName, string uid, ref bool metadataChanges)
		{
			// The finally only collects. The metadata object created below is not otherwise
			// released.
			try
			{
				tableName = MetaDataHelper.RemoveTablePrefix(tableName);
				uid = MetaDataHelper.RemoveFieldPrefix(uid);

				// The field id is read from the database, not from the cache. An unknown field
				// returns without error and leaves metadataChanges false.
				var fieldId = GetFieldId(tableName, uid);
				if (fieldId == null)
					return;

				var ufMd = (UserFieldsMD) Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserFields);

				if (ufMd.GetByKey(tableName, fieldId.Value))
				{
					// A failed removal throws before the cache is touched, so the cached entry
					// stays in place.
					if (ufMd.Remove() != 0)
						throw new UdfException(uid, tableName, "Error removing udf: " + GetLastError.ErrorNumberAndDescription);

					// Remove the cached field.
					if (_cachedUserDefinedFields != null)
					{
						// Only the key without '@' is removed, built from the stripped,
						// upper-cased names.
						var tableIndexer = tableName.ToUpperInvariant();
						var fieldIndexer = uid.ToUpperInvariant();
						var indexer = tableIndexer + "_ELDERIX_UNIQUE_SEPARATOR_" + fieldIndexer;

						if ( _cachedUserDefinedFields.ContainsKey(indexer) )
							_cachedUserDefinedFields.Remove(indexer);
					}

					// Set only after the field was actually removed.
					metadataChanges = true;
				}
			}
			finally
			{
				GC.Collect();
			}
		}

		/// <summary>
		/// Gets the field id of a user defined field.
		/// </summary>
		/// <param name="tableName">The name of the table to search in</param>
		/// <param name="uid">The uid of the field to search for.</param>
		/// <returns>The fields ID</returns>
		private static int? GetFieldId(string tableName, string uid)
		{
			lock (new object())
			{
				// Quotes in the names are doubled, and null becomes empty, before they go into the
				// SQL text.
				var fieldId = B1Recordset.GetStringValueFromSQL(
					"SELECT FieldID FROM CUFD WHERE TableID = '" + (tableName ?? string.Empty).Replace("'", "''") +
					"' and AliasID = '" + (uid ?? string.Empty).Replace("'", "''") + "'",
					QueryParsingOptions.None);
				GC.Collect();

				// An empty result means no such field. A non-numeric result makes Convert.ToInt32
				// throw FormatException.
				return string.IsNullOrEmpty(fieldId) ? null : (int?)Convert.ToInt32(fieldId);
			}
		}

		/// <summary>
		/// Clears the found UDF's
		/// </summary>
		public static void ClearCache()
		{
			// The next lookup reloads every field from CUFD.
			_cachedUserDefinedFields = null;
		}

		/// <summary>
		/// Retrieve information related to a specific <see cref="FieldEntry"/> object
		/// </summary>
		/// <param name="table">The name of the table to retrieve field information from</param>
		/// <param name="field">The field to retrieve field information from</param>
		/// <returns>A <see cref="FieldEntry"/> object or null</returns>
		public static FieldEntry GetUserDefinedField(string table, string field)
		{
			// Unlike GetField, this neither strips prefixes nor tries the '@' form, so the caller
			// must pass the names as stored.
			var uniqueFieldKey = table.ToUpperInvariant() + "_ELDERIX_UNIQUE_SEPARATOR_" + 
				field.ToUpperInvariant();
			var dictionary = GetAllUserDefinedFields();
			return dictionary.ContainsKey(uniqueFieldKey) ? dictionary[uniqueFieldKey] : null;
		}

		/// <summary>
		/// Defines a field entry.
		/// </summary>
		[B1Table("CUFD")]
		public class FieldEntry : IB1Object
		{
			private string _tableId;
			private string _fieldAlias;
			private int _fieldId;
			private string _typeId;
			private int _editSize;

			/// <summary>
			/// Initializes a new instance of the <see cref="FieldEntry"/> class.
			/// </summary>
			public FieldEntry()
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="FieldEntry"/> class.
			/// </summary>
			/// <param name="tableId">The table id.</param>
			/// <param name="fieldAlias">The field alias.</param>
			public FieldEntry(string tableId, string fieldAlias)
			{
				// FieldId, TypeId and EditSize keep their defaults (0, null, 0).
				// DoesFieldNeedAnUpdate returns false for such an entry.
				TableId = tableId;
				FieldAlias = fieldAlias;
			}

			/// <summary>
			/// Gets or sets the table id.
			/// </summary>
			/// <value>The table id.</value>
			[B1Field("TableID")]
			public string TableId
			{
				get { return _tableId; }
				internal set { _tableId = value; }
			}

			/// <summary>
			/// Gets or sets the field alias.
			/// </summary>
			/// <value>The field alias.</value>
			[B1Field("AliasID")]
			public string FieldAlias
			{
				get { return _fieldAlias; }
				internal set { _fieldAlias = value; }
			}

			/// <summary>
			/// Gets or sets the field id.
			/// </summary>
			/// <value>The field id.</value>
			[B1Field("FieldID")]
			public int FieldId
			{
				get { return _fieldId; }
				internal set { _fieldId = value; }
			}

			/// <summary>
			/// Gets or sets the type of the field.
			/// </summary>
			/// <value>The type id.</value>
			[B1Field("TypeID")]
			public string TypeId
			{
				get { return _typeId; }
				internal set { _typeId = value; }
			}

			/// <summary>
			/// Gets or sets the edit size.
			/// </summary>
			/// <value>The size of the edit.</value>
			[B1Field("EditSize")]
			public int EditSize
			{
				get { return _editSize; }
				internal set { _editSize = value; }
			}

			/// <summary>
			/// Determines whether the field must be enlarged to the given size.
			/// </summary>
			/// <param name="type">The field type.</param>
			/// <param name="size">The field size</param>
			/// <returns>True, if the existing field is smaller than the requested size</returns>
			public bool DoesFieldNeedAnUpdate(BoFieldTypes type, int size)
			{
				// Only alpha and numeric fields can grow. Every other type returns false.
				switch (type)
				{
					case BoFieldTypes.db_Alpha:
						// The requested type must match the stored TypeId ("A" or "N"), and a size
						// of -1 never triggers an update.
						if (TypeId != null && TypeId.ToUpperInvariant() == "A" && size != -1)
						{
							// An EditSize of 0 counts as unknown and is never enlarged. Example:
							// stored 20, requested 50 gives true; stored 50, requested 20 gives
							// false.
							if(EditSize != 0 && EditSize < size)
								return true;
						}

						break;
					case BoFieldTypes.db_Numeric:
						if (TypeId != null && TypeId.ToUpperInvariant() == "N" && size != -1)
						{
							if(EditSize != 0 && EditSize < size)
								return true;
						}

						break;
				}

				return false;
			}
		}

		/// <summary>
		/// Handler signature for FieldAdded, raised after a field is created.
		/// </summary>
		internal delegate void FieldAddedDelegate(FieldAddedEventArgs e);

		/// <summary>
		/// Handler signature for FieldUpdated, raised after a field's size is enlarged.
		/// </summary>
		internal delegate void FieldUpdatedDelegate(FieldUpdatedEventArgs e);
	}
}
