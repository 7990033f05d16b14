/*
 * Immutable record of one document that can be settled, holding its due date, open total and
 * currency. It carries two business-partner pairs, the consolidated code and name and the original
 * code and name, next to an IsConsolidated flag. The constructor fixes every value, and Clone
 * builds an equal copy.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class DocumentAvaliableForSettelment
    {
        public string ObjType { get; }

        public int DocEntry { get; }

        public int DocNum { get; }

        public DateTime DocDueDate { get; }

        public string ConsolidatedCardCode { get; }

        public string ConsolidatedCardName { get; }

        public decimal OpenDocTotal { get; }

        public string DocumentCurrency { get; }

        public bool IsConsolidated { get; }

        public string OriginalCardCode { get; }

        public string OriginalCardName { get; }

        public DocumentAvaliableForSettelment(string objType, int docEntry, int docNum, DateTime docDueDate, string consolidatedCardCode, string consolidatedCardName, decimal openDocTotal, string documentCurrency, bool isConsolidated, string originalCardCode, string originalCardName)
        {
            ObjType = objType;
            DocEntry = docEntry;
            DocNum = docNum;
            DocDueDate = docDueDate;
            ConsolidatedCardCode = consolidatedCardCode;
            ConsolidatedCardName = consolidatedCardName;
            OpenDocTotal = openDocTotal;
            DocumentCurrency = documentCurrency;
            IsConsolidated = isConsolidated;
            OriginalCardCode = originalCardCode;
            OriginalCardName = originalCardName;
        }

        /// <summary>
        /// Passes each of the eleven get-only properties back through the constructor, so the copy
        /// matches the source field by field; any property added to the class must also be added
        /// here, or copies will lose it.
        /// </summary>
        public DocumentAvaliableForSettelment Clone()
        {
            return new DocumentAvaliableForSettelment(
                ObjType,
                DocEntry,
                DocNum,
                DocDueDate,
                ConsolidatedCardCode,
                ConsolidatedCardName,
                OpenDocTotal,
                DocumentCurrency,
                IsConsolidated,
                OriginalCardCode,
                OriginalCardName);
        }
    }
}
