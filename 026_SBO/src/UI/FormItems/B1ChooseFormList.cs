/*
 * Wraps a SAPbouiCOM ChooseFromList given at construction and passes through its unique ID, system
 * flag, object type and conditions. Conditions cross in B1Conditions wrappers: SetConditions
 * unwraps InnerConditions, while GetConditions wraps the list's current conditions in a new
 * B1Conditions on each call.
 */
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems {
    public class B1ChooseFormList {
        /// <summary>
        /// Set once in the constructor and never replaced. A null argument is stored as given, and
        /// the first member call that uses it then throws NullReferenceException.
        /// </summary>
        private readonly ChooseFromList _innerChooseFormList;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ChooseFormList(ChooseFromList chooseFromList) {
            _innerChooseFormList = chooseFromList;
        }

        public ChooseFromList InnerChooseFromList {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerChooseFormList; }
        }

        public string UniqueID {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerChooseFormList.UniqueID; }
        }

        /// <summary>
        /// conditions must not be null, because its InnerConditions is read before the call is
        /// made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetConditions(B1Conditions conditions) {
            _innerChooseFormList.SetConditions(conditions.InnerConditions);
        }

        public bool IsSystem {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerChooseFormList.IsSystem; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Conditions GetConditions() {
            return new B1Conditions(_innerChooseFormList.GetConditions());
        }

        public string ObjectType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerChooseFormList.ObjectType; }
        }
    }
}
