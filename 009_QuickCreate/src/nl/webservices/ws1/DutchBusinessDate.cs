namespace QuickCreate.nl.webservices.ws1 {
    using System.Xml.Serialization;



    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.webservices.nl/soap/")]
    public class DutchBusinessDate {
        
        private int yearField;
        
        private int monthField;

        private bool monthFieldSpecified;

        private int dayField;

        private bool dayFieldSpecified;

        public int Year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        
        public int Month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MonthSpecified {
            get {
                return this.monthFieldSpecified;
            }
            set {
                this.monthFieldSpecified = value;
            }
        }
        
        public int Day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DaySpecified {
            get {
                return this.dayFieldSpecified;
            }
            set {
                this.dayFieldSpecified = value;
            }
        }
    }
}
