/*
 * Wraps the data tables of a B1Form's inner form in B1DataTable objects. It can add a new table by
 * uid or find an existing one by uid or by position. Lookups by uid are cached per collection
 * instance, so reading the same uid twice returns the same wrapper. Lookups by index build a new
 * wrapper on every call.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class DataTableCollection
    {
        private readonly B1Form _b1Form;
        /// <summary>
        /// Created on the first uid lookup. Add does not store into it, so the first uid lookup
        /// after Add creates and caches a separate wrapper.
        /// </summary>
        private Dictionary<string, B1DataTable> _cached;

        public DataTableCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        public B1DataTable Add(string uid)
        {
            var innerDatatable = _b1Form.InnerFormDataTables.Add(uid);
            return new B1DataTable(innerDatatable);
        }

        /// <summary>
        /// Gets the DataTable with the specified uid
        /// </summary>
        public B1DataTable this[string uid]
        {
            get
            {
                if (_cached == null)
                {
                    _cached = new Dictionary<string, B1DataTable>();
                }

                B1DataTable result;

                if (_cached.ContainsKey(uid))
                {
                    return _cached[uid];
                }

                // Any failure of the inner lookup, such as an unknown uid, is replaced by
                // DataTableNowFoundException with the uid and the form's TypeEx, and the inner
                // exception is dropped.
                try
                {
                    result = new B1DataTable(_b1Form.InnerFormDataTables.Item(uid));
                    _cached.Add(uid, result);
                }
                catch (Exception)
                {
                    throw new DataTableNowFoundException(uid, _b1Form.TypeEx);
                }

                return result;
            }
        }

        public B1DataTable this[int index]
        {
            get
            {
                try
                {
                    var dt = _b1Form.InnerFormDataTables.Item(index);
                    return new B1DataTable(dt);
                }
                catch (Exception)
                {
                    throw new DataTableNowFoundException(index, _b1Form.TypeEx);
                }
            }
        }

        public int Count
        {
            get
            {
                return _b1Form.InnerFormDataTables.Count;
            }
        }
        
    }
}
