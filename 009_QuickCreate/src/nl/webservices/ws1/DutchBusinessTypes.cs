// Data types of the webservices.nl SOAP interface that the client proxy (Webservicesnl.cs) and the
// V2 data classes name, with the members the add-on reads; the others are named only in
// signatures of operations it does not call.
namespace QuickCreate.nl.webservices.ws1 {

    /// <summary>
    /// SOAP header carrying login credentials. Because it derives from SoapHeader, a proxy member
    /// of this type marked with SoapHeaderAttribute is written into the envelope header of each
    /// call it is attached to, not into the body.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class HeaderLoginType : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// XmlSerializer maps each public read/write property to an element of the same name in the
        /// namespace above. Renaming username or password therefore changes the element that is
        /// sent, and the service would no longer find it.
        /// </summary>
        public string username { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// Alternative SOAP header that holds a single reactid value in place of a username and
    /// password. It is sent the same way as HeaderLoginType, as a header element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class HeaderAuthenticateType : System.Web.Services.Protocols.SoapHeader {
        /// <summary>
        /// Serialized as an element named exactly reactid, since no XmlElementAttribute overrides
        /// the property name.
        /// </summary>
        public string reactid { get; set; }
    }

    /// <summary>
    /// Result type of the dutchBusinessGetDossier operation, reduced to the phone and
    /// correspondence address members listed here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessDossier {
        /// <summary>
        /// On deserialization, a response element that matches none of these properties is skipped.
        /// A property with no matching element stays null, so every string here may be null.
        /// </summary>
        public string dossier_number { get; set; }
        public string name { get; set; }
        public string telephone_number { get; set; }
        public string mobile_number { get; set; }
        public string correspondence_street { get; set; }
        public string correspondence_postcode { get; set; }
        public string correspondence_city { get; set; }
    }

    /// <summary>
    /// One search hit carrying only the identifying number, name, street and city.
    /// DutchBusinessDossier is the separate type with the phone and postcode members.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessReferenceV2 {
        public string dossier_number { get; set; }
        public string name { get; set; }
        public string correspondence_street { get; set; }
        public string correspondence_city { get; set; }
    }

    /// <summary>
    /// Result type of the dutchBusinessSearchParametersV2 operation, as its completed event
    /// arguments show.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessReferenceV2PagedResult {
        /// <summary>
        /// Filled by XmlSerializer with one entry per result element in the response. This type has
        /// no paging counters, so only the entries themselves can be read.
        /// </summary>
        public DutchBusinessReferenceV2[] results { get; set; }
    }

    /// <summary>
    /// This and the following empty types have no members, so XmlSerializer reads any matching
    /// element into an instance that carries no data.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessDateV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessPersonnelInfoV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessSbiCodeV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessEstablishmentV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessPositionV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessAddressV2 {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessDossierHistory {
    }

    /// <summary>
    /// Returned by both dutchBusinessSearch and dutchBusinessSearchEstablishments, so adding
    /// members here affects the results of both operations.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessEstablishmentReferencePagedResult {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessExtractDocument {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessExtractDocumentData {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessExtractHistory {
    }

    /// <summary>
    /// Shared result type of the dossier number, postcode, selection and parameter searches; unlike
    /// the V2 wrapper above, it exposes no results array.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessReferencePagedResult {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessSBICodeInfo {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessUpdateReference {
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessUpdateReferencePagedResult {
    }

    /// <summary>
    /// Last of the memberless types. Adding a property whose name matches an element in the
    /// response is enough for XmlSerializer to start filling it.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessVatNumber {
    }

}
