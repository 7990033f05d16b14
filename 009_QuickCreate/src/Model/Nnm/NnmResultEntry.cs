/*
 * A ResultEntry that also records the contact name the result belongs to.
 */
using System;

namespace QuickCreate.Model.Nnm
{
    public class NnmResultEntry : ResultEntry
    {
        public NnmResultEntry(bool sucess, String note, String code, String name, String contactName)
            : base(sucess, note, code, name)
        {
            ContactName = contactName;
        }

        public String ContactName { get; set; }
    }
}
