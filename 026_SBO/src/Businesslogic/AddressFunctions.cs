/*
 * Splits free-text addresses into street, number, city, zip code, county, state, country and block
 * using a $-token format string, and builds the reverse: a formatted text for a B1Address using
 * the format tied to a business partner's country in the database. The constructors clear every
 * part and then call DoSplit, which walks the format tokens in order while moving one shared
 * cursor through the address text. Any exception while splitting clears all parts and sets
 * ErrorDuringSplit, and a missing country code is then replaced by a default. The static format
 * lookups read the format from OADF through the country in OCRY, with quoted values escaped by
 * EscapeSqlValue.
 */
using System;
using System.Linq;
using SAPbobsCOM;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Each instance holds the result of one split, and its properties can then be read or
    /// overwritten one by one.
    /// </summary>
    public class AddressFunctions
    {
        /// <summary>
        /// Each part starts as an empty string and stays empty when the format has no token for it;
        /// it is cleared again when splitting fails.
        /// </summary>
        private string _street;
        private string _streetNo;
        private string _city;
        private string _zipCode;
        private string _state;
        private string _county;
        /// <summary>
        /// Country name and two-letter code are kept as a pair: the split and the CountryShort and
        /// CountryLong setters fill one from the other through CountryFunctions.
        /// </summary>
        private string _countryLong;
        private string _countryShort;
        private string _block;
        /// <summary>
        /// Creates a new AddressFunctions.
        /// </summary>
        /// <param name="format">The format to use.</param>
        /// <param name="address">The address to split.</param>
        /// <param name="altSplitString">The character(s) to use for splitting. If null, a space will be used.</param>
        public AddressFunctions(string format, string address, string altSplitString)
        {
            _street = string.Empty;
            _streetNo = string.Empty;
            _city = string.Empty;
            _zipCode = string.Empty;
            _state = string.Empty;
            _county = string.Empty;
            _countryLong = string.Empty;
            _countryShort = string.Empty;
            _block = string.Empty;

            // The country code falls back to "DK" when the address gives none.
            DoSplit(format, address, altSplitString, "DK");
            // A split counts as failed when the resulting country code is empty or longer than two
            // characters, even if no exception was thrown.
            if (_countryShort.Length > 2 || _countryShort == string.Empty)
                ErrorDuringSplit = true;
        }

        /// <summary>
        /// Creates a new AddressFunctions.
        /// </summary>
        /// <param name="format">The format to use.</param>
        /// <param name="address">The address to split.</param>
        /// <param name="altSplitString">The character(s) to use for splitting. If null, a space will be used.</param>
        /// <param name="defaultCountryShort">The country code to use if the country code is missing in the address</param>
        public AddressFunctions(string format, string address, string altSplitString, string defaultCountryShort)
        {
            _street = string.Empty;
            _streetNo = string.Empty;
            _city = string.Empty;
            _zipCode = string.Empty;
            _state = string.Empty;
            _county = string.Empty;
            _countryLong = string.Empty;
            _countryShort = string.Empty;
            _block = string.Empty;

            // The result is only flagged by DoSplit's own checks: an exception, or a country code
            // longer than two characters.
            DoSplit(format, address, altSplitString, defaultCountryShort);
        }

        /// <summary>
        /// Gets an address as a string using data from the database and the context of the business partner
        /// </summary>
        /// <param name="bp">The business partner to get format from.</param>
        /// <param name="address">Address fields.</param>
        /// <returns>A string in the proper format.</returns>
        /// <remarks>Supports:
        ///	$1 Street;
        /// $1[U] Street (Uppered);
        /// $1[O] Street (Lowered);
        /// $1[P] Street (Proper);
        ///	$2 City;
        /// $2[U] City (Uppered);
        /// $2[O] City (Lowered);
        /// $2[P] City (Proper);
        ///	$3 Zip Code;
        /// $3[U] Zip Code (Uppered);
        /// $3[O] Zip Code (Lowered);
        /// $3[P] Zip Code (Proper);
        ///	$4 County;
        /// $4[U] County (Uppered);
        /// $4[O] County (Lowered);
        /// $4[P] County (Proper);
        ///	$5 State;
        /// $5[U] State (Uppered);
        /// $5[O] State (Lowered);
        /// $5[P] State (Proper);
        /// $5[D] State Name (also [UD], [OD], [PD]);
        ///	$6 Country Code;
        /// $6[U] Country Code (Uppered);
        /// $6[O] Country Code (Lowered);
        /// $6[P] Country Code (Proper);
        /// $6[D] Country Name (also [UD], [OD], [PD]);
        ///	$7 Block;
        /// $7[U] Block (Uppered);
        /// $7[O] Block (Lowered);
        /// $7[P] Block (Proper);
        ///	$T StreetNo;
        /// $T[U] StreetNo (Uppered);
        /// $T[O] StreetNo (Lowered);
        /// $T[P] StreetNo (Proper);
        /// $L[...] Join filter - removed from the output;
        /// $N New line.
        ///	</remarks>
        public static string GetAddressAsString(BusinessPartners bp, B1Address address)
        {
            if (bp == null)
                throw new ArgumentNullException("bp");
            if (address == null)
                throw new ArgumentNullException("address");

            // The address's own country code wins, and the business partner's country is used only
            // when it is null or empty.
            var countryCode = !string.IsNullOrEmpty(address.CountryCode) ? address.CountryCode : bp.Country;
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            // Values go into the query text with their single quotes doubled by EscapeSqlValue.
            var countryName = dataLayer.GetValueAsString("SELECT Name FROM OCRY WHERE Code = '" + EscapeSqlValue(countryCode) + "'");
            // The state name is looked up from the address's own state code, as $5 shows it.
            var stateName = dataLayer.GetValueAsString("SELECT Name FROM OCST WHERE Code = '" + EscapeSqlValue(address.StateCode) + "' AND Country = '" + EscapeSqlValue(countryCode) + "'");
            // The format comes from the country stored on the business partner record, not from
            // the address's country code.
            var format = GetFormatByBusinessPartner(bp.CardCode);
            // Removes each $L[...] block up to the first "]" after it, so "$1$L[, ]$2" becomes
            // "$1$2" before any field is inserted.
            while (format.Contains("$L["))
            {
                var indexOfStart = format.IndexOf("$L[");
                var indexOfEnd = format.IndexOf("]", indexOfStart);
                format = format.Remove(indexOfStart, indexOfEnd - indexOfStart + 1);
                
            }
            // Each field's bracketed tokens are replaced before the bare token, because replacing
            // "$1" first would turn "$1[U]" into the street followed by a literal "[U]".
            format = format.Replace("$1[P]", ToFirstCase(address.Street));
            format = format.Replace("$1[U]", address.Street.ToUpperInvariant());
            format = format.Replace("$1[O]", address.Street.ToLowerInvariant());
            format = format.Replace("$1", address.Street);
            format = format.Replace("$2[P]", ToFirstCase(address.City));
            format = format.Replace("$2[U]", address.City.ToUpperInvariant());
            format = format.Replace("$2[O]", address.City.ToLowerInvariant());
            format = format.Replace("$2", address.City);
            format = format.Replace("$3[P]", ToFirstCase(address.ZipCode));
            format = format.Replace("$3[U]", address.ZipCode.ToUpperInvariant());
            format = format.Replace("$3[O]", address.ZipCode.ToLowerInvariant());
            format = format.Replace("$3", address.ZipCode);
            format = format.Replace("$4[P]", ToFirstCase(address.County));
            format = format.Replace("$4[U]", address.County.ToUpperInvariant());
            format = format.Replace("$4[O]", address.County.ToLowerInvariant());
            format = format.Replace("$4", address.County);
            format = format.Replace("$7[P]", ToFirstCase(address.Block));
            format = format.Replace("$7[U]", address.Block.ToUpperInvariant());
            format = format.Replace("$7[O]", address.Block.ToLowerInvariant());
            format = format.Replace("$7", address.Block);
            // These state tokens use the state code; the [D] forms below use the name read from
            // OCST.
            format = format.Replace("$5[P]", ToFirstCase(address.StateCode)); 
            format = format.Replace("$5[U]", address.StateCode.ToUpperInvariant());
            format = format.Replace("$5[O]", address.StateCode.ToLowerInvariant());
            // "$5[P]" does not match inside "$5[PD]", because its "]" must follow the P directly,
            // so the [PD] form is still intact at this point.
            format = format.Replace("$5[PD]", ToFirstCase(stateName));
            format = format.Replace("$5[UD]", stateName.ToUpperInvariant());
            format = format.Replace("$5[OD]", stateName.ToLowerInvariant());
            format = format.Replace("$5[D]", stateName);
            format = format.Replace("$5", address.StateCode);
            format = format.Replace("$6[P]", ToFirstCase(countryCode));
            if (countryCode != null)
            {
                format = format.Replace("$6[U]", countryCode.ToUpperInvariant());
                format = format.Replace("$6[O]", countryCode.ToLowerInvariant());
            }
            format = format.Replace("$6[PD]", ToFirstCase(countryName));
            format = format.Replace("$6[UD]", countryName.ToUpperInvariant());
            format = format.Replace("$6[OD]", countryName.ToLowerInvariant());
            format = format.Replace("$6[D]", countryName);
            // The bare $6 gets the code only after every bracketed country form has been handled.
            format = format.Replace("$6", countryCode);
            format = format.Replace("$T[P]", ToFirstCase(address.StreetNo));
            format = format.Replace("$T[U]", address.StreetNo.ToUpperInvariant());
            format = format.Replace("$T[O]", address.StreetNo.ToLowerInvariant());
            format = format.Replace("$T", address.StreetNo);
            // $N becomes the platform newline, which on Windows is "\r\n", the same break DoSplit
            // steps over after a field followed by $N.
            format = format.Replace("$N", Environment.NewLine);
            return format;
        }

        /// <summary>
        /// Reads the address from left to right, with index marking where the next field starts.
        /// Each token reads up to the next altSplitString, up to the next "\r" when the following
        /// token is $N, or to the end when it is the last token. Example: format "$1 $T$N$3 $2"
        /// with address "Main 5\r\n1000 Town" and a space separator gives street "Main", number
        /// "5", zip "1000" and city "Town".
        /// </summary>
        private void DoSplit(string format, string address, string altSplitString, string defaultCountryShort)
        {
            if (string.IsNullOrEmpty(altSplitString))
                altSplitString = " ";

            // Reset here so that a previous failure is not carried into this split.
            ErrorDuringSplit = false;
            try
            {
                if (string.IsNullOrEmpty(format))
                    throw new ArgumentException("AddressFormat String was empty");
                // Splitting on "$" and dropping empty entries gives one field per token, which for
                // the example is "1 ", "T", "N", "3 ", "2"; text after a token stays in its field.
                var fields = format.Split(new[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                var index = 0;
                for (var x = 0; x < fields.Length; x++)
                {
                    // Only the first character after trimming picks the case, so "1[U]" is read as
                    // a street; a field that is empty after trimming makes Substring throw and the
                    // split fails.
                    var firstLetter = fields[x].Trim().Substring(0, 1);
	                switch (firstLetter)
	                {
						case "1":
							// The last token takes everything that is left of the address.
							if (x == fields.Length - 1)
							{
								_street = address.Substring(index);
								break;
							}
							// The comparison is exact, so the line break is used only when the
							// next field is just "N", as in "...$N$3"; a field such as "N " falls
							// through to the separator search below.
							if (fields[x + 1] == "N")
							{
								var streetIndexNew = address.IndexOf("\r", index);
								_street = address.Substring(index, streetIndexNew - index);
								// The cursor is left on the "\r". The "N" case then steps over
								// the whole "\r\n".
								index = streetIndexNew;
							}
							else
							{
								// If no separator follows, IndexOf returns -1, Substring gets a
								// negative length and throws, and the catch block handles it. In
								// the example the space at position 4 gives street "Main" and
								// moves index to 5, past the separator.
								var streetIndex = address.IndexOf(altSplitString, index);
								_street = address.Substring(index, streetIndex - index);
								index = streetIndex + altSplitString.Length;
							}
							break;
	                    // Street number, city, zip code, state, county and block below follow the
	                    // same three-way rule as the street.
	                    case "T":
							if (x == fields.Length - 1)
							{
								_streetNo = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var streetIndexNew = address.IndexOf("\r", index);
								_streetNo = address.Substring(index, streetIndexNew - index);
								index = streetIndexNew;
							}
							else
							{
								var streetIndex = address.IndexOf(altSplitString, index);
								_streetNo = address.Substring(index, streetIndex - index);
								index = streetIndex + altSplitString.Length;
							}
							break;
		                case "2":
							if (x == fields.Length - 1)
							{
								_city = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var cityIndexNew = address.IndexOf("\r", index);
								_city = address.Substring(index, cityIndexNew - index);
								index = cityIndexNew;
							}
							else
							{
								var cityIndex = address.IndexOf(altSplitString, index);
								_city = address.Substring(index, cityIndex - index);
								index = cityIndex + altSplitString.Length;
							}
							break;
		                case "3":
							if (x == fields.Length - 1)
							{
								_zipCode = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var zipCodeIndexNew = address.IndexOf("\r", index);
								_zipCode = address.Substring(index, zipCodeIndexNew - index);
								index = zipCodeIndexNew;
							}
							else
							{
								var zipCodeIndex = address.IndexOf(altSplitString, index);
								_zipCode = address.Substring(index, zipCodeIndex - index);
								index = zipCodeIndex + altSplitString.Length;
							}
							break;
		                case "5":
							if (x == fields.Length - 1)
							{
								_state = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var stateIndexNew = address.IndexOf("\r", index);
								_state = address.Substring(index, stateIndexNew - index);
								index = stateIndexNew;
							}
							else
							{
								var stateIndex = address.IndexOf(altSplitString, index);
								_state = address.Substring(index, stateIndex - index);
								index = stateIndex + altSplitString.Length;
							}
							break;
		                case "4":
							if (x == fields.Length - 1)
							{
								_county = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var countyIndexNew = address.IndexOf("\r", index);
								_county = address.Substring(index, countyIndexNew - index);
								index = countyIndexNew;
							}
							else
							{
								var countyIndex = address.IndexOf(altSplitString, index);
								_county = address.Substring(index, countyIndex - index);
								index = countyIndex + altSplitString.Length;
							}
							break;
		                // The country text is cut out the same way into countryPart and then
		                // interpreted according to the token.
		                case "6":
							string countryPart;
							if (x == fields.Length - 1)
							{
								countryPart = address.Substring(index);
							}
							else if (fields[x + 1] == "N")
							{
								var countryIndexNew = address.IndexOf("\r", index);
								countryPart = address.Substring(index, countryIndexNew - index);
								index = countryIndexNew;
							}
							else
							{
								var countryIndex = address.IndexOf(altSplitString, index);
								countryPart = address.Substring(index, countryIndex - index);
								index = countryIndex + altSplitString.Length;
							}
				            // A token such as "6[D]" means the text is a country name whose code
				            // is looked up; otherwise the text is taken as the code and the name
				            // is looked up with "UK" as the second argument.
				            if (fields[x].Contains("D"))
				            {
					            _countryLong = countryPart;
					            _countryShort = CountryFunctions.GetCodeFromName(countryPart);
				            }
				            else
				            {
					            _countryLong = CountryFunctions.GetNameFromCode(countryPart, "UK");
					            _countryShort = countryPart;
				            }
				            break;
		                case "7":
							if (x == fields.Length - 1)
							{
								_block = address.Substring(index);
								break;
							}
							if (fields[x + 1] == "N")
							{
								var blockIndexNew = address.IndexOf("\r", index);
								_block = address.Substring(index, blockIndexNew - index);
								index = blockIndexNew;
							}
							else
							{
								var blockIndex = address.IndexOf(altSplitString, index);
								_block = address.Substring(index, blockIndex - index);
								index = blockIndex + altSplitString.Length;
							}
							break;
		                case "N":
							// Steps over the "\r\n" where the previous field stopped.
							index += 2;
			                break;
						// Any other token, such as L, is ignored and does not move the cursor, so
						// its text is not consumed from the address.
						default:
							break;
	                }
                }
            }
            catch (Exception ex)
            {
                // On any failure every part is cleared, so callers never see a half-filled split,
                // and the message is kept in ErrorDescription.
                _block = string.Empty;
                _city = string.Empty;
                _countryLong = string.Empty;
                _countryShort = string.Empty;
                _county = string.Empty;
                _state = string.Empty;
                _street = string.Empty;
                _streetNo = string.Empty;
                _zipCode = string.Empty;
                ErrorDuringSplit = true;
                ErrorDescription = ex.Message;
            }

            // The default is applied after the catch too, so a failed split still ends with the
            // default country code but an empty CountryLong.
            if (_countryShort == string.Empty)
                _countryShort = defaultCountryShort;
            // A country code longer than two characters, for example a full name read by a plain
            // $6 token, marks the split as failed without clearing the parts.
            if (_countryShort.Length > 2)
                ErrorDuringSplit = true;
        }

        #region Properties

        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }
        public string StreetNo
        {
            get { return _streetNo; }
            set { _streetNo = value; }
        }
        public string City
        {
            get { return _city; }
            set { _city = value; }
        }
        public string ZipCode
        {
            get { return _zipCode; }
            set { _zipCode = value; }
        }
        public string Block
        {
            get { return _block; }
            set { _block = value; }
        }
        /// <summary>
        /// Setting the code also replaces the name through a lookup, which keeps the pair
        /// consistent.
        /// </summary>
        public string CountryShort
        {
            get { return _countryShort; }
            set
            {
                _countryShort = value;
                _countryLong = CountryFunctions.GetNameFromCode(value, "UK");
            }
        }
        /// <summary>
        /// Setting the name replaces the code with the looked-up code.
        /// </summary>
        public string CountryLong
        {
            get { return _countryLong; }
            set
            {
                _countryLong = value;
                _countryShort = CountryFunctions.GetCodeFromName(value);
            }
        }
        public string County
        {
            get { return _county; }
            set { _county = value; }
        }

        /// <summary>
        /// Gets or sets the state. This state name will not be translated (so it is not possible to enter
        /// the state code and get back the state name like it is possible with the other properties).
        /// </summary>
        /// <value>The state.</value>
        public string State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Set only by DoSplit and the first constructor; it is true when parsing threw or when the
        /// country code fails the length checks.
        /// </summary>
        public bool ErrorDuringSplit { get; private set; }
        /// <summary>
        /// Holds the exception message of a failed split, and stays null when the split failed only
        /// on the country code checks.
        /// </summary>
        public string ErrorDescription { get; private set; }

        #endregion

        /// <summary>
        /// OCRY.AddrFormat points at the OADF row whose Format is returned for the given country
        /// code.
        /// </summary>
        public static string GetFormatByCountry(string countryCode)
        {
            const string query = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code WHERE T1.Code = '" +
                                 "{0}" +
                                 "'";
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return dataLayer.GetValueAsString(query.Replace("{0}", EscapeSqlValue(countryCode)));
        }

        /// <summary>
        /// Goes from the business partner's country in OCRD to the format; the N prefix marks the
        /// literal as Unicode, and quotes in the card code are doubled.
        /// </summary>
        public static string GetFormatByBusinessPartner(string cardCode)
        {
            const string query = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country WHERE T2.CardCode = N'" +
                                 "{0}" +
                                 "'";
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return dataLayer.GetValueAsString(query.Replace("{0}", cardCode.Replace("'","''")));
        }

        /// <summary>
        /// Finds the document's header table from its type, then follows the document's CardCode to
        /// the business partner, its country and that country's format.
        /// </summary>
        public static string GetFormatByDocument(int docEntry, BoObjectTypes docType)
        {
            var detableName = DI.B1BusinessObjects.Documents.GetTableNameFromDocumentType(docType);
            // docEntry is an integer, so it is written directly into the quoted literal.
            var query = "SELECT T0.Format FROM OADF T0 JOIN OCRY T1 ON T1.AddrFormat = T0.Code JOIN OCRD T2 ON T1.Code=T2.Country JOIN "+ detableName+" T3 ON T3.CardCode = T2.CardCode WHERE T3.DocEntry = '" +
                                 docEntry +
                                 "'";
            var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
            return dataLayer.GetValueAsString(query);
        }

        /// <summary>
        /// Doubles single quotes so that a value stays inside its SQL string literal, for example
        /// "O'Brien" becomes "O''Brien"; null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Lowercases the text, capitalizes the first letter of each space-separated word and joins
        /// the words with single spaces, so "  nEW   york" becomes "New York".
        /// </summary>
        private static string ToFirstCase(string stringValue)
        {
            stringValue = stringValue.ToLowerInvariant();
            var stringParts = stringValue.Split(new[] {' '});
            stringValue = string.Empty;
            var isFirst = true;
            // Empty parts from leading, trailing or repeated spaces are skipped, which drops those
            // extra spaces from the result.
            foreach (var stringPart in stringParts.Where(stringPart => stringPart.Length > 0))
            {
                // Only words after the first get a space in front.
                if (isFirst)
                {
                    stringValue += stringPart.Substring(0, 1).ToUpperInvariant() + stringPart.Substring(1);
                    isFirst = false;
                }
                else
                    stringValue += " " + stringPart.Substring(0, 1).ToUpperInvariant() + stringPart.Substring(1);
            }
            return (stringValue);
        }
    }
}
