/*
 * Holds one open activity row. The constructor sets the number, date, BpName and details once, and
 * the grid shows these properties as its columns.
 */
using System;

namespace B1Dashboard.View.Widgets.OpenItemsWidget.Model
{
    public class OpenItemActivity
    {
        public int Number { get; private set; }
        public DateTime Date { get; private set; }
        public string BpName { get; private set; }
        public string Details { get; private set; }

        public OpenItemActivity(int number, DateTime date, string bpName, string details)
        {
            Number = number;
            Date = date;
            BpName = bpName;
            Details = details;
        }
    }
}
