/*
 * Builds the bottom bar of a master-data form: a "use transactions" checkbox bound to a
 * one-character user data source, a reset-settings button, an execute button and a cancel button.
 * The execute and reset work itself is not done here; EventItem forwards presses to the two
 * delegates the constructor receives. Reset runs only after the user confirms a prompt. Design
 * must run before UseTansactions, EnableDisableItems or the private item properties are used,
 * because each of them looks its item up by the IDs declared below.
 */
using System;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using MasterDataManager.LRF;
using Action = System.Action;

namespace MasterDataManager.SharedMasterData.View
{
    public class FooterUserControl : B1UserControl
    {
        private readonly Action _execute;
        private readonly Action _resetSettings;

        public FooterUserControl(B1Form form, Action execute, Action resetSettings) : base(form)
        {
            _execute = execute;
            _resetSettings = resetSettings;
        }

        /// <summary>
        /// Reads the checkbox's bound data source as a boolean, so it reflects the current tick
        /// state without touching the checkbox item itself.
        /// </summary>
        public bool UseTansactions => Form.UserDatasources[Userdatasource.UseTransactions].ValueAsBoolean;

        public override void Design(B1UserControlPlacement placement = null)
        {
            // A length of 1 is enough because the checkbox stores a single flag character in this
            // data source.
            Form.UserDatasources.Add(Userdatasource.UseTransactions, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

            var ckUseTr = Form.CheckBoxes.Add(Checkbox.UseTransactions, Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasource.UseTransactions,
                300);

            Form.Buttons.AddBottomRight(Button.ResetAllSettings, Translation.ResetAllSelectedSettings, 200);
            Form.Buttons.AddOk(Button.Execute, Translation.Execute);
            Form.Buttons.AddCancel();

            // Positions the checkbox relative to item "2", the same item ID that ButtonCancel
            // looks up.
            ckUseTr.PlaceRightTo("2");
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.Execute))
            {
                _execute();
            }
            else if (pVal.IsItemPressed(Button.ResetAllSettings) && Notification.Prompt(Translation.AreYouSureYouWishToResetAllSelectedSettings))
            {
                // Because of the short-circuit `&&`, the confirmation prompt appears only for a
                // reset press, and the delegate runs only when the user confirms it.
                _resetSettings();
            }
        }

        private struct Button
        {
            public const string Execute = "BOY_F_B1";
            public const string ResetAllSettings = "BOY_F_B2";
        }

        private struct Checkbox
        {
            public const string UseTransactions = "BOY_F_CK1";
        }

        private struct Userdatasource
        {
            public const string UseTransactions = "BOY_F_U1";
        }

        public void EnableDisableItems(bool enabled)
        {
            // Freezing suspends redraw while the four items change, and the using block unfreezes
            // the form even if a setter throws.
            using (Form.Freeze())
            {
                ButtonExecute.Enabled = enabled;
                ButtonCancel.Enabled = enabled;
                ButtonResetAllSettings.Enabled = enabled;
                CheckBoxUseTransactions.Enabled = enabled;
            }
        }

        private B1Button ButtonExecute => Form.Buttons[Button.Execute];

        private B1Button ButtonCancel => Form.Buttons["2"];

        private B1Button ButtonResetAllSettings => Form.Buttons[Button.ResetAllSettings];

        private B1CheckBox CheckBoxUseTransactions => Form.CheckBoxes[Checkbox.UseTransactions];
    }
}
