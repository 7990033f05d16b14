/*
 * Builds the invoice list selection form when its menu is chosen. Each edit text and check box is
 * bound to a user data source whose UID is the item UID plus "U". When OK is pressed, CreateReport
 * reads these values back into a ListReportParameters and hands it to
 * InvoiceListsReportController. A NoDataException becomes a status bar warning, and a
 * CouldNotCreatePdfFileException becomes a message box. The form is built anew each time it is
 * opened.
 */
using System.Linq;
using RecurringInvoices.Controller;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using SBOLRF = SBO.QuariFen.LRF.SboTranslation;

namespace RecurringInvoices.View
{
    /// <summary>
    /// The invoice list report (menu BOY_ABON_RAP_LISTE): the selection of templates (invoice day,
    /// 0 for all; customer range; active and inactive ones; the months they are billed in) and the
    /// layout (details, sorting by invoice day). OK writes the PDF and opens it.
    /// </summary>
    public class ListReportForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_ABON_LISTE";
        public const string MenuUid = "BOY_ABON_RAP_LISTE";

        public ListReportForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // The menu UID differs from the form type, so the check uses MenuUid. Acting only
            // after the action opens the form once per click.
            if (pVal.MenuUID == MenuUid && !pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            // The report runs only after the OK press has been handled (ebsAfter), and only for
            // this form type.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed(Button.Report, EventState.ebsAfter))
            {
                CreateReport(eventForm);
            }
        }

        public static void OpenForm()
        {
            var form = new B1Form(Translation.InvoiceLists, FormType, BoFormBorderStyle.fbs_Fixed, 320, 300, false);
            using (form.Freeze())
            {
                // The invoice day is a short number of length 2, and each customer code holds up
                // to 15 characters. CreateReport reads these same sources by name.
                form.UserDatasources.Add(Item.InvoiceDay + "U", BoDataType.dt_SHORT_NUMBER, 2);
                form.UserDatasources.Add(Item.FromCustomer + "U", BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add(Item.ToCustomer + "U", BoDataType.dt_SHORT_TEXT, 15);
                var invoiceDay = form.EditTexts.Add(Item.InvoiceDay, Translation.InvoiceDay, Item.InvoiceDay + "U", 150);
                var fromCustomer = form.EditTexts.Add(Item.FromCustomer, SBOLRF.Customer + " " + SBOLRF.From, Item.FromCustomer + "U", 150);
                var toCustomer = form.EditTexts.Add(Item.ToCustomer, SBOLRF.Customer + " " + SBOLRF.To, Item.ToCustomer + "U", 150);
                invoiceDay.Move(130, 10);
                fromCustomer.PlaceBelow(invoiceDay, 5);
                toCustomer.PlaceBelow(fromCustomer, 5);

                string above = Item.ToCustomer;
                // Each inner array holds the item UID, the caption and the initial value. The loop
                // places each box below the previous one, starting below ToCustomer, so the array
                // order is the screen order. Only IncludeActive starts ticked.
                foreach (var checkBox in new[] { new[] { Item.Details, SBOLRF.Details, "N" }, new[] { Item.SortByInvoiceDay, Translation.SortBy + " " + Translation.InvoiceDay, "N" },
                                                 new[] { Item.IncludeActive, Translation.IncludeActive, "Y" }, new[] { Item.IncludeInactive, Translation.IncludeInactive, "N" } })
                {
                    form.UserDatasources.Add(checkBox[0] + "U", BoDataType.dt_SHORT_TEXT, 1);
                    var box = form.CheckBoxes.Add(checkBox[0], checkBox[1], checkBox[0] + "U");
                    box.PlaceBelow(above, 5);
                    // The default is written to the source after the box is bound to it, so the
                    // box opens showing that value.
                    form.UserDatasources[checkBox[0] + "U"].ValueAsString = checkBox[2];
                    above = checkBox[0];
                }

                // The months, four rows of three: ticked months narrow the selection to templates
                // billed in each of them.
                var months = new SBO.UI.FormItems.B1Item[Item.Months.Length];
                for (int i = 0; i < months.Length; i++)
                {
                    form.UserDatasources.Add(Item.Months[i] + "U", BoDataType.dt_SHORT_TEXT, 1);
                    months[i] = form.CheckBoxes.Add(Item.Months[i], MonthCaptions[i], Item.Months[i] + "U", 60);
                    form.UserDatasources[Item.Months[i] + "U"].ValueAsString = "N";
                }
                // The first month is placed 10 below the last check box of the loop
                // (IncludeInactive). PlaceItems then arranges all twelve boxes relative to it.
                months[0].PlaceBelow(above, 10);
                form.PlaceItems(3, false, months);

                form.Buttons.AddOk(Button.Report, Translation.List);
                form.Buttons.AddCancel();
            }
            form.Update();
        }

        /// <summary>
        /// Index i of MonthCaptions labels Item.Months[i], so both arrays must keep the same
        /// January-to-December order and the same 12 entries.
        /// </summary>
        private static readonly string[] MonthCaptions =
        {
            SBOLRF.JanuaryShort, SBOLRF.FebruaryShort, SBOLRF.MarchShort, SBOLRF.AprilShort, SBOLRF.MayShort, SBOLRF.JuneShort,
            SBOLRF.JulyShort, SBOLRF.AugustShort, SBOLRF.SeptemberShort, SBOLRF.OctoberShort, SBOLRF.NovemberShort, SBOLRF.DecemberShort
        };

        private static void CreateReport(B1Form eventForm)
        {
            // This gives a 12-element array with January at index 0, passed to the parameters by
            // position. For example, ticking only March and April sets month[2] and month[3] to
            // true.
            var month = Item.Months.Select(uid => eventForm.CheckBoxes[uid].Checked).ToArray();
            try
            {
                // The invoice day is read as an integer from its data source, and the customer
                // range as raw strings, so an empty field is passed on as an empty string. Only
                // the two exception types below are handled here.
                InvoiceListsReportController.CreateAndShowPdfReport(new ListReportParameters(
                    eventForm.CheckBoxes[Item.Details].Checked, eventForm.UserDatasources[Item.InvoiceDay + "U"].ValueAsInteger,
                    eventForm.CheckBoxes[Item.SortByInvoiceDay].Checked,
                    month[0], month[1], month[2], month[3], month[4], month[5], month[6], month[7], month[8], month[9], month[10], month[11],
                    eventForm.CheckBoxes[Item.IncludeActive].Checked, eventForm.CheckBoxes[Item.IncludeInactive].Checked,
                    eventForm.UserDatasources[Item.FromCustomer + "U"].ValueAsString, eventForm.UserDatasources[Item.ToCustomer + "U"].ValueAsString));
            }
            catch (NoDataException)
            {
                // A NoDataException from the report becomes a status bar warning, and the form
                // stays open so the selection can be changed.
                Notification.StatusbarWarning(SBOLRF.NoData);
            }
            catch (CouldNotCreatePdfFileException)
            {
                Notification.MessageBox(Translation.APdfListIsAlreadyOpenCloseItAndTryAgain);
            }
        }

        private struct Button
        {
            public const string Report = "BOY_01";
        }

        private struct Item
        {
            public const string InvoiceDay = "BOY_02";
            public const string FromCustomer = "BOY_03";
            public const string ToCustomer = "BOY_04";
            public const string Details = "BOY_05";
            public const string SortByInvoiceDay = "BOY_06";
            public const string IncludeActive = "BOY_07";
            public const string IncludeInactive = "BOY_08";
            /// <summary>
            /// The order of these UIDs is the month order used by CreateReport and MonthCaptions:
            /// BOY_09 is January and BOY_20 is December.
            /// </summary>
            public static readonly string[] Months = { "BOY_09", "BOY_10", "BOY_11", "BOY_12", "BOY_13", "BOY_14", "BOY_15", "BOY_16", "BOY_17", "BOY_18", "BOY_19", "BOY_20" };
        }
    }
}
