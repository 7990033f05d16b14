// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the enums the add-on uses.
// Values are the stand-in's own; where the add-on's code names a number (object types,
// linked objects) the value follows the add-on's own constants (SBO.ID.ObjectType).
namespace SAPbouiCOM
{
    public enum BoEventTypes
    {
        et_ALL_EVENTS = -1,
        et_ITEM_PRESSED = 1,
        et_KEY_DOWN = 2,
        et_GOT_FOCUS = 3,
        et_LOST_FOCUS = 4,
        et_COMBO_SELECT = 5,
        et_CLICK = 6,
        et_DOUBLE_CLICK = 7,
        et_MATRIX_LINK_PRESSED = 8,
        et_MATRIX_COLLAPSE_PRESSED = 9,
        et_VALIDATE = 10,
        et_MATRIX_LOAD = 11,
        et_DATASOURCE_LOAD = 12,
        et_FORM_LOAD = 16,
        et_FORM_UNLOAD = 17,
        et_FORM_ACTIVATE = 18,
        et_FORM_DEACTIVATE = 19,
        et_FORM_CLOSE = 20,
        et_FORM_RESIZE = 21,
        et_FORM_KEY_DOWN = 22,
        et_FORM_MENU_HILIGHT = 23,
        et_PRINT = 24,
        et_PRINT_DATA = 25,
        et_EDIT_REPORT = 26,
        et_CHOOSE_FROM_LIST = 27,
        et_RIGHT_CLICK = 28,
        et_MENU_CLICK = 32,
        et_FORM_DATA_ADD = 33,
        et_FORM_DATA_UPDATE = 34,
        et_FORM_DATA_DELETE = 35,
        et_FORM_DATA_LOAD = 36,
        et_PICKER_CLICKED = 37,
        et_GRID_SORT = 38,
        et_Drag = 39,
        et_FORM_DRAW = 40,
        et_UDO_FORM_BUILD = 41,
        et_UDO_FORM_OPEN = 42,
        et_FORM_VISIBLE = 43,
        et_PRINT_LAYOUT_KEY = 44,
    }

    public enum BoAppEventTypes
    {
        aet_ShutDown = 1,
        aet_CompanyChanged = 2,
        aet_LanguageChanged = 3,
        aet_ServerTerminition = 4,
        aet_FontChanged = 5,
    }

    public enum BoStatusBarMessageType { smt_None = 0, smt_Warning = 1, smt_Error = 2, smt_Success = 3 }

    public enum BoMessageTime { bmt_Short = 0, bmt_Medium = 1, bmt_Long = 2 }

    public enum BoFormMode
    {
        fm_FIND_MODE = 0, fm_OK_MODE = 1, fm_UPDATE_MODE = 2, fm_ADD_MODE = 3, fm_VIEW_MODE = 4,
        fm_PRINT_MODE = 5, fm_EDIT_MODE = 6, fm_READ_ONLY_MODE = 8,
    }

    public enum BoAutoFormMode { afm_None = 0, afm_Ok = 1, afm_Add = 2, afm_Find = 4, afm_All = 7 }

    public enum BoAutoManagedAttr { ama_Visible = 1, ama_Editable = 2 }

    public enum BoModeVisualBehavior { mvb_Default = -1, mvb_False = 0, mvb_True = 1 }

    public enum BoFormItemTypes
    {
        it_BUTTON = 4, it_STATIC = 8, it_EDIT = 16, it_FOLDER = 99, IT_FOLDER = 99, it_RECTANGLE = 100,
        it_COMBO_BOX = 113, it_LINKED_BUTTON = 116, it_PICTURE = 117, it_EXTEDIT = 118, it_CHECK_BOX = 121,
        it_OPTION_BUTTON = 122, it_MATRIX = 127, it_GRID = 128, it_PANE_COMBO_BOX = 104, it_ACTIVE_X = 102,
        it_BUTTON_COMBO = 130, it_WEB_BROWSER = 131,
    }

    public enum BoFormBorderStyle
    {
        fbs_Fixed = 0, fbs_Sizable = 1, fbs_FixedNoTitle = 2, fbs_None = 3, fbs_Floating = 4, fbs_FixedSmall = 5,
        fixed_Dialog = 6,
    }

    public enum BoFormStateEnum { fs_Restore = 0, fs_Minimized = 1, fs_Maximized = 2 }

    public enum BoDataType
    {
        dt_SHORT_NUMBER = 1, dt_LONG_NUMBER = 2, dt_DATE = 3, dt_SHORT_TEXT = 4, dt_LONG_TEXT = 5, dt_SUM = 6,
        dt_PRICE = 7, dt_RATE = 8, dt_QUANTITY = 9, dt_PERCENT = 10, dt_MEASURE = 11, dt_MEMO = 12, dt_TEXT = 13,
    }

    public enum BoFieldsType
    {
        ft_NotDefined = 0, ft_AlphaNumeric = 1, ft_Integer = 2, ft_Text = 3, ft_Date = 4, ft_Float = 5,
        ft_ShortNumber = 6, ft_Quantity = 7, ft_Price = 8, ft_Rate = 9, ft_Measure = 10, ft_Sum = 11, ft_Percent = 12,
    }

    public enum BoExpandType { et_DescriptionOnly = 0, et_ValueOnly = 1, et_ValueDescription = 2 }

    public enum BoComboDisplayType { cdt_Value = 0, cdt_Description = 1, cdt_Both = 2, cdt_both = 2 }

    public enum BoSearchKey { psk_Index = 0, psk_ByValue = 1, psk_ByDescription = 2 }

    public enum BoMatrixSelect { ms_None = 0, ms_Single = 1, ms_Extended = 2, ms_Auto = 3, ms_NotSupported = 4 }

    public enum BoMatrixLayoutType { lt_Default = 0, lt_Normal = 1, lt_Compressed = 2 }

    public enum BoOrderType { ot_RowOrder = 0, ot_SelectionOrder = 1 }

    public enum BoCellClickType { ct_Regular = 0, ct_Double = 1, ct_Collapsed = 2, ct_Linked = 3, ct_RightClick = 4 }

    public enum BoColumnSumType { bst_None = 0, bst_Manual = 1, bst_Auto = 2 }

    public enum BoColumnDisplayType { cdt_Value = 0, cdt_Description = 1, cdt_Both = 2 }

    public enum BoGridColumnType { gct_EditText = 0, gct_ComboBox = 1, gct_CheckBox = 2, gct_Picture = 3 }

    public enum BoGridSortType { gst_None = 0, gst_Ascending = 1, gst_Descending = 2 }

    public enum BoButtonTypes { bt_Caption = 0, bt_Image = 1 }

    public enum BoTextStyle
    {
        ts_PLAIN_FONT = 0, bost_Plain = 0, btn_ST_Regular = 0, ts_BOLD = 1, btn_ST_Bold = 1, ts_ITALIC = 2,
        btn_ST_Italic = 2, ts_UNDERLINE = 4, btn_ST_Underline = 4, btn_ST_StrikeOut = 8, btn_ST_SmallCaps = 16,
        btn_ST_Subscript = 32, btn_ST_Superscript = 64,
    }

    public enum BoFontStyle { fs_Plain = 0, fs_Bold = 1, fs_Italic = 2 }

    // The client's numbers: its menu XML carries them, and the add-on reads them there (user query menus).
    public enum BoMenuType { mt_STRING = 1, mt_POPUP = 2, mt_SEPERATOR = 3 }

    public enum BoClientType { ct_Desktop = 0, ct_Browser = 1 }

    public enum BoCreatableObjectType
    {
        cot_FormCreationParams = 0, cot_MenuCreationParams = 1, cot_ChooseFromListCreationParams = 2,
        cot_WidgetRegParams = 3, cot_Conditions = 4,
    }

    public enum BoConditionOperation
    {
        co_EQUAL = 1, co_NOT_EQUAL = 2, co_GRATER_THAN = 3, co_LESS_THAN = 4, co_GRATER_EQUAL = 5,
        co_LESS_EQUAL = 6, co_START = 7, co_CONTAIN = 8, co_END = 9, co_BETWEEN = 10, co_IS_NULL = 11,
        co_NOT_NULL = 12, co_NONE = 0,
    }

    public enum BoConditionRelationship { cr_NONE = 0, cr_AND = 1, cr_OR = 2 }

    /// <summary>Keys held with a click or key; the add-on reads Ctrl as the number 4096 (and as mt_CTRL).</summary>
    public enum BoModifiersEnum { mt_None = 0, mt_SHIFT = 1, mt_CTRL = 4096, mt_ALT = 4 }

    public enum BoModifiers { mt_None = 0, mt_SHIFT = 1, mt_CTRL = 4096, mt_ALT = 4 }

    public enum BoWidgetEventTypes { wet_Created = 0, wet_ContentSaved = 1, wet_Removed = 2, wet_Refresh = 3 }

    public enum BoWindowsMessageType { bo_WM_TIMER = 0 }

    public enum BoDataTableXmlSelect { dxs_All = 0, dxs_DataOnly = 1 }

    public enum BoScrollBars { sb_None = 0, sb_Horizontal = 1, sb_Vertical = 2, sb_Both = 3 }

    public enum BoPickerType { pt_None = 0, pt_Calendar = 1, pt_Calculator = 2 }

    public enum BoPrintEventTypes { pet_Print = 0, pet_Preview = 1 }

    public enum BoProgressBarEventTypes { pbet_ProgressBarCreated = 0, pbet_ProgressBarStopped = 1, pbet_ProgressBarReleased = 2 }

    public enum BoSeparateLineType { slt_None = 0, slt_Line = 1 }

    public enum BoSeriesMode { sm_Default = 0, sm_Manual = 1 }

    public enum BoLanguages
    {
        ln_Hebrew = 1, ln_Spanish_Ar = 2, ln_English = 3, ln_Polish = 5, ln_English_Sg = 6, ln_Spanish_Pa = 7,
        ln_English_Gb = 8, ln_German = 9, ln_Serbian = 10, ln_Danish = 11, ln_Norwegian = 12, ln_Italian = 13,
        ln_Hungarian = 14, ln_Chinese = 15, ln_Dutch = 16, ln_Finnish = 17, ln_Greek = 18, ln_Portuguese = 19,
        ln_Swedish = 20, ln_English_Cy = 21, ln_French = 22, ln_Spanish = 23, ln_Russian = 24, ln_Spanish_La = 25,
        ln_Czech_Cz = 26, ln_Slovak_Sk = 27, ln_Korean_Kr = 28, ln_Portuguese_Br = 29, ln_Japanese_Jp = 30,
        ln_Turkish_Tr = 35, ln_TrdtnlChinese_Hk = 36,
    }

    /// <summary>Values are the business object type numbers the add-on uses (SBO.ID.ObjectType).</summary>
    public enum BoFormObjectEnum
    {
        fo_UserDefinedObject = 0, fo_BusinessPartner = 2, fo_Contacts = 33, fo_Invoice = 13,
        fo_InvoiceCreditMemo = 14, fo_DeliveryNotes = 15, fo_DeliveryNotesReturns = 16, fo_Order = 17,
        fo_PurchaseInvoice = 18, fo_PurchaseInvoiceCreditMemo = 19, fo_PurchaseDeliveryNote = 20,
        fo_PurchaseReturns = 21, fo_PurchaseOrder = 22, fo_Quotation = 23, fo_Returns = 16,
        fo_SalesOpportunity = 97, fo_Employee = 171, fo_Items = 4,
    }

    /// <summary>Values are the business object type numbers the add-on uses (SBO.ID.ObjectType).</summary>
    public enum BoLinkedObject
    {
        lf_None = -1, lo_None = -1, lf_GLAccounts = 1, lf_BusinessPartner = 2, lf_Items = 4, lf_SpecialPrices = 7,
        lf_Invoice = 13, lf_SalesOrder = 17, lf_Order = 17, lf_PurchaseInvoice = 18, lf_PurchaseOrder = 22,
        lf_Quotation = 23, lf_PaymentTerms = 40, lf_ProfitCenter = 61, lf_DistributionRule = 62,
        lf_ProjectCode = 63, lf_ProjectCodes = 63, lf_Projects = 63, lf_Warehouses = 64, lf_SalesOpportunity = 97,
        lf_Employee = 171, lf_ServiceCall = 191, lf_ProductionOrder = 202, lf_ProductionOrders = 202,
        lf_Resources = 290, lf_InventoryTransferRequest = 1250000001, lf_CrystalsReports = 5000001,
        lf_SystemInformation = 5000002,
    }
}

namespace SAPbouiCOM
{
    public enum BoMatrixXmlSelect { mxs_All = 0, mxs_DataOnly = 1 }

    /// <summary>Virtual key codes, as ItemEvent.CharPressed reports them.</summary>
    public enum BoKeyboardKeys
    {
        vk_BACKSPACE = 8,
        vk_TAB = 9,
        vk_RETURN = 13,
        vk_ESCAPE = 27,
        vk_SPACE = 32,
        vk_LEFT = 37,
        vk_UP = 38,
        vk_RIGHT = 39,
        vk_DOWN = 40,
        vk_DELETE = 46,
    }
}
