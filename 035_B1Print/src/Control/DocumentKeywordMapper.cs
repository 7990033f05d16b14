/*
 * Replaces $[DOCUMENT_...] placeholders in a text with values looked up for one document, matching
 * the tags regardless of case. ReplaceSpecialDocumentKeywords runs a fixed chain of replacers,
 * each passing its output to the next. A replacer queries only when its tag is present, and it
 * does so through GetData, which loads one Data row on first use and reuses it for the rest of the
 * call. The shared _cachedData is cleared before and after the chain, so a loaded row is not
 * carried into the next call. When the table name fails the pattern check, or no row exists, every
 * tag becomes empty text.
 */
using System.Text;
using SBO.DataAccess;
using System.Text.RegularExpressions;

namespace B1Print.Control
{
    public static class DocumentKeywordMapper
    {
        /// <summary>
        /// Input with no tags is returned unchanged and the database is never queried, because
        /// GetData is only reached inside a replacer whose tag matched.
        /// </summary>
        public static string ReplaceSpecialDocumentKeywords(string input, string table, int docEntry)
        {
            // Clearing first is what ties the cache to this table and docEntry, since GetData
            // ignores its arguments once _cachedData is set.
            _cachedData = null;
            // Each replacer matches its whole bracketed tag including the closing bracket, so the
            // short contact tag never matches inside the longer _FIRSTNAME, _LASTNAME or _EX tags.
            input = ReplaceContactPerson(input, table, docEntry);
            input = ReplaceContactPersonFirstName(input, table, docEntry);
            input = ReplaceContactPersonLastName(input, table, docEntry);
            input = ReplaceContactPersonLastNameEx(input, table, docEntry);
            input = ReplaceContactPersonFirstNameEx(input, table, docEntry);
            input = ReplaceContactPersonMiddleName(input, table, docEntry);
            input = ReplaceSeries(input, table, docEntry);
            input = ReplaceSalesEmployee(input, table, docEntry);
            input = ReplaceOwner(input, table, docEntry);
            input = ReplaceShippingType(input, table, docEntry);
            input = ReplacePaymentTerms(input, table, docEntry);
            input = ReplaceProjectName(input, table, docEntry);
            input = ReplaceIndicator(input, table, docEntry);
            input = ReplacePaymentMethod(input, table, docEntry);

            // Dropping the row after the chain stops a later call for another document from
            // reusing it.
            _cachedData = null;

            return input;
        }

        /// <summary>
        /// Substitutes the full contact name, read from the OCPR Name column, for every occurrence
        /// of the tag.
        /// </summary>
        private static string ReplaceContactPerson(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON\]", GetData(table, docEntry).ContactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// Derives a first name by splitting the full contact name at its last space, so "Alpha
        /// Beta Gamma" gives "Alpha Beta". A name with no space is used whole, and an empty name
        /// stays empty.
        /// </summary>
        private static string ReplaceContactPersonFirstName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON_FIRSTNAME\]", RegexOptions.IgnoreCase))
            {
                string contactPerson = GetData(table, docEntry).ContactPerson;
                if (contactPerson.Contains(" "))
                {
                    contactPerson = contactPerson.Substring(0, contactPerson.LastIndexOf(' ')).Trim();
                }
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON_FIRSTNAME\]", contactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// Counterpart of the first-name split that takes the text after the last space, so "Alpha
        /// Beta Gamma" gives "Gamma". A one-word name has no space and is used whole, so it fills
        /// both the first-name and last-name tags.
        /// </summary>
        private static string ReplaceContactPersonLastName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON_LASTNAME\]", RegexOptions.IgnoreCase))
            {
                string contactPerson = GetData(table, docEntry).ContactPerson;
                if (contactPerson.Contains(" "))
                {
                    // Substring starts at the space itself, so Trim is what removes it.
                    contactPerson = contactPerson.Substring(contactPerson.LastIndexOf(' ')).Trim();
                }
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON_LASTNAME\]", contactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// The _EX tags use the separate name columns instead of splitting. When SboVersion.Raw is
        /// not above 881305, those columns are selected as empty strings, so these tags become
        /// empty.
        /// </summary>
        private static string ReplaceContactPersonLastNameEx(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON_LASTNAME_EX\]", RegexOptions.IgnoreCase))
            {
                string contactPerson = GetData(table, docEntry).ContactPersonLastName;
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON_LASTNAME_EX\]", contactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplaceContactPersonFirstNameEx(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON_FIRSTNAME_EX\]", RegexOptions.IgnoreCase))
            {
                string contactPerson = GetData(table, docEntry).ContactPersonFirstName;
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON_FIRSTNAME_EX\]", contactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// The middle name comes only from its own column and has no split-based variant.
        /// </summary>
        private static string ReplaceContactPersonMiddleName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_CONTACTPERSON_MIDDLENAME\]", RegexOptions.IgnoreCase))
            {
                string contactPerson = GetData(table, docEntry).ContactPersonMiddleName;
                input = Regex.Replace(input, @"\$\[DOCUMENT_CONTACTPERSON_MIDDLENAME\]", contactPerson, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// The series name is resolved through NNM1, joined on the series and on the object code
        /// derived from the table in GetFromDatabase.
        /// </summary>
        private static string ReplaceSeries(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, "\\$\\[DOCUMENT_SERIES\\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_SERIES\]", GetData(table, docEntry).Series, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplaceSalesEmployee(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_SALESEMPLOYEE\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_SALESEMPLOYEE\]", GetData(table, docEntry).SalesEmployee, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplaceOwner(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_OWNER\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_OWNER\]", GetData(table, docEntry).Owner, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplaceShippingType(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_SHIPPINGTYPE\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_SHIPPINGTYPE\]", GetData(table, docEntry).ShippingType, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplacePaymentTerms(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_PAYMENTTERMS\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_PAYMENTTERMS\]", GetData(table, docEntry).PaymentTerms, RegexOptions.IgnoreCase);
            }
            return input;
        }
        /// <summary>
        /// Filled from the column aliased DOCUMENT_PROJECT, not from an alias named like the tag.
        /// </summary>
        private static string ReplaceProjectName(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_PROJECTNAME\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_PROJECTNAME\]", GetData(table, docEntry).ProjectName, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplaceIndicator(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_INDICATOR\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_INDICATOR\]", GetData(table, docEntry).Indicator, RegexOptions.IgnoreCase);
            }
            return input;
        }
        private static string ReplacePaymentMethod(string input, string table, int docEntry)
        {
            if (Regex.IsMatch(input, @"\$\[DOCUMENT_PAYMENTMETHOD\]", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, @"\$\[DOCUMENT_PAYMENTMETHOD\]", GetData(table, docEntry).PaymentMethod, RegexOptions.IgnoreCase);
            }
            return input;
        }


        /// <summary>
        /// Row shared by all replacers during one ReplaceSpecialDocumentKeywords call. Null means
        /// it has not been loaded yet.
        /// </summary>
        private static Data _cachedData;
        /// <summary>
        /// Lazy load: the first replacer whose tag is present triggers the query, and later
        /// replacers reuse that result whatever arguments they pass.
        /// </summary>
        private static Data GetData(string table, int docEntry)
        {
            if (_cachedData != null)
            {
                return _cachedData;
            }

            return _cachedData = GetFromDatabase(table, docEntry);
        }

        private static Data GetFromDatabase(string table, int docEntry)
        {
            // A table cannot be passed as a parameter, so its name is spliced into the SQL text
            // and must be a plain identifier, optionally starting with @. A null or other name
            // yields empty values without any query.
            if (table == null || !Regex.IsMatch(table, @"^@?[A-Za-z0-9_]+$"))
            {
                return new Data();
            }

            StringBuilder query = new StringBuilder();

            query.AppendFormat("SELECT ");
            query.AppendFormat("T1.Name AS DOCUMENT_CONTACTPERSON, ");
            // Both branches emit the same three aliases, so the record reads below work either
            // way; only the source of the values differs.
            if (SBO.Enviroment.SboVersion.Raw > 881305)
            {
                query.AppendFormat("T1.FirstName AS DOCUMENT_CONTACTPERSON_FIRSTNAME, ");
                query.AppendFormat("T1.LastName AS DOCUMENT_CONTACTPERSON_LASTNAME, ");
                query.AppendFormat("T1.MiddleName AS DOCUMENT_CONTACTPERSON_MIDDLENAME, ");
            }
            else
            {
                query.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_FIRSTNAME, ");
                query.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_LASTNAME, ");
                query.AppendFormat("'' AS DOCUMENT_CONTACTPERSON_MIDDLENAME, ");
            }
            query.AppendFormat("T2.SeriesName AS DOCUMENT_SERIES, ");
            query.AppendFormat("T3.SlpName AS DOCUMENT_SALESEMPLOYEE, ");
            query.AppendFormat("T4.firstName+' '+T4.lastName AS DOCUMENT_OWNER, ");
            query.AppendFormat("T5.TrnspName AS DOCUMENT_SHIPPINGTYPE, ");
            query.AppendFormat("T6.PymntGroup AS DOCUMENT_PAYMENTTERMS, ");
            query.AppendFormat("T7.PrjName AS DOCUMENT_PROJECT, ");
            query.AppendFormat("T8.Name AS DOCUMENT_INDICATOR, ");
            query.AppendFormat("T9.Descript AS DOCUMENT_PAYMENTMETHOD ");
            query.AppendFormat("FROM {0} T0 ", table);
            // Every join is a LEFT JOIN, so a document that lacks a contact, series, employee or
            // other reference still returns its row, with null in the unmatched columns.
            query.AppendFormat("LEFT JOIN OCPR T1 ON T0.CntctCode = T1.CntctCode ");
            // The series join is also filtered by @objectCode, which is computed from the table
            // name when the parameters are added.
            query.AppendFormat("LEFT JOIN NNM1 T2 ON T0.Series = T2.Series AND T2.ObjectCode = @objectCode ");
            query.AppendFormat("LEFT JOIN OSLP T3 ON T0.SlpCode = T3.SlpCode ");
            query.AppendFormat("LEFT JOIN OHEM T4 ON T0.OwnerCode = T4.empID ");
            query.AppendFormat("LEFT JOIN OSHP T5 ON T0.TrnspCode = T5.TrnspCode ");
            query.AppendFormat("LEFT JOIN OCTG T6 ON T0.GroupNum = T6.GroupNum ");
            query.AppendFormat("LEFT JOIN OPRJ T7 ON T0.Project = T7.PrjCode ");
            query.AppendFormat("LEFT JOIN OIDC T8 ON T0.Indicator = T8.Code ");
            query.AppendFormat("LEFT JOIN OPYM T9 ON T0.PeyMethod = T9.PayMethCod ");
            // docEntry is bound as a parameter, unlike the table name.
            query.AppendFormat("WHERE DocEntry = @docEntry ");

            DataLayerCommand command = new DataLayerCommand(query.ToString());
            command.AddParameter("@objectCode", SBO.ID.ObjectType.GetFromTable(table));
            command.AddParameter("@docEntry", docEntry);
            IDataLayerRecord record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);
            // The finally block closes the record on every path, including the no-row return and
            // any failure while reading values.
            try
            {
                if (!record.HasRow)
                {
                    return new Data();
                }
                else
                {
                    // Arguments follow the Data constructor's order, not the SELECT order, so the
                    // three name-part columns come last.
                    return new Data(record.GetValueAsString("DOCUMENT_CONTACTPERSON"),
                        record.GetValueAsString("DOCUMENT_SERIES"),
                        record.GetValueAsString("DOCUMENT_SALESEMPLOYEE"),
                        record.GetValueAsString("DOCUMENT_OWNER"),
                        record.GetValueAsString("DOCUMENT_SHIPPINGTYPE"),
                        record.GetValueAsString("DOCUMENT_PAYMENTTERMS"),
                        record.GetValueAsString("DOCUMENT_PROJECT"),
                        record.GetValueAsString("DOCUMENT_INDICATOR"),
                        record.GetValueAsString("DOCUMENT_PAYMENTMETHOD"),
                        record.GetValueAsString("DOCUMENT_CONTACTPERSON_FIRSTNAME"),
                        record.GetValueAsString("DOCUMENT_CONTACTPERSON_LASTNAME"),
                        record.GetValueAsString("DOCUMENT_CONTACTPERSON_MIDDLENAME"));
                }
            }
            finally
            {
                record.Close();
            }
        }

        /// <summary>
        /// Immutable holder for one document's resolved texts, with setters private to the
        /// constructors.
        /// </summary>
        class Data
        {
            /// <summary>
            /// Every property starts as empty text, so tags are replaced with empty text when no
            /// row was found.
            /// </summary>
            public Data()
            {
                this.ContactPerson = string.Empty;
                this.ContactPersonFirstName = string.Empty;
                this.ContactPersonLastName = string.Empty;
                this.ContactPersonMiddleName = string.Empty;
                this.Indicator = string.Empty;
                this.Owner = string.Empty;
                this.PaymentMethod = string.Empty;
                this.PaymentTerms = string.Empty;
                this.ProjectName = string.Empty;
                this.SalesEmployee = string.Empty;
                this.Series = string.Empty;
                this.ShippingType = string.Empty;
            }

            public Data(string contactPerson, string series, string salesEmployee, string owner, string shippingType,
                        string paymentTerms, string projectName, string indicator, string paymentMethod, string contactPersonFirstName,
                        string contactPersonLastName, string contactPersonMiddleName)
            {
                this.ContactPerson = contactPerson;
                this.Series = series;
                this.SalesEmployee = salesEmployee;
                this.Owner = owner;
                this.ShippingType = shippingType;
                this.PaymentTerms = paymentTerms;
                this.ProjectName = projectName;
                this.Indicator = indicator;
                this.PaymentMethod = paymentMethod;
                this.ContactPersonFirstName = contactPersonFirstName;
                this.ContactPersonLastName = contactPersonLastName;
                this.ContactPersonMiddleName = contactPersonMiddleName;
            }

            public string ContactPerson { get; private set; }
            public string ContactPersonFirstName { get; private set; }
            public string ContactPersonLastName { get; private set; }
            public string ContactPersonMiddleName { get; private set; }
            public string Series { get; private set; }
            public string SalesEmployee { get; private set; }
            public string Owner { get; private set; }
            public string ShippingType { get; private set; }
            public string PaymentTerms { get; private set; }
            public string ProjectName { get; private set; }
            public string Indicator { get; private set; }
            public string PaymentMethod { get; private set; }
        }
    }
}
