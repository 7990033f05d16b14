/*
 * Base for result grids that list records with a select column and a primary key column.
 * Subclasses supply Format and Fill, and this class toggles selection for all rows and returns the
 * keys of ticked rows, using the data table and column ids given to the constructor.
 */
namespace MasterDataManager.SharedMasterData.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LRF;

    using MasterDataManager.LRF;

    using SBO.UI;
    using SBO.UI.FormItems;

    using SAPbouiCOM;

    public abstract class ManagerResultUserControl : B1UserControl
    {
        private readonly string _dataTableUid;
        private readonly string _selectColUid;
        private readonly string _primaryKeyColUid;

        /// <summary>
        /// Fixed item ids shared by every subclass's form.
        /// </summary>
        protected struct Grid
        {
            public const string Result = "BOY_R_G1";
        }

        protected struct StaticText
        {
            public const string Status = "BOY_R_S1";
        }


        protected ManagerResultUserControl(B1Form form, string dataTableUid, string selectColUid, string primaryKeyColUid)
            : base(form)
        {
            _dataTableUid = dataTableUid;
            _selectColUid = selectColUid;
            _primaryKeyColUid = primaryKeyColUid;
        }

        public abstract void Format();
        public abstract void Fill(string whereCondition, Action resetAllSettings);

        protected B1StaticText StaticTextStatus { get { return Form.StaticTexts[StaticText.Status]; } }
        protected B1Grid GridResult { get { return Form.Grids[Grid.Result]; } }

        protected void HandleSelectAll()
        {
            // The form stays frozen while every row is updated, and the status bar is cleared only
            // after the using block ends.
            using (Form.Freeze())
            {
                var dataTable = Form.DataTables[_dataTableUid];
                // Acts as a toggle: if any row is ticked all rows are cleared, otherwise all are
                // ticked; with 1 of 10 ticked, all 10 end unticked.
                var select = dataTable.Rows.Any(x => x.GetValueAsBoolean(_selectColUid));

                Notification.StatusbarWarning(select ? Translation.DeselectingData : Translation.SelectingData);

                foreach (var row in dataTable.Rows)
                {
                    row.SetValue(_selectColUid, !select);
                }
            }

            Notification.StatusbarClear();
        }

		public List<T> GetSelectedPrimaryKeys<T>()
		{
			var primaryKeys = new List<T>();
			var type = typeof (T);
			foreach (var row in Form.DataTables[_dataTableUid].Rows)
			{
				if (row.GetValueAsBoolean(_selectColUid))
				{
					object value;
					// Integers are read with the integer getter; any other T is read as text and
					// converted with Convert.ChangeType, which throws when the text cannot become
					// T.
					if (type == typeof(int))
						value = Convert.ChangeType(row.GetValueAsInteger(_primaryKeyColUid), type);
					else
					{
						value = Convert.ChangeType(row.GetValueAsString(_primaryKeyColUid), type);
					}
					primaryKeys.Add((T) value);
				}
			}
			return primaryKeys;
		}
    }
}
