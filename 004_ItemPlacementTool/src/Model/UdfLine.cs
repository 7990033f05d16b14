/*
 * Maps one row of the @BOY_IPT_UDF user table, which describes a form item tied to a table field:
 * control type, position, panes, edit modes, styling, placement and display conditions. The stored
 * Type code is read as an enum through TypeEx. UdfDbType and ObjectType derive the field's data
 * type and linked object by stripping the first two characters of Field and looking the rest up
 * through UserDefinedFields and UdfRelationController. CreateEmptyUdfLine builds a default row,
 * and the positional constructor fills every mapped property except Code. Clone copies all those
 * values plus any attached UdfLineLabel.
 */
using System;
using ItemPlacementTool.Control;
using SAPbouiCOM;
using SBO;
using SBO.DI;
using SBO.DI.Metadata;

namespace ItemPlacementTool.Model
{
    [B1Table("@BOY_IPT_UDF")]
    public class UdfLine : IB1Object
    {
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }
        [B1Field("LineId", DoNotSetIfThisValue = -1)]
        public int LineId { get; set; }
        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }
        [B1Field("U_BOY_UID")]
        public string ItemUid { get; set; }
        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }
        [B1Field("U_BOY_TBL")]
        public string Table { get; set; }
        [B1Field("U_BOY_FLD")]
        public string Field { get; set; }
        [B1Field("U_BOY_TYPE")]
        [Obsolete("UseTypeEx instead")]
        public string Type { get; set; }
        /// <summary>
        /// For the condition settings, CreateEmptyUdfLine starts with NoCondition,
        /// CommonCondition.None and empty custom and XML text.
        /// </summary>
        [B1Field("U_BOY_CONDTYP")]
        public ConditionType ConditionType { get; set; }
        [B1Field("U_BOY_COMCOND")]
        public CommonCondition CommenCondition { get; set; }
        [B1Field("U_BOY_CUSCOND")]
        public string CustomCondition { get; set; }
        [B1Field("U_BOY_XMLCOND")]
        public string XmlCondition { get; set; }

        /// <summary>
        /// Maps the stored code case-sensitively: "CB" gives Combobox, while "cb", null or any
        /// unlisted code falls to Unknown. A null string in a switch matches no case and so reaches
        /// the default branch.
        /// </summary>
        public UdfOrCustomLineType TypeEx
        {
            get
            {
                switch (Type)
                {
                    case "ET":
                        return UdfOrCustomLineType.EditText;
                    case "CB":
                        return UdfOrCustomLineType.Combobox;
                    case "CK":
                        return UdfOrCustomLineType.Checkbox;
                    case "PI":
                        return UdfOrCustomLineType.PictureBox;
                    case "TA":
                        return UdfOrCustomLineType.TextArea;
                    case "ST":
                        return UdfOrCustomLineType.StaticText;
                    case "B":
                        return UdfOrCustomLineType.Button;
                    case "GA":
                        return UdfOrCustomLineType.LinkedButton;
                    case "T":
                        return UdfOrCustomLineType.Tab;
                    case "R":
                        return UdfOrCustomLineType.Rectangle;
                    default:
                        return UdfOrCustomLineType.Unknown;
                }
            }
        }

        /// <summary>
        /// Unlike SystemLine, position is numeric here. Left, Top, Width, Height, LabelWidth and
        /// the color and font fields all use 0 as their DoNotSetIfThisValue marker, which matches
        /// the empty line's zeros.
        /// </summary>
        [B1Field("U_BOY_X", DoNotSetIfThisValue = 0)]
        public int Left { get; set; }
        [B1Field("U_BOY_Y", DoNotSetIfThisValue = 0)]
        public int Top { get; set; }
        [B1Field("U_BOY_WDT", DoNotSetIfThisValue = 0)]
        public int Width { get; set; }
        [B1Field("U_BOY_HGT", DoNotSetIfThisValue = 0)]
        public int Height { get; set; }
        [B1Field("U_BOY_PANE")]
        public int FromPane { get; set; }
        [B1Field("U_BOY_PAN2")]
        public int ToPane { get; set; }
        [B1Field("U_BOY_LBL")]
        public bool Label { get; set; }
        [B1Field("U_BOY_LBLW", DoNotSetIfThisValue = 0)]
        public int LabelWidth { get; set; }
        [B1Field("U_BOY_LNKT")]
        public string LinkTo { get; set; }
        [B1Field("U_BOY_EADD")]
        public bool EditAdd { get; set; }
        [B1Field("U_BOY_EOK")]
        public bool EditOk { get; set; }
        [B1Field("U_BOY_EFIN")]
        public bool EditFind { get; set; }
        [B1Field("U_BOY_ISPASS")]
        public bool Password { get; set; }
        [B1Field("U_BOY_LB")]
        public string LinkedButton { get; set; }
        [B1Field("U_BOY_CFL")]
        public string ChooseFromListObjectType { get; set; }
        [B1Field("U_BOY_GW")]
        public string GroupWith { get; set; }
        [B1Field("U_BOY_OT")]
        public string LinkedButtonObjectType { get; set; }
        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }
        [B1Field("U_BOY_VV")]
        public string ValidValues { get; set; }
        [B1Field("U_BOY_AFM")]
        public bool AffectsFormMode { get; set; }
        [B1Field("U_BOY_RJ")]
        public bool RightJustified { get; set; }
        [B1Field("U_BOY_SZ")]
        public bool SuppressZeroes { get; set; }
        [B1Field("U_BOY_TS")]
        public BoTextStyle TextStyle { get; set; }
        [B1Field("U_BOY_FC", DoNotSetIfThisValue = 0)]
        public int ForeColor { get; set; }
        [B1Field("U_BOY_BC", DoNotSetIfThisValue = 0)]
        public int BackColor { get; set; }
        [B1Field("U_BOY_FS", DoNotSetIfThisValue = 0)]
        public int FontSize { get; set; }
        [B1Field("U_BOY_VOFF")]
        public string ValOff { get; set; }
        [B1Field("U_BOY_VON")]
        public string ValOn { get; set; } 
        [B1Field("U_BOY_PPI")]
        public string PlacementItem { get; set; }
        [B1Field("U_BOY_PPL")]
        public string PlacementLabel { get; set; }
        [B1Field("U_BOY_PPT")]
        public PlacementType PlacementType { get; set; }
        [B1Field("U_BOY_PFS")]
        public int PlacementSpacing { get; set; }
        [B1Field("U_BOY_PATH")]
        public string PicturePath { get; set; }
        /// <summary>
        /// The constructor takes sameHeightAs before sameWidthAs. Both are strings, so swapped
        /// arguments compile without notice.
        /// </summary>
        [B1Field("U_BOY_SHA")]
        public string SameHeightAs { get; set; }
        [B1Field("U_BOY_SWA")]
        public string SameWidthAs { get; set; }

        /// <summary>
        /// Returns NotUDF when Table or Field is blank or Field has two characters or fewer.
        /// Otherwise it drops Field's first two characters, so "U_Color" becomes "Color", and asks
        /// UserDefinedFields for that field of Table. A match has its TypeId mapped through
        /// UdfHelper.GetUdfType; no match gives NotUDF. Each read of the property repeats the
        /// lookup.
        /// </summary>
        public SBO.Businesslogic.UdfType UdfDbType
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Field) || string.IsNullOrWhiteSpace(Table))
                    return SBO.Businesslogic.UdfType.NotUDF;
                if (Field.Length <= 2)
                    return SBO.Businesslogic.UdfType.NotUDF;
                var @field = UserDefinedFields.GetUserDefinedField(Table, Field.Substring(2));
                return @field != null ? SBO.Businesslogic.UdfHelper.GetUdfType(@field.TypeId, "") : SBO.Businesslogic.UdfType.NotUDF;
            }
        }

        public string ObjectType
        {
            get
            {
                // Field.Length is read without the blank check that UdfDbType makes, so Field must
                // be non-null before this getter is used.
                if (Field.Length <= 2)
                    return string.Empty;

                string fieldName = Field.Substring(2);
                // Uses the same two-character strip as UdfDbType, then returns an empty string
                // when UdfRelationController finds no relation for Table and that name.
                UdfRelation relation = UdfRelationController.GetRelation(Table, fieldName);
                if (relation == null)
                    return string.Empty;

                // RelatedSystemObject is used when it has text; otherwise RelatedUdo is returned
                // exactly as the relation holds it.
                string linked = relation.RelatedSystemObject;
                if (string.IsNullOrEmpty(linked))
                    linked = relation.RelatedUdo;

                return linked;
            }
        }

        /// <summary>
        /// Carries no B1Field attribute, unlike the stored values, so Clone copies it in a separate
        /// step.
        /// </summary>
        public UdfLineLabel UdfLineLabel { get; set; }

        /// <summary>
        /// Defaults are LineId -1, active, and type "ET", so TypeEx reads EditText. Position and
        /// size are zero, FromPane and ToPane are -1, and there is no label. The line is editable
        /// in add, OK and find modes, is not a password and affects form mode. Text is plain,
        /// placement is by pixel, and there is no condition.
        /// </summary>
        public static UdfLine CreateEmptyUdfLine()
        {
            string itemUid = string.Empty;
            string description = string.Empty;
            string table = string.Empty;
            string field = string.Empty;
            string linkTo = string.Empty;
            string category = string.Empty;
            string validValues = string.Empty;
            string valOff = string.Empty;
            string valOn = string.Empty;
            string placementItem = string.Empty;
            // LinkedButtonObjectType is a string column, so its unset value is the text form of -1
            // rather than an empty string.
            string linkedButtonObjectType = (-1).ToString();
            string sameWidthAs = string.Empty;
            string sameHeightAs = string.Empty;
            string placementLabel = string.Empty;
            string picturePath = string.Empty;
            var conditionType = ConditionType.NoCondition;
            var commonCondition = CommonCondition.None;
            string customCondition = string.Empty;
            string xmlCondition = string.Empty;
            // The empty category variable fills both the linkedButton and category parameters. The
            // two empty-string literals after picturePath fill chooseFromListObjectType and
            // groupWith.
            return new UdfLine(-1, true, itemUid, description, table, field, "ET", 0, 0, 0, 0, -1, -1, false, 0,  linkTo, true, true, true, false, category, category, validValues, true, false, false, BoTextStyle.bost_Plain, 0, 0, 0, valOff, valOn, placementItem, placementLabel, PlacementType.PixelPlacement, 0, picturePath,  string.Empty, string.Empty, linkedButtonObjectType, sameHeightAs, sameWidthAs, conditionType, commonCondition, customCondition, xmlCondition);
        }

        public UdfLine() { }

        /// <summary>
        /// Callers must match this 46-parameter order exactly, because runs of same-typed
        /// parameters accept swapped arguments without a compile error. Examples are the three
        /// edit-mode flags and the placement strings. Code and UdfLineLabel are not parameters, so
        /// both stay null here.
        /// </summary>
        public UdfLine(int lineId, bool active, string itemUid, string description, string table, string field, string type, int left,
            int top, int width, int height, int fromPane, int toPane, bool label, int labelWidth, string linkTo,
            bool editAdd, bool editOk, bool editFind, bool password, string linkedButton, string category, string validValues, bool affectsFormMode, bool rightJustified, bool supporessZeros,
            BoTextStyle textStyle, int foreColor, int backColor, int fontSize, string valOff, string valOn, string placementItem,
            string placementLabel, PlacementType placementType, int placementSpacing, string picturePath, string chooseFromListObjectType, string groupWith, string linkedButtonObjectType, string sameHeightAs, string sameWidthAs, ConditionType conditionType, CommonCondition commonCondition, string customCondition, string xmlCondition)
        {
            Active = active;
            ItemUid = itemUid;
            Description = description;
            Table = table;
            Field = field;
            // Assigns the obsolete Type property directly, since TypeEx has no setter and is
            // derived from this code.
            Type = type;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            FromPane = fromPane;
            ToPane = toPane;
            Label = label;
            LabelWidth = labelWidth;
            LinkTo = linkTo;
            EditAdd = editAdd;
            EditFind = editFind;
            Password = password;
            LinkedButton = linkedButton;
            Category = category;
            ValidValues = validValues;
            AffectsFormMode = affectsFormMode;
            RightJustified = rightJustified;
            SuppressZeroes = supporessZeros;
            TextStyle = textStyle;
            ForeColor = foreColor;
            BackColor = backColor;
            FontSize = fontSize;
            ValOff = valOff;
            ValOn = valOn;
            PlacementItem = placementItem;
            PlacementLabel = placementLabel;
            PlacementType = placementType;
            PlacementSpacing = placementSpacing;
            PicturePath = picturePath;
            EditOk = editOk;
            ChooseFromListObjectType = chooseFromListObjectType;
            GroupWith = groupWith;
            LinkedButtonObjectType = linkedButtonObjectType;
            LineId = lineId;
            SameWidthAs = sameWidthAs;
            SameHeightAs = sameHeightAs;
            ConditionType = conditionType;
            CommenCondition = commonCondition;
            CustomCondition = customCondition;
            XmlCondition = xmlCondition;
        }

        public UdfLine Clone()
        {
            var clone = new UdfLine(
                LineId, Active, ItemUid, Description, Table, Field, Type, Left, Top, Width, Height,
                FromPane, ToPane, Label, LabelWidth, LinkTo,
                EditAdd, EditOk, EditFind, Password, LinkedButton, Category, ValidValues,
                AffectsFormMode, RightJustified, SuppressZeroes, TextStyle, ForeColor, BackColor,
                FontSize, ValOff, ValOn, PlacementItem, PlacementLabel, PlacementType, PlacementSpacing,
                PicturePath, ChooseFromListObjectType, GroupWith, LinkedButtonObjectType, SameHeightAs, SameWidthAs, ConditionType, CommenCondition, CustomCondition, XmlCondition);
            // The label is cloned only when present, so a line without one yields a clone whose
            // UdfLineLabel stays null. Otherwise the clone receives the result of
            // UdfLineLabel.Clone, not the original's reference.
            if (UdfLineLabel != null)
            {
                clone.UdfLineLabel = UdfLineLabel.Clone();
            }
            return clone;
        }
    }
}
