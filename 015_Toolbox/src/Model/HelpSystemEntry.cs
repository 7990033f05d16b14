/*
 * Maps one row of the @BOY_HELP_ENTRY table describing a help element on a form. It records where
 * the element sits (form type, column, related item), how it is shown (display type, reduced size)
 * and what it says (text, link, description).
 */
using SBO;

namespace Toolbox.Model
{
    [B1Table("@BOY_HELP_ENTRY")]
    public class HelpSystemEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_BOY_FORMTYPE")]
        public string FormType { get; set; }

        [B1Field("U_BOY_COLUMN")]
        public string Column { get; set; }

        [B1Field("U_BOY_DISTYPE")]
        public HelpSystemEntryDisplayTypes DisplayType { get; set; }

        [B1Field("U_BOY_REDSIZE")]
        public bool ReduceSize { get; set; }

        [B1Field("U_BOY_RELITEM")]
        public string RelatedItemUid { get; set; }

        [B1Field("U_BOY_TEXT")]
        public string Text { get; set; }

        [B1Field("U_BOY_TXTLINK")]
        public string TextLink { get; set; }

        [B1Field("U_BOY_DESCR")]
        public string Description { get; set; }

        /// <summary>
        /// HelpSystemConfigurationCollection looks entries up by this value. IsHelpSystemButton
        /// compares it exactly, while choosing a new BOY_HS UID compares it case-insensitively.
        /// </summary>
        [B1Field("U_BOY_HEUID")]
        public string HelpEntryUid { get; set; }
        
        /// <summary>
        /// Positional and mostly strings, so swapped arguments compile; helpEntryUid comes last.
        /// </summary>
        public HelpSystemEntry(string code, string name, string formType, string column, HelpSystemEntryDisplayTypes displayType, bool reduceSize, string relatedItemUid, string text, string textLink, string description, string helpEntryUid)
        {
            Code = code;
            Name = name;
            FormType = formType;
            Column = column;
            DisplayType = displayType;
            ReduceSize = reduceSize;
            RelatedItemUid = relatedItemUid;
            Text = text;
            TextLink = textLink;
            Description = description;
            HelpEntryUid = helpEntryUid;
        }

        public HelpSystemEntry()
        {
        }
    }
}
