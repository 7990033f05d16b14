/*
 * Runs the business-partner master-data manager window. A header control searches into a result
 * grid, folder tabs collect the field changes to apply, and a footer starts a bulk update or a
 * reset, while a button on the Special pane deletes the selected partners. Both update and delete
 * read the selected card codes, confirm with the user and disable the controls. They then run a
 * BusinessPartnerUpdater or BusinessPartnerRemover asynchronously, showing progress in the status
 * bar and opening a result form when done. Design must run before Fill, because the Fill methods
 * write into the data tables and grids that Design creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SAPbobsCOM;
using System.Runtime.InteropServices;
using MasterDataManager.LRF;
using MasterDataManager.BusinessPartnerMasterDataManager.Control;
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View {
    [B1Form(FormType, B1EventTypes.e_ITEM_PRESSED, B1EventTypes.e_COMBO_SELECT, B1EventTypes.e_DOUBLE_CLICK, B1EventTypes.e_VALIDATE, B1EventTypes.e_CHOOSE_FROM_LIST)]
    public class BusinessPartnerManagerForm : ModuleFormAdapterEx
    {
        /// <summary>
        /// Pane numbers for the folder tabs; each tab control and the delete button sit on one of
        /// these panes, and pane 1 is the one shown at start.
        /// </summary>
        private struct Panelevel
        {
            public const int Header = 1;
            public const int General = 2;
            public const int PaymentTerms = 3;
            public const int PaymentSystem = 4;
            public const int Accounting = 5;
            public const int Properties = 6;
            public const int Udf = 7;
            public const int Special = 8;
            public const int Advanced = 9;
            public const int Intrastat = 10;
        }

        private struct Button
        {
            public const string DeleteSelectedBusinessPartners = "BOY_130";
        }

        private struct Folder
        {
            public const string Prefix = "BOY_18";
        }

        private readonly BusinessPartnerHeaderUserControl _headerUserControl;
        private readonly BusinessPartnerManagerResultUserControl _resultUserControl;
        private readonly FooterUserControl _footerUserControl;
        private readonly UdfTabUserControl _udfTabUserControl;
        private readonly AdvancedTabUserControl _advancedTabUserControl;
        private readonly HeaderTabUserControl _headerTabUserControl;
        private readonly GeneralTabUserControl _generalTabUserControl;
        private readonly PaymentTermsTabUserControl _paymentTermsTabUserControl;
        private readonly PaymentSystemTabUserControl _paymentSystemTabUserControl;
        private readonly IntrastatTabUserControl _intrastatTabUserControl;
        private readonly PropertiesTabUserControl _propertiesTabUserControl;
        private readonly AccountingTabUserControl _accountingTabUserControl;
        /// <summary>
        /// Identifies this form, and EventItem ignores item events whose FormTypeEx differs from
        /// it.
        /// </summary>
        public const string FormType = "BOY_81_BPMDM";
        /// <summary>
        /// This object type is passed to the header control, the UDF tab and the result form.
        /// </summary>
        private readonly string _objectType = "2";

        public BusinessPartnerManagerForm()
            : base(Translation.BusinessPartnerMasterDataManager, SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 1028, 540, null)
        {
            ConditionController.AddDefaultConditions();

            // The header receives Find as its search callback, and the footer receives Execute and
            // ResetAllSettings, so those private methods are driven from the controls' own
            // buttons.
            _headerUserControl = new BusinessPartnerHeaderUserControl(this, Find, _objectType);

            _footerUserControl = new FooterUserControl(this, Execute, ResetAllSettings);

            _resultUserControl = new BusinessPartnerManagerResultUserControl(this);

            _udfTabUserControl = new UdfTabUserControl(this, _objectType);

            _advancedTabUserControl = new AdvancedTabUserControl(this);

            _headerTabUserControl = new HeaderTabUserControl(this);

            _generalTabUserControl = new GeneralTabUserControl(this);
            
            _paymentTermsTabUserControl = new PaymentTermsTabUserControl(this);
            
            _paymentSystemTabUserControl = new PaymentSystemTabUserControl(this);

            _intrastatTabUserControl = new IntrastatTabUserControl(this);

            _propertiesTabUserControl = new PropertiesTabUserControl(this);
            
            _accountingTabUserControl = new AccountingTabUserControl(this);

            B1UserControls.Add(_headerUserControl);
            B1UserControls.Add(_footerUserControl);
            B1UserControls.Add(_resultUserControl);
            B1UserControls.Add(_udfTabUserControl);
            B1UserControls.Add(_advancedTabUserControl);
            B1UserControls.Add(_headerTabUserControl);
            B1UserControls.Add(_generalTabUserControl);
            B1UserControls.Add(_paymentTermsTabUserControl);
            B1UserControls.Add(_paymentSystemTabUserControl);
            B1UserControls.Add(_intrastatTabUserControl);
            B1UserControls.Add(_propertiesTabUserControl);
            B1UserControls.Add(_accountingTabUserControl);

            // Runs before any Fill call, because Fill writes into items created here, for example
            // the properties data table "BOY_124".
            DesignForm();

            // Freeze wraps all the filling, and the using block disposes it even if a Fill throws.
            using (Freeze())
            {
                AddEnviromentInformationToTitle();
                _resultUserControl.Format();
                _headerUserControl.Fill();
                _headerTabUserControl.Fill();
                _generalTabUserControl.Fill();
                _paymentTermsTabUserControl.Fill();
                _paymentSystemTabUserControl.Fill();
                _intrastatTabUserControl.Fill();
                _propertiesTabUserControl.Fill();
                _accountingTabUserControl.Fill();
                _udfTabUserControl.Fill();
                _udfTabUserControl.Format();
                // The advanced tab is filled generically from the IBusinessPartners DI interface.
                _advancedTabUserControl.Fill<IBusinessPartners>();
                _advancedTabUserControl.Format();
                // Focuses folder "BOY_18_1" and sets PaneLevel 1, which equals Panelevel.Header,
                // so the window opens on the Header tab.
                Folders[Folder.Prefix + "_" + 1].Focus();
                PaneLevel = 1;
            }
        }

        private void Execute()
        {
            var itemCodes = _resultUserControl.GetSelectedPrimaryKeys<string>();
            // An empty selection only shows a warning; no prompt or updater follows.
            if (itemCodes.Count == 0)  // Count = 0
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            // The UDF tab is checked before the confirmation prompt, so invalid input stops the
            // run without asking anything.
            if (!_udfTabUserControl.Validate()) { return; }

            if (Notification.Prompt(string.Format(Translation.AreYouSureYouWishToUpdateTheSelectedBusinessPartners, (itemCodes.Count))) == false) { return; }
            // Usage is counted only after the user confirms.
            FeedbackController.UsageOfBusinessPartnerManager++;

            // Select header information
            var headerOptions = _headerTabUserControl.GetOptions();

            var generalOptions = _generalTabUserControl.GetOptions();
            var accountingOptions = _accountingTabUserControl.GetOptions();
            var intrastatOptions = _intrastatTabUserControl.GetOptions();

            var paymentTermsOptions = _paymentTermsTabUserControl.GetOptions();
            var paymentSystemTabOptions = _paymentSystemTabUserControl.GetOptions();

            var propertyOptions = _propertiesTabUserControl.GetOptions();
            var udfOptions = _udfTabUserControl.GetOptions();
            var advancedOptions = _advancedTabUserControl.GetOptions();

            var useTransaction = _footerUserControl.UseTansactions;

            // The controls stay disabled until the last continuation re-enables them.
            EnableDisableItems(false);
            var updater = new BusinessPartnerUpdater(itemCodes, headerOptions, generalOptions, accountingOptions, intrastatOptions, paymentTermsOptions, paymentSystemTabOptions, propertyOptions, advancedOptions, udfOptions, useTransaction);
            updater.NotifyProgress += NotifyProgress;
            // The first continuation shows either the result or the error. The second runs after
            // it in either case, so the controls come back even when the update faulted.
            updater.UpdateAsync().ContinueWith(OperationCompleted).ContinueWith(continuationResult =>
                {
                    EnableDisableItems(true);
                    Notification.StatusbarClear();
                });            
        }


        private void OperationCompleted(Task<ResultEntryCollection> task)
        {
            // A faulted task shows its aggregated exception and skips the result form, because
            // reading task.Result here would rethrow.
            if (task.IsFaulted) {
                Addon.ShowError(task.Exception);
                return;
            }
            UpdateResultForm.OpenForm(task.Result, _objectType);
            Notification.StatusbarClear();
        }

        private void NotifyProgress(ProgressEventArgs obj)
        {
            // Only every tenth item reaches the status bar, so with 25 items messages appear at 10
            // and 20 only.
            if (obj.ProgressCurrentCount % 10 == 0)
            {
                string message1;
                switch (obj.ProgressType)
                {
                    case ProgressEventArgsType.UpdatingObject:
                        message1 = string.Format(Translation.UpdatingBusinesspartnerPleaseWait, obj.ProgressCurrentCount, obj.ProgressTotalCount);
                        break;
                    case ProgressEventArgsType.RemovingObject:
                        message1 = string.Format(Translation.RemovingBusinessPartnerPleaseWait, obj.ProgressCurrentCount, obj.ProgressTotalCount);
                        break;
                    default:
                        // Both the updater and the remover feed this handler, and any other
                        // progress type is rejected.
                        throw new ArgumentException(@"Not supported progresstype", "obj");
                }

                Notification.StatusbarWarning(message1);
            }
        }

        private void EnableDisableItems(bool enabled)
        {
            _headerUserControl.EnableDisableItems(enabled);
            _footerUserControl.EnableDisableItems(enabled);
            // The delete button is switched together with the header and footer, which leaves no
            // control here that starts another run until the continuation re-enables them.
            Buttons[Button.DeleteSelectedBusinessPartners].Enabled = enabled;
        }

        private void Find()
        {
            // Passes the header's condition text to the result grid, with ResetAllSettings handed
            // over as a callback.
            _resultUserControl.Fill(_headerUserControl.EditTextConditionSql.ValueAsString, ResetAllSettings);
        }

        public override void EventItem(B1ItemEvent pVal) {
            base.EventItem(pVal);
            // Events from other form types are ignored. Folder clicks are matched by the "BOY_18"
            // prefix to switch panes before the delete button is checked.
            if (pVal.FormTypeEx == FormType) {
                pVal.HandleFolderPaneSwitch(this, Folder.Prefix);

                if (pVal.IsItemPressed(Button.DeleteSelectedBusinessPartners)) {
                    Remove();
                }
            }
        }

        /// <summary>
        /// Calls Reset on each of the nine option tab controls, leaving the header, footer and
        /// result grid as they are.
        /// </summary>
        private void ResetAllSettings()
        {
            using (Freeze())
            {
                _udfTabUserControl.Reset();
                _advancedTabUserControl.Reset();
                _headerTabUserControl.Reset();
                _generalTabUserControl.Reset();
                _paymentTermsTabUserControl.Reset();
                _paymentSystemTabUserControl.Reset();
                _intrastatTabUserControl.Reset();
                _propertiesTabUserControl.Reset();
                _accountingTabUserControl.Reset();
            }
        }

        /// <summary>
        /// Follows the same steps as Execute for deletion, with the same empty check, count prompt,
        /// disabling and continuations, but it skips UDF validation and uses
        /// BusinessPartnerRemover.
        /// </summary>
        private void Remove()
        {
            var primaryKeys = _resultUserControl.GetSelectedPrimaryKeys<string>();
            if (primaryKeys.Count == 0)  // Count = 0
            {
                Notification.StatusbarWarning(Translation.NothingSelected);
                return;
            }

            if (Notification.Prompt(string.Format(Translation.AreYouSureYouWishToDeleteTheSelectedBusinessPartners, primaryKeys.Count)) == false) { return; }
            FeedbackController.UsageOfBusinessPartnerManager++;

            var useTransaction = _footerUserControl.UseTansactions;
            EnableDisableItems(false);
            var remover = new BusinessPartnerRemover(primaryKeys, useTransaction);
            remover.NotifyProgress += NotifyProgress;
            remover.RemoveAsync()
                .ContinueWith(OperationCompleted)
                .ContinueWith(continuationResult =>
                {
                    EnableDisableItems(true);
                    Notification.StatusbarClear();
                });            
            }

        private void DesignForm()
        {
            // When LoadedFromXml reports true, all item creation below is skipped; otherwise the
            // finished layout is written by SaveToXML at the end.
            if (LoadedFromXml()) { return; }

            _headerUserControl.Design(new B1UserControlPlacement(5, 5));
            _resultUserControl.Design(new B1UserControlPlacement(5, 40));
            _footerUserControl.Design();

            // The delete button goes on the Special pane, and it is moved into place only after
            // the folders and tabs have been added.
            var firstButton = Buttons.AddToPane(Panelevel.Special, Button.DeleteSelectedBusinessPartners, Translation.DeleteSelectedBusinessPartners, 525);
            var folders = new Dictionary<int, string>
            {
                { Panelevel.Header, Translation.Header },
                { Panelevel.General, SboTranslation.General },
                { Panelevel.PaymentTerms, SboTranslation.PaymentTerms },
                { Panelevel.PaymentSystem, Translation.PaymentSystem },
                { Panelevel.Accounting, Translation.Accounting },
                { Panelevel.Intrastat, Translation.Intrastat },
                { Panelevel.Properties, SboTranslation.Properties },
                { Panelevel.Udf, SboTranslation.Udf },
                { Panelevel.Advanced, SboTranslation.Advanced },
                { Panelevel.Special, Translation.Special }
            };
            // Adds one folder per pane key, with item IDs built from the "BOY_18" prefix that the
            // constructor and EventItem also use.
            Folders.AddRangeEx(Folder.Prefix, folders, 635, 400, 370, 47);

            // All tabs share the origin (380, 75) on separate panes. The UDF and advanced tabs get
            // two extra values, 610 and 360.
            _headerTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Header));
            _generalTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.General));
            _udfTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Udf, 610, 360));
            _advancedTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Advanced, 610, 360));
            _paymentTermsTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.PaymentTerms));
            _paymentSystemTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.PaymentSystem));
            _accountingTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Accounting));
            _propertiesTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Properties));
            _intrastatTabUserControl.Design(new B1UserControlPlacement(380, 75, Panelevel.Intrastat));

            firstButton.Move(410, 100);
            AddSupportForHebrewLanguage();
            SaveToXML();

        }

        public override void ShowHelp(HelpEventArgs e) {
            base.ShowHelp(e);

            // Set after the base handler runs, so this topic replaces any topic the base assigned.
            e.TopicId = "MasterDataManagers";
        }
    }
}
