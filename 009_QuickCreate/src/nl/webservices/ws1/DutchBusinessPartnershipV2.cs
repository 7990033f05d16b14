namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessPartnershipV2 {
        
        private string dossier_numberField;
        
        private string rsin_numberField;
        
        private string nameField;
        
        private string registrationField;
        
        private string legal_form_textField;
        
        private DutchBusinessDateV2 founding_dateField;
        
        private DutchBusinessDateV2 dissolution_dateField;
        
        private DutchBusinessDateV2 function_start_dateField;
        
        private string durationField;
        
        private DutchBusinessMoneyV2 limited_partnership_capitalField;
        
        private DutchBusinessAddressV2 establishment_addressField;
        
        private DutchBusinessAddressV2 correspondence_addressField;
        
        private int silent_partnersField;

        private bool silent_partnersFieldSpecified;

        private string[] remarksField;

        public string dossier_number {
            get {
                return this.dossier_numberField;
            }
            set {
                this.dossier_numberField = value;
            }
        }
        
        public string rsin_number {
            get {
                return this.rsin_numberField;
            }
            set {
                this.rsin_numberField = value;
            }
        }
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        public string registration {
            get {
                return this.registrationField;
            }
            set {
                this.registrationField = value;
            }
        }
        
        public string legal_form_text {
            get {
                return this.legal_form_textField;
            }
            set {
                this.legal_form_textField = value;
            }
        }
        
        public DutchBusinessDateV2 founding_date {
            get {
                return this.founding_dateField;
            }
            set {
                this.founding_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 dissolution_date {
            get {
                return this.dissolution_dateField;
            }
            set {
                this.dissolution_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 function_start_date {
            get {
                return this.function_start_dateField;
            }
            set {
                this.function_start_dateField = value;
            }
        }
        
        public string duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        public DutchBusinessMoneyV2 limited_partnership_capital {
            get {
                return this.limited_partnership_capitalField;
            }
            set {
                this.limited_partnership_capitalField = value;
            }
        }
        
        public DutchBusinessAddressV2 establishment_address {
            get {
                return this.establishment_addressField;
            }
            set {
                this.establishment_addressField = value;
            }
        }
        
        public DutchBusinessAddressV2 correspondence_address {
            get {
                return this.correspondence_addressField;
            }
            set {
                this.correspondence_addressField = value;
            }
        }
        
        public int silent_partners {
            get {
                return this.silent_partnersField;
            }
            set {
                this.silent_partnersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool silent_partnersSpecified {
            get {
                return this.silent_partnersFieldSpecified;
            }
            set {
                this.silent_partnersFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] remarks {
            get {
                return this.remarksField;
            }
            set {
                this.remarksField = value;
            }
        }
    }
}
