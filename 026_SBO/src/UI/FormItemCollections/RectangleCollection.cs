/*
 * Creates rectangle items on a form with a given width and height and wraps them as B1Rectangle;
 * AddToPane also passes a pane level to CreateItem, and the indexer wraps an existing item by uid.
 */
namespace SBO.UI.FormItemCollections
{
     using System.Runtime.CompilerServices;

     using SAPbouiCOM;
     using Item = SBO.UI.FormItems.B1Item;

     using SBO.UI.FormItems;

     /// <summary>
     /// A collection of all rectangle items in a form
     /// </summary>
     public class RectangleCollection : ItemCollection
     {
          [MethodImpl(MethodImplOptions.NoInlining)]
          public RectangleCollection(B1Form innerB1Form)
               : base(innerB1Form)
          {

          }

          #region Add
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Rectangle Add(string itemUid, int width, int height)
          {
               // Only the generic item's size is set; no type-specific object is touched.
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_RECTANGLE);
               inneritem.Width = width;
               inneritem.Height = height;
               return new B1Rectangle(inneritem, InnerB1Form);
          }
          #endregion

          #region AddToPane

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1Rectangle AddToPane(int panelevel, string itemUid, int width, int height)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_RECTANGLE, panelevel);
               inneritem.Width = width;
               inneritem.Height = height;
               return new B1Rectangle(inneritem, InnerB1Form);
          }
          #endregion

          /// <summary>
          /// Returns a new wrapper on each read.
          /// </summary>
          public B1Rectangle this[string itemUid]
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return new B1Rectangle(GetItem(itemUid), InnerB1Form); }
          }
     }
}
