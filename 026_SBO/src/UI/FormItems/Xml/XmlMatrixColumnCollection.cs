using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems.Xml
{
    /// <summary>
    /// Serves as object representation of matrix columns on xml
    /// </summary>
    public class XmlMatrixColumnCollection
    {
        /// <summary>
        /// Columns are kept in the order they were added, and that order is the order they are
        /// exposed through MatrixColumnCollection.
        /// </summary>
        private readonly List<XmlMatrixColumn> _colums;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumnCollection()
        {
            _colums = new List<XmlMatrixColumn>();
        }

        /// <summary>
        /// Returns a list of <see cref="XmlMatrixColumn"/>
        /// </summary>
        public List<XmlMatrixColumn> MatrixColumnCollection
        {
            // This returns the live list rather than a copy, so callers can add, remove or reorder
            // columns directly, and those changes bypass the ten character uid check in Add.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _colums; }
        }
        
        /// <summary>
        /// Adds a new column to the matrix
        /// </summary>
        /// <param name="type"></param>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="displayDesc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
        {
            // A column uid longer than ten characters is rejected before anything is built, so a
            // failed call leaves the collection unchanged. For example, "ItemCode01" (10
            // characters) is accepted and "ItemCode012" (11 characters) throws. A null colUid
            // throws a NullReferenceException here instead.
            if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

            var col = new XmlMatrixColumn(colUid, type);
            // DisplayDesc is only ever switched on here, never set to false explicitly. A false
            // argument leaves whatever default XmlMatrixColumn gives it.
            if (displayDesc)
                col.DisplayDesc = true;
            col.Title = caption;
            col.Width = width;
            col.Editable = editable;
            col.Visible = visible;
            // Duplicate uids are not checked, so adding the same colUid twice gives two columns
            // with that uid.
            _colums.Add(col);
            return col;
        }

        /// <summary>
        /// Adds a new column to the matrix
        /// </summary>
        /// <param name="type"></param>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <param name="displayDesc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
        {
            if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

            var col = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
                col.DisplayDesc = true;
            col.Title = caption;
            col.Width = width;
            col.Editable = editable;
            col.Visible = visible;
            // The data bind is always marked as bound, even when udsUid is null or empty.
            col.DataBind = new XmlMatrixColumnDataBind(true, string.Empty, udsUid);

            _colums.Add(col);
            return col;
        }

        /// <summary>
        /// Adds a new column to the matrix
        /// </summary>
        /// <param name="type"></param>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="displayDesc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XmlMatrixColumn Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
        {
            if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

            var col = new XmlMatrixColumn(colUid, type);
            if (displayDesc)
                col.DisplayDesc = true;
            col.Title = caption;
            col.Width = width;
            col.Editable = editable;
            col.Visible = visible;
            // This overload also marks the data bind as bound regardless of what table and field
            // hold.
            col.DataBind = new XmlMatrixColumnDataBind(true, table, field);

            _colums.Add(col);
            return col;
        }

        /// <summary>
        /// Adds a edit text column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_EDIT,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        false);
        }

        /// <summary>
        /// Adds a edit text column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_EDIT,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        udsUid,
                                                        false);
        }

        /// <summary>
        /// Adds a linked button column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="linkedObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
        {
            // The linked object is set after Add has already stored the column. If that assignment
            // throws, the column stays in the collection without a linked object.
            XmlMatrixColumn columns = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);
            columns.LinkedObject = linkedObject;
            return columns;

        }

        /// <summary>
        /// Adds a linked button column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <param name="linkedObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
        {
            XmlMatrixColumn columns = Add(BoFormItemTypes.it_LINKED_BUTTON,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        udsUid,
                                                        false);
            columns.LinkedObject = linkedObject;
            return columns;

        }

        /// <summary>
        /// Adds a linked button column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <param name="linkedObject"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject)
        {
            XmlMatrixColumn columns = Add(BoFormItemTypes.it_LINKED_BUTTON,
                                                                    colUid,
                                                                    caption,
                                                                    width,
                                                                    editable,
                                                                    visible,
                                                                    table,
                                                                    field,
                                                                    false);
            columns.LinkedObject = linkedObject;
            return columns;
        }

        /// <summary>
        /// Adds a edit text column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_EDIT,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        table,
                                                        field,
                                                        false);

        }

        /// <summary>
        /// Adds a combo box column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            // Combo box columns are the only type created with displayDesc set to true. Every
            // other column type passes false.
            return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, true);
        }

        /// <summary>
        /// Adds a combo box column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        udsUid,
                                                        true);
        }

        /// <summary>
        /// Adds a combo box column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_COMBO_BOX,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        table,
                                                        field,
                                                        true);
        }

        /// <summary>
        /// Adds a checkbox column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        false);
        }

        /// <summary>
        /// Adds a checkbox column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        udsUid,
                                                        false);
        }

        /// <summary>
        /// Adds a checkbox column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_CHECK_BOX,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        table,
                                                        field,
                                                        false);
        }

        /// <summary>
        /// Adds a picture column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
        {
            return Add(BoFormItemTypes.it_PICTURE,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        false);
        }

        /// <summary>
        /// Adds a picture column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="udsUid"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
        {
            return Add(BoFormItemTypes.it_PICTURE,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        udsUid,
                                                        false);
        }

        /// <summary>
        /// Adds a picture column to the matrix
        /// </summary>
        /// <param name="colUid"></param>
        /// <param name="caption"></param>
        /// <param name="width"></param>
        /// <param name="editable"></param>
        /// <param name="visible"></param>
        /// <param name="table"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XmlMatrixColumn AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
        {
            return Add(BoFormItemTypes.it_PICTURE,
                                                        colUid,
                                                        caption,
                                                        width,
                                                        editable,
                                                        visible,
                                                        table,
                                                        field,
                                                        false);
        }
    }
}
