/*
 * One row pairing a template entry with a customer and a total, plus an InvoiceThis flag, sortable
 * through IComparable.
 */
using System;

namespace RecurringInvoices.Model
{
    public class InvoiceWizardPreviewLine : IComparable<InvoiceWizardPreviewLine>
    {
        internal InvoiceWizardPreviewLine(bool invoiceThis, string invoiceTemplateDocEntry, string cardCode,
                                          string cardName, double invoiceTemplateDocTotal)
        {
            InvoiceThis = invoiceThis;
            InvoiceTemplateDocEntry = invoiceTemplateDocEntry;
            CardCode = cardCode;
            CardName = cardName;
            InvoiceTemplateDocTotal = invoiceTemplateDocTotal;
        }

        internal bool InvoiceThis { get; private set; }
        internal string InvoiceTemplateDocEntry { get; private set; }
        internal string CardCode { get; private set; }
        internal string CardName { get; private set; }
        internal double InvoiceTemplateDocTotal { get; private set; }

      /// <summary>
      /// Compares CardCode first and InvoiceTemplateDocEntry second with culture-aware string
      /// comparison; InvoiceThis and the total play no part, and since DocEntry is a string, "10"
      /// sorts before "9". A null other sorts first.
      /// </summary>
      public int CompareTo(InvoiceWizardPreviewLine other)
      {
       if (other == null)
         return 1;
       if (CardCode.CompareTo(other.CardCode) != 0)
         return CardCode.CompareTo(other.CardCode);
       if (InvoiceTemplateDocEntry.CompareTo(other.InvoiceTemplateDocEntry) != 0)
            return InvoiceTemplateDocEntry.CompareTo(other.InvoiceTemplateDocEntry);
        return 0;
      }
    }
}
