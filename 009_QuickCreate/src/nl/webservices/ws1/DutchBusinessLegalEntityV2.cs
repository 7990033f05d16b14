namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessLegalEntityV2 {
        
        private string rsin_numberField;
        
        private string nameField;
        
        private string alternative_nameField;
        
        private string shortened_nameField;
        
        private string registrationField;
        
        private string legal_form_textField;
        
        private string legal_form_changeField;
        
        private string foreign_legal_form_descriptionField;
        
        private string activityField;
        
        private string company_arrangementField;
        
        private string legal_nameField;
        
        private string statutory_seatField;
        
        private DutchBusinessDateV2 registration_dateField;
        
        private DutchBusinessDateV2 founding_dateField;
        
        private DutchBusinessDateV2 discontinuation_dateField;
        
        private DutchBusinessDateV2 dissolution_dateField;
        
        private string dissolution_reasonField;
        
        private DutchBusinessDateV2 removal_dateField;
        
        private DutchBusinessDateV2 registration_end_dateField;
        
        private DutchBusinessDateV2 legal_entity_end_dateField;
        
        private DutchBusinessDateV2 liquidation_closure_dateField;
        
        private DutchBusinessDateV2 liquidation_reopening_dateField;
        
        private DutchBusinessDateV2 deed_incorporation_dateField;
        
        private DutchBusinessDateV2 deed_last_statutes_amendment_dateField;
        
        private DutchBusinessDateV2 last_statutes_amendment_dateField;
        
        private string liabilityField;
        
        private string merger_descriptionField;
        
        private string annual_report_submissionField;
        
        private DutchBusinessMoneyV2 authorized_share_capitalField;
        
        private DutchBusinessMoneyV2 issued_share_capitalField;
        
        private DutchBusinessMoneyV2 paid_up_share_capitalField;
        
        private string durationField;
        
        private DutchBusinessDateV2 duration_end_dateField;
        
        private string sharesField;
        
        private string share_holdersField;
        
        private string[] remarksField;
        
        private DutchBusinessAddressV2 establishment_addressField;
        
        private DutchBusinessAddressV2 correspondence_addressField;
        
        private string[] telephone_numbersField;
        
        private string[] fax_numbersField;
        
        private string[] email_addressesField;
        
        private string[] domain_namesField;
        
        private DutchBusinessSbiCodeV2[] sbi_codesField;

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
        
        public string alternative_name {
            get {
                return this.alternative_nameField;
            }
            set {
                this.alternative_nameField = value;
            }
        }
        
        public string shortened_name {
            get {
                return this.shortened_nameField;
            }
            set {
                this.shortened_nameField = value;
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
        
        public string legal_form_change {
            get {
                return this.legal_form_changeField;
            }
            set {
                this.legal_form_changeField = value;
            }
        }
        
        public string foreign_legal_form_description {
            get {
                return this.foreign_legal_form_descriptionField;
            }
            set {
                this.foreign_legal_form_descriptionField = value;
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
        
        public string company_arrangement {
            get {
                return this.company_arrangementField;
            }
            set {
                this.company_arrangementField = value;
            }
        }
        
        public string legal_name {
            get {
                return this.legal_nameField;
            }
            set {
                this.legal_nameField = value;
            }
        }
        
        public string statutory_seat {
            get {
                return this.statutory_seatField;
            }
            set {
                this.statutory_seatField = value;
            }
        }
        
        public DutchBusinessDateV2 registration_date {
            get {
                return this.registration_dateField;
            }
            set {
                this.registration_dateField = value;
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
        
        public DutchBusinessDateV2 dissolution_date {
            get {
                return this.dissolution_dateField;
            }
            set {
                this.dissolution_dateField = value;
            }
        }
        
        public string dissolution_reason {
            get {
                return this.dissolution_reasonField;
            }
            set {
                this.dissolution_reasonField = value;
            }
        }
        
        public DutchBusinessDateV2 removal_date {
            get {
                return this.removal_dateField;
            }
            set {
                this.removal_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 registration_end_date {
            get {
                return this.registration_end_dateField;
            }
            set {
                this.registration_end_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 legal_entity_end_date {
            get {
                return this.legal_entity_end_dateField;
            }
            set {
                this.legal_entity_end_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 liquidation_closure_date {
            get {
                return this.liquidation_closure_dateField;
            }
            set {
                this.liquidation_closure_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 liquidation_reopening_date {
            get {
                return this.liquidation_reopening_dateField;
            }
            set {
                this.liquidation_reopening_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 deed_incorporation_date {
            get {
                return this.deed_incorporation_dateField;
            }
            set {
                this.deed_incorporation_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 deed_last_statutes_amendment_date {
            get {
                return this.deed_last_statutes_amendment_dateField;
            }
            set {
                this.deed_last_statutes_amendment_dateField = value;
            }
        }
        
        public DutchBusinessDateV2 last_statutes_amendment_date {
            get {
                return this.last_statutes_amendment_dateField;
            }
            set {
                this.last_statutes_amendment_dateField = value;
            }
        }
        
        public string liability {
            get {
                return this.liabilityField;
            }
            set {
                this.liabilityField = value;
            }
        }
        
        public string merger_description {
            get {
                return this.merger_descriptionField;
            }
            set {
                this.merger_descriptionField = value;
            }
        }
        
        public string annual_report_submission {
            get {
                return this.annual_report_submissionField;
            }
            set {
                this.annual_report_submissionField = value;
            }
        }
        
        public DutchBusinessMoneyV2 authorized_share_capital {
            get {
                return this.authorized_share_capitalField;
            }
            set {
                this.authorized_share_capitalField = value;
            }
        }
        
        public DutchBusinessMoneyV2 issued_share_capital {
            get {
                return this.issued_share_capitalField;
            }
            set {
                this.issued_share_capitalField = value;
            }
        }
        
        public DutchBusinessMoneyV2 paid_up_share_capital {
            get {
                return this.paid_up_share_capitalField;
            }
            set {
                this.paid_up_share_capitalField = value;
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
        
        public DutchBusinessDateV2 duration_end_date {
            get {
                return this.duration_end_dateField;
            }
            set {
                this.duration_end_dateField = value;
            }
        }
        
        public string shares {
            get {
                return this.sharesField;
            }
            set {
                this.sharesField = value;
            }
        }
        
        public string share_holders {
            get {
                return this.share_holdersField;
            }
            set {
                this.share_holdersField = value;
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
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] telephone_numbers {
            get {
                return this.telephone_numbersField;
            }
            set {
                this.telephone_numbersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] fax_numbers {
            get {
                return this.fax_numbersField;
            }
            set {
                this.fax_numbersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] email_addresses {
            get {
                return this.email_addressesField;
            }
            set {
                this.email_addressesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] domain_names {
            get {
                return this.domain_namesField;
            }
            set {
                this.domain_namesField = value;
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
    }
}
