/*
 * Groups the unique ids of the form items tied to one variable (label, edit text, combo box,
 * choose-from-list and linked button) with the name of a user data source, all fixed by the
 * constructor.
 */
namespace Shared.Function.InputVars.Model
{
    public class VariableRelatedUids
    {

        /// <summary>
        /// All six arguments are plain strings taken by position, so swapping two ids still
        /// compiles.
        /// </summary>
        public VariableRelatedUids(string staticTextUid,string editTextUid,string comboUid,string chooseFromListUid,
                                    string linkedButtonUid, string userDatasource)
        {
            ChooseFromListUid = chooseFromListUid;
            LinkedButtonUid = linkedButtonUid;
            UserDatasource = userDatasource;
            StaticTextUid = staticTextUid;
            EditTextUid = editTextUid;
            ComboUid = comboUid;
        }
     
        public string UserDatasource { get; private set; }
        public string StaticTextUid { get; private set; }
        public string EditTextUid { get; private set; }
        public string ComboUid { get; private set; }
        public string LinkedButtonUid { get; private set; }
        public string ChooseFromListUid { get; private set; }
    }
}
