namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessPartnership {
        
        private string dossier_numberField;
        
        private string rsin_numberField;
        
        private string nameField;
        
        private string registrationField;
        
        private string statusField;
        
        private string legal_form_textField;
        
        private DutchBusinessDate founding_dateField;
        
        private DutchBusinessDate dissolution_dateField;
        
        private DutchBusinessDate function_start_dateField;
        
        private string durationField;
        
        private long limited_partnership_capitalField;

        private bool limited_partnership_capitalFieldSpecified;

        private string limited_partnership_capital_currencyField;
        
        private string establishment_postcodeField;
        
        private string establishment_cityField;
        
        private string establishment_streetField;
        
        private int establishment_house_numberField;

        private bool establishment_house_numberFieldSpecified;

        private string establishment_house_number_additionField;
        
        private string establishment_countryField;
        
        private int silent_partnersField;

        private bool silent_partnersFieldSpecified;

        /// <remarks/>
        public string dossier_number {
            get {
                return this.dossier_numberField;
            }
            set {
                this.dossier_numberField = value;
            }
        }
        
        /// <remarks/>
        public string rsin_number {
            get {
                return this.rsin_numberField;
            }
            set {
                this.rsin_numberField = value;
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
        public string registration {
            get {
                return this.registrationField;
            }
            set {
                this.registrationField = value;
            }
        }
        
        /// <remarks/>
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public string legal_form_text {
            get {
                return this.legal_form_textField;
            }
            set {
                this.legal_form_textField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate founding_date {
            get {
                return this.founding_dateField;
            }
            set {
                this.founding_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate dissolution_date {
            get {
                return this.dissolution_dateField;
            }
            set {
                this.dissolution_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate function_start_date {
            get {
                return this.function_start_dateField;
            }
            set {
                this.function_start_dateField = value;
            }
        }
        
        /// <remarks/>
        public string duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        /// <remarks/>
        public long limited_partnership_capital {
            get {
                return this.limited_partnership_capitalField;
            }
            set {
                this.limited_partnership_capitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool limited_partnership_capitalSpecified {
            get {
                return this.limited_partnership_capitalFieldSpecified;
            }
            set {
                this.limited_partnership_capitalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string limited_partnership_capital_currency {
            get {
                return this.limited_partnership_capital_currencyField;
            }
            set {
                this.limited_partnership_capital_currencyField = value;
            }
        }
        
        /// <remarks/>
        public string establishment_postcode {
            get {
                return this.establishment_postcodeField;
            }
            set {
                this.establishment_postcodeField = value;
            }
        }
        
        /// <remarks/>
        public string establishment_city {
            get {
                return this.establishment_cityField;
            }
            set {
                this.establishment_cityField = value;
            }
        }
        
        /// <remarks/>
        public string establishment_street {
            get {
                return this.establishment_streetField;
            }
            set {
                this.establishment_streetField = value;
            }
        }
        
        /// <remarks/>
        public int establishment_house_number {
            get {
                return this.establishment_house_numberField;
            }
            set {
                this.establishment_house_numberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool establishment_house_numberSpecified {
            get {
                return this.establishment_house_numberFieldSpecified;
            }
            set {
                this.establishment_house_numberFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string establishment_house_number_addition {
            get {
                return this.establishment_house_number_additionField;
            }
            set {
                this.establishment_house_number_additionField = value;
            }
        }
        
        /// <remarks/>
        public string establishment_country {
            get {
                return this.establishment_countryField;
            }
            set {
                this.establishment_countryField = value;
            }
        }
        
        /// <remarks/>
        public int silent_partners {
            get {
                return this.silent_partnersField;
            }
            set {
                this.silent_partnersField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool silent_partnersSpecified {
            get {
                return this.silent_partnersFieldSpecified;
            }
            set {
                this.silent_partnersFieldSpecified = value;
            }
        }
    }
}
