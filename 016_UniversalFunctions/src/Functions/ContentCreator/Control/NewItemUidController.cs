using System.Collections.Generic;
using System.Linq;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    /// <summary>
    /// Hält die Logik um die Nächste ItemUid zu generieren
    /// </summary>
    public static class NewItemUidController
    {
        /// <summary>
        /// Gibt die nächste vorgeschlagene Item Uid zurück
        /// </summary>
        /// <param name="existingItemUids"></param>
        /// <returns></returns>
        public static string GetNextSuggestedMenuUid(IEnumerable<string> existingItemUids)
        {
            // Suggestions start at BRABETEC_UF1 and count upwards, so the result is the lowest free
            // number and not one past the highest. For example, with UF1 and UF3 taken the result
            // is UF2.
            int prefix = 1;
            string suggestedItemUid = "BRABETEC_UF" + prefix;
            // The comparison ignores case, so an existing "brabetec_uf1" also blocks UF1. Each pass
            // rescans the whole sequence, so it should be a materialised collection. A null entry
            // would throw here.
            while (existingItemUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                prefix++;
                suggestedItemUid = "BRABETEC_UF" + prefix;
            }

            return suggestedItemUid;
        }
    }
}
