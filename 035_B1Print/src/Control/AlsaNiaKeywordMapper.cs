/*
 * Expands the two alsaNia placeholders in a text. When either one appears, the document's one-time
 * credit card link replaces $[ALSANIA_ONETIMELINK], and Y or N for whether such a link can be
 * generated replaces $[ALSANIA_CAN_CREATE_ONETIMELINK]. Text without either placeholder is
 * returned unchanged. Any failure is logged with the document keys and rethrown.
 */
namespace B1Print.Control
{
    using System;
    using System.Text.RegularExpressions;

    using alsaNia.Integration.Control;

    using SAPbobsCOM;

    using SBO.DI;
    using SBO.Logging;

    /// <summary>
    /// The alsaNia keyword mapper.
    /// </summary>
    public static class AlsaNiaKeywordMapper
    {
        /// <summary>
        /// The replace special keywords.
        /// </summary>
        /// <param name="result"> The result. </param>
        /// <param name="docEntry"> The doc entry. </param>
        /// <param name="objectType"> The object type. </param>
        /// <param name="cardCode"> The card code. </param>
        public static string ReplaceSpecialKeywords(string result, int docEntry, string objectType, string cardCode)
        {
            try
            {
                // The alsaNia integration is contacted only when one of its keywords appears,
                // ignoring case.
                if (Regex.IsMatch(result, @"\$\[ALSANIA_ONETIMELINK\]", RegexOptions.IgnoreCase)
                    || Regex.IsMatch(result, @"\$\[ALSANIA_CAN_CREATE_ONETIMELINK\]", RegexOptions.IgnoreCase))
                {
                    // Both placeholders are replaced together once either is found, so the link is
                    // generated even when the text only asks whether one could be created.
                    var link = new OneTimeCreditCardLinkGenerator();
                    if (!(link.IsalsaNiaInstalledAndValidVersion()))
                    {
                        Log.WriteDefaultLogEntry(
                            string.Format(
                                "alsaNia is not setup correctly: | DocEntry: {0} | ObjectType: {1} | CardCode: {2} | Input: {3}",
                                docEntry,
                                objectType,
                                cardCode,
                                result));
                        // The failed check is logged above and then, through the catch below,
                        // logged a second time before the exception reaches the caller.
                        throw new Exception(
                            "alsaNia is either not installed, not the correct version or not setup correctly. Either stop using the alsaNia keywords or setup alsaNia correctly.");
                    }

                    // The link is requested for the user of the current company connection.
                    var onetimeLink = link.GenerateAddOneTimeCreditCardLink(docEntry, objectType, cardCode, Connection.SboCompany.UserName);

                    var canGenerateLink = link.CanGenerateAddOneTimeCreditCardLink(docEntry, objectType, cardCode);

                    result = Regex.Replace(result, @"\$\[ALSANIA_ONETIMELINK\]", onetimeLink, RegexOptions.IgnoreCase);
                    result = Regex.Replace(result, @"\$\[ALSANIA_CAN_CREATE_ONETIMELINK\]", canGenerateLink ? "Y" : "N", RegexOptions.IgnoreCase);
                }

                return result;
            }
            catch (Exception e)
            {
                Log.WriteDefaultLogEntry(
                    string.Format(
                        "Could not replace alsaNia keywords | DocEntry: {0} | ObjectType: {1} | CardCode: {2} | Exception: {3} | Input: {4}",
                        docEntry,
                        objectType,
                        cardCode,
                        e,
                        result));
                // A bare throw keeps the original stack trace; the logged input is the text as it
                // stood when the error happened.
                throw;
            }
        }
    }
}
