/*
 * Carries one read-only line of a dunning wizard run: which wizard, which business partner card,
 * letter number and level, language and the due-date range.
 */
using System;

namespace B1Print.Model
{
    public class DunningWizardLine
    {
        public int WizardId { get; private set; }
        public string WizardName { get; private set; }
        public string CardCode { get; private set; }
        public int LetterNum { get; private set; }
        public int LangCode { get; private set; }
        public DateTime DueDate { get; private set; }
        public DateTime ToDueDate { get; private set; }
        public string LetterLevel { get; private set; }

        /// <summary>
        /// Arguments are positional with letterLevel before langCode, which differs from the
        /// property order above; callers passing them by position must follow this signature.
        /// </summary>
        public DunningWizardLine(int wizardId, string wizardName, string cardCode, int letterNum, string letterLevel, int langCode, DateTime dueDate, DateTime toDueDate)
        {
            WizardId = wizardId;
            WizardName = wizardName;
            CardCode = cardCode;
            LetterNum = letterNum;
            LetterLevel = letterLevel;
            LangCode = langCode;
            DueDate = dueDate;
            ToDueDate = toDueDate;
        }
    }
}
