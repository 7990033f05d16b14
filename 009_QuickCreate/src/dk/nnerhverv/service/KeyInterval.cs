namespace QuickCreate.dk.nnerhverv.service
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://com.stibo.net/nne/3.1/Types/NNE")]
    public partial class KeyInterval {
        
        private string keyField;
        
        private int valueFromField;
        
        private int valueToField;
        
        /// <remarks/>
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        /// <remarks/>
        public int valueFrom {
            get {
                return this.valueFromField;
            }
            set {
                this.valueFromField = value;
            }
        }
        
        /// <remarks/>
        public int valueTo {
            get {
                return this.valueToField;
            }
            set {
                this.valueToField = value;
            }
        }
    }
}
