/*
 * Suggests a new menu UID by trying BOYX_1, BOYX_2 and so on, comparing case-insensitively with
 * the existing UIDs; for example, existing boyx_1 and BOYX_2 give BOYX_3.
 */
using System.Collections.Generic;
using System.Linq;

namespace AddAndEditMenus.Control {
	public static class NewMenuUidSuggestionController {
		public static string GetNextSuggestedMenuUid(IEnumerable<string> existingMenuUids) {
			int prospectNumber = 1;
			string suggestedMenuUid = "BOYX_" + prospectNumber;
			IList<string> existingMenuUidList = existingMenuUids as IList<string> ?? existingMenuUids.ToList();
			while(existingMenuUidList.Any(x => x.ToUpperInvariant() == suggestedMenuUid.ToUpperInvariant())) {
				prospectNumber++;
				suggestedMenuUid = "BOYX_" + prospectNumber;
			}
			return suggestedMenuUid;
		}
	}
}
