/*
 * List of result entries. CountError rescans the whole list on every read and counts the entries
 * whose Success is false; an empty list gives 0.
 */
using System;
using System.Collections.Generic;

namespace QuickCreate.Model
{
    public class ResultEntryCollection : List<ResultEntry>
    {
        public Int32 CountError
        {
            get
            {
                var count = 0;

                for (var i = 0; i < Count; i++)
                    if (!this[i].Success)
                        count++;

                return count;
            }
        }
    }
}
