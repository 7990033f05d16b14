/*
 * Outcome of one operation: a success flag, code, name and note. Only Note can change after
 * construction.
 */
using System;

namespace QuickCreate.Model
{
    public class ResultEntry
    {
        public ResultEntry(Boolean sucess, String note, String code, String name)
        {
            Success = sucess;
            Note = note;
            Code = code;
            Name = name;
        }

        public Boolean Success { get; private set; }
        public String Code { get; private set; }
        public String Name { get; private set; }
        public String Note { get; set; }

        /// <summary>
        /// Produces "Success - " or "Error - " followed by Note; a null note leaves just the
        /// prefix.
        /// </summary>
        public override String ToString()
        {
            return String.Format("{0} - {1}", Success ? "Success" : "Error", Note);
        }
    }
}
