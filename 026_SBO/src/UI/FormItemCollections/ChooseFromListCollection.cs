using SAPbouiCOM;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace
namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// B1Forms ChooseFromListCollection class
    /// </summary>
    public class ChooseFromListCollection : System.Collections.Generic.IEnumerable<B1ChooseFormList>
    {
        /// <summary>
        /// Unlike the item collections, this one does not derive from ItemCollection;
        /// choose-from-lists are form-level objects, not form items.
        /// </summary>
        private readonly B1Form _b1Form;

        public ChooseFromListCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        private B1ChooseFormList CreateBasicChooseFromList(string uid, string objectType, bool multiSelection,
                                                           B1Conditions conditions)
        {
            // The creation params object comes from the global SBO application connection, so that
            // connection must be established before any Add call.
            var creationPackage =
                (ChooseFromListCreationParams) Connection.SboApplication.CreateObject(
                    BoCreatableObjectType.cot_ChooseFromListCreationParams);
            creationPackage.UniqueID = uid;
            creationPackage.MultiSelection = multiSelection;
            creationPackage.ObjectType = objectType;

            // Adding registers the list on the form under UniqueID, so a UID already used on the
            // same form makes this call fail.
            ChooseFromList chooseFromListItem = _b1Form.InnerChooseFromLists.Add(creationPackage);

            // Null conditions leave the list unfiltered; every overload without a conditions
            // argument passes null.
            if (conditions != null)
            {
                chooseFromListItem.SetConditions(conditions.InnerConditions);
            }

            return new B1ChooseFormList(chooseFromListItem);
        }


        /// <summary>
        /// Adds a chooseFromList with conditions attached
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="objectType"></param>
        /// <param name="multiSelection"></param>
        /// <param name="conditions"></param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType, bool multiSelection, B1Conditions conditions)
        {
            return CreateBasicChooseFromList(uid, objectType, multiSelection, conditions);
        }

        /// <summary>
        /// Adds a chooseFromList
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="objectType"></param>
        /// <param name="multiSelection"></param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType, bool multiSelection)
        {
            return CreateBasicChooseFromList(uid, objectType, multiSelection, null);
        }

        /// <summary>
        /// Adds a chooseFromList with NO multiselection
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType)
        {
            // Defaults to single selection, so the user can pick only one record.
            return CreateBasicChooseFromList(uid, objectType, false, null);
        }

        /// <summary>
        /// Gets a chooseFromList Item by UID
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public B1ChooseFormList this[string uid]
        {
            // Each access builds a new wrapper around the form's stored list; lookups by a UID
            // that is not present fail in the UI API call.
            get { return new B1ChooseFormList(_b1Form.InnerChooseFromLists.Item(uid)); }
        }

        /// <summary>
        /// Gets a chooseFromList Item by Index
        /// </summary>
        /// <returns></returns>
        public B1ChooseFormList this[int index]
        {
            // The index is passed straight to the UI API collection with no range check here.
            get { return new B1ChooseFormList(_b1Form.InnerChooseFromLists.Item(index)); }
        }

        /// <summary>
        /// Returns the number of objects in the collection
        /// </summary>
        public int Count
        {
            // Read live from the form each time, so it reflects lists added by other code too.
            get { return _b1Form.InnerChooseFromLists.Count; }
        }

        // Enumerable, so a form can fill it with a collection initializer ({ uid, objectType }).
        public System.Collections.Generic.IEnumerator<B1ChooseFormList> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
