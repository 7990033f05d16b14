/*
 * Creates button-combo items on the wrapped form and returns them as B1ButtonCombobox wrappers.
 * All Add, AddOk, AddBottomRight and AddToPane overloads delegate to one private Create method
 * with nine parameters. Create sets the size, caption and data binding, and the positioned
 * variants then move the item using the form's ClientHeight and Width. A combo can be bound either
 * to a table and field or to a user data source; each overload supplies at most one of these. The
 * MassSetValidValues helpers push one set of valid values to several combos, given either as
 * wrappers or as UIDs.
 */
using System;
using System.Collections.Generic;

namespace SBO.UI.FormItemCollections
{
	public class ButtonComboboxCollection : ItemCollection
	{
		#region Constructors

		public ButtonComboboxCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

		#endregion

        #region Methods

        /// <summary>
        /// Nullable parameters mean "not supplied". A null width, height or pane level leaves that
        /// aspect as SAP creates it, and null or empty strings skip the caption and binding steps.
        /// This differs from ButtonCollection, which uses -1 for an unset size.
        /// </summary>
        private FormItems.B1ButtonCombobox Create(string itemUid, bool displayDescription, string table, string field,
                                                   string udsUid, int? width, int? height, int? panelevel, string caption)
        {
            var sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_BUTTON_COMBO, panelevel);

            // DisplayDesc is always set, whichever overload was used, because every public
            // overload requires the flag.
            sapItem.DisplayDesc = displayDescription;

            // The size is applied before returning, because the positioning overloads read Width
            // and Height right after Create.
            if (width != null)
            {
                sapItem.Width = (int)width;
            }

            if (height != null)
            {
                sapItem.Height = (int)height;
            }

            // The COM item's Specific object is cast to ButtonCombo to reach the caption and
            // binding members.
            var combo = (SAPbouiCOM.ButtonCombo)sapItem.Specific;

            // The caption is assigned exactly as given here. It is not passed through
            // LanguageHandler the way button captions are.
            if (!string.IsNullOrEmpty(caption))
            {
                combo.Caption = caption;
            }

            // Table binding needs both a table and a field. If either one is null or empty, the
            // table binding is skipped silently rather than reported.
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field))
            {
                try
                {
                    // Binds to the given table's field. For user-defined tables, the table name
                    // has to include the leading '@', as the error message below points out.
                    combo.DataBind.SetBound(true, table, field);
                }
                catch (Exception ex)
                {
                    // Any binding error is rethrown as a plain Exception. Its message names the
                    // table and field and appends the original message.
                    throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
                }
            }
            // This check runs independently of the table binding. Every overload passes either a
            // table and field or a udsUid, never both, so only one SetBound call happens.
            if (!string.IsNullOrEmpty(udsUid))
            {
                try
                {
                    // An empty table name with the UDS UID as the alias binds the combo to a user
                    // data source rather than to a table field.
                    combo.DataBind.SetBound(true, string.Empty, udsUid);
                }
                catch (Exception ex)
                {
                    // A UDS binding failure is rethrown with the UDS UID and the original message.
                    throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
                }
            }

            return new FormItems.B1ButtonCombobox(sapItem, InnerB1Form);
        }

        /// <summary>
        /// Caption overloads take (caption, displayDescription) in that order. That order is what
        /// separates them from the UDS overload (displayDescription, udsUid) when overloads are
        /// resolved.
        /// </summary>
        public FormItems.B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription)
        {
            return Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
        }

        /// <summary>
        /// The combo is placed 5 pixels from the left and 5 pixels above the bottom of the client
        /// area, and becomes the form's default button.
        /// </summary>
        public FormItems.B1ButtonCombobox AddOk(string itemUid, string caption, bool displayDescription)
        {
            var combo = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
            combo.Left = 5;
			// Uses the wrapper form's ClientHeight directly, unlike ButtonCollection, which goes
			// through InnerForm. For example, with ClientHeight 300 and Height 19, Top is 276.
			combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            InnerB1Form.DefButton = itemUid;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription)
        {
            var combo = Create(itemUid, displayDescription, null, null, null, null, null, null, caption);
			combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
			// Right-aligned against the form's Width with a 20-pixel margin. For example, with
			// Width 500 and a combo Width of 80, Left is 400.
			combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, string caption, bool displayDescription, int width)
        {
            var combo = Create(itemUid, displayDescription, null, null, null, width, null, null, caption);
            combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width)
        {
            return Create(itemUid, displayDescription, null, null, null, width, null, null, caption);
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, string caption, bool displayDescription, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, null, width, height, null, caption);
        }

        /// <summary>
        /// Table-bound overloads pass the table and field and leave the caption null. The caption
        /// can only be set through the caption overloads.
        /// </summary>
        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field)
        {
            return Create(itemUid, displayDescription, table, field, null, null, null, null, null);
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field)
        {
            var combo = Create(itemUid, displayDescription, table, field, null, null, null, null, null);
            combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string table, string field, int width)
        {
            var combo = Create(itemUid, displayDescription, table, field, null, width, null, null, null);
            combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string table, string field)
        {
            var combo = Create(itemUid, displayDescription, table, field, null, null, null, null, null);
            combo.Left = 5;
            combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            InnerB1Form.DefButton = itemUid;

            return combo;
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width)
        {
            return Create(itemUid, displayDescription, table, field, null, width, null, null, null);
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string table, string field, int width, int height)
        {
            return Create(itemUid, displayDescription, table, field, null, width, height, null, null);
        }

        /// <summary>
        /// A third string argument is treated as a UDS UID. When a fourth argument is added, the
        /// type of that argument decides between Add(..., table, field) and Add(..., udsUid,
        /// width).
        /// </summary>
        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
        }

        public FormItems.B1ButtonCombobox AddOk(string itemUid, bool displayDescription, string udsUid)
        {
            var combo = Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
            combo.Left = 5;
			combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            InnerB1Form.DefButton = itemUid;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid)
        {
            var combo = Create(itemUid, displayDescription, null, null, udsUid, null, null, null, null);
			combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
			combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox AddBottomRight(string itemUid, bool displayDescription, string udsUid, int width)
        {
            var combo = Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);
            combo.Top = InnerB1Form.ClientHeight - 5 - combo.Height;
            combo.Left = InnerB1Form.Width - combo.Width - 20;

            return combo;
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, null, null, null);
        }

        public FormItems.B1ButtonCombobox Add(string itemUid, bool displayDescription, string udsUid, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, height, null, null);
        }

        /// <summary>
        /// The pane-level variants put panelevel first and otherwise mirror Add. No pane overload
        /// binds to a UDS without an explicit width.
        /// </summary>
        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field)
        {
            return Create(itemUid, displayDescription, table, field, null, null, null, panelevel, null);
        }

        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width)
        {
            return Create(itemUid, displayDescription, table, field, null, width, null, panelevel, null);
        }

        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width, int height)
        {
            return Create(itemUid, displayDescription, table, field, null, width, height, panelevel, null);
        }

        /// <summary>
        /// This is distinguished from the table-bound AddToPane by the type of its fifth parameter:
        /// here it is an int width, there it is a string field.
        /// </summary>
        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, null, panelevel, null);
        }

        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, udsUid, width, height, panelevel, null);
        }

        /// <summary>
        /// Caption pane overloads leave the binding empty, so the combo starts unbound.
        /// </summary>
        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription)
        {
            return Create(itemUid, displayDescription, null, null, null, null, null, panelevel, caption);
        }

        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width)
        {
            return Create(itemUid, displayDescription, null, null, null, width, null, panelevel, caption);
        }

        public FormItems.B1ButtonCombobox AddToPane(int panelevel, string itemUid, string caption, bool displayDescription, int width, int height)
        {
            return Create(itemUid, displayDescription, null, null, null, width, height, panelevel, caption);
        }

        /// <summary>
        /// Applies the same dictionary to each given combo in order. If one SetValidValues call
        /// throws, the combos after it are left unchanged.
        /// </summary>
        public void MassSetValidValues(Dictionary<string, string> validValues, params FormItems.B1ButtonCombobox[] buttomComboboxes)
        {
            foreach (var buttomCombobox in buttomComboboxes)
            {
                buttomCombobox.SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Looks each UID up through the form's ComboBoxes collection and calls SetValidValues on
        /// the result.
        /// </summary>
        public void MassSetValidValues(Dictionary<string, string> validValues, params string[] buttonComboUids)
        {
            // The collection is fetched once and then indexed once per UID. Each index lookup goes
            // to the form by UID.
            var buttomComboboxes = InnerB1Form.ComboBoxes;

            foreach (var buttonComboUid in buttonComboUids)
            {
                buttomComboboxes[buttonComboUid].SetValidValues(validValues);
            }
        }

		#endregion

        #region Indexer

		public FormItems.B1ButtonCombobox this[string itemUid]
		{
			get
			{
                // Each access wraps the item found by GetItem in a new B1ButtonCombobox. Nothing
                // is cached between calls.
                return new FormItems.B1ButtonCombobox(GetItem(itemUid), InnerB1Form);
			}
		}

		#endregion
	}
}
