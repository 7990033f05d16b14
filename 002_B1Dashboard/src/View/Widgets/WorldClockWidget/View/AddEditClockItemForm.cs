/*
 * Dialog that edits a ClockItem in place. It fills a drop-down with the system's time zones and
 * preselects the one whose Id matches the item's TimeZoneId. OK copies the caption and the chosen
 * zone back into that same ClockItem. Cancel writes nothing, since all writes happen only in OK's
 * Click handler.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.IXVONIX;
using B1Dashboard.View.Widgets.WorldClockWidget.Model;

namespace B1Dashboard.View.Widgets.WorldClockWidget.View
{
    /// <summary>Edits the caption and time zone of a clock; OK writes them back into <see cref="ClockItem"/>.</summary>
    public class AddEditClockItemForm : Form
    {
        private readonly TextBox _caption = new TextBox { Left = 100, Top = 12, Width = 260 };
        private readonly ComboBox _timeZone = new ComboBox { Left = 100, Top = 40, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };

        public ClockItem ClockItem { get; }

        public AddEditClockItemForm(ClockItem clockItem)
        {
            ClockItem = clockItem;
            Text = Translation.AddClock;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(375, 105);

            // The same entry instances go into the combo box and into this list, so the entry
            // found below is one of the Items and can be selected.
            var zones = TimeZoneInfo.GetSystemTimeZones().Select(z => new TimeZoneEntry { Id = z.Id, DisplayName = z.DisplayName }).ToList();
            _timeZone.Items.AddRange(zones.Cast<object>().ToArray());
            // If no zone has the stored Id, FirstOrDefault yields null and the drop-down starts
            // with nothing selected.
            _timeZone.SelectedItem = zones.FirstOrDefault(z => z.Id == clockItem.TimeZoneId);
            _caption.Text = clockItem.Caption;

            var ok = new Button { Text = SBO.QuariFen.LRF.SboTranslation.Ok, Left = 204, Top = 72, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = SBO.QuariFen.LRF.SboTranslation.Cancel, Left = 285, Top = 72, DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                ClockItem.Caption = _caption.Text;
                // With nothing selected, the previous TimeZoneId is kept instead of being cleared.
                ClockItem.TimeZoneId = (_timeZone.SelectedItem as TimeZoneEntry)?.Id ?? ClockItem.TimeZoneId;
            };
            // Enter presses OK and Esc presses Cancel; each closes the dialog with its
            // DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new System.Windows.Forms.Control[] {
                new Label { Text = Translation.Title, Left = 12, Top = 15, AutoSize = true }, _caption,
                new Label { Text = Translation.TimeZone, Left = 12, Top = 43, AutoSize = true }, _timeZone, ok, cancel });
        }
    }
}
