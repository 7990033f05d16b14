/*
 * Hosts the activity mass-update and mass-delete screen. It has a header for picking or typing a
 * condition SQL, a result grid of matching activities, option tabs (header, general, UDF,
 * advanced), a special pane with a delete button, and a footer that calls back into Execute and
 * ResetAllSettings. Find passes the header's condition SQL to the grid. Execute and Remove both
 * take the selected grid keys and ask for confirmation, then disable the controls and run an
 * ActivityUpdater or ActivityRemover as a task. Progress appears in the status bar on every tenth
 * item, and OperationCompleted opens the result form or reports the fault before the controls are
 * enabled again.
 */
using MasterDataManager.ActivityDataManager.Control;
using MasterDataManager.ActivityDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MasterDataManager.ActivityDataManager.View
{
    /// <summary>
    /// Ties this class to FormType and to the listed B1 event kinds; EventItem below handles the
    /// item-press events.
    /// </summary>
    [B1Form(FormType, B1EventTypes.B1_ITEM_PRESSED, B1EventTypes.B1_FORM_CLOSE, B1EventTypes.B1_FORM_DATA_ADD, B1EventTypes.B1_FORM_UNLOAD, B1EventTypes.B1_FORM_RESIZE)]
    public class ActivityDataManagerForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_81_ACTDM";
        #region UserControls
        private readonly ManagerResultUserControl _resultUserControl;
        private readonly UdfTabUserControl _udfTabUserControl;
        private readonly HeaderUserControl _headerUserControl;
        private readonly FooterUserControl _footerUserControl;
        private readonly AdvancedTabUserControl _advancedTabUserControl;
        private readonly HeaderTabUserControl _headerTabUserControl;
        private readonly GeneralTabUserControl _generalTabUserControl;
        #endregion
        #region Constants
        /// <summary>
        /// Object type code handed to the header control, the UDF tab and the result form, so all
        /// three work with the same object type.
        /// </summary>
        private readonly string _objectType = "33";
        #endregion
        #region MyRegion
        private struct Button
        {
            public const string DeleteSelected = "BOY_B8";
        }

        /// <summary>
        /// Pane numbers for the tabs. They equal the folder keys given in DesignForm, so each
        /// folder and its pane share one number. Special (8) holds only the delete button in this
        /// class.
        /// </summary>
        private struct Panelevel
        {
            public const int Header = 1;
            public const int General = 2;
            public const int Udf = 7;
            public const int Special = 8;
            public const int Advanced = 9;
        }

        private struct Folder
        {
            public const string Prefix = "BOY_F1";
        }
        #endregion
        #region Constructor
        /// <summary>
        /// Creates the user controls first, because DesignForm places them. It then fills and
        /// formats them inside one Freeze block and ends on the Header folder at pane level 1.
        /// </summary>
        public ActivityDataManagerForm()
            : base(Translation.ActivityDataManager, BoFormBorderStyle.fbs_FixedNoTitle, 1028, 540, null)
        {
            // Runs before the header control is created and filled, and before the default
            // activity condition SQL is read near the end of the constructor.
            ConditionController.AddDefaultConditions();

            _resultUserControl = new ActivityManagerResultUserControl(this);
            _headerUserControl = new ActivityHeaderUserControl(this, Find, _objectType);
            _udfTabUserControl = new UdfTabUserControl(this, _objectType);
            _advancedTabUserControl = new AdvancedTabUserControl(this);
            _headerTabUserControl = new HeaderTabUserControl(this);
            _generalTabUserControl = new GeneralTabUserControl(this);
            _footerUserControl = new FooterUserControl(this, Execute, ResetAllSettings);
            B1UserControls.Add(_resultUserControl);
            B1UserControls.Add(_udfTabUserControl);
            B1UserControls.Add(_advancedTabUserControl);
            B1UserControls.Add(_headerTabUserControl);
            B1UserControls.Add(_headerUserControl);
            B1UserControls.Add(_footerUserControl);
            DesignForm();
            // The Freeze() handle is disposed when the block ends, including when one of the fills
            // throws.
            using (Freeze())
            {
                AddEnviromentInformationToTitle();
                _headerUserControl.Fill();
                _resultUserControl.Format();
                _udfTabUserControl.Fill();
                _udfTabUserControl.Format();
                _advancedTabUserControl.Fill<SAPbobsCOM.IActivity>();
                _advancedTabUserControl.Format();
                _headerTabUserControl.Fill();
                _generalTabUserControl.Fill();
                // Seeds the header's condition SQL data source with the default activity
                // condition.
                _headerUserControl.UserDatasourceConditionSql.ValueAsString = ConditionController.GetDefaultActivityConditionSql();
                // Folder ids are the prefix plus "_" plus the key from DesignForm. Key 1 is the
                // Header folder, and PaneLevel 1 matches Panelevel.Header.
                Folders[Folder.Prefix + "_" + 1].Click();
                PaneLevel = 1;
            }
        }
        #endregion
        #region Design
        private B1Button ButtonDeleteSelected
        {
            get { return Buttons[Button.DeleteSelected]; }
        }

        private void DesignForm()
        {
            // When the form came from XML, its items already exist and nothing here is added
            // again.
            if (LoadedFromXml())
                return;
            // Header at the top and the result grid below it at x 5. The tab panes go at x 480, to
            // the right of the grid.
            _headerUserControl.Design(new B1UserControlPlacement(5, 5));
            _resultUserControl.Design(new B1UserControlPlacement(5, 40));
            // Keys are the pane levels from Panelevel; AddRangeEx builds the folder ids from
            // Folder.Prefix and these keys.
            var formFolders = new Dictionary<int, string>
            {
                {1, Translation.Header},
                {2, SboTranslation.General},
                {7, SboTranslation.Udf},
                {9, SboTranslation.Advanced},
                {8, Translation.Special}
            };
            Folders.AddRangeEx(Folder.Prefix, formFolders, 535, 400, 470, 47);
            // UDF and Advanced get an explicit 510 by 360 area; the header and general tabs use
            // the placement's default size.
            _udfTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Udf, 510, 360));
            _advancedTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Advanced, 510, 360));
            _headerTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Header));
            _generalTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.General));
            _footerUserControl.Design();
            Buttons.AddToPane(Panelevel.Special, Button.DeleteSelected, Translation.DeleteSelectedActivities, 475).Move(490, 100);
            AddSupportForHebrewLanguage();
            SaveToXML();
        }
        #endregion
        #region Event
        /// <summary>
        /// Base handling runs first, then folder clicks switch the pane level, then a press on the
        /// delete button starts Remove.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            pVal.HandleFolderPaneSwitch(this, Folder.Prefix);
            if (pVal.IsItemPressed(Button.DeleteSelected))
            {
                Remove();
            }
        }

        /// <summary>
        /// Reloads the grid from the condition SQL text; ResetAllSettings goes along as a callback
        /// for the result control.
        /// </summary>
        private void Find()
        {
            _resultUserControl.Fill(_headerUserControl.EditTextConditionSql.ValueAsString, ResetAllSettings);
        }

        /// <summary>
        /// Clears every option tab in one frozen pass. The same method is handed to the footer and
        /// to the result fill.
        /// </summary>
        private void ResetAllSettings()
        {
            using (Freeze())
            {
                _udfTabUserControl.Reset();
                _advancedTabUserControl.Reset();
                _headerTabUserControl.Reset();
                _generalTabUserControl.Reset();
            }
        }

        private void Remove()
        {
            // An empty selection only shows a warning; no prompt, counter or task follows.
            var selectedValues = _resultUserControl.GetSelectedPrimaryKeys<int>();
            if (selectedValues.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }
            // Declining the prompt returns before the counter is raised or any control is
            // disabled.
            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWishToRemoveXSelectedActivities, selectedValues.Count)))
                return;

            FeedbackController.UsageOfActivityDataManager++;
            // The transaction choice is read before the controls are disabled and the task starts.
            var useTransaction = _footerUserControl.UseTansactions;
            EnableDisableItems(false);
            var remover = new ActivityRemover(selectedValues, useTransaction);
            remover.NotifyProgress += NotifyProgress;
            // The second continuation has no status filter. It runs whether the removal or
            // OperationCompleted faulted, so the controls are enabled again in every case.
            remover.RemoveAsync().ContinueWith(OperationCompleted).ContinueWith(x =>
          {
              EnableDisableItems(true);
              Notification.StatusbarClear();
          });
        }

        /// <summary>
        /// Same flow as Remove, but it also collects the options of all four tabs and passes them
        /// with the keys to an ActivityUpdater.
        /// </summary>
        private void Execute()
        {
            var selectedValues = _resultUserControl.GetSelectedPrimaryKeys<int>();
            if (selectedValues.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }
            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWishToUpdateXActivities, selectedValues.Count)))
                return;

            FeedbackController.UsageOfActivityDataManager++;
            // All tab options are read here, before the controls are disabled and the update task
            // starts.
            var header = _headerTabUserControl.GetOptions();
            var general = _generalTabUserControl.GetOptions();
            var advancedProperty = _advancedTabUserControl.GetOptions();
            var udfs = _udfTabUserControl.GetOptions();
            var useTransaction = _footerUserControl.UseTansactions;
            EnableDisableItems(false);
            var updater = new ActivityUpdater(selectedValues, header, general, advancedProperty, udfs, useTransaction);
            updater.NotifyProgress += NotifyProgress;
            updater.UpdateAsync().ContinueWith(OperationCompleted).ContinueWith(x => 
            {
                EnableDisableItems(true);
                Notification.StatusbarClear();
            });
        }

        private void OperationCompleted(Task<ResultEntryCollection> task)
        {
            // On a fault, the task's AggregateException goes to the error handler and no result
            // form opens.
            if (task.IsFaulted)
            {
                Addon.ShowError(task.Exception, ErrorSource.B1Core, SendErrorCategory.Crash);
                return;
            }
            // On success, the collected result entries are shown for this form's object type.
            UpdateResultForm.OpenForm(task.Result, _objectType);
            Notification.StatusbarClear();
        }

        private void NotifyProgress(ProgressEventArgs obj)
        {
            // Only counts that are multiples of 10 get a message. Of 35 items, counts 10, 20 and
            // 30 are shown and 11 to 19 are skipped; a count of 0 would also pass.
            if (obj.ProgressCurrentCount%10 != 0)
                return;
            string message;
            switch (obj.ProgressType)
            {
                case ProgressEventArgsType.UpdateProgress:
                    message = string.Format(Translation.UpdatingActivitiesXofYPleaseWait, obj.ProgressCurrentCount,
                        obj.ProgressTotalCount);
                    break;
                case ProgressEventArgsType.RemoveProgress:
                    message = string.Format(Translation.RemovingActivitiesXofYPleaseWait, obj.ProgressCurrentCount,
                        obj.ProgressTotalCount);
                    break;
                default:
                    // Only update and remove progress have a message; any other progress type
                    // throws.
                    throw new ArgumentException("Not supported progresstype", nameof(obj));
            }
            Notification.StatusbarWarning(message);
        }

        /// <summary>
        /// Locks the header, footer and delete button while a task runs; the option tabs are not
        /// touched.
        /// </summary>
        private void EnableDisableItems(bool enabled)
        {
            _headerUserControl.EnableDisableItems(enabled);
            _footerUserControl.EnableDisableItems(enabled);
            ButtonDeleteSelected.Enabled = enabled;
        }
        #endregion
        #region Help
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            // Set after the base call, so this topic is the one that remains on the event args.
            e.TopicId = "MasterDataManagers";
        }
        #endregion
    }
}
