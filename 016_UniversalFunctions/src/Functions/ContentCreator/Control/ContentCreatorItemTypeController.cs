/*
 * Builds the choice list for item types, for use as valid values. Each key is the integer value of
 * a Model.ItemType member written with the invariant culture, and each value is the matching
 * Translation text.
 */
using System.Collections.Generic;
using System.Globalization;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    /// <summary>
    /// Hält die Übersetzungen für Typen bereit.
    /// </summary>
    public static class ContentCreatorItemTypeController
    {
        /// <summary>
        /// Holt die möglichen Werte im Format aus.
        /// {value, model Translation}
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetAsValidValues()
        {
            // A new dictionary is built on every call, so a caller can change it without affecting
            // other callers. Because the keys come from the enum's integer values, two members
            // with the same number would give the same key, and the collection initializer would
            // then throw an ArgumentException.
            return new Dictionary<string, string>()
            {
                {((int)Model.ItemType.Button).ToString(CultureInfo.InvariantCulture), Translation.Button},
                {((int)Model.ItemType.CheckBox).ToString(CultureInfo.InvariantCulture), Translation.Checkbox},
                { ((int)Model.ItemType.ComboBox).ToString(CultureInfo.InvariantCulture), Translation.Combobox},
                {((int)Model.ItemType.EditText).ToString(CultureInfo.InvariantCulture), Translation.Edittext},
                {((int)Model.ItemType.FolderTab).ToString(CultureInfo.InvariantCulture), Translation.FolderTab},
                {((int)Model.ItemType.Label).ToString(CultureInfo.InvariantCulture), Translation.Label},
                {((int)Model.ItemType.LinkedButton).ToString(CultureInfo.InvariantCulture), Translation.LinkedButton},
                {((int)Model.ItemType.Picture).ToString(CultureInfo.InvariantCulture), Translation.Picture},
                {((int)Model.ItemType.Rectangle).ToString(CultureInfo.InvariantCulture), Translation.Rectangle},
                {((int)Model.ItemType.TextArea).ToString(CultureInfo.InvariantCulture), Translation.Textarea},
            };
        }
    }
}
