namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessPosition {
        
        private string[] trade_namesField;
        
        private string dossier_numberField;
        
        private string establishment_numberField;
        
        private string nameField;
        
        private string first_nameField;
        
        private string titleField;
        
        private string initialsField;
        
        private string last_nameField;
        
        private string function_typeField;
        
        private string function_descriptionField;
        
        private string function_titleField;
        
        private DutchBusinessDate function_start_dateField;
        
        private DutchBusinessDate function_registration_dateField;
        
        private DutchBusinessDate function_end_dateField;
        
        private string function_authorizationField;
        
        private string function_authorization_descriptionField;
        
        private DutchBusinessDate function_authorization_start_dateField;
        
        private string function_authorization_signing_powerField;
        
        private DutchBusinessDate function_authorization_end_dateField;
        
        private string authorization_descriptionField;
        
        private DutchBusinessDate authorization_start_dateField;
        
        private DutchBusinessDate authorization_end_dateField;
        
        private string inaugurationField;
        
        private string inauguration_functionField;
        
        private string inauguration_durationField;
        
        private DutchBusinessDate inauguration_dateField;
        
        private string inauguration_bodyField;
        
        private string under_receivershipField;
        
        private string rights_against_third_partiesField;
        
        private string release_of_covenantField;
        
        private DutchBusinessDate date_deceasedField;
        
        private DutchBusinessDate date_of_birthField;
        
        private string place_of_birthField;
        
        private string country_of_birthField;
        
        private string postcodeField;
        
        private string cityField;
        
        private string streetField;
        
        private int house_numberField;

        private bool house_numberFieldSpecified;

        private string house_number_additionField;
        
        private string countryField;
        
        private string[] telephone_numbersField;
        
        private DutchBusinessDate date_sinceField;
        
        private DutchBusinessDate date_joinedField;
        
        private string statusField;

        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public string[] trade_names {
            get {
                return this.trade_namesField;
            }
            set {
                this.trade_namesField = value;
            }
        }
        
        public string dossier_number {
            get {
                return this.dossier_numberField;
            }
            set {
                this.dossier_numberField = value;
            }
        }
        
        public string establishment_number {
            get {
                return this.establishment_numberField;
            }
            set {
                this.establishment_numberField = value;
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
        
        public string first_name {
            get {
                return this.first_nameField;
            }
            set {
                this.first_nameField = value;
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
        
        public string initials {
            get {
                return this.initialsField;
            }
            set {
                this.initialsField = value;
            }
        }
        
        public string last_name {
            get {
                return this.last_nameField;
            }
            set {
                this.last_nameField = value;
            }
        }
        
        public string function_type {
            get {
                return this.function_typeField;
            }
            set {
                this.function_typeField = value;
            }
        }
        
        public string function_description {
            get {
                return this.function_descriptionField;
            }
            set {
                this.function_descriptionField = value;
            }
        }
        
        public string function_title {
            get {
                return this.function_titleField;
            }
            set {
                this.function_titleField = value;
            }
        }
        
        public DutchBusinessDate function_start_date {
            get {
                return this.function_start_dateField;
            }
            set {
                this.function_start_dateField = value;
            }
        }
        
        public DutchBusinessDate function_registration_date {
            get {
                return this.function_registration_dateField;
            }
            set {
                this.function_registration_dateField = value;
            }
        }
        
        public DutchBusinessDate function_end_date {
            get {
                return this.function_end_dateField;
            }
            set {
                this.function_end_dateField = value;
            }
        }
        
        public string function_authorization {
            get {
                return this.function_authorizationField;
            }
            set {
                this.function_authorizationField = value;
            }
        }
        
        public string function_authorization_description {
            get {
                return this.function_authorization_descriptionField;
            }
            set {
                this.function_authorization_descriptionField = value;
            }
        }
        
        public DutchBusinessDate function_authorization_start_date {
            get {
                return this.function_authorization_start_dateField;
            }
            set {
                this.function_authorization_start_dateField = value;
            }
        }
        
        public string function_authorization_signing_power {
            get {
                return this.function_authorization_signing_powerField;
            }
            set {
                this.function_authorization_signing_powerField = value;
            }
        }
        
        public DutchBusinessDate function_authorization_end_date {
            get {
                return this.function_authorization_end_dateField;
            }
            set {
                this.function_authorization_end_dateField = value;
            }
        }
        
        public string authorization_description {
            get {
                return this.authorization_descriptionField;
            }
            set {
                this.authorization_descriptionField = value;
            }
        }
        
        public DutchBusinessDate authorization_start_date {
            get {
                return this.authorization_start_dateField;
            }
            set {
                this.authorization_start_dateField = value;
            }
        }
        
        public DutchBusinessDate authorization_end_date {
            get {
                return this.authorization_end_dateField;
            }
            set {
                this.authorization_end_dateField = value;
            }
        }
        
        public string inauguration {
            get {
                return this.inaugurationField;
            }
            set {
                this.inaugurationField = value;
            }
        }
        
        public string inauguration_function {
            get {
                return this.inauguration_functionField;
            }
            set {
                this.inauguration_functionField = value;
            }
        }
        
        public string inauguration_duration {
            get {
                return this.inauguration_durationField;
            }
            set {
                this.inauguration_durationField = value;
            }
        }
        
        public DutchBusinessDate inauguration_date {
            get {
                return this.inauguration_dateField;
            }
            set {
                this.inauguration_dateField = value;
            }
        }
        
        public string inauguration_body {
            get {
                return this.inauguration_bodyField;
            }
            set {
                this.inauguration_bodyField = value;
            }
        }
        
        public string under_receivership {
            get {
                return this.under_receivershipField;
            }
            set {
                this.under_receivershipField = value;
            }
        }
        
        public string rights_against_third_parties {
            get {
                return this.rights_against_third_partiesField;
            }
            set {
                this.rights_against_third_partiesField = value;
            }
        }
        
        public string release_of_covenant {
            get {
                return this.release_of_covenantField;
            }
            set {
                this.release_of_covenantField = value;
            }
        }
        
        public DutchBusinessDate date_deceased {
            get {
                return this.date_deceasedField;
            }
            set {
                this.date_deceasedField = value;
            }
        }
        
        public DutchBusinessDate date_of_birth {
            get {
                return this.date_of_birthField;
            }
            set {
                this.date_of_birthField = value;
            }
        }
        
        public string place_of_birth {
            get {
                return this.place_of_birthField;
            }
            set {
                this.place_of_birthField = value;
            }
        }
        
        public string country_of_birth {
            get {
                return this.country_of_birthField;
            }
            set {
                this.country_of_birthField = value;
            }
        }
        
        public string postcode {
            get {
                return this.postcodeField;
            }
            set {
                this.postcodeField = value;
            }
        }
        
        public string city {
            get {
                return this.cityField;
            }
            set {
                this.cityField = value;
            }
        }
        
        public string street {
            get {
                return this.streetField;
            }
            set {
                this.streetField = value;
            }
        }
        
        public int house_number {
            get {
                return this.house_numberField;
            }
            set {
                this.house_numberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool house_numberSpecified {
            get {
                return this.house_numberFieldSpecified;
            }
            set {
                this.house_numberFieldSpecified = value;
            }
        }
        
        public string house_number_addition {
            get {
                return this.house_number_additionField;
            }
            set {
                this.house_number_additionField = value;
            }
        }
        
        public string country {
            get {
                return this.countryField;
            }
            set {
                this.countryField = value;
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
        
        public DutchBusinessDate date_since {
            get {
                return this.date_sinceField;
            }
            set {
                this.date_sinceField = value;
            }
        }
        
        public DutchBusinessDate date_joined {
            get {
                return this.date_joinedField;
            }
            set {
                this.date_joinedField = value;
            }
        }
        
        public string status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
    }
}
