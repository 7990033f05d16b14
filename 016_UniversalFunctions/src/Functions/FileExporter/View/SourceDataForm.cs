/*
 * Edits one SQL source statement of a parent ConfigurationForm in an embedded SQL editor. OpenForm
 * records which part the SQL belongs to (header, body, footer or mark-as-handled) and the SQL text
 * in user datasources, then loads the SQL into the editor. On OK, AddDataBack moves the editor
 * text into the SqlData datasource and passes it, with the source type, to the parent's
 * selectBack, then closes the form. Cancel discards the edit.
 */
#region Using Directives

using Shared.Model;
using Shared.UserControls;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.LRF;
using UniversalFunctions.View;

#endregion

namespace UniversalFunctions.Functions.FileExporter.View
{
    /// <summary>
    /// Source Data Form as Sql editor
    /// </summary>
    [B1Form(FormType, new[] { B1EventTypes.et_ITEM_PRESSED })]
    public class SourceDataForm : ModuleFormAdapterEx
    {
        // Tells the parent which SQL slot the text returns to. The values run from 1 for Header to
        // 4 for MarkAsHandled and are stored as an integer while the form is open.
        public enum SourceDataType
        {
            Header = 1,
            Body,
            Footer,
            MarkAsHandled
        }

        #region Field(s)

        // Size of the hidden text area behind the editor control.
        private const int EditDefaultWidth = 715;
        private const int EditDefaultHeight = 365;
        public const string FormType = "BOY_41_FE_SDF";

        private readonly string _parentFormUniqueId;
        private readonly SqlEditorUserControl _sqlEditorUserControl;
        #endregion

        public SourceDataForm(string parentFormUniqueId)
            : base(Translation.SQLSourceData, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, width: 745, height: 450)
        {
            // The layout, including the EditText.Sql text area, is created before the editor
            // control is bound to it.
            DesignForm();
            _parentFormUniqueId = parentFormUniqueId;

            // The editor sits at y = 20, below the SQL label that DesignForm anchors at (5, 5).
            _sqlEditorUserControl = DotNetUserControls.Add(() =>
                new SqlEditorUserControl(UniqueID, EditorUserControlType.AddOnSource, EditText.Sql),
                new FreePlacement(this, 5, 20, 30, 10));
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
        /// Add back source data
        /// </summary>
        private void AddDataBack()
        {
            using (Freeze())
            {
                var form = GetFormInstance<ConfigurationForm>(_parentFormUniqueId);
                if (form != null)
                {
                    // Sends the editor text into the datasource before it is read, so the parent
                    // receives the edited SQL.
                    _sqlEditorUserControl.SendSqlBackToUdo();

                    var sqlData = UserDatasources[UserDatasource.SqlData].ValueAsString;
                    // Casts the stored integer back to the enum it was written from in OpenForm.
                    var sourceType =
                        (SourceDataType)UserDatasources[UserDatasource.SourceDataType].ValueAsInteger;

                    form.selectBack(sqlData, sourceType);
                }

                // Closes even when the parent has gone, in which case the edit is lost.
                Close();
            }

        }

        /// <summary>
        /// Open this form
        /// </summary>
        public static void OpenForm(string parentFormUniqueId, SourceDataType sourceDataType, string sql)
        {
            var newForm = new SourceDataForm(parentFormUniqueId);

            using (newForm.Freeze())
            {
                // The source type is stored as its integer; for example, Footer is stored as 3.
                newForm.UserDatasources[UserDatasource.SourceDataType].ValueAsInteger = (int)sourceDataType;
                newForm.UserDatasources[UserDatasource.SqlData].ValueAsString = sql;
                newForm._sqlEditorUserControl.SetSql(sql);
            }
        }

        /// <summary>
        /// Design the form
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

            var sqlStaticText = StaticTexts.Add(StaticText.Sql, Translation.SQL, width: 50);

            var sqlEditText = EditTexts.AddTextArea(EditText.Sql, Translation.SQL,
                UserDatasource.SqlData, EditDefaultWidth, EditDefaultHeight, false);

            sqlStaticText.Move(5, 5);
            // The text area only carries the SQL; the user edits the text in the editor control.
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


        private struct Button
        {
            public const string Ok = "BOY_10";
        }

        private struct EditText
        {
            public const string Sql = "BOY_5";
        }

        private struct StaticText
        {
            public const string Sql = "BOY_12";
        }

        private struct UserDatasource
        {
            public const string SourceDataType = "BOY_9";
            public const string SqlData = "BOY_2";
        }
    }
}
