// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): a form's choose-from-list objects.
// No list window opens here; a test or the replay ("choose") raises et_CHOOSE_FROM_LIST with the chosen rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class ChooseFromListCreationParams
    {
        public string UniqueID { get; set; } = "";
        public string ObjectType { get; set; } = "";
        public bool MultiSelection { get; set; }
    }

    public class ChooseFromList
    {
        private Conditions _conditions = new Conditions();

        public string UniqueID { get; internal set; }
        public string ObjectType { get; internal set; }
        public bool MultiSelection { get; internal set; }
        /// <summary>
        /// IsSystem is fixed at false in this stub, whereas the client reports true for the
        /// system-defined lists that a form brings with it.
        /// </summary>
        public bool IsSystem { get { return false; } }

        public Conditions GetConditions()
        {
            var copy = new Conditions();
            copy.LoadFromXML(_conditions.GetAsXML());
            return copy;
        }

        public void SetConditions(Conditions Conditions) { _conditions = Conditions ?? new Conditions(); }
    }

    public class ChooseFromListCollection : IEnumerable
    {
        private readonly List<ChooseFromList> _list = new List<ChooseFromList>();

        public int Count { get { return _list.Count; } }

        public ChooseFromList Add(ChooseFromListCreationParams CreationParams)
        {
            if (_list.Any(c => c.UniqueID == CreationParams.UniqueID)) throw Error.Com("ChooseFromList - Already exists [" + CreationParams.UniqueID + "]");
            var cfl = new ChooseFromList { UniqueID = CreationParams.UniqueID, ObjectType = CreationParams.ObjectType, MultiSelection = CreationParams.MultiSelection };
            _list.Add(cfl);
            return cfl;
        }

        public ChooseFromList Item(object Index)
        {
            if (Index is int i) return _list[i];
            var c = _list.FirstOrDefault(x => x.UniqueID == Convert.ToString(Index));
            if (c == null) throw Error.Com("ChooseFromList - Not found [" + Index + "]");
            return c;
        }

        public IEnumerator GetEnumerator() { return _list.ToList().GetEnumerator(); }
    }
}
