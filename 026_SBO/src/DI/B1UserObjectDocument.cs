using System;
using System.Runtime.InteropServices;

using SAPbobsCOM;

using System.Windows.Forms;

namespace SBO.DI
{
    public class B1UserObjectDocument : B1UserObject
    {
        /// <summary>
        /// Initialize with a reference to the UDO document.
        /// </summary>
        public B1UserObjectDocument(string uid)
            : base(uid)
        {
        }

        /// <summary>
        /// Retrieve a document by its DocEntry and populate its properties with the retrieved data
        /// </summary>
        public void GetByKey(int docEntry)
        {
            // DocEntry is the key field for UDO documents, passed as text.
            base.GetByKey("DocEntry", docEntry.ToString());
        }

        /// <summary>
        /// Add a document
        /// </summary>
        public new int Add()
        {
            // The base Add result is read for its "DocEntry" property and converted, so the caller
            // gets the new document's entry number.
            return Convert.ToInt32(base.Add().GetProperty("DocEntry"));
        }

        /// <summary>
        /// Checks if a document record exists by given docEntry
        /// </summary>
        public bool ExistRecord(int docEntry)
        {
            // A failed lookup surfaces as a COMException, which is taken to mean the record does
            // not exist; other exception types still propagate.
            try
            {
                GetByKey(docEntry);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }
    }
}
