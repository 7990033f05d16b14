/*
 * Defines the production order data manager window. The user finds orders with an SQL condition
 * and ticks rows in the result grid. They can then update the selection with the header, UDF and
 * advanced tab settings, or cancel it from the Special tab. Both actions collect the selected
 * keys, ask for confirmation, disable the controls and run a ProductionUpdater or
 * ProductionCancellation on a background task. Continuations then show the result form or the
 * error and re-enable the controls. Progress events become a status bar message every tenth order,
 * and DesignForm builds the layout unless it was loaded from XML.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.View;
using SAPbobsCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Feedback.Control;
using SBO.Businesslogic;

using MasterDataManager.ProductionDataManager.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ProductionDataManager.View
{
    [B1Form(FormType, B1EventTypes.et_ITEM_PRESSED, B1EventTypes.et_COMBO_SELECT,
        B1EventTypes.et_DOUBLE_CLICK, B1EventTypes.et_VALIDATE, B1EventTypes.et_MATRIX_LINK_PRESSED, B1EventTypes.et_CHOOSE_FROM_LIST)]
    public class ProductionDataManagerForm : ModuleFormAdapterEx
    {
        public const string FormType = "BOY_81_PRDDM";
        private readonly ManagerResultUserControl _resultUserControl;
        private readonly UdfTabUserControl _udfTabUserControl;
        private readonly HeaderUserControl _headerUserControl;
        private readonly FooterUserControl _footerUserControl;
        private readonly AdvancedTabUserControl _advancedTabUserControl;
        private readonly string _objectType;
        private readonly HeaderTabUserControl _headerTabUserControl;

        private struct Folder
        {
            public const string Prefix = "BOY_F1";
        }

        private struct Button
        {
            public const string CancelSelected = "BOY_B8";
        }

        public ProductionDataManagerForm()
            : base(Translation.ProductionDataManager, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 1028, 540, null)
        {
            ConditionController.AddDefaultConditions();

            // The same object type string is passed to the header and UDF controls, to the result
            // form, and used when a row's order is opened.
            _objectType = "202";
            _resultUserControl = new ProductionManagerResultUserControl(this);
            _headerUserControl = new ProductionHeaderUserControl(this, Find, _objectType);
            _udfTabUserControl = new UdfTabUserControl(this, _objectType);
            _headerTabUserControl = new HeaderTabUserControl(this);
            _advancedTabUserControl = new AdvancedTabUserControl(this);
            // The footer receives Execute and ResetAllSettings as callbacks, so its buttons
            // trigger the update and the reset.
            _footerUserControl = new FooterUserControl(this, Execute, ResetAllSettings);

            B1UserControls.Add(_resultUserControl);
            B1UserControls.Add(_udfTabUserControl);
            B1UserControls.Add(_advancedTabUserControl);
            B1UserControls.Add(_headerUserControl);
            B1UserControls.Add(_headerTabUserControl);
            B1UserControls.Add(_footerUserControl);

            // Must come before the Fill and Format calls below, which work on the items, data
            // tables and grids that the design creates.
            DesignForm();

            // Filling and formatting run inside a freeze so the form is not redrawn after each
            // change.
            using (Freeze())
            {
                AddEnviromentInformationToTitle();
                _headerUserControl.Fill();
                _resultUserControl.Format();
                _udfTabUserControl.Fill();
                _headerTabUserControl.Fill();

                _udfTabUserControl.Format();
                _advancedTabUserControl.Fill<IProductionOrders>();
                _advancedTabUserControl.Format();

                // Starts with the default production order condition so the user can search
                // without typing SQL.
                _headerUserControl.UserDatasourceConditionSql.ValueAsString = ConditionController.GetDefaultProductionOrderConditionSql();

                // Opens the first tab and shows pane 1, which is the Header tab's pane.
                Folders[Folder.Prefix + "_1"].Click();
                PaneLevel = 1;
            }
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            // Tab clicks are handled by switching panes for folders with the given prefix.
            pVal.HandleFolderPaneSwitch(this, Folder.Prefix);
            if (pVal.IsItemPressed(Button.CancelSelected))
                Cancel();
        }

        private void Find()
        {
            _resultUserControl.Fill(_headerUserControl.EditTextConditionSql.ValueAsString, ResetAllSettings);
        }

        private void ResetAllSettings()
        {
            using (Freeze())
            {
                _udfTabUserControl.Reset();
                _advancedTabUserControl.Reset();
                _headerTabUserControl.Reset();
            }
        }

        /// <summary>
        /// Cancels the selected orders. It stops with a warning when nothing is selected and again
        /// when the user declines the prompt. Only after both checks does it count usage and start
        /// the background cancellation.
        /// </summary>
        private void Cancel()
        {
            var primaryKeys = _resultUserControl.GetSelectedPrimaryKeys<int>();
            if (primaryKeys.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWishToCancelTheSelectedXProductionOrders, primaryKeys.Count))) return;

            FeedbackController.UsageOfProductionDataManager++;

            var useTransactions = _footerUserControl.UseTansactions;
            // Controls are disabled before the task starts so no second run can begin; the last
            // continuation re-enables them.
            EnableDisableItems(false);

            var productionCancellation = new ProductionCancellation(primaryKeys, useTransactions);

            productionCancellation.NotifyProgress += ActivitynotifyProgress;

            // ContinueWith runs its callback whether the task succeeded or faulted, so
            // OperationCompleted sees both cases and the controls are always re-enabled
            // afterwards.
            productionCancellation
                .CancelAsync()
                .ContinueWith(OperationCompleted)
                .ContinueWith(x =>
                                  {
                                      EnableDisableItems(true);
                                      Notification.StatusbarClear();
                                  });
        }

        /// <summary>
        /// Runs the update with the settings from all tabs. It follows the same checks and task
        /// chain as Cancel, with ProductionUpdater instead of ProductionCancellation.
        /// </summary>
        private void Execute()
        {
            var primaryKeys = _resultUserControl.GetSelectedPrimaryKeys<int>();
            if (primaryKeys.Count == 0)
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            if (!Notification.Prompt(string.Format(Translation.AreYouSureYouWishToUpdateXSelectedActivities, primaryKeys.Count))) return;

            FeedbackController.UsageOfProductionDataManager++;

            // All tab settings are read here, before the task starts, so the background work uses
            // a fixed copy of the choices.
            var advancedProperties = _advancedTabUserControl.GetOptions();
            var udfs = _udfTabUserControl.GetOptions();
            var useTransactions = _footerUserControl.UseTansactions;
            
            EnableDisableItems(false);

            var headerProperties = _headerTabUserControl.GetOptions();



            var productionCancellation = new ProductionUpdater(primaryKeys, headerProperties, advancedProperties, udfs, useTransactions);

            productionCancellation.NotifyProgress += ActivitynotifyProgress;

            productionCancellation
                .UpdateAsync()
                .ContinueWith(OperationCompleted)
                .ContinueWith(x => {
                                      EnableDisableItems(true);
                                      Notification.StatusbarClear();
                });
        }

        /// <summary>
        /// A faulted task shows its exception as an add-on error; otherwise the results open in the
        /// update result form.
        /// </summary>
        private void OperationCompleted(System.Threading.Tasks.Task<SharedMasterData.Model.ResultEntryCollection> task)
        {
            if (task.IsFaulted)
            {
                Addon.ShowError(task.Exception, ErrorSource.Addon, SendErrorCategory.Error);
            }
            else
            {
                UpdateResultForm.OpenForm(task.Result, _objectType);
                Notification.StatusbarClear();
            }
        }

        private void ActivitynotifyProgress(ProgressEventArgs obj)
        {
            // Only every tenth order produces a message. For 25 orders, messages appear at 10 and
            // 20, and the last five produce none.
            if (obj.ProgressCurrentCount%10 == 0)
            {
                string message;
                switch (obj.ProgressType)
                {
                    case ProgressEventArgsType.Update:
                        message = String.Format(Translation.UpdatingProductionOrdersXofYPleaseWait, obj.ProgressCurrentCount, obj.ProgressTotalCount);
                        break;
                    case ProgressEventArgsType.Cancellation:
                        message = String.Format(Translation.CancellingProductionOrdersXofYPleaseWait, obj.ProgressCurrentCount, obj.ProgressTotalCount);
                        break;
                    default:
                        // Any progress type other than Update or Cancellation throws.
                        throw new ArgumentException("Not supported progresstype", "obj");
                }
                Notification.StatusbarWarning(message);
            }
        }

        /// <summary>
        /// Toggles the header, the footer and the cancel button; the tab controls keep their state.
        /// </summary>
        private void EnableDisableItems(bool enabled)
        {
            _headerUserControl.EnableDisableItems(enabled);
            _footerUserControl.EnableDisableItems(enabled);

            ButtonCancelSelected.Enabled = enabled;

        }

        private B1Button ButtonCancelSelected { get { return Buttons[Button.CancelSelected]; } }

        private void DesignForm()
        {
            // When the layout came from saved XML, the whole design is skipped, including the save
            // at the end.
            if (LoadedFromXml()) return;

            _headerUserControl.Design(new B1UserControlPlacement(5, 5));
            _resultUserControl.Design(new B1UserControlPlacement(5, 40));

            var tabDictionary = new Dictionary<int, string>
                                    {
                                        {Panelevel.Header, Translation.Header},
                                        {Panelevel.Udf, SboTranslation.Udf},
                                        {Panelevel.Advanced, SboTranslation.Advanced},
                                        {Panelevel.Special, Translation.Special}
                                    };

            Folders.AddRangeEx(Folder.Prefix, tabDictionary, 535, 400, 470, 47);
            _udfTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Udf, 510, 360));
            _advancedTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Advanced, 510, 360));

            _headerTabUserControl.Design(new B1UserControlPlacement(480, 75, Panelevel.Header));
            _footerUserControl.Design(null);

            // The cancel button is added to the Special pane, so it is visible only when that tab
            // is active.
            var cancelSelectedButton = Buttons.AddToPane(Panelevel.Special, Button.CancelSelected, Translation.CancelSelectedProductionOrders, 475);
            cancelSelectedButton.Move(490, 100);

            AddSupportForHebrewLanguage();

            SaveToXML();
        }

        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);
            e.TopicId = "MasterDataManagers";
        }

        /// <summary>
        /// Pane numbers for the tabs; Header is 1, which matches the PaneLevel set in the
        /// constructor.
        /// </summary>
        private struct Panelevel
        {
            public const int Header = 1;
            public const int Udf = 7;
            public const int Special = 8;
            public const int Advanced = 9;
        }
    }
}
