namespace SBO.UI.FormItemCollections
{
     using System;
     using System.Collections.Generic;
     using System.Linq;
     using System.Runtime.CompilerServices;

     using SAPbouiCOM;

     using SBO.UI.FormItems;

     /// <summary>
     /// A collection of all system and user-defined columns in the matrix
     /// </summary>
     public class MatrixColumnCollection
     {
          /// <summary>
          /// The wrapped matrix is fixed at construction; the column list and both caches are
          /// filled lazily on first use.
          /// </summary>
          private readonly B1Matrix _innerMatrix;
          private Columns _innerColumns;
          /// <summary>
          /// Cache keyed by column uid. The whole cache is cleared on Remove, so a removed uid
          /// is looked up again through the UI API.
          /// </summary>
          private Dictionary<string, Column> _cachedColumnsByColUid;
          /// <summary>
          /// Cache keyed by position. Because entries are only cleared on Remove, after Add an
          /// index can return the column that used to sit there, not the one there now.
          /// </summary>
          private Dictionary<int, Column> _cachedColumnsByIndex;

          [MethodImpl(MethodImplOptions.NoInlining)]
          private Column GetCachedColumnByColUid(string colUid)
          {
               // The dictionary is created on first lookup, so a collection that is never indexed
               // by uid never allocates it.
               if (_cachedColumnsByColUid == null)
               {
                    _cachedColumnsByColUid = new Dictionary<string, Column>();
               }
               // Only a miss goes to the UI API; every later lookup of the same uid reuses the
               // first Column object returned.
               if (!_cachedColumnsByColUid.ContainsKey(colUid))
               {
                    // If the UI API throws for an unknown uid, nothing is added to the cache and
                    // the exception reaches the caller.
                    _cachedColumnsByColUid.Add(colUid, InnerColumns.Item(colUid));
               }
               return _cachedColumnsByColUid[colUid];
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          private Column GetCachedColumnByIndex(int index)
          {
               // The dictionary is created on first lookup by index, separately from the uid
               // cache, so the same column can be cached twice under two keys.
               if (_cachedColumnsByIndex == null)
               {
                    _cachedColumnsByIndex = new Dictionary<int, Column>();
               }
               if (!_cachedColumnsByIndex.ContainsKey(index))
               {
                    // Index values are passed straight to the UI API; no range check is done here,
                    // so an out-of-range index fails there and is not cached.
                    _cachedColumnsByIndex.Add(index, InnerColumns.Item(index));
               }
               return _cachedColumnsByIndex[index];
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public MatrixColumnCollection(B1Matrix innerMatrix)
          {
               // Only the reference is stored; the underlying Columns object is not read until
               // first needed.
               _innerMatrix = innerMatrix;
          }

          private Columns InnerColumns
          {
               // Reads the Columns object once and keeps it for the life of this collection.
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return _innerColumns ?? (_innerColumns = _innerMatrix.InnerMatrix.Columns); }
          }


          public B1Matrix InnerMatrix { [MethodImpl(MethodImplOptions.NoInlining)] get { return _innerMatrix; } }

          #region Add

          /// <summary>
          /// Shared core for unbound columns: check the uid length, create the column, then apply
          /// caption, width, editable and visible flags.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, bool displayDesc)
          {
               // Column uids longer than 10 characters are rejected before anything is created, so
               // a failed call leaves the matrix unchanged. A null colUid throws here with a
               // NullReferenceException.
               if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

               var innerColumn = InnerColumns.Add(colUid, type);
               // DisplayDesc is only ever switched on, never explicitly set false, so the UI API
               // default applies when displayDesc is false.
               if (displayDesc)
               {
                    innerColumn.DisplayDesc = true;
               }

               // Caption is set on the title object, so it shows as the column header.
               innerColumn.TitleObject.Caption = caption;
               innerColumn.Width = width;
               innerColumn.Editable = editable;
               innerColumn.Visible = visible;

               // Each call returns a new wrapper around the created column; the wrapper is not
               // added to either cache.
               return new B1Column(innerColumn, _innerMatrix);
          }

          /// <summary>
          /// Same as the unbound core, then binds the column to a user data source by its uid with
          /// an empty table name.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string udsUid, bool displayDesc)
          {
               if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

               var innerColumn = InnerColumns.Add(colUid, type);
               if (displayDesc)
               {
                    innerColumn.DisplayDesc = true;
               }

               innerColumn.TitleObject.Caption = caption;
               innerColumn.Width = width;
               innerColumn.Editable = editable;
               innerColumn.Visible = visible;

               // Binding happens after the column exists, so if it fails the column stays in the
               // matrix unbound while the error is thrown.
               try
               {
                    innerColumn.DataBind.SetBound(true, string.Empty, udsUid);
               }
               catch (Exception ex)
               {
                    // The original exception is replaced, keeping only its message, so its type
                    // and stack trace are lost to callers.
                    throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
               }

               return new B1Column(innerColumn, _innerMatrix);
          }

          /// <summary>
          /// Same as the unbound core, then binds the column to a database table and field.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          private B1Column Add(BoFormItemTypes type, string colUid, string caption, int width, bool editable, bool visible, string table, string field, bool displayDesc)
          {
               if (colUid.Length > 10) throw new UidToLongException(colUid, 10, this);

               var innerColumn = InnerColumns.Add(colUid, type);
               if (displayDesc)
               {
                    innerColumn.DisplayDesc = true;
               }

               innerColumn.TitleObject.Caption = caption;
               innerColumn.Width = width;
               innerColumn.Editable = editable;
               innerColumn.Visible = visible;

               try
               {
                    // User-defined tables must be named with a leading '@', as in '@LIN'; the
                    // message below reminds the caller of this.
                    innerColumn.DataBind.SetBound(true, table, field);
               }
               catch (Exception ex)
               {
                    // As with the data-source binding, the new column is left in the matrix and
                    // only the original message is kept.
                    throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", 
                         table, 
                         field, 
                         ex.Message));
               }

               return new B1Column(innerColumn, _innerMatrix);
          }

          #region EditText

          /// <summary>
          /// Adds an edit text system column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible)
          {
               // Edit text columns never show descriptions.
               return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, false);
          }

          /// <summary>
          /// Adds an UDS bound edit text user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="udsUid">The VALUE field for the used userdefined fieldUID</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
          {
               return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, udsUid, false);
          }

          /// <summary>
          /// Adds an Database bound edit text user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="table">The tablename. remember that userdefined tables has to be referenced like this '@LIN'</param>
          /// <param name="field">The field in the table</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddEditText(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
          {
               return Add(BoFormItemTypes.it_EDIT, colUid, caption, width, editable, visible, table, field, false);
          }
          #endregion

          #region LinkedButton

          /// <summary>
          /// Adds an link button system column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, BoLinkedObject linkedObject)
          {
               // The column is created and configured first, then its extended object is cast to
               // LinkedButton to set the target object type.
               var linkbtn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, false);
               ((LinkedButton)linkbtn.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
               return linkbtn;
          }

          /// <summary>
          /// Adds an UDS bound link button user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="udsUid">The VALUE field for the used userdefined fieldUID</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string udsUid, BoLinkedObject linkedObject)
          {
               var linkbtn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, udsUid, false);
               ((LinkedButton)linkbtn.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
               return linkbtn;
          }

          /// <summary>
          /// Adds an Database bound link button user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="table">The tablename. remember that userdefined tables has to be referenced like this '@LIN'</param>
          /// <param name="field">The field in the table</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddLinkedButton(string colUid, string caption, int width, bool editable, bool visible, string table, string field, BoLinkedObject linkedObject = BoLinkedObject.lf_None)
          {
               var linkbtn = Add(BoFormItemTypes.it_LINKED_BUTTON, colUid, caption, width, editable, visible, table, field, false);
               ((LinkedButton)linkbtn.InnerColumn.ExtendedObject).LinkedObject = linkedObject;
               return linkbtn;
          }
          #endregion

          #region Combomatrix

          /// <summary>
          /// Adds an combobox system column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible)
          {
               // Combo box columns always pass true, so they show the description of the selected
               // valid value rather than its code.
               return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, true);
          }

          /// <summary>
          /// Adds an UDS bound combobox user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="udsUid">The VALUE field for the used userdefined fieldUID</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
          {
               return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, udsUid, true);
          }

          /// <summary>
          /// Adds an Database bound combobox user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="table">The tablename. remember that userdefined tables has to be referenced like this '@LIN'</param>
          /// <param name="field">The field in the table</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddComboBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
          {
               return Add(BoFormItemTypes.it_COMBO_BOX, colUid, caption, width, editable, visible, table, field, true);
          }
          #endregion

          #region Checkbox

          /// <summary>
          /// Adds an checkbox system column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible)
          {
               return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, false);
          }

          /// <summary>
          /// Adds an UDS bound checkbox user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="udsUid">The VALUE field for the used userdefined fieldUID</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
          {
               return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, udsUid, false);
          }

          /// <summary>
          /// Adds an Database bound checkbox user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="table">The tablename. remember that userdefined tables has to be referenced like this '@LIN'</param>
          /// <param name="field">The field in the table</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddCheckBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
          {
               return Add(BoFormItemTypes.it_CHECK_BOX, colUid, caption, width, editable, visible, table, field, false);
          }
          #endregion

          #region Picture
          /// <summary>
          /// Adds an picture system column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible)
          {
               return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, false);
          }

          /// <summary>
          /// Adds an UDS bound picture user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="udsUid">The VALUE field for the used userdefined fieldUID</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string udsUid)
          {
               return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, udsUid, false);
          }

          /// <summary>
          /// Adds an Database bound picture user defined column
          /// </summary>
          /// <param name="colUid">The uid for this column. NOTE: This must be at most 10 chars</param>
          /// <param name="caption">The caption for the column</param>
          /// <param name="width">The width of the column</param>
          /// <param name="editable">If the column should be editable</param>
          /// <param name="visible">If the column should be visible</param>
          /// <param name="table">The tablename. remember that userdefined tables has to be referenced like this '@LIN'</param>
          /// <param name="field">The field in the table</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Column AddPictureBox(string colUid, string caption, int width, bool editable, bool visible, string table, string field)
          {
               return Add(BoFormItemTypes.it_PICTURE, colUid, caption, width, editable, visible, table, field, false);
          }
          #endregion

          #endregion

          /// <summary>
          /// Removes a column from the matrix
          /// </summary>
          /// <param name="column">The column to remove</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public void Remove(B1Column column)
          {
               // Removal is by uid through the UI API; the uid and index caches are then cleared.
               InnerColumns.Remove(column.UniqueID);
               _cachedColumnsByColUid = null;
               _cachedColumnsByIndex = null;
          }

          /// <summary>
          /// Removes a column from the matrix, by using the uniqueID
          /// </summary>
          /// <param name="colUid">The uniqueID of the column</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public void Remove(string colUid)
          {
               // Both caches are cleared after removal, so later lookups read the current columns.
               InnerColumns.Remove(colUid);
               _cachedColumnsByColUid = null;
               _cachedColumnsByIndex = null;
          }

          /// <summary>
          /// Removes a column from the matrix, by using the index
          /// </summary>
          /// <param name="index">The 0-based index of the column to remove</param>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public void Remove(int index)
          {
               // Every later column shifts down one place, so both caches are cleared.
               InnerColumns.Remove(index);
               _cachedColumnsByColUid = null;
               _cachedColumnsByIndex = null;
          }

          /// <summary>
          /// Gets a column by using the column uniqueID
          /// </summary>
          public B1Column this[string colUid] { [MethodImpl(MethodImplOptions.NoInlining)] get { return new B1Column(GetCachedColumnByColUid(colUid), _innerMatrix); } }

          /// <summary>
          /// Gets a column by using the index
          /// </summary>
          public B1Column this[int index] { [MethodImpl(MethodImplOptions.NoInlining)] get { return new B1Column(GetCachedColumnByIndex(index), _innerMatrix); } }

          /// <summary>
          /// Gets the number of columns in the matrix
          /// </summary>
          public int Count { [MethodImpl(MethodImplOptions.NoInlining)] get { return InnerColumns.Count; } }
     }
}
