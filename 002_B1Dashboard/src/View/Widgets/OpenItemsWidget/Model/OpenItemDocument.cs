/*
 * Holds one open document row, with every value set once by the constructor. The grid hides
 * DocEntry, Currency and DocumentOpenTotalLocal but still reads them. DocEntry is the key behind
 * the DocNum link. Currency is appended to each DocumentOpenTotal cell. DocumentOpenTotalLocal is
 * summed in the footer when rows carry more than one currency.
 */
using System;

namespace B1Dashboard.View.Widgets.OpenItemsWidget.Model
{
    public class OpenItemDocument
    {
        public int DocEntry { get; }
        public int DocNum { get; }
        public string CustomerName { get; }
        public string CustomerRefNo { get; }
        public DateTime DueDate { get; }
        public string Currency { get; }
        public decimal DocumentOpenTotal { get; }
        public decimal DocumentOpenTotalLocal { get; }

        public OpenItemDocument(int docEntry, int docNum, string customerName, string customerRefNo, DateTime dueDate, string currency, decimal documentOpenTotal, decimal documentOpenTotalLocal)
        {
            DocEntry = docEntry;
            DocNum = docNum;
            CustomerName = customerName;
            CustomerRefNo = customerRefNo;
            DueDate = dueDate;
            Currency = currency;
            DocumentOpenTotal = documentOpenTotal;
            DocumentOpenTotalLocal = documentOpenTotalLocal;
        }
    }
}
