/*
 * Builds, fills, resets and reads the Special pane of the payment manager form, which holds a
 * cancellation-date combo and the cancel-payments button. DesignSpecial creates the data source
 * and items only while the form layout is being built. PopulateSpecial then fills the combo and
 * selects the default. ResetSpecial restores that default, and GrabSpecial parses the choice back
 * onto the cancellation settings. The combo stores enum names as values, so what it offers must
 * match the members of PaymentCancellationSettings.CancellationDateOption.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.PaymentDataManager.Model;
using SAPbouiCOM;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;

namespace MasterDataManager.PaymentDataManager.View
{
    public partial class PaymentManagerForm
    {
        private static void DesignSpecial(B1Form form, B1Rectangle folderRectangle)
        {
            // The length reuses CheckBoxWidth (20), which is exactly the length of the longest
            // stored value, "OriginalDocumentDate" (20 characters); "CurrentSystemDate" needs 17.
            form.UserDatasources.Add(UserDataSource.CancelDateOption, BoDataType.dt_SHORT_TEXT, CheckBoxWidth);

            B1ComboBox cancelDate = form.ComboBoxes.AddToPane(Panelevel.Special, ComboBox.CancelDateOption, true, UserDataSource.CancelDateOption, 150);
            B1Button cancelPayments = form.Buttons.AddToPane(Panelevel.Special, Button.CancelPayments, Translation.CancelSelectedPayments, 200);

            cancelDate.Move(CheckBoxWidth, CheckBoxWidth);

            folderRectangle.PlaceItems(2, true, cancelDate, cancelPayments);
        }

        private static void ResetSpecial(B1Form eventForm)
        {
            // Goes through the combo's data source, so the selection falls back to the same
            // default that PopulateSpecial sets.
            eventForm.ComboBoxes[ComboBox.CancelDateOption]
                .SetDatasourceValue(PaymentCancellationSettings.CancellationDateOption.OriginalDocumentDate.ToString());
        }

        private static void PopulateSpecial(B1Form eventForm)
        {
            // Original document date is always offered and is the default, so at least one valid
            // value always exists.
            var cancellationDates = new Dictionary<string, string>
                {
                    {
                        PaymentCancellationSettings.CancellationDateOption.OriginalDocumentDate.ToString(),
                        Translation.OriginalDocumentDate
                    }
                };
            // Current system date is added only when the running SBO version reports support, so
            // on older versions the combo has a single entry.
            if (SboVersion.IsPaymentCancelByCurrentSystemDateSupported())
            {
                cancellationDates.Add(PaymentCancellationSettings.CancellationDateOption.CurrentSystemDate.ToString(),
                                      Translation.CurrentSystemDate);
            }

            B1ComboBox comboBox = eventForm.ComboBoxes[ComboBox.CancelDateOption];
            comboBox.ExpandType = BoExpandType.et_ValueDescription;
            // Runs again on every payment-type change, so the list is rebuilt each time rather
            // than appended to.
            comboBox.SetValidValues(cancellationDates, true);
            // The default is set after the valid values exist, because the selected value must be
            // one of them.
            comboBox.SetDatasourceValue(PaymentCancellationSettings.CancellationDateOption.OriginalDocumentDate.ToString());
        }

        private void GrabSpecial(B1Form eventForm, PaymentCancellationSettings settings)
        {
            string cancellationDateAsString = eventForm.UserDatasources[UserDataSource.CancelDateOption].ValueAsString;
            PaymentCancellationSettings.CancellationDateOption cancellationDate;
            // Parsing is by enum name, so an empty data source fails and throws; a numeric string
            // would also be accepted by Enum.TryParse.
            if (!Enum.TryParse(cancellationDateAsString, out cancellationDate))
            {
                throw new InvalidOperationException(
                    string.Format("Cancellation date is invalid '{0}'", cancellationDateAsString));
            }
            settings.CancellationDate = cancellationDate;
        }
    }
}
