/*
 * Groups FoundingAccountLine entries; the constructor starts with an empty list, so Lines is not
 * null unless it is reassigned.
 */
using System.Collections.Generic;

namespace alsaNia.Shared.Model.Ramtool
{
    public class RamtoolFoundingAccountTransfer
    {
        public List<FoundingAccountLine> Lines { get; set; }

        public RamtoolFoundingAccountTransfer()
        {
            Lines = new List<FoundingAccountLine>();
        }
    }
}
