/*
 * Builds the selectable text styles as a dictionary. Each entry is keyed by a TextStyle member's
 * integer value as a decimal string and labelled with the matching SboTranslation text.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen.LRF;

namespace ItemPlacementTool.Control
{
    using ButtonText_TextStyle = SboTranslation;

    public class TextStyleController
    {
        public Dictionary<string, string> GetValidValues()
        {
            // Entries go in through Add rather than the indexer. If two TextStyle members shared
            // one integer value, the call would throw ArgumentException instead of silently
            // overwriting an entry.
            var items = new Dictionary<string, string>();

            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Normal).ToString(), ButtonText_TextStyle.Normal);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Bold).ToString(), ButtonText_TextStyle.Bold);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Condense).ToString(), ButtonText_TextStyle.Condense);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Extended).ToString(), ButtonText_TextStyle.Extended);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Italic).ToString(), ButtonText_TextStyle.Italic);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Shadow).ToString(), ButtonText_TextStyle.Shadow);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Strikeout).ToString(), ButtonText_TextStyle.Strikeout);
            items.Add(Convert.ToInt32(SBO.B1.Model.TextStyle.Underline).ToString(), ButtonText_TextStyle.Underline);
            return items;
        }
    }
}
