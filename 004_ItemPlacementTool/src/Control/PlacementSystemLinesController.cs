// Written for the build: the controller that applies the system lines of a configuration was
// missing (ItemPlacementToolController calls ApplySystemLines after the UDF lines). It follows the
// rules PlacementUdfLinesController uses for the items it adds.
using System;
using System.Collections.Generic;
using System.Globalization;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.Logging;
using SBO.UI;
using Item = SAPbouiCOM.Item;

namespace ItemPlacementTool.Control
{
    /// <summary>
    /// Moves, resizes, hides and restyles the form's own items as the system lines say.
    /// </summary>
    public static class PlacementSystemLinesController
    {
        /// <summary>
        /// Where hidden items are parked, as for hidden UDF lines.
        /// </summary>
        private const int HiddenPosition = -10000;

        /// <summary>
        /// Applies every active line with an item UID. A line whose item is not on the form is
        /// logged and skipped. Zero sizes, colours and font size and a "0" or empty position keep
        /// the item's value; a position starting with "+" is added to the current one; panes of
        /// -1 keep the item's panes.
        /// </summary>
        public static void ApplySystemLines(B1Form eventForm, IEnumerable<SystemLine> systemLines)
        {
            foreach (var systemLine in systemLines)
            {
                if (!systemLine.Active || string.IsNullOrEmpty(systemLine.ItemUid)) continue;

                Item item;
                try
                {
                    item = eventForm.Items[systemLine.ItemUid].InnerItem;
                }
                catch (Exception ex)
                {
                    Log.WriteDefaultLogEntry("Item Placement Tool: item '" + systemLine.ItemUid + "' not found (" + ex.Message + ")", LogEntryType.Error);
                    continue;
                }

                if (systemLine.Width != 0) item.Width = systemLine.Width;
                if (systemLine.Height != 0) item.Height = systemLine.Height;
                item.Left = GetPosition(systemLine.Left, item.Left);
                item.Top = GetPosition(systemLine.Top, item.Top);
                if (systemLine.FromPane != -1) item.FromPane = systemLine.FromPane;
                if (systemLine.ToPane != -1) item.ToPane = systemLine.ToPane;
                if (!string.IsNullOrEmpty(systemLine.LinkTo)) item.LinkTo = systemLine.LinkTo;

                if (systemLine.Hide)
                {
                    item.Left = HiddenPosition;
                    item.Top = HiddenPosition;
                }

                item.RightJustified = systemLine.RightJustified;
                item.TextStyle = (int)systemLine.TextStyle;
                if (systemLine.ForeColor != 0) item.ForeColor = systemLine.ForeColor;
                if (systemLine.BackColor != 0) item.BackColor = systemLine.BackColor;
                if (systemLine.FontSize != 0) item.FontSize = systemLine.FontSize;

                if (systemLine.OverrideDescription) SetCaption(item, systemLine.Description);
            }
        }

        private static int GetPosition(string configured, int current)
        {
            if (string.IsNullOrWhiteSpace(configured)) return current;
            var trimmed = configured.Trim();
            int value;
            if (trimmed.StartsWith("+"))
            {
                return int.TryParse(trimmed.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? current + value : current;
            }
            if (!int.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) || value == 0) return current;
            return value;
        }

        private static void SetCaption(Item item, string caption)
        {
            switch (item.Type)
            {
                case BoFormItemTypes.it_STATIC:
                    ((StaticText)item.Specific).Caption = caption;
                    break;
                case BoFormItemTypes.it_BUTTON:
                    ((Button)item.Specific).Caption = caption;
                    break;
                case BoFormItemTypes.it_CHECK_BOX:
                    ((CheckBox)item.Specific).Caption = caption;
                    break;
                case BoFormItemTypes.it_FOLDER:
                    ((Folder)item.Specific).Caption = caption;
                    break;
            }
        }
    }
}
