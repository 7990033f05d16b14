namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessEnterpriseV2 {
        
        private string nameField;
        
        private string registrationField;
        
        private string legal_form_textField;
        
        private string activityField;
        
        private string descriptionField;
        
        private DutchBusinessDateV2 incorporation_dateField;
        
        private DutchBusinessDateV2 founding_dateField;
        
        private DutchBusinessDateV2 discontinuation_dateField;
        
        private DutchBusinessDateV2 date_sinceField;
        
        private DutchBusinessPersonnelInfoV2 personnelField;
        
        private string[] remarksField;
        
        private DutchBusinessSbiCodeV2[] sbi_codesField;
        
        private string[] trade_namesField;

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
        
        public string activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public DutchBusinessDateV2 incorporation_date {
            get {
                return this.incorporation_dateField;
            }
            set {
                this.incorporation_dateField = value;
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
        
        public DutchBusinessDateV2 discontinuation_date {
            get {
                return this.discontinuation_dateField;
            }
            set {
                this.discontinuation_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 date_since {
            get {
                return this.date_sinceField;
            }
            set {
                this.date_sinceField = value;
            }
        }
        
        public DutchBusinessPersonnelInfoV2 personnel {
            get {
                return this.personnelField;
            }
            set {
                this.personnelField = value;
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
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public DutchBusinessSbiCodeV2[] sbi_codes {
            get {
                return this.sbi_codesField;
            }
            set {
                this.sbi_codesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] trade_names {
            get {
                return this.trade_namesField;
            }
            set {
                this.trade_namesField = value;
            }
        }
    }
}
