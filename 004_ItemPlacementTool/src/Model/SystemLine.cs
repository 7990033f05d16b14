/*
 * Maps one row of the @BOY_IPT_SYS user table, which describes how an existing form item is
 * adjusted: description override, position, size, pane range, visibility, link, text styling and
 * placement settings. ItemType is the only property without a B1Field attribute, so it is not one
 * of the mapped columns and is set only through the constructor or its setter.
 * CreateEmptySystemLine gives defaults for a new row, and Clone rebuilds an instance through the
 * same constructor.
 */
using SAPbouiCOM;
using SBO;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;

namespace ItemPlacementTool.Model
{
    [B1Table("@BOY_IPT_SYS")]
    public class SystemLine : IB1Object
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
        [B1Field("U_BOY_UON")]
        public bool OverrideDescription { get; set; }  
        /// <summary>
        /// Left and Top are stored as strings here, where UdfLine uses ints. The empty line uses
        /// "0" for both.
        /// </summary>
        [B1Field("U_BOY_X")]
        public string Left { get; set; }
        [B1Field("U_BOY_Y")]
        public string Top { get; set; }
        /// <summary>
        /// Width, Height, ForeColor, BackColor and FontSize all carry a DoNotSetIfThisValue of 0,
        /// which is the value CreateEmptySystemLine gives all five.
        /// </summary>
        [B1Field("U_BOY_WDT", DoNotSetIfThisValue = 0)]
        public int Width { get; set; }
        [B1Field("U_BOY_HGT", DoNotSetIfThisValue = 0)]
        public int Height { get; set; }
        [B1Field("U_BOY_PANE")]
        public int FromPane { get; set; }
        [B1Field("U_BOY_PAN2")]
        public int ToPane { get; set; }
        [B1Field("U_BOY_HID")]
        public bool Hide { get; set; }
        [B1Field("U_BOY_LNKT")]
        public string LinkTo { get; set; }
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
        [B1Field("U_BOY_CATEGORY")]
        public string Category { get; set; }
        [B1Field("U_BOY_PPI")]
        public string PlacementItem { get; set; }
        [B1Field("U_BOY_PPT")]
        public PlacementType PlacementType { get; set; }
        [B1Field("U_BOY_PFS")]
        public int PlacementSpacing { get; set; }
        public BoFormItemTypes ItemType { get; set; }

        public SystemLine()
        {
        }

        /// <summary>
        /// Parameter order differs from property order: itemType comes before rightJustified, and
        /// foreColor before suppressZeroes. Many neighbouring parameters share a type, so swapped
        /// arguments compile without error. Code is not a parameter, so it stays null on every
        /// instance built here, clones included.
        /// </summary>
        public SystemLine(int lineId, bool active, string itemUid, string description, bool overrideDescription, string left, string top, int width, int height, int fromPane, int toPane, bool hide, string linkTo, string category, string placementItem, PlacementType placementType, int placementSpacing, BoFormItemTypes itemType, bool rightJustified, int foreColor, int backColor, bool suppressZeroes, BoTextStyle textStyle, int fontSize)
        {
            Active = active;
            ItemUid = itemUid;
            Description = description;
            OverrideDescription = overrideDescription;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            FromPane = fromPane;
            ToPane = toPane;
            Hide = hide;
            LinkTo = linkTo;
            RightJustified = rightJustified;
            SuppressZeroes = suppressZeroes;
            TextStyle = textStyle;
            ForeColor = foreColor;
            BackColor = backColor;
            FontSize = fontSize;
            Category = category;
            PlacementItem = placementItem;
            PlacementType = placementType;
            PlacementSpacing = placementSpacing;
            ItemType = itemType;
            LineId = lineId;
        }

        /// <summary>
        /// Defaults are LineId -1, active, empty strings, position "0" and size 0. FromPane and
        /// ToPane are -1 and Hide is false. Placement is by pixel with spacing 0, the item type is
        /// static, and text is plain with colors and font size 0.
        /// </summary>
        public static SystemLine CreateEmptySystemLine()
        {
            string itemUid = string.Empty;
            string description = string.Empty;
            string linkTo = string.Empty;
            string category = string.Empty;
            string placementItem = string.Empty;
            return new SystemLine(-1, true, itemUid, description, false, "0", "0", 0, 0, -1, -1, false, linkTo, category, placementItem, PlacementType.PixelPlacement, 0, BoFormItemTypes.it_STATIC, false, 0, 0, false, BoTextStyle.bost_Plain, 0);
        }

        /// <summary>
        /// Arguments follow the constructor's parameter order, not the property order, so each
        /// value lands in its matching property.
        /// </summary>
        public SystemLine Clone()
        {
            return new SystemLine(
                LineId, Active, ItemUid, Description, OverrideDescription, Left, Top, Width, Height,
                FromPane, ToPane, Hide, LinkTo, Category, PlacementItem, PlacementType,
                PlacementSpacing, ItemType, RightJustified, ForeColor, BackColor, SuppressZeroes, TextStyle, FontSize);
        }
    }
}
