/*
 * Builds code-to-description dictionaries that serve as valid values for objects and columns. The
 * entries come from three sources: reflection over in-memory collections, hard-coded code lists
 * with translated descriptions, and database queries. Query-backed entries pass through the
 * GenerateValidValues overloads in the nested Common struct, which take the first column as key
 * and the second as description and keep the first row when a key repeats. CombineValidValueSets
 * merges several such dictionaries with earlier sets winning, and the two AddFixedValidValue
 * methods use it to put one extra pair before or after an existing set. Nothing is cached: each
 * property read builds a new dictionary and, for query-backed lists, runs its query again. The
 * methods and getters are marked NoInlining, so the JIT keeps each one as a separate call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Class for helping with getting valid values in objects and columns.
    /// </summary>
    public static class ValidValuesHelper
    {
        /// <summary>
        /// Each key comes from the dictionary key's ToString, and each description from the named
        /// property of the value, read by reflection on the value's runtime type. For example, key
        /// 7 mapped to an object whose Name is 'Box' yields '7' -&gt; 'Box' when
        /// descriptionPropertyName is 'Name'. An empty dictionary returns an empty result without
        /// checking that the property exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(IDictionary<TKey, TValue> objects, string descriptionPropertyName)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<TKey, TValue> pair in objects)
            {
                // The property is looked up for each item rather than once, because the runtime
                // type can differ from TValue and from item to item. A null value throws
                // NullReferenceException at GetType.
                PropertyInfo descProp = pair.Value.GetType().GetProperty(descriptionPropertyName);
                if (descProp == null)
                {
                    // A missing property stops the whole conversion with ArgumentException, and no
                    // partial dictionary is returned.
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // Throws NullReferenceException when the property value is null. Throws
                // ArgumentException when two keys render to the same text, such as the int 1 and
                // the string '1' in a dictionary keyed by object, because Add rejects duplicates.
                result.Add(pair.Key.ToString(), descProp.GetValue(pair.Value, null).ToString());
            }

            return result;
        }

        /// <summary>
        /// Works like the previous overload, but the key comes from a named property of each value
        /// instead of the dictionary key, so the source dictionary's own keys are ignored. Two
        /// values whose key property renders to the same text make Add throw ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValues<TKey, TValue>(IDictionary<TKey, TValue> objects, string valuePropertyName, string descriptionPropertyName)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<TKey, TValue> pair in objects)
            {
                // Both properties are resolved and checked before anything is added for the
                // current item, so a misspelled name fails on the first item of a non-empty input.
                PropertyInfo valProp = pair.Value.GetType().GetProperty(valuePropertyName);
                if (valProp == null)
                {
                    throw new ArgumentException("Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                PropertyInfo descProp = pair.Value.GetType().GetProperty(descriptionPropertyName);
                if (descProp == null)
                {
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // Both values are turned into text with ToString, so a null in either property
                // throws NullReferenceException.
                result.Add(valProp.GetValue(pair.Value, null).ToString(), descProp.GetValue(pair.Value, null).ToString());
            }

            return result;
        }

        /// <summary>
        /// The list variant: each item supplies both key and description through reflection.
        /// Example: items with Code 'A'/Text 'Alpha' and Code 'B'/Text 'Beta', called with 'Code'
        /// and 'Text', give 'A' -&gt; 'Alpha' and 'B' -&gt; 'Beta', added in list order. An empty
        /// list returns an empty dictionary without checking the property names.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> GetValidValues<T>(IList<T> objects, string valuePropertyName, string descriptionPropertyName)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (T item in objects)
            {
                // A null item in the list throws NullReferenceException at GetType.
                PropertyInfo valProp = item.GetType().GetProperty(valuePropertyName);
                if (valProp == null)
                {
                    throw new ArgumentException("Property: " + valuePropertyName + " was not found in getting Valid Values");
                }

                PropertyInfo descProp = item.GetType().GetProperty(descriptionPropertyName);
                if (descProp == null)
                {
                    throw new ArgumentException("Property: " + descriptionPropertyName + " was not found in getting Valid Values");
                }

                // Duplicate key values across items throw ArgumentException from Add instead of
                // keeping the first one. The query-based GenerateValidValues overloads skip
                // repeats instead.
                result.Add(valProp.GetValue(item, null).ToString(), descProp.GetValue(item, null).ToString());
            }

            return result;
        }

        /// <summary>
        /// Merges dictionaries from left to right. A key keeps the description from the first set
        /// that has it, and later sets only contribute keys not seen yet. Example: {A:1, B:2}
        /// followed by {B:9, C:3} gives {A:1, B:2, C:3}. The returned object is the first non-null
        /// set itself, so that caller's dictionary is extended in place rather than copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string, string> CombineValidValueSets(params Dictionary<string, string>[] validValueSet)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            
            // A null or empty params array returns a new empty dictionary. The same happens when
            // every element is null, because the loop below then never assigns a base.
            if (validValueSet == null || validValueSet.Length == 0)
            {
                return result;
            }

            bool isFirst = true;
            // Null sets are skipped, so the first non-null set becomes the base even when earlier
            // arguments were null.
            foreach (Dictionary<string, string> set in validValueSet.Where(x => x != null))
            {
                if (isFirst)
                {
                    // Takes the first set by reference; the Add calls below then write into this
                    // same object.
                    result = set;
                    isFirst = false;
                    continue;
                }

                // The lambda reads this local rather than result. Both name the same dictionary at
                // this point, so the filter sees keys from the base and from every set merged so
                // far.
                Dictionary<string, string> result1 = result;
                // The loop enumerates the incoming set, not result, so adding to result inside the
                // loop does not invalidate the enumerator.
                foreach (KeyValuePair<string, string> validValuePair in set.Where(x => !result1.ContainsKey(x.Key)))
                {
                    result.Add(validValuePair.Key, validValuePair.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Puts one fixed pair ahead of the existing values. Nothing changes if the key is already
        /// present, even when its description differs. A null validValues throws
        /// NullReferenceException at ContainsKey.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddFixedValidValueInFront(KeyValuePair<string, string> fixedValidValueToAddToFront, ref Dictionary<string, string> validValues)
        {
            if (validValues.ContainsKey(fixedValidValueToAddToFront.Key))
            {
                return;
            }

            Dictionary<string, string> fixedValidValue = new Dictionary<string, string> { { fixedValidValueToAddToFront.Key, fixedValidValueToAddToFront.Value } };
            // The one-entry dictionary is passed first, so it becomes the base and the old values
            // are appended after it. validValues is then replaced by this new dictionary, and the
            // caller's original object is only read, not changed.
            validValues = CombineValidValueSets(fixedValidValue, validValues);
        }

        /// <summary>
        /// Counterpart of the front variant that appends the pair after the existing values. As
        /// there, an existing key leaves everything unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddFixedValidValueInTheEnd(KeyValuePair<string, string> fixedValidValueToAddToEnd, ref Dictionary<string, string> validValues)
        {
            if (validValues.ContainsKey(fixedValidValueToAddToEnd.Key))
            {
                return;
            }

            Dictionary<string, string> fixedValidValue = new Dictionary<string, string> { { fixedValidValueToAddToEnd.Key, fixedValidValueToAddToEnd.Value } };
            // Here the caller's dictionary is passed first, so it is the base. The pair is added
            // into that same object, and the ref parameter ends up pointing at it again.
            validValues = CombineValidValueSets(validValues, fixedValidValue);
        }

        /// <summary>
        /// Struct with only static members: the common valid-value lists and the
        /// GenerateValidValues helpers they share. Fixed lists pair short codes with SboTranslation
        /// texts. The other lists run a query against a table named through Tables or written
        /// literally.
        /// </summary>
        public struct Common
        {
            /// <summary>
            /// Keys are the month numbers 1 to 12 as text without leading zeros, so '1' maps to
            /// January and '12' to December.
            /// </summary>
            public static Dictionary<string, string> Months
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { "1", SboTranslation.January },
                        { "2", SboTranslation.February },
                        { "3", SboTranslation.March },
                        { "4", SboTranslation.April },
                        { "5", SboTranslation.May },
                        { "6", SboTranslation.June },
                        { "7", SboTranslation.July },
                        { "8", SboTranslation.August },
                        { "9", SboTranslation.September },
                        { "10", SboTranslation.October },
                        { "11", SboTranslation.November },
                        { "12", SboTranslation.December }
                    };
                }
            }

            /// <summary>
            /// Two fixed entries with 'Y' first; NoYes below holds the same pairs with 'N' first.
            /// </summary>
            public static Dictionary<string, string> YesNo
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                           	{
                           		{ "Y", SboTranslation.Yes },
                           		{ "N", SboTranslation.No }
                           	};
                }
            }

            public static Dictionary<string, string> NoYes
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { "N", SboTranslation.No },
                        { "Y", SboTranslation.Yes }
                    };
                }
            }

            /// <summary>
            /// Only customer groups. BpSupplierGroups below uses the same query shape with
            /// GroupType 'S', and BpGroups returns all rows of the same table without a filter.
            /// </summary>
            public static Dictionary<string, string> BpCustomerGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} WHERE GroupType=N'C'", Tables.OCRG)));
                }
            }

            /// <summary>
            /// BPLId becomes the key text. Rows with Disabled equal to 'Y', or with any MainBPL
            /// value other than 'N', are left out.
            /// </summary>
            public static Dictionary<string, string> Branches
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT BPLId AS Code, BPLName AS Name FROM {0} WHERE Disabled <> 'Y' AND MainBPL = 'N'", Tables.OBPL)));
                }
            }

            public static Dictionary<string, string> BpSupplierGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} WHERE GroupType='S'", Tables.OCRG)));
                }
            }

            /// <summary>
            /// Reads Tables.OLGT like LengthAndWidthUoM, but describes each unit by VolDisply
            /// instead of UnitName and has no ORDER BY.
            /// </summary>
            public static Dictionary<string, string> VolumeUnits
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT UnitCode AS Code, VolDisply AS Name FROM {0}", Tables.OLGT)));
                }
            }

            public static Dictionary<string, string> BpGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0}", Tables.OCRG)));
                }
            }

            public static Dictionary<string, string> ShippingTypes
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT TrnspCode AS Code, TrnspName AS Name FROM {0}", Tables.OSHP)));
                }
            }

            /// <summary>
            /// Because rows are added in reader order, this ORDER BY decides the order of the
            /// entries. The first row wins if a code repeats.
            /// </summary>
            public static Dictionary<string, string> CustomsGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CstGrpCode AS Code, CstGrpName AS Name FROM {0} ORDER BY CstGrpCode", Tables.OARG)));
                }
            }

            public static Dictionary<string, string> Countries
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // Code and Name are already the column names here. No aliases are needed,
                    // because the reader takes the columns by position anyway.
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OCRY)));
                }
            }

            public static Dictionary<string, string> PaymentTerms
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT GroupNum AS Code, PymntGroup AS Name FROM {0}", Tables.OCTG)));
                }
            }

            public static Dictionary<string, string> ItemGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT ItmsGrpCod AS Code, ItmsGrpNam AS Name FROM {0}", Tables.OITB)));
                }
            }

            public static Dictionary<string, string> Pricelists
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT ListNum AS Code, ListName AS Name FROM {0}", Tables.OPLN)));
                }
            }

            public static Dictionary<string, string> Currencies
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CurrCode AS Code, CurrName AS Name FROM {0}", Tables.OCRN)));
                }
            }

            public static Dictionary<string, string> SalesEmployees
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT SlpCode AS Code, SlpName AS Name FROM {0} ORDER BY SlpCode", Tables.OSLP)));
                }
            }

            public static Dictionary<string, string> Projects
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT PrjCode AS Code, PrjName AS Name FROM {0}", Tables.OPRJ)));
                }
            }

            public static Dictionary<string, string> DistributionRules
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT OcrCode AS Code, OcrName AS Name FROM {0}", Tables.OOCR)));
                }
            }

            /// <summary>
            /// The int is formatted straight into the SQL text, so dimension 2 gives 'WHERE DimCode
            /// = 2'. The unfiltered DistributionRules above returns the rules of all dimensions.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetDistributionRuleForDimension(int dimension)
            {
                return GenerateValidValues(new DataLayerCommand(string.Format("SELECT OcrCode AS Code, OcrName AS Name FROM {0} WHERE DimCode = {1}",Tables.OOCR, dimension)));
            }

            public static Dictionary<string, string> Indicators
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OIDC)));
                }
            }

            /// <summary>
            /// Filters Tables.OSTC on ValidForAR, unlike TaxGroupsSales and TaxGroupsPurchase,
            /// which read Tables.OVTG and split by Category 'O' and 'I'. TaxGroupsEu further down
            /// reads Tables.OVTG without a filter.
            /// </summary>
            public static Dictionary<string, string> TaxGroupsSalesUs
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0} WHERE ValidForAR='Y'", Tables.OSTC)));
                }
            }

            public static Dictionary<string, string> TaxGroupsSales
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0} WHERE Category='O'", Tables.OVTG)));
                }
            }

            public static Dictionary<string, string> TaxGroupsPurchase
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0} WHERE Category='I'", Tables.OVTG)));
                }
            }

            /// <summary>
            /// Names the NNM1 table literally instead of through Tables, keeps only rows whose
            /// ObjectCode is '30', and orders them by Series.
            /// </summary>
            public static Dictionary<string, string> JournalEntrySeries
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT Series AS Code, SeriesName AS Name FROM NNM1 WHERE ObjectCode='30' ORDER BY Series"));
                }
            }

            /// <summary>
            /// Fixed activity kinds keyed by one-letter codes. 'E' maps to the Note text and 'N' to
            /// Other, so the keys are not the initials of their descriptions.
            /// </summary>
            public static Dictionary<string, string> Activity
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { "C", SboTranslation.PhoneCall },
                        { "M", SboTranslation.Meeting },
                        { "T", SboTranslation.Task },
                        { "E", SboTranslation.Note },
                        { "P", SboTranslation.Campaign },
                        { "N", SboTranslation.Other }
                    };
                }
            }

            public static Dictionary<string, string> ActivityTypes
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OCLT)));
                }
            }

            public static Dictionary<string, string> ActivityAssignedTo
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // The columns are not aliased as Code and Name, which does not matter because
                    // GenerateValidValues takes the first column as key and the second as
                    // description by position. Rows whose GROUPS value is '99' are left out.
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT T0.INTERNAL_K, T0.U_NAME FROM {0} T0 WHERE T0.GROUPS!='99'", Tables.OUSR)));
                }
            }

            public static Dictionary<string, string> ActivityAssignedToType
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { "U", SboTranslation.User },
                        { "E", SboTranslation.Employee }
                    };
                }
            }

            public static Dictionary<string, string> Manufacturers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT FirmCode AS Code, FirmName AS Name FROM {0}", Tables.OMRC)));
                }
            }

            /// <summary>
            /// HldCode is selected twice, so each holiday code is also its own description.
            /// </summary>
            public static Dictionary<string, string> Holidays
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT HldCode AS Code, HldCode AS Name FROM {0}", Tables.OHLD)));
                }
            }

            public static Dictionary<string, string> BpPriorities
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT PrioCode AS Code, PrioDesc AS Name FROM {0}", Tables.OBPP)));
                }
            }

            public static Dictionary<string, string> BpProperties
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT GroupCode AS Code, GroupName AS Name FROM {0} ORDER BY GroupCode", Tables.OCQG)));
                }
            }

            /// <summary>
            /// Uses the string overload of GenerateValidValues, which wraps the text in a
            /// DataLayerCommand with QueryParsingOptions.Nothing, the same path the other
            /// properties take directly. There is no CardType filter, so every kind of card is
            /// listed.
            /// </summary>
            public static Dictionary<string, string> BusinessPartners
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(string.Format("SELECT CardCode AS Code, CardName AS Name FROM {0}", Tables.OCRD));
                }
            }

            /// <summary>
            /// Customers, Leads and Suppliers run the same query and differ only in the CardType
            /// letter: 'C', 'L' or 'S'.
            /// </summary>
            public static Dictionary<string, string> Customers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='C'", Tables.OCRD)));
                }
            }

            public static Dictionary<string, string> DunningTerms
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT TermCode AS Code, TermName AS Name FROM {0}", Tables.ODUT)));
                }
            }

            public static Dictionary<string, string> GlAccounts
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT AcctCode AS Code, AcctName AS Name FROM {0}", Tables.OACT)));
                }
            }

            public static Dictionary<string, string> InventoryCycles
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OCYC)));
                }
            }

            public static Dictionary<string, string> ItemProperties
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT ItmsTypCod AS Code, ItmsGrpNam AS Name FROM {0} ORDER BY ItmsTypCod", Tables.OITG)));
                }
            }

            /// <summary>
            /// Every row of the item table is loaded into memory on each read of this property,
            /// since nothing is cached.
            /// </summary>
            public static Dictionary<string, string> Items
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT ItemCode AS Code, ItemName AS Name FROM {0}", Tables.OITM)));
                }
            }

            public static Dictionary<string, string> Languages
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OLNG)));
                }
            }

            public static Dictionary<string, string> Leads
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='L'", Tables.OCRD)));
                }
            }

            public static Dictionary<string, string> LengthAndWidthUoM
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT UnitCode AS Code, UnitName AS Name FROM {0} ORDER BY UnitCode", Tables.OLGT)));
                }
            }

            /// <summary>
            /// Lists every payment method whatever its Type; PaymentMethodsIn and PaymentMethodsOut
            /// keep only Type 'I' or 'O'. The table is named literally, and the unaliased columns
            /// are read by position.
            /// </summary>
            public static Dictionary<string, string> PaymentMethods
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM"));
                }
            }

            public static Dictionary<string, string> PaymentMethodsIn
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM WHERE Type='I'"));
                }
            }

            public static Dictionary<string, string> PaymentMethodsOut
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT PayMethCod, Descript FROM OPYM WHERE Type='O'"));
                }
            }

            public static Dictionary<string, string> Suppliers
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CardCode AS Code, CardName AS Name FROM {0} WHERE CardType='S'", Tables.OCRD)));
                }
            }

            public static Dictionary<string, string> Freight
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT ExpnsCode AS Code, ExpnsName AS Name FROM {0}", Tables.OEXD)));
                }
            }

            public static Dictionary<string, string> TaxGroupsEu
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OVTG)));
                }
            }

            public static Dictionary<string, string> Territories
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    // territryID is the key and descript the description, ordered by territryID.
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT territryID AS Code, descript AS Name FROM {0} ORDER BY territryID", Tables.OTER)));
                }
            }

            public static Dictionary<string, string> UserQueryGroups
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT CategoryId AS Code, CatName AS Name FROM {0}", Tables.OQCN)));
                }
            }

            public static Dictionary<string, string> WeightUoM
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT UnitCode AS Code, UnitName AS Name FROM {0} ORDER BY UnitCode", Tables.OWGT)));
                }
            }

            public static Dictionary<string, string> BudgetDistributionMethods
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT BgdCode AS Code, BgdName AS Name FROM {0} Order BY BgdCode ", Tables.OBGD)));
                }
            }

            /// <summary>
            /// Keyed by USER_CODE and ordered by U_NAME, with no GROUPS filter. GetUsersEx offers
            /// other key and description columns and the filter.
            /// </summary>
            public static Dictionary<string, string> Users
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT USER_CODE AS Code, U_NAME AS Name FROM {0} Order BY U_NAME", Tables.OUSR)));
                }
            }

            /// <summary>
            /// Lists employees whatever their Active state, with the name built in SQL as
            /// firstName, a space and lastName. GetEmployees filters on Active and orders by name.
            /// </summary>
            public static Dictionary<string, string> Employees
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT empID AS Code, (firstName + ' '+ lastName) AS Name FROM {0}", Tables.OHEM)));
                }

            }

            public static Dictionary<string, string> Warehouses
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT WhsCode AS Code, WhsName AS Name FROM {0}", Tables.OWHS)));
                }
            }

            /// <summary>
            /// The inner join returns only queries whose QCategory matches a CategoryId in OQCN.
            /// Category -2 is skipped, and results are ordered by query name.
            /// </summary>
            public static Dictionary<string, string> UserQueries
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT T0.IntrnalKey AS Code, T0.QName AS Name FROM OUQR T0 JOIN OQCN T1 ON T0.QCategory = T1.CategoryId WHERE T0.QCategory <> -2 ORDER BY T0.QName"));
                }
            }

            public static Dictionary<string, string> UserTablesWithoutUdoTables
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT T0.TableName AS Code, T0.Descr AS Name FROM OUTB T0  WHERE T0.ObjectType = 0 ORDER BY T0.TableName"));
                }
            }

            /// <summary>
            /// Keys are the status letters; 'L' maps to Closed while 'C' maps to Canceled.
            /// </summary>
            public static Dictionary<string, string> ProductionOrderStatus
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { "P", SboTranslation.Planned },
                        { "R", SboTranslation.Released },
                        { "L", SboTranslation.Closed },
                        { "C", SboTranslation.Canceled }
                    };
                }
            }

            public static Dictionary<string, string> ActivityMeetingLocation
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OCLO)));
                }
            }

            /// <summary>
            /// Keys are the BoMsgPriorities members converted to int and then to text. A stored key
            /// therefore turns back into the enum by parsing it as an int and casting.
            /// </summary>
            public static Dictionary<string, string> ActivityPriority
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { Convert.ToInt32(BoMsgPriorities.pr_Low).ToString(), SboTranslation.Low },
                        { Convert.ToInt32(BoMsgPriorities.pr_Normal).ToString(), SboTranslation.Normal },
                        { Convert.ToInt32(BoMsgPriorities.pr_High).ToString(), SboTranslation.High }
                    };
                }
            }

            /// <summary>
            /// Same int-to-text key scheme as ActivityPriority, using the BoDurations members for
            /// minutes, hours and days.
            /// </summary>
            public static Dictionary<string, string> ActivityReminderValueType
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { Convert.ToInt32(BoDurations.du_Minuts).ToString(), SboTranslation.Minutes },
                        { Convert.ToInt32(BoDurations.du_Hours).ToString(), SboTranslation.Hours },
                        { Convert.ToInt32(BoDurations.du_Days).ToString(), SboTranslation.Days }
                    };
                }
            }

            /// <summary>
            /// Same key scheme with BoSvcCallPriorities; the middle entry uses the Medium text
            /// where ActivityPriority uses Normal.
            /// </summary>
            public static Dictionary<string, string> ServiceCallPriority
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return new Dictionary<string, string>
                    {
                        { Convert.ToInt32(BoSvcCallPriorities.scp_Low).ToString(), SboTranslation.Low },
                        { Convert.ToInt32(BoSvcCallPriorities.scp_Medium).ToString(), SboTranslation.Medium },
                        { Convert.ToInt32(BoSvcCallPriorities.scp_High).ToString(), SboTranslation.High }
                    };
                }
            }

            public static Dictionary<string, string> ServiceCallStatus
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand(string.Format("SELECT statusID AS Code, Name FROM {0}", Tables.OSCS)));
                }
            }

            /// <summary>
            /// The service call origins, call types, problem types and queues below name their
            /// tables literally and select unaliased ID and name columns, which the positional
            /// reader handles.
            /// </summary>
            public static Dictionary<string, string> ServiceCallOrigin
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT originID, Name FROM OSCO"));
                }
            }

            public static Dictionary<string, string> ServiceCallCallType
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT callTypeID, Name FROM OSCT"));
                }
            }

            public static Dictionary<string, string> ServiceCallProblemType
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT prblmTypID, Name FROM OSCP"));
                }
            }

            public static Dictionary<string, string> ServiceCallQueue
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT queueID, descript FROM OQUE"));
                }
            }

            /// <summary>
            /// Lists employees that have at least one HEM6 row with roleID -2, described as
            /// firstName, a space and lastName.
            /// </summary>
            public static Dictionary<string, string> Technician
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT T0.empID, T0.firstName + ' ' + T0.lastName AS Name FROM OHEM T0 WHERE T0.empID IN (SELECT TS0.empID FROM HEM6 TS0 WHERE TS0.roleID = -2)"));
                }
            }

            /// <summary>
            /// Two encodings of the same choices. DatabaseValue keys are the letters stored in the
            /// database, and DiApiValue keys are the BoPlanningSystem members as integer text. Any
            /// other option value, such as an undefined number cast to the enum, throws
            /// ArgumentOutOfRangeException carrying that value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetPlanningMethod(PlanningMethodKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case PlanningMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                        {
                            { "M", SboTranslation.Mrp },
                            { "N", SboTranslation.None }
                        };
                    case PlanningMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                        {
                            { Convert.ToInt32(BoPlanningSystem.bop_MRP).ToString(), SboTranslation.Mrp },
                            { Convert.ToInt32(BoPlanningSystem.bop_None).ToString(), SboTranslation.None }
                        };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Same DatabaseValue/DiApiValue split, with BoProcurementMethod on the API side and
            /// the letters 'B' and 'M' on the database side.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetProcurementMethod(ProcurementMethodKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case ProcurementMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                        {
                            { "B", SboTranslation.Buy },
                            { "M", SboTranslation.Make }
                        };
                    case ProcurementMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                        {
                            { Convert.ToInt32(BoProcurementMethod.bom_Buy).ToString(), SboTranslation.Buy },
                            { Convert.ToInt32(BoProcurementMethod.bom_Make).ToString(), SboTranslation.Make }
                        };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Queries the literal table OCYC for Code and Name; InventoryCycles builds a similar
            /// query from Tables.OCYC.
            /// </summary>
            public static Dictionary<string, string> OrderInterval
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT Code, Name FROM OCYC"));
                }
            }

            /// <summary>
            /// Keyed by UgpEntry, with UgpCode as the description.
            /// </summary>
            public static Dictionary<string, string> DefaultUomGroup
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                get
                {
                    return GenerateValidValues(new DataLayerCommand("SELECT UgpEntry, UgpCode FROM OUGP"));
                }
            }

            /// <summary>
            /// The three valuation methods in either encoding; the DiApiValue branch converts the
            /// BoInventorySystem members to integer text.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetValuationMethod(ValuationMethodKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case ValuationMethodKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                        {
                            { "A", SboTranslation.MovingAverage },
                            { "S", SboTranslation.Standard },
                            { "F", SboTranslation.Fifo }
                        };
                    case ValuationMethodKeyOption.DiApiValue:
                        return new Dictionary<string, string>
                        {
                            { Convert.ToInt32(BoInventorySystem.bis_MovingAverage).ToString(), SboTranslation.MovingAverage },
                            { Convert.ToInt32(BoInventorySystem.bis_Standard).ToString(), SboTranslation.Standard },
                            { Convert.ToInt32(BoInventorySystem.bis_FIFO).ToString(), SboTranslation.Fifo }
                        };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// The liable and exempt entries are always present. The third, EU entry is added for
            /// any localization other than exactly 'US' or 'CA', compared case-sensitively with
            /// string inequality. Example: localization 'DE' gives three entries, 'US' gives two.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetVatStatus(BpVatStatusKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case BpVatStatusKeyOption.DiApiIntegerValue:
                        {
                            Dictionary<string, string> result = new Dictionary<string, string>
                                {
                                    { Convert.ToInt32(BoVatStatus.vLiable).ToString(), SboTranslation.Liable },
                                    { Convert.ToInt32(BoVatStatus.vExempted).ToString(), SboTranslation.Exempt }
                                };

                            if (Addon.CurrentDatabaseLocalization != "US" && Addon.CurrentDatabaseLocalization != "CA")
                            {
                                // For EU
                                result.Add(Convert.ToInt32(BoVatStatus.vEC).ToString(), SboTranslation.Eu);
                            }

                            return result;
                        }
                    case BpVatStatusKeyOption.DatabaseValue:
                        {
                            Dictionary<string, string> result = new Dictionary<string, string>
                                {
                                    { "Y", SboTranslation.Liable },
                                    { "N", SboTranslation.Exempt }
                                };

                            if (Addon.CurrentDatabaseLocalization != "US" && Addon.CurrentDatabaseLocalization != "CA")
                            {
                                // For EU
                                result.Add("E", SboTranslation.Eu);
                            }

                            return result;
                        }
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// DiApiIntegerValue keys come from BoTaxTypes, and DatabaseValue keys are 'Y', 'U' and
            /// 'N'. Both map to the same three translated texts in the same order.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetVatTypes(ItemVatTypeKeyOption keyOption)
            {
                switch (keyOption)
                {
                    case ItemVatTypeKeyOption.DiApiIntegerValue:
                        return new Dictionary<string, string>
                        {
                            { Convert.ToInt32(BoTaxTypes.tt_Yes).ToString(), SboTranslation.RegularTax },
                            { Convert.ToInt32(BoTaxTypes.tt_UseTax).ToString(), SboTranslation.UseTax },
                            { Convert.ToInt32(BoTaxTypes.tt_No).ToString(), SboTranslation.NoTax }
                        };
                    case ItemVatTypeKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                        {
                            { "Y", SboTranslation.RegularTax },
                            { "U", SboTranslation.UseTax },
                            { "N", SboTranslation.NoTax }
                        };
                    default:
                        throw new ArgumentOutOfRangeException("keyOption", keyOption, null);
                }
            }

            /// <summary>
            /// Business partner types in either encoding; the integer keys are formatted with the
            /// invariant culture. An unknown option throws ArgumentOutOfRangeException that names
            /// only the parameter, not its value.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetBpTypes(BpTypeValidValueKeyOption key)
            {
                switch (key)
                {
                    case BpTypeValidValueKeyOption.DiApiIntegerValue:
                        return new Dictionary<string, string>
                               	{
                               		{Convert.ToInt32(BoCardTypes.cCustomer).ToString(CultureInfo.InvariantCulture), SboTranslation.Customer},
                               		{Convert.ToInt32(BoCardTypes.cSupplier).ToString(CultureInfo.InvariantCulture), SboTranslation.Supplier},
                               		{Convert.ToInt32(BoCardTypes.cLid).ToString(CultureInfo.InvariantCulture), SboTranslation.Lead}
                               	};
                    case BpTypeValidValueKeyOption.DatabaseValue:
                        return new Dictionary<string, string>
                               	{
                               		{"C", SboTranslation.Customer},
                               		{"S", SboTranslation.Supplier},
                               		{"L", SboTranslation.Lead}
                               	};
                    default:
                        throw new ArgumentOutOfRangeException("key");
                }
            }

            /// <summary>
            /// Walks a B1Recordset from its current position until EoF, taking column 0 as key and
            /// column 1 as description by index. A key already seen is skipped, so the first row
            /// wins, and the description of a skipped row is never read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GenerateValidValues(B1Recordset rs)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                while (!rs.EoF)
                {
                    string key = rs[0].Value.ToString();
                    if (!result.ContainsKey(key))
                    {
                        string description = rs[1].Value.ToString();
                        result.Add(key, description);
                    }

                    // MoveNext has to run for skipped rows too; otherwise the loop would never
                    // reach EoF.
                    rs.MoveNext();
                }

                GC.Collect();

                return result;
            }

            /// <summary>
            /// Convenience overload for plain SQL text with no query parsing options.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GenerateValidValues(string commandText)
            {
                return GenerateValidValues(commandText, QueryParsingOptions.Nothing);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GenerateValidValues(DataLayerCommand command)
            {
                return GenerateValidValues(command, QueryParsingOptions.Nothing);
            }

            /// <summary>
            /// The core query path used by most properties. It gets a reader from DataLayerHelper's
            /// best available data layer and takes the first column as key and the second as
            /// description by position, ignoring column names. Rows are added in the order the
            /// reader returns them, so a query's ORDER BY decides the entry order and the first row
            /// for a repeated key wins. Example: rows (1,'A'), (2,'B'), (1,'C') give {'1':'A',
            /// '2':'B'}.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GenerateValidValues(DataLayerCommand command, QueryParsingOptions options)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command, options);

                // The using block disposes the reader whether the loop finishes or throws.
                using (reader)
                {
                    int keyColumn = 0;
                    int valueColumn = 1;

                    // Override valueColumn if ColumnCount == 1
                    if (reader.ColumnCount == 1)
                    {
                        // A single-column query such as 'SELECT Code FROM X' thus maps each code
                        // to itself.
                        valueColumn = 0;
                    }

                    IEnumerable<IDataLayerReaderRow> readRows = reader.Rows;
                    foreach (IDataLayerReaderRow row in readRows)
                    {
                        string key = row.GetValueAsString(keyColumn);

                        // Checked before the description is read, so a duplicate row costs no
                        // second column read.
                        if (result.ContainsKey(key))
                        {
                            continue;
                        }

                        string description = row.GetValueAsString(valueColumn);
                        result.Add(key, description);
                    }
                }

                return result;
            }

            /// <summary>
            /// Wraps raw SQL in a DataLayerCommand so that string and command callers share the
            /// reader path above.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GenerateValidValues(string commandText, QueryParsingOptions options)
            {
                DataLayerCommand command = new DataLayerCommand(commandText);

                return GenerateValidValues(command, options);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetStatesAsValidValues(string countryCode)
            {
                DataLayerCommand rs = new DataLayerCommand("SELECT Code, Name FROM OCST WHERE Country = @country");
                rs.AddParameter("@country", countryCode);
                return GenerateValidValues(rs);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetContactPersonsAsValidValues(string cardCode)
            {
                // Builds the list from whatever B1BOB.GetContactEmployees returns for the card
                // code, through the GenerateValidValues overload that matches that return type.
                return GenerateValidValues(new B1BOB().GetContactEmployees(cardCode));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetContactPersonsAsValidValues(string cardCode, bool includeInactive)
            {
                string query = "SELECT CntctCode, Name FROM OCPR WHERE CardCode = @CardCode";
                if (includeInactive == false)
                {
                    query += " AND Active = 'Y'";
                }

                B1RecordsetCommand rs = new B1RecordsetCommand(query, QueryParsingOptions.Nothing);
                rs.AddParameter("@CardCode", cardCode);
                return GenerateValidValues(rs.Execute());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetActivitySubjectLinkedToTypeAsValidValues(string selectedType)
            {
                // Subjects whose Type equals selectedType, passed as the @Type parameter. An
                // unmatched type gives an empty dictionary.
                DataLayerCommand rs = new DataLayerCommand("SELECT Code, Name FROM OCLS WHERE Type = @Type");
                rs.AddParameter("@Type", selectedType);
                return GenerateValidValues(rs);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetUsers(UserValidValueKeyOption keyOption = UserValidValueKeyOption.InternalKey, UserValidValueValueOption valueOption = UserValidValueValueOption.Username)
            {
                // The defaults give internal key to user code. includeDeleted is passed as true,
                // so no GROUPS filter is applied; call GetUsersEx directly to get the filtered
                // list.
                return GetUsersEx(keyOption, valueOption, true);
            }

            /// <summary>
            /// Builds the employee query from three fragments chosen up front. Each switch throws
            /// ArgumentOutOfRangeException for an unknown option before any SQL runs.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetEmployees(EmployeeValidValueOption valueOption, bool includeInactive = false, AdvancedEmployeeFilterOptions advancedEmployeeFilterOptions = AdvancedEmployeeFilterOptions.None)
            {
                string nameQueryPart;

                switch (valueOption)
                {
                    case EmployeeValidValueOption.LastAndFirstName:
                        // With first name F and last name L this gives 'L, F'; the
                        // FirstAndLastName case gives 'F, L' with the same comma separator.
                        nameQueryPart = "(lastName + ', ' + firstName)";
                        break;
                    case EmployeeValidValueOption.FirstAndLastName:
                        nameQueryPart = "(firstName + ', ' + lastName)";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("valueOption");
                }

                string specialQueryPart;
                switch (advancedEmployeeFilterOptions)
                {
                    case AdvancedEmployeeFilterOptions.None:
                        specialQueryPart = string.Empty;
                        break;
                    case AdvancedEmployeeFilterOptions.EmployeesWithoutUserId:
                        // ISNULL turns a missing userId into 0, so this keeps employees with no
                        // user as well as those whose userId is 0.
                        specialQueryPart = "AND ISNULL(userId,0) = 0";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("advancedEmployeeFilterOptions");
                }

                string activeQueryPart = string.Empty;
                if (includeInactive == false)
                {
                    activeQueryPart = "AND Active = 'Y'";
                }

                // WHERE 1=1 lets each optional fragment start with AND without tracking whether a
                // condition came before it; with both fragments empty the query has no real
                // filter. ORDER BY Name sorts on the alias of the built name expression.
                return GenerateValidValues(new DataLayerCommand(string.Format("SELECT empID AS Code, {0} AS Name FROM {1} WHERE 1=1 {2} {3} ORDER BY Name", nameQueryPart, Tables.OHEM, specialQueryPart, activeQueryPart)));
            }

            /// <summary>
            /// Picks the key and description columns of the user table by option and orders by the
            /// description expression. Example: Username with NameAndUserName selects USER_CODE as
            /// key and U_NAME + ' (' + USER_CODE + ')' as description, so a user U named N shows as
            /// 'N (U)'.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetUsersEx(UserValidValueKeyOption keyOption, UserValidValueValueOption valueOption, bool includeDeleted = false)
            {
                string key;
                switch (keyOption)
                {
                    case UserValidValueKeyOption.InternalKey:
                        key = "INTERNAL_K";
                        break;
                    case UserValidValueKeyOption.Username:
                        key = "USER_CODE";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("keyOption");
                }

                string value;
                switch (valueOption)
                {
                    case UserValidValueValueOption.InternalKey:
                        value = "INTERNAL_K";
                        break;
                    case UserValidValueValueOption.Username:
                        value = "USER_CODE";
                        break;
                    case UserValidValueValueOption.Name:
                        value = "U_NAME";
                        break;
                    case UserValidValueValueOption.Email:
                        value = "E_Mail";
                        break;
                    case UserValidValueValueOption.UserNameAndName:
                        value = "USER_CODE + ' (' + U_NAME + ')'";
                        break;
                    case UserValidValueValueOption.NameAndUserName:
                        value = "U_NAME + ' (' + USER_CODE + ')'";
                        break;
                    case UserValidValueValueOption.EmployeeMasterData:
                        // Uses the linked employee's first and last name when an employee row has
                        // this user's INTERNAL_K as userId. MAX picks one name if several rows
                        // match, and ISNULL falls back to U_NAME when none does.
                        value = "ISNULL((SELECT MAX(firstName + ' ' + lastName) FROM " + Tables.OHEM + " WHERE userId = INTERNAL_K), U_NAME)";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("valueOption");
                }

                string teststring = "";

                // With includeDeleted false, only users whose GROUPS is not 99 are returned. The
                // default here is false, but GetUsers passes true.
                if (!includeDeleted)
                {
                    teststring = " WHERE GROUPS <> 99 ";
                }

                // The {1} placeholder appears twice, so the description expression is also the
                // sort key.
                return GenerateValidValues(new DataLayerCommand(string.Format("SELECT {0} AS CODE, {1} AS NAME FROM " + Tables.OUSR + " {2} ORDER BY {1}", key, value, teststring)));
            }

            /// <summary>
            /// Fixed source letters in a fixed order. includeEmpty adds an empty key with an empty
            /// description first, giving four entries instead of three.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetGlAccountCategorySourceAsValidValues(bool includeEmpty)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();

                if (includeEmpty)
                {
                    result.Add(string.Empty, string.Empty);
                }

                result.Add("B", SboTranslation.BalanceSheet);
                result.Add("P", SboTranslation.ProfitAndLoss);
                result.Add("O", SboTranslation.Other);

                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetGlAccountCategoryAsValidValues(string source)
            {
                StringBuilder query = new StringBuilder();
                // AppendFormat with no arguments and no braces acts like Append here. Each
                // fragment starts with a space, so the pieces join into valid SQL.
                query.AppendFormat(" SELECT");
                query.AppendFormat(" AbsId,");
                query.AppendFormat(" Name");
                query.AppendFormat(" FROM");
                query.AppendFormat(" OACG");
                query.AppendFormat(" WHERE");
                query.AppendFormat(" Source = @Source");

                DataLayerCommand rs = new DataLayerCommand(query.ToString());
                rs.AddParameter("@Source", source);

                Dictionary<string, string> result = new Dictionary<string, string>();

                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(rs))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        // Uses Add, so a repeated AbsId throws ArgumentException instead of being
                        // skipped as in GenerateValidValues.
                        result.Add(row.GetValueAsString("AbsId"), row.GetValueAsString("Name"));
                    }
                }

                return result;
            }

            // Intrastat Decl. - Start
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatNatureOfTransactionsAsValidValues()
            {
                // Each public Intrastat getter differs only in the one-letter ConfType it passes
                // to the shared query below.
                return GetIntrastatConfigurationAsValidValues("N");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatStatisticalProcedureAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("S");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatIncotermsAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("I");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatTransportModeAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("T");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatPortOfEntryOrExitAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("E");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatCustomsProcedureAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("P");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatCommodityCodeAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("C");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatSupplementaryUnitAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("M");
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetIntrastatRegionStateAsValidValues()
            {
                return GetIntrastatConfigurationAsValidValues("G");
            }

            /// <summary>
            /// Reads the ODCI rows of one configuration type. AbsEntry is the key, so the stored
            /// value is the entry number and not the code. The description joins code and text, so
            /// a row with Code X1 and Descr Y gives 'X1 - Y'.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static Dictionary<string, string> GetIntrastatConfigurationAsValidValues(string confType)
            {
                StringBuilder query = new StringBuilder();
                query.AppendFormat(" SELECT AbsEntry, Code + ' - ' + Descr AS Description");
                query.AppendFormat(" FROM");
                query.AppendFormat(" ODCI");
                query.AppendFormat(" WHERE");
                query.AppendFormat(" ConfType = @ConfType");

                DataLayerCommand rs = new DataLayerCommand(query.ToString());
                rs.AddParameter("@ConfType", confType);

                Dictionary<string, string> result = new Dictionary<string, string>();

                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(rs))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        // Add throws on a repeated AbsEntry; the reader is still disposed by the
                        // using block.
                        result.Add(row.GetValueAsString("AbsEntry"), row.GetValueAsString("Description"));
                    }
                }

                return result;
            }
            // Intrastat Decl. - End

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetEuCountries()
            {
                // Countries flagged IsEC = 'Y' in the literal OCRY table, keyed by country code.
                // Unlike Countries, this reads columns by name and throws on a repeated code.
                StringBuilder query = new StringBuilder();
                query.AppendFormat(" SELECT Code, Name");
                query.AppendFormat(" FROM");
                query.AppendFormat(" OCRY");
                query.AppendFormat(" WHERE IsEC = 'Y'");

                DataLayerCommand rs = new DataLayerCommand(query.ToString());

                Dictionary<string, string> result = new Dictionary<string, string>();

                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(rs))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        result.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                    }
                }

                return result;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static Dictionary<string, string> GetRegionStateByCountryCodeAsValidValues(string code)
            {
                // Matches ODCI rows only on TextVal equal to the given code, with no ConfType
                // condition, and keys them by AbsEntry with Descr as the name.
                StringBuilder query = new StringBuilder();
                query.AppendFormat(" SELECT AbsEntry AS Code, Descr AS Name");
                query.AppendFormat(" FROM ODCI");
                query.AppendFormat(" WHERE TextVal = @Code");

                DataLayerCommand rs = new DataLayerCommand(query.ToString());
                rs.AddParameter("@Code", code);

                Dictionary<string, string> result = new Dictionary<string, string>();

                using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(rs))
                {
                    foreach (IDataLayerReaderRow row in reader.Rows)
                    {
                        result.Add(row.GetValueAsString("Code"), row.GetValueAsString("Name"));
                    }
                }

                return result;
            }

            /// <summary>
            /// Nested struct of static employee-related lookups that all go through Common's
            /// positional GenerateValidValues path. Its Branches reads Tables.OUBR and is separate
            /// from Common.Branches, which reads Tables.OBPL with filters.
            /// </summary>
            public struct Employee
            {
                public static Dictionary<string, string> Departments
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name FROM {0}", Tables.OUDP)));
                    }
                }

                public static Dictionary<string, string> TerminationReason
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        // reasonID becomes the key and the lowercase name column the description.
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT reasonID AS Code, name AS Name FROM {0}", Tables.OHTR)));
                    }
                }

                public static Dictionary<string, string> Roles
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        // Roles and Teams are ordered by name, so their entries follow description
                        // order rather than ID order.
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT typeID AS Code, name AS Name FROM {0} ORDER BY name", Tables.OHTY)));
                    }
                }

                public static Dictionary<string, string> Teams
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT teamID AS Code, name AS Name FROM {0} ORDER BY name", Tables.OHTM)));
                    }
                }

                public static Dictionary<string, string> Branches
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT Code, Name  FROM {0}", Tables.OUBR)));
                    }
                }

                public static Dictionary<string, string> Position
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT posID AS Code, name AS Name FROM {0}", Tables.OHPS)));
                    }
                }

                public static Dictionary<string, string> Status
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT statusID AS Code, name AS Name FROM {0}", Tables.OHST)));
                    }
                }

                public static Dictionary<string, string> EducationType
                {
                    [MethodImpl(MethodImplOptions.NoInlining)]
                    get
                    {
                        return GenerateValidValues(new DataLayerCommand(string.Format("SELECT edType AS Code, name AS Name FROM {0}", Tables.OHED)));
                    }
                }
            }

        }
    }
}
