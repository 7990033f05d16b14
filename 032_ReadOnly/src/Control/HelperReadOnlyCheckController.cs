/*
 * Helpers for locking items. It picks the background color for a disabled item from the connection
 * type and client version. It moves focus to a hidden dummy edit text so a field can be disabled,
 * creating that item on demand when it is missing. It also decides which item types get colored.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using ReadOnly.Control;

namespace ReadOnly.Control {
    using System;
    using System.Drawing;

    /// <summary>
    /// Provides functionality to check for read only settings of fields
    /// </summary>
    public static class HelperReadOnlyCheckController {
		/// <summary>
		/// The HANA color and the color for versions above 900046 are the same value. Older
		/// versions get a different color.
		/// </summary>
		static readonly private Color ColorHANA = Color.FromArgb(231, 231, 231);
	    static readonly private Color Color90 = Color.FromArgb(231, 231, 231);
	    static readonly private Color Color882 = Color.FromArgb(217, 229, 242);

	    public static void SetBackgroundColor(B1Item itemToDisable) {
		    // A HANA connection takes precedence over the version check.
		    if (Addon.IsHanaConnection) {
			    itemToDisable.BackColorEx = ColorHANA;
			    return;
		    }

			if(SBO.Enviroment.SboVersion.Raw > 900046) {
				itemToDisable.BackColorEx = Color90;
				return;
			}

		    itemToDisable.BackColorEx = Color882;
		}

        public static void RemoveFocus(B1Form eventForm) {
			try {
                var item = eventForm.Items[Module.DummyToFocus];
                item.Enabled = true;
                item.Focus();
			}
			catch(Exception) {
				AddDummyItem(eventForm);
                var item = eventForm.Items[Module.DummyToFocus];
			    item.Enabled = true;
			    item.Focus();		
			}
		}

        /// <summary>
        /// Needed because table doesnt have user_fields and we want to make it readonly, but cant due to focus handling otherwise
        /// </summary>
        /// <param name="eventForm"></param>
	    public static void AddDummyItem(B1Form eventForm) {
			// The edit text is placed at -200,-200, off the visible area, and does not change the
			// form mode. Any exception while adding it is swallowed.
			try {
				var editText = eventForm.EditTexts.Add(Module.DummyToFocus, "Hidden");
				editText.Top = -200;
				editText.Left = -200;
				editText.AffectsFormMode = false;
			}
			catch {
			}
		}

		/// <summary>
		/// Buttons, folders, combo boxes, check boxes and option buttons are not colored. Every
		/// other type is.
		/// </summary>
		public static bool ShouldColorItem(B1Item itemToDisable) {
			switch (itemToDisable.Type) {
				case BoFormItemTypes.it_BUTTON:
				case BoFormItemTypes.it_FOLDER:
				case BoFormItemTypes.it_COMBO_BOX:
				case BoFormItemTypes.it_CHECK_BOX:
				case BoFormItemTypes.it_OPTION_BUTTON:
					return false;
			}

			return true;
		}
    }
}
