/*
 * Creates demo data in a company for a chosen period: logon happens when the window loads, and
 * cancelling the logon closes the window. Create reads the period, the count and the chosen kinds
 * on the UI thread, then runs them on a worker thread in a fixed order: currency rates, sales,
 * purchase, production, service calls. Each creator reports through its NotifyProgress event into
 * Notify, which appends to the log list. The Create button is disabled while a run is in progress
 * and enabled again when it ends, whether or not it succeeds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using DemoDataCreator.Control.Creators;
using DemoDataCreator.Control.Helpers;
using DemoDataCreator.Control.Repositories;
using DemoDataCreator.Model;
using SAPbobsCOM;
using SBO.DI.External;

namespace DemoDataCreator
{
    /// <summary>
    /// The tool's window: logs on to a company (the DI login dialog), then creates the chosen kinds
    /// of demo data for a period and shows each creator's progress messages.
    /// </summary>
    public class MainForm : Form
    {
        private readonly DateTimePicker _from = new DateTimePicker { Left = 100, Top = 10, Width = 120 };
        private readonly DateTimePicker _to = new DateTimePicker { Left = 100, Top = 40, Width = 120 };
        /// <summary>
        /// The same count, from 1 to 10000, is passed to every chosen creator's GenerateFakeData.
        /// </summary>
        private readonly NumericUpDown _count = new NumericUpDown { Left = 100, Top = 70, Width = 120, Minimum = 1, Maximum = 10000, Value = 10 };
        private readonly CheckBox _sales = new CheckBox { Left = 250, Top = 10, Width = 200, Text = "Sales documents", Checked = true };
        private readonly CheckBox _purchase = new CheckBox { Left = 250, Top = 32, Width = 200, Text = "Purchase documents", Checked = true };
        private readonly CheckBox _production = new CheckBox { Left = 250, Top = 54, Width = 200, Text = "Production orders" };
        private readonly CheckBox _serviceCalls = new CheckBox { Left = 250, Top = 76, Width = 200, Text = "Service calls" };
        private readonly CheckBox _currencyRates = new CheckBox { Left = 250, Top = 98, Width = 200, Text = "Currency rates" };
        private readonly Button _create = new Button { Left = 470, Top = 10, Width = 110, Text = "Create" };
        private readonly ListBox _log = new ListBox { Left = 10, Top = 130, Width = 570, Height = 300, HorizontalScrollbar = true };

        public MainForm()
        {
            Text = "Demo data creator";
            Width = 610;
            Height = 480;
            // From defaults to one month before today. To keeps the picker's default, the current
            // date.
            _from.Value = DateTime.Today.AddMonths(-1);
            Controls.AddRange(new System.Windows.Forms.Control[]
            {
                new Label { Left = 10, Top = 14, Width = 85, Text = "From date" }, _from,
                new Label { Left = 10, Top = 44, Width = 85, Text = "To date" }, _to,
                new Label { Left = 10, Top = 74, Width = 85, Text = "Count" }, _count,
                _sales, _purchase, _production, _serviceCalls, _currencyRates, _create, _log
            });
            Load += MainFormLoad;
            _create.Click += CreateClick;
        }

        private void MainFormLoad(object sender, EventArgs e)
        {
            // Without a company connection there is nothing to fill, so the tool closes.
            if (new LoginForm(null).ShowDialog() != DialogResult.OK)
            {
                Close();
            }
        }

        /// <summary>
        /// Every control is read here on the UI thread, because the worker started by Task.Run must
        /// not touch controls. If a creator throws, its message is logged, data created by earlier
        /// steps stays, and "Done" is not written. For example, a failure in the purchase step
        /// leaves the sales documents that were already created.
        /// </summary>
        private async void CreateClick(object sender, EventArgs e)
        {
            _create.Enabled = false;
            // The time of day is dropped from both ends of the period.
            var from = _from.Value.Date;
            var to = _to.Value.Date;
            var count = (int)_count.Value;
            var sales = _sales.Checked;
            var purchase = _purchase.Checked;
            var production = _production.Checked;
            var serviceCalls = _serviceCalls.Checked;
            var currencyRates = _currencyRates.Checked;
            try
            {
                // After the await, execution returns to the UI thread, so the lines below can
                // touch controls again.
                await Task.Run(() => Create(from, to, count, sales, purchase, production, serviceCalls, currencyRates));
            }
            catch (Exception ex)
            {
                Notify(new NotificationEntry(ex.Message, true));
            }
            _create.Enabled = true;
        }

        private void Create(DateTime from, DateTime to, int count, bool sales, bool purchase, bool production, bool serviceCalls, bool currencyRates)
        {
            // Rates first, so documents in foreign currencies find a rate for their date.
            if (currencyRates)
            {
                new CurrencyRatesHelper().ForceSetCurrencyRatesInPeriod(from, to);
                Notify(new NotificationEntry("Currency rates set"));
            }
            if (sales)
            {
                // Sales runs through quotations, orders, deliveries and invoices. Purchase runs
                // through orders, goods receipts and invoices.
                var creator = new SalesDocumentsCreator(
                    new SalesDocumentsCreator.GenerationParams(1, 5, from, to, new List<BoObjectTypes> { BoObjectTypes.oQuotations, BoObjectTypes.oOrders, BoObjectTypes.oDeliveryNotes, BoObjectTypes.oInvoices }),
                    new CustomerRandomRepository(), new ItemsRandomRepository(), new TaxCodeRandomRepository(TaxCodeRandomRepository.TaxCodeType.Sales), new SalesEmployeeRandomRepository());
                // A new creator is made on each run, so this subscription is never added twice to
                // the same object.
                creator.NotifyProgress += Notify;
                creator.GenerateFakeData(count);
            }
            if (purchase)
            {
                var creator = new PurchaseDocumentsCreator(
                    new PurchaseDocumentsCreator.GenerationParams(1, 5, from, to, new List<BoObjectTypes> { BoObjectTypes.oPurchaseOrders, BoObjectTypes.oPurchaseDeliveryNotes, BoObjectTypes.oPurchaseInvoices }),
                    new VendorRandomRepository(), new ItemsRandomRepository(), new TaxCodeRandomRepository(TaxCodeRandomRepository.TaxCodeType.Purchase), new SalesEmployeeRandomRepository());
                creator.NotifyProgress += Notify;
                creator.GenerateFakeData(count);
            }
            if (production)
            {
                var creator = new ProductionCreator(new ProductionCreator.GenerationParams(from, to), new ItemsRandomRepository());
                creator.NotifyProgress += Notify;
                creator.GenerateFakeData(count);
            }
            if (serviceCalls)
            {
                var creator = new ServiceCallCreator(new ServiceCallCreator.GenerationParams(from, to), new CustomerRandomRepository(),
                    new ServiceCallOriginRandomRepository(), new ServiceCallStatusRandomRepository(), new ServiceCallProblemTypeRandomRepository(), new ServiceCallTypeRandomRepository());
                creator.NotifyProgress += Notify;
                creator.GenerateFakeData(count);
            }
            // Written only when every selected step has finished without an exception.
            Notify(new NotificationEntry("Done"));
        }

        private void Notify(NotificationEntry entry)
        {
            // Notify is called from the worker thread by the creators and by Create, and from the
            // UI thread by the catch in CreateClick, so the list update goes through
            // InvokeIfRequired.
            _log.InvokeIfRequired(() =>
            {
                // Error entries get the "ERROR " prefix. Setting TopIndex to the last row keeps
                // the newest message in view.
                _log.Items.Add(entry.Error ? "ERROR " + entry : entry.ToString());
                _log.TopIndex = _log.Items.Count - 1;
            });
        }
    }
}
