// Stand-in for the mail program's automation interface (Microsoft.Office.Interop.Outlook): an in-memory
// mail program with only the members 035_B1Print calls. A mail item that is sent lands in SentItems,
// one that is saved lands in Drafts; each keeps its recipients, subject, body and attachment paths.
// No mail program is started, nothing is shown and nothing leaves the machine.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Items and sessions are imitated loosely: CreateItem ignores the item type it is given and
    /// always returns a new MailItem, and Logon ignores its profile, password, dialog and session
    /// arguments and only sets LoggedOn, where the mail program would log on with that profile.
    /// </summary>
    public enum OlItemType { olMailItem = 0 }

    public enum OlMailRecipientType { olOriginator = 0, olTo = 1, olCC = 2, olBCC = 3 }

    public enum OlBodyFormat { olFormatUnspecified = 0, olFormatPlain = 1, olFormatHTML = 2, olFormatRichText = 3 }

    public interface _Application
    {
        NameSpace GetNamespace(string type);
        object CreateItem(OlItemType itemType);
    }

    /// <summary>The mail program: its sent and draft folders, shared by every instance.</summary>
    public class ApplicationClass : _Application
    {
        private static readonly object Sync = new object();
        private static readonly List<MailItem> SentList = new List<MailItem>();
        private static readonly List<MailItem> DraftList = new List<MailItem>();

        public static IList<MailItem> SentItems { get { lock (Sync) return SentList.ToList(); } }
        public static IList<MailItem> Drafts { get { lock (Sync) return DraftList.ToList(); } }

        /// <summary>Empties both folders.</summary>
        public static void Reset()
        {
            lock (Sync)
            {
                SentList.Clear();
                DraftList.Clear();
            }
        }

        public NameSpace GetNamespace(string type)
        {
            return new NameSpace(type);
        }

        public object CreateItem(OlItemType itemType)
        {
            return new MailItem();
        }

        internal static void Store(MailItem item, bool sent)
        {
            lock (Sync)
            {
                DraftList.Remove(item);
                (sent ? SentList : DraftList).Add(item);
            }
        }
    }

    public class NameSpace
    {
        internal NameSpace(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }
        public bool LoggedOn { get; private set; }

        public void Logon(object profile, object password, object showDialog, object newSession)
        {
            LoggedOn = true;
        }
    }

    public interface _MailItem
    {
        Recipients Recipients { get; }
        Attachments Attachments { get; }
        string Subject { get; set; }
        string Body { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        void Send();
        void Save();
        void Display(object modal);
    }

    public class MailItem : _MailItem
    {
        public MailItem()
        {
            Recipients = new Recipients();
            Attachments = new Attachments();
        }

        public Recipients Recipients { get; private set; }
        public Attachments Attachments { get; private set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public string HTMLBody { get; set; }
        public OlBodyFormat BodyFormat { get; set; }
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public bool Displayed { get; private set; }

        public void Send()
        {
            ApplicationClass.Store(this, true);
        }

        public void Save()
        {
            ApplicationClass.Store(this, false);
        }

        public void Display(object modal)
        {
            Displayed = true;
        }
    }

    public class Recipient
    {
        internal Recipient(string address)
        {
            Address = address;
            Type = (int)OlMailRecipientType.olTo;
        }

        public string Address { get; private set; }
        public int Type { get; set; }
        public bool Resolved { get; internal set; }
    }

    public class Recipients : List<Recipient>
    {
        public Recipient Add(string name)
        {
            var recipient = new Recipient(name);
            base.Add(recipient);
            return recipient;
        }

        /// <summary>An address resolves when it has the form name@domain.</summary>
        public bool ResolveAll()
        {
            foreach (var recipient in this)
            {
                var at = recipient.Address == null ? -1 : recipient.Address.IndexOf('@');
                recipient.Resolved = at > 0 && at < recipient.Address.Length - 1;
            }
            return this.All(r => r.Resolved);
        }
    }

    public class Attachments : List<string>
    {
        /// <summary>
        /// The mail program's Add copies the file into the item and returns an attachment object;
        /// here only the path string is kept and returned, the type, position and display name are
        /// ignored, and no file is read.
        /// </summary>
        public string Add(object source, object type, object position, object displayName)
        {
            var path = (string)source;
            base.Add(path);
            return path;
        }
    }
}
