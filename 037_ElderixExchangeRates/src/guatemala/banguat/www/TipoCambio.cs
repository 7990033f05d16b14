using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Elderix.ExchangeRates.guatemala.banguat.www
{
    // SOAP client for the Banguat exchange-rate service, in the form of a generated proxy. Its
    // generated source is missing (agregarXMLSubservicios.cs holds two of its delegates); this
    // replacement has only what the library calls: TipoCambioDia() with the dollar reference
    // rate (GTQ per USD). stubs/ExchangeRateFeeds answers it.

    [WebServiceBinding(Name = "TipoCambioSoap", Namespace = TipoCambio.ServiceNamespace)]
    public class TipoCambio : SoapHttpClientProtocol
    {
        public const string ServiceNamespace = "urn:banguat:tipocambio";

        public TipoCambio()
        {
            Url = OnlineExchangeRatesChecker.FeedUrl("http://www.banguat.gob.gt/TipoCambio.asmx");
        }

        /// <summary>Today's exchange rate of the quetzal against the dollar.</summary>
        [SoapDocumentMethod(ServiceNamespace + "/TipoCambioDia", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace,
            Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public InfoVariable TipoCambioDia()
        {
            return (InfoVariable)Invoke("TipoCambioDia", new object[0])[0];
        }
    }

    [XmlType(Namespace = TipoCambio.ServiceNamespace)]
    public class InfoVariable
    {
        [XmlArrayItem("VarDolar")]
        public VarDolar[] CambioDolar { get; set; }
    }

    [XmlType(Namespace = TipoCambio.ServiceNamespace)]
    public class VarDolar
    {
        public string fecha { get; set; }

        public float referencia { get; set; }
    }

    /// <summary>Result of the service's asynchronous Variables call (see agregarXMLSubservicios.cs).</summary>
    public class VariablesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public VariablesCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    /// <summary>Result of the service's asynchronous VariablesDisponibles call (see agregarXMLSubservicios.cs).</summary>
    public class VariablesDisponiblesCompletedEventArgs : AsyncCompletedEventArgs
    {
        public VariablesDisponiblesCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
