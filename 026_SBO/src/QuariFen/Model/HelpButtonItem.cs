/*
 * Describes one help entry for an item on a form: header and message, plus an optional link and an
 * extra source.
 */
namespace SBO.QuariFen.Model
{
    public class HelpButtonItem
    {
        public HelpButtonItem(string itemUid, string header, string message, string moreInformationLink = null, string imagePath = null)
        {
            ItemUid = itemUid;
            Header = header;
            Message = message;
            MoreInformationLink = moreInformationLink;
            // The imagePath argument is stored as AdditionalSource; both optional arguments are
            // null when omitted.
            AdditionalSource = imagePath;
        }

        public string ItemUid { get; private set; }
        public string Header { get; private set; }
        public string Message { get; private set; }
        public string MoreInformationLink { get; private set; }
        public string AdditionalSource { get; private set; }
    }
}
