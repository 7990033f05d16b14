using System.Collections.Generic;

namespace LetterMerge.Model
{
    /// <summary>
    /// One letter of a merge: the replacements for one business partner.
    /// </summary>
    public class BusinessPartnerRecipient
    {
        public BusinessPartnerRecipient(IList<WordToReplace> wordsToReplace)
        {
            WordsToReplace = wordsToReplace;
        }

        public IList<WordToReplace> WordsToReplace { get; private set; }
    }
}
