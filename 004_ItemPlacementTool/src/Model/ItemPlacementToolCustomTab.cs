/*
 * Maps one row of the @BOY_IPT_CUST user table onto a plain object through B1Table and B1Field
 * attributes: an item UID with its description, tab position, pane level, GUID and active flag.
 * CreateEmptyLine gives a new row its defaults, and Clone copies all eight values into a fresh
 * instance.
 */
using System;
using SBO;

namespace ItemPlacementTool.Model
{
    [B1Table("@BOY_IPT_CUST")]
    public class ItemPlacementToolCustomTab : IB1Object
    {
        /// <summary>
        /// The empty-string and -1 markers on Code and LineId are the values CreateEmptyLine
        /// assigns, so an unsaved line carries exactly these two sentinels.
        /// </summary>
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }
        [B1Field("LineId", DoNotSetIfThisValue = -1)]
        public int LineId { get; set; }
        [B1Field("U_BOY_IUID")]
        public string ItemUid { get; set; }
        [B1Field("U_BOY_DESC")]
        public string Description { get; set; }
        [B1Field("U_BOY_TABPOS")]
        public int TabPosition { get; set; }
        [B1Field("U_BOY_PANELEVEL")]
        public int Panelevel { get; set; }
        [B1Field("U_BOY_GUID")]
        public string Guid { get; set; }
        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }

        public static ItemPlacementToolCustomTab CreateEmptyLine()
        {
            // Defaults are tab position 1, pane level 700 and active. The GUID uses the "N"
            // format, 32 hex digits with no hyphens, and a new one is made for each empty line.
            return new ItemPlacementToolCustomTab(string.Empty, -1, string.Empty, string.Empty, 1, 700, System.Guid.NewGuid().ToString("N"), true);
        }

        public ItemPlacementToolCustomTab() { }

        public ItemPlacementToolCustomTab(string code, int lineId, string itemUid, string description, int tabPosition, int panelevel, string guid, bool active)
        {
            Code = code;
            LineId = lineId;
            ItemUid = itemUid;
            Description = description;
            TabPosition = tabPosition;
            Panelevel = panelevel;
            Guid = guid;
            Active = active;
        }

        public ItemPlacementToolCustomTab Clone()
        {
            return new ItemPlacementToolCustomTab(Code, LineId, ItemUid, Description, TabPosition, Panelevel, Guid, Active);
        }
    }
}
