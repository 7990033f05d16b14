/*
 * Defines the short string codes that tag item types and maps each code to an English display
 * name. The codes are compile-time constants, so they can serve as case labels. GetValidValues
 * exposes the same ten codes as selectable values.
 */
using System.Collections.Generic;

namespace ItemPlacementTool.Control
{
    public class UdfLineItemTypeController
    {
        /// <summary>
        /// A struct holding only constants, used purely to group the codes under one name.
        /// </summary>
        public struct ItemTypeIds
        {
            public const string StaticText = "ST";
            public const string EditText = "ET";
            public const string Combobox = "CB";
            public const string Checkbox = "CK";
            public const string TextArea = "TA";
            public const string Picture = "PI";
            public const string Button = "B";
            public const string LinkedButton = "GA"; // Golden arrow icon
            public const string Tab = "T";
            public const string Rectangle = "R"; // OutlinedRectangle
        }

        public Dictionary<string, string> GetValidValues()
        {
            // Keys must stay distinct, since the collection initializer calls Add and throws on a
            // duplicate. The "GA" code is shown as "GoldenArrow", not "LinkedButton".
            var dics = new Dictionary<string, string>
                           {
                               { ItemTypeIds.StaticText, "StaticText" },
                               { ItemTypeIds.EditText, "EditText" },
                               { ItemTypeIds.Combobox, "Combobox" },
                               { ItemTypeIds.Checkbox, "Checkbox" },
                               { ItemTypeIds.TextArea, "TextArea" },
                               { ItemTypeIds.Picture, "Picture" },
                               { ItemTypeIds.Button, "Button" },
                               { ItemTypeIds.LinkedButton, "GoldenArrow" },
                               { ItemTypeIds.Tab, "Tab" },
                               { ItemTypeIds.Rectangle, "Rectangle" },
                           };
            return dics;
        }
    }
}
