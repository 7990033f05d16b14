namespace QuickCreate.nl.webservices.ws1 {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Webservices.nlBinding", Namespace="http://www.webservices.nl/soap/")]
    public class Webservicesnl : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private HeaderLoginType headerLoginField;
        
        private HeaderAuthenticateType headerAuthenticateField;
        
        private System.Threading.SendOrPostCallback loginOperationCompleted;
        
        private System.Threading.SendOrPostCallback logoutOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetDossierOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetVatNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchDossierNumberOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchParametersV2OperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchEstablishmentsOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchPostcodeOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchSelectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetSBIDescriptionOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractDocumentOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractDocumentDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractDocumentDataV2OperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetLegalExtractDocumentDataV2OperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractHistoryChangedOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractHistoryDocumentDataOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessGetDossierHistoryOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessUpdateCheckDossierOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessUpdateGetChangedDossiersOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessUpdateGetDossiersOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessUpdateAddDossierOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessUpdateRemoveDossierOperationCompleted;
        
        private System.Threading.SendOrPostCallback dutchBusinessSearchParametersOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public Webservicesnl() {
            this.Url = global::QuickCreate.Properties.Settings.Default.QuickCreate_nl_webservices_ws1_Webservices_nl;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public HeaderLoginType HeaderLogin {
            get {
                return this.headerLoginField;
            }
            set {
                this.headerLoginField = value;
            }
        }
        
        public HeaderAuthenticateType HeaderAuthenticate {
            get {
                return this.headerAuthenticateField;
            }
            set {
                this.headerAuthenticateField = value;
            }
        }
        
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event loginCompletedEventHandler loginCompleted;
        
        public event logoutCompletedEventHandler logoutCompleted;
        
        public event dutchBusinessGetDossierCompletedEventHandler dutchBusinessGetDossierCompleted;
        
        public event dutchBusinessGetVatNumberCompletedEventHandler dutchBusinessGetVatNumberCompleted;
        
        public event dutchBusinessSearchDossierNumberCompletedEventHandler dutchBusinessSearchDossierNumberCompleted;
        
        public event dutchBusinessSearchParametersV2CompletedEventHandler dutchBusinessSearchParametersV2Completed;
        
        public event dutchBusinessSearchCompletedEventHandler dutchBusinessSearchCompleted;
        
        public event dutchBusinessSearchEstablishmentsCompletedEventHandler dutchBusinessSearchEstablishmentsCompleted;
        
        public event dutchBusinessSearchPostcodeCompletedEventHandler dutchBusinessSearchPostcodeCompleted;
        
        public event dutchBusinessSearchSelectionCompletedEventHandler dutchBusinessSearchSelectionCompleted;
        
        public event dutchBusinessGetSBIDescriptionCompletedEventHandler dutchBusinessGetSBIDescriptionCompleted;
        
        public event dutchBusinessGetExtractDocumentCompletedEventHandler dutchBusinessGetExtractDocumentCompleted;
        
        public event dutchBusinessGetExtractDocumentDataCompletedEventHandler dutchBusinessGetExtractDocumentDataCompleted;
        
        public event dutchBusinessGetExtractDocumentDataV2CompletedEventHandler dutchBusinessGetExtractDocumentDataV2Completed;
        
        public event dutchBusinessGetLegalExtractDocumentDataV2CompletedEventHandler dutchBusinessGetLegalExtractDocumentDataV2Completed;
        
        public event dutchBusinessGetExtractHistoryCompletedEventHandler dutchBusinessGetExtractHistoryCompleted;
        
        public event dutchBusinessGetExtractHistoryChangedCompletedEventHandler dutchBusinessGetExtractHistoryChangedCompleted;
        
        public event dutchBusinessGetExtractHistoryDocumentDataCompletedEventHandler dutchBusinessGetExtractHistoryDocumentDataCompleted;
        
        public event dutchBusinessGetExtractHistoryDocumentDataV2CompletedEventHandler dutchBusinessGetExtractHistoryDocumentDataV2Completed;
        
        public event dutchBusinessGetDossierHistoryCompletedEventHandler dutchBusinessGetDossierHistoryCompleted;
        
        public event dutchBusinessUpdateCheckDossierCompletedEventHandler dutchBusinessUpdateCheckDossierCompleted;
        
        public event dutchBusinessUpdateGetChangedDossiersCompletedEventHandler dutchBusinessUpdateGetChangedDossiersCompleted;
        
        public event dutchBusinessUpdateGetDossiersCompletedEventHandler dutchBusinessUpdateGetDossiersCompleted;
        
        public event dutchBusinessUpdateAddDossierCompletedEventHandler dutchBusinessUpdateAddDossierCompleted;
        
        public event dutchBusinessUpdateRemoveDossierCompletedEventHandler dutchBusinessUpdateRemoveDossierCompleted;
        
        public event dutchBusinessSearchParametersCompletedEventHandler dutchBusinessSearchParametersCompleted;
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/login", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("reactid")]
        public string login(string username, string password) {
            object[] results = this.Invoke("login", new object[] {
                        username,
                        password});
            return ((string)(results[0]));
        }
        
        public void loginAsync(string username, string password) {
            this.loginAsync(username, password, null);
        }
        
        public void loginAsync(string username, string password, object userState) {
            if ((this.loginOperationCompleted == null)) {
                this.loginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloginOperationCompleted);
            }
            this.InvokeAsync("login", new object[] {
                        username,
                        password}, this.loginOperationCompleted, userState);
        }
        
        private void OnloginOperationCompleted(object arg) {
            if ((this.loginCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.loginCompleted(this, new loginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/logout", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void logout() {
            this.Invoke("logout", new object[0]);
        }
        
        public void logoutAsync() {
            this.logoutAsync(null);
        }
        
        public void logoutAsync(object userState) {
            if ((this.logoutOperationCompleted == null)) {
                this.logoutOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlogoutOperationCompleted);
            }
            this.InvokeAsync("logout", new object[0], this.logoutOperationCompleted, userState);
        }
        
        private void OnlogoutOperationCompleted(object arg) {
            if ((this.logoutCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.logoutCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetDossier", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessDossier dutchBusinessGetDossier(string dossier_number, string establishment_number) {
            object[] results = this.Invoke("dutchBusinessGetDossier", new object[] {
                        dossier_number,
                        establishment_number});
            return ((DutchBusinessDossier)(results[0]));
        }
        
        public void dutchBusinessGetDossierAsync(string dossier_number, string establishment_number) {
            this.dutchBusinessGetDossierAsync(dossier_number, establishment_number, null);
        }
        
        public void dutchBusinessGetDossierAsync(string dossier_number, string establishment_number, object userState) {
            if ((this.dutchBusinessGetDossierOperationCompleted == null)) {
                this.dutchBusinessGetDossierOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetDossierOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetDossier", new object[] {
                        dossier_number,
                        establishment_number}, this.dutchBusinessGetDossierOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetDossierOperationCompleted(object arg) {
            if ((this.dutchBusinessGetDossierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetDossierCompleted(this, new dutchBusinessGetDossierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetVatNumber", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessVatNumber dutchBusinessGetVatNumber(string dossier_number) {
            object[] results = this.Invoke("dutchBusinessGetVatNumber", new object[] {
                        dossier_number});
            return ((DutchBusinessVatNumber)(results[0]));
        }
        
        public void dutchBusinessGetVatNumberAsync(string dossier_number) {
            this.dutchBusinessGetVatNumberAsync(dossier_number, null);
        }
        
        public void dutchBusinessGetVatNumberAsync(string dossier_number, object userState) {
            if ((this.dutchBusinessGetVatNumberOperationCompleted == null)) {
                this.dutchBusinessGetVatNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetVatNumberOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetVatNumber", new object[] {
                        dossier_number}, this.dutchBusinessGetVatNumberOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetVatNumberOperationCompleted(object arg) {
            if ((this.dutchBusinessGetVatNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetVatNumberCompleted(this, new dutchBusinessGetVatNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchDossierNumber", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessReferencePagedResult dutchBusinessSearchDossierNumber(string dossier_number, string establishment_number, string rsin_number, int page) {
            object[] results = this.Invoke("dutchBusinessSearchDossierNumber", new object[] {
                        dossier_number,
                        establishment_number,
                        rsin_number,
                        page});
            return ((DutchBusinessReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchDossierNumberAsync(string dossier_number, string establishment_number, string rsin_number, int page) {
            this.dutchBusinessSearchDossierNumberAsync(dossier_number, establishment_number, rsin_number, page, null);
        }
        
        public void dutchBusinessSearchDossierNumberAsync(string dossier_number, string establishment_number, string rsin_number, int page, object userState) {
            if ((this.dutchBusinessSearchDossierNumberOperationCompleted == null)) {
                this.dutchBusinessSearchDossierNumberOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchDossierNumberOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchDossierNumber", new object[] {
                        dossier_number,
                        establishment_number,
                        rsin_number,
                        page}, this.dutchBusinessSearchDossierNumberOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchDossierNumberOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchDossierNumberCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchDossierNumberCompleted(this, new dutchBusinessSearchDossierNumberCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchParametersV2", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessReferenceV2PagedResult dutchBusinessSearchParametersV2(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            object[] results = this.Invoke("dutchBusinessSearchParametersV2", new object[] {
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page});
            return ((DutchBusinessReferenceV2PagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchParametersV2Async(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            this.dutchBusinessSearchParametersV2Async(trade_name, city, street, postcode, house_number, house_number_addition, telephone_number, domain_name, strict_search, page, null);
        }
        
        public void dutchBusinessSearchParametersV2Async(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page, object userState) {
            if ((this.dutchBusinessSearchParametersV2OperationCompleted == null)) {
                this.dutchBusinessSearchParametersV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchParametersV2OperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchParametersV2", new object[] {
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page}, this.dutchBusinessSearchParametersV2OperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchParametersV2OperationCompleted(object arg) {
            if ((this.dutchBusinessSearchParametersV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchParametersV2Completed(this, new dutchBusinessSearchParametersV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearch", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessEstablishmentReferencePagedResult dutchBusinessSearch(string dossier_number, string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            object[] results = this.Invoke("dutchBusinessSearch", new object[] {
                        dossier_number,
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page});
            return ((DutchBusinessEstablishmentReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchAsync(string dossier_number, string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            this.dutchBusinessSearchAsync(dossier_number, trade_name, city, street, postcode, house_number, house_number_addition, telephone_number, domain_name, strict_search, page, null);
        }
        
        public void dutchBusinessSearchAsync(string dossier_number, string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page, object userState) {
            if ((this.dutchBusinessSearchOperationCompleted == null)) {
                this.dutchBusinessSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearch", new object[] {
                        dossier_number,
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page}, this.dutchBusinessSearchOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchCompleted(this, new dutchBusinessSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchEstablishments", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessEstablishmentReferencePagedResult dutchBusinessSearchEstablishments(string dossier_number, string establishment_number, string rsin_number, int page) {
            object[] results = this.Invoke("dutchBusinessSearchEstablishments", new object[] {
                        dossier_number,
                        establishment_number,
                        rsin_number,
                        page});
            return ((DutchBusinessEstablishmentReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchEstablishmentsAsync(string dossier_number, string establishment_number, string rsin_number, int page) {
            this.dutchBusinessSearchEstablishmentsAsync(dossier_number, establishment_number, rsin_number, page, null);
        }
        
        public void dutchBusinessSearchEstablishmentsAsync(string dossier_number, string establishment_number, string rsin_number, int page, object userState) {
            if ((this.dutchBusinessSearchEstablishmentsOperationCompleted == null)) {
                this.dutchBusinessSearchEstablishmentsOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchEstablishmentsOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchEstablishments", new object[] {
                        dossier_number,
                        establishment_number,
                        rsin_number,
                        page}, this.dutchBusinessSearchEstablishmentsOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchEstablishmentsOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchEstablishmentsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchEstablishmentsCompleted(this, new dutchBusinessSearchEstablishmentsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchPostcode", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessReferencePagedResult dutchBusinessSearchPostcode(string postcode, int house_number, string house_number_addition, int page) {
            object[] results = this.Invoke("dutchBusinessSearchPostcode", new object[] {
                        postcode,
                        house_number,
                        house_number_addition,
                        page});
            return ((DutchBusinessReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchPostcodeAsync(string postcode, int house_number, string house_number_addition, int page) {
            this.dutchBusinessSearchPostcodeAsync(postcode, house_number, house_number_addition, page, null);
        }
        
        public void dutchBusinessSearchPostcodeAsync(string postcode, int house_number, string house_number_addition, int page, object userState) {
            if ((this.dutchBusinessSearchPostcodeOperationCompleted == null)) {
                this.dutchBusinessSearchPostcodeOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchPostcodeOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchPostcode", new object[] {
                        postcode,
                        house_number,
                        house_number_addition,
                        page}, this.dutchBusinessSearchPostcodeOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchPostcodeOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchPostcodeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchPostcodeCompleted(this, new dutchBusinessSearchPostcodeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchSelection", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessReferencePagedResult dutchBusinessSearchSelection([System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] city, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] postcode, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] sbi, bool primary_sbi_only, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] int[] legal_form, int employees_min, int employees_max, string economically_active, string financial_status, string changed_since, string new_since, int page) {
            object[] results = this.Invoke("dutchBusinessSearchSelection", new object[] {
                        city,
                        postcode,
                        sbi,
                        primary_sbi_only,
                        legal_form,
                        employees_min,
                        employees_max,
                        economically_active,
                        financial_status,
                        changed_since,
                        new_since,
                        page});
            return ((DutchBusinessReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchSelectionAsync(string[] city, string[] postcode, string[] sbi, bool primary_sbi_only, int[] legal_form, int employees_min, int employees_max, string economically_active, string financial_status, string changed_since, string new_since, int page) {
            this.dutchBusinessSearchSelectionAsync(city, postcode, sbi, primary_sbi_only, legal_form, employees_min, employees_max, economically_active, financial_status, changed_since, new_since, page, null);
        }
        
        public void dutchBusinessSearchSelectionAsync(string[] city, string[] postcode, string[] sbi, bool primary_sbi_only, int[] legal_form, int employees_min, int employees_max, string economically_active, string financial_status, string changed_since, string new_since, int page, object userState) {
            if ((this.dutchBusinessSearchSelectionOperationCompleted == null)) {
                this.dutchBusinessSearchSelectionOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchSelectionOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchSelection", new object[] {
                        city,
                        postcode,
                        sbi,
                        primary_sbi_only,
                        legal_form,
                        employees_min,
                        employees_max,
                        economically_active,
                        financial_status,
                        changed_since,
                        new_since,
                        page}, this.dutchBusinessSearchSelectionOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchSelectionOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchSelectionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchSelectionCompleted(this, new dutchBusinessSearchSelectionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetSBIDescription", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessSBICodeInfo dutchBusinessGetSBIDescription(string sbi_code, string language) {
            object[] results = this.Invoke("dutchBusinessGetSBIDescription", new object[] {
                        sbi_code,
                        language});
            return ((DutchBusinessSBICodeInfo)(results[0]));
        }
        
        public void dutchBusinessGetSBIDescriptionAsync(string sbi_code, string language) {
            this.dutchBusinessGetSBIDescriptionAsync(sbi_code, language, null);
        }
        
        public void dutchBusinessGetSBIDescriptionAsync(string sbi_code, string language, object userState) {
            if ((this.dutchBusinessGetSBIDescriptionOperationCompleted == null)) {
                this.dutchBusinessGetSBIDescriptionOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetSBIDescriptionOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetSBIDescription", new object[] {
                        sbi_code,
                        language}, this.dutchBusinessGetSBIDescriptionOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetSBIDescriptionOperationCompleted(object arg) {
            if ((this.dutchBusinessGetSBIDescriptionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetSBIDescriptionCompleted(this, new dutchBusinessGetSBIDescriptionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractDocument", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocument dutchBusinessGetExtractDocument(string dossier_number, bool allow_caching) {
            object[] results = this.Invoke("dutchBusinessGetExtractDocument", new object[] {
                        dossier_number,
                        allow_caching});
            return ((DutchBusinessExtractDocument)(results[0]));
        }
        
        public void dutchBusinessGetExtractDocumentAsync(string dossier_number, bool allow_caching) {
            this.dutchBusinessGetExtractDocumentAsync(dossier_number, allow_caching, null);
        }
        
        public void dutchBusinessGetExtractDocumentAsync(string dossier_number, bool allow_caching, object userState) {
            if ((this.dutchBusinessGetExtractDocumentOperationCompleted == null)) {
                this.dutchBusinessGetExtractDocumentOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractDocumentOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractDocument", new object[] {
                        dossier_number,
                        allow_caching}, this.dutchBusinessGetExtractDocumentOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractDocumentOperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractDocumentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractDocumentCompleted(this, new dutchBusinessGetExtractDocumentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractDocumentData", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocumentData dutchBusinessGetExtractDocumentData(string dossier_number, bool allow_caching) {
            object[] results = this.Invoke("dutchBusinessGetExtractDocumentData", new object[] {
                        dossier_number,
                        allow_caching});
            return ((DutchBusinessExtractDocumentData)(results[0]));
        }
        
        public void dutchBusinessGetExtractDocumentDataAsync(string dossier_number, bool allow_caching) {
            this.dutchBusinessGetExtractDocumentDataAsync(dossier_number, allow_caching, null);
        }
        
        public void dutchBusinessGetExtractDocumentDataAsync(string dossier_number, bool allow_caching, object userState) {
            if ((this.dutchBusinessGetExtractDocumentDataOperationCompleted == null)) {
                this.dutchBusinessGetExtractDocumentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractDocumentDataOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractDocumentData", new object[] {
                        dossier_number,
                        allow_caching}, this.dutchBusinessGetExtractDocumentDataOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractDocumentDataOperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractDocumentDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractDocumentDataCompleted(this, new dutchBusinessGetExtractDocumentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractDocumentDataV2", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocumentDataV2 dutchBusinessGetExtractDocumentDataV2(string dossier_number) {
            object[] results = this.Invoke("dutchBusinessGetExtractDocumentDataV2", new object[] {
                        dossier_number});
            return ((DutchBusinessExtractDocumentDataV2)(results[0]));
        }
        
        public void dutchBusinessGetExtractDocumentDataV2Async(string dossier_number) {
            this.dutchBusinessGetExtractDocumentDataV2Async(dossier_number, null);
        }
        
        public void dutchBusinessGetExtractDocumentDataV2Async(string dossier_number, object userState) {
            if ((this.dutchBusinessGetExtractDocumentDataV2OperationCompleted == null)) {
                this.dutchBusinessGetExtractDocumentDataV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractDocumentDataV2OperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractDocumentDataV2", new object[] {
                        dossier_number}, this.dutchBusinessGetExtractDocumentDataV2OperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractDocumentDataV2OperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractDocumentDataV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractDocumentDataV2Completed(this, new dutchBusinessGetExtractDocumentDataV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetLegalExtractDocumentDataV2", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocumentDataV2 dutchBusinessGetLegalExtractDocumentDataV2(string dossier_number) {
            object[] results = this.Invoke("dutchBusinessGetLegalExtractDocumentDataV2", new object[] {
                        dossier_number});
            return ((DutchBusinessExtractDocumentDataV2)(results[0]));
        }
        
        public void dutchBusinessGetLegalExtractDocumentDataV2Async(string dossier_number) {
            this.dutchBusinessGetLegalExtractDocumentDataV2Async(dossier_number, null);
        }
        
        public void dutchBusinessGetLegalExtractDocumentDataV2Async(string dossier_number, object userState) {
            if ((this.dutchBusinessGetLegalExtractDocumentDataV2OperationCompleted == null)) {
                this.dutchBusinessGetLegalExtractDocumentDataV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetLegalExtractDocumentDataV2OperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetLegalExtractDocumentDataV2", new object[] {
                        dossier_number}, this.dutchBusinessGetLegalExtractDocumentDataV2OperationCompleted, userState);
        }
        
        private void OndutchBusinessGetLegalExtractDocumentDataV2OperationCompleted(object arg) {
            if ((this.dutchBusinessGetLegalExtractDocumentDataV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetLegalExtractDocumentDataV2Completed(this, new dutchBusinessGetLegalExtractDocumentDataV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractHistory", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractHistory dutchBusinessGetExtractHistory(string dossier_number, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_start_date, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_end_date) {
            object[] results = this.Invoke("dutchBusinessGetExtractHistory", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date});
            return ((DutchBusinessExtractHistory)(results[0]));
        }
        
        public void dutchBusinessGetExtractHistoryAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date) {
            this.dutchBusinessGetExtractHistoryAsync(dossier_number, period_start_date, period_end_date, null);
        }
        
        public void dutchBusinessGetExtractHistoryAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date, object userState) {
            if ((this.dutchBusinessGetExtractHistoryOperationCompleted == null)) {
                this.dutchBusinessGetExtractHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractHistoryOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractHistory", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date}, this.dutchBusinessGetExtractHistoryOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractHistoryOperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractHistoryCompleted(this, new dutchBusinessGetExtractHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractHistoryChanged", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractHistory dutchBusinessGetExtractHistoryChanged(string dossier_number, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_start_date, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_end_date) {
            object[] results = this.Invoke("dutchBusinessGetExtractHistoryChanged", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date});
            return ((DutchBusinessExtractHistory)(results[0]));
        }
        
        public void dutchBusinessGetExtractHistoryChangedAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date) {
            this.dutchBusinessGetExtractHistoryChangedAsync(dossier_number, period_start_date, period_end_date, null);
        }
        
        public void dutchBusinessGetExtractHistoryChangedAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date, object userState) {
            if ((this.dutchBusinessGetExtractHistoryChangedOperationCompleted == null)) {
                this.dutchBusinessGetExtractHistoryChangedOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractHistoryChangedOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractHistoryChanged", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date}, this.dutchBusinessGetExtractHistoryChangedOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractHistoryChangedOperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractHistoryChangedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractHistoryChangedCompleted(this, new dutchBusinessGetExtractHistoryChangedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractHistoryDocumentData", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocumentData dutchBusinessGetExtractHistoryDocumentData(string extract_id) {
            object[] results = this.Invoke("dutchBusinessGetExtractHistoryDocumentData", new object[] {
                        extract_id});
            return ((DutchBusinessExtractDocumentData)(results[0]));
        }
        
        public void dutchBusinessGetExtractHistoryDocumentDataAsync(string extract_id) {
            this.dutchBusinessGetExtractHistoryDocumentDataAsync(extract_id, null);
        }
        
        public void dutchBusinessGetExtractHistoryDocumentDataAsync(string extract_id, object userState) {
            if ((this.dutchBusinessGetExtractHistoryDocumentDataOperationCompleted == null)) {
                this.dutchBusinessGetExtractHistoryDocumentDataOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractHistoryDocumentDataOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractHistoryDocumentData", new object[] {
                        extract_id}, this.dutchBusinessGetExtractHistoryDocumentDataOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractHistoryDocumentDataOperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractHistoryDocumentDataCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractHistoryDocumentDataCompleted(this, new dutchBusinessGetExtractHistoryDocumentDataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetExtractHistoryDocumentDataV2", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessExtractDocumentDataV2 dutchBusinessGetExtractHistoryDocumentDataV2(string extract_id) {
            object[] results = this.Invoke("dutchBusinessGetExtractHistoryDocumentDataV2", new object[] {
                        extract_id});
            return ((DutchBusinessExtractDocumentDataV2)(results[0]));
        }
        
        public void dutchBusinessGetExtractHistoryDocumentDataV2Async(string extract_id) {
            this.dutchBusinessGetExtractHistoryDocumentDataV2Async(extract_id, null);
        }
        
        public void dutchBusinessGetExtractHistoryDocumentDataV2Async(string extract_id, object userState) {
            if ((this.dutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted == null)) {
                this.dutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetExtractHistoryDocumentDataV2", new object[] {
                        extract_id}, this.dutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted, userState);
        }
        
        private void OndutchBusinessGetExtractHistoryDocumentDataV2OperationCompleted(object arg) {
            if ((this.dutchBusinessGetExtractHistoryDocumentDataV2Completed != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetExtractHistoryDocumentDataV2Completed(this, new dutchBusinessGetExtractHistoryDocumentDataV2CompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessGetDossierHistory", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessDossierHistory dutchBusinessGetDossierHistory(string dossier_number, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_start_date, [System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime period_end_date) {
            object[] results = this.Invoke("dutchBusinessGetDossierHistory", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date});
            return ((DutchBusinessDossierHistory)(results[0]));
        }
        
        public void dutchBusinessGetDossierHistoryAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date) {
            this.dutchBusinessGetDossierHistoryAsync(dossier_number, period_start_date, period_end_date, null);
        }
        
        public void dutchBusinessGetDossierHistoryAsync(string dossier_number, System.DateTime period_start_date, System.DateTime period_end_date, object userState) {
            if ((this.dutchBusinessGetDossierHistoryOperationCompleted == null)) {
                this.dutchBusinessGetDossierHistoryOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessGetDossierHistoryOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessGetDossierHistory", new object[] {
                        dossier_number,
                        period_start_date,
                        period_end_date}, this.dutchBusinessGetDossierHistoryOperationCompleted, userState);
        }
        
        private void OndutchBusinessGetDossierHistoryOperationCompleted(object arg) {
            if ((this.dutchBusinessGetDossierHistoryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessGetDossierHistoryCompleted(this, new dutchBusinessGetDossierHistoryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessUpdateCheckDossier", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessUpdateReference dutchBusinessUpdateCheckDossier(string dossier_number, string establishment_number, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] update_types) {
            object[] results = this.Invoke("dutchBusinessUpdateCheckDossier", new object[] {
                        dossier_number,
                        establishment_number,
                        update_types});
            return ((DutchBusinessUpdateReference)(results[0]));
        }
        
        public void dutchBusinessUpdateCheckDossierAsync(string dossier_number, string establishment_number, string[] update_types) {
            this.dutchBusinessUpdateCheckDossierAsync(dossier_number, establishment_number, update_types, null);
        }
        
        public void dutchBusinessUpdateCheckDossierAsync(string dossier_number, string establishment_number, string[] update_types, object userState) {
            if ((this.dutchBusinessUpdateCheckDossierOperationCompleted == null)) {
                this.dutchBusinessUpdateCheckDossierOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessUpdateCheckDossierOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessUpdateCheckDossier", new object[] {
                        dossier_number,
                        establishment_number,
                        update_types}, this.dutchBusinessUpdateCheckDossierOperationCompleted, userState);
        }
        
        private void OndutchBusinessUpdateCheckDossierOperationCompleted(object arg) {
            if ((this.dutchBusinessUpdateCheckDossierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessUpdateCheckDossierCompleted(this, new dutchBusinessUpdateCheckDossierCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessUpdateGetChangedDossiers", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessUpdateReferencePagedResult dutchBusinessUpdateGetChangedDossiers([System.Xml.Serialization.XmlElementAttribute(DataType="date")] System.DateTime changed_since, [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] update_types, int page) {
            object[] results = this.Invoke("dutchBusinessUpdateGetChangedDossiers", new object[] {
                        changed_since,
                        update_types,
                        page});
            return ((DutchBusinessUpdateReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessUpdateGetChangedDossiersAsync(System.DateTime changed_since, string[] update_types, int page) {
            this.dutchBusinessUpdateGetChangedDossiersAsync(changed_since, update_types, page, null);
        }
        
        public void dutchBusinessUpdateGetChangedDossiersAsync(System.DateTime changed_since, string[] update_types, int page, object userState) {
            if ((this.dutchBusinessUpdateGetChangedDossiersOperationCompleted == null)) {
                this.dutchBusinessUpdateGetChangedDossiersOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessUpdateGetChangedDossiersOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessUpdateGetChangedDossiers", new object[] {
                        changed_since,
                        update_types,
                        page}, this.dutchBusinessUpdateGetChangedDossiersOperationCompleted, userState);
        }
        
        private void OndutchBusinessUpdateGetChangedDossiersOperationCompleted(object arg) {
            if ((this.dutchBusinessUpdateGetChangedDossiersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessUpdateGetChangedDossiersCompleted(this, new dutchBusinessUpdateGetChangedDossiersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessUpdateGetDossiers", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessUpdateReferencePagedResult dutchBusinessUpdateGetDossiers([System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)] string[] update_types, int page) {
            object[] results = this.Invoke("dutchBusinessUpdateGetDossiers", new object[] {
                        update_types,
                        page});
            return ((DutchBusinessUpdateReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessUpdateGetDossiersAsync(string[] update_types, int page) {
            this.dutchBusinessUpdateGetDossiersAsync(update_types, page, null);
        }
        
        public void dutchBusinessUpdateGetDossiersAsync(string[] update_types, int page, object userState) {
            if ((this.dutchBusinessUpdateGetDossiersOperationCompleted == null)) {
                this.dutchBusinessUpdateGetDossiersOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessUpdateGetDossiersOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessUpdateGetDossiers", new object[] {
                        update_types,
                        page}, this.dutchBusinessUpdateGetDossiersOperationCompleted, userState);
        }
        
        private void OndutchBusinessUpdateGetDossiersOperationCompleted(object arg) {
            if ((this.dutchBusinessUpdateGetDossiersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessUpdateGetDossiersCompleted(this, new dutchBusinessUpdateGetDossiersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessUpdateAddDossier", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void dutchBusinessUpdateAddDossier(string dossier_number, string establishment_number) {
            this.Invoke("dutchBusinessUpdateAddDossier", new object[] {
                        dossier_number,
                        establishment_number});
        }
        
        public void dutchBusinessUpdateAddDossierAsync(string dossier_number, string establishment_number) {
            this.dutchBusinessUpdateAddDossierAsync(dossier_number, establishment_number, null);
        }
        
        public void dutchBusinessUpdateAddDossierAsync(string dossier_number, string establishment_number, object userState) {
            if ((this.dutchBusinessUpdateAddDossierOperationCompleted == null)) {
                this.dutchBusinessUpdateAddDossierOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessUpdateAddDossierOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessUpdateAddDossier", new object[] {
                        dossier_number,
                        establishment_number}, this.dutchBusinessUpdateAddDossierOperationCompleted, userState);
        }
        
        private void OndutchBusinessUpdateAddDossierOperationCompleted(object arg) {
            if ((this.dutchBusinessUpdateAddDossierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessUpdateAddDossierCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessUpdateRemoveDossier", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void dutchBusinessUpdateRemoveDossier(string dossier_number, string establishment_number) {
            this.Invoke("dutchBusinessUpdateRemoveDossier", new object[] {
                        dossier_number,
                        establishment_number});
        }
        
        public void dutchBusinessUpdateRemoveDossierAsync(string dossier_number, string establishment_number) {
            this.dutchBusinessUpdateRemoveDossierAsync(dossier_number, establishment_number, null);
        }
        
        public void dutchBusinessUpdateRemoveDossierAsync(string dossier_number, string establishment_number, object userState) {
            if ((this.dutchBusinessUpdateRemoveDossierOperationCompleted == null)) {
                this.dutchBusinessUpdateRemoveDossierOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessUpdateRemoveDossierOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessUpdateRemoveDossier", new object[] {
                        dossier_number,
                        establishment_number}, this.dutchBusinessUpdateRemoveDossierOperationCompleted, userState);
        }
        
        private void OndutchBusinessUpdateRemoveDossierOperationCompleted(object arg) {
            if ((this.dutchBusinessUpdateRemoveDossierCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessUpdateRemoveDossierCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderAuthenticate", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("HeaderLogin")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("https://ws1.webservices.nl/dutchbusiness/soap_doclit.php/dutchBusinessSearchParameters", RequestNamespace="http://www.webservices.nl/soap/", ResponseNamespace="http://www.webservices.nl/soap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("out")]
        public DutchBusinessReferencePagedResult dutchBusinessSearchParameters(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            object[] results = this.Invoke("dutchBusinessSearchParameters", new object[] {
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page});
            return ((DutchBusinessReferencePagedResult)(results[0]));
        }
        
        public void dutchBusinessSearchParametersAsync(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page) {
            this.dutchBusinessSearchParametersAsync(trade_name, city, street, postcode, house_number, house_number_addition, telephone_number, domain_name, strict_search, page, null);
        }
        
        public void dutchBusinessSearchParametersAsync(string trade_name, string city, string street, string postcode, int house_number, string house_number_addition, string telephone_number, string domain_name, bool strict_search, int page, object userState) {
            if ((this.dutchBusinessSearchParametersOperationCompleted == null)) {
                this.dutchBusinessSearchParametersOperationCompleted = new System.Threading.SendOrPostCallback(this.OndutchBusinessSearchParametersOperationCompleted);
            }
            this.InvokeAsync("dutchBusinessSearchParameters", new object[] {
                        trade_name,
                        city,
                        street,
                        postcode,
                        house_number,
                        house_number_addition,
                        telephone_number,
                        domain_name,
                        strict_search,
                        page}, this.dutchBusinessSearchParametersOperationCompleted, userState);
        }
        
        private void OndutchBusinessSearchParametersOperationCompleted(object arg) {
            if ((this.dutchBusinessSearchParametersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.dutchBusinessSearchParametersCompleted(this, new dutchBusinessSearchParametersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
