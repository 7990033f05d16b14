namespace QuickCreate.dk.nno.tunnel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://tunnel.nno.dk/NNService/1.0/Types")]
    public class Subscriber {
        
        private long tDC_PIDField;
        
        private string titleField;
        
        private string christiannameField;
        
        private string surnameField;
        
        private string companynameField;
        
        private string zipcodeField;
        
        private string districtField;
        
        private string addressField;
        
        private string streetnameField;
        
        private string housenumberfromField;
        
        private string housenumbertoField;
        
        private string houseletterfromField;
        
        private string houselettertoField;
        
        private string floorField;
        
        private string directionField;
        
        private string doorField;
        
        private string villageField;
        
        private string phoneField;
        
        private int phonetypeField;
        
        private int ismainField;
        
        private int isfaxField;
        
        private int isbusinessField;
        
        private string emailField;
        
        private string wwwField;
        
        private string municipalitycodeField;
        
        private string streetcodeField;
        
        private int displayinfoField;

        public long TDC_PID {
            get {
                return this.tDC_PIDField;
            }
            set {
                this.tDC_PIDField = value;
            }
        }

        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }

        public string christianname {
            get {
                return this.christiannameField;
            }
            set {
                this.christiannameField = value;
            }
        }

        public string surname {
            get {
                return this.surnameField;
            }
            set {
                this.surnameField = value;
            }
        }

        public string companyname {
            get {
                return this.companynameField;
            }
            set {
                this.companynameField = value;
            }
        }

        public string zipcode {
            get {
                return this.zipcodeField;
            }
            set {
                this.zipcodeField = value;
            }
        }

        public string district {
            get {
                return this.districtField;
            }
            set {
                this.districtField = value;
            }
        }

        public string address {
            get {
                return this.addressField;
            }
            set {
                this.addressField = value;
            }
        }

        public string streetname {
            get {
                return this.streetnameField;
            }
            set {
                this.streetnameField = value;
            }
        }

        public string housenumberfrom {
            get {
                return this.housenumberfromField;
            }
            set {
                this.housenumberfromField = value;
            }
        }

        public string housenumberto {
            get {
                return this.housenumbertoField;
            }
            set {
                this.housenumbertoField = value;
            }
        }

        public string houseletterfrom {
            get {
                return this.houseletterfromField;
            }
            set {
                this.houseletterfromField = value;
            }
        }

        public string houseletterto {
            get {
                return this.houselettertoField;
            }
            set {
                this.houselettertoField = value;
            }
        }

        public string floor {
            get {
                return this.floorField;
            }
            set {
                this.floorField = value;
            }
        }

        public string direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }

        public string door {
            get {
                return this.doorField;
            }
            set {
                this.doorField = value;
            }
        }

        public string village {
            get {
                return this.villageField;
            }
            set {
                this.villageField = value;
            }
        }

        public string phone {
            get {
                return this.phoneField;
            }
            set {
                this.phoneField = value;
            }
        }

        public int phonetype {
            get {
                return this.phonetypeField;
            }
            set {
                this.phonetypeField = value;
            }
        }

        public int ismain {
            get {
                return this.ismainField;
            }
            set {
                this.ismainField = value;
            }
        }

        public int isfax {
            get {
                return this.isfaxField;
            }
            set {
                this.isfaxField = value;
            }
        }

        public int isbusiness {
            get {
                return this.isbusinessField;
            }
            set {
                this.isbusinessField = value;
            }
        }

        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }

        public string www {
            get {
                return this.wwwField;
            }
            set {
                this.wwwField = value;
            }
        }

        public string municipalitycode {
            get {
                return this.municipalitycodeField;
            }
            set {
                this.municipalitycodeField = value;
            }
        }

        public string streetcode {
            get {
                return this.streetcodeField;
            }
            set {
                this.streetcodeField = value;
            }
        }

        public int displayinfo {
            get {
                return this.displayinfoField;
            }
            set {
                this.displayinfoField = value;
            }
        }
    }
}

namespace QuickCreate.dk.nno.tunnel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://tunnel.nno.dk/NNService/1.0/Types")]
    public class SubscriberResult {
        
        private string errorMessageField;
        
        private int subscribersfoundField;
        
        private Subscriber[] subscribersField;

        public string errorMessage {
            get {
                return this.errorMessageField;
            }
            set {
                this.errorMessageField = value;
            }
        }

        public int subscribersfound {
            get {
                return this.subscribersfoundField;
            }
            set {
                this.subscribersfoundField = value;
            }
        }

        public Subscriber[] subscribers {
            get {
                return this.subscribersField;
            }
            set {
                this.subscribersField = value;
            }
        }
    }
}

namespace QuickCreate.dk.nno.tunnel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class lookupSubscribersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal lookupSubscribersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SubscriberResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SubscriberResult)(this.results[0]));
            }
        }
    }
}

namespace QuickCreate.dk.nno.tunnel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.81.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class lookupSubscribersByIDCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal lookupSubscribersByIDCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SubscriberResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SubscriberResult)(this.results[0]));
            }
        }
    }
}
