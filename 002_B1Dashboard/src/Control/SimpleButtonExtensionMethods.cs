/*
 * Restyles a DevExpress SimpleButton with a borderless vertical yellow gradient, a dark gray
 * border and near-black text. Focus is disabled, and the hover appearance repeats the normal
 * values so the button looks the same when the mouse is over it.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace B1Dashboard.Control
{
    public static class SimpleButtonExtensionMethods
    {
        public static void MakeButtonLookLikeSapButton(this SimpleButton simpleButton)
        {
            // With focus disabled, the button cannot take focus by click or tab.
            simpleButton.AllowFocus = false;

            simpleButton.ButtonStyle = BorderStyles.NoBorder;

            // The Use flags must be set, or the colors assigned below would not override the
            // default appearance.
            simpleButton.Appearance.Options.UseBackColor = true;
            simpleButton.Appearance.Options.UseBorderColor = true;
            simpleButton.Appearance.Options.UseForeColor = true;
            simpleButton.Appearance.BackColor = Color.FromArgb(245, 231, 188);
            simpleButton.Appearance.BackColor2 = Color.FromArgb(240, 209, 98);
            simpleButton.Appearance.BorderColor = Color.FromArgb(100, 100, 104);
            simpleButton.Appearance.ForeColor = Color.FromArgb(25, 25, 25);
            simpleButton.Appearance.GradientMode = LinearGradientMode.Vertical;

            // Hover gets identical values so the highlight does not change on mouse-over.
            simpleButton.AppearanceHovered.Options.UseBackColor = true;
            simpleButton.AppearanceHovered.Options.UseBorderColor = true;
            simpleButton.AppearanceHovered.Options.UseForeColor = true;
            simpleButton.AppearanceHovered.BackColor = Color.FromArgb(245, 231, 188);
            simpleButton.AppearanceHovered.BackColor2 = Color.FromArgb(240, 209, 98);
            simpleButton.AppearanceHovered.BorderColor = Color.FromArgb(100, 100, 104);
            simpleButton.AppearanceHovered.ForeColor = Color.FromArgb(25, 25, 25);
            simpleButton.AppearanceHovered.GradientMode =LinearGradientMode.Vertical;
        }
    }
}
