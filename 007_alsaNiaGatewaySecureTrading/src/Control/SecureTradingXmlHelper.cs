/*
 * Builds the XML request documents for a card payment gateway and turns the gateway's XML replies
 * into model objects. Every request builder passes a lambda of body elements to
 * GetXmlAsStringWithWrapper. That method wraps the elements in a requestblock root that carries
 * the fixed version, the login's username as alias, and a request type of AUTH, REFUND,
 * TRANSACTIONQUERY or TRANSACTIONUPDATE. The login details given to the constructor are the only
 * state the methods share. Replies are read in one of two ways: by walking XDocument elements by
 * hand, where any missing element leaves a default value, or through XmlSerializer for search and
 * update replies. Address, postcode and security-code result codes are turned into text by two
 * private helpers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using alsaNia.Gateway.SecureTrading.Model;

namespace alsaNia.Gateway.SecureTrading.Control
{
    /// <summary>
    /// Keeps one set of login details for its whole life and has no other field that changes. Each
    /// public method builds one request string or parses one reply string on its own, so the
    /// methods can be called in any order and as often as needed.
    /// </summary>
    public class SecureTradingXmlHelper
    {
        /// <summary>
        /// Read by every request builder. Username goes into the alias element, and SiteReference
        /// and AccounttypeDescription go into the operation or filter blocks. The constructor does
        /// not check this value, so a null login only fails with a NullReferenceException when a
        /// builder first reads it. The parse methods never read it.
        /// </summary>
        private readonly SecureTradingLoginDetails _secureTradingLogin;
        /// <summary>
        /// Written into the version attribute of the requestblock root of every request that this
        /// class builds.
        /// </summary>
        private const string Version = "3.67";

        public SecureTradingXmlHelper(SecureTradingLoginDetails secureTradingLogin)
        {
            _secureTradingLogin = secureTradingLogin;
        }

        /// <summary>
        /// Builds an AUTH request that sends the full card (pan, expiry date, security code and
        /// card type) together with the billing address, name and telephone. The amount is fixed at
        /// one base unit, and the settlement block has a due date of today and a literal
        /// settlestatus of 2. The top-level body order is merchant, operation, billing, settlement.
        /// The payment and name blocks sit inside billing, ahead of the amount.
        /// </summary>
        public string GetXmlToStoreCreditCardInformationInCardStoreUsingAuth(SecureTradingCardStoreRequest secureTradingCardStoreRequest)
        {
            string phoneType;
            // Maps the phone type to the one-letter code written into the telephone type
            // attribute: Home becomes H, Mobile becomes M and Work becomes W. Any other value
            // throws ArgumentOutOfRangeException before any XML is built, so a bad phone type
            // never produces a partial request.
            switch (secureTradingCardStoreRequest.PhoneType)
            {
                case PhoneType.Home:
                    phoneType = "H";
                    break;
                case PhoneType.Mobile:
                    phoneType = "M";
                    break;
                case PhoneType.Work:
                    phoneType = "W";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("PhoneType [" + secureTradingCardStoreRequest.PhoneType + "] is unknown");
            }

            // The amount element always carries the integer 1. The other builders get base units
            // by multiplying the amount by 100, so on that scale this is one hundredth of the
            // currency unit, whatever the currency code is.
            int amountInBaseUnits = 1;

            // The lambda is run only once, inside GetXmlAsStringWithWrapper, so the request's
            // properties are read at that moment. A null string property becomes an empty element,
            // because XElement accepts null content. A null CurrencyCode, or a null CardType if
            // that property can be null, makes the XAttribute constructor throw
            // ArgumentNullException. The settle due date uses DateTime.Today, so it is the local
            // date of the machine at the time of the call.
            string xmlRequest = GetXmlAsStringWithWrapper("AUTH",
                () => new object[]
                {
                    new XElement("merchant",  
                        new XElement("orderreference", secureTradingCardStoreRequest.CustomReference)),

                    new XElement("operation",
                        new XElement("sitereference", _secureTradingLogin.SiteReference),
                        new XElement("accounttypedescription", _secureTradingLogin.AccounttypeDescription)), 

                    new XElement("billing",
                        new XElement("premise", secureTradingCardStoreRequest.Premise),
                        new XElement("street", secureTradingCardStoreRequest.Street),
                        new XElement("town", secureTradingCardStoreRequest.City),
                        new XElement("county", secureTradingCardStoreRequest.County),
                        new XElement("country", secureTradingCardStoreRequest.Country),
                        new XElement("postcode", secureTradingCardStoreRequest.ZipCode),
                        new XElement("email", secureTradingCardStoreRequest.Email),
                        new XElement("telephone", new XAttribute("type", phoneType), secureTradingCardStoreRequest.PhoneNumber),
                        new XElement("payment",
                            new XAttribute("type", secureTradingCardStoreRequest.CardType),
                            new XElement("pan", secureTradingCardStoreRequest.CardNumber),
                            new XElement("expirydate", secureTradingCardStoreRequest.ExpirationDate),
                            new XElement("securitycode", secureTradingCardStoreRequest.SecurityCode)),

                        new XElement("name",
                            new XElement("prefix", secureTradingCardStoreRequest.PrefixName),
                            new XElement("first", secureTradingCardStoreRequest.FirstName),
                            new XElement("middle", secureTradingCardStoreRequest.MiddleName),
                            new XElement("last", secureTradingCardStoreRequest.LastName),
                            new XElement("suffix", secureTradingCardStoreRequest.SuffixName)),

                        new XElement("amount", new XAttribute("currencycode", secureTradingCardStoreRequest.CurrencyCode), amountInBaseUnits)),

                    new XElement("settlement",
                        new XElement("settleduedate", DateTime.Today.ToString("yyyy-MM-dd")),
                        new XElement("settlestatus", 2))
                });
            
            return xmlRequest;
        }

        /// <summary>
        /// Builds a TRANSACTIONQUERY request whose body is a single filter element, with one child
        /// for each search value that is set. Null and empty strings are both left out. For
        /// example, if only OrderReference is "ORD1" and the login has a site reference, the filter
        /// holds orderreference followed by sitereference. If nothing is set and the login has no
        /// site reference, the filter element is empty.
        /// </summary>
        public string GetXmlToSearch(SecureTradingSearchRequest secureTradingSearch)
        {
            string xmlRequest = GetXmlAsStringWithWrapper("TRANSACTIONQUERY",
                () =>
                {
                    // The criteria are collected in a list so that only supplied values become
                    // elements. Their order in the XML follows the order of the checks below, not
                    // the order in which the caller set the properties.
                    List<object> searchCriteria = new List<object>();
                    if (!String.IsNullOrEmpty(secureTradingSearch.AccountTypeDescription))
                    {
                        searchCriteria.Add(new XElement("accounttypedescription", secureTradingSearch.AccountTypeDescription));
                    }

                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingLastName))
                    {
                        searchCriteria.Add(new XElement("billinglastname", secureTradingSearch.BillingLastName));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingEmail))
                    {
                        searchCriteria.Add(new XElement("billingemail", secureTradingSearch.BillingEmail));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingFirstName))
                    {
                        searchCriteria.Add(new XElement("billingfirstname", secureTradingSearch.BillingFirstName));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingZipCode))
                    {
                        // The element name here is billingpostcode, although the property is
                        // called BillingZipCode.
                        searchCriteria.Add(new XElement("billingpostcode", secureTradingSearch.BillingZipCode));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingPremise))
                    {
                        searchCriteria.Add(new XElement("billingpremise", secureTradingSearch.BillingPremise));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.BillingStreet))
                    {
                        searchCriteria.Add(new XElement("billingstreet", secureTradingSearch.BillingStreet));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.CurrencyCode))
                    {
                        // The currency code goes out under the element name currencyiso3a, not
                        // under the property name.
                        searchCriteria.Add(new XElement("currencyiso3a", secureTradingSearch.CurrencyCode));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.CustomerIp))
                    {
                        searchCriteria.Add(new XElement("customerip", secureTradingSearch.CustomerIp));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.EndTimeStamp))
                    {
                        searchCriteria.Add(new XElement("endtimestamp", secureTradingSearch.EndTimeStamp));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.OrderReference))
                    {
                        searchCriteria.Add(new XElement("orderreference", secureTradingSearch.OrderReference));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.Pan))
                    {
                        searchCriteria.Add(new XElement("pan", secureTradingSearch.Pan));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.PaymentTypeDescription))
                    {
                        searchCriteria.Add(new XElement("paymenttypedescription", secureTradingSearch.PaymentTypeDescription));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.RequestTypeDescription))
                    {
                        searchCriteria.Add(new XElement("requesttypedescription", secureTradingSearch.RequestTypeDescription));
                    }
                    // The site reference comes from the login details rather than from the search
                    // request. It is added only when the login has one, and it sits between
                    // requesttypedescription and subscriptionnumber.
                    if (!String.IsNullOrEmpty(_secureTradingLogin.SiteReference))
                    {
                        searchCriteria.Add(new XElement("sitereference", _secureTradingLogin.SiteReference));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.SubscriptionNumber))
                    {
                        searchCriteria.Add(new XElement("subscriptionnumber", secureTradingSearch.SubscriptionNumber));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.StartTimeStamp))
                    {
                        searchCriteria.Add(new XElement("starttimestamp", secureTradingSearch.StartTimeStamp));
                    }
                    if (!String.IsNullOrEmpty(secureTradingSearch.TransactionReference))
                    {
                        searchCriteria.Add(new XElement("transactionreference", secureTradingSearch.TransactionReference));
                    }

                    // The list is turned into an array, so XElement receives each criterion as a
                    // separate child. An empty list gives a filter element with no children rather
                    // than no filter element.
                    return new[] { new XElement("filter", searchCriteria.ToArray()) };
                });

            return xmlRequest;
        }

        /// <summary>
        /// Builds an AUTH request that points at an earlier transaction through
        /// parenttransactionreference. It uses the fixed order reference "Account check", an amount
        /// of one base unit, and a settlement due today with a literal settlestatus of 2. No card
        /// or billing address data is sent. The parent reference is the only link to earlier data.
        /// </summary>
        public string GetXmlToAccountCheck(SecureTradingAccountCheckRequest accountCheckRequest)
        {
            // Always one base unit. With the ×100 scaling used by the amount-based builders, this
            // is one hundredth of the currency unit.
            int amountInBaseUnits = 1;

            string xmlRequest = GetXmlAsStringWithWrapper("AUTH",
                () => new object[]
                {
                    new XElement("merchant",  
                        new XElement("orderreference", "Account check")),

                    new XElement("operation",
                        new XElement("accounttypedescription", _secureTradingLogin.AccounttypeDescription),
                        new XElement("parenttransactionreference", accountCheckRequest.ParentTransactionReference),
                        new XElement("sitereference", _secureTradingLogin.SiteReference)), 

                    new XElement("billing",
                        new XElement("amount", new XAttribute("currencycode", accountCheckRequest.CurrencyCode), amountInBaseUnits)),

                    new XElement("settlement",
                        new XElement("settleduedate", DateTime.Today.ToString("yyyy-MM-dd")),
                        new XElement("settlestatus",  2))
                    });

            return xmlRequest;
        }

        /// <summary>
        /// Builds an AUTH request for a given amount against a parent transaction. Unlike the
        /// card-store and account-check builders, this one takes the settle status from the caller
        /// and writes the settle due date only when one was set.
        /// </summary>
        public string GetXmlToAuthorizeAndOrSettle(SecureTradingAuthorizeAndOrSettleRequest secureTradingAuthorizeRequest)
        {
            // Rounds to two decimal places, with midpoints rounded away from zero, before scaling.
            // For example, 19.999 rounds to 20.00 and becomes 2000 base units. A value with more
            // than two decimals is rounded here rather than cut off by the int cast that follows.
            var amount = Math.Round(secureTradingAuthorizeRequest.Amount, 2, MidpointRounding.AwayFromZero);
            // Moves the amount to whole hundredths, which is the form the amount element expects.
            // For example, 12.50 becomes 1250. The parse methods reverse this by dividing by 100.
            int amountInBaseUnits = (int)(amount * 100);

            string xmlRequest = GetXmlAsStringWithWrapper("AUTH",
                () =>
                {
                    // Holds the optional settleduedate element. XElement flattens an enumerable
                    // passed as content, so an empty list adds nothing and the settlement block
                    // then holds only settlestatus. When the date is present, it comes before
                    // settlestatus.
                    var settleTags = new List<object>();
                    // DateTime.MinValue means "not set". An unassigned DateTime property equals
                    // MinValue, so a caller who never sets SettleDueDate gets no settleduedate
                    // element.
                    if (secureTradingAuthorizeRequest.SettleDueDate != DateTime.MinValue)
                        settleTags.Add(new XElement("settleduedate", secureTradingAuthorizeRequest.SettleDueDate.ToString("yyyy-MM-dd")));
                    
                    // The settlestatus value is written exactly as SettleStatus holds it, and the
                    // account type description comes from the login, unlike in the refund builder.
                    return new object[]
                        {
                            new XElement("merchant",
                                new XElement("orderreference", secureTradingAuthorizeRequest.OrderReference)),

                            new XElement("operation",
                                new XElement("accounttypedescription", _secureTradingLogin.AccounttypeDescription),
                                new XElement("parenttransactionreference", secureTradingAuthorizeRequest.ParentTransactionReference),
                                new XElement("sitereference", _secureTradingLogin.SiteReference)),

                            new XElement("billing",
                                new XElement("amount", new XAttribute("currencycode", secureTradingAuthorizeRequest.CurrencyCode), amountInBaseUnits)),

                            new XElement("settlement",
                                settleTags,
                                new XElement("settlestatus", secureTradingAuthorizeRequest.SettleStatus))
                        }; }
            );

            return xmlRequest;
        }

        /// <summary>
        /// Builds a TRANSACTIONUPDATE request that picks one transaction by the login's site
        /// reference and the request's TransactionReference. Its updates block sets settlestatus to
        /// the literal 3. No amount or billing data is sent.
        /// </summary>
        public string GetXmlToCancelSettlement(SecureTradingCancelTransactionRequest secureTradingAuthorizeRequest)
        {
            string xmlRequest = GetXmlAsStringWithWrapper("TRANSACTIONUPDATE",
                () => new object[]
                {
                    new XElement("filter",
                        new XElement("sitereference", _secureTradingLogin.SiteReference),
                        new XElement("transactionreference", secureTradingAuthorizeRequest.TransactionReference)),

                    new XElement("updates",
                        new XElement("settlement",
                            new XElement("settlestatus", 3)))
                });

            return xmlRequest;
        }

        /// <summary>
        /// Builds a TRANSACTIONUPDATE request for the given transaction reference that changes only
        /// the merchant order reference. The new value is "DELETED_" followed by the current local
        /// time in the invariant culture's default pattern: month/day/year, then 24-hour time with
        /// seconds. No other field of the stored card is touched by this request.
        /// </summary>
        public string GetXmlToUpdateCardActiveStatus(string creditCardTransactionReference)
        {
            string xmlRequest = GetXmlAsStringWithWrapper("TRANSACTIONUPDATE",
                () => new object[]
                {
                    new XElement("filter",
                        new XElement("sitereference", _secureTradingLogin.SiteReference),
                        new XElement("transactionreference", creditCardTransactionReference)),

                    new XElement("updates",
                        new XElement("merchant",
                            new XElement("orderreference", "DELETED_" + DateTime.Now.ToString(CultureInfo.InvariantCulture))))
                });

            return xmlRequest;
        }

        /// <summary>
        /// Builds a REFUND request against a parent transaction, for the given amount and currency.
        /// No settlement block is sent, unlike the AUTH builders.
        /// </summary>
        public string GetXmlToRefund(SecureTradingRefundRequest secureTradingRefundRequest)
        {
            // Uses the same rounding and ×100 scaling as the authorise builder. For example,
            // 19.999 becomes 20.00 and then 2000 base units.
            var amount = Math.Round(secureTradingRefundRequest.Amount, 2, MidpointRounding.AwayFromZero);
            int amountInBaseUnits = (int)(amount * 100);

            string xmlRequest = GetXmlAsStringWithWrapper("REFUND",
                () => new object[]
                {
                    new XElement("merchant",
                        new XElement("orderreference", secureTradingRefundRequest.OrderReference)),

                    new XElement("operation",
                        new XElement("accounttypedescription", secureTradingRefundRequest.Cft ? "CFT" : _secureTradingLogin.AccounttypeDescription),
                        new XElement("parenttransactionreference", secureTradingRefundRequest.ParentTransactionReference),
                        new XElement("sitereference", _secureTradingLogin.SiteReference)),

                    new XElement("billing",
                        new XElement("amount", new XAttribute("currencycode", secureTradingRefundRequest.CurrencyCode), amountInBaseUnits))
                });

            return xmlRequest;
        }

        /// <summary>
        /// Builds an AUTH request that repeats the billing, name and telephone details, with the
        /// earlier card transaction as parenttransactionreference. No payment element is sent, so
        /// the pan, expiry date and security code are not sent again. The operation children come
        /// in the order sitereference, parenttransactionreference, accounttypedescription. The
        /// amount and settlement values are the same as in the store builder.
        /// </summary>
        public string GetXmlToUpdateCreditCardInformationInCardStoreAuth(SecureTradingCardStoreRequest secureTradingCardStoreRequest)
        {
            string phoneType;
            // Same mapping as the store builder: H, M or W. An unknown phone type throws before
            // the request is built.
            switch (secureTradingCardStoreRequest.PhoneType)
            {
                case PhoneType.Home:
                    phoneType = "H";
                    break;
                case PhoneType.Mobile:
                    phoneType = "M";
                    break;
                case PhoneType.Work:
                    phoneType = "W";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("PhoneType [" + secureTradingCardStoreRequest.PhoneType + "] is unknown");
            }

            // The amount is one base unit, as in the store builder.
            int amountInBaseUnits = 1;
            string xmlRequest = GetXmlAsStringWithWrapper("AUTH",
                () => new object[]
                {
                    new XElement("merchant",  
                        new XElement("orderreference", secureTradingCardStoreRequest.CustomReference)),

                    new XElement("operation",
                        new XElement("sitereference", _secureTradingLogin.SiteReference),
                        new XElement("parenttransactionreference", secureTradingCardStoreRequest.TransactionReference),
                        new XElement("accounttypedescription", _secureTradingLogin.AccounttypeDescription)), 

                    new XElement("billing",
                        new XElement("premise", secureTradingCardStoreRequest.Premise),
                        new XElement("street", secureTradingCardStoreRequest.Street),
                        new XElement("town", secureTradingCardStoreRequest.City),
                        new XElement("county", secureTradingCardStoreRequest.County),
                        new XElement("country", secureTradingCardStoreRequest.Country),
                        new XElement("postcode", secureTradingCardStoreRequest.ZipCode),
                        new XElement("email", secureTradingCardStoreRequest.Email),
                        new XElement("telephone", new XAttribute("type", phoneType), secureTradingCardStoreRequest.PhoneNumber),
                        
                        new XElement("name",
                            new XElement("prefix", secureTradingCardStoreRequest.PrefixName),
                            new XElement("first", secureTradingCardStoreRequest.FirstName),
                            new XElement("middle", secureTradingCardStoreRequest.MiddleName),
                            new XElement("last", secureTradingCardStoreRequest.LastName),
                            new XElement("suffix", secureTradingCardStoreRequest.SuffixName)),

                        new XElement("amount", new XAttribute("currencycode", secureTradingCardStoreRequest.CurrencyCode), amountInBaseUnits)),

                    new XElement("settlement",
                        new XElement("settleduedate", DateTime.Today.ToString("yyyy-MM-dd")),
                        new XElement("settlestatus", 2))
                });
                            
            return xmlRequest;
        }

        //This will only update a authentication request
        public string GetXmlToUpdateCreditCardInformationInCardStoreAuth_OLD(SecureTradingCardStoreRequest secureTradingCardStoreRequest)
        {
            // Same phone type mapping and the same exception for unknown values as the other
            // card-store builders.
            string phoneType;
            switch (secureTradingCardStoreRequest.PhoneType)
            {
                case PhoneType.Home:
                    phoneType = "H";
                    break;
                case PhoneType.Mobile:
                    phoneType = "M";
                    break;
                case PhoneType.Work:
                    phoneType = "W";
                    break;
                default:
                    throw new ArgumentOutOfRangeException("PhoneType [" + secureTradingCardStoreRequest.PhoneType + "] is unknown");
            }

            // Sends a TRANSACTIONUPDATE rather than an AUTH. The filter picks the transaction by
            // site reference and TransactionReference, and the updates block replaces the billing
            // address, email and telephone. The name block carries only first and last names, and
            // no prefix, middle name, suffix, amount or payment data is included.
            string xmlRequest = GetXmlAsStringWithWrapper("TRANSACTIONUPDATE",
                () => new object[]
                {
                    new XElement("filter",
                        new XElement("sitereference", _secureTradingLogin.SiteReference),
                        new XElement("transactionreference", secureTradingCardStoreRequest.TransactionReference)
                    ),

                    new XElement("updates",
                        new XElement("billing",
                            new XElement("premise", secureTradingCardStoreRequest.Premise),
                            new XElement("street", secureTradingCardStoreRequest.Street),
                            new XElement("town", secureTradingCardStoreRequest.City),
                            new XElement("county", secureTradingCardStoreRequest.County),
                            new XElement("country", secureTradingCardStoreRequest.Country),
                            new XElement("postcode", secureTradingCardStoreRequest.ZipCode),
                            new XElement("email", secureTradingCardStoreRequest.Email),
                            new XElement("telephone", new XAttribute("type", phoneType), secureTradingCardStoreRequest.PhoneNumber),
                            new XElement("name",
                                new XElement("first", secureTradingCardStoreRequest.FirstName),
                                new XElement("last", secureTradingCardStoreRequest.LastName))
                            )
                        )
                });
            
            return xmlRequest;
        }
        
        /// <summary>
        /// Reads a card-store reply into a SecureTradingCardStoreResponse. It picks out the
        /// response type, the transaction reference, the error message, code and data, and the
        /// three security result codes. The postcode and address codes go through
        /// AVSGetErrorMessage and the security code through CCVGetErrorMessage, and only the
        /// resulting texts are kept.
        /// </summary>
        public SecureTradingCardStoreResponse GetSecureTradingCardStoreResponse(string response)
        {
            // Every text field starts empty, so a reply that lacks an element yields an empty
            // string rather than null in the response object.
            string responseType = string.Empty;
            string message = string.Empty;
            string errorCode = string.Empty;
            string data = string.Empty;
            string transactionReference = string.Empty;

            // Throws XmlException on text that is not well-formed XML, before any field is read.
            XDocument doc = XDocument.Parse(response);

            // These stay 0 when the security block or one of its children is missing. The 0 is
            // then cast to the enum like any other code, so the helpers below must accept it.
            int addressSecurityResponse = 0;
            int postcodeSecurityResponse = 0;
            int ccvSecurityResponse = 0;

            // Each level of the tree is checked for null, so a reply without a response element
            // still returns an object filled with the defaults.
            if (doc.Root != null)
            {
                var responseElement = doc.Root.Element("response");
                if (responseElement != null)
                {
                    XAttribute type = responseElement.Attribute("type");
                    if (type != null)
                        responseType = type.Value;

                    XElement transactionreferenceElement = responseElement.Element("transactionreference");
                    if (transactionreferenceElement != null)
                        transactionReference = transactionreferenceElement.Value;


                    // The error message, code and data are read only from inside the error
                    // element. A reply without that element leaves all three empty.
                    XElement errorElement = responseElement.Element("error");
                    if (errorElement != null)
                    {
                        XElement messageElement = errorElement.Element("message");
                        if (messageElement != null)
                            message = messageElement.Value;

                        XElement codeElement = errorElement.Element("code");
                        if (codeElement != null)
                            errorCode = codeElement.Value;

                        XElement dataElement = errorElement.Element("data");
                        if (dataElement != null)
                            data = dataElement.Value;
                    }

                    // Convert.ToInt32 throws FormatException when an element is present but holds
                    // non-numeric or empty text. A missing element is skipped and keeps its 0.
                    XElement securityElement = responseElement.Element("security");
                    if (securityElement != null)
                    {
                        XElement addressElement = securityElement.Element("address");
                        if (addressElement != null)
                            addressSecurityResponse = Convert.ToInt32(addressElement.Value);

                        XElement postcodeElement = securityElement.Element("postcode");
                        if (postcodeElement != null)
                            postcodeSecurityResponse = Convert.ToInt32(postcodeElement.Value);

                        XElement securitycodeElement = securityElement.Element("securitycode");
                        if (securitycodeElement != null)
                            ccvSecurityResponse = Convert.ToInt32(securitycodeElement.Value);
                    }
                }
            }

            bool postcodeSecurityResponseMatched;
            // The postcode code is passed before the address code. The out flag is computed but
            // not stored in the result. Only the message text reaches the response object.
            string postcodeSecurityResponseMessage = AVSGetErrorMessage((SecurityReponseType)postcodeSecurityResponse, (SecurityReponseType)addressSecurityResponse, out postcodeSecurityResponseMatched);

            bool ccvSecurityResponseMatched;
            // A security-code value that is none of the four named enum members makes
            // CCVGetErrorMessage throw ArgumentException, so this method fails rather than
            // returning a partial response.
            string securityMessageMessageCode = CCVGetErrorMessage((SecurityReponseType)ccvSecurityResponse, out ccvSecurityResponseMatched);

            // The raw reply text is passed first. The CCV text comes before the postcode and
            // address text in this constructor's argument list.
            return new SecureTradingCardStoreResponse(response, responseType, message, errorCode, data, transactionReference, securityMessageMessageCode,
                                                              postcodeSecurityResponseMessage);
        }

        /// <summary>
        /// Turns a transaction search reply into card lines. It keeps only AUTH and STORE records
        /// whose IsCardActive is "1" or not set. For each kept record, it maps the telephone type
        /// back to PhoneType and turns the record's security codes into message text the same way
        /// the reply parsers do.
        /// </summary>
        public List<SecureTradingCreditCardLine> GetSecureTradingCreditCardsFromIdentifier(string response)
        {
            var creditCards = new List<SecureTradingCreditCardLine>();
            // Goes through XmlSerializer, so a reply whose structure does not match the header
            // type throws InvalidOperationException here, before any filtering.
            SecureTradingSearchResponseHeader searchResponseHeader = GetSecureTradingSearchResponse(response);

            // Response and RecordsFound are dereferenced directly. A reply that deserialises
            // without them throws NullReferenceException rather than returning an empty list.
            foreach (SecureTradingSearchRecordResponse record in searchResponseHeader.Response.RecordsFound)
            {
                // Any other record type is skipped, and records of that type never appear in the
                // result.
                if (record.Type == "AUTH" || record.Type == "STORE")
                {
                    int addressSecurityResponse = 0;
                    int postcodeSecurityResponse = 0;
                    int ccvSecurityResponse = 0;
                    // A record is kept when IsCardActive is "1", null or empty. A value of "0", or
                    // any other text, drops the record.
                    if (record.Billing.Payment.IsCardActive == "1" || string.IsNullOrEmpty(record.Billing.Payment.IsCardActive))
                    {
                        // Home is the fallback both when the record has no telephone and when its
                        // type letter is not H, M or W.
                        PhoneType phoneType = PhoneType.Home;
                        if (record.Billing.Telephone != null)
                        {
                            switch (record.Billing.Telephone.Type)
                            {
                                case "H":
                                    phoneType = PhoneType.Home;
                                    break;
                                case "M":
                                    phoneType = PhoneType.Mobile;
                                    break;
                                case "W":
                                    phoneType = PhoneType.Work;
                                    break;
                            }
                        }

                        // The security values arrive as strings here. Null leaves the code at 0,
                        // while non-numeric text makes Convert.ToInt32 throw FormatException and
                        // stops the whole list from being built.
                        SecureTradingSecurityResponse securityRecord = record.Security;
                        if (securityRecord != null)
                        {
                            string addressElement = securityRecord.Address;

                            if (addressElement != null)
                                addressSecurityResponse = Convert.ToInt32(addressElement);

                            string postcodeElement = securityRecord.Postcode;

                            if (postcodeElement != null)
                                postcodeSecurityResponse = Convert.ToInt32(postcodeElement);

                            string securitycodeElement = securityRecord.Securitycode;

                            if (securitycodeElement != null)
                                ccvSecurityResponse = Convert.ToInt32(securitycodeElement);
                        }


                        bool addressMatched;
                        // The out flag from the address check is not used. Only the text is passed
                        // into the card line.
                        string addressMessageResponsecode = AVSGetErrorMessage((SecurityReponseType)postcodeSecurityResponse, (SecurityReponseType)
                                                                                                                                 addressSecurityResponse, out addressMatched);

                        bool ccvSecurityResponseMatched;
                        string ccvSecurityMessageCode = CCVGetErrorMessage((SecurityReponseType)ccvSecurityResponse, out ccvSecurityResponseMatched);

                        // The full reply text is given to every line. Name and Telephone use
                        // null-conditional access and may be missing, but Billing, Payment and
                        // Merchant are dereferenced directly and must be present. The active flag
                        // is true when IsCardActive is empty or not "0". For a record that passed
                        // the filter above, its value is "1" or empty, so the flag is true.
                        SecureTradingCreditCardLine creditCardLine = new SecureTradingCreditCardLine(
                            response,
                            string.Empty,
                            record.TransactionReference,
                            record.Billing.Payment.Pan,
                            record.Billing.Payment.ExpireDateAsDateTime,
                            record.Billing.Name?.Prefix,
                            record.Billing.Name?.FirstName,
                            record.Billing.Name?.MiddleName,
                            record.Billing.Name?.LastName,
                            record.Billing.Name?.Suffix,
                            record.Billing.Premise,
                            record.Billing.Payment.CardType,
                            record.Billing.Street,
                            record.Billing.Town,
                            record.Billing.County,
                            record.Billing.Country,
                            record.Billing.Postcode,
                            record.Billing.Email,
                            record.Billing.Telephone?.Text,
                            phoneType,
                            string.IsNullOrEmpty(record.Billing.Payment.IsCardActive) || record.Billing.Payment.IsCardActive != "0",
                            record.Merchant.OrderReference,
                            ccvSecurityMessageCode,
                            addressMessageResponsecode);

                        creditCards.Add(creditCardLine);
                    }
                }
            }

            return creditCards;
        }

        /// <summary>
        /// Deserialises the whole search reply with XmlSerializer. It does no checks of its own
        /// beyond those of DeserializeObject.
        /// </summary>
        public SecureTradingSearchResponseHeader GetSecureTradingSearchResponse(string response)
        {
            return DeserializeObject<SecureTradingSearchResponseHeader>(response);
        }
        /// <summary>
        /// Same as the search wrapper, but maps the reply onto the transaction-update header type.
        /// </summary>
        public SecureTradingUpdateTransactionResponseHeader GetSecureTradingUpdateTransactionResponse(string response)
        {
            return DeserializeObject<SecureTradingUpdateTransactionResponseHeader>(response);
        }

        /// <summary>
        /// Creates a new XmlSerializer for T on every call and reads the text through an XmlReader.
        /// If the root element or the structure does not match T's XML mapping, Deserialize throws
        /// InvalidOperationException. Malformed XML also fails there.
        /// </summary>
        public T DeserializeObject<T>(string text)
        {
            StringReader stringReader = new StringReader(text);
            var serializer = new XmlSerializer(typeof(T));
            return (T)serializer.Deserialize(XmlReader.Create(stringReader));
        }
        
        /// <summary>
        /// Reads an authorise or settle reply into a SecureTradingAuthorizeAndOrSettleResponse. It
        /// collects the response header fields, the error block, the billing amount and payment
        /// details, the parent reference, the settlement and the security codes. It then derives
        /// the postcode and address text and flag, the CCV text and flag, and the raw codes as
        /// strings.
        /// </summary>
        public SecureTradingAuthorizeAndOrSettleResponse GetAuthorizeAndOrSettleResponse(string response)
        {
            string responseType = string.Empty;
            string message = string.Empty;
            string errorCode = string.Empty;
            string data = string.Empty;
            string transactionReference = string.Empty;
            // DateTime.MinValue stands for "no timestamp in the reply", the same marker the
            // request builder uses for an unset settle due date.
            DateTime timestamp = DateTime.MinValue;
            bool isLive = false;
            string authCode = string.Empty;
            string currencyCode = string.Empty;
            decimal amount = 0;
            string parentTransactionReference = string.Empty;
            DateTime settleDueDate = DateTime.MinValue;
            int settleStatus = 0;
            string paymentType = string.Empty;
            string pan = string.Empty;
            string issuer = string.Empty;
            string issuerCountry = string.Empty;

            XDocument doc = XDocument.Parse(response);

            int addressSecurityResponse = 0;
            int postcodeSecurityResponse = 0;
            int ccvSecurityResponse = 0;

            if (doc.Root != null)
            {
                var responseElement = doc.Root.Element("response");
                if (responseElement != null)
                {
                    XAttribute type = responseElement.Attribute("type");
                    if (type != null)
                        responseType = type.Value;

                    XElement transactionreferenceElement = responseElement.Element("transactionreference");
                    if (transactionreferenceElement != null)
                        transactionReference = transactionreferenceElement.Value;

                    // The timestamp must match "yyyy-MM-dd HH:mm:ss" exactly under the invariant
                    // culture. Any other layout throws FormatException.
                    XElement timestampElement = responseElement.Element("timestamp");
                    if (timestampElement != null)
                        timestamp = DateTime.ParseExact(timestampElement.Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                    XElement authcodeElement = responseElement.Element("authcode");
                    if (authcodeElement != null)
                        authCode = authcodeElement.Value;

                    // Anything other than the exact text "0" counts as live, including an empty
                    // element. A missing element leaves isLive false.
                    XElement liveElement = responseElement.Element("live");
                    if (liveElement != null)
                        isLive = liveElement.Value != "0";

                    XElement errorElement = responseElement.Element("error");
                    if (errorElement != null)
                    {
                        XElement messageElement = errorElement.Element("message");
                        if (messageElement != null)
                            message = messageElement.Value;

                        XElement codeElement = errorElement.Element("code");
                        if (codeElement != null)
                            errorCode = codeElement.Value;

                        XElement dataElement = errorElement.Element("data");
                        if (dataElement != null)
                            data = dataElement.Value;
                    }

                    XElement billingElement = responseElement.Element("billing");
                    if (billingElement != null)
                    {
                        XElement amountElement = billingElement.Element("amount");
                        if (amountElement != null)
                        {
                            XAttribute currencycodeAttribute = amountElement.Attribute("currencycode");
                            if (currencycodeAttribute != null)
                                currencyCode = currencycodeAttribute.Value;

                            // Reverses the ×100 scaling of the request builders. For example,
                            // "1050" becomes 10.50. Text with a decimal point, such as "10.5",
                            // throws FormatException, and a value outside the int range throws
                            // OverflowException.
                            amount = Convert.ToInt32(amountElement.Value) / 100.00M;
                        }

                        XElement paymentElement = billingElement.Element("payment");
                        if (paymentElement != null)
                        {
                            XAttribute paymentTypeAttribute = paymentElement.Attribute("type");
                            if (paymentTypeAttribute != null)
                                paymentType = paymentTypeAttribute.Value;

                            XElement issuerElement = paymentElement.Element("issuer");
                            if (issuerElement != null)
                                issuer = issuerElement.Value;

                            XElement panElement = paymentElement.Element("pan");
                            if (panElement != null)
                                pan = panElement.Value;

                            XElement issuerCountryElement = paymentElement.Element("issuercountry");
                            if (issuerCountryElement != null)
                                issuerCountry = issuerCountryElement.Value;
                        }
                    }

                    XElement operationElement = responseElement.Element("operation");
                    if (operationElement != null)
                    {
                        XElement parentTransactionReferenceElement = operationElement.Element("parenttransactionreference");
                        if (parentTransactionReferenceElement != null)
                            parentTransactionReference = parentTransactionReferenceElement.Value;
                    }

                    XElement settlementElement = responseElement.Element("settlement");
                    if (settlementElement != null)
                    {
                        XElement settleduedateElement = settlementElement.Element("settleduedate");
                        // The settle due date must be exactly "yyyy-MM-dd". Otherwise ParseExact
                        // throws FormatException. A missing element leaves DateTime.MinValue.
                        if (settleduedateElement != null)
                            settleDueDate = DateTime.ParseExact(settleduedateElement.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);

                        XElement settlestatusElement = settlementElement.Element("settlestatus");
                        if (settlestatusElement != null)
                            settleStatus = Convert.ToInt32(settlestatusElement.Value);
                    }

                    // The security codes stay 0 when absent. Non-numeric text throws, as in the
                    // card-store parser.
                    XElement securityElement = responseElement.Element("security");
                    if (securityElement != null)
                    {
                        XElement addressElement = securityElement.Element("address");
                        if (addressElement != null)
                            addressSecurityResponse = Convert.ToInt32(addressElement.Value);

                        XElement postcodeElement = securityElement.Element("postcode");
                        if (postcodeElement != null)
                            postcodeSecurityResponse = Convert.ToInt32(postcodeElement.Value);

                        XElement securitycodeElement = securityElement.Element("securitycode");
                        if (securitycodeElement != null)
                            ccvSecurityResponse = Convert.ToInt32(securitycodeElement.Value);
                    }
                }
            }

            // Keeps the raw numbers for logging or display. For example, a postcode code of 2 and
            // an address code of 1 give "Postcode: 2 | Address: 1".
            string requestedSecurityResponses = string.Format("Postcode: {0} | Address: {1}", postcodeSecurityResponse, addressSecurityResponse);

            bool postcodeSecurityResponseMatched;
            // The out flag is true when either the postcode check or the address check is
            // Notchecked or NotMatched. Despite its name, this variable holds that failure flag,
            // and it is passed on to the response object.
            string postcodeSecurityResponseMessage = AVSGetErrorMessage((SecurityReponseType)postcodeSecurityResponse, (SecurityReponseType)addressSecurityResponse, out postcodeSecurityResponseMatched);

            bool ccvSecurityResponseMatched;
            // The out flag is true only for NotMatched. NotGiven and Notchecked leave it false.
            string securityMessageMessageCode = CCVGetErrorMessage((SecurityReponseType)ccvSecurityResponse, out ccvSecurityResponseMatched);

            // The raw numeric CCV code as text. It is passed alongside the readable message built
            // just above.
            string securityResponseMessageCode = ccvSecurityResponse.ToString();

            return new SecureTradingAuthorizeAndOrSettleResponse(response, responseType, authCode, timestamp, isLive, transactionReference, currencyCode, amount, errorCode, message, data,
                                                                 parentTransactionReference, settleDueDate, settleStatus, paymentType,
                                                                 pan, issuer, issuerCountry, postcodeSecurityResponseMatched, requestedSecurityResponses,
                                                                 postcodeSecurityResponseMessage, ccvSecurityResponseMatched,
                                                                 securityResponseMessageCode, securityMessageMessageCode);
        }

        /// <summary>
        /// Turns a security-code result into one line of text and sets the out flag only for
        /// NotMatched. NotGiven and Notchecked produce the same text. The Matched text has no
        /// trailing newline, unlike the others. A value outside the four named members throws
        /// ArgumentException carrying the enum's ToString, which is the plain number for an
        /// undefined value.
        /// </summary>
        private static string CCVGetErrorMessage(SecurityReponseType ccvError, out bool error)
        {
            string message = string.Empty;
            error = false;

            switch (ccvError)
            {
                case SecurityReponseType.NotGiven:
                    message = message + "CCV code was not checked." + Environment.NewLine;
                    break;
                case SecurityReponseType.Notchecked:
                    message = message + "CCV code was not checked." + Environment.NewLine;
                    break;
                case SecurityReponseType.Matched:
                    message += "CCV code matched.";
                    break;
                case SecurityReponseType.NotMatched:
                    message = message + "CCV did not matched" + Environment.NewLine;
                    error = true;
                    break;
                default:
                    throw new ArgumentException(ccvError.ToString());
            }

            return message;
        }


        /// <summary>
        /// Postcode is checked first, then address. The message joins both lines in that order,
        /// each ending in a newline. The out flag is set when either check is Notchecked or
        /// NotMatched; address NotGiven or Matched keeps the flag set by the postcode switch.
        /// </summary>
        private static string AVSGetErrorMessage(SecurityReponseType postcodeSecurityResponse, SecurityReponseType addressSecurityResponse, out bool error)
        {
            string message = string.Empty;
            error = false;

            // Example: postcode Matched and address NotMatched give "Zip code matched." and then
            // the premise mismatch line, with the flag set by the second switch. A postcode value
            // outside the four members throws here, before the address is looked at.
            switch (postcodeSecurityResponse)
            {
                case SecurityReponseType.NotGiven:
                    message = message + "Customer did not provide a zip code." + Environment.NewLine;
                    error = false;
                    break;
                case SecurityReponseType.Notchecked:
                    message = message + "Bank did not check zip code." + Environment.NewLine;
                    error = true;
                    break;
                case SecurityReponseType.Matched:
                    message = message + "Zip code matched." + Environment.NewLine;
                    break;
                case SecurityReponseType.NotMatched:
                    message = message + "Zip code does not match bank records." + Environment.NewLine;
                    error = true;
                    break;
                default:
                    throw new ArgumentException(postcodeSecurityResponse.ToString());
            }

            // The second switch adds to the same message. An unknown address code throws even when
            // the postcode was valid, so no partial text is returned.
            switch (addressSecurityResponse)
            {
                case SecurityReponseType.NotGiven:
                    message = message + "Customer did not provide a premise (House no.)." + Environment.NewLine;
                    break;
                case SecurityReponseType.Notchecked:
                    message = message + "Bank did not check premise (House no.)." + Environment.NewLine;
                    error = true;
                    break;
                case SecurityReponseType.Matched:
                    message = message + "Premise (House no.) matched." + Environment.NewLine;
                    break;
                case SecurityReponseType.NotMatched:
                    message = message + "Premise (House no.) does not match bank records." + Environment.NewLine;
                    error = true;
                    break;
                default:
                    throw new ArgumentException(addressSecurityResponse.ToString());
            }

            return message;
        }

        /// <summary>
        /// Reads an account-check reply into a SecureTradingAccountCheckResponse. Unlike the other
        /// parsers, it keeps the address and postcode codes as enum values without turning them
        /// into text. It also keeps the live value as the raw string, and it reads no billing,
        /// settlement or security-code data.
        /// </summary>
        public SecureTradingAccountCheckResponse GetAccountCheckResponse(string response)
        {
            string responseType = string.Empty;
            string message = string.Empty;
            string errorCode = string.Empty;
            string data = string.Empty;
            string transactionReference = string.Empty;
            DateTime timestamp = DateTime.MinValue;
            string authCode = string.Empty;
            string live = string.Empty;
            // The defaults are the named NotGiven member rather than a cast numeric 0, so a
            // missing security block gives NotGiven in the response.
            SecurityReponseType addressSecurityResponse = SecurityReponseType.NotGiven;
            SecurityReponseType postcodeSecurityResponse = SecurityReponseType.NotGiven;


            XDocument doc = XDocument.Parse(response);

            if (doc.Root != null)
            {
                var responseElement = doc.Root.Element("response");
                if (responseElement != null)
                {
                    XAttribute type = responseElement.Attribute("type");
                    if (type != null)
                        responseType = type.Value;

                    XElement transactionreferenceElement = responseElement.Element("transactionreference");
                    if (transactionreferenceElement != null)
                        transactionReference = transactionreferenceElement.Value;

                    XElement timestampElement = responseElement.Element("timestamp");
                    if (timestampElement != null)
                        timestamp = DateTime.ParseExact(timestampElement.Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                    XElement authcodeElement = responseElement.Element("authcode");
                    if (authcodeElement != null)
                        authCode = authcodeElement.Value;

                    XElement liveElement = responseElement.Element("live");
                    // Stored as the element's text rather than turned into a bool. The caller
                    // decides how to read it.
                    if (liveElement != null)
                        live = liveElement.Value;

                    XElement errorElement = responseElement.Element("error");
                    if (errorElement != null)
                    {
                        XElement messageElement = errorElement.Element("message");
                        if (messageElement != null)
                            message = messageElement.Value;

                        XElement codeElement = errorElement.Element("code");
                        if (codeElement != null)
                            errorCode = codeElement.Value;

                        XElement dataElement = errorElement.Element("data");
                        if (dataElement != null)
                            data = dataElement.Value;
                    }


                    XElement securityElement = responseElement.Element("security");
                    if (securityElement != null)
                    {
                        XElement addressElement = securityElement.Element("address");
                        if (addressElement != null)
                            addressSecurityResponse = (SecurityReponseType)Convert.ToInt32(addressElement.Value);

                        XElement postcodeElement = securityElement.Element("postcode");
                        if (postcodeElement != null)
                            postcodeSecurityResponse = (SecurityReponseType)Convert.ToInt32(postcodeElement.Value);

                    }
                }
            }

            return new SecureTradingAccountCheckResponse(response, responseType, authCode, timestamp, live, transactionReference, errorCode, message, data,
                                                         addressSecurityResponse, postcodeSecurityResponse);
        }

        /// <summary>
        /// Reads a refund reply into a SecureTradingRefundResponse. It uses the same header, error,
        /// billing and operation handling as the authorise parser, but reads no settlement,
        /// security, issuer or issuer-country data.
        /// </summary>
        public SecureTradingRefundResponse GetRefundResponse(string response)
        {
            string responseType = string.Empty;
            string message = string.Empty;
            string errorCode = string.Empty;
            string data = string.Empty;
            string transactionReference = string.Empty;
            DateTime timestamp = DateTime.MinValue;
            bool isLive = false;
            string authCode = string.Empty;
            string currencyCode = string.Empty;
            decimal amount = 0;
            string parentTransactionReference = string.Empty;

            string paymentType = string.Empty;
            string pan = string.Empty;


            XDocument doc = XDocument.Parse(response);
            if (doc.Root != null)
            {
                var responseElement = doc.Root.Element("response");
                if (responseElement != null)
                {
                    XAttribute type = responseElement.Attribute("type");
                    if (type != null)
                        responseType = type.Value;

                    XElement transactionreferenceElement = responseElement.Element("transactionreference");
                    if (transactionreferenceElement != null)
                        transactionReference = transactionreferenceElement.Value;

                    XElement timestampElement = responseElement.Element("timestamp");
                    if (timestampElement != null)
                        timestamp = DateTime.ParseExact(timestampElement.Value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

                    XElement authcodeElement = responseElement.Element("authcode");
                    if (authcodeElement != null)
                        authCode = authcodeElement.Value;

                    XElement liveElement = responseElement.Element("live");
                    // As in the authorise parser, any value other than "0" means live, and a
                    // missing element leaves false.
                    if (liveElement != null)
                        isLive = liveElement.Value != "0";

                    XElement errorElement = responseElement.Element("error");
                    if (errorElement != null)
                    {
                        XElement messageElement = errorElement.Element("message");
                        if (messageElement != null)
                            message = messageElement.Value;

                        XElement codeElement = errorElement.Element("code");
                        if (codeElement != null)
                            errorCode = codeElement.Value;

                        XElement dataElement = errorElement.Element("data");
                        if (dataElement != null)
                            data = dataElement.Value;
                    }

                    XElement billingElement = responseElement.Element("billing");
                    if (billingElement != null)
                    {
                        XElement amountElement = billingElement.Element("amount");
                        if (amountElement != null)
                        {
                            XAttribute currencycodeAttribute = amountElement.Attribute("currencycode");
                            if (currencycodeAttribute != null)
                                currencyCode = currencycodeAttribute.Value;

                            // Converts base units back to currency units. For example, "250"
                            // becomes 2.50. Non-integer or out-of-range text throws.
                            amount = Convert.ToInt32(amountElement.Value) / 100.00M;
                        }

                        XElement paymentElement = billingElement.Element("payment");
                        if (paymentElement != null)
                        {
                            XAttribute paymentTypeAttribute = paymentElement.Attribute("type");
                            if (paymentTypeAttribute != null)
                                paymentType = paymentTypeAttribute.Value;

                            XElement panElement = paymentElement.Element("pan");
                            if (panElement != null)
                                pan = panElement.Value;
                        }
                    }

                    XElement operationElement = responseElement.Element("operation");
                    if (operationElement != null)
                    {
                        XElement parentTransactionReferenceElement = operationElement.Element("parenttransactionreference");
                        if (parentTransactionReferenceElement != null)
                            parentTransactionReference = parentTransactionReferenceElement.Value;
                    }
                }
            }

            // This constructor takes message, errorCode and data before transactionReference,
            // which is a different argument order from the authorise response constructor. Callers
            // that add fields need to match it.
            return new SecureTradingRefundResponse(response, responseType, message, errorCode, data, transactionReference, authCode, timestamp, isLive, currencyCode, amount,
                                                   parentTransactionReference, paymentType, pan);
        }

        /// <summary>
        /// Wraps the body elements in a requestblock root. The root's version attribute is taken
        /// from Version, followed by an alias element holding the login username and a request
        /// element whose type attribute is requestType. The body elements are that request
        /// element's children, and the whole document is returned as a string with an XML
        /// declaration.
        /// </summary>
        private string GetXmlAsStringWithWrapper(string requestType, Func<object[]> bodyElements)
        {
            // The body lambda is run here, while the tree is being built, so any exception it
            // throws, such as an unknown phone type or a null attribute value, comes out of this
            // call with no string produced.
            XDocument requestBlock = new XDocument(
                new XElement("requestblock",
                    new XAttribute("version", Version),
                    new XElement("alias", _secureTradingLogin.Username),
                        new XElement("request",
                        new XAttribute("type", requestType),
                        bodyElements.Invoke()
                        )));

            // Sets the declaration explicitly, so the output always starts with an XML 1.0
            // declaration. Save writes the encoding named by the writer.
            requestBlock.Declaration = new XDeclaration("1.0", "utf-8", null);

            // A plain StringWriter reports UTF-16, so Save would label the text utf-16. This
            // writer reports UTF-8, so the declaration says utf-8. The returned value is still an
            // ordinary .NET string; only the label changes.
            StringWriter stringWriter = new Utf8StringWriter();
            requestBlock.Save(stringWriter);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Differs from StringWriter only in the encoding it reports. It is used so that
        /// XDocument.Save writes utf-8 in the declaration.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }
    }
}
