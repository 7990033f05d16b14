/*
 * Captures a form type's title and type from the running client's resource data when constructed.
 * It then looks up item info for that form type on demand.
 */
using System.Diagnostics.CodeAnalysis;
using SAPbouiCOM;

namespace SBO.UI
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "String")]
    public class B1FormInfo
    {
        public B1FormInfo(string formType)
        {
            FormInfo formInfo = Connection.SboApplication.ResourceData.GetFormInfo(formType);
            this.Title = formInfo.Title;
            this.Type = formInfo.Type;
        }

        public string Title { get; private set; }
        public string Type { get; private set; }

        public ItemInfo GetItemInfo(string itemUid, string columnUid)
        {
            // Fetches the form info again on every call using the stored Type, rather than keeping
            // the FormInfo object.
            return Connection.SboApplication.ResourceData.GetFormInfo(this.Type).GetItemInfo(itemUid, columnUid);
        }

        public ItemInfo GetItemInfo(string itemUid)
        {
            // Delegates to the two-argument overload with "-1" as the column uid.
            return this.GetItemInfo(itemUid, "-1");
        }
    }
}
