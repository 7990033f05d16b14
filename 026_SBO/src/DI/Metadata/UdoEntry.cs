using SAPbobsCOM;
using System.Collections.Generic;
using System;

namespace SBO.DI.Metadata
{
    /// <summary>
    /// OUDO entries.
    /// </summary>
    [B1Table("OUDO")]
    public class UdoEntry : IB1Object
    {
        /// <summary>
        /// UDO code.
        /// </summary>
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// Full UDO name.
        /// </summary>
        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Delete possibility.
        /// </summary>
        [B1Field("CanDelete")]
        public bool CanDelete { get; set; }

        /// <summary>
        /// Logging possibility.
        /// </summary>
        [B1Field("CanLog")]
        public bool CanLog { get; set; }

        /// <summary>
        /// UDO type.
        /// </summary>
        [B1Field("TYPE")]
        public BoUDOObjType Type { get; set; }

        /// <summary>
        /// Table rows for documents UDO.
        /// </summary>
        [B1SubTable("UDO1", "Code", "Code")]
        public List<UdoLineEntry> Lines { get; set; }

        /// <summary>
        /// Leaves Lines null, unlike the other constructor.
        /// </summary>
        public UdoEntry()
        {
        }

        /// <summary>
        /// Starts with an empty Lines list, so table rows can be added at once.
        /// </summary>
        public UdoEntry(string code, string name, BoUDOObjType type)
        {
            Code = code;
            Name = name;
            Type = type;
            Lines = new List<UdoLineEntry>();
        }

        /// <summary>
        /// Returns true when the delete option differs, or when a log table is requested but
        /// logging is off. A registered object that already logs is never flagged because of the
        /// log table.
        /// </summary>
        internal bool NeedChanges(string name, bool canDelete, string logTable)
        {
            name.Replace(" ", "_");
            return CanDelete != canDelete || (!CanLog && !string.IsNullOrEmpty(logTable));
        }
    }
}
