using System.Globalization;
using SBO.UI;
using SBO.UI.FormItems;

namespace DefaultData.Control {
    /// <summary>
    /// Writes values into the items of a single form. Each setter first switches the form to the
    /// item's pane, then writes only if the item is visible and enabled. Hidden or disabled items
    /// are skipped without any error.
    /// </summary>
    public class FormItemSetter {
        private readonly B1Form _eventForm;

        /// <summary>
        ///     Create a new FormItemSetter for a specific form
        /// </summary>
        /// <param name="eventForm"></param>
        public FormItemSetter(B1Form eventForm) {
            _eventForm = eventForm;
        }

        /// <summary>
        ///     Sets the value of a ComboBox
        /// </summary>
        /// <param name="uid">Item Uid</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value (default: null)</param>
        public void SetComboBoxValue(string uid, string value, string noActionIfThisValue = null) {
            SetComboBoxValue(_eventForm.ComboBoxes[uid], value, noActionIfThisValue);
        }

        /// <summary>
        ///     Sets the value of a ComboBox
        /// </summary>
        /// <param name="combobox">ComboBox</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value (default: null)</param>
        public void SetComboBoxValue(B1ComboBox combobox, string value, string noActionIfThisValue = null) {
            // Ordinal string comparison. With the default sentinel of null, a null value is
            // skipped, but an empty string is still written.
            if (value == noActionIfThisValue)
                return;

            // The pane is switched even when the item turns out to be hidden or disabled, so the
            // form is left showing this item's pane either way.
            _eventForm.PaneLevel = combobox.FromPane;

            // The value has to exist among the combo's valid values for the selection to succeed.
            if (combobox.Visible && combobox.Enabled)
                combobox.SelectByValue(value);
        }

        /// <summary>
        ///     Sets the value of a ComboBox
        /// </summary>
        /// <param name="uid">Item Uid</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value (default: null)</param>
        public void SetComboBoxValue(string uid, int value, int noActionIfThisValue) {
            SetComboBoxValue(_eventForm.ComboBoxes[uid], value, noActionIfThisValue);
        }

        /// <summary>
        ///     Sets the value of a ComboBox
        /// </summary>
        /// <param name="combobox">ComboBox</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value (default: null)</param>
        private void SetComboBoxValue(B1ComboBox combobox, int value, int noActionIfThisValue) {
            // The sentinel marks "not configured", e.g. -1, so that value can never actually be
            // selected.
            if (value == noActionIfThisValue)
                return;

            _eventForm.PaneLevel = combobox.FromPane;

            // Invariant culture keeps the number free of culture-specific formatting. For example,
            // 12 becomes "12".
            if (combobox.Visible && combobox.Enabled)
                combobox.SelectByValue(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        ///     Sets the value of an EditText
        /// </summary>
        /// <param name="uid">Item Uid</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value</param>
        public void SetEditTextValue(string uid, string value, string noActionIfThisValue) {
            SetEditTextValue(_eventForm.EditTexts[uid], value, noActionIfThisValue);
        }

        /// <summary>
        ///     Sets the value of an EditText
        /// </summary>
        /// <param name="editText">EditText</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value</param>
        public void SetEditTextValue(B1EditText editText, string value, string noActionIfThisValue) {
            // Callers pass string.Empty as the sentinel, so an unset default leaves the field
            // untouched.
            if (value == noActionIfThisValue)
                return;

            _eventForm.PaneLevel = editText.FromPane;

            if (editText.Visible && editText.Enabled)
                editText.ValueAsString = value;
        }

        /// <summary>
        ///     Sets the value of an EditText
        /// </summary>
        /// <param name="uid">Item Uid</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value</param>
        public void SetEditTextValue(string uid, decimal value, decimal noActionIfThisValue) {
            SetEditTextValue(_eventForm.EditTexts[uid], value, noActionIfThisValue);
        }

        /// <summary>
        ///     Sets the value of an EditText
        /// </summary>
        /// <param name="editText">EditText</param>
        /// <param name="value">Value to set</param>
        /// <param name="noActionIfThisValue">No action if the value is this value</param>
        private void SetEditTextValue(B1EditText editText, decimal value, decimal noActionIfThisValue) {
            // Callers pass 0 as the sentinel, so a zero value never clears an existing entry.
            if (value == noActionIfThisValue)
                return;

            _eventForm.PaneLevel = editText.FromPane;

            if (editText.Visible && editText.Enabled)
                editText.ValueAsDecimal = value;
        }

        /// <summary>
        ///     Sets the value of a CheckBox
        /// </summary>
        /// <param name="uid">CheckBox UID</param>
        /// <param name="value">Value to set</param>
        public void SetCheckBoxValue(string uid, bool value) {
            // There is no sentinel here. The stored flag is always written, so a false value
            // unchecks the box.
            var checkBox = _eventForm.CheckBoxes[uid];

            _eventForm.PaneLevel = checkBox.FromPane;

            if (checkBox.Visible && checkBox.Enabled)
                checkBox.Checked = value;
        }
    }
}
