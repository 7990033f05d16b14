/*
 * Groups the help items of one form type; the list starts empty and callers fill it, since only
 * its setter is private.
 */
using System.Collections.Generic;

namespace SBO.QuariFen.Model
{
    public class HelpButtonEntry
    {
        public HelpButtonEntry(string formType)
        {
            FormType = formType;
            HelpButtonItems = new List<HelpButtonItem>();
        }

        public string FormType { get; private set; }
        public List<HelpButtonItem> HelpButtonItems { get; private set; }
    }
}
