/*
 * Declares two report kinds, bounce and unsubscribed, with explicit values 1 and 2.
 */
namespace B1MailChimp.Model
{
    public enum ReportType
    {
        Bounce = 1,
        Unsubscribed = 2
    }
}
