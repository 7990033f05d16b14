/*
 * A master data entry, keyed by Code for removal, with its Name and the shared creation date.
 */
using System;

namespace RemoveUdoEntries.Model {
    public class UdoMasterDataEntry : UdoEntry {
        public UdoMasterDataEntry(string code, string name, DateTime createDate) : base(createDate) {
            Code = code;
            Name = name;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
    }
}
