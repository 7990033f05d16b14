/*
 * Shows a sizable report of a failed SQL statement: the exception message as a heading, the
 * statement in a large read-only text area, the inner exception's message below that, and a hint
 * on where to look for the error. OpenForm logs the exception as a warning, constructs the form,
 * whose constructor builds or loads the layout, and then fills the fields. Pressing BOY_5 closes
 * the instance.
 */
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Model;
using SBO.Logging;
using static SBO.QuariFen.LRF.SboTranslation;



namespace SBO.QuariFen.View
{
    [B1Form("BOY_SBO_SQLREPORT_E")]
    public class SqlErrorForm : ModuleFormAdapterEx
    {
        #region Constants

        /// <summary>
        /// EventItem compares events against this constant, so it must equal the id given in the
        /// B1Form attribute.
        /// </summary>
        public const string FormType = "BOY_SBO_SQLREPORT_E";
        #endregion

        /// <summary>
        /// Builds (or loads) the layout; OpenForm fills in the statement and the messages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SqlErrorForm()
            : base(ErrorExecutingSql, BoFormBorderStyle.fbs_Sizable, 800, 520)
        {
            DesignForm();
        }

        #region Form Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // BOY_5 is the OK button added in DesignForm; pressing it closes this instance
            // directly.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("BOY_5"))
            {
                Close();
            }
        }
        #endregion

        #region Form Open and Create

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm(string sqlThatFailed)
        {
            // Wraps a bare statement in an exception whose message is the generic error text, so
            // both overloads take the same path.
            OpenForm(new SqlErrorException(ErrorExecutingSql, sqlThatFailed));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm(SqlErrorException exception)
        {
            Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Warning);

            var form = new SqlErrorForm();
            // Freeze returns a disposable here, and the using block unfreezes the form even if
            // filling the fields throws.
            using (form.Freeze())
            {
                form.AddEnviromentInformationToTitle();

                // An empty message keeps the heading set in DesignForm, and a missing inner
                // exception leaves BOY_7 empty.
                if (!string.IsNullOrEmpty(exception.Message))
                {
                    form.StaticTexts["BOY_1"].Caption = exception.Message;
                }

                if (exception.InnerException != null)
                {
                    form.UserDatasources["BOY_7"].ValueAsString = exception.InnerException.Message;
                }

                form.UserDatasources["BOY_4"].ValueAsString = exception.SqlThatFailed;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DesignForm()
        {
            // A layout restored from XML already contains every item, so returning here keeps them
            // from being added a second time.
            if (LoadedFromXml())
            {
                return;
            }

            // BOY_4 carries the statement and BOY_7 the inner message; the text areas bound to
            // them are disabled, so they show the text but cannot be edited.
            UserDatasources.Add("BOY_4", BoDataType.dt_LONG_TEXT);
            UserDatasources.Add("BOY_7", BoDataType.dt_LONG_TEXT);

            var lbl1 = StaticTexts.Add("BOY_1", ErrorExecutingSql, 700);
            var lbl2 = StaticTexts.Add("BOY_2", PleaseCheckTheAboveSqlInTheQueryGeneratorOrSqlManagementStudioToLocateTheError, 700);

            var tx = EditTexts.AddTextArea("BOY_3", string.Empty, "BOY_4", 775, 350, true);
            tx.Enabled = false;

            var tx1 = EditTexts.AddTextArea("BOY_6", string.Empty, "BOY_7", 775, 50, true);
            tx1.Enabled = false;

            lbl1.Move(5, 5);
            tx.PlaceBelow(lbl1);
            tx1.PlaceBelow(tx);
            lbl2.PlaceBelow(tx1);

            Buttons.AddOk("BOY_5", LRF.SboTranslation.Close);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }
        #endregion
    }
}
