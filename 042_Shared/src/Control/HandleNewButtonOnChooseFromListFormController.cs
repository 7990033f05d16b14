/*
 * Carries the target of a choose-from-list lookup into that list's form, so the target reaches the
 * delegate when HandleNewButtonPressed runs. A caller stores the target in the static TargetData.
 * AddAndSetUserDatasources creates four user data sources on the list form and copies the target
 * into them. HandleNewButtonPressed reads them back, clicks the form's button 2 and calls openForm
 * with the saved form, item, column and row.
 */
using System;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItemCollections;

namespace Shared.Control
{
    public class HandleNewButtonOnChooseFromListFormController
    {
        /// <summary>
        /// Static and shared by every instance. Nothing here clears it, so the last value set is
        /// copied into each later list form.
        /// </summary>
        public static TargetData TargetData;

        private struct UserDataSource
        {
            public const string FormUid = "BOY_CFLT_1";
            public const string ItemUid = "BOY_CFLT_2";
            public const string ColUid = "BOY_CFLT_3";
            public const string RowUid = "BOY_CFLT_4";
        }

        public bool ShouldAddNewButtonToChooseFromListForm(DbDatasourceCollection collection, string tableName)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                // Returns true as soon as any data source on the form is bound to tableName.
                if (collection[i].TableName == tableName )
                {
                    return true;
                }
            }
            return false;

        }

        public void AddAndSetUserDatasources(B1Form evenForm)
        {
            evenForm.UserDatasources.Add(UserDataSource.FormUid, BoDataType.dt_SHORT_TEXT, 254);
            evenForm.UserDatasources.Add(UserDataSource.ItemUid, BoDataType.dt_SHORT_TEXT, 254);
            evenForm.UserDatasources.Add(UserDataSource.ColUid, BoDataType.dt_SHORT_TEXT, 254);
            evenForm.UserDatasources.Add(UserDataSource.RowUid, BoDataType.dt_LONG_NUMBER, 254);
            // When no target has been stored, the four data sources are created but left unset.
            if (TargetData != null)
            {
                evenForm.UserDatasources[UserDataSource.FormUid].ValueAsString = TargetData.FormUid;
                evenForm.UserDatasources[UserDataSource.ItemUid].ValueAsString = TargetData.ItemUid;
                evenForm.UserDatasources[UserDataSource.ColUid].ValueAsString = TargetData.ColUid;
                evenForm.UserDatasources[UserDataSource.RowUid].ValueAsInteger = TargetData.RowUid;
            }

        }

        public void HandleNewButtonPressed(B1Form eventForm, Action<string, string, string, int> openForm)
        {
            var formUid = eventForm.UserDatasources[UserDataSource.FormUid].ValueAsString;
            var itemUid = eventForm.UserDatasources[UserDataSource.ItemUid].ValueAsString;
            var colUid = eventForm.UserDatasources[UserDataSource.ColUid].ValueAsString;
            // All four values are read before the click, so they are in hand when the delegate
            // runs, whatever the click does to this form.
            var rowUid = eventForm.UserDatasources[UserDataSource.RowUid].ValueAsInteger;
            eventForm.Buttons["2"].Click();
            openForm(formUid, itemUid, colUid, rowUid);
        }
    }

    public class TargetData
    {
        public string FormUid { get; set; }
        public string ItemUid { get; set; }
        public string ColUid { get; set; }
        public int RowUid { get; set; }

        /// <summary>
        /// Column and row default to null and 0 when only a form and an item are given.
        /// </summary>
        public TargetData(string formUid, string itemUid, string colUid = null, int rowUid = 0)
        {
            FormUid = formUid;
            ItemUid = itemUid;
            ColUid = colUid;
            RowUid = rowUid;
        }
    }
}
