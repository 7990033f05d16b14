/*
 * Collects values for the variables found in a mass delivery SQL statement, then starts the
 * delivery with the completed SQL. The constructor designs the variable-entry form and formats it
 * from the configuration's variable definitions and title. Pressing the OK button substitutes the
 * entered values into the stored SQL and runs one of four paths. It chooses the custom or normal
 * path by _isCustom, and then opens a preview window or generates mails directly on the parent
 * mass delivery form. All other item and choose-from-list events go to InputVarController, which
 * owns the input fields.
 */
namespace B1Print.View
{
    using B1Print.Control.DI;
    using B1Print.Model;
    using LRF;
    using SAPbouiCOM;
    using Shared.Function.InputVars.Controller;
    using Shared.Function.InputVars.Model;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SBO.UI.Events;

    /// <summary>
    /// Subscribes the form type to choose-from-list and item-pressed events; the choose-from-list
    /// events reach InputVarController through EventItem.
    /// </summary>
    [B1Form(FormType, B1EventTypes.et_CHOOSE_FROM_LIST, B1EventTypes.et_ITEM_PRESSED)]
    public class MassDeliveryVarsForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_85_MSQLVAR";

        private readonly ExecuteMassDeliveryParams _executeMassDeliveryParams;
        private readonly string _sql;
        private readonly MassDelivery _selectedConfiguration;
        private readonly string _parentFormUid;
        private readonly bool _isCustom;

        /// <summary>
        /// The form starts with an empty title and a 350 by 170 size;
        /// FormatDefineSurveyVariablesForm applies the configuration's own title.
        /// </summary>
        public MassDeliveryVarsForm(string parentFormUid, MassDelivery selectedConfiguration, ExecuteMassDeliveryParams executeMassDeliveryParams, string sql, bool isCustom)
            : base(string.Empty, BoFormBorderStyle.fbs_Sizable, 350, 170, null)
        {
            // Design must precede formatting because formatting fills in the variable items that
            // AddDesignDefineSurveyVariables creates.
            this.DesignForm();
            using (this.Freeze())
            {
                InputVarController.FormatDefineSurveyVariablesForm(this, sql, selectedConfiguration.SqlVars, Button.Ok, selectedConfiguration.SqlVarsTitle);
            }

            // These fields are set after design and formatting; neither step reads them, but
            // LaunchMassDelivery does.
            this._parentFormUid = parentFormUid;
            this._isCustom = isCustom;
            this._executeMassDeliveryParams = executeMassDeliveryParams;
            this._sql = sql;
            this._selectedConfiguration = selectedConfiguration;
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // The OK press is handled here and not passed to InputVarController; every other event
            // is.
            if (pVal.IsItemPressed(Button.Ok))
            {
                this.LaunchMassDelivery();
            }
            else
            {
                InputVarController.HandleItemEvents(pVal, this);
            }
        }

        private void DesignForm()
        {
            // A layout loaded from a saved definition already holds the variable items, so
            // building them again is skipped.
            if (this.LoadedFromXml())
            {
                return;
            }

            InputVarController.AddDesignDefineSurveyVariables(this);

            this.AddSupportForHebrewLanguage();
            this.SaveToXML();
        }

        private void LaunchMassDelivery()
        {
            // Detects which variables the stored SQL contains, then reads each one's entered value
            // from this form into a plain-format SQL string.
            var varInfo = InputVarController.VarsContainedInString(this._sql);
            var sqlString = InputVarController.GetVarDataString(this, this._sql, FormatType.Plain, varInfo);

            if (_isCustom)
            {
                this.HandleCustom(sqlString);
            }
            else
            {
                this.HandleNormal(sqlString);
            }

            // The window closes after any of the four paths, including the one that only shows the
            // parent-closed warning.
            this.Close();
        }

        private void HandleCustom(string sql)
        {
            // With preview enabled, the SQL goes to the custom preview window and the parent form
            // is not needed.
            if (this._executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryCustomPreviewForm.OpenForm(this._executeMassDeliveryParams.ReportEvent,
                                                       this._selectedConfiguration,
                                                       this._executeMassDeliveryParams,
                                                       sql);
            }
            else
            {
                B1Form parentForm;
                // Without preview, mails are generated on the parent form looked up by its UID; if
                // that form has been closed, only a status bar warning is shown and nothing runs.
                if (B1Form.IsFormOpen(this._parentFormUid, false, out parentForm))
                {
                    MassDeliveryForm.GenerateMailsNoPreviewForCustomMassDelivery(parentForm,
                                                                                 this._executeMassDeliveryParams,
                                                                                 this._selectedConfiguration,
                                                                                 sql);
                }
                else
                {
                    Notification.StatusbarWarning(Translation.ParentMassDeliveryWindowWasClosedCancellingExecution);
                }
            }
        }

        private void HandleNormal(string sql)
        {
            // Mirrors HandleCustom, using the normal preview window and the normal no-preview
            // generator.
            if (this._executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryPreviewForm.OpenForm(this._executeMassDeliveryParams.ReportEvent,
                                                 this._selectedConfiguration,
                                                 this._executeMassDeliveryParams,
                                                 sql);
            }
            else
            {
                B1Form parentForm;
                if (B1Form.IsFormOpen(this._parentFormUid, false, out parentForm))
                {
                    MassDeliveryForm.GenerateMailsNoPreviewForNormalMassDelivery(parentForm,
                                                                                 this._executeMassDeliveryParams,
                                                                                 this._selectedConfiguration,
                                                                                 sql);
                }
                else
                {
                    Notification.StatusbarWarning(Translation.ParentMassDeliveryWindowWasClosedCancellingExecution);
                }
            }
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // Points help at the mass delivery configuration topic.
            e.TopicId = "B1PrintMassDeliveryConfiguration";
        }

        private struct Button
        {
            public const string Ok = "BOY_B1";
        }
    }
}
