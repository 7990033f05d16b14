/*
 * Holds the creation date shared by both entry kinds, stored as culture-dependent short date text.
 */
using System;

namespace RemoveUdoEntries.Model {
    public class UdoEntry {
        public UdoEntry(DateTime createDate) {
            this.CreateDate = createDate.ToShortDateString();
        }

        public string CreateDate { get; private set; }
    }
}
