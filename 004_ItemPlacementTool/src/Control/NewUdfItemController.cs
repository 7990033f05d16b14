/*
 * Proposes the lowest-numbered free UID with a fixed prefix, comparing case-insensitively against
 * the existing UIDs; one method serves items, the other tabs.
 */
using System.Collections.Generic;
using System.Linq;

namespace ItemPlacementTool.Control
{
    public static class NewUdfItemController
    {
        public static string GetNextSuggestedItemUid(IEnumerable<string> existingItemUids)
        {
            int counter = 1;
            string suggestedItemUid = "BOYX_" + counter;

            // Tries 1, 2, 3 and so on in order. With "boyx_1" and "BOYX_2" existing the result is
            // "BOYX_3", and an empty list gives "BOYX_1".
            while (existingItemUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                counter++;
                suggestedItemUid = "BOYX_" + counter;
            }

            return suggestedItemUid;
        }

        public static string GetNextSuggestedItemTabUid(IEnumerable<string> existingItemTabUids)
        {
            int counter = 1;
            string suggestedItemUid = "BOYT_" + counter;

            while (existingItemTabUids.Any(x => x.ToUpperInvariant() == suggestedItemUid.ToUpperInvariant()))
            {
                counter++;
                suggestedItemUid = "BOYT_" + counter;
            }

            return suggestedItemUid;
        }
    }
}
