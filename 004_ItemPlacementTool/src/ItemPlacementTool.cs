/*
 * Holds the string identifiers the add-on uses for its menu entries, its user tables and their
 * columns, and its user-defined object, grouped into nested structs that contain only const
 * strings. Callers name a table as Tables.X.Uid and a column as Tables.X.Fields.Y, so the same
 * short code can appear under several tables without clashing in code. Because these are const,
 * their values are copied into each assembly that uses them at compile time, so changing one means
 * rebuilding those assemblies. Several values are shared: the header table and the object carry
 * the same code, and the two line tables reuse most column names.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using ItemPlacementTool.Function;
using ItemPlacementTool.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.UI;
using SBO.UI.Events;
using Application = SAPbouiCOM.Application;
using Button = SAPbouiCOM.Button;
using CheckBox = SAPbouiCOM.CheckBox;
using ComboBox = SAPbouiCOM.ComboBox;
using EditText = SAPbouiCOM.EditText;
using Matrix = SAPbouiCOM.Matrix;
using StaticText = SAPbouiCOM.StaticText;
namespace ItemPlacementTool
{
    public struct MenuItems
    {
        public const string MainMenu = "BOY_IPT_MAIN";
        /// <summary>
        /// Configuration has the same string as Tables.BaseConfiguration.Uid, so a text search for
        /// it finds both the menu and the table.
        /// </summary>
        public const string Configuration = "BOY_IPT_CONFIG";
        public const string BaseConfiguration = "BOY_IPT_BASECONFIG";
        public const string OnTheFlyAddUdfToMainWindow = "BOY_IPT_ATMW";
        public const string OnTheFlyHide = "BOY_IPT_HIDE";
        public const string OnTheFlyMove = "BOY_IPT_MOVE";
        public const string OnTheFlyEdit = "BOY_IPT_EDIT";
        public const string ExportAll = "BOY_IPT_EXALL";
        public const string PickColor = "BOY_IPT_CPICK";
        /// <summary>
        /// CreateNewTab and RemoveTab are the only menu ids that start with BOY_40_ rather than
        /// BOY_IPT_, so a prefix test on BOY_IPT_ does not match them.
        /// </summary>
        public const string CreateNewTab = "BOY_40_ADD_NEW_TAB";
        public const string RemoveTab = "BOY_40_REMOVE_TAB";
    }
    /// <summary>
    /// Each nested struct describes one table, with Uid as its code and Fields listing its columns.
    /// The structs have no instance members and serve only as namespaces.
    /// </summary>
    public struct Tables
    {
        public struct BaseConfiguration
        {
            public const string Uid = "BOY_IPT_CONFIG";

            public struct Fields
            {
                /// <summary>
                /// Here the placement column is BOY_PLAT, while the system and UDF line tables
                /// store placement type in BOY_PPT.
                /// </summary>
                public const string PlacementType = "BOY_PLAT";
            }
        }

        public struct IptCustomTab
        {
            public const string Uid = "BOY_IPT_CUST";

            public struct Fields
            {
                /// <summary>
                /// The item id column here is BOY_IUID, not the BOY_UID used by the two line
                /// tables.
                /// </summary>
                public const string ItemUid = "BOY_IUID";
                public const string Description = "BOY_DESC";
                public const string TabPosition = "BOY_TABPOS";
                public const string Panelevel = "BOY_PANELEVEL";
                public const string Guid = "BOY_GUID";
                public const string Active = "BOY_ACT";
            }
        }

        public struct IptHeader
        {
            /// <summary>
            /// Same code as Udo.Ipt, so the header table and the object share one identifier.
            /// </summary>
            public const string Uid = "BOY_IPT";

            public struct Fields
            {
                public const string FormType = "BOY_FTEX";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                /// <summary>
                /// The header marks active rows with BOY_ISAC, while the custom tab, SQL report and
                /// both line tables use BOY_ACT.
                /// </summary>
                public const string Active = "BOY_ISAC";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string DevelopmentMode = "BOY_BUG";
                public const string UseDescriptionAsFormTitle = "BOY_UDFT";
                /// <summary>
                /// Width and Height use BOY_WDT and BOY_HGT, the same names as in the line tables,
                /// whereas the SQL report table spells them BOY_WIDTH and BOY_HEIGHT.
                /// </summary>
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string UniversalFunction = "BOY_UF";
                public const string RenderMode = "BOY_RENMODE";
                public const string FirstExistingTabToGroupWith = "BOY_TABGROUP";
            }
        }

        public struct IptSqlReports
        {
            public const string Uid = "BOY_IPT_SQLR";

            public struct Fields
            {
                public const string UfCode = "BOY_UFCODE";
                public const string TabPosition = "BOY_TABPOS";
                public const string Panelevel = "BOY_PANELEVEL";
                /// <summary>
                /// Position is stored in BOY_LEFT and BOY_TOP rather than the BOY_X and BOY_Y of
                /// the line tables. TabPosition, Panelevel and Guid match the custom tab table's
                /// values.
                /// </summary>
                public const string Left = "BOY_LEFT";
                public const string Top = "BOY_TOP";
                public const string Width = "BOY_WIDTH";
                public const string Height = "BOY_HEIGHT";
                public const string Guid = "BOY_GUID";
                public const string Active = "BOY_ACT";
            }
        }

        /// <summary>
        /// Most column names here match IptUdfLines with the same values. OverrideDescription
        /// (BOY_UON) and Hide (BOY_HID) exist only in this table.
        /// </summary>
        public struct IptSystemLinier
        {
            public const string Uid = "BOY_IPT_SYS";

            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string Left = "BOY_X";
                public const string Top = "BOY_Y";
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string FromPane = "BOY_PANE";
                /// <summary>
                /// The pane range takes two columns, BOY_PANE and BOY_PAN2.
                /// </summary>
                public const string ToPane = "BOY_PAN2";
                public const string OverrideDescription = "BOY_UON";
                public const string Active = "BOY_ACT";
                public const string Hide = "BOY_HID";
                public const string LinkTo = "BOY_LNKT";
                public const string RightJustified = "BOY_RJ";
                public const string SuppressZeroes = "BOY_SZ";
                public const string TextStyle = "BOY_TS";
                public const string ForeColor = "BOY_FC";
                public const string BackColor = "BOY_BC";
                public const string FontSize = "BOY_FS";
                public const string PlacementSpacing = "BOY_PFS";
                public const string PlacementType = "BOY_PPT";
                public const string PlacementItem = "BOY_PPI";
            }
        }

        /// <summary>
        /// Besides the placement and style columns it shares with IptSystemLinier, this table adds
        /// field binding, choose-from-list, edit flags, valid values, check box values, picture
        /// path, size linking and conditions.
        /// </summary>
        public struct IptUdfLines
        {
            public const string Uid = "BOY_IPT_UDF";

            public struct Fields
            {
                public const string ItemUid = "BOY_UID";
                public const string Field = "BOY_FLD";
                public const string Description = "BOY_DESC";
                public const string Category = "BOY_CATEGORY";
                public const string Label = "BOY_LBL";
                public const string LabelWidth = "BOY_LBLW";
                public const string LinkTo = "BOY_LNKT";
                public const string ChooseFromList = "BOY_CFL";
                public const string GroupWith = "BOY_GW";
                public const string ObjectType = "BOY_OT";
                public const string Left = "BOY_X";
                public const string Top = "BOY_Y";
                public const string Width = "BOY_WDT";
                public const string Height = "BOY_HGT";
                public const string FromPane = "BOY_PANE";
                public const string ToPane = "BOY_PAN2";
                public const string Type = "BOY_TYPE";
                public const string Table = "BOY_TBL";
                public const string Active = "BOY_ACT";
                public const string EditAdd = "BOY_EADD";
                public const string EditOk = "BOY_EOK";
                public const string EditFind = "BOY_EFIN";
                public const string Password = "BOY_ISPASS";
                public const string LinkedButton = "BOY_LB";
                public const string ValidValues = "BOY_VV";
                public const string AffectsFormMode = "BOY_AFM";
                public const string RightJustified = "BOY_RJ";
                public const string SuppressZeroes = "BOY_SZ";
                public const string TextStyle = "BOY_TS";
                public const string ForeColor = "BOY_FC";
                public const string BackColor = "BOY_BC";
                public const string FontSize = "BOY_FS";
                public const string ValOff = "BOY_VOFF";
                /// <summary>
                /// ValOn is BOY_VON, which differs by one letter from the system table's
                /// OverrideDescription column, BOY_UON.
                /// </summary>
                public const string ValOn = "BOY_VON";
                public const string PlacementSpacing = "BOY_PFS";
                public const string PlacementType = "BOY_PPT";
                public const string PlacementItem = "BOY_PPI";
                /// <summary>
                /// PlacementLabel (BOY_PPL) has no counterpart in IptSystemLinier, whose placement
                /// columns end at PlacementItem.
                /// </summary>
                public const string PlacementLabel = "BOY_PPL";
                public const string ItemType = "BOY_ITETYPE";
                public const string PicturePath = "BOY_PATH";
                public const string SameHeightAs = "BOY_SHA";
                public const string SameWidthAs = "BOY_SWA";
                /// <summary>
                /// Condition data is split over four columns, one for the type and one each for a
                /// common, a custom and an XML condition.
                /// </summary>
                public const string ConditionType = "BOY_CONDTYP";
                public const string CommenCondition = "BOY_COMCOND";
                public const string CustomCondition = "BOY_CUSCOND";
                public const string XmlCondition = "BOY_XMLCOND";
            }
        }
    }
    public struct Udo
    {
        /// <summary>
        /// Repeats Tables.IptHeader.Uid, so changing either one alone leaves the table and the
        /// object with different codes.
        /// </summary>
        public const string Ipt = "BOY_IPT";
    }
}
