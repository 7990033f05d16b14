namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class KVH {
        
        private string houseNoField;
        
        private int municipalityCodeField;
        
        private int streetCodeField;
        
        /// <remarks/>
        public string houseNo {
            get {
                return this.houseNoField;
            }
            set {
                this.houseNoField = value;
            }
        }
        
        /// <remarks/>
        public int municipalityCode {
            get {
                return this.municipalityCodeField;
            }
            set {
                this.municipalityCodeField = value;
            }
        }
        
        /// <remarks/>
        public int streetCode {
            get {
                return this.streetCodeField;
            }
            set {
                this.streetCodeField = value;
            }
        }
    }
}
