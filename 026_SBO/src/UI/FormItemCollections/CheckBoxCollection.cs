/*
 * Builds checkbox items on a B1Form and returns each one wrapped in a B1CheckBox. Every overload
 * starts from one of two base methods, Add(itemUid, caption) or AddToPane(panelevel, itemUid,
 * caption). Each base method creates the item through the inherited CreateItem and sets its
 * caption through LanguageHandler.PrepareCaption. The other overloads then add a width, a pane
 * level, or a binding to a database table field or a user data source. When a binding fails, the
 * overload throws a new plain Exception whose message holds the table and field or the UDS uid,
 * followed by the original message.
 */
using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace
namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// B1Forms CheckBoxCollection class
    /// </summary>
    public class CheckBoxCollection : ItemCollection
    {
        /// <summary>
        /// All item creation and lookup goes through the ItemCollection base, which keeps the form
        /// passed in here as InnerB1Form.
        /// </summary>
        public CheckBoxCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        /// <summary>
        /// Adds a checkbox without databind
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption)
        {
            // The item type passed here is what makes the cast to CheckBox on the next line valid.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX);
            var checkBox = (CheckBox) item.Specific;
            // The caption goes through LanguageHandler.PrepareCaption rather than being assigned
            // directly, and every other overload relies on this step.
            checkBox.Caption = LanguageHandler.PrepareCaption(caption);
            return new B1CheckBox(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a checkbox without databind
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption, int width)
        {
            // Width is set through the wrapper after the item has already been created with its
            // default size.
            B1CheckBox checkbox = Add(itemUid, caption);
            checkbox.Width = width;
            return checkbox;
        }

        /// <summary>
        /// Adds a DBDataSource bound checkbox
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption, string table, string field)
        {
            // The checkbox is created and captioned before binding, so a binding failure throws
            // only after the base Add has completed.
            B1CheckBox checkbox = Add(itemUid, caption);
            try
            {
                // The first argument, true, turns the binding on, and the data source is
                // identified by table name plus field name.
                checkbox.InnerCheckBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                // Only the original message is kept, so the caller gets one Exception type for
                // every binding failure.
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }
            return checkbox;
        }

        /// <summary>
        /// Adds a UserDataSource bound checkbox
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption, string udsUid)
        {
            B1CheckBox checkbox = Add(itemUid, caption);
            try
            {
                // Passing an empty table name with the uid in the field slot binds the checkbox to
                // a user data source instead of a table.
                checkbox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }
            return checkbox;
        }

        /// <summary>
        /// Adds a UserDataSource bound checkbox
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <param name="udsUid"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption, string udsUid, int width)
        {
            // This overload repeats the UDS binding inline instead of calling the three-string
            // overload, but its behaviour is the same.
            B1CheckBox checkbox = Add(itemUid, caption);
            try
            {
                checkbox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            // Width is applied only after binding succeeds, so if binding throws, the width is
            // never set.
            checkbox.Width = width;

            return checkbox;
        }

        /// <summary>
        /// Adds a DBDataSource bound checkbox
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="caption"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public B1CheckBox Add(string itemUid, string caption, string table, string field, int width)
        {
            // This delegates to the table and field overload, so a binding failure throws before
            // the width is applied.
            B1CheckBox checkbox = Add(itemUid, caption, table, field);
            checkbox.Width = width;
            return checkbox;
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption)
        {
            // The pane level goes to CreateItem, unlike the plain Add path, which calls CreateItem
            // with only the uid and type.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_CHECK_BOX, panelevel);
            var checkBox = (CheckBox) item.Specific;
            checkBox.Caption = LanguageHandler.PrepareCaption(caption);
            return new B1CheckBox(item, InnerB1Form);
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            B1CheckBox checkbox = AddToPane(panelevel, itemUid, caption);
            checkbox.Width = width;
            // Panelevel is called here even though CreateItem has already received the same pane
            // level.
            checkbox.Panelevel(panelevel);
            return checkbox;
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field)
        {
            B1CheckBox checkbox = AddToPane(panelevel, itemUid, caption);
            try
            {
                checkbox.InnerCheckBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }
            return checkbox;
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid)
        {
            B1CheckBox checkbox = AddToPane(panelevel, itemUid, caption);
            // In this overload the pane level is applied before the binding is attempted.
            checkbox.Panelevel(panelevel);
            try
            {
                checkbox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }
            return checkbox;
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string udsUid, int width)
        {
            // Unlike the table variant, width and pane level are set before binding here, so a
            // failed binding leaves them already applied.
            B1CheckBox checkbox = AddToPane(panelevel, itemUid, caption);
            checkbox.Panelevel(panelevel);
            checkbox.Width = width;
            try
            {
                checkbox.InnerCheckBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return checkbox;
        }

        public B1CheckBox AddToPane(int panelevel, string itemUid, string caption, string table, string field,
                                    int width)
        {
            // This chains to the table and field pane overload, so a failed binding throws before
            // width and pane level are set.
            B1CheckBox checkbox = AddToPane(panelevel, itemUid, caption, table, field);
            checkbox.Width = width;
            checkbox.Panelevel(panelevel);
            return checkbox;
        }

        /// <summary>
        /// This hides the base indexer so callers get a typed B1CheckBox.
        /// </summary>
        public new B1CheckBox this[string itemUid]
        {
            // Each read builds a new wrapper, so two reads of the same uid give two different
            // wrapper objects around the same item.
            get { return new B1CheckBox(GetItem(itemUid), InnerB1Form); }
        }
    }
}
