namespace QuickCreate.dk.nno.tunnel {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="NavneNumreBasisBinding", Namespace="http://tunnel.nno.dk/NNService/1.0")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(Subscriber))]
    public class NavneNumreBasis : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback lookupSubscribersOperationCompleted;
        
        private System.Threading.SendOrPostCallback lookupSubscribersByIDOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public NavneNumreBasis() {
            this.Url = global::QuickCreate.Properties.Settings.Default.QuickCreate_dk_nno_tunnel_NavneNumreBasis;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        new public string Url {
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
        
        new public bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event lookupSubscribersCompletedEventHandler lookupSubscribersCompleted;

        /// <remarks/>
        public event lookupSubscribersByIDCompletedEventHandler lookupSubscribersByIDCompleted;

        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://tunnel.nno.dk/NNService/1.0", ResponseNamespace="http://tunnel.nno.dk/NNService/1.0")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public SubscriberResult lookupSubscribers(SearchQuestion Question_1) {
            object[] results = this.Invoke("lookupSubscribers", new object[] {
                        Question_1});
            return ((SubscriberResult)(results[0]));
        }

        /// <remarks/>
        public void lookupSubscribersAsync(SearchQuestion Question_1) {
            this.lookupSubscribersAsync(Question_1, null);
        }

        /// <remarks/>
        public void lookupSubscribersAsync(SearchQuestion Question_1, object userState) {
            if ((this.lookupSubscribersOperationCompleted == null)) {
                this.lookupSubscribersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupSubscribersOperationCompleted);
            }
            this.InvokeAsync("lookupSubscribers", new object[] {
                        Question_1}, this.lookupSubscribersOperationCompleted, userState);
        }
        
        private void OnlookupSubscribersOperationCompleted(object arg) {
            if ((this.lookupSubscribersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupSubscribersCompleted(this, new lookupSubscribersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://tunnel.nno.dk/NNService/1.0", ResponseNamespace="http://tunnel.nno.dk/NNService/1.0")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public SubscriberResult lookupSubscribersByID(SearchIDQuestion Question_1) {
            object[] results = this.Invoke("lookupSubscribersByID", new object[] {
                        Question_1});
            return ((SubscriberResult)(results[0]));
        }
        
        /// <remarks/>
        public void lookupSubscribersByIDAsync(SearchIDQuestion Question_1) {
            this.lookupSubscribersByIDAsync(Question_1, null);
        }
        
        /// <remarks/>
        public void lookupSubscribersByIDAsync(SearchIDQuestion Question_1, object userState) {
            if ((this.lookupSubscribersByIDOperationCompleted == null)) {
                this.lookupSubscribersByIDOperationCompleted = new System.Threading.SendOrPostCallback(this.OnlookupSubscribersByIDOperationCompleted);
            }
            this.InvokeAsync("lookupSubscribersByID", new object[] {
                        Question_1}, this.lookupSubscribersByIDOperationCompleted, userState);
        }
        
        private void OnlookupSubscribersByIDOperationCompleted(object arg) {
            if ((this.lookupSubscribersByIDCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.lookupSubscribersByIDCompleted(this, new lookupSubscribersByIDCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        new public void CancelAsync(object userState) {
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://tunnel.nno.dk/NNService/1.0/Types")]
    public class SearchQuestion {
        
        private string phoneField;
        
        private string phonetypeField;
        
        private string nameField;
        
        private string startswithField;
        
        private string phoneticsField;
        
        private string streetField;
        
        private string streetstartswithField;
        
        private string housenumberField;
        
        private string zipField;
        
        private string districtField;
        
        private string municipalitycodeField;
        
        private string isbusinessField;
        
        private string sortorderField;
        
        private string usernameField;
        
        /// <remarks/>
        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }
        
        /// <remarks/>
        public string phonetype {
            get {
                return this.phonetypeField;
            }
            set {
                this.phonetypeField = value;
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string startswith {
            get {
                return this.startswithField;
            }
            set {
                this.startswithField = value;
            }
        }
        
        /// <remarks/>
        public string phonetics {
            get {
                return this.phoneticsField;
            }
            set {
                this.phoneticsField = value;
            }
        }
        
        /// <remarks/>
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        /// <remarks/>
        public string streetstartswith {
            get {
                return this.streetstartswithField;
            }
            set {
                this.streetstartswithField = value;
            }
        }
        
        /// <remarks/>
        public string housenumber {
            get {
                return this.housenumberField;
            }
            set {
                this.housenumberField = value;
            }
        }
        
        /// <remarks/>
        public string zip {
            get {
                return this.zipField;
            }
            set {
                this.zipField = value;
            }
        }
        
        /// <remarks/>
        public string district {
            get {
                return this.districtField;
            }
            set {
                this.districtField = value;
            }
        }
        
        /// <remarks/>
        public string municipalitycode {
            get {
                return this.municipalitycodeField;
            }
            set {
                this.municipalitycodeField = value;
            }
        }
        
        /// <remarks/>
        public string isbusiness {
            get {
                return this.isbusinessField;
            }
            set {
                this.isbusinessField = value;
            }
        }
        
        /// <remarks/>
        public string sortorder {
            get {
                return this.sortorderField;
            }
            set {
                this.sortorderField = value;
            }
        }
        
        /// <remarks/>
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://tunnel.nno.dk/NNService/1.0/Types")]
    public class SearchIDQuestion {
        
        private long tDC_PIDField;
        
        private string usernameField;
        
        /// <remarks/>
        public long TDC_PID {
            get {
                return this.tDC_PIDField;
            }
            set {
                this.tDC_PIDField = value;
            }
        }
        
        /// <remarks/>
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
    }
}
