namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessLegalEntity {
        
        private string rsin_numberField;
        
        private string nameField;
        
        private string alternative_nameField;
        
        private string shortened_nameField;
        
        private string registrationField;

        private string statusField;
        
        private string legal_form_textField;
        
        private string legal_form_changeField;
        
        private string foreign_legal_form_descriptionField;
        
        private string[] sbi_codesField;
        
        private string[] sbi_codes_textField;
        
        private string activityField;
        
        private string company_arrangementField;
        
        private string legal_nameField;
        
        private string statutory_seatField;
        
        private DutchBusinessDate registration_dateField;
        
        private DutchBusinessDate founding_dateField;
        
        private DutchBusinessDate discontinuation_dateField;
        
        private DutchBusinessDate dissolution_dateField;
        
        private string dissolution_reasonField;
        
        private DutchBusinessDate removal_dateField;
        
        private DutchBusinessDate registration_end_dateField;
        
        private DutchBusinessDate legal_entity_end_dateField;
        
        private DutchBusinessDate liquidation_closure_dateField;
        
        private DutchBusinessDate liquidation_reopening_dateField;
        
        private DutchBusinessDate deed_incorporation_dateField;
        
        private DutchBusinessDate deed_last_statutes_amendment_dateField;
        
        private DutchBusinessDate last_statutes_amendment_dateField;
        
        private string liabilityField;
        
        private string merger_descriptionField;
        
        private string annual_report_submissionField;
        
        private long authorized_share_capitalField;

        private bool authorized_share_capitalFieldSpecified;

        private string authorized_share_capital_currencyField;
        
        private long issued_share_capitalField;

        private bool issued_share_capitalFieldSpecified;

        private string issued_share_capital_currencyField;
        
        private long paid_up_share_capitalField;

        private bool paid_up_share_capitalFieldSpecified;

        private string paid_up_share_capital_currencyField;
        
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
        
        private string durationField;
        
        private DutchBusinessDate duration_end_dateField;
        
        private string sharesField;
        
        private string share_holdersField;
        
        private string[] telephone_numbersField;
        
        private string[] fax_numbersField;
        
        private string[] email_addressesField;
        
        private string[] domain_namesField;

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
        public string alternative_name {
            get {
                return this.alternative_nameField;
            }
            set {
                this.alternative_nameField = value;
            }
        }
        
        /// <remarks/>
        public string shortened_name {
            get {
                return this.shortened_nameField;
            }
            set {
                this.shortened_nameField = value;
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
        public string legal_form_change {
            get {
                return this.legal_form_changeField;
            }
            set {
                this.legal_form_changeField = value;
            }
        }
        
        /// <remarks/>
        public string foreign_legal_form_description {
            get {
                return this.foreign_legal_form_descriptionField;
            }
            set {
                this.foreign_legal_form_descriptionField = value;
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
        public string activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        /// <remarks/>
        public string company_arrangement {
            get {
                return this.company_arrangementField;
            }
            set {
                this.company_arrangementField = value;
            }
        }
        
        /// <remarks/>
        public string legal_name {
            get {
                return this.legal_nameField;
            }
            set {
                this.legal_nameField = value;
            }
        }
        
        /// <remarks/>
        public string statutory_seat {
            get {
                return this.statutory_seatField;
            }
            set {
                this.statutory_seatField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate registration_date {
            get {
                return this.registration_dateField;
            }
            set {
                this.registration_dateField = value;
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
        public DutchBusinessDate dissolution_date {
            get {
                return this.dissolution_dateField;
            }
            set {
                this.dissolution_dateField = value;
            }
        }
        
        /// <remarks/>
        public string dissolution_reason {
            get {
                return this.dissolution_reasonField;
            }
            set {
                this.dissolution_reasonField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate removal_date {
            get {
                return this.removal_dateField;
            }
            set {
                this.removal_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate registration_end_date {
            get {
                return this.registration_end_dateField;
            }
            set {
                this.registration_end_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate legal_entity_end_date {
            get {
                return this.legal_entity_end_dateField;
            }
            set {
                this.legal_entity_end_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate liquidation_closure_date {
            get {
                return this.liquidation_closure_dateField;
            }
            set {
                this.liquidation_closure_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate liquidation_reopening_date {
            get {
                return this.liquidation_reopening_dateField;
            }
            set {
                this.liquidation_reopening_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate deed_incorporation_date {
            get {
                return this.deed_incorporation_dateField;
            }
            set {
                this.deed_incorporation_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate deed_last_statutes_amendment_date {
            get {
                return this.deed_last_statutes_amendment_dateField;
            }
            set {
                this.deed_last_statutes_amendment_dateField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate last_statutes_amendment_date {
            get {
                return this.last_statutes_amendment_dateField;
            }
            set {
                this.last_statutes_amendment_dateField = value;
            }
        }
        
        /// <remarks/>
        public string liability {
            get {
                return this.liabilityField;
            }
            set {
                this.liabilityField = value;
            }
        }
        
        /// <remarks/>
        public string merger_description {
            get {
                return this.merger_descriptionField;
            }
            set {
                this.merger_descriptionField = value;
            }
        }
        
        /// <remarks/>
        public string annual_report_submission {
            get {
                return this.annual_report_submissionField;
            }
            set {
                this.annual_report_submissionField = value;
            }
        }
        
        /// <remarks/>
        public long authorized_share_capital {
            get {
                return this.authorized_share_capitalField;
            }
            set {
                this.authorized_share_capitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool authorized_share_capitalSpecified {
            get {
                return this.authorized_share_capitalFieldSpecified;
            }
            set {
                this.authorized_share_capitalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string authorized_share_capital_currency {
            get {
                return this.authorized_share_capital_currencyField;
            }
            set {
                this.authorized_share_capital_currencyField = value;
            }
        }
        
        /// <remarks/>
        public long issued_share_capital {
            get {
                return this.issued_share_capitalField;
            }
            set {
                this.issued_share_capitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool issued_share_capitalSpecified {
            get {
                return this.issued_share_capitalFieldSpecified;
            }
            set {
                this.issued_share_capitalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string issued_share_capital_currency {
            get {
                return this.issued_share_capital_currencyField;
            }
            set {
                this.issued_share_capital_currencyField = value;
            }
        }
        
        /// <remarks/>
        public long paid_up_share_capital {
            get {
                return this.paid_up_share_capitalField;
            }
            set {
                this.paid_up_share_capitalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool paid_up_share_capitalSpecified {
            get {
                return this.paid_up_share_capitalFieldSpecified;
            }
            set {
                this.paid_up_share_capitalFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string paid_up_share_capital_currency {
            get {
                return this.paid_up_share_capital_currencyField;
            }
            set {
                this.paid_up_share_capital_currencyField = value;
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
        public string duration {
            get {
                return this.durationField;
            }
            set {
                this.durationField = value;
            }
        }
        
        /// <remarks/>
        public DutchBusinessDate duration_end_date {
            get {
                return this.duration_end_dateField;
            }
            set {
                this.duration_end_dateField = value;
            }
        }
        
        /// <remarks/>
        public string shares {
            get {
                return this.sharesField;
            }
            set {
                this.sharesField = value;
            }
        }
        
        /// <remarks/>
        public string share_holders {
            get {
                return this.share_holdersField;
            }
            set {
                this.share_holdersField = value;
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
    }
}
