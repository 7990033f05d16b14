/*
 * Hosts the item group master data manager: a header holding a SQL condition, a result grid of
 * matching groups, general, accounting, advanced and UDF settings tabs, a special tab with a
 * remove button, and a footer with execute, reset and a transaction option. Find fills the grid
 * from the header condition. Execute hands every tab's options and the selected keys to
 * ItemGroupUpdater; Remove hands the keys to ItemGroupRemove. Both run asynchronously with header
 * and footer disabled, show progress in the status bar, open the result form when done, then
 * re-enable the controls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MasterDataManager.ItemGroupMasterDataManager.Control;
using MasterDataManager.ItemGroupMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using ProgressEventArgs = SBO.ProgressEventArgs;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using static SBO.Businesslogic.UdfHelper;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbobsCOM;
using ProgressEventArgsType = SBO.ProgressEventArgsType;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
    /// <summary>
    /// Manager form for item groups
    /// </summary>
    [B1Form(FormType, B1EventTypes.etItemEvent, B1EventTypes.etMenuClick, B1EventTypes.etFormActivate, B1EventTypes.etFormUnload, B1EventTypes.etFormClose)]
    public class ItemGroupDataManagerForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Form type identifier used by the B1Form attribute to route events to this class.
        /// </summary>
        public const string FormType = "BOY_81_ITGDM";

        /// <summary>
        /// Folder DataSource UDF
        /// </summary>
        private struct Folder
        {
            /// <summary>
            /// Folder item IDs are this prefix plus an underscore and the pane number, as in the
            /// constructor's click on the General folder.
            /// </summary>
            public const string Prefix = "BOY_F1";
        }

        #region Usercontrols

        private readonly HeaderUserControl _headerUserControl;
        private readonly ManagerResultUserControl _resultUserControl;
        private readonly FooterUserControl _footerUserControl;
        private readonly AdvancedTabUserControl _advancedTabUserControl;
        private readonly GeneralTabUserControl _generalTabUserControl;
        private readonly UdfTabUserControl _udfTabUserControl;
        private readonly SpecialTabUserControl _specialTabUserControl;
        private readonly AccountingTabUserControl _accountingTabUserControl;

        #endregion

        private readonly string _objectType;

        #region Constructors

        public ItemGroupDataManagerForm()
            : base(Translation.ItemGroupMasterDataManager, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 1028, 540)
        {
            // Object type code handed to the header, the UDF tab and the result form.
            _objectType = "52";

            // The controls receive delegates back into the form: the footer's buttons call Execute
            // and ResetAllSettings, the header calls Find and the special tab calls Remove.
            _footerUserControl = new FooterUserControl(this, Execute, ResetAllSettings);
            _resultUserControl = new ItemGroupManagerResultUserControl(this);
            _advancedTabUserControl = new AdvancedTabUserControl(this);
            _headerUserControl = new ItemGroupHeaderUserControl(this, _objectType, Find);
            _generalTabUserControl = new GeneralTabUserControl(this);
            _udfTabUserControl = new UdfTabUserControl(this, _objectType);
            _specialTabUserControl = new SpecialTabUserControl(this, Remove);
            _accountingTabUserControl = new AccountingTabUserControl(this);

            // Register each usercontrol
            B1UserControls.Add(_headerUserControl);
            B1UserControls.Add(_footerUserControl);
            B1UserControls.Add(_resultUserControl);
            B1UserControls.Add(_advancedTabUserControl);
            B1UserControls.Add(_generalTabUserControl);
            B1UserControls.Add(_udfTabUserControl);
            B1UserControls.Add(_specialTabUserControl);
            B1UserControls.Add(_accountingTabUserControl);

            // DesignForm runs only after every control is constructed because, when no saved
            // layout is loaded, it calls each control's Design method.
            DesignForm();

            // Redrawing stays frozen while the controls are filled and formatted; the using block
            // ends the freeze even if a fill throws.
            using (Freeze())
            {

                AddEnviromentInformationToTitle();

                _resultUserControl.Format();

                // The advanced tab is filled for IItemGroups, the same interface the updater
                // writes the advanced properties to.
                _advancedTabUserControl.Fill<IItemGroups>();
                _advancedTabUserControl.Format();

                _udfTabUserControl.Fill();
                _udfTabUserControl.Format();

                _generalTabUserControl.Fill();

                _accountingTabUserControl.Fill();
                _accountingTabUserControl.Format();

                // Clicking the General folder and setting PaneLevel to the same number opens the
                // form on the General tab.
                Folders[Folder.Prefix + "_" + Panelevel.General].Click();
                PaneLevel = Panelevel.General;
            }
        }

        #endregion

        #region Design Form + Helpers


        /// <summary>
        /// Pane numbers shared by the folders and the tab placements; each tab control shows only
        /// on the pane number it was designed with.
        /// </summary>
        private struct Panelevel
        {
            public const int General = 1;
            public const int Accounting = 2;
            public const int Advanced = 3;
            public const int Udf = 4;
            public const int Special = 5;
        }


        /// <summary>
        /// Designs the form.
        /// </summary>
        private void DesignForm()
        {
            // When a saved XML layout is loaded, no items are created here, so layout changes in
            // this method take effect only when no saved layout is loaded.
            if (LoadedFromXml())
            {
                return;
            }

            var dictionaryFolders = new Dictionary<int, string>
                                   {
                                       {Panelevel.General, SboTranslation.General},
                                       {Panelevel.Accounting, Translation.Accounting},
                                       {Panelevel.Udf, SboTranslation.Udf},
                                       {Panelevel.Advanced, SboTranslation.Advanced},
                                       {Panelevel.Special, Translation.Special},
                                   };
            
            Folders.AddRangeEx(Folder.Prefix, dictionaryFolders, 535, 400, 470, 47);
            
            // Establish UserControl
            _headerUserControl.Design(new B1UserControlPlacement(5, 5));

            _resultUserControl.Design(new B1UserControlPlacement(5, 40));

            // All five tab controls share the same origin and size and differ only in their pane
            // number.
            _generalTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.General, 510, 360));
            _advancedTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Advanced, 510, 360));
            _udfTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Udf, 510, 360));
            _specialTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Special, 510, 360));
            _accountingTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Accounting, 510, 360));

            _footerUserControl.Design(null);

            AddSupportForHebrewLanguage();
            SaveToXML();
        }

        #endregion

        #region Overrides methods

        /// <summary>
        /// B1 Events on Item
        /// </summary>
        /// <param name="pVal"></param>
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            // After the base handling, clicks on folders with this prefix switch the visible pane.
            pVal.HandleFolderPaneSwitch(this, Folder.Prefix);
        }

        #endregion

        #region Execute

        /// <summary>
        /// Hvis der eksisterer poster i den valgte query, som opfylder de valgte kriterier opdateres disse.
        /// </summary>
        private void Execute()
        {
            // Execute and Remove both start from the grid's selected keys and stop early with a
            // status-bar warning when none are selected, or silently when the user declines the
            // prompt.
            List<int> primaryKeys = _resultUserControl.GetSelectedPrimaryKeys<int>();

            if (primaryKeys.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWishToUpdateXSelectedItemsGroups, primaryKeys.Count)))
            {
                return;
            }
            
            // Feedback
            FeedbackController.UsageOfItemgroupDataManager++;

            List<AdvancedProperty> advancedProperties = _advancedTabUserControl.GetOptions();
            List<Udf> udfSettings = _udfTabUserControl.GetOptions();
            
            bool useTransactions = _footerUserControl.UseTansactions;

            // All options are read on the UI thread before the task starts; the updater then works
            // only with these objects, not with the controls.
            ItemGroupGeneral general = _generalTabUserControl.GetOptions();
            ItemGroupAccounting accounting = _accountingTabUserControl.GetOptions();

            // Disable buttons
            EnableDisableItems(false);

            // Progress is subscribed before the task starts, so the first record's event is not
            // missed.
            var controller = new ItemGroupUpdater(primaryKeys, general, accounting, advancedProperties, udfSettings, useTransactions);
            controller.NotifyProgress += ActivitynotifyProgress;
            // OperationCompleted runs when the update finishes or faults; the second continuation
            // then re-enables the header and footer and clears the status bar even when
            // OperationCompleted returned early on an error.
            controller.UpdateAsync()
                .ContinueWith(OperationCompleted)
                .ContinueWith(x =>
                    {
                        // Enables buttons
                        EnableDisableItems(true);

                        // End statusbar
                        Notification.StatusbarClear();
                    });
        }

        private void OperationCompleted(Task<ResultEntryCollection> task)
        {
            // A faulted task has no usable Result, so the error is shown and the result form is
            // not opened.
            if (task.IsFaulted)
            {
                Addon.ShowError(task.Exception, ErrorSource.BusinessLogic, SendErrorCategory.Function);
                return;
            }

            UpdateResultForm.OpenForm(task.Result, _objectType);

            Notification.StatusbarClear();
        }

        private void ActivitynotifyProgress(ProgressEventArgs obj)
        {
            // Only every tenth record updates the status bar; for 25 records the text appears at
            // 10 and at 20.
            if (obj.ProgressCurrentCount % 10 == 0)
            {
                string progressText;

                switch (obj.ProgressType)
                {
                    case ProgressEventArgsType.UpdateRecord:
                        progressText = string.Format(Translation.UpdateItemGroupXofYPleaseWait, obj.ProgressCurrentCount, obj.ProgressTotalCount);
                        break;

                    default:
                        throw new ArgumentException("Not supported progresstype", "obj");
                }

                Notification.StatusbarWarning(progressText);
            }
        }

        /// <summary>
        /// Toggles the header and footer controls, whose buttons lead to Find, Execute and reset.
        /// </summary>
        private void EnableDisableItems(bool enabled)
        {
            _headerUserControl.EnableDisableItems(enabled);
            _footerUserControl.EnableDisableItems(enabled);
        }

        #endregion

        #region Find

        /// <summary>
        /// Finds the item groups
        /// </summary>
        private void Find()
        {
            // The header's condition text is passed to the grid fill together with
            // ResetAllSettings.
            _resultUserControl.Fill(_headerUserControl.EditTextConditionSql.ValueAsString, ResetAllSettings);
        }

        #endregion

        #region Reset button logic

        /// <summary>
        /// Reset all the user controls
        /// </summary>
        private void ResetAllSettings()
        {
            // Resets the four settings tabs; the header condition and the result grid keep their
            // contents.
            using (Freeze())
            {
                _udfTabUserControl.Reset();
                _advancedTabUserControl.Reset();
                _generalTabUserControl.Reset();
                _accountingTabUserControl.Reset();
            }
        }

        #endregion

        #region Remove

        private void Remove()
        {
            List<int> primaryKeys = _resultUserControl.GetSelectedPrimaryKeys<int>();

            if (primaryKeys.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            if (!Notification.Prompt(Translation.AreYouSureYouWishToDeleteTheSelectedItemGroups))
            {
                return;
            }

            // Feedback
            FeedbackController.UsageOfItemgroupDataManager++;

            // Remove reads no tab options; only the selected keys and the transaction choice reach
            // ItemGroupRemove.
            bool useTransactions = _footerUserControl.UseTansactions;

            // Disable buttons
            EnableDisableItems(false);

            var controller = new ItemGroupRemove(primaryKeys, useTransactions);
            // Shares ActivitynotifyProgress and OperationCompleted with Execute.
            controller.NotifyProgress += ActivitynotifyProgress;
            controller.RemoveAsync()
                .ContinueWith(OperationCompleted)
                .ContinueWith(x =>
                    {
                        // Enables buttons
                        EnableDisableItems(true);

                        // End statusbar
                        Notification.StatusbarClear();
                    });
        }


        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            // Set after the base call, so this topic is the one that is used.
            e.TopicId = "MasterDataManagers";
        }
        #endregion
    }
}
