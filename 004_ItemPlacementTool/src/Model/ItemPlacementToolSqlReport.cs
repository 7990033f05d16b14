/*
 * Maps one row of the @BOY_IPT_SQLR user table: a report placed on a form tab, with its tab
 * position, pane level, bounds, GUID and active flag. From that row it derives the UIDs for the
 * report's tab, grid, data table, user data sources, right-click entries and collapse and expand
 * buttons. Each UID helper joins the caller's code, LineId and a fixed suffix, then turns every
 * hyphen into an underscore. One code and line therefore always yield the same set of names.
 */
using System;
using SBO;

namespace ItemPlacementTool.Model
{
    [B1Table("@BOY_IPT_SQLR")]
    public class ItemPlacementToolSqlReport : IB1Object
    {
        [B1Field("Code", DoNotSetIfThisValue = "")]
        public string Code { get; set; }
        [B1Field("LineId", DoNotSetIfThisValue = -1)]
        public int LineId { get; set; }
        [B1Field("U_BOY_UFCODE")]
        public string UfCode { get; set; }
        [B1Field("U_BOY_TABPOS")]
        public int TabPosition { get; set; }
        [B1Field("U_BOY_PANELEVEL")]
        public int Panelevel { get; set; }
        [B1Field("U_BOY_LEFT")]
        public int Left { get; set; }
        [B1Field("U_BOY_TOP")]
        public int Top { get; set; }
        [B1Field("U_BOY_WIDTH")]
        public int Width { get; set; }
        [B1Field("U_BOY_HEIGHT")]
        public int Height { get; set; }
        [B1Field("U_BOY_GUID")]
        public string Guid { get; set; }
        [B1Field("U_BOY_ACT")]
        public bool Active { get; set; }

        public string GetTabUid(string iptCode)
        {
            // The tab UID has no suffix, so it is the bare code plus line. Code "IPT-1" with
            // LineId 4 gives "IPT_14". An unsaved line with LineId -1 and code "X" gives "X_1".
            return (iptCode + LineId).Replace("-", "_");
        }

        /// <summary>
        /// The one-letter suffixes G, D, S, U, C and E keep the helpers' results apart for the same
        /// line. Code "IPT-1" with LineId 4 gives "IPT_14G" here and "IPT_14D" for the data table.
        /// </summary>
        public string GetGridUid(string iptCode)
        {
            return (iptCode + LineId + "G").Replace("-", "_");
        }

        public string GetDataTableUid(string iptCode)
        {
            return (iptCode + LineId + "D").Replace("-", "_");
        }

        public string GetUserDataSourceUidForSql(string iptCode)
        {
            return (iptCode + LineId + "S").Replace("-", "_");
        }

        public string GetUserDataSourceUidForUfCode(string iptCode)
        {
            return (iptCode + LineId + "U").Replace("-", "_");
        }

        public string GetRightClickEditUfUid(string iptCode)
        {
            return (iptCode + LineId + "_RC_EDIDT_UF").Replace("-", "_");
        }

        public string GetRightClickRefreshUid(string iptCode)
        {
            return (iptCode + LineId + "_RC_REFRESH").Replace("-", "_");
        }

        public string GetCollapseButtonUid(string iptCode)
        {
            return (iptCode + LineId + "C").Replace("-", "_");
        }

        public string GetExpandButtonUid(string iptCode)
        {
            return (iptCode + LineId + "E").Replace("-", "_");
        }

        public static ItemPlacementToolSqlReport CreateEmptyLine()
        {
            // Defaults are tab position 1, pane level 700, zero left, top, width and height,
            // active, and a fresh 32-digit GUID.
            return new ItemPlacementToolSqlReport("", -1, "", 1, 700, 0, 0, 0, 0, System.Guid.NewGuid().ToString("N"), true);
        }

        public ItemPlacementToolSqlReport() { }

        public ItemPlacementToolSqlReport(string code, int lineId, string ufCode, int tabPosition, int panelevel,
            int left, int top, int width, int height, string guid, bool active)
        {
            Code = code;
            LineId = lineId;
            UfCode = ufCode;
            TabPosition = tabPosition;
            Panelevel = panelevel;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            Guid = guid;
            Active = active;
        }

        public ItemPlacementToolSqlReport Clone()
        {
            return new ItemPlacementToolSqlReport(Code, LineId, UfCode, TabPosition, Panelevel,
                Left, Top, Width, Height, Guid, Active);
        }
    }
}
