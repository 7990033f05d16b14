namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessEnterprise {
        
        private string rsin_numberField;
        
        private string nameField;
        
        private string registrationField;

        private string statusField;
        
        private string legal_form_textField;
        
        private string[] trade_namesField;
        
        private string activityField;
        
        private string descriptionField;
        
        private string[] sbi_codesField;
        
        private string[] sbi_codes_textField;
        
        private string establishment_postcodeField;
        
        private string establishment_cityField;
        
        private string establishment_streetField;
        
        private int establishment_house_numberField;

        private bool establishment_house_numberFieldSpecified;

        private string establishment_house_number_additionField;
        
        private string establishment_countryField;
        
        private string correspondence_postcodeField;
        
        private string correspondence_cityField;
        
        private string correspondence_streetField;
        
        private int correspondence_house_numberField;

        private bool correspondence_house_numberFieldSpecified;

        private string correspondence_house_number_additionField;
        
        private string correspondence_countryField;
        
        private string[] telephone_numbersField;
        
        private string[] fax_numbersField;
        
        private string[] email_addressesField;
        
        private string[] domain_namesField;
        
        private DutchBusinessDate establishment_dateField;
        
        private DutchBusinessDate incorporation_dateField;
        
        private DutchBusinessDate founding_dateField;
        
        private DutchBusinessDate discontinuation_dateField;
        
        private DutchBusinessDate date_sinceField;
        
        private int personnelField;

        private bool personnelFieldSpecified;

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
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] trade_names {
            get {
                return this.trade_namesField;
            }
            set {
                this.trade_namesField = value;
            }
        }
        
        /// <remarks/>
        public string activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        /// <remarks/>
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] sbi_codes {
            get {
                return this.sbi_codesField;
            }
            set {
                this.sbi_codesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] sbi_codes_text {
            get {
                return this.sbi_codes_textField;
            }
            set {
                this.sbi_codes_textField = value;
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
        public string correspondence_postcode {
            get {
                return this.correspondence_postcodeField;
            }
            set {
                this.correspondence_postcodeField = value;
            }
        }
        
        /// <remarks/>
        public string correspondence_city {
            get {
                return this.correspondence_cityField;
            }
            set {
                this.correspondence_cityField = value;
            }
        }
        
        /// <remarks/>
        public string correspondence_street {
            get {
                return this.correspondence_streetField;
            }
            set {
                this.correspondence_streetField = value;
            }
        }
        
        /// <remarks/>
        public int correspondence_house_number {
            get {
                return this.correspondence_house_numberField;
            }
            set {
                this.correspondence_house_numberField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool correspondence_house_numberSpecified {
            get {
                return this.correspondence_house_numberFieldSpecified;
            }
            set {
                this.correspondence_house_numberFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string correspondence_house_number_addition {
            get {
                return this.correspondence_house_number_additionField;
            }
            set {
                this.correspondence_house_number_additionField = value;
            }
        }
        
        /// <remarks/>
        public string correspondence_country {
            get {
                return this.correspondence_countryField;
            }
            set {
                this.correspondence_countryField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] telephone_numbers {
            get {
                return this.telephone_numbersField;
            }
            set {
                this.telephone_numbersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] fax_numbers {
            get {
                return this.fax_numbersField;
            }
            set {
                this.fax_numbersField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] email_addresses {
            get {
                return this.email_addressesField;
            }
            set {
                this.email_addressesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] domain_names {
            get {
                return this.domain_namesField;
            }
            set {
                this.domain_namesField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate establishment_date {
            get {
                return this.establishment_dateField;
            }
            set {
                this.establishment_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate incorporation_date {
            get {
                return this.incorporation_dateField;
            }
            set {
                this.incorporation_dateField = value;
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
        public DutchBusinessDate discontinuation_date {
            get {
                return this.discontinuation_dateField;
            }
            set {
                this.discontinuation_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate date_since {
            get {
                return this.date_sinceField;
            }
            set {
                this.date_sinceField = value;
            }
        }
        
        /// <remarks/>
        public int personnel {
            get {
                return this.personnelField;
            }
            set {
                this.personnelField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool personnelSpecified {
            get {
                return this.personnelFieldSpecified;
            }
            set {
                this.personnelFieldSpecified = value;
            }
        }
    }
}
