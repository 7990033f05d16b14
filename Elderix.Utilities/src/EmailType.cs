namespace Elderix.Utilities
{
    /// <summary>
    /// The recipient field an address goes into. CC and BCC are other spellings of Cc and Bcc.
    /// </summary>
    public enum EmailType
    {
        To = 1,
        Cc = 2,
        Bcc = 3,
        CC = Cc,
        BCC = Bcc
    }
}
