/*
 * MassDeliveryPreviewData is one preview row. It has fixed identity fields plus many settable
 * fields grouped by kind of record, and a dictionary of AdditionalColumn values. MassDelivery is a
 * configuration record holding SQL where and order-by fragments, users and a user setting, custom
 * SQL with paired UI and DI field names, and additional column definitions kept as strings.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    /// <summary>
    /// The constructor sets only DocEntry, DocNum and the BP code and name.
    /// </summary>
    public class MassDeliveryPreviewData
    {
        public int DocEntry { get; private set; }
        public int DocNum { get; private set; }
        public string BpCardCode { get; private set; }
        public string BpName { get; private set; }
        /// <summary>
        /// The settable fields stay at their defaults until assigned. For example,
        /// DocumentsDocTotal is 0 and every date is DateTime.MinValue.
        /// </summary>
        public System.DateTime DocumentsDocDate { get; set; }
        public System.DateTime DocumentsDocDueDate { get; set; }
        public double DocumentsDocTotal { get; set; }
        public System.DateTime SalesOpportunityOpenDate { get; set; }
        public string SalesOpportunityName { get; set; }
        public string ServiceCallSubject { get; set; }
        public string ServiceContractDescription { get; set; }
        public string KnowledgeBaseSymptom { get; set; }
        public string KnowledgeBaseSolution { get; set; }
        public string ActivityRemarks { get; set; }
        public System.DateTime PickListDate { get; set; }
        public string PickListPicker { get; set; }
        public string PickListStatus { get; set; }
        public System.DateTime InventoryTransferDocDueDate { get; set; }
        public System.DateTime InventoryTransferDocDate { get; set; }
        public System.DateTime InventoryTransferRequestDocDueDate { get; set; }
        public System.DateTime InventoryTransferRequestDocDate { get; set; }
        public string BoMItemCode { get; set; }
        public string BoMItemName { get; set; }
        public string BoMType { get; set; }
        public System.DateTime ProductionPostingDate { get; set; }
        public System.DateTime GoodReceiptAndIssueDocDate { get; set; }
        public System.DateTime GoodReceiptAndIssueDocDueDate { get; set; }
        /// <summary>
        /// The constructor does not create this dictionary, so it stays null until a caller assigns
        /// one.
        /// </summary>
        public Dictionary<string, AdditionalColumn> AdditionalColumns { get; set; }

        public MassDeliveryPreviewData(int docEntry, int docNum, string bpCode, string bpName)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            BpCardCode = bpCode;
            BpName = bpName;
        }
    }
    /// <summary>
    /// Holds a mass delivery configuration. IgnoreDistinct, SqlVars, SqlVarsTitle and both
    /// additional-column strings can change after construction, and all other properties are fixed.
    /// </summary>
    public class MassDelivery
    {
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string ConfigurationType { get; private set; }
        public string Remarks { get; private set; }
        public bool Active { get; private set; }
        public bool ShowInForm { get; private set; }
        public bool ShowReportSelection { get; private set; }
        /// <summary>
        /// SqlWhere and SqlOrderBy are kept as raw strings. Nothing here checks their content.
        /// </summary>
        public string SqlWhere { get; private set; }
        public string SqlOrderBy { get; private set; }
        public string Users { get; private set; }
        public Shared.Model.UserSetting UserSetting { get; private set; }
        /// <summary>
        /// The Custom fields come in UI and DI pairs for language id, contact code, doc key and BP
        /// code, each stored as given.
        /// </summary>
        public string CustomSql { get; private set; }
        public string CustomFormType { get; private set; }
        public string CustomTable { get; private set; }
        public string CustomLangIdUi { get; private set; }
        public string CustomBpCodeUi { get; private set; }
        public string CustomContactCodeUi { get; private set; }
        public string CustomDocKeyUi { get; private set; }
        public string CustomBpCodeDi { get; private set; }
        public string CustomContactCodeDi { get; private set; }
        public string CustomDocKeyDi { get; private set; }
        public string CustomLangIdDi { get; private set; }
        public bool IgnoreDistinct { get; set; }
        public string SqlVars { get; set; }
        public string SqlVarsTitle { get; set; }
        /// <summary>
        /// AdditionalColumns and AdditionalColumnsFormat are plain strings here, unlike the
        /// dictionary in MassDeliveryPreviewData.
        /// </summary>
        public string AdditionalColumns { get; set; }
        public string AdditionalColumnsFormat { get; set; }

        /// <summary>
        /// The custom parameters run LangId, ContactCode, DocKey, BpCode, first for UI and then for
        /// DI. This differs from the property declaration order. Because they are all strings,
        /// swapped arguments still compile, so callers must follow the parameter order exactly.
        /// </summary>
        public MassDelivery(string code, string name, string configurationType, string remarks, bool active, bool showInForm, bool showReportSelection, string sqlWhere, string sqlOrderBy, string users, Shared.Model.UserSetting userSetting, string customSql, string customFormType, string customTable, string customLangIdUi, string customContactCodeUi, string customDocKeyUi, string customBpCodeUi, string customLangIdDi, string customContactCodeDi, string customDocKeyDi, string customBpCodeDi, bool ignoreDistinct, string sqlVars, string sqlVarsTitle, string additionalColumns, string additionalColumnsFormat)
        {
            Code = code;
            Name = name;
            ConfigurationType = configurationType;
            Remarks = remarks;
            Active = active;
            ShowInForm = showInForm;
            ShowReportSelection = showReportSelection;
            SqlWhere = sqlWhere;
            SqlOrderBy = sqlOrderBy;
            Users = users;
            UserSetting = userSetting;
            CustomSql = customSql;
            CustomFormType = customFormType;
            CustomTable = customTable;
            CustomLangIdUi = customLangIdUi;
            CustomContactCodeUi = customContactCodeUi;
            CustomDocKeyUi = customDocKeyUi;
            CustomBpCodeUi = customBpCodeUi;
            CustomLangIdDi = customLangIdDi;
            CustomContactCodeDi = customContactCodeDi;
            CustomDocKeyDi = customDocKeyDi;
            CustomBpCodeDi = customBpCodeDi;
            IgnoreDistinct = ignoreDistinct;
            SqlVars = sqlVars;
            SqlVarsTitle = sqlVarsTitle;
            AdditionalColumns = additionalColumns;
            AdditionalColumnsFormat = additionalColumnsFormat;
        }
    }
}
