/*
 * A document entry, keyed by DocEntry for removal, with DocNum and the shared creation date shown
 * alongside.
 */
using System;

namespace RemoveUdoEntries.Model {
    public class UdoDocumentDataEntry : UdoEntry {
        public UdoDocumentDataEntry(int docEntry, int docNum, DateTime createDate) : base(createDate) {
            DocEntry = docEntry;
            DocNum = docNum;
        }

        public int DocEntry { get; private set; }
        public int DocNum { get; private set; }
    }
}
