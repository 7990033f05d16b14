/*
 * Defines the SAP Business One form that edits work-week templates, records of the "@BOY_38_WWT"
 * user table that hold a name, a description and one numeric value for each weekday plus a holiday
 * value. The form is built in code the first time, saved to XML, and reloaded from that XML on
 * later openings. Menu events open the form and guard template removal. A template in use cannot
 * be removed, and any other removal needs the user to confirm a prompt. Item events reject
 * negative values in the seven weekday fields. The rest of the file holds model types for
 * employees, allocations, favorites, holidays, configuration and billing lines, some mapped to
 * user tables through B1Table and B1Field attributes.
 */
namespace B1TimeTask.View {
    using System;
    using B1TimeTask.Control;
    using B1TimeTask.LRF;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    
    /// <summary>
    /// Event handler and factory for the work-week template form. Each overridden handler calls its
    /// base first and then adds this form's own auto-numbering, logging and validation.
    /// </summary>
    public class WorkWeekTemplateForm : ModuleFormAdapter {
        
        /// <summary>
        /// Serves as the form's TypeEx. It is the key passed to GetFromXml and SaveToXML, and the
        /// handlers compare against it to tell this form's events from those of other forms.
        /// </summary>
        public const string FormType = "BOY_WORKWEEK";
        
        public WorkWeekTemplateForm(AddonData addonData) : 
                base(addonData) {
            // Stores the form type on the base adapter. The handlers below still compare against
            // FormType themselves before acting.
            this.DefinedFormType = FormType;
        }
        
        /// <summary>
        /// Runs auto-number setup for every menu event, whatever its UID, and then dispatches on
        /// the menu UID. "BOY_38_WWT" opens a new form. "1283" is handled as removal of the
        /// template shown on this form.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);
            // Ties auto-numbering to the name field "BOY_13". The same field is used in EventItem
            // and OpenForm, so these three places must stay in step.
            pVal.SetupAutoNumberControl(eventForm, FormType, "BOY_13");
            string str = pVal.MenuUID;
            if ((str == "BOY_38_WWT")) {
                // Menu events arrive once before and once after the action. Opening only in the
                // before phase keeps the menu click from opening two forms.
                if (pVal.BeforeAction) {
                    // -1 means no record is preloaded, so OpenForm leaves the form in its default
                    // mode.
                    OpenForm(-1);
                }
            }
            else {
                if ((str == "1283")) {
                    // Acts only when the form receiving the event is a work-week template form.
                    // Removals on any other form pass through untouched.
                    if ((pVal.BeforeAction && (eventForm.TypeEx == FormType))) {
                        // Reads the template's DocNum from "BOY_12". If the controller reports it
                        // in use, the removal is stopped with a status-bar error and no prompt is
                        // shown.
                        if (WorkWeekTemplateController.IsTemplateInUse(eventForm.EditTexts["BOY_12"].ValueAsInteger)) {
                            Notification.StatusbarError(Translation.CannotRemoveTemplateAsItIsInUse);
                            pVal.BubbleEvent = false;
                        }
                        else {
                            // Prompt returning false means the user declined. Setting BubbleEvent
                            // to false then cancels the removal, while true lets it go ahead.
                            if ((Notification.Prompt(Translation.AreYouSureYouWantToRemovedSelectedTemplate) == false)) {
                                pVal.BubbleEvent = false;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// After the base handling, sets the next auto-number on a successful action and sets up
        /// instance logging under the same "BOY_38_WORKWEEKTMPL" key passed to the B1Form
        /// constructor. It then validates whichever weekday field raised the event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            pVal.SetNextAutoNumberOnActionSucess(FormType, "BOY_13");
            pVal.SetupLogInstanceOpen(FormType, "BOY_38_WORKWEEKTMPL", eventForm);
            // Validation applies only to events from this form type.
            if ((pVal.FormTypeEx == FormType)) {
                // One branch per weekday field, "BOY_15" for Monday through "BOY_21" for Sunday.
                // Each branch returns after its check, so at most one check runs per event. All
                // branches call the same helper, which reads the field named by pVal.ItemUID.
                if (pVal.IsValidate("BOY_15")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_16")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_17")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_18")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_19")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_20")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
                if (pVal.IsValidate("BOY_21")) {
                    CheckForNegativeValue(eventForm, pVal);
                    return;
                }
            }
        }
        
        /// <summary>
        /// Reads the field that raised the validate event as a double. A negative value, for
        /// example -1.5, shows an error, and BubbleEvent false refuses the validation. Zero and
        /// positive values such as 7.5 pass without any message.
        /// </summary>
        private static void CheckForNegativeValue(B1Form eventForm, B1ItemEvent pVal) {
            if ((eventForm.EditTexts[pVal.ItemUID].ValueAsDouble < 0)) {
                Notification.StatusbarError(Translation.NotAllowToHaveANegativeValue);
                pVal.BubbleEvent = false;
            }
        }
        
        /// <summary>
        /// Opens a form from the saved XML or a new design. The order of the enable calls matters:
        /// the first disables DocNum "BOY_12" in all modes, then the second re-enables DocNum, name
        /// and description in Find mode only, so these fields can be used as search keys. With a
        /// docNum other than -1, the form switches to Find mode, has the number filled in and gets
        /// focus on button "1". Update is called last so the changes show.
        /// </summary>
        public static void OpenForm(int docNum) {
            B1Form form = DesignForm();
            form.SetNextAutoNumber("BOY_13");
            form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, "BOY_12");
            form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, "BOY_12", "BOY_14", "BOY_13");
            if ((docNum != -1)) {
                form.Mode = BoFormMode.fm_FIND_MODE;
                form.EditTexts["BOY_12"].ValueAsInteger = docNum;
                form.Buttons["1"].Focus();
            }
            form.Update();
        }
        
        /// <summary>
        /// Returns the saved XML form when GetFromXml finds one. Otherwise it builds the layout,
        /// binds the fields and saves it as XML. Once that XML exists this branch is skipped, so
        /// layout changes made here only appear when GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm() {
            B1Form form = B1Form.GetFromXml(FormType);
            if ((form == null)) {
                form = new B1Form(Translation.WorkWeekSetup, FormType, BoFormBorderStyle.fbs_Floating, 300, 260, "BOY_38_WORKWEEKTMPL", true);
                // text1 ("BOY_1") and text2 ("BOY_4") are kept as anchors. text1 is moved to (5,
                // 5) before the header block is placed. text2 is placed 15 below "BOY_3" before
                // the day block is placed.
                B1StaticText text1 = form.StaticTexts.Add("BOY_1", SboTranslation.Number, 75);
                form.StaticTexts.Add("BOY_2", SboTranslation.Name, 75);
                form.StaticTexts.Add("BOY_3", SboTranslation.Description, 75);
                B1StaticText text2 = form.StaticTexts.Add("BOY_4", Translation.Monday, 75);
                form.StaticTexts.Add("BOY_5", Translation.Tuesday, 75);
                form.StaticTexts.Add("BOY_6", Translation.Wednesday, 75);
                form.StaticTexts.Add("BOY_7", Translation.Thursday, 75);
                form.StaticTexts.Add("BOY_8", Translation.Friday, 75);
                form.StaticTexts.Add("BOY_9", Translation.Saturday, 75);
                form.StaticTexts.Add("BOY_10", Translation.Sunday, 75);
                form.StaticTexts.Add("BOY_11", Translation.Holiday, 75);
                // Each edit text is bound to a column of "@BOY_38_WWT". Header fields are 150 wide
                // and the day and holiday fields 75. The column names here must match the user
                // table's fields.
                form.EditTexts.Add("BOY_12", Translation.RegistrationNumber, "@BOY_38_WWT", "DocNum", 150);
                form.EditTexts.Add("BOY_13", SboTranslation.Name, "@BOY_38_WWT", "U_BOY_NAME", 150);
                form.EditTexts.Add("BOY_14", SboTranslation.Description, "@BOY_38_WWT", "U_BOY_DESCR", 150);
                form.EditTexts.Add("BOY_15", Translation.Monday, "@BOY_38_WWT", "U_BOY_ST_MON", 75);
                form.EditTexts.Add("BOY_16", Translation.Tuesday, "@BOY_38_WWT", "U_BOY_ST_TUE", 75);
                form.EditTexts.Add("BOY_17", Translation.Wednesday, "@BOY_38_WWT", "U_BOY_ST_WED", 75);
                form.EditTexts.Add("BOY_18", Translation.Thursday, "@BOY_38_WWT", "U_BOY_ST_THU", 75);
                form.EditTexts.Add("BOY_19", Translation.Friday, "@BOY_38_WWT", "U_BOY_ST_FRI", 75);
                form.EditTexts.Add("BOY_20", Translation.Saturday, "@BOY_38_WWT", "U_BOY_ST_SAT", 75);
                form.EditTexts.Add("BOY_21", Translation.Sunday, "@BOY_38_WWT", "U_BOY_ST_SUN", 75);
                form.EditTexts.Add("BOY_22", Translation.Holiday, "@BOY_38_WWT", "U_BOY_ST_HOL", 75);
                text1.Move(5, 5);
                // Lays out the header block as caption and field pairs in the order given: number,
                // name, description.
                form.PlaceItems(2, true, "BOY_1", "BOY_12", "BOY_2", "BOY_13", "BOY_3", "BOY_14");
                text2.PlaceBelow("BOY_3", 15);
                // Lays out the day block the same way, from Monday to Sunday and then Holiday,
                // starting below the header block through the earlier PlaceBelow call.
                form.PlaceItems(2, true, "BOY_4", "BOY_15", "BOY_5", "BOY_16", "BOY_6", "BOY_17", "BOY_7", "BOY_18", "BOY_8", "BOY_19", "BOY_9", "BOY_20", "BOY_10", "BOY_21", "BOY_11", "BOY_22");
                // Record browsing on the form is keyed on the DocNum field "BOY_12".
                form.BrowseBy = "BOY_12";
                form.AddSupportForHebrewLanguage();
                // Saving here makes later DesignForm calls take the GetFromXml path instead of
                // building the form again.
                form.SaveToXML();
            }
            return form;
        }
        
        /// <summary>
        /// Keeps the base help handling and then points the help request at the
        /// "SetupStandardWorkHours" topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e) {
            base.ShowHelp(eventForm, e);
            e.TopicId = "SetupStandardWorkHours";
        }
        
        /// <summary>
        /// Readable names for the edit-text UIDs that DesignForm binds. For example, "BOY_12" is
        /// bound to DocNum and "BOY_15" to U_BOY_ST_MON.
        /// </summary>
        private struct EditText {
            
            public const string DocNum = "BOY_12";
            
            public const string Name = "BOY_13";
            
            public const string Description = "BOY_14";
            
            public const string Monday = "BOY_15";
            
            public const string Tuesday = "BOY_16";
            
            public const string Wednesday = "BOY_17";
            
            public const string Thursday = "BOY_18";
            
            public const string Friday = "BOY_19";
            
            public const string Saturday = "BOY_20";
            
            public const string Sunday = "BOY_21";
            
            public const string Holiday = "BOY_22";
        }
        
        /// <summary>
        /// Readable names for the caption-item UIDs. In the DesignForm layout each one sits beside
        /// the edit text of the same position in EditText.
        /// </summary>
        private struct StaticText {
            
            public const string DocEntry = "BOY_1";
            
            public const string Name = "BOY_2";
            
            public const string Description = "BOY_3";
            
            public const string Monday = "BOY_4";
            
            public const string Tuesday = "BOY_5";
            
            public const string Wednesday = "BOY_6";
            
            public const string Thursday = "BOY_7";
            
            public const string Friday = "BOY_8";
            
            public const string Saturday = "BOY_9";
            
            public const string Sunday = "BOY_10";
            
            public const string Holiday = "BOY_11";
        }
    }
}
namespace B1TimeTask.Model {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using SBO;
    
    /// <summary>
    /// Pairs an employee with a number of hours. Both values are fixed at construction.
    /// </summary>
    public class AllocatedEmployee {
        
        public AllocatedEmployee(Employee employee, double hours) {
            this.Employee = employee;
            this.Hours = hours;
        }
        
        public Employee Employee { get; private set; }
        
        public double Hours { get; private set; }
    }
    
    /// <summary>
    /// Exception that carries which employee and date an approval operation failed for.
    /// ApprovalStatus keeps the approve flag passed in, so a handler can tell an approve from a
    /// non-approve request.
    /// </summary>
    public class ApprovalException : Exception {
        
        public ApprovalException(int employeeId, DateTime date, bool approve, string message) : 
                base(message) {
            this.ApprovalStatus = approve;
            this.EmployeeId = employeeId;
            this.Date = date;
        }
        
        public int EmployeeId { get; private set; }
        
        public DateTime Date { get; private set; }
        
        public bool ApprovalStatus { get; private set; }
    }
    
    [B1Table("@BOY_38_CONFIG")]
    public class Configuration : IB1Object {
        
        public Configuration(string code, string name, string defaultBillingTargetType, bool defaultBillingCreateAsDraft, bool automaticalApproval, TransportRegistration defaultTransportUnitReg, string defaultTransportUnitRegItem, TransportTimeRegistration defaultTransportTimeReg, string defaultTransportTimeRegItem, BillingFormatType defaultBillingFormat, string defaultConnectionType, string defaultTaskStatusForHourlyRate, string defaultTaskStatusFixedPrice, string defaultTaskStatusNotBillable, string defaultProfitCenter1, string defaultProfitCenter2, string defaultProfitCenter3, string defaultProfitCenter4, string defaultProfitCenter5, string defaultProject, string defaultTimeItem, string defaultTaskType, string managers, bool ownerCanSeeAllRegistrationsForTask) {
            this.Code = code;
            this.Name = name;
            this.DefaultBillingTargetType = defaultBillingTargetType;
            this.DefaultBillingCreateAsDraft = defaultBillingCreateAsDraft;
            this.AutomaticalApproval = automaticalApproval;
            this.DefaultTransportUnitReg = defaultTransportUnitReg;
            this.DefaultTransportUnitRegItem = defaultTransportUnitRegItem;
            this.DefaultTransportTimeReg = defaultTransportTimeReg;
            this.DefaultTransportTimeRegItem = defaultTransportTimeRegItem;
            this.DefaultBillingFormat = defaultBillingFormat;
            this.DefaultConnectionType = defaultConnectionType;
            this.DefaultTaskStatusForHourlyRate = defaultTaskStatusForHourlyRate;
            this.DefaultTaskStatusFixedPrice = defaultTaskStatusFixedPrice;
            this.DefaultTaskStatusNotBillable = defaultTaskStatusNotBillable;
            this.DefaultProfitCenter1 = defaultProfitCenter1;
            this.DefaultProfitCenter2 = defaultProfitCenter2;
            this.DefaultProfitCenter3 = defaultProfitCenter3;
            this.DefaultProfitCenter4 = defaultProfitCenter4;
            this.DefaultProfitCenter5 = defaultProfitCenter5;
            this.DefaultProject = defaultProject;
            this.DefaultTimeItem = defaultTimeItem;
            this.DefaultTaskType = defaultTaskType;
            this.Managers = managers;
            this.OwnerCanSeeAllRegistrationsForTask = ownerCanSeeAllRegistrationsForTask;
        }
        
        /// <summary>
        /// Parameterless constructor that leaves every property at its type's default: null
        /// strings, false flags and the zero value of each enum.
        /// </summary>
        public Configuration() {
        }
        
        [B1Field("Code")]
        public string Code { get; private set; }
        
        [B1Field("Name")]
        public string Name { get; private set; }
        
        [B1Field("U_BOY_DEFBILTYPE")]
        public string DefaultBillingTargetType { get; private set; }
        
        [B1Field("U_BOY_DEFBILASD")]
        public bool DefaultBillingCreateAsDraft { get; private set; }
        
        [B1Field("U_BOY_AAPPROVE")]
        public bool AutomaticalApproval { get; private set; }
        
        [B1Field("U_BOY_TUR")]
        public TransportRegistration DefaultTransportUnitReg { get; private set; }
        
        [B1Field("U_BOY_TURI")]
        public string DefaultTransportUnitRegItem { get; private set; }
        
        [B1Field("U_BOY_TTR")]
        public TransportTimeRegistration DefaultTransportTimeReg { get; private set; }
        
        [B1Field("U_BOY_TTRI")]
        public string DefaultTransportTimeRegItem { get; private set; }
        
        [B1Field("U_BOY_BF")]
        public BillingFormatType DefaultBillingFormat { get; private set; }
        
        [B1Field("U_BOY_CT")]
        public string DefaultConnectionType { get; private set; }
        
        [B1Field("U_BOY_TSHR")]
        public string DefaultTaskStatusForHourlyRate { get; private set; }
        
        [B1Field("U_BOY_TSFP")]
        public string DefaultTaskStatusFixedPrice { get; private set; }
        
        [B1Field("U_BOY_TSNB")]
        public string DefaultTaskStatusNotBillable { get; private set; }
        
        [B1Field("U_BOY_PC")]
        public string DefaultProfitCenter1 { get; private set; }
        
        [B1Field("U_BOY_PC2")]
        public string DefaultProfitCenter2 { get; private set; }
        
        [B1Field("U_BOY_PC3")]
        public string DefaultProfitCenter3 { get; private set; }
        
        [B1Field("U_BOY_PC4")]
        public string DefaultProfitCenter4 { get; private set; }
        
        [B1Field("U_BOY_PC5")]
        public string DefaultProfitCenter5 { get; private set; }
        
        [B1Field("U_BOY_PROJ")]
        public string DefaultProject { get; private set; }
        
        [B1Field("U_BOY_TITEM")]
        public string DefaultTimeItem { get; private set; }
        
        [B1Field("U_BOY_TASKTYPE")]
        public string DefaultTaskType { get; private set; }
        
        /// <summary>
        /// Stored as a single string column "U_BOY_TTAMINS" and not as a collection. Its public
        /// setter allows it to be changed in place.
        /// </summary>
        [B1Field("U_BOY_TTAMINS")]
        public string Managers { get; set; }
        
        [B1Field("U_BOY_OCSARFT")]
        public bool OwnerCanSeeAllRegistrationsForTask { get; set; }
    }
    
    /// <summary>
    /// Status of one day as two flags, whether it is approved and whether it is empty. Both are set
    /// only by the constructor.
    /// </summary>
    public class DayStatus {
        
        public bool Approved { get; private set; }
        
        public bool Empty { get; private set; }
        
        public DayStatus(bool approved, bool empty) {
            this.Approved = approved;
            this.Empty = empty;
        }
    }
    
    /// <summary>
    /// Exception type with a parameterless constructor and one that takes a message.
    /// </summary>
    public class EmployeeNotFoundException : Exception {
        
        public EmployeeNotFoundException() {
        }
        
        public EmployeeNotFoundException(string message) : 
                base(message) {
        }
    }
}
namespace B1TimeTask.Model {
    using System;
    
    /// <summary>
    /// Adapter for IConnectedObject. Identity is based only on Id and ConnectedObjectType.
    /// DisplayValue, CardCode and CardName never affect equality or the hash code.
    /// </summary>
    public class ConnectedObjectAdapter : IConnectedObject {
        
        public ConnectedObjectAdapter(string id, string displayValue, string connectedObjecType, string cardCode, string cardName) {
            this.Id = id;
            this.DisplayValue = displayValue;
            this.ConnectedObjectType = connectedObjecType;
            this.CardCode = cardCode;
            this.CardName = cardName;
        }
        
        public string Id { get; private set; }
        
        public string DisplayValue { get; private set; }
        
        public string ConnectedObjectType { get; private set; }
        
        public string CardCode { get; private set; }
        
        public string CardName { get; private set; }
        
        /// <summary>
        /// Typed comparison used by Equals(object) after its type check. Two objects with the same
        /// Id but different ConnectedObjectType are not equal.
        /// </summary>
        private bool Equals(ConnectedObjectAdapter other) {
            if ((((object)(other)) == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, other) == true)) {
                return true;
            }
            return (object.Equals(other.Id, this.Id) 
                        && object.Equals(other.ConnectedObjectType, this.ConnectedObjectType));
        }
        
        public override bool Equals(object obj) {
            if ((obj == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            // Requires the exact runtime type, so an instance of a derived class is never equal to
            // a ConnectedObjectAdapter.
            if ((obj.GetType() != typeof(ConnectedObjectAdapter))) {
                return false;
            }
            return this.Equals(((ConnectedObjectAdapter)(obj)));
        }
        
        /// <summary>
        /// Combines the same two fields that Equals compares, so equal objects hash alike. A null
        /// field adds 0. When both fields are null the hash is 0 * 397 ^ 0 = 0.
        /// </summary>
        public override int GetHashCode() {
            return ((((this.Id != null) ? this.Id.GetHashCode() : 0) * 397) 
                        ^ ((this.ConnectedObjectType != null) ? this.ConnectedObjectType.GetHashCode() : 0));
        }
        
        /// <summary>
        /// object.Equals handles nulls before calling the override. Two nulls compare equal, and
        /// null against an instance does not.
        /// </summary>
        public static bool operator ==(ConnectedObjectAdapter left, ConnectedObjectAdapter right) {
            return object.Equals(left, right);
        }
        
        public static bool operator !=(ConnectedObjectAdapter left, ConnectedObjectAdapter right) {
            return (object.Equals(left, right) == false);
        }
        
        /// <summary>
        /// For ConnectedObjectType "T", Id "5", CardCode "C001" and CardName "N", this returns "T 5
        /// (C001 - N)".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} {1} ({2} - {3})", this.ConnectedObjectType, this.Id, this.CardCode, this.CardName);
        }
    }
}
namespace B1TimeTask.Model {
    using System.Text;
    using B1TimeTask.Control;
    
    /// <summary>
    /// Employee with an id, a manager id, a user key, a standard work-time configuration and three
    /// name parts. Every value is fixed at construction.
    /// </summary>
    public class Employee {
        
        private readonly string _firstName;
        
        private readonly string _lastName;
        
        private readonly string _middleName;
        
        public string FirstName {
            get {
                return this._firstName;
            }
        }
        
        public string LastName {
            get {
                return this._lastName;
            }
        }
        
        /// <summary>
        /// Parameters run first, middle, last, which differs from the order Equals compares them
        /// in. Callers must pass the name parts in this constructor order.
        /// </summary>
        public Employee(int id, string firstName, string middleName, string lastName, int manager, int sapUserInternalKey, StandardWorkTimeConfiguration standardTimeConfiguration) {
            this.Id = id;
            this.Manager = manager;
            this.SapUserInternalKey = sapUserInternalKey;
            this.StandardTimeConfiguration = standardTimeConfiguration;
            this._firstName = firstName;
            this._middleName = middleName;
            this._lastName = lastName;
        }
        
        public StandardWorkTimeConfiguration StandardTimeConfiguration { get; private set; }
        
        public int Id { get; private set; }
        
        public int Manager { get; private set; }
        
        public int SapUserInternalKey { get; private set; }
        
        /// <summary>
        /// Includes the middle name only when it is non-empty. Trim removes the gap left by an
        /// empty part. For example, first "Ann", middle "", last "Berg" gives "Ann Berg", and first
        /// "" with last "Berg" gives "Berg".
        /// </summary>
        public string FullName {
            get {
                var str = new System.Text.StringBuilder();
                if ((string.IsNullOrEmpty(this._middleName) == false)) {
                    str.AppendFormat("{0} {1} {2}", this._firstName, this._middleName, this._lastName);
                }
                else {
                    str.AppendFormat("{0} {1}", this._firstName, this._lastName);
                }
                return str.ToString().Trim();
            }
        }
        
        /// <summary>
        /// Equal when Id and all three name parts match. Manager, SapUserInternalKey and
        /// StandardTimeConfiguration are ignored.
        /// </summary>
        private bool Equals(Employee other) {
            if ((other == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, other) == true)) {
                return true;
            }
            return (object.Equals(other._firstName, this._firstName) 
                        && ((other.Id == this.Id) 
                        && (object.Equals(other._lastName, this._lastName) 
                        && object.Equals(other._middleName, this._middleName))));
        }
        
        public override bool Equals(object obj) {
            if ((obj == null)) {
                return false;
            }
            if ((object.ReferenceEquals(this, obj) == true)) {
                return true;
            }
            // Requires the exact runtime type, as in ConnectedObjectAdapter.
            if ((obj.GetType() != typeof(Employee))) {
                return false;
            }
            return this.Equals(((Employee)(obj)));
        }
        
        /// <summary>
        /// Folds first name, Id, last name and middle name together with multiplier 397. These are
        /// the same fields Equals uses, and a null name part adds 0.
        /// </summary>
        public override int GetHashCode() {
            return ((((((((this._firstName != null) 
                        ? this._firstName.GetHashCode()
                        : 0) * 397) 
                        ^ this.Id) * 397) 
                        ^ ((this._lastName != null) 
                        ? this._lastName.GetHashCode()
                        : 0)) * 397) 
                        ^ ((this._middleName != null) 
                        ? this._middleName.GetHashCode()
                        : 0));
        }
    }
}
namespace B1TimeTask.Model {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using SBO;
    
    [B1Table("@BOY_38_FAV")]
    public class Favorite : IB1Object {
        
        public Favorite(string code, string name, int employee, string taskId, string taskName, string internalRemark, string externalRemark, double hours, double transportUnit, double transportTime) {
            this.Code = code;
            this.Name = name;
            this.Employee = employee;
            this.TaskId = taskId;
            this.TaskName = taskName;
            this.InternalRemark = internalRemark;
            this.ExternalRemark = externalRemark;
            this.Hours = hours;
            this.TransportUnit = transportUnit;
            this.TransportTime = transportTime;
        }
        
        [B1Field("Code")]
        public string Code { get; private set; }
        
        [B1Field("Name")]
        public string Name { get; private set; }
        
        [B1Field("U_BOY_EMP")]
        public int Employee { get; set; }
        
        [B1Field("U_BOY_TASK")]
        public string TaskId { get; private set; }
        
        [B1Field("U_BOY_NAME")]
        public string TaskName { get; private set; }
        
        [B1Field("U_BOY_INREM")]
        public string InternalRemark { get; private set; }
        
        [B1Field("U_BOY_EXREM")]
        public string ExternalRemark { get; private set; }
        
        [B1Field("U_BOY_HOURS")]
        public double Hours { get; private set; }
        
        [B1Field("U_BOY_TRANU")]
        public double TransportUnit { get; private set; }
        
        [B1Field("U_BOY_TRANT")]
        public double TransportTime { get; private set; }
        
        public Favorite() {
        }
    }
}
namespace B1TimeTask.Model {
    using System;
    using System.Collections.Generic;
    
    /// <summary>
    /// Date range given by a begin and an end date, both fixed at construction.
    /// </summary>
    public class Holiday {
        
        public DateTime BeginDate { get; private set; }
        
        public DateTime EndDate { get; private set; }
        
        public Holiday(DateTime beginDate, DateTime endDate) {
            this.BeginDate = beginDate;
            this.EndDate = endDate;
        }
    }
}
namespace B1TimeTask.Model {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using SBO.Businesslogic;
    
    /// <summary>
    /// One target hour value per calendar month in public fields. Each field starts at 0 until it
    /// is assigned.
    /// </summary>
    public class HoursToWorkMonthly {
        
        public double HoursToWorkJan;
        
        public double HoursToWorkFeb;
        
        public double HoursToWorkMar;
        
        public double HoursToWorkApr;
        
        public double HoursToWorkMay;
        
        public double HoursToWorkJun;
        
        public double HoursToWorkJul;
        
        public double HoursToWorkAug;
        
        public double HoursToWorkSep;
        
        public double HoursToWorkOct;
        
        public double HoursToWorkNov;
        
        public double HoursToWorkDec;
    }
    
    /// <summary>
    /// One line of a billing object, holding the task, item, price, quantities, dimensions and
    /// links to a base document. Registrations starts as an empty list. Its setter is private, so
    /// callers add to that list rather than replace it.
    /// </summary>
    public class BillingObjectLine : IComparable<BillingObjectLine> {
        
        public BillingObjectLine(DateTime date, string remark, int taskId, string taskName, B1Price price, double quantity, double hours, string itemCode, string itemDescription, string project, string profitCenter1, string profitCenter2, string profitCenter3, string profitCenter4, string profitCenter5, int? baseRef, int? baseLine, double totalAmount, string totalAmountCurrency, BillingObjectLineAction action, LineType lineType, int taskOwnerId, string internalRemark, int slpCode) {
            this.Date = date;
            this.Remark = remark;
            this.ProfitCenter1 = profitCenter1;
            this.ProfitCenter2 = profitCenter2;
            this.ProfitCenter3 = profitCenter3;
            this.ProfitCenter4 = profitCenter4;
            this.ProfitCenter5 = profitCenter5;
            this.BaseLine = baseLine;
            this.BaseRef = baseRef;
            this.Hours = hours;
            this.Project = project;
            this.TaskId = taskId;
            this.TaskName = taskName;
            this.Price = price;
            this.Quantity = quantity;
            this.ItemCode = itemCode;
            this.ItemDescription = itemDescription;
            this.Registrations = new List<Registration>();
            this.Action = action;
            this.LineType = lineType;
            this.TaskOwnerId = taskOwnerId;
            this.InternalRemark = internalRemark;
            this.SlpCode = slpCode;
            this.TotalAmount = totalAmount;
            this.TotalAmountCurrency = totalAmountCurrency;
        }
        
        /// <summary>
        /// BaseRef and BaseLine are nullable and may be null. They are stored as passed in.
        /// </summary>
        public int? BaseRef { get; private set; }
        
        public int? BaseLine { get; private set; }
        
        public BillingObjectLineAction Action { get; set; }
        
        public string ProfitCenter1 { get; private set; }
        
        public string ProfitCenter2 { get; private set; }
        
        public string ProfitCenter3 { get; private set; }
        
        public string ProfitCenter4 { get; private set; }
        
        public string ProfitCenter5 { get; private set; }
        
        public string Project { get; private set; }
        
        public System.Collections.Generic.List<Registration> Registrations { get; private set; }
        
        public double Quantity { get; set; }
        
        public DateTime Date { get; set; }
        
        public string Remark { get; set; }
        
        public int TaskId { get; private set; }
        
        public string TaskName { get; private set; }
        
        public B1Price Price { get; private set; }
        
        public string ItemCode { get; private set; }
        
        public string ItemDescription { get; private set; }
        
        public double TotalAmount { get; set; }
        
        public string TotalAmountCurrency { get; set; }
        
        public double Hours { get; set; }
        
        public LineType LineType { get; set; }
        
        public int TaskOwnerId { get; set; }
        
        public string InternalRemark { get; set; }
        
        public int SlpCode { get; set; }
        
        /// <summary>
        /// Orders lines by TaskName using string.CompareTo, which is culture-sensitive. If this
        /// line's TaskName is null, a NullReferenceException is thrown.
        /// </summary>
        public int CompareTo(BillingObjectLine other) {
            return this.TaskName.CompareTo(other.TaskName);
        }
        
        /// <summary>
        /// Item code 100, description "D", task 7, task name "T" and amount 12.5 give "100 - D:
        /// Task: 7 - T Amount: 12.5".
        /// </summary>
        public override string ToString() {
            return string.Format("{0} - {1}: Task: {2} - {3} Amount: {4}", this.ItemCode, this.ItemDescription, this.TaskId, this.TaskName, this.TotalAmount);
        }
    }
}
