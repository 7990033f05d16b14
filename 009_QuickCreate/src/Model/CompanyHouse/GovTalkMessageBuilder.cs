/*
 * Assembles a GovTalk XML request for one of six search types. The constructor keeps the
 * transaction ID, the sender ID and the hashed key. Each public request method calls BuildHeader,
 * which replaces any earlier document, and then appends a Body holding that type's parameters.
 * GetXmlRequest serialises whatever the latest call built, so a request method has to run first;
 * before that, _document is null. Reusing one instance for several requests sends the same
 * transaction ID each time.
 */
using System.Linq;
using System.Xml.Linq;

namespace QuickCreate.Model.CompanyHouse
{
    public class GovTalkMessageBuilder
    {
        /// <summary>
        /// Each member name is written as-is into the header Class element. With "Request"
        /// appended, it also becomes the Body's inner element name; for example, FilingHistory
        /// gives FilingHistoryRequest and DocumentInfo gives DocumentInfoRequest.
        /// </summary>
        private enum GovTalkSearchType
        {
            NameSearch,
            NumberSearch,
            CompanyDetails,
            FilingHistory,
            DocumentInfo,
            Document
        }

        private readonly string _transactionId;
        /// <summary>
        /// Set by each request method just before it is used and not read anywhere else.
        /// </summary>
        private GovTalkSearchType _searchType;
        private readonly string _senderId;
        private readonly string _md5EncryptionKey;
        /// <summary>
        /// Null until a request method has run; each request method overwrites it.
        /// </summary>
        private XDocument _document;

        public GovTalkMessageBuilder(string transactionId, string senderId, string md5EncryptionKey)
        {
            _transactionId = transactionId;
            _senderId = senderId;
            _md5EncryptionKey = md5EncryptionKey;
        }

        /// <summary>
        /// Creates a fresh document on every call. The root GovTalkMessage carries namespace
        /// attributes and holds EnvelopeVersion 1.0 and a Header. The Header holds MessageDetails
        /// (class, qualifier "request", transaction ID) and SenderDetails (sender ID,
        /// authentication method CHMD5 with the key, and an empty EmailAddress).
        /// </summary>
        private void BuildHeader(string transactionId, string classType, string senderId, string md5EncryptionKey)
        {
            _document = new XDocument(
                new XElement("GovTalkMessage",
                             new XAttribute("Xmlns", "http://www.govtalk.gov.uk/schemas/govtalk/govtalkheader"),
                             new XAttribute(XNamespace.Xmlns + "dsig", "http://www.w3.org/2000/09/xmldsig#"),
                             new XAttribute(XNamespace.Xmlns + "gt", "http://www.govtalk.gov.uk/schemas/govtalk/core"),
                             new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                             new XElement("EnvelopeVersion", "1.0"),
                             new XElement("Header",
                    new XElement("MessageDetails",
                                 new XElement("Class", classType),
                                 new XElement("Qualifier", "request"),
                                 new XElement("TransactionID", transactionId)),
                    new XElement("SenderDetails",
                                 new XElement("IDAuthentication",
                                              new XElement("SenderID", senderId),
                                              new XElement("Authentication",
                                                           new XElement("Method", "CHMD5"),
                                                           new XElement("Value", md5EncryptionKey )))),
                                                           new XElement("EmailAddress" ))
                ));

            // GovTalkDetails, with an empty Keys element, is inserted directly after Header. This
            // gives the order EnvelopeVersion, Header, GovTalkDetails, and the request methods
            // then place Body after it.
            _document.Descendants("Header").First()
                     .AddAfterSelf(new XElement("GovTalkDetails", new XElement("Keys")));
        }

        public void NameSearch(string companyName, GovTalkDataSet dataset)
        {
            _searchType = GovTalkSearchType.NameSearch;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            // Only one GovTalkDetails exists because BuildHeader has just rebuilt the document, so
            // Last() finds it and the Body becomes its next sibling. The DataSet element holds the
            // enum value's name.
            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("CompanyName", companyName),
                                                  new XElement("DataSet", dataset)));
        }

        public void NumberSearch(string partialCompanyNumber, GovTalkDataSet dataset)
        {
            _searchType = GovTalkSearchType.NumberSearch;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("PartialCompanyNumber", partialCompanyNumber),
                                                  new XElement("DataSet", dataset)));

        }

        /// <summary>
        /// The giveMorTotals text is copied into the request unchanged; nothing here checks its
        /// value.
        /// </summary>
        public void CompanyDetails(string companyNumber, string giveMorTotals)
        {
            _searchType = GovTalkSearchType.CompanyDetails;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("CompanyNumber", companyNumber),
                                                  new XElement("GiveMorTotals", giveMorTotals)));
        }

        public void CompanyFilingHistory(string companyNumber, string capitalDocInd)
        {
            _searchType = GovTalkSearchType.FilingHistory;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("CompanyNumber", companyNumber),
                                                  new XElement("CapitalDocInd", capitalDocInd)));
        }

        /// <summary>
        /// The only request type that sends three parameters: company number, company name and
        /// image key, in that order.
        /// </summary>
        public void DocumentInformation(string companyNumber, string companyName, string imageKey)
        {
            _searchType = GovTalkSearchType.DocumentInfo;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("CompanyNumber", companyNumber),
                                                  new XElement("CompanyName", companyName),
                                                  new XElement("ImageKey", imageKey)));
        }

        public void Document(string docRequestKey, string userReference)
        {
            _searchType = GovTalkSearchType.Document;

            BuildHeader(_transactionId, _searchType.ToString(), _senderId, _md5EncryptionKey);

            _document.Descendants("GovTalkDetails").Last()
                     .AddAfterSelf(BuildWsRequest(_searchType.ToString(),
                                                  new XElement("DocRequestKey", docRequestKey),
                                                  new XElement("UserReference", userReference)));
        }

        /// <summary>
        /// XDocument.ToString returns indented XML without an XML declaration.
        /// </summary>
        public string GetXmlRequest()
        {
            return _document.ToString();
        }

        /// <summary>
        /// The params array is flattened into child elements in the order given. For example,
        /// NameSearch produces Body &gt; NameSearchRequest &gt; CompanyName, DataSet.
        /// </summary>
        private XElement BuildWsRequest(string contentClass, params object[] parameterList)
        {
            return new XElement("Body",
                                new XElement(contentClass + "Request",
                                             new XAttribute("Xmlns", "http://xmlgw.companieshouse.gov.uk/v1-0"),
                                             new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                                             parameterList));
        }
    }
}
