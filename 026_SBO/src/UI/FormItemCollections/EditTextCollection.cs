/*
 * Creates edit text items on a B1Form and returns them wrapped in B1EditText. Overloads can add a
 * width, a binding to a user data source by uid, or a binding to a table field. Single line fields
 * use it_EDIT, while text areas use it_EXTEDIT with a height and either a vertical scroll bar or
 * none. The AddToPane variants pass a pane level to the base class CreateItem, and the indexer
 * finds an existing item through GetItem. Most overloads call the plain Add or AddToPane first and
 * then set the width or binding on the returned wrapper.
 */
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class EditTextCollection : ItemCollection
    {
        public EditTextCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        /// <summary>
        /// The other single line overloads call this first, so the item already exists on the form
        /// before any width or binding is applied. If the binding later fails, the unbound item
        /// stays in place.
        /// </summary>
        public B1EditText Add(string itemUid, string description)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_EDIT);
            item.Description = description;
            return new B1EditText(item, InnerB1Form);
        }

        public B1EditText Add(string itemUid, string description, int width)
        {
            var item = Add(itemUid, description);
            item.Width = width;
            return item;
        }

        public B1EditText Add(string itemUid, string description, string udsUid)
        {
            var item = Add(itemUid, description);
            try
            {
                // An empty table name with a uid binds the field to a user data source instead of
                // a database column. A failure is rethrown as a plain Exception that names the uid
                // and keeps only the inner message.
                item.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Binding to UDS with UID: " + udsUid + " failed - " + ex.Message);
            }

            return item;
        }

        public B1EditText Add(string itemUid, string description, string udsUid, int width)
        {
            var item = Add(itemUid, description);
            // Width is set before binding, so a binding failure still leaves a sized item on the
            // form.
            item.Width = width;
            try
            {
                item.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("Binding to UDS with UID: " + udsUid + " failed - " + ex.Message);
            }

            return item;
        }

        public B1EditText Add(string itemUid, string description, string table, string field)
        {
            var item = Add(itemUid, description);

            try
            {
                item.InnerEditText.DataBind.SetBound(true, table, field);
            }
            catch (System.Exception ex)
            {
                // On failure only the inner message is kept, and it is appended to a hint about
                // the '@' prefix. The original exception type and stack trace are lost.
                throw new System.Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, ex.Message));
            }

            return item;
        }

        public B1EditText Add(string itemUid, string description, string table, string field, int width)
        {
            var item = Add(itemUid, description, table, field);
            item.Width = width;
            return item;
        }

        public B1EditText AddTextArea(string itemUid, string description, string table, string field, int width, int height, bool scrollbar = true)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT);
            item.Description = description;
            item.Width = width;
            item.Height = height;

            // Specific returns the type-specific object behind the generic item. The cast is
            // needed to reach DataBind and ScrollBars.
            var edit = (EditText)item.Specific;

            try
            {
                edit.DataBind.SetBound(true, table, field);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@' and added as an dbdatasource to the form) - {2}",
                        table, field, ex.Message));
            }
            // A true flag gives a vertical bar only and false gives no scroll bars; the default is
            // true.
            edit.ScrollBars = scrollbar ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(item, InnerB1Form);
        }

        public B1EditText AddTextArea(string itemUid, string description, string udsUid, int width, int height, bool scrollbar = true)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT);
            item.Description = description;
            item.Width = width;
            item.Height = height;

            var edit = (EditText)item.Specific;

            // Here SetBound errors are not wrapped and reach the caller as thrown.
            edit.DataBind.SetBound(true, string.Empty, udsUid);
            
            edit.ScrollBars = scrollbar ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(item, InnerB1Form);
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description)
        {
            // The pane level goes to CreateItem, and the rest is built the same way as the plain
            // Add.
            var item = CreateItem(itemUid, BoFormItemTypes.it_EDIT, panelevel);
            item.Description = description;
            return new B1EditText(item, InnerB1Form);
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, int width)
        {
            var item = AddToPane(panelevel, itemUid, description);
            item.Width = width;
            return item;
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, string udsUid)
        {
            var item = AddToPane(panelevel, itemUid, description);
            try
            {
                item.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            return item;
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, string udsUid, int width)
        {
            // Same order as the matching Add overload: width first, then binding, with failures
            // wrapped the same way.
            var item = AddToPane(panelevel, itemUid, description);
            item.Width = width;
            try
            {
                item.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }
            return item;
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, string table, string field)
        {
            var item = AddToPane(panelevel, itemUid, description);

            try
            {
                item.InnerEditText.DataBind.SetBound(true, table, field);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, ex.Message));
            }

            return item;
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, string table, string field, int width)
        {
            var item = AddToPane(panelevel, itemUid, description, table, field);
            item.Width = width;
            return item;
        }

        /// <summary>
        /// Unlike AddTextArea, scrollbar has no default here, so callers must always pass it.
        /// </summary>
        public B1EditText AddTextAreaToPane(int panelevel, string itemUid, string description, string table, string field, int width, int height, bool scrollbar)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT, panelevel);
            item.Description = description;
            item.Width = width;
            item.Height = height;

            var edit = (EditText)item.Specific;

            try
            {
                edit.DataBind.SetBound(true, table, field);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, ex.Message));
            }
            edit.ScrollBars = scrollbar ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(item, InnerB1Form);
        }

        public B1EditText AddTextAreaToPane(int panelevel, string itemUid, string description, string udsUid, int width, int height, bool scrollbar)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT, panelevel);
            item.Description = description;
            item.Width = width;
            item.Height = height;

            var edit = (EditText)item.Specific;

            // As in the user data source AddTextArea, binding errors are passed on unwrapped.
            edit.DataBind.SetBound(true, string.Empty, udsUid);
            edit.ScrollBars = scrollbar ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(item, InnerB1Form);
        }

        /// <summary>
        /// Gets the FormItem with the specified itemUID
        /// </summary>
        public B1EditText this[string itemUid]
        {
            get
            {
                // Each read creates a new wrapper around the item returned by GetItem, and nothing
                // is cached.
                return new B1EditText(GetItem(itemUid), InnerB1Form);
            }
        }

    }
}
