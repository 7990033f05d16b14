/*
 * Builds and runs the configuration window for item placement settings. The header is bound to
 * @BOY_IPT and holds form type, size, user filter and options. Two matrices are bound to
 * @BOY_IPT_SYS and @BOY_IPT_UDF and hold system and UDF item lines. DesignForm creates the items,
 * and OpenForm with SetupDefaultValues fills combo lists and mode-dependent enabling. EventItem,
 * EventMenu, EventFormData and EventRightClick pass each UI event through if/else chains to small
 * handlers that edit the matrices through their data sources. Saving passes ValidateConfiguration
 * in the before event, which stores the form type in _formTypeToWorkWith so the after-success
 * branch can reapply the saved configuration to open forms of that type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Elderix.Utilities;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using ItemPlacementTool.ViewModel;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Businesslogic.FormInfo;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using UniversalFunctions.View;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using Translation = ItemPlacementTool.LRF.Translation;
using Notification = SBO.UI.Notification;
using SystemLine = ItemPlacementTool.Model.SystemLine;
using ImportExportController = ItemPlacementTool.Control.ImportExportController;

namespace ItemPlacementTool.View
{
    /// <summary>
    /// The attribute ties the class to the form type string that FormType also holds, and lists the
    /// event types this form handles. Keep both strings equal, since FormType is passed on to
    /// DisableMatrixColumnSelectEx and SelectUsers.
    /// </summary>
    [B1Form("BOY_IPT_CONFIG", B1EventTypes.et_MATRIX_LOAD,
                              B1EventTypes.et_FORM_RESIZE,
                              B1EventTypes.et_VALIDATE,
                              B1EventTypes.et_CHOOSE_FROM_LIST,
                              B1EventTypes.et_CLICK,
                              B1EventTypes.et_DOUBLE_CLICK,
                              B1EventTypes.et_RIGHT_CLICK,
                              B1EventTypes.et_FORM_DATA_LOAD,
                              B1EventTypes.et_FORM_DATA_DELETE,
                              B1EventTypes.et_FORM_DATA_UPDATE,
                              B1EventTypes.et_FORM_DATA_ADD,
                              B1EventTypes.et_KEY_DOWN,
                              B1EventTypes.et_COMBO_SELECT,
                              B1EventTypes.et_ITEM_PRESSED)]
    public class ConfigurationForm : ModuleFormAdapterEx
    {
        // ReSharper disable UnusedMember.Global
        // ReSharper disable ClassNeverInstantiated.Global
        // ReSharper disable InconsistentNaming
        internal struct Button
        {
            /// <summary>
            /// Button item UIDs. DesignForm creates these buttons with the same literal strings
            /// rather than with these constants. A renamed value here must be matched there, or
            /// EventItem's IsItemPressed tests and the helper properties at the end of the class
            /// look up items that do not exist.
            /// </summary>
            public const string AddSystemLinie = "BOY_5";
            public const string RemoveSystemLinie = "BOY_6";
            public const string AddUdfLinie = "BOY_7";
            public const string RemoveUdfLinie = "BOY_8";
            public const string Import = "BOY_14";
            public const string Export = "BOY_15";
            public const string SelectUsers = "BOY_58";
            public const string LineSearchSystem = "BOY_B1";
            public const string LineSearchUdf = "BOY_B2";
            /// <summary>
            /// The tabs button opens ConfigurationTabForm through OpenSqlReportsConfiguration.
            /// UpdateSqlReportButtonCaption rewrites its caption with a count of defined tabs.
            /// </summary>
            public const string Tabs = "BOY_B3";
        }

        private struct CheckBox
        {
            public const string UseDescriptionAsFormTitle = "BOY_57";
            public const string Active = "BOY_56";
            public const string DubugMode = "BOY_13";
        }

        private struct ChooseFromList
        {
            /// <summary>
            /// Choose-from-list UID. DesignForm registers it for BOY_41_FUNCTIONS and attaches it
            /// to the universal function edit field with the Code alias.
            /// </summary>
            public const string UniversalFunction = "BOY_23";
        }

        public struct Combobox
        {
            /// <summary>
            /// The render mode combo gets its valid values in SetupDefaultValues, is stored in
            /// U_BOY_RENMODE and is placed above the export button.
            /// </summary>
            public const string RenderMode = "BOY_60";
            public const string Category = "BOY_CB1";
        }

        public struct EditText
        {
            /// <summary>
            /// The code field is the DataBrowser BrowseBy field. OpenForm makes it read-only in OK
            /// and add modes, and SetNewCode fills it.
            /// </summary>
            public const string Code = "BOY_9";
            public const string Description = "BOY_10";
            public const string Width = "BOY_16";
            public const string Height = "BOY_17";
            public const string UniversalFunction = "BOY_20";
            public const string Users = "BOY_54";
            /// <summary>
            /// The form type field (U_BOY_FTEX) drives most of the logic: validation, description
            /// lookup, table suggestion for new UDF lines, the choose-from-list warning and
            /// reapplying the configuration after save.
            /// </summary>
            public const string FormType = "BOY_55";
            public const string LineSearchSystem = "BOY_E1";
            public const string LineSearchUdf = "BOY_E2";
        }

        private struct LinkedButton
        {
            /// <summary>
            /// Linked button next to the universal function field. It is created with lf_None, so
            /// NavigateToUniversalFunction opens the target form itself.
            /// </summary>
            public const string UniversalFunction = "BOY_21";
        }

        private struct Matrix
        {
            public struct SystemItemLines
            {
                public const string Uid = "BOY_11";

                public struct Columns
                {
                    /// <summary>
                    /// The # column shows LineId. Both line searches pass their Hash column to
                    /// LineSearchParameters next to the columns being searched.
                    /// </summary>
                    public const string Hash = "BOY_11a";
                    public const string ItemUid = "BOY_11b";
                    public const string Description = "BOY_11c";
                    public const string Left = "BOY_11d";
                    public const string Top = "BOY_11e";
                    /// <summary>
                    /// From and to pane: ValidateSystemFromPaneLevel and ValidateSystemToPaneLevel
                    /// keep them filled, and FixMissingSystemFromToPane sets any still-empty value
                    /// to -1 before saving.
                    /// </summary>
                    public const string FromPanelevel = "BOY_11f";
                    public const string Width = "BOY_11i";
                    public const string Height = "BOY_11j";
                    public const string OptionalName = "BOY_11k";
                    public const string Active = "BOY_11l";
                    public const string ToPanelevel = "BOY_11m";
                    public const string Hide = "BOY_11n";
                    public const string LinkTo = "BOY_11o";
                    public const string RightJustified = "BOY_11ac";
                    public const string SuppressZeroes = "BOY_11ad";
                    public const string TextStyle = "BOY_11ae";
                    public const string ForeColor = "BOY_11af";
                    public const string BackColor = "BOY_11ag";
                    public const string FontSize = "BOY_11ah";
                    public const string Category = "BOY_11p";
                    /// <summary>
                    /// ValidateSystemLines rejects an active line whose placement type is non-zero
                    /// but whose placement item (BOY_11s) is empty.
                    /// </summary>
                    public const string PlacementType = "BOY_11r";
                    public const string PlacementItem = "BOY_11s";
                    public const string PlacementSpacing = "BOY_11t";
                }
            }

            public struct UdfItemLines
            {
                public const string Uid = "BOY_12";

                public struct Columns
                {
                    public const string Hash = "BOY_12a";
                    public const string ItemUid = "BOY_12b";
                    public const string Description = "BOY_12c";
                    public const string Left = "BOY_12d";
                    public const string Top = "BOY_12e";
                    public const string FromPanelevel = "BOY_12f";
                    /// <summary>
                    /// The Type combo (U_BOY_TYPE) decides in SetRowValues which other cells are
                    /// filled. ValidateEnteredUdfLineForType may switch it to CB after the table,
                    /// field or item UID changes.
                    /// </summary>
                    public const string Type = "BOY_12g";
                    public const string Table = "BOY_12h";
                    public const string Width = "BOY_12l";
                    public const string Height = "BOY_12m";
                    public const string Label = "BOY_12n";
                    public const string LabelWidth = "BOY_12o";
                    public const string Active = "BOY_12p";
                    public const string ToPanelevel = "BOY_12q";
                    public const string FieldEx = "BOY_12r";
                    public const string LinkTo = "BOY_12s";
                    public const string EditAdd = "BOY_12t";
                    public const string EditOk = "BOY_12u";
                    public const string EditFind = "BOY_12v";
                    public const string Password = "BOY_12w";
                    /// <summary>
                    /// When a non-empty choose-from-list value is selected on a row, EventItem
                    /// copies that value into this column.
                    /// </summary>
                    public const string LinkedButton = "BOY_12z";
                    public const string Category = "BOY_12z1";
                    public const string ValidValues = "BOY_12aa";
                    public const string AffectsFormMode = "BOY_12ab";
                    public const string RightJustified = "BOY_12ac";
                    public const string SuppressZeroes = "BOY_12ad";
                    public const string TextStyle = "BOY_12ae";
                    public const string ForeColor = "BOY_12af";
                    public const string BackColor = "BOY_12ag";
                    public const string FontSize = "BOY_12ah";
                    public const string ValOff = "BOY_12ai";
                    public const string ValOn = "BOY_12aj";
                    public const string PlacementType = "BOY_12ak";
                    public const string PlacementItem = "BOY_12al";
                    public const string PlacementSpacing = "BOY_12am";
                    public const string LabelRelation = "BOY_12an";
                    public const string PicturePath = "BOY_12ao";

                    /// <summary>
                    /// Condition editing needs a value in this column. Changing it resets the four
                    /// condition columns through ResetConditions.
                    /// </summary>
                    public const string ChooseFromList = "BOY_12ap";
                    public const string GroupWith = "BOY_12aq";
                    public const string ObjectType = "BOY_12ar";
                    public const string SameHeightAs = "BOY_12as";
                    public const string SameWidthAs = "BOY_12at";
                    /// <summary>
                    /// The four condition columns are written only through ResetConditions,
                    /// AdjustNewUdfLine, SetConditionTypeOnEmptyUdfLines and
                    /// SelectBackChooseFromListCondition, which ChooseFromListConditionForm calls
                    /// back with the row it was opened for.
                    /// </summary>
                    public const string ConditionType = "BOY_12au";
                    public const string CommonCondition = "BOY_12av";
                    public const string CustomCondition = "BOY_12aw";
                    public const string XmlCondition = "BOY_12ax";
                }
            }
        }

        private struct RadioButton
        {
            /// <summary>
            /// Both option buttons share U_BOY_USRS. DesignForm groups the exclude button with this
            /// one by passing this UID, and gives them the values 0 and 1.
            /// </summary>
            public const string UserInclude = "BOY_52";
            public const string UserExclude = "BOY_53";
        }

        private struct StaticText
        {
            public const string Code = "BOY_1";
            public const string Description = "BOY_2";
            public const string SystemItems = "BOY_3";
            public const string UdfItems = "BOY_4";
            public const string Width = "BOY_18";
            public const string Height = "BOY_19";
            public const string UniversalFunction = "BOY_22";
            public const string FormTypeEx = "BOY_50";
            public const string Users = "BOY_51";
            public const string RenderMode = "BOY_59";
            /// <summary>
            /// The three red on-the-fly warnings start hidden. Only AddNewOnTheFlyData shows them,
            /// and every matrix load, add, find, remove or duplicate hides them again.
            /// </summary>
            public const string OnTheFlyWarning1 = "BOY_61";
            public const string OnTheFlyWarning2 = "BOY_62";
            public const string OnTheFlyWarning3 = "BOY_63";
            public const string Category = "BOY_S1";
            public const string LineSearchSystem = "BOY_S2";
            public const string LineSearchUdf = "BOY_S3";
        }

        private struct UserDataSource
        {
            /// <summary>
            /// User data sources that hold the search text of the two line search boxes.
            /// DesignLineSearch creates them with LineSearchFields.
            /// </summary>
            public const string LineSearchSystem = "BOY_U1";
            public const string LineSearchUdf = "BOY_U2";
        }


        // ReSharper restore ClassNeverInstantiated.Global
        // ReSharper restore UnusedMember.Global
        // ReSharper restore InconsistentNaming
        private static string _rightClickCol;
        /// <summary>
        /// These three statics remember which matrix, column and row got a right click on a colour
        /// column. EventRightClick sets them, the BOY_IPT_CPICK menu branch reads them, and
        /// SelectColor resets them to an empty string and -1. Being static, they are shared by all
        /// open instances of this form.
        /// </summary>
        private static string _rightClickItem;
        private static int _rightClickRow;
        /// <summary>
        /// Same string as the form type in the B1Form attribute.
        /// </summary>
        public const string FormType = "BOY_IPT_CONFIG";
        /// <summary>
        /// Set in the before-action validation of a save only when validation did not cancel it.
        /// TryToApplyConfigurationNow reads it after the save succeeds, so the value moves from the
        /// before event to the after event of one button press.
        /// </summary>
        private string _formTypeToWorkWith;


        /// <summary>
        /// The base class gets the title, a fixed border, a size of 900 by 525 and "BOY_IPT".
        /// DesignForm runs in the constructor, so every instance has its items before OpenForm
        /// configures them.
        /// </summary>
        public ConfigurationForm()
            : base(Translation.ItemPlacementToolConfiguration, BoFormBorderStyle.fbs_Fixed, 900, 525, "BOY_IPT")
        {
            DesignForm();
        }

        private void DesignForm()
        {
            #region Intro

            // When LoadedFromXml returns true, the early return skips all item creation and layout
            // below. SaveToXML at the end runs only after a full build.
            if (LoadedFromXml())
                return;

            ChooseFromLists.Add("BOY_23", "BOY_41_FUNCTIONS");

            var staticTextCode = StaticTexts.Add("BOY_1", SboTranslation.Code, 70);
            var staticTextDescription = StaticTexts.Add("BOY_2", SboTranslation.Description, 70);
            var staticTextCategory = StaticTexts.Add("BOY_S1", SboTranslation.Category, 105);
            var staticTextSystemItms = StaticTexts.Add("BOY_3", Translation.SystemItemLines, 150);
            var staticTextUdfItms = StaticTexts.Add("BOY_4", Translation.UdfAndCustomItemLines, 150);
            var staticTextWidth = StaticTexts.Add("BOY_18", SboTranslation.FormWidth, 100);
            var staticTextHeight = StaticTexts.Add("BOY_19", SboTranslation.FormHeight, 100);
            var staticTextUniversalFunction = StaticTexts.Add("BOY_22", SboTranslation.UniversalFunction, 100);
            var staticTextFormtype = StaticTexts.Add("BOY_50", SboTranslation.Formtype, 70);
            var staticTextUser = StaticTexts.Add("BOY_51", SboTranslation.UsersEmptyAll, 105);
            var staticTextRenderMode = StaticTexts.Add("BOY_59", Translation.RenderMode, 90);
            // The warnings are 500 wide, red and hidden. ShowHideWarning toggles all three
            // together.
            var staticTextOnTheFlyWarning1 = StaticTexts.Add("BOY_61", Translation.ItemPlacementToolHasNowToTheBestOfItsKnowledgePlacedHiddenTheItem, 500);
            staticTextOnTheFlyWarning1.ForeColorEx = Color.Red;
            staticTextOnTheFlyWarning1.Visible = false;
            var staticTextOnTheFlyWarning2 = StaticTexts.Add("BOY_62", Translation.PleaseBeAwareThatMinorAdjustmentsOftenAreNeeded, 500);
            staticTextOnTheFlyWarning2.ForeColorEx = Color.Red;
            staticTextOnTheFlyWarning2.Visible = false;
            var staticTextOnTheFlyWarning3 = StaticTexts.Add("BOY_63", Translation.SaveTheConfigurationAndReopenTheWindowYouChangedDataOn, 500);
            staticTextOnTheFlyWarning3.ForeColorEx = Color.Red;
            staticTextOnTheFlyWarning3.Visible = false;

            // Each EditTexts.Add call binds the item to a table and field. Handlers later read
            // these through DbdsIptHeader, as with U_BOY_FTEX and U_BOY_DESC, instead of through
            // the item.
            var editTextCode = EditTexts.Add("BOY_9", SboTranslation.Code, "@BOY_IPT", "Code", 150);
            var editTextFormtype = EditTexts.Add("BOY_55", SboTranslation.Formtype, "@BOY_IPT", "U_BOY_FTEX", 150);
            var editTextDescription = EditTexts.Add("BOY_10", SboTranslation.Description, "@BOY_IPT", "U_BOY_DESC", 150);
            var editTextWidth = EditTexts.Add("BOY_16", SboTranslation.FormWidth, "@BOY_IPT", "U_BOY_WDT", 70);
            var editTextHeight = EditTexts.Add("BOY_17", SboTranslation.FormHeight, "@BOY_IPT", "U_BOY_HGT", 70);
            var editTextUniversalFunction = EditTexts.Add("BOY_20", Translation.IncludeUniversalFunction, "@BOY_IPT", "U_BOY_UF", 70);
            var editTextUser = EditTexts.Add("BOY_54", SboTranslation.UsersEmptyAll, "@BOY_IPT", "U_BOY_USR", 195);
            // The "Code" alias matches the key that ChooseUniversalFunction reads from
            // SelectedObjects.
            editTextUniversalFunction.SetChooseFromList("BOY_23", "Code");

            var cbCategory = ComboBoxes.Add("BOY_CB1", true, "@BOY_IPT", "U_BOY_CATEGORY", 215);
            var cbRenderMode = ComboBoxes.Add("BOY_60", true, "@BOY_IPT", "U_BOY_RENMODE");

            // LinkToLinkButton below connects this button to BOY_20. A press is handled in
            // EventItem rather than by a linked object type.
            B1LinkedButton lbtn = LinkedButtons.Add("BOY_21", "BOY_20", BoLinkedObject.lf_None);

            var optBtnUserInclude = OptionBtns.Add("BOY_52", SboTranslation.IncludeUsers, "@BOY_IPT", "U_BOY_USRS", string.Empty);

            // The grouping argument names the include button, so only one of the two can be
            // chosen. The stored value is 0 for include and 1 for exclude, while ValOff is X for
            // both.
            var optBtnUserExclude = OptionBtns.Add("BOY_53", SboTranslation.ExcludeUsers, "@BOY_IPT", "U_BOY_USRS", RadioButton.UserInclude);
            optBtnUserInclude.Width = 90;
            optBtnUserExclude.Width = 110;
            optBtnUserInclude.ValOn = "0";
            optBtnUserInclude.ValOff = "X";
            optBtnUserExclude.ValOn = "1";
            optBtnUserExclude.ValOff = "X";

            // The size given here is only the starting size. ResizeForm recomputes width and
            // height from the form size on every resize.
            var matrixUiItemLines = Matrixes.Add("BOY_11", 805, 170, BoMatrixSelect.ms_Single);
            // Row number column bound to LineId. EventItem disables column selection on it through
            // DisableMatrixColumnSelectEx.
            matrixUiItemLines.Columns.AddEditText("BOY_11a", "#", 20, false, true, "@BOY_IPT_SYS", "LineId");
            matrixUiItemLines.Columns.AddCheckBox("BOY_11l", SboTranslation.Active, 40, true, true, "@BOY_IPT_SYS", "U_BOY_ACT");
            matrixUiItemLines.Columns.AddEditText("BOY_11b", SboTranslation.GuiItemUid, 60, true, true, "@BOY_IPT_SYS", "U_BOY_UID");
            matrixUiItemLines.Columns.AddEditText("BOY_11c", SboTranslation.Description, 157, true, true, "@BOY_IPT_SYS", "U_BOY_DESC");
            matrixUiItemLines.Columns.AddComboBox("BOY_11r", Translation.PlacementType, 80, true, true, "@BOY_IPT_SYS", "U_BOY_PPT");
            matrixUiItemLines.Columns.AddEditText("BOY_11s", Translation.ItemReleation, 60, true, true, "@BOY_IPT_SYS", "U_BOY_PPI");
            matrixUiItemLines.Columns.AddEditText("BOY_11t", Translation.ItemSpacing, 60, true, true, "@BOY_IPT_SYS", "U_BOY_PFS");            
            matrixUiItemLines.Columns.AddEditText("BOY_11d", SboTranslation.Left, 45, true, true, "@BOY_IPT_SYS", "U_BOY_X");
            matrixUiItemLines.Columns.AddEditText("BOY_11e", SboTranslation.Top, 30, true, true, "@BOY_IPT_SYS", "U_BOY_Y");
            matrixUiItemLines.Columns.AddEditText("BOY_11i", SboTranslation.Width, 50, true, true, "@BOY_IPT_SYS", "U_BOY_WDT");
            matrixUiItemLines.Columns.AddEditText("BOY_11j", SboTranslation.Height, 50, true, true, "@BOY_IPT_SYS", "U_BOY_HGT");
            matrixUiItemLines.Columns.AddCheckBox("BOY_11n", SboTranslation.Hide, 40, true, true, "@BOY_IPT_SYS", "U_BOY_HID");
            matrixUiItemLines.Columns.AddEditText("BOY_11f", Translation.FromPane, 65, true, true, "@BOY_IPT_SYS", "U_BOY_PANE");
            matrixUiItemLines.Columns.AddEditText("BOY_11m", Translation.ToPane, 55, true, true, "@BOY_IPT_SYS", "U_BOY_PAN2");
            matrixUiItemLines.Columns.AddEditText("BOY_11o", Translation.LinkTo, 55, true, true, "@BOY_IPT_SYS", "U_BOY_LNKT");
            matrixUiItemLines.Columns.AddCheckBox("BOY_11ac", SboTranslation.RightJustified, 80, true, true, "@BOY_IPT_SYS", "U_BOY_RJ");
            matrixUiItemLines.Columns.AddCheckBox("BOY_11ad", SboTranslation.SuppressZeroes, 90, true, true, "@BOY_IPT_SYS", "U_BOY_SZ");
            matrixUiItemLines.Columns.AddComboBox("BOY_11ae", SboTranslation.TextStyle, 60, true, true, "@BOY_IPT_SYS", "U_BOY_TS");
            matrixUiItemLines.Columns.AddEditText("BOY_11af", SboTranslation.ForeColor, 60, true, true, "@BOY_IPT_SYS", "U_BOY_FC");
            matrixUiItemLines.Columns.AddEditText("BOY_11ag", SboTranslation.BackColor, 60, true, true, "@BOY_IPT_SYS", "U_BOY_BC");
            matrixUiItemLines.Columns.AddEditText("BOY_11ah", SboTranslation.FontSize, 50, true, true, "@BOY_IPT_SYS", "U_BOY_FS");
            matrixUiItemLines.Columns.AddCheckBox("BOY_11k", Translation.OverrideDescription, 125, true, true, "@BOY_IPT_SYS", "U_BOY_UON");
            // The Category column gets its valid values in SetupDefaultValues, like the header
            // category combo.
            matrixUiItemLines.Columns.AddComboBox("BOY_11p", SboTranslation.Category, 55, true, true, "@BOY_IPT_SYS", "U_BOY_CATEGORY");

            // The UDF matrix repeats the system matrix layout and adds table, field, type, label,
            // linked object, choose-from-list, condition and item-option columns.
            var matrixUdfItemLines = Matrixes.Add("BOY_12", 805, 170, BoMatrixSelect.ms_Single);
            matrixUdfItemLines.Columns.AddEditText("BOY_12a", "#", 20, false, true, "@BOY_IPT_UDF", "LineId");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12p", SboTranslation.Active, 40, true, true, "@BOY_IPT_UDF", "U_BOY_ACT");
            matrixUdfItemLines.Columns.AddEditText("BOY_12b", SboTranslation.GuiItemUid, 60, true, true, "@BOY_IPT_UDF", "U_BOY_UID");
            matrixUdfItemLines.Columns.AddEditText("BOY_12c", SboTranslation.Description, 85, true, true, "@BOY_IPT_UDF", "U_BOY_DESC");
            matrixUdfItemLines.Columns.AddEditText("BOY_12h", Translation.Table, 55, true, true, "@BOY_IPT_UDF", "U_BOY_TBL");
            matrixUdfItemLines.Columns.AddEditText("BOY_12r", Translation.Field, 55, true, true, "@BOY_IPT_UDF", "U_BOY_FLD");            
            matrixUdfItemLines.Columns.AddComboBox("BOY_12ak", Translation.PlacementType, 80, true, true, "@BOY_IPT_UDF", "U_BOY_PPT");
            matrixUdfItemLines.Columns.AddEditText("BOY_12al", Translation.ItemReleation, 60, true, true, "@BOY_IPT_UDF", "U_BOY_PPI");
            matrixUdfItemLines.Columns.AddEditText("BOY_12am", Translation.ItemSpacing, 60, true, true, "@BOY_IPT_UDF", "U_BOY_PFS");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12g", SboTranslation.Type, 70, true, true, "@BOY_IPT_UDF", "U_BOY_TYPE");
            matrixUdfItemLines.Columns.AddEditText("BOY_12d", SboTranslation.Left, 45, true, true, "@BOY_IPT_UDF", "U_BOY_X");
            matrixUdfItemLines.Columns.AddEditText("BOY_12e", SboTranslation.Top, 30, true, true, "@BOY_IPT_UDF", "U_BOY_Y");
            matrixUdfItemLines.Columns.AddEditText("BOY_12l", SboTranslation.Width, 50, true, true, "@BOY_IPT_UDF", "U_BOY_WDT");
            matrixUdfItemLines.Columns.AddEditText("BOY_12m", SboTranslation.Height, 50, true, true, "@BOY_IPT_UDF", "U_BOY_HGT");
            matrixUdfItemLines.Columns.AddEditText("BOY_12f", Translation.FromPane, 65, true, true, "@BOY_IPT_UDF", "U_BOY_PANE");
            matrixUdfItemLines.Columns.AddEditText("BOY_12q", Translation.ToPane, 55, true, true, "@BOY_IPT_UDF", "U_BOY_PAN2");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12n", Translation.Label, 35, true, true, "@BOY_IPT_UDF", "U_BOY_LBL");            
            matrixUdfItemLines.Columns.AddEditText("BOY_12an", Translation.LabelRelation, 60, true, true, "@BOY_IPT_UDF", "U_BOY_PPL");
            matrixUdfItemLines.Columns.AddEditText("BOY_12o", Translation.LabelWidth, 67, true, true, "@BOY_IPT_UDF", "U_BOY_LBLW");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12z", Translation.GoldenArrow, 80, true, true, "@BOY_IPT_UDF", "U_BOY_LB");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12ap", Translation.ChooseFromList, 80, true, true, "@BOY_IPT_UDF", "U_BOY_CFL");
            // Pressing a cell in this column opens ChooseFromListConditionForm through the
            // ConditionType branch of EventItem. The three condition value columns after it are
            // created with different flags from the rest.
            matrixUdfItemLines.Columns.AddComboBox("BOY_12au", Translation.ConditionClickToChange, 135, false, true, "@BOY_IPT_UDF", "U_BOY_CONDTYP");
            matrixUdfItemLines.Columns.AddEditText("BOY_12av", Translation.CommonCondition, 80, true, false, "@BOY_IPT_UDF", "U_BOY_COMCOND");
            matrixUdfItemLines.Columns.AddEditText("BOY_12aw", Translation.CustomCondition, 80, true, false, "@BOY_IPT_UDF", "U_BOY_CUSCOND");
            matrixUdfItemLines.Columns.AddEditText("BOY_12ax", Translation.XmlCondition, 80, true, false, "@BOY_IPT_UDF", "U_BOY_XMLCOND");
            matrixUdfItemLines.Columns.AddEditText("BOY_12s", Translation.LinkTo, 55, true, true, "@BOY_IPT_UDF", "U_BOY_LNKT");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12t", Translation.EditAdd, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EADD");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12u", Translation.EditOk, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EOK");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12v", Translation.EditFind, 55, true, true, "@BOY_IPT_UDF", "U_BOY_EFIN");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12w", SboTranslation.Password, 55, true, true, "@BOY_IPT_UDF", "U_BOY_ISPASS");
            matrixUdfItemLines.Columns.AddEditText("BOY_12aa", SboTranslation.ValidValues, 80, true, true, "@BOY_IPT_UDF", "U_BOY_VV");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12ab", SboTranslation.AffectsFormMode, 90, true, true, "@BOY_IPT_UDF", "U_BOY_AFM");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12ac", SboTranslation.RightJustified, 80, true, true, "@BOY_IPT_UDF", "U_BOY_RJ");
            matrixUdfItemLines.Columns.AddCheckBox("BOY_12ad", SboTranslation.SuppressZeroes, 90, true, true, "@BOY_IPT_UDF", "U_BOY_SZ");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12ae", SboTranslation.TextStyle, 60, true, true, "@BOY_IPT_UDF", "U_BOY_TS");
            matrixUdfItemLines.Columns.AddEditText("BOY_12af", SboTranslation.ForeColor, 60, true, true, "@BOY_IPT_UDF", "U_BOY_FC");
            matrixUdfItemLines.Columns.AddEditText("BOY_12ag", SboTranslation.BackColor, 60, true, true, "@BOY_IPT_UDF", "U_BOY_BC");
            matrixUdfItemLines.Columns.AddEditText("BOY_12ah", SboTranslation.FontSize, 50, true, true, "@BOY_IPT_UDF", "U_BOY_FS");
            matrixUdfItemLines.Columns.AddEditText("BOY_12ao", Translation.PicturePath, 100, true, true, "@BOY_IPT_UDF", "U_BOY_PATH");
            matrixUdfItemLines.Columns.AddEditText("BOY_12ai", SboTranslation.ValOff, 50, true, true, "@BOY_IPT_UDF", "U_BOY_VOFF");
            matrixUdfItemLines.Columns.AddEditText("BOY_12aj", SboTranslation.ValOn, 50, true, true, "@BOY_IPT_UDF", "U_BOY_VON");
            // These two captions are literal English text, not taken from Translation or
            // SboTranslation.
            matrixUdfItemLines.Columns.AddEditText("BOY_12as", "Tab item: same height as", 60, true, true, "@BOY_IPT_UDF", "U_BOY_SHA");
            matrixUdfItemLines.Columns.AddEditText("BOY_12at", "Tab item: same width as", 60, true, true, "@BOY_IPT_UDF", "U_BOY_SWA");
            matrixUdfItemLines.Columns.AddEditText("BOY_12aq", Translation.GroupWith, 80, true, true, "@BOY_IPT_UDF", "U_BOY_GW");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12ar", Translation.GoldenArrowObjectType, 80, true, true, "@BOY_IPT_UDF", "U_BOY_OT");
            matrixUdfItemLines.Columns.AddComboBox("BOY_12z1", SboTranslation.Category, 55, true, true, "@BOY_IPT_UDF", "U_BOY_CATEGORY");

            var buttonAddSystemLine = Buttons.Add("BOY_5", SboTranslation.Add);
            var buttonRemoveSystemLine = Buttons.Add("BOY_6", SboTranslation.Remove);
            var buttonAddField = Buttons.Add("BOY_7", SboTranslation.Add);
            var buttonRemoveField = Buttons.Add("BOY_8", SboTranslation.Remove);
            var buttonImport = Buttons.Add("BOY_14", SboTranslation.Import);
            // The export button is anchored at the bottom right. Import, the render mode combo and
            // its label, and the tabs button are later placed relative to it.
            var buttonExport = Buttons.AddBottomRight("BOY_15", SboTranslation.Export);
            B1Item buttonSelectUsers = Buttons.Add("BOY_58", "...", 20, 14);
            B1Button buttonTabs = Buttons.Add("BOY_B3", Translation.Tabs, 120, 14);

            var cbxUseDescriptionAsFormTitle = CheckBoxes.Add("BOY_57", Translation.UseDescriptionAsFormTitle, "@BOY_IPT", "U_BOY_UDFT", 150);
            var cbxDebugMode = CheckBoxes.Add("BOY_13", Translation.DevelopmentMode, "@BOY_IPT", "U_BOY_BUG", 120);
            var cbxActive = CheckBoxes.Add("BOY_56", SboTranslation.Active, "@BOY_IPT", "U_BOY_ISAC", 50);

            // Standard OK/Add/Update and Cancel buttons. The OK/Add/Update button has UID "1",
            // which EventItem, the active check box placement and B1ButtonAddFindOkButtonUid rely
            // on.
            Buttons.AddOk();
            Buttons.AddCancel();

            // Layout is a chain: the code label is moved to 5,5, and every later item is placed
            // relative to an item placed before it. Reordering these calls can change where items
            // land.
            staticTextCode.Move(5, 5);
            staticTextFormtype.PlaceBelow(staticTextCode);
            editTextFormtype.PlaceRightTo(staticTextFormtype);
            staticTextDescription.PlaceBelow(staticTextFormtype);
            editTextDescription.PlaceRightTo(staticTextDescription);
            editTextCode.PlaceRightTo(staticTextCode);
            staticTextWidth.PlaceRightTo(editTextCode);
            staticTextHeight.PlaceBelow(staticTextWidth);
            editTextWidth.PlaceRightTo(staticTextWidth);
            editTextHeight.PlaceRightTo(staticTextHeight);
            staticTextUniversalFunction.PlaceBelow(staticTextHeight);
            editTextUniversalFunction.PlaceRightTo(staticTextUniversalFunction);
            editTextUniversalFunction.LinkToLinkButton(lbtn);
            staticTextUser.PlaceRightTo(editTextWidth);
            editTextUser.PlaceRightTo(staticTextUser);
            optBtnUserInclude.PlaceBelow(editTextUser);
            optBtnUserExclude.PlaceRightTo(optBtnUserInclude);

            // The category label sits 15 below the users label, and the development mode check box
            // goes under the category combo.
            staticTextCategory.PlaceBelow(staticTextUser, 15);
            cbCategory.PlaceRightTo(staticTextCategory);

            // The UDF label and matrix follow the system matrix. ResizeForm repeats these two
            // PlaceBelow steps after changing matrix heights.
            staticTextSystemItms.PlaceBelow(staticTextDescription, 15);
            matrixUiItemLines.PlaceBelow(staticTextSystemItms);
            staticTextUdfItms.PlaceBelow(matrixUiItemLines);
            matrixUdfItemLines.PlaceBelow(staticTextUdfItms,0);

            // The add and remove buttons of each matrix sit 5 to its right. In Hebrew, ResizeForm
            // moves them to the left side.
            buttonAddSystemLine.PlaceRightTo(matrixUiItemLines,5);
            buttonAddField.PlaceRightTo(matrixUdfItemLines, 5);
            buttonRemoveSystemLine.PlaceBelow(buttonAddSystemLine);
            buttonRemoveField.PlaceBelow(buttonAddField);

            buttonImport.PlaceLeftTo(buttonExport);
            // Gives the render mode combo the export button's width before placing it 5 above that
            // button, so the two line up.
            cbRenderMode.Width = Buttons["BOY_15"].Width;
            cbRenderMode.PlaceAboveEx("BOY_15", 5);
            staticTextRenderMode.PlaceLeftTo(cbRenderMode);
            buttonTabs.PlaceLeftTo(staticTextRenderMode,20);
            // The header active check box is placed relative to the OK/Add/Update button "1".
            cbxActive.PlaceAboveEx("1", 5);

            cbxUseDescriptionAsFormTitle.PlaceBelow(editTextDescription);

            cbxDebugMode.PlaceBelow(cbCategory);

            staticTextDescription.LinkTo(editTextDescription);
            staticTextCode.LinkTo(editTextCode);
            staticTextWidth.LinkTo(editTextWidth);
            staticTextHeight.LinkTo(editTextHeight);
            staticTextUniversalFunction.LinkTo(editTextUniversalFunction);
            editTextUser.LinkTo(staticTextUser);
            optBtnUserExclude.LinkTo(staticTextUser);
            optBtnUserInclude.LinkTo(staticTextUser);

            buttonSelectUsers.PlaceRightTo(editTextUser, 1);

            // The warnings start right of item "2" and then move up 23. Each following warning is
            // stacked below the previous one.
            staticTextOnTheFlyWarning1.PlaceRightTo("2");
            staticTextOnTheFlyWarning1.Move(0, -23);
            staticTextOnTheFlyWarning2.PlaceBelow(staticTextOnTheFlyWarning1);
            staticTextOnTheFlyWarning3.PlaceBelow(staticTextOnTheFlyWarning2);
            staticTextOnTheFlyWarning1.LinkTo("2");

            #region Design Search

            // Adds a label, edit box and search button over each matrix, bound to the user data
            // sources above. The last two arguments shift them by 0 and -17. ResizeForm later
            // realigns the UDF set with the system set.
            new LineSearchController().DesignLineSearch(this, new LineSearchFields("BOY_S2", "BOY_E1", "BOY_B1", UserDataSource.LineSearchSystem, Matrix.SystemItemLines.Uid, 162, 88, 0), 0, -17);
            new LineSearchController().DesignLineSearch(this, new LineSearchFields("BOY_S3", "BOY_E2", "BOY_B2", UserDataSource.LineSearchUdf, Matrix.UdfItemLines.Uid, 162, 88, 0), 0, -17);
            buttonSelectUsers.LinkTo(editTextUser);
            staticTextSystemItms.LinkTo(staticTextCode);
            staticTextUdfItms.LinkTo(cbxActive);

            #endregion
            // Help buttons are added next to the universal function, width, height and render mode
            // fields.
            Buttons.AddHelpButton("BOY_20", true);
            Buttons.AddHelpButton("BOY_16", true);
            Buttons.AddHelpButton("BOY_17", true);
            // Record browsing uses the code field BOY_9.
            DataBrowser.BrowseBy = "BOY_9";

            Buttons.AddHelpButton("BOY_60", true);

            AddSupportForHebrewLanguage();

            SaveToXML();

            #endregion

        }
        /// <summary>
        /// Calls the base class first, then turns off column selection on the two # columns for
        /// every event. After that, only the first matching branch of the if/else chain runs for a
        /// given event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.SystemItemLines.Uid, "BOY_11a");
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.UdfItemLines.Uid, "BOY_12a");

            #region Events

            // Before the OK/Add/Update button acts in add or update mode, ValidateConfiguration
            // may set BubbleEvent to false, which stops the save.
            if (pVal.IsItemPressed("1", EventState.ebeBefore) && (pVal.IsFormModeAdd || pVal.IsFormModeUpdate))
            {
                ValidateConfiguration(pVal);
            }
            else if (pVal.IsItemPressed("1", EventState.ebeAfterActionSuccess))
            {
                
                // After a successful press in OK or add mode, the saved configuration is pushed to
                // open forms of the same type. PrepareForNewEntry then readies the next record if
                // the form stays in add mode.
                if (pVal.IsFormModeOK||pVal.IsFormModeAdd)
                {
                    TryToApplyConfigurationNow();
                }


                PrepareForNewEntry(pVal);
            }
            else if ((pVal.EventType == BoEventTypes.et_FORM_RESIZE) && pVal.ActionSuccess && (Visible) && (State != BoFormStateEnum.fs_Minimized))
            {
                ResizeForm();
            }
            else if (!pVal.IsFormModeUpdate && pVal.EventType == BoEventTypes.et_MATRIX_LOAD && pVal.BeforeAction && (pVal.ItemUID == Matrix.SystemItemLines.Uid)) //System item lines
            {
                LoadSystemMatrix();
            }
            else if (!pVal.IsFormModeUpdate && pVal.EventType == BoEventTypes.et_MATRIX_LOAD && pVal.BeforeAction && (pVal.ItemUID == Matrix.UdfItemLines.Uid)) //Udf item lines
            {
                LoadUdfMatrix();
            }
            else if (pVal.IsClick(Matrix.SystemItemLines.Uid, EventState.ebeBefore))
            {
                ActivateDeactivateAllSystemLines(pVal);
            }
            else if (pVal.IsClick(Matrix.UdfItemLines.Uid, EventState.ebeBefore))
            {
                ActivateDeactivateAllUdfLines(pVal);
            }
            else if (pVal.IsItemPressed(Button.AddSystemLinie)) 
            {
                AddSystemLine(pVal);
            }
            else if (pVal.IsItemPressed(Button.AddUdfLinie))
            {
                AddUdfLine(pVal);
            }
            else if (pVal.IsItemPressed(Button.RemoveSystemLinie))
            {
                RemoveSystemLine(pVal);
            }
            else if (pVal.IsItemPressed(Button.RemoveUdfLinie))
            {
                RemoveUdfLine(pVal);
            }
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && (pVal.ItemUID == Matrix.SystemItemLines.Uid) && (pVal.ColUID == Matrix.SystemItemLines.Columns.FromPanelevel))
            {
                ValidateSystemFromPaneLevel(pVal);
            }
            else if (pVal.EventType == BoEventTypes.et_VALIDATE && (pVal.ItemUID == Matrix.SystemItemLines.Uid) && (pVal.ColUID == Matrix.SystemItemLines.Columns.ToPanelevel))
            {
                ValidateSystemToPaneLevel(pVal);
            }
            else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && (pVal.ItemUID == Matrix.UdfItemLines.Uid) && (pVal.ColUID == Matrix.UdfItemLines.Columns.FromPanelevel))
            {
                ValidateUdfFromPaneLevel(pVal);
            }
            else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && (pVal.ItemUID == Matrix.UdfItemLines.Uid) && (pVal.ColUID == Matrix.UdfItemLines.Columns.ToPanelevel))
            {
                ValidateUdfToPaneLevel(pVal);
            }
            else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_VALIDATE && (pVal.ItemUID == Matrix.UdfItemLines.Uid) &&
                     (pVal.ColUID == Matrix.UdfItemLines.Columns.FieldEx || pVal.ColUID == Matrix.UdfItemLines.Columns.Table || pVal.ColUID == Matrix.UdfItemLines.Columns.ItemUid) &&
                     !(pVal.InnerEvent))
            {
                ValidateEnteredUdfLineForType(pVal);
            }
            else if (pVal.IsItemPressed(Button.Export))
            {
                Export();
            }
            else if (pVal.IsItemPressed(Button.Import))
            {
                Import();
            }
            else if (pVal.IsItemPressed(Button.SelectUsers))
            {
                SelectUsers.OpenForm(this, BoFormItemTypes.it_EDIT, EditText.Users, null, -1);
            }
            else if ((pVal.IsFormModeAdd || pVal.IsFormModeUpdate) && pVal.ItemUID == EditText.FormType && pVal.EventType == BoEventTypes.et_VALIDATE && !pVal.InnerEvent && (pVal.ItemChanged))
            {
                SetDescription();
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction))
            {
                ChooseUniversalFunction(pVal);
            }
            else if (pVal.IsChooseFromList(EditText.UniversalFunction, ChooseFromList.UniversalFunction, EventState.ebeBefore))
            {
                PrepareForUniversalFunctionBeingShown(pVal);
            }
            else if (pVal.IsItemPressed(LinkedButton.UniversalFunction))
            {
                NavigateToUniversalFunction();
            }
            else if (pVal.EventType == BoEventTypes.et_DOUBLE_CLICK)
            {
                // Double-clicking a fore or back colour cell on a data row opens the colour
                // dialog. Row 0 is the column header and is excluded.
                if (!pVal.BeforeAction && pVal.ItemUID == Matrix.SystemItemLines.Uid && (pVal.ColUID == Matrix.SystemItemLines.Columns.BackColor || pVal.ColUID == Matrix.SystemItemLines.Columns.ForeColor) &&
                    pVal.Row != 0)
                {
                    SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
                else if (!pVal.BeforeAction && pVal.ItemUID == Matrix.UdfItemLines.Uid && (pVal.ColUID == Matrix.UdfItemLines.Columns.BackColor || pVal.ColUID == Matrix.UdfItemLines.Columns.ForeColor) && pVal.Row != 0)
                {
                    SelectColor(pVal.ItemUID, pVal.ColUID, pVal.Row);
                }
            }
            else if (pVal.IsItemPressed(Button.LineSearchSystem))
            {
                // The system search looks in the item UID and description columns. The UDF search
                // below also searches the field column.
                List<string> searchList = new List<string> { Matrix.SystemItemLines.Columns.ItemUid, Matrix.SystemItemLines.Columns.Description };
                LineSearchParameters parameters = new LineSearchParameters(
                    Matrix.SystemItemLines.Uid,
                    EditText.LineSearchSystem,
                    Matrix.SystemItemLines.Columns.Hash,
                    searchList);
                new LineSearchController().DoLineSearch(this, parameters);
            }
            else if (pVal.IsItemPressed(Button.LineSearchUdf))
            {
                List<string> searchList = new List<string> { Matrix.UdfItemLines.Columns.ItemUid, Matrix.UdfItemLines.Columns.Description, Matrix.UdfItemLines.Columns.FieldEx };
                LineSearchParameters parameters = new LineSearchParameters(
                    Matrix.UdfItemLines.Uid,
                    EditText.LineSearchUdf,
                    Matrix.UdfItemLines.Columns.Hash,
                    searchList);
                new LineSearchController().DoLineSearch(this, parameters);
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearchSystem && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                ButtonLineSearchSystem.Click();
                pVal.BubbleEvent = false;
            }
            else if (pVal.BeforeAction && pVal.ItemUID == EditText.LineSearchUdf && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                ButtonLineSearchUdf.Click();
                pVal.BubbleEvent = false;
            }
            else if (pVal.IsItemPressed(Button.Tabs))
            {
                OpenSqlReportsConfiguration();
            }
            else if (pVal.IsComboSelect(Matrix.UdfItemLines.Uid, Matrix.UdfItemLines.Columns.ChooseFromList) && pVal.ItemChanged)
            {
                var chooseFromList = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ChooseFromList].GetValueAsString(pVal.Row);
                if (!string.IsNullOrEmpty(chooseFromList))
                {
                    MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.LinkedButton].SetValue(pVal.Row, chooseFromList);
                }
                ResetConditions(pVal);
                SetChooseFromListWarning(pVal);
            }
            else if (pVal.IsComboSelect(Matrix.UdfItemLines.Uid, Matrix.UdfItemLines.Columns.Type))
            {
                SetRowValues(pVal);
            }
            else if (pVal.IsItemPressed(Matrix.UdfItemLines.Uid, Matrix.UdfItemLines.Columns.ConditionType))
            {

                // Row 0 is the header and rows above RowCount do not exist, so presses there are
                // ignored.
                if (pVal.Row == 0 || pVal.Row > MatrixUdfItemLines.RowCount)
                {
                    return;
                }
                var chooseFromList = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ChooseFromList].GetValueAsString(pVal.Row);

                if (string.IsNullOrEmpty(chooseFromList))
                {
                    Notification.StatusbarError(Translation.CannotCreateConditionAsNoChooseFromListIsDefined);
                    return;
                }

                // Only one condition form can be open. If one exists it is brought to the front. A
                // new one receives this form's UniqueID and the row, the same row
                // SelectBackChooseFromListCondition later takes.
                if (!B1Form.IsAnyFormOfTypeOpen("BOY_IPT_COND"))
                {
                    int conditionType = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ConditionType]
                        .GetValueAsInteger(pVal.Row);
                    int commonCondition = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CommonCondition]
                        .GetValueAsInteger(pVal.Row);
                    string customCondition =
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CustomCondition]
                            .GetValueAsString(pVal.Row);
                    string xmlCondition =
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.XmlCondition].GetValueAsString(pVal.Row);

                    new ChooseFromListConditionForm(UniqueID, pVal.Row,conditionType, commonCondition, customCondition, xmlCondition, chooseFromList);
                }
                else
                {
                    B1Form.GetFirstFormOfType("BOY_IPT_COND").Select();
                }

            }

            #endregion
        }

        /// <summary>
        /// Sets the row's condition type to NoCondition and common condition to None, stored as
        /// integers, and clears the custom and XML condition texts.
        /// </summary>
        private void ResetConditions(B1ItemEvent pVal)
        {
            MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ConditionType].SetValue(pVal.Row, Convert.ToInt32(ConditionType.NoCondition));
            MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CommonCondition].SetValue(pVal.Row, Convert.ToInt32(CommonCondition.None));
            MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CustomCondition].SetValue(pVal.Row, string.Empty);
            MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.XmlCondition].SetValue(pVal.Row, string.Empty);
        }
        private B1Matrix MatrixUdfItemLines
        {
            get { return Matrixes[Matrix.UdfItemLines.Uid]; }
        }
        /// <summary>
        /// Fills dependent cells after the Type combo of a UDF row changes, inside a Freeze block.
        /// Type codes are handled as they stand: "T" also sets GroupWith, "GA" also sets width 20,
        /// and the default case fills the table from the form type.
        /// </summary>
        private void SetRowValues(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                var value = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Type].GetValueAsString(pVal.Row);

                switch (value)
                {
                    case "T":
                        // The header tab group is used when set. Otherwise the first folder UID
                        // that FormTypeToFolderMapper finds for the form type is used, and that
                        // value may itself be empty.
                        var tabGroup = DbdsIptHeader.GetValueAsString("U_BOY_TABGROUP");
                        if (string.IsNullOrWhiteSpace(tabGroup))
                        {
                            var formtype = DbdsIptHeader.GetValueAsString("U_BOY_FTEX");
                            var controller = new FormTypeToFolderMapper();
                            tabGroup = controller.GetFirstFolderUid(formtype);
                        }
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.GroupWith].SetValue(pVal.Row ,tabGroup);
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Table].SetValue(pVal.Row, string.Empty);
                        break;
                    case "B":
                    case "ST":
                    case "R":
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Table].SetValue(pVal.Row, string.Empty);
                       break;
                    case "GA":
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Table].SetValue(pVal.Row, string.Empty);
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Width].SetValue(pVal.Row, 20);
                        break;
                    // Any other type, including an empty one, gets the table that SBO.ID.Table
                    // derives from the header form type. This is the same lookup AdjustNewUdfLine
                    // uses for new lines.
                    default:
                        var table = SBO.ID.Table.GetFromFormType(EditTextFormType.GetDataSourceValueAsString());
                        MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Table].SetValue(pVal.Row, table);
                        break;
                }
                
            }
        }

        private B1DBDatasource DbdsIptHeader
        {
            get { return DBDatasources["@BOY_IPT"]; }
        }

        /// <summary>
        /// Builds at most one warning for a UDF row after its choose-from-list changes and shows it
        /// in a message box. Using the form's own object type as the choose-from-list gives one
        /// warning. The other two warnings come from the field's UDF type and related object.
        /// </summary>
        private void SetChooseFromListWarning(B1ItemEvent pVal)
        {
            string warning = string.Empty;
            var formtype = SBO.ID.ObjectType.GetFromFormType(EditTextFormType.ValueAsString);
            var chooseFromList = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ChooseFromList].GetValueAsString(pVal.Row);
            if (formtype == chooseFromList)
            {
                var itemUid = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ItemUid].GetValueAsString(pVal.Row);
                warning =
                    string.Format(
                        Translation.TheChooseFromListForUdfItemIsTheSameAsTheConfigurationsFormtype,
                        itemUid);
            }
            else
            {
                string table = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Table].GetValueAsString(pVal.Row);
                string field = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.FieldEx].GetValueAsString(pVal.Row);

                var itemUid = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ItemUid].GetValueAsString(pVal.Row);

                // Field names of two characters or fewer are skipped. Longer names lose their
                // first two characters for the relation lookup, so "U_ABC" is looked up as "ABC".
                if (field.Length > 2)
                {
                    var fieldType = GetUdfType(table, field);
                    string realObjectTypeUidToUse = String.Empty;
                    UdfRelation relation = UdfRelationController.GetRelation(table, field.Substring(2));
                    if (relation != null)
                    {
                        // A related system object takes priority. Only when it is empty is the
                        // related UDO used. If no relation is found, the empty string is passed
                        // on.
                        realObjectTypeUidToUse = relation.RelatedSystemObject;
                        if (String.IsNullOrEmpty(realObjectTypeUidToUse))
                            realObjectTypeUidToUse = relation.RelatedUdo;
                    }

                    UdfLineHandleController ctr = new UdfLineHandleController();
                    // Only the two settings below produce a warning. Any other result from
                    // HandleUdfLineChooseFromListAs leaves the warning empty, and nothing is
                    // shown.
                    ChooseFromListSetting setting = ctr.HandleUdfLineChooseFromListAs(chooseFromList, fieldType, realObjectTypeUidToUse);
                    switch (setting)
                    {
                        case ChooseFromListSetting.ChooseFromListAsUdoIsNotValid:
                            warning =
                                string.Format(
                                    "Choose from list for item {0} will not be added since the database field is not linked to a UDO",
                                    itemUid);
                            break;
                        case ChooseFromListSetting.ChoseFromListIgnoredBecauseOfFieldType:
                            warning =
                                string.Format(
                                    "Choose from list for item {0} will not be added since the database field has the wrong type",
                                    itemUid);
                            break;
                    }
                }
            }
            // Shown only when a warning text was built.
            if (!string.IsNullOrEmpty(warning))
                Notification.MessageBox(warning);

        }

        /// <summary>
        /// Looks up the UDF type of table.field. The first two characters of the field are dropped
        /// first, so "U_ABC" becomes "ABC". An empty table or field, a field of two characters or
        /// fewer, or an unknown field all return CanFSubtract.
        /// </summary>
        private UdfType GetUdfType(string table, string field)
        {
            if (string.IsNullOrWhiteSpace(field) || string.IsNullOrWhiteSpace(table))
            {
                return UdfType.CanFSubtract;
            }

            if (field.Length > 2)
            {
                field = field.Substring(2);
            }
            else
            {
                return UdfType.CanFSubtract;
            }
            UserDefinedFields.FieldEntry udfField = UserDefinedFields.GetUserDefinedField(table, field);
            if (udfField != null)
            {
                return UdfHelper.GetUdfType(udfField.TypeId, string.Empty);
            }

            return UdfType.CanFSubtract;
        }

        /// <summary>
        /// Opens the tab configuration form with the form type, the header tab group and copies of
        /// the SQL report and custom tab rows that have a Guid. RemoveItemsOnPanelevel is passed as
        /// a callback. Without a form type the call stops with a status bar error.
        /// </summary>
        private void OpenSqlReportsConfiguration()
        {
            var formType = DbdsIptHeader.GetValueAsString("U_BOY_FTEX");
            if (string.IsNullOrWhiteSpace(formType))
            {
                Notification.StatusbarError(Translation.PleaseDefineAFormtypeBeforeConfiguringSqlReportTabs);
                return;
            }
            var tabTogroupWithUid = DbdsIptHeader.GetValueAsString("U_BOY_TABGROUP");
            var sqlReports =
                B1DBDatasource.ObjectGenerator<SqlReportViewModelConfiguration>.GetRecords(DbdsSqlReports)
                    .Where(x => !string.IsNullOrWhiteSpace(x.Guid));

            var customTabs =
                B1DBDatasource.ObjectGenerator<CustomTabViewModelConfiguration>.GetRecords(DbdsCustomTabs)
                    .Where(x => !string.IsNullOrWhiteSpace(x.Guid));

            new ConfigurationTabForm(formType, tabTogroupWithUid, UniqueID, sqlReports.ToList(), customTabs.ToList(), RemoveItemsOnPanelevel);

        }

        private B1DBDatasource DbdsCustomTabs
        {
            get { return DBDatasources["@BOY_IPT_CUST"]; }
        }

        private B1DBDatasource DbdsSqlReports
        {
            get { return DBDatasources["@BOY_IPT_SQLR"];}
        }

        private void NavigateToUniversalFunction()
        {
            UniversalFunctions.View.ConfigurationForm.OpenForm(EditTextUniversalFunction.GetDataSourceValueAsString());
        }

        /// <summary>
        /// Before the choose-from-list window opens, records this form's UID and the item UID with
        /// no matrix (null, row -1) as the target for
        /// HandleNewButtonOnChooseFromListFormController.
        /// </summary>
        private void PrepareForUniversalFunctionBeingShown(B1ItemEvent pVal)
        {
            HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(UniqueID, pVal.ItemUID, null, -1);
        }

        /// <summary>
        /// Writes the chosen Code to the data source and moves an OK-mode form to update mode, so
        /// the change can be saved.
        /// </summary>
        private void ChooseUniversalFunction(B1ItemEvent pVal)
        {
            EditTextUniversalFunction.SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("Code"));
            if (Mode == BoFormMode.fm_OK_MODE)
            {
                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Reads the field's displayed ItemValue rather than the data source. It writes the
        /// description that TypeAndDescription finds for the form type into U_BOY_DESC, then calls
        /// Update. An empty form type leaves the description unchanged.
        /// </summary>
        private void SetDescription()
        {
            var formTypeValue = EditTextFormType.ItemValue;
            if (!String.IsNullOrEmpty(formTypeValue))
            {
                TypeAndDescription typeAndDescription = new TypeAndDescription(formTypeValue);
                DbdsIptHeader.SetValue("U_BOY_DESC", typeAndDescription.Description);
                Update();
            }
        }

        /// <summary>
        /// Loads the row into the UDF data source and checks the number of valid values of
        /// table.field. If the field cell is empty, the item UID is used instead. The check needs a
        /// non-empty table and a name longer than two characters.
        /// </summary>
        private void ValidateEnteredUdfLineForType(B1ItemEvent pVal)
        {
            MatrixUdfItemLines.GetLineData(pVal.Row);
            var tableValue = DbdsIptUdfLines.GetValueAsString("U_BOY_TBL");
            var fieldValue = DbdsIptUdfLines.GetValueAsString("U_BOY_FLD");
            var typeValue = DbdsIptUdfLines.GetValueAsString("U_BOY_TYPE");
            var itemUid = DbdsIptUdfLines.GetValueAsString("U_BOY_UID");
            if (fieldValue == string.Empty)
                fieldValue = itemUid;
            if (tableValue != string.Empty && fieldValue != string.Empty && fieldValue.Length > 2)
            {
                var validValuesCount = UdfHelper.GetValidValuesCount(tableValue, fieldValue);
                if (validValuesCount > 0)
                {
                    // ET, TA and PI become CB whenever the field has any valid values. CK becomes
                    // CB only with more than two: three valid values switch it, two leave it.
                    // Other types are not changed.
                    if (typeValue == "ET" || typeValue == "TA" || typeValue == "PI")
                        MatrixUdfItemLines.Columns["BOY_12g"].SetValue(pVal.Row, "CB"); //Sæt typen til kombobox
                    else if (validValuesCount > 2)
                        if (typeValue == "CK")
                            MatrixUdfItemLines.Columns["BOY_12g"].SetValue(pVal.Row, "CB"); //Sæt typen til kombobox 
                }
            }
        }
        private B1DBDatasource DbdsIptUdfLines
        {
            get { return DBDatasources["@BOY_IPT_UDF"]; }
        }

        /// <summary>
        /// A click on the Active header (row 0) inverts the active flag read at the data source's
        /// current position and writes that inverted value to every UDF row. An active current row
        /// therefore makes every row inactive. The matrix is reloaded, OK mode moves to update, and
        /// the click is cancelled.
        /// </summary>
        private void ActivateDeactivateAllUdfLines(B1ItemEvent pVal)
        {
            if (pVal.Row == 0 && pVal.ColUID == Matrix.UdfItemLines.Columns.Active)
            {
                var activeValue = DbdsIptUdfLines.GetValueAsBoolean("U_BOY_ACT");
                for (var i = 0; i < DbdsIptUdfLines.Size; i++)
                {
                    DbdsIptUdfLines.SetValue("U_BOY_ACT", i, !activeValue);
                }
                MatrixUdfItemLines.LoadFromDataSource();
                if (Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
                pVal.BubbleEvent = false;
            }
        }

        private void ActivateDeactivateAllSystemLines(B1ItemEvent pVal)
        {
            if (pVal.Row == 0 && pVal.ColUID == Matrix.SystemItemLines.Columns.Active)
            {
                var activeValue = DbdsIptSystemLinier.GetValueAsBoolean("U_BOY_ACT");
                for (var i = 0; i < DbdsIptSystemLinier.Size; i++)
                {
                    DbdsIptSystemLinier.SetValue("U_BOY_ACT", i, !activeValue);
                }
                MatrixSystemLines.LoadFromDataSource();
                if (Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
                pVal.BubbleEvent = false;
            }
        }
        private B1Matrix MatrixSystemLines
        {
            get { return Matrixes[Matrix.SystemItemLines.Uid]; }
        }
        private B1DBDatasource DbdsIptSystemLinier
        {
            get { return DBDatasources["@BOY_IPT_SYS"]; }
        }


        /// <summary>
        /// Reloads the UDF matrix from its data source and hides the on-the-fly warnings.
        /// LoadSystemMatrix does the same for the system lines.
        /// </summary>
        private void LoadUdfMatrix()
        {
            MatrixUdfItemLines.LoadFromDataSource();
            ShowHideWarning(false);
        }

        private void LoadSystemMatrix()
        {
            MatrixSystemLines.LoadFromDataSource();
            ShowHideWarning(false);   
        }

        /// <summary>
        /// Runs after a successful add. If the form is still in add mode, it gets a new code and
        /// one blank line in each matrix, and focus moves to the form type.
        /// </summary>
        private void PrepareForNewEntry(B1ItemEvent pVal)
        {
            if (pVal.IsFormModeAdd)
            {
                SetNewCode();
                AddNewLinesOnAddMode();
                EditTextFormType.Focus();
                Update();
            }
        }

        /// <summary>
        /// An emptied To pane is set to -1 and written back to the row. A non-empty value is left
        /// as entered.
        /// </summary>
        private void ValidateUdfToPaneLevel(B1ItemEvent pVal)
        {
            MatrixUdfItemLines.GetLineData(pVal.Row);
            if (DbdsIptUdfLines.GetValueAsString("U_BOY_PAN2") == string.Empty)
            {
                DbdsIptUdfLines.SetValue("U_BOY_PAN2", -1);
                MatrixUdfItemLines.SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// An empty From pane sets both From and To to -1. Otherwise To is overwritten with From,
        /// so entering 2 makes the line span pane 2 to 2 until To is edited.
        /// </summary>
        private void ValidateUdfFromPaneLevel(B1ItemEvent pVal)
        {
            MatrixUdfItemLines.GetLineData(pVal.Row);
            var fromValue = DbdsIptUdfLines.GetValueAsString("U_BOY_PANE");
            if (fromValue == string.Empty)
            {
                DbdsIptUdfLines.SetValue("U_BOY_PANE", -1);
                DbdsIptUdfLines.SetValue("U_BOY_PAN2", -1);
                MatrixUdfItemLines.SetLineData(pVal.Row);
            }
            else
            {
                DbdsIptUdfLines.SetValue("U_BOY_PAN2", fromValue);
                MatrixUdfItemLines.SetLineData(pVal.Row);
            }
        }
        private void ValidateSystemToPaneLevel(B1ItemEvent pVal)
        {
            MatrixSystemLines.GetLineData(pVal.Row);
            if (DbdsIptSystemLinier.GetValueAsString("U_BOY_PAN2") == string.Empty)
            {
                DbdsIptSystemLinier.SetValue("U_BOY_PAN2", -1);
                MatrixSystemLines.SetLineData(pVal.Row);
            }
        }

        private void ValidateSystemFromPaneLevel(B1ItemEvent pVal)
        {
            MatrixSystemLines.GetLineData(pVal.Row);
            var fromValue = DbdsIptSystemLinier.GetValueAsString("U_BOY_PANE");
            if (fromValue == string.Empty)
            {
                DbdsIptSystemLinier.SetValue("U_BOY_PANE", -1);
                DbdsIptSystemLinier.SetValue("U_BOY_PAN2", -1);
                MatrixSystemLines.SetLineData(pVal.Row);
            }
            else
            {
                DbdsIptSystemLinier.SetValue("U_BOY_PAN2", fromValue);
                MatrixSystemLines.SetLineData(pVal.Row);
            }
        }

        /// <summary>
        /// Asks for confirmation, then RemoveSelected removes the selected UDF row. If one row is
        /// left, its empty condition type is set to NoCondition.
        /// </summary>
        private void RemoveUdfLine(B1ItemEvent pVal)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                MatrixUdfItemLines.Data.RemoveSelected(pVal, DbdsIptUdfLines, true, SboTranslation.NoLineSelected);
                if (MatrixUdfItemLines.RowCount == 1)
                {
                    SetConditionTypeOnEmptyUdfLines();
                }

            }
        }

        private void RemoveSystemLine(B1ItemEvent pVal)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                MatrixSystemLines.Data.RemoveSelected(pVal, DbdsIptSystemLinier, true, SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Adds a row through the press event, with BOY_12b as the column passed to Data.Add, then
        /// AdjustNewUdfLine fills its defaults. Both steps run inside Freeze.
        /// </summary>
        private void AddUdfLine(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                MatrixUdfItemLines.Data.Add(pVal, DbdsIptUdfLines, true, "BOY_12b", true);
                AdjustNewUdfLine(MatrixUdfItemLines);
            }
        }

        private void AddSystemLine(B1ItemEvent pVal)
        {
            using (Freeze())
            {
                MatrixSystemLines.Data.Add(pVal, DbdsIptSystemLinier, true, "BOY_11b", true);
            }
         }

        /// <summary>
        /// Used when a new record starts: adds one blank row to each matrix through the overloads
        /// without an event argument.
        /// </summary>
        private void AddNewLinesOnAddMode()
        {
            AddSystemLine();
            AddUdfLine();
        }

        private void AddSystemLine()
        {
            using (Freeze())
            {
                MatrixSystemLines.Data.Add(false, DbdsIptSystemLinier, false, true);
            }
        }

        private void AddUdfLine()
        {
            using (Freeze())
            {
                MatrixUdfItemLines.Data.Add(false, DbdsIptUdfLines, false, true);
            }
        }

        /// <summary>
        /// Assumes the new row is the last one (RowCount). It fills the table from the form type,
        /// an item UID suggested from the UIDs already in the matrix, and NoCondition, then moves
        /// focus to the description cell.
        /// </summary>
        private void AdjustNewUdfLine(B1Matrix matrix)
        {
            var table = SBO.ID.Table.GetFromFormType(EditTextFormType.GetDataSourceValueAsString());
            matrix.Columns[Matrix.UdfItemLines.Columns.Table].SetValue(matrix.RowCount, table);
            var nextItemUid = NewUdfItemController.GetNextSuggestedItemUid(matrix.Rows.Select(x => x.GetValueAsString(Matrix.UdfItemLines.Columns.ItemUid)));
            matrix.Columns[Matrix.UdfItemLines.Columns.ItemUid].SetValue(matrix.RowCount, nextItemUid);
            matrix.Columns[Matrix.UdfItemLines.Columns.ConditionType].SetValue(matrix.RowCount, Convert.ToInt32(ConditionType.NoCondition));
            matrix.Columns[Matrix.UdfItemLines.Columns.Description].Focus(matrix.RowCount);
        }

        /// <summary>
        /// Fits both matrices to the form. Width and height are scaled by FormScalingFactor, both
        /// matrices get the same height, the UDF label and matrix are restacked, the add/remove
        /// buttons and the UDF search box are repositioned, and column widths are refitted.
        /// </summary>
        private void ResizeForm()
        {
            using (Freeze())
            {
                // The form can be resized before its items exist. With no items, the method
                // returns before any item is looked up.
                if (Items.Count == 0)
                    return;

                var scalingFactor = ClientConfiguration.CurrentConfiguration.FormScalingFactor;
                // With a factor of 1 and a form 900 wide, each matrix becomes 795 wide. Height 525
                // gives 165 + (525 - 521) / 2 = 167 per matrix, and height 621 gives 215, so extra
                // height is split between the two matrices.
                MatrixSystemLines.Width = (int)(Width - (105 * scalingFactor));
                MatrixUdfItemLines.Width = (int)(Width - (105 * scalingFactor));

                var defaultHeight = (int)((165 * scalingFactor) + ((Height - (521 * scalingFactor)) / 2));

                MatrixSystemLines.Height = defaultHeight;
                MatrixUdfItemLines.Height = defaultHeight;

                StaticTextUdfItems.PlaceBelow(MatrixSystemLines);
                MatrixUdfItemLines.PlaceBelow(StaticTextUdfItems);

                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    // Mirrors the UDF label horizontally: with client width 890, left 5 and width
                    // 150 it moves to 735. The add/remove buttons then go left of their matrices
                    // instead of right.
                    StaticTextUdfItems.Left = ClientWidth - StaticTextUdfItems.Left - StaticTextUdfItems.Width; 

                    
                    var buttonAddSystemLinie = ButtonAddSystemLinie;
                    
                    var buttonRemoveSystemLinie =ButtonRemoveSystemLinie;
                    
                    var buttonAddUdfLinie = ButtonAddUdfLinie;

                    var buttonRemoveUdfLinie = ButtonRemoveUdfLinie;

                    buttonAddSystemLinie.PlaceLeftTo(MatrixSystemLines, 5);
                    buttonRemoveSystemLinie.PlaceBelow(buttonAddSystemLinie);
                    buttonAddUdfLinie.PlaceLeftTo(MatrixUdfItemLines, 5);
                    buttonRemoveUdfLinie.PlaceBelow(buttonAddUdfLinie);

                }
                else
                {
                    MatrixSystemLines.PlaceRelatedButtons(new []{Button.AddSystemLinie,Button.RemoveSystemLinie} );
                    MatrixUdfItemLines.PlaceRelatedButtons(new []{Button.AddUdfLinie,Button.RemoveUdfLinie} );
                }

                // The UDF search controls get the UDF label's top and take their left positions
                // from the system search controls, so both searches stay in one column after the
                // matrices move.
                int topValue = StaticTextUdfItems.Top;
                var lsStaticTextUdf =StaticTextLineSearchUdf;
                var lsEditTextUdf = EditTextLineSearchUdf;
                var lsButtonUdf = ButtonLineSearchUdf;
                var lsStaticTextSystem = StaticTextLineSearchSystem;
                var lsEditTextSystem = EditTextLineSearchSystem;
                var lsButtonSystem = ButtonLineSearchSystem;

                lsStaticTextUdf.Top = topValue;
                lsEditTextUdf.Top =topValue;
                lsButtonUdf.Top = topValue;


                lsStaticTextUdf.Left = lsStaticTextSystem.Left;
                lsEditTextUdf.Left = lsEditTextSystem.Left;
                lsButtonUdf.Left = lsButtonSystem.Left;
                

                MatrixSystemLines.AutoResizeColumns();
                MatrixUdfItemLines.AutoResizeColumns();
            }
        }

        /// <summary>
        /// SelectUsers.HandleMenuEvent gets every menu event before the switch. Each case then acts
        /// in the before or after phase, as noted per case.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal)
        {
            base.EventMenu(pVal);
            SelectUsers.HandleMenuEvent(pVal, this, FormType, BoFormItemTypes.it_EDIT, EditText.Users, null);
            #region Events

            switch (pVal.MenuUID)
            {
                case "1282": //Add Data Record
                    // After the add menu runs, the form gets a new code and blank lines. The
                    // duplicate menu is disabled because there is no saved record to copy, and the
                    // tab caption is refreshed for the empty record.
                    if (!pVal.BeforeAction)
                    {
                        SetNewCode();

                        EditTextFormType.Focus();
                        EnableMenu("1287", false);
                        AddNewLinesOnAddMode();
                        ShowHideWarning(false);
                        UpdateSqlReportButtonCaption();
                        Update();
                    }
                    break;
                case "1281": //Find Data Record
                    if (!pVal.BeforeAction)
                    {
                        EditTextFormType.Focus();
                        EnableMenu("1287", false);
                        UpdateSqlReportButtonCaption();
                        ShowHideWarning(false);
                    }
                    break;
                case "1283": //Remove Data Record
                    if (pVal.BeforeAction)
                    {
                        // Declining the prompt sets BubbleEvent to false in the before phase,
                        // which cancels the removal.
                        if (!Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisItemPlacementToolSetting))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (!pVal.BeforeAction)
                    {
                        ShowHideWarning(false);
                        UpdateSqlReportButtonCaption();
                    }
                    break;
                case "1287": //Duplicate Data Record
                    if (pVal.BeforeAction) //In before event, as matrix needs flushing
                    {
                        try
                        {
                            // Duplicate copies the record through ImportExportController. The copy
                            // gets a new code, and the duplicate menu is turned off until the next
                            // data load. A failure shows its message instead of propagating.
                            ImportExportController.Duplicate(this, Matrix.SystemItemLines.Uid, Matrix.UdfItemLines.Uid);
                            SetNewCode();
                            EnableMenu("1287", false);
                            ShowHideWarning(false);
                        }
                        catch (Exception ex)
                        {
                            Notification.MessageBox(string.Format(Translation.ErrorWhileDuplicatingData,ex.Message));
                        }
                    }
                    break;
                case "BOY_IPT_EXALL":
                    if (!pVal.BeforeAction)
                    {
                        // The export-all entry is added on each right click, so it is removed here
                        // before running, as well as in EventRightClick.
                        B1MenuItem.RemoveMenuItem("BOY_IPT_EXALL");
                        ExportMultiple();
                    }
                    break;
                case "BOY_IPT_CPICK":
                    if (pVal.BeforeAction)
                    {
                        // Uses the matrix, column and row stored by the preceding right click.
                        SelectColor(_rightClickItem, _rightClickCol, _rightClickRow);
                    }
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Opens the colour dialog with the cell's current colour. Color.Empty means nothing was
        /// chosen, and the cell is left unchanged. The stored right-click location is always
        /// cleared at the end.
        /// </summary>
        private void SelectColor(string item, string col, int row)
        {
            Color result = SBO.UI.Dialogs.ColorDialog.ChooseColor(GetColorFromMatrix(item, col, row));
            if (result != Color.Empty)
            {
                SetColorValueInMatrix(item, col, row,result);
            }

            _rightClickRow = -1;
            _rightClickItem = string.Empty;
            _rightClickCol = string.Empty;
        }

        /// <summary>
        /// Stores the colour as an OLE colour integer. Red is stored as 255, because OLE colours
        /// keep red in the lowest byte.
        /// </summary>
        private void SetColorValueInMatrix(string item, string col, int row, Color colorToConvert)
        {
            B1Matrix matrix = Matrixes[item];

            matrix.Columns[col].SetValue(row, ColorTranslator.ToOle(colorToConvert));
        }

        /// <summary>
        /// Moves the row into the data source with GetLineData and converts the stored integer back
        /// with ColorTranslator.FromOle.
        /// </summary>
        private Color GetColorFromMatrix(string item, string col, int row)
        {
            B1Matrix matrix = Matrixes[item];
            matrix.GetLineData(row);
            return ColorTranslator.FromOle(matrix.Columns[col].GetDataSourceValueAsInteger());
        }

        /// <summary>
        /// After a successful load, duplicate is enabled, row headers are renumbered and the tab
        /// count caption is refreshed. After a successful add, update or delete, the configuration
        /// cache is refreshed and the add-on event filter is set up again, so the change reaches
        /// other forms.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal)
        {
            base.EventFormData(pVal);
            #region Events

            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                EnableMenu("1287", true);
                MatrixSystemLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataLoad);
                MatrixUdfItemLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataLoad);
                UpdateSqlReportButtonCaption();
            }
            else if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
            {
                if (pVal.ActionSuccess)
                {
                    ConfigurationController.Instance.Refresh();
                    Addon.SetupEventFilter();
                }
            }

            #endregion
        }

        /// <summary>
        /// Writes NoCondition, as its integer string, into every UDF row whose condition type is
        /// blank. Rows that already have a value are left alone.
        /// </summary>
        private void SetConditionTypeOnEmptyUdfLines()
        {
            foreach (B1MatrixRow row in MatrixUdfItemLines.Rows)
            {
                if (string.IsNullOrWhiteSpace(row.GetValueAsString(Matrix.UdfItemLines.Columns.ConditionType)))
                {
                    row.SetValue(Matrix.UdfItemLines.Columns.ConditionType, Convert.ToInt32(ConditionType.NoCondition).ToString());
                }
                
            }
        }

        /// <summary>
        /// Counts SQL report rows and custom tab rows with a non-empty U_BOY_GUID. Two reports and
        /// one tab produce the Tabs text followed by " (3)".
        /// </summary>
        private void UpdateSqlReportButtonCaption()
        {
            var count = DbdsSqlReports.Rows.Count(x => !String.IsNullOrEmpty(x.GetValueAsString("U_BOY_GUID")));

            count += DbdsCustomTabs.Rows.Count(x => !String.IsNullOrEmpty(x.GetValueAsString("U_BOY_GUID")));
            ButtonTabs.Caption = Translation.Tabs + " (" + count + ")";
            
        }

        /// <summary>
        /// Before a right click in OK mode the export-all entry is added. In every other case it is
        /// removed, which includes the after phase of the same click.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal)
        {
            base.EventRightClick(pVal);
            if (pVal.BeforeAction && Mode == BoFormMode.fm_OK_MODE)
            {
                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_EXALL", SboTranslation.ExportAll);                
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_IPT_EXALL");
            }

            // A right click on a fore or back colour cell of a data row adds the colour menu and
            // stores the location in the before phase. The after phase removes the menu entry
            // again.
            if (pVal.ItemUid == Matrix.SystemItemLines.Uid && (pVal.ColUid == Matrix.SystemItemLines.Columns.ForeColor || pVal.ColUid == Matrix.SystemItemLines.Columns.BackColor) && pVal.Row != 0)
            {
                if (pVal.BeforeAction)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_CPICK", SboTranslation.PickColor, Addon.AddonData.GetAddonResourceFolder() + Path.DirectorySeparatorChar + "color_wheel.bmp");
                    _rightClickCol = pVal.ColUid;
                    _rightClickItem = pVal.ItemUid;
                    _rightClickRow = pVal.Row;
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_IPT_CPICK");
                }
            }

            if (pVal.ItemUid == Matrix.UdfItemLines.Uid && (pVal.ColUid == Matrix.UdfItemLines.Columns.ForeColor || pVal.ColUid == Matrix.UdfItemLines.Columns.BackColor) && pVal.Row != 0)
            {
                if (pVal.BeforeAction)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_IPT_CPICK", SboTranslation.PickColor, Addon.AddonData.GetAddonResourceFolder() + Path.DirectorySeparatorChar + "color_wheel.bmp");
                    _rightClickCol = pVal.ColUid;
                    _rightClickItem = pVal.ItemUid;
                    _rightClickRow = pVal.Row;
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_IPT_CPICK");
                }
            }
            // The user selector handles the right click last, after this form's own menu changes.
            SelectUsers.HandleRightClickEvent(pVal, this, FormType, EditText.Users, null);
        }

        /// <summary>
        /// Order matters here. Empty pane and placement type cells are filled first. Add mode then
        /// requires a form type, asks about a duplicate configuration only when the user list is
        /// empty, and assigns a new code. Line checks follow, each only while BubbleEvent is still
        /// true. The form type is stored for the after event only when nothing cancelled the save.
        /// </summary>
        private void ValidateConfiguration(B1ItemEvent pVal)
        {
            FixMissingSystemFromToPane();
            FixMissingUdfFromToPane();

            if (pVal.IsFormModeAdd)
            {
                if (EditTextFormType.GetDataSourceValueAsString() == string.Empty)
                {
                    Notification.StatusbarError(Translation.NoFormtypeWasProvidedInTheConfigurationPleaseSpecifyTheFormtype);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    var formType = EditTextFormType.GetDataSourceValueAsString();
                    if (EditTextUsers.GetDataSourceValueAsString() == String.Empty)
                    {
                        // Confirming the prompt keeps the save going with a fresh code. Declining
                        // cancels it. Configurations limited to users skip this check.
                        if (ConfigurationController.Instance.GetNumberOfTheSameConfigurations(formType) > 0)
                        {
                            if (!Notification.Prompt(Translation.SameConfigWarning))
                            {
                                pVal.BubbleEvent = false;
                            }
                            else
                            {
                                SetNewCode();
                            }
                        }
                        else
                        {
                            SetNewCode();
                        }
                    }
                    else
                    {
                        SetNewCode();
                    }
                }
            }
            if (pVal.BubbleEvent)
                ValidateSystemLines(pVal);
            if (pVal.BubbleEvent)
                ValidateUdfLines(pVal);
            if (pVal.BubbleEvent)
            {
                _formTypeToWorkWith = EditTextFormType.GetDataSourceValueAsString();
            }
        }

        /// <summary>
        /// Looks up the configuration for the stored form type and the current user. It applies
        /// that configuration to every open form of that type, handling items that already exist.
        /// Any exception is swallowed, so it never reaches the user after a save that has already
        /// succeeded.
        /// </summary>
        private void TryToApplyConfigurationNow()
        {
            try
            {
                if (!String.IsNullOrEmpty(_formTypeToWorkWith))
                {
                    IptConfiguration config = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(_formTypeToWorkWith, UserInformation.CurrentUser.Username);
                    if (config != null)
                    {
                        foreach (B1Form form in B1Form.GetFormsOfType(_formTypeToWorkWith))
                        {
                            ItemPlacementToolController.ApplyConfigurationAndCheckForAlreadyExistingItemsAndHandleThem(
                                form, config);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the udf lines of the form that lie only on the matching panelevel
        /// </summary>
        /// <param name="panelevel"></param>
        /// <param name="callbackForm"></param>
        private void RemoveItemsOnPanelevel(int panelevel, B1Form callbackForm)
        {
            using (Freeze())
            {
                // Works on the calling form's UDF matrix and data source. The matrix is flushed
                // first so unsaved cell edits are included.
                var matrix = callbackForm.Matrixes["BOY_12"];
                matrix.FlushToDataSource();
                var dbds = callbackForm.DBDatasources["@BOY_IPT_UDF"];

                // Rows are removed from the end backwards, so each removal leaves the offsets of
                // rows not yet visited unchanged. For panelevel 3, a 3 to 3 row is removed while a
                // 3 to 5 row stays.
                for (int i = dbds.Size-1; i >=0; i--)
                {
                    var toPanelevel = dbds.GetValueAsInteger("U_BOY_PAN2", i);
                    var fromPanelevel = dbds.GetValueAsInteger("U_BOY_PANE", i);
                    if (fromPanelevel == toPanelevel && fromPanelevel == panelevel)
                    {
                        dbds.RemoveRecord(i);
                    }
                }
                matrix.LoadFromDataSource();
                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Only active lines with an item UID are checked. Each line with a non-zero placement type
        /// and no placement item adds a message, and all messages are shown together in the status
        /// bar. Any message cancels the save.
        /// </summary>
        private void ValidateSystemLines(B1ItemEvent pVal)
        {
            MatrixSystemLines.FlushToDataSource();
            string errors = string.Empty;
            var activeLines =
                B1DBDatasource.ObjectGenerator<SystemLine>.GetRecords(DbdsIptSystemLinier)
                    .Where(x => x.Active && !string.IsNullOrEmpty(x.ItemUid))
                    .ToList();
            foreach (var line in activeLines)
            {
                if ((int)line.PlacementType != 0 && string.IsNullOrEmpty(line.PlacementItem))
                {
                    errors += string.Format(Translation.LineWithItemIsSetToRelativeButNo, line.ItemUid);
                }
            }
            if (!string.IsNullOrEmpty(errors))
            {
                Notification.StatusbarError(errors);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Checks active UDF lines that have an item UID, table and field. Lines are grouped per
        /// table so each table's UDF list is fetched once, and each line whose field is not a known
        /// UDF of that table triggers a prompt.
        /// </summary>
        private void ValidateUdfLines(B1ItemEvent pVal)
        {
            MatrixUdfItemLines.FlushToDataSource();
            var validLines =
                B1DBDatasource.ObjectGenerator<UdfLine>.GetRecords(DbdsIptUdfLines)
                    .Where(
                        x =>
                            x.Active &&
                            !String.IsNullOrEmpty(x.ItemUid) &&
                            !String.IsNullOrEmpty(x.Table) &&
                            !String.IsNullOrEmpty(x.Field))
                    .ToList();

            if (validLines.Any())
            {
                foreach (var group in validLines.GroupBy(x => x.Table))
                {
                    // Once a prompt was declined, BubbleEvent is false. This return skips the
                    // remaining tables, and the break below ends the current table's prompts.
                    if (!pVal.BubbleEvent)
                        return;

                    var udfsFromTable = UdfHelper.GetUdfsFromTable(group.Key);

                    // Field names match case-insensitively against "U_" plus the alias, so alias
                    // "ABC" accepts field "u_abc" in the same table.
                    foreach (var line in group.Where(line => !udfsFromTable.Any(x => x.Table.ToUpperInvariant() == line.Table.ToUpperInvariant() && "U_" + x.Alias.ToUpperInvariant() == line.Field.ToUpperInvariant())))
                    {
                        if (!Notification.Prompt(String.Format(Translation.TheUDFLineWithItemUidFailedToValidateUnknownField, line.ItemUid, line.Field, line.Table, Environment.NewLine)))
                        {
                            pVal.BubbleEvent = false;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the next code from ConfigurationController. It is called on each path into add
        /// mode and again while validating an add, so the code is fetched fresh before a save.
        /// </summary>
        private void SetNewCode()
        {
            EditTextCode.SetDatasourceValue(ConfigurationController.Instance.GetNextCode());
        }

        /// <summary>
        /// The first choice imports one file. The form switches to add mode first through the add
        /// record menu, which EventMenu handles like a normal add. Files that fail
        /// IsItemPlacementTool are rejected with a message. The second choice switches to find mode
        /// and opens the multi-import form. Cancel does nothing.
        /// </summary>
        private void Import()
        {
            MessageBoxButton button = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);
            switch (button)
            {
                case MessageBoxButton.Button1:
                    {
                        var file = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.All);
                        if (string.IsNullOrEmpty(file))
                            return;
                        if (Mode != BoFormMode.fm_ADD_MODE)
                            B1MenuItem.ActivateMenuItem("1282");
                        if (ImportExportController.IsItemPlacementTool(file))
                        {
                            ImportExportController.Import(file, this, Matrix.SystemItemLines.Uid, Matrix.UdfItemLines.Uid);
                            UpdateSqlReportButtonCaption();
                        }
                        else
                        {
                            Notification.MessageBox(string.Format(SboTranslation.TheFileYouHaveSelectedIsNotValid,
                                                                  Translation.ItemPlacementToolConfiguration));
                        }
                    }


                    break;
                case MessageBoxButton.Button2:
                    SwitchToFind();
                    UpdateSqlReportButtonCaption();
                    ImportExportForm.OpenForm(ImportExportForm.Panelevel.Import);
                    break;
            }
        }

        /// <summary>
        /// Both matrices are flushed so the export sees unsaved cell edits. Only in OK or update
        /// mode can the current record be exported alone. In any other mode the multi-export form
        /// opens directly.
        /// </summary>
        private void Export()
        {
            MatrixSystemLines.FlushToDataSource();
            MatrixUdfItemLines.FlushToDataSource();
            if (Mode == BoFormMode.fm_OK_MODE || Mode == BoFormMode.fm_UPDATE_MODE)
            {
                var button = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This,
                                       SboTranslation.Multiple, SboTranslation.Cancel);
                switch (button)
                {
                    case MessageBoxButton.Button1:
                        // The suggested name is "form type - description", with each character
                        // that is invalid in file names replaced by '_', so "ABC - Orders/Draft"
                        // becomes "ABC - Orders_Draft".
                        var filename = EditTextFormType.ValueAsString + @" - " + EditTextDescription.ValueAsString;
                        foreach (var c in Path.GetInvalidFileNameChars())
                        {
                            filename = filename.Replace(c, '_');
                        }
                        var file = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog
                            {
                                RestoreDirectory = true,
                                Filter = SBO.UI.Dialogs.CommonDialogFunctions.GetFilter(SBO.UI.Dialogs.CommonDialogFilterTypes.All),
                                FileName = filename,
                            });
                        if (!string.IsNullOrEmpty(file))
                        {
                            ImportExportController.Export(this, file);
                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
                        }
                        break;

                    case MessageBoxButton.Button2:
                        ExportMultiple();
                        break;
                }
            }
            else
            {
                ExportMultiple();
            }

        }

        /// <summary>
        /// Refreshes the configuration cache before opening the export form.
        /// </summary>
        private void ExportMultiple()
        {
            ConfigurationController.Instance.Refresh();
            ImportExportForm.OpenForm(ImportExportForm.Panelevel.Export);
        }

        /// <summary>
        /// Walks the system rows, which are 1-based: empty From or To pane becomes "-1" and an
        /// empty placement type becomes 0. ValidateSystemLines then finds a defined type on every
        /// row.
        /// </summary>
        private void FixMissingSystemFromToPane()
        {
            var fromPanelevelColumn = MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.FromPanelevel];
            var toPanelevelColumn = MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.ToPanelevel];
            var typeColumn = MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.PlacementType];
            for (int i = 1; i <= MatrixSystemLines.RowCount; i++)
            {
                if (fromPanelevelColumn.GetValueAsString(i) == string.Empty)
                {
                    fromPanelevelColumn.SetValue(i, "-1");
                }
                
                if (String.IsNullOrEmpty(typeColumn.GetValueAsString(i)))
                {
                    typeColumn.SetValue(i, 0);
                }
               
                if (toPanelevelColumn.GetValueAsString(i) == string.Empty)
                {
                    toPanelevelColumn.SetValue(i, "-1");
                }              
            }
        }

        /// <summary>
        /// Same defaults as FixMissingSystemFromToPane, applied to the UDF rows.
        /// </summary>
        private void FixMissingUdfFromToPane()
        {
            var fromPanelevelColumn = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.FromPanelevel];
            var toPanelevelColumn = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ToPanelevel];
            var typeColumn = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.PlacementType];
            for (int i = 1; i <= MatrixUdfItemLines.RowCount; i++)
            {
                if (fromPanelevelColumn.GetValueAsString(i) == string.Empty)
                {
                    fromPanelevelColumn.SetValue(i, "-1");
                }
                
                if (String.IsNullOrEmpty(typeColumn.GetValueAsString(i)))
                {
                    typeColumn.SetValue(i, 0);
                }
                
                if (toPanelevelColumn.GetValueAsString(i) == string.Empty)
                {
                    toPanelevelColumn.SetValue(i, "-1");
                }           
            }
        }

        /// <summary>
        /// Creates the form and sets it up inside one Freeze. The first four columns of each matrix
        /// get a white background, the line, user and tab buttons are disabled in find mode, and
        /// the code field is read-only in OK and add modes. A non-empty code is searched by
        /// switching to find, entering it and clicking "1".
        /// </summary>
        public static ConfigurationForm OpenForm(string code)
        {
            ConfigurationForm form = new ConfigurationForm();
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();
                form.SetupDefaultValues();

                var udfmatrix = form.Matrixes["BOY_12"];
                udfmatrix.Columns["BOY_12p"].BackColorEx = Color.White;
                udfmatrix.Columns["BOY_12b"].BackColorEx = Color.White;
                udfmatrix.Columns["BOY_12c"].BackColorEx = Color.White;

                var uimatrix = form.Matrixes["BOY_11"];
                uimatrix.Columns["BOY_11l"].BackColorEx = Color.White;
                uimatrix.Columns["BOY_11b"].BackColorEx = Color.White;
                uimatrix.Columns["BOY_11c"].BackColorEx = Color.White;

                form.Items[Button.AddSystemLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.AddUdfLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.RemoveSystemLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.Items[Button.RemoveUdfLinie].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                var id9 = form.Items["BOY_9"];
                id9.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                id9.SetEnabledStatus(BoAutoFormMode.afm_Add, false);
                form.Items[Button.SelectUsers].SetEnabledStatus(BoAutoFormMode.afm_Find, false);
                form.EditTexts[EditText.FormType].Focus();
                form.Buttons[Button.Tabs].SetEnabledStatus(BoAutoFormMode.afm_Find, false);

                if (!String.IsNullOrEmpty(code))
                {
                    form.SwitchToFind();
                    form.EditTexts[EditText.Code].Value = code;
                    form.Buttons["1"].Click();
                }
            }

            try
            {
                form.Freeze();
            }

            finally
            {
                // Unfreezes and updates the form after the setup above.
                form.UnFreeze();
                form.Update();
            }
            return form;
        }

        /// <summary>
        /// Fills all combo valid values and fixes the first four columns of each matrix (#, Active,
        /// item UID, description), in both matrices. Called only from OpenForm, after DesignForm
        /// has created the columns.
        /// </summary>
        private void SetupDefaultValues()
        {
            MatrixUdfItemLines.FixedColumnsCount = 4;//Udf
            MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Category].SetValidValues(Shared.Control.ConfigurationCategoriesController.GetCategoriesAsValidValues());

            MatrixSystemLines.FixedColumnsCount = 4;//System
            MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.Category].SetValidValues(Shared.Control.ConfigurationCategoriesController.GetCategoriesAsValidValues());

            SBO.UI.FormItems.B1Column column;
            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.Type];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(new UdfLineItemTypeController().GetValidValues());

            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ObjectType];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(new ObjectTypeController().GetLinkedObjectAsValidValues());

            ComboboxRenderMode.ExpandType = BoExpandType.et_ValueDescription;
            ComboboxRenderMode.SetValidValues(new RenderModeController().GetValidValues());

            ComboboxCategory.SetValidValues(Shared.Control.ConfigurationCategoriesController.GetCategoriesAsValidValues());

            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.LinkedButton];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(new ObjectTypeController().GetObjectTypesValidValues(ValidValuesDestination.LinkedButton));

            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ChooseFromList];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(new ObjectTypeController().GetObjectTypesValidValues(ValidValuesDestination.ChooseFromList));

            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.TextStyle];
            column.ExpandType = BoExpandType.et_ValueDescription;
            // One text style list is built and given to both matrices.
            var grd = new TextStyleController().GetValidValues();
            column.SetValidValues(grd);

            column = MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.TextStyle];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(grd);

            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.PlacementType];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(PlacementTypeController.GetAsValidValues());

            column = MatrixSystemLines.Columns[Matrix.SystemItemLines.Columns.PlacementType];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(PlacementTypeController.GetAsValidValues());



            column = MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ConditionType];
            column.ExpandType = BoExpandType.et_ValueDescription;
            column.SetValidValues(ChooseFromListConditionsController.Instance.GetValidValuesConditionTypes());
        }

        /// <summary>
        /// Clears the UDT, UDF, key and UDO metadata caches and refreshes the UDF relation cache
        /// before looking up a configuration for the form type and current user. It opens an empty
        /// form, then loads the existing configuration or starts a new one, and optionally adds
        /// on-the-fly lines.
        /// </summary>
        public static void OpenFormAndFindExitingConfiguration(string formtype, bool switchToUpdateIfEdit, bool addNewOnTheFlyData = false)
        {
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            UserDefinedKeys.ClearCache();
            UserDefinedObjects.ClearCache();
            UdfRelationController.RefreshCache();
            var username = UserInformation.CurrentUser.Username;
            var existingIptConfiguration = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formtype, username);
            string codeToUse = string.Empty;
            if (existingIptConfiguration != null)
                codeToUse = existingIptConfiguration.Code;
            var form = OpenForm(string.Empty);
            using (form.Freeze())
            {
                if (!String.IsNullOrWhiteSpace(codeToUse))
                {
                    form.AddOnTheFlyToExistingConfiguration(codeToUse, switchToUpdateIfEdit);
                }
                else
                {
                    form.AddOnTheFlyToNewConfiguration(formtype);
                }
                if (addNewOnTheFlyData)
                {
                    form.AddNewOnTheFlyData();
                }                

                
            }
           
        }

        /// <summary>
        /// Starts a new record through the add menu, strips one leading "-" from the form type so
        /// "-ABC" becomes "ABC", and fills form type and a description cut to 50 characters. It
        /// empties both line data sources, including the blank rows added when the record started.
        /// </summary>
        private void AddOnTheFlyToNewConfiguration(string formtype)
        {
            SBO.UI.B1MenuItem.ActivateMenuItem("1282");
            if (formtype.StartsWith("-"))
            {
                formtype = formtype.Substring(1);
            }
            TypeAndDescription td = new TypeAndDescription(formtype);

            EditTextFormType.ValueAsString = formtype;
            EditTextDescription.ValueAsString = td.Description.ShortenString(50);

            DbdsIptSystemLinier.Clear();
            DbdsIptUdfLines.Clear();

        }

        /// <summary>
        /// Puts the code in the code field and clicks "1" to load that configuration. If a line
        /// table then holds only one row with an empty UID, that placeholder is cleared. Update
        /// mode is set only when requested.
        /// </summary>
        private void AddOnTheFlyToExistingConfiguration(string codeToUse,bool switchToUpdate)
        {
            EditTextCode.ValueAsString = codeToUse;
            B1ButtonAddFindOkButtonUid.Click();
            var lines= DbdsIptSystemLinier;
            var udfs = DbdsIptUdfLines;

            if (lines.Size == 1 && lines.GetValueAsString("U_BOY_UID",0) == String.Empty)
            {
                lines.Clear();
            }
            if (udfs.Size == 1 && udfs.GetValueAsString("U_BOY_UID", 0) == String.Empty)
            {
                udfs.Clear();
            }

            if (switchToUpdate)
            {               
                SwitchToUpdate();
            }
        }

        /// <summary>
        /// Adds lines that describe the pending on-the-fly change. An AddUdfField change goes to
        /// the UDF matrix, hide and move changes go to the system matrix, and None adds nothing.
        /// The row headers are renumbered and the red warnings are shown in every case.
        /// </summary>
        private void AddNewOnTheFlyData()
        {
            switch (Module.OnTheFlyType)
            {
                case OnTheFlyType.AddUdfField:
                    OnTheFlyController.Instance.AddUdfData(MatrixUdfItemLines, DbdsIptUdfLines);
                    break;
                case OnTheFlyType.HideField:
                case OnTheFlyType.MoveField:
                    OnTheFlyController.Instance.AddSystemData(MatrixSystemLines, DbdsIptSystemLinier);
                    break;
                case OnTheFlyType.None:
                    break;
            }
            MatrixSystemLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.OnTheFlyAddition);
            MatrixUdfItemLines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.OnTheFlyAddition);
            ShowHideWarning(true);
        }

        private void ShowHideWarning(bool visible)
        {
            StaticTextOnTheFlyWarning1.Visible = visible;
            StaticTextOnTheFlyWarning2.Visible = visible;
            StaticTextOnTheFlyWarning3.Visible = visible;
        }

        /// <summary>
        /// Receives the result of the tab configuration form. It stores the tab group, syncs both
        /// tab tables, refreshes the caption and switches to update mode so the changes can be
        /// saved.
        /// </summary>
        internal void SelectBackSqlReportData(string tabTogroupWithUid, List<SqlReportViewModelConfiguration> sqlReports, List<CustomTabViewModelConfiguration> customTabs)
        {
            DbdsIptHeader.SetValue("U_BOY_TABGROUP", tabTogroupWithUid);

            UpdateSqlReportTabs(sqlReports, DbdsSqlReports);

            UpdateCustomTabs(customTabs, DbdsCustomTabs);

            UpdateSqlReportButtonCaption();
          

            SwitchToUpdate();
        }

        private void UpdateCustomTabs(List<CustomTabViewModelConfiguration> customTabs, B1DBDatasource dbdsCustomTabs)
        {
            List<string> guidsHandled = new List<string>();
            var rowsToRemove = new List<int>();
            foreach (B1DBDatasourceRow row in dbdsCustomTabs.Rows)
            {
                var guid = row.GetValueAsString("U_BOY_GUID");
                if (String.IsNullOrEmpty(guid))
                {
                    rowsToRemove.Add(row.Offset);
                    continue;
                }
                var sqlReport = customTabs.FirstOrDefault(x => x.Guid == guid);
                if (sqlReport == null)
                {
                    rowsToRemove.Add(row.Offset);
                    continue;
                }
                guidsHandled.Add(sqlReport.Guid);
                SetCustomTabData(dbdsCustomTabs, row.Offset, sqlReport);


            }
            // Offsets are removed from highest to lowest, because removing a lower offset first
            // would move the rows behind it.
            foreach (var rowToRemove in rowsToRemove.OrderByDescending(x => x))
            {
                dbdsCustomTabs.RemoveRecord(rowToRemove);
            }
            foreach (var customTab in customTabs.Where(x => !guidsHandled.Contains(x.Guid)))
            {
                // Each new entry goes into the record just inserted, addressed as Size - 1.
                dbdsCustomTabs.InsertRecord();
                SetCustomTabData(dbdsCustomTabs, dbdsCustomTabs.Size - 1, customTab);
            }
        }

        private static void UpdateSqlReportTabs(List<SqlReportViewModelConfiguration> sqlReports, B1DBDatasource dbdsSqlReports)
        {
            List<string> guidsHandled = new List<string>();
            var rowsToRemove = new List<int>();
            foreach (B1DBDatasourceRow row in dbdsSqlReports.Rows)
            {
                var guid = row.GetValueAsString("U_BOY_GUID");
                if (String.IsNullOrEmpty(guid))
                {
                    rowsToRemove.Add(row.Offset);
                    continue;
                }
                var sqlReport = sqlReports.FirstOrDefault(x => x.Guid == guid);
                if (sqlReport == null)
                {
                    rowsToRemove.Add(row.Offset);
                    continue;
                }
                guidsHandled.Add(sqlReport.Guid);
                SetSqlReportData(dbdsSqlReports, row.Offset, sqlReport);
                

            }
            foreach (var rowToRemove in rowsToRemove.OrderByDescending(x=>x))
            {
                dbdsSqlReports.RemoveRecord(rowToRemove);
            }
            foreach (var sqlReport in sqlReports.Where(x=>!guidsHandled.Contains(x.Guid)))
            {
                dbdsSqlReports.InsertRecord();
                SetSqlReportData(dbdsSqlReports, dbdsSqlReports.Size - 1, sqlReport);
            }
        }

        /// <summary>
        /// Copies every stored property of one SQL report into the row at offset. Used both to
        /// overwrite matching rows and to fill newly inserted ones.
        /// </summary>
        private static void SetSqlReportData(B1DBDatasource dbdsSqlReports, int offset, SqlReportViewModelConfiguration sqlReport)
        {
            dbdsSqlReports.SetValue("U_BOY_UFCODE", offset, sqlReport.UfCode);
            dbdsSqlReports.SetValue("U_BOY_GUID", offset, sqlReport.Guid);
            dbdsSqlReports.SetValue("U_BOY_PANELEVEL", offset, sqlReport.Panelevel);
            dbdsSqlReports.SetValue("U_BOY_TABPOS", offset, sqlReport.TabPosition);
            dbdsSqlReports.SetValue("U_BOY_LEFT", offset, sqlReport.Left);
            dbdsSqlReports.SetValue("U_BOY_TOP", offset, sqlReport.Top);
            dbdsSqlReports.SetValue("U_BOY_WIDTH", offset, sqlReport.Width);
            dbdsSqlReports.SetValue("U_BOY_HEIGHT", offset, sqlReport.Height);
            dbdsSqlReports.SetValue("U_BOY_ACT", offset, sqlReport.Active);
        }

        /// <summary>
        /// Copies item UID, description, Guid, pane level, tab position and active flag of a custom
        /// tab into the row at offset.
        /// </summary>
        private static void SetCustomTabData(B1DBDatasource dbds, int offset, CustomTabViewModelConfiguration customTab)
        {
            dbds.SetValue("U_BOY_IUID", offset, customTab.ItemUid);
            dbds.SetValue("U_BOY_DESC", offset, customTab.Description);
            dbds.SetValue("U_BOY_GUID", offset, customTab.Guid);
            dbds.SetValue("U_BOY_PANELEVEL", offset, customTab.Panelevel);
            dbds.SetValue("U_BOY_TABPOS", offset, customTab.TabPosition);
            dbds.SetValue("U_BOY_ACT", offset, customTab.Active);
        }

        /// <summary>
        /// The base help runs first and this form's topic id is set afterwards.
        /// </summary>
        public override void ShowHelp(SBO.QuariFen.Model.HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "ItemPlacementToolConfiguration";
        }

        #region Lokale Helpers

        /// <summary>
        /// These properties look up the item by UID on each access instead of caching it.
        /// </summary>
        private B1Button ButtonLineSearchUdf
        {
            get { return Buttons[Button.LineSearchUdf]; }
        }

        private B1Button ButtonLineSearchSystem
        {
            get { return Buttons[Button.LineSearchSystem]; }
        }
        private B1EditText EditTextFormType
        {
            get { return EditTexts[EditText.FormType]; }
        }

        private B1EditText EditTextUniversalFunction
        {
            get { return EditTexts[EditText.UniversalFunction]; }
        }

        private B1StaticText StaticTextUdfItems
        {
            get { return StaticTexts[StaticText.UdfItems]; }
        }

        private B1Button ButtonAddSystemLinie
        {
            get { return Buttons[Button.AddSystemLinie]; }
        }

        private B1Button ButtonRemoveSystemLinie
        {
            get { return Buttons[Button.RemoveSystemLinie]; }
        }

        private B1Button ButtonAddUdfLinie
        {
            get { return Buttons[Button.AddUdfLinie]; }
        }

        private B1Button ButtonRemoveUdfLinie
        {
            get { return Buttons[Button.RemoveUdfLinie]; }
        }

        private B1Item StaticTextLineSearchUdf
        {
            get { return Items[StaticText.LineSearchUdf]; }
        }

        private B1Item EditTextLineSearchUdf
        {
            get { return Items[EditText.LineSearchUdf]; }
        }

        private B1Item StaticTextLineSearchSystem
        {
            get { return Items[StaticText.LineSearchSystem]; }
        }

        private B1Item EditTextLineSearchSystem
        {
            get { return Items[EditText.LineSearchSystem]; }
        }

        private B1Button ButtonTabs
        {
            get { return Buttons[Button.Tabs]; }
        }

        private B1StaticText StaticTextOnTheFlyWarning2
        {
            get { return StaticTexts[StaticText.OnTheFlyWarning2]; }
        }

        private B1StaticText StaticTextOnTheFlyWarning1
        {
            get { return StaticTexts[StaticText.OnTheFlyWarning1]; }
        }

        private B1StaticText StaticTextOnTheFlyWarning3
        {
            get { return StaticTexts[StaticText.OnTheFlyWarning3]; }
        }


        private B1ComboBox ComboboxRenderMode
        {
            get { return ComboBoxes[Combobox.RenderMode]; }
        }

        private B1ComboBox ComboboxCategory
        {
            get { return ComboBoxes["BOY_CB1"]; }
        }

        private B1EditText EditTextDescription
        {
            get { return EditTexts[EditText.Description]; }
        }

        private B1EditText EditTextUsers
        {
            get { return EditTexts[EditText.Users]; }
        }

        private B1EditText EditTextCode
        {
            get { return EditTexts[EditText.Code]; }
        }

        #endregion

        /// <summary>
        /// Item "1" is the OK/Add/Update button. AddOnTheFlyToExistingConfiguration clicks it to
        /// load a configuration.
        /// </summary>
        private B1Button B1ButtonAddFindOkButtonUid
        {
            get { return Buttons["1"]; }
        }


        /// <summary>
        /// Called back by ChooseFromListConditionForm with the row it was opened for. It writes the
        /// four condition values into that row inside Freeze, then switches to update mode so they
        /// can be saved.
        /// </summary>
        public void SelectBackChooseFromListCondition(int row, int conditionType, int commonCondition, string customCondition, string xmlCondition)
        {
            using (Freeze())
            {
                MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.ConditionType].SetValue(row, conditionType);
                MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CommonCondition].SetValue(row, commonCondition);
                MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.CustomCondition].SetValue(row, customCondition);
                MatrixUdfItemLines.Columns[Matrix.UdfItemLines.Columns.XmlCondition].SetValue(row, xmlCondition);
            }
            SwitchToUpdate();
        }
    }
}
