using System.Collections.Generic;
using SAPbobsCOM;
using SBO.QuariFen.LRF;
using SBO.UI;

namespace LetterMerge.View
{
    /// <summary>
    /// Helpers the letter merge forms share: the valid values of the activity combos and showing,
    /// hiding, enabling and disabling several items at once.
    /// </summary>
    public static class SharedView
    {
        /// <summary>The reminder units, keyed by the BoDurations number stored in U_BOY_REMT.</summary>
        public static Dictionary<string, string> GetDurationTypeValidValues()
        {
            return new Dictionary<string, string>
            {
                { ((int)BoDurations.du_Minuts).ToString(), SboTranslation.Minutes },
                { ((int)BoDurations.du_Hours).ToString(), SboTranslation.Hours },
                { ((int)BoDurations.du_Days).ToString(), SboTranslation.Days }
            };
        }

        /// <summary>The activity kinds, keyed by the letter ActivityController maps to BoActivities.</summary>
        public static Dictionary<string, string> GetActivityValidValues()
        {
            return new Dictionary<string, string>
            {
                { "C", SboTranslation.PhoneCall },
                { "M", SboTranslation.Meeting },
                { "T", SboTranslation.Task },
                { "E", SboTranslation.Campaign },
                { "N", SboTranslation.Note }
            };
        }

        public static void MassSetVisibility(B1Form form, bool visible, params string[] itemUids)
        {
            foreach (var itemUid in itemUids)
            {
                form.GetItem(itemUid).Visible = visible;
            }
        }

        public static void MassSetEnabled(B1Form form, bool enabled, params string[] itemUids)
        {
            foreach (var itemUid in itemUids)
            {
                form.GetItem(itemUid).Enabled = enabled;
            }
        }
    }
}
