using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

// ReSharper disable once CheckNamespace
namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// B1Forms ComboBoxCollection class
    /// </summary>
    public class ComboBoxCollection : ItemCollection
    {
        /// <summary>
        /// Wraps the form's item creation for combo boxes; as with checkboxes, item UIDs must be
        /// unique on the form.
        /// </summary>
        public ComboBoxCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription and a bound table and field
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            // DisplayDesc is set before binding and before values are added, so the box shows
            // descriptions instead of values from the start.
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;

            try
            {
                // If binding fails, the combo box has already been created on the form and stays
                // there unbound.
                comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                // Only the inner message is kept in the new exception text; the original type and
                // stack trace are dropped.
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription and a bound udsUid
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID</param>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;

            try
            {
                // An empty table name makes this a UserDataSource binding, with the UDS UID in the
                // field position.
                comboBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, displayDescription, and a width
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox Add(string itemUid, bool displayDescription, int width)
        {
            // Creates an unbound combo box; DataBind is never touched, so the value lives only in
            // the control.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            item.Width = width;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, displayDescription, a udsUid, and a width
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID to bind to</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid, int width)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            // Width is applied before binding, so a failed bind leaves a sized but unbound box on
            // the form.
            item.Width = width;

            var comboBox = (ComboBox) item.Specific;
            try
            {
                comboBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid and a displayDescription
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        public B1ComboBox Add(string itemUid, bool displayDescription)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, displayDescription, a DBDatasource bindings, and a width
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field, int width)
        {
            // Delegates creation and DB binding, so the width is set only if binding succeeded.
            B1ComboBox comboBox = Add(itemUid, displayDescription, table, field);
            comboBox.Width = width;
            return comboBox;
        }


        /// <summary>
        /// Creates a comboBox out of an itemUid, displayDescription, and ValidValues
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        public B1ComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;
            // Values are added one by one; a key already present among the box's values makes the
            // UI API Add throw partway through, leaving some values added.
            foreach (string key in validValues.Keys)
            {
                // Each key becomes the stored value and its dictionary entry the description shown
                // when DisplayDesc is true.
                comboBox.ValidValues.Add(key, validValues[key]);
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, displayDescription, a udsUid, and ValidValues
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID</param>
        public B1ComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription, string udsUid)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;
            // Valid values are added before binding, so the bound field's current value can match
            // one of them when the form loads data.
            foreach (string key in validValues.Keys)
            {
                comboBox.ValidValues.Add(key, validValues[key]);
            }

            try
            {
                comboBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription, a udsUid, ValidValues, and a width
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription, string udsUid, int width)
        {
            B1ComboBox comboBox = Add(itemUid, validValues, displayDescription, udsUid);
            comboBox.Width = width;
            return comboBox;
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription, a bound table and field, and ValidValues
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        public B1ComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription, string table, string field)
        {
            // Same order as the UDS variant: create, set DisplayDesc, add values, then bind to the
            // DB field.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;
            foreach (string key in validValues.Keys)
            {
                comboBox.ValidValues.Add(key, validValues[key]);
            }

            try
            {
                comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription, a bound table and field, ValidValues, and a width
        /// </summary>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox Add(string itemUid, Collections.ValidValues validValues, bool displayDescription, string table, string field, int width)
        {
            B1ComboBox comboBox = Add(itemUid, validValues, displayDescription, table, field);
            comboBox.Width = width;
            return comboBox;
        }


        //ADD TO PANE

        /// <summary>
        /// Creates a comboBox out of ipanelevel, an itemUid, a displayDescription, and a bound table and field.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field)
        {
            // Passes panelevel to CreateItem, which limits the box to that pane.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;

            try
            {
                comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of ipanelevel, an itemUid, a displayDescription, and a udsUid.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid)
        {
            // This overload does not pass panelevel to CreateItem; it sets FromPane and ToPane
            // directly instead, with the same result of a single-pane item.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            item.FromPane = panelevel;
            item.ToPane = panelevel;

            var comboBox = (ComboBox) item.Specific;

            try
            {
                comboBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of ipanelevel, an itemUid, a displayDescription, a udsUid, and a width.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="udsUid">UserDataSource UID</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string udsUid, int width)
        {
            // Like the overload above, the pane range is set by hand before the width and the UDS
            // binding.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX);
            item.DisplayDesc = displayDescription;
            item.FromPane = panelevel;
            item.ToPane = panelevel;
            item.Width = width;

            var comboBox = (ComboBox) item.Specific;

            try
            {
                comboBox.DataBind.SetBound(true, string.Empty, udsUid);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of ipanelevel, an itemUid, a displayDescription, and a width.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, int width)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            item.Width = width;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid and a displayDescription
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;
            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of ipanelevel, an itemUid, a displayDescription, a bound table and field, and a width.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, bool displayDescription, string table, string field, int width)
        {
            // Re-applies the pane level after the width, although the delegated overload already
            // created the item on that pane.
            B1ComboBox comboBox = AddToPane(panelevel, itemUid, displayDescription, table, field);
            comboBox.Width = width;
            comboBox.Panelevel(panelevel);
            return comboBox;
        }


        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription, and ValidValues.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, Collections.ValidValues validValues, bool displayDescription)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;

            // Enumerates key/value pairs directly, unlike the non-pane overloads, which index by
            // key; each pair is one dropdown entry.
            foreach (KeyValuePair<string, string> validValue in validValues)
            {
                comboBox.ValidValues.Add(validValue.Key, validValue.Value);
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a displayDescription, and a bound table and field, ValidValues.
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, Collections.ValidValues validValues, bool displayDescription, string table, string field)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_COMBO_BOX, panelevel);
            item.DisplayDesc = displayDescription;

            var comboBox = (ComboBox) item.Specific;
            foreach (var validValue in validValues)
            {
                comboBox.ValidValues.Add(validValue.Key, validValue.Value);
            }

            try
            {
                comboBox.DataBind.SetBound(true, table, field);
            }
            catch (Exception e)
            {
                throw new Exception(
                    string.Format(
                        "Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
                        table, field, e.Message));
            }

            return new B1ComboBox(item, InnerB1Form);
        }

        /// <summary>
        /// Creates a comboBox out of an itemUid, a bound table and field, validValues, and a width
        /// </summary>
        /// <param name="panelevel">Pane level number to give the elements (Both FromPane and ToPane)</param>
        /// <param name="itemUid">UID to give the comboBox</param>
        /// <param name="validValues">ValidValues to bind</param>
        /// <param name="displayDescription"></param>
        /// <param name="table">DBDataSource UID</param>
        /// <param name="field">DBDataSource Field to Bind to</param>
        /// <param name="width">Width of the comboBox</param>
        public B1ComboBox AddToPane(int panelevel, string itemUid, Collections.ValidValues validValues, bool displayDescription, string table, string field, int width)
        {
            // Creates the box through the non-pane Add and only afterwards applies Panelevel, so
            // between these calls the item is not yet limited to the pane.
            B1ComboBox comboBox = Add(itemUid, validValues, displayDescription, table, field);
            comboBox.Width = width;
            comboBox.Panelevel(panelevel);
            return comboBox;
        }


        /// <summary>
        /// Sets a collection of validValues to comboboxes
        /// </summary>
        /// <param name="validValues"></param>
        /// <param name="comboboxes"></param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params B1ComboBox[] comboboxes)
        {
            // The same dictionary is applied to every box in turn; an empty params list does
            // nothing.
            foreach (B1ComboBox box in comboboxes)
            {
                box.SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Sets a collection of validValues to comboboxes
        /// </summary>
        /// <param name="validValues"></param>
        /// <param name="comboboxesUid"></param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params string[] comboboxesUid)
        {
            // Resolves each UID through the form's ComboBoxes indexer, so every UID must already
            // exist as an item on this form.
            ComboBoxCollection comboboxes = InnerB1Form.ComboBoxes;
            foreach (string uid in comboboxesUid)
            {
                B1ComboBox box = comboboxes[uid];
                box.SetValidValues(validValues);
            }
        }

        /// <summary>
        /// Hides the base indexer to return a combo-box wrapper; each access makes a new wrapper
        /// around the existing item.
        /// </summary>
        public new B1ComboBox this[string itemUid]
        {
            get { return new B1ComboBox(GetItem(itemUid), InnerB1Form); }
        }
    }
}
