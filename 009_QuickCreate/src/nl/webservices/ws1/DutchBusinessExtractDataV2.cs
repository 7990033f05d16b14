namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessExtractDataV2 {
        
        private string dossier_numberField;
        
        private System.DateTime reference_dateField;

        private bool reference_dateFieldSpecified;

        private DutchBusinessLegalEntityV2 legal_entityField;
        
        private DutchBusinessPartnershipV2 partnershipField;
        
        private DutchBusinessEnterpriseV2 enterpriseField;
        
        private DutchBusinessEstablishmentV2[] establishmentsField;
        
        private DutchBusinessPositionV2[] positionsField;
        
        private string[] remarksField;

        public string dossier_number {
            get {
                return this.dossier_numberField;
            }
            set {
                this.dossier_numberField = value;
            }
        }
        
        public System.DateTime reference_date {
            get {
                return this.reference_dateField;
            }
            set {
                this.reference_dateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool reference_dateSpecified {
            get {
                return this.reference_dateFieldSpecified;
            }
            set {
                this.reference_dateFieldSpecified = value;
            }
        }
        
        public DutchBusinessLegalEntityV2 legal_entity {
            get {
                return this.legal_entityField;
            }
            set {
                this.legal_entityField = value;
            }
        }
        
        public DutchBusinessPartnershipV2 partnership {
            get {
                return this.partnershipField;
            }
            set {
                this.partnershipField = value;
            }
        }
        
        public DutchBusinessEnterpriseV2 enterprise {
            get {
                return this.enterpriseField;
            }
            set {
                this.enterpriseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public DutchBusinessEstablishmentV2[] establishments {
            get {
                return this.establishmentsField;
            }
            set {
                this.establishmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item", IsNullable=false)]
        public DutchBusinessPositionV2[] positions {
            get {
                return this.positionsField;
            }
            set {
                this.positionsField = value;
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
