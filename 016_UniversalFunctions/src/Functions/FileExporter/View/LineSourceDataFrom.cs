/*
 * Edits the SQL of one line source row for the parent LineSourcesForm. OpenForm creates the form,
 * stores the row index and the SQL in user datasources, and loads the SQL into an embedded SQL
 * editor control tied to a hidden text area. On OK, AddDataBack pushes the editor text back, hands
 * the row index and SQL to the parent's SelectBackFileExporterLineSourceDataSql, and closes the
 * form. Cancel leaves the parent row untouched.
 */
#region Using Directives

using System;
using Shared.Model;
using Shared.UserControls;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using UniversalFunctions.LRF;

#endregion

namespace UniversalFunctions.Functions.FileExporter.View
{
    [B1Form(FormType, new[] { B1EventTypes.et_ITEM_PRESSED })]
    public class LineSourceDataFrom : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_41_FE_LSDF";
        // Editor control shown over the form. The hidden EditText.Sql text area, bound to the
        // SqlData datasource, links it to the form's data.
        private readonly SqlEditorUserControl _sqlEditorUserControl;
        private readonly string _parentFormUid;

        public LineSourceDataFrom(string parentFormUid)
            : base(Translation.SourceData, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width: 745, height: 450)
        {
            _parentFormUid = parentFormUid;
            // The layout, including the hidden text area, must exist before the editor control is
            // created against EditText.Sql.
            DesignForm();

            _sqlEditorUserControl = DotNetUserControls.Add(() =>
                new SqlEditorUserControl(UniqueID, EditorUserControlType.AddOnSource, EditText.Sql),
                new FreePlacement(this, 5, 5, 41, 11));
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsItemPressed(Button.Ok))
                {
                    AddDataBack();
                }
            }
        }

        /// <summary>
        /// Add data back to UDO, and parentform
        /// </summary>
        private void AddDataBack()
        {
            // Runs first so that the SqlData value read below holds what the user typed in the
            // editor, not the text loaded at open.
            _sqlEditorUserControl.SendSqlBackToUdo();

            // If the parent has been closed, the edited SQL is dropped, but this form still
            // closes.
            var parentForm = GetFormInstance<LineSourcesForm>(_parentFormUid);
            if (parentForm != null)
            {
                using (Freeze())
                {
                    string backSqlData = UserDatasourceSqlData.ValueAsString;
                    // The row index recorded in OpenForm decides which row of the parent's data
                    // table receives the SQL.
                    int backRowIndex = UserDatasourceRowIndex.ValueAsInteger;

                    parentForm.SelectBackFileExporterLineSourceDataSql(backRowIndex, backSqlData);
                }
            }

            Close();
        }

        /// <summary>
        /// Open and fillup this form
        /// </summary>
        public static void OpenForm(string parentFormUid, int row, string data)
        {
            var newForm = new LineSourceDataFrom(parentFormUid);

            using (newForm.Freeze())
            {
                // Converts bare line feeds to the platform line break before display; for example,
                // "select 1\nfrom x" becomes "select 1\r\nfrom x" on Windows. The data must not be
                // null here.
                data = data.Replace("\n", Environment.NewLine);

                newForm.UserDatasources[UserDatasource.RowIndex].ValueAsInteger = row;
                newForm.UserDatasources[UserDatasource.SqlData].ValueAsString = data;
                newForm._sqlEditorUserControl.SetSql(data);
            }
        }

        /// <summary>
        /// Design form
        /// </summary>
        private void DesignForm()
        {
            // A cached layout already holds the datasources and items, so they are created only on
            // first use.
            if (LoadedFromXml())
            {
                return;
            }


            UserDatasources.Add(UserDatasource.SqlData, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            UserDatasources.Add(UserDatasource.SourceDataType, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);
            UserDatasources.Add(UserDatasource.RowIndex, SAPbouiCOM.BoDataType.dt_LONG_NUMBER);

            var sqlEditText = EditTexts.AddTextArea(EditText.Sql, Translation.SQL,
                UserDatasource.SqlData, 5, 5, false);
            // The text area stays on the form only as a data carrier behind the editor control.
            sqlEditText.MoveOffScreen();

            Buttons.AddOk(Button.Ok, SboTranslation.Ok);
            Buttons.AddCancel();

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            e.TopicId = "UnivFuncFileExpoUFFE";
        }


        private B1UserDatasource UserDatasourceRowIndex
        {
            get
            {
                return UserDatasources[UserDatasource.RowIndex];
            }
        }

        private B1UserDatasource UserDatasourceSqlData
        {
            get
            {
                return UserDatasources[UserDatasource.SqlData];
            }
        }

        private struct Button
        {
            public const string Ok = "BOY_10";
        }

        private struct EditText
        {
            public const string Sql = "BOY_5"; 
        }

        private struct UserDatasource
        {
            public const string SourceDataType = "BOY_9";
            public const string SqlData = "BOY_2";
            public const string RowIndex = "BOY_11";
        }
    }
}
