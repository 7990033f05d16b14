namespace Elderix.Utilities
{
    /// <summary>
    /// One recipient address with the field it goes into.
    /// </summary>
    public class EmailElement
    {
        public EmailElement(EmailType type, string address)
        {
            Type = type;
            Address = address;
        }

        public EmailType Type { get; private set; }

        public string Address { get; private set; }

        /// <summary>
        /// For example "Cc: a@b.com".
        /// </summary>
        public override string ToString()
        {
            return Type + ": " + Address;
        }
    }
}
