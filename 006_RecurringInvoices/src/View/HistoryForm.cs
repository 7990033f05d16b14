/*
 * Opens a read-only grid of the invoicing history when its menu is chosen. The grid is bound to a
 * data table that runs the SQL built by HistoryController, and its invoice column links to the
 * invoice document.
 */
using System;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;

namespace RecurringInvoices.View
{
    /// <summary>
    /// The invoicing history (menu BOY_ABON_HISTORY): every invoice or draft the wizard made from
    /// a template, oldest first, with a link to the invoice.
    /// </summary>
    public class HistoryForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_ABON_HISTORY";

        public HistoryForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Menu events come both before and after the action; acting only when BeforeAction is
            // false opens the form once per menu click.
            if (pVal.MenuUID == FormType && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public static void OpenForm()
        {
            var form = new B1Form(Translation.ShowHistory, FormType, BoFormBorderStyle.fbs_Sizable, 700, 400, false);
            // The items are added inside the frozen block, and Update is called once the block has
            // ended.
            using (form.Freeze())
            {
                var history = form.DataTables.Add("BOY_HIST");
                // GetHistorySql is called with 0, two DateTime.MinValue dates and an empty string;
                // how these act as filters is decided there, not here.
                history.ExecuteQuery(HistoryController.GetHistorySql(0, DateTime.MinValue, DateTime.MinValue, string.Empty));
                var grid = form.Grids.Add("BOY_01", history, 670, 320, BoMatrixSelect.ms_None);
                grid.Move(10, 10);
                // Setting the linked object type to the numeric oInvoices value, as a string,
                // makes each INVOICEENTRY cell link to the invoice with that entry.
                grid.EditTextColumns["INVOICEENTRY"].LinkedObjectType = ((int)SAPbobsCOM.BoObjectTypes.oInvoices).ToString();
                form.Buttons.AddOk();
            }
            form.Update();
        }
    }
}
