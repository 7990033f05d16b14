// The client proxy of the EU VIES checkVat SOAP service that checkVatService.cs (its delegates and
// matchCode) belongs to, with the one operation the add-on calls (FederalTaxIdCheck). The
// environment variable VIES_CHECKVAT_URL names another address for the service.
namespace Toolbox.eu.europa.ec {
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="checkVatBinding", Namespace="urn:ec.europa.eu:taxud:vies:services:checkVat")]
    public partial class checkVatService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Used whenever VIES_CHECKVAT_URL is unset or empty.
        /// </summary>
        private const string DefaultUrl = "https://ec.europa.eu/taxation_customs/vies/services/checkVatService";

        public checkVatService() {
            // The variable is read again each time a proxy is constructed, so a change takes
            // effect for the next instance.
            var url = Environment.GetEnvironmentVariable("VIES_CHECKVAT_URL");
            this.Url = string.IsNullOrEmpty(url) ? DefaultUrl : url;
        }

        /// <summary>
        /// Document/literal wrapped binding with an empty SOAPAction; the request element carries
        /// only the two input values.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="urn:ec.europa.eu:taxud:vies:services:checkVat:types", ResponseNamespace="urn:ec.europa.eu:taxud:vies:services:checkVat:types", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("requestDate", DataType="date")]
        public System.DateTime checkVat(ref string countryCode, ref string vatNumber, out bool valid, out string name, out string address) {
            // Only countryCode and vatNumber are sent; the response parts come back in a fixed
            // order: requestDate first, then countryCode, vatNumber, valid, name and address.
            object[] results = this.Invoke("checkVat", new object[] {
                        countryCode,
                        vatNumber});
            // The ref arguments are overwritten with the values the service echoes back, so
            // callers see the service's form of the country and number.
            countryCode = ((string)(results[1]));
            vatNumber = ((string)(results[2]));
            valid = ((bool)(results[3]));
            name = ((string)(results[4]));
            address = ((string)(results[5]));
            // The first response part, the request date, is the return value rather than an out
            // argument.
            return ((System.DateTime)(results[0]));
        }
    }

    public partial class checkVatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Carries only the exception, cancellation flag and user state; no checkVat result is
        /// attached.
        /// </summary>
        internal checkVatCompletedEventArgs(Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }

    public partial class checkVatApproxCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Like the checkVat args, this holds no result values, only the completion state.
        /// </summary>
        internal checkVatApproxCompletedEventArgs(Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
        }
    }
}
