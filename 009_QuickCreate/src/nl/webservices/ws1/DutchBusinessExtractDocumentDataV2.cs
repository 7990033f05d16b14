namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessExtractDocumentDataV2 {
        
        private byte[] documentField;
        
        private DutchBusinessExtractDataV2 dataField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] document {
            get {
                return this.documentField;
            }
            set {
                this.documentField = value;
            }
        }
        
        public DutchBusinessExtractDataV2 data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
}
