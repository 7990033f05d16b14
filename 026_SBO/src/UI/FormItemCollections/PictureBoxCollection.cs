/*
 * Creates picture items on a form at a caller-given size and points each at an image path,
 * returning B1PictureBox wrappers; the indexer wraps an existing item by uid.
 */
namespace SBO.UI.FormItemCollections
{
     using System.Runtime.CompilerServices;

     using SAPbouiCOM;
     using Item = SBO.UI.FormItems.B1Item;

     using SBO.UI.FormItems;

     /// <summary>
     /// A collection of all picturebox items in a form
     /// </summary>
     public class PictureBoxCollection : ItemCollection
     {
          [MethodImpl(MethodImplOptions.NoInlining)]
          public PictureBoxCollection(B1Form innerB1Form)
               : base(innerB1Form)
          {

          }

          #region Add
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1PictureBox Add(string itemUid, string picturePath, int width, int height)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_PICTURE);
               // Width and height go on the generic item, while the image path goes on its
               // PictureBox specific object.
               inneritem.Width = width;
               inneritem.Height = height;

               var innerpicturebox = ((PictureBox)inneritem.Specific);
               // picturePath is assigned as given, with no check here that it exists.
               innerpicturebox.Picture = picturePath;

               return new B1PictureBox(inneritem, InnerB1Form);
          }
          #endregion

          #region AddToPane

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1PictureBox AddToPane(int panelevel, string itemUid, string picturePath, int width, int height)
          {
               // Same as Add apart from the pane level passed to CreateItem.
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_PICTURE, panelevel);
               inneritem.Width = width;
               inneritem.Height = height;

               var innerpicturebox = ((PictureBox)inneritem.Specific);
               innerpicturebox.Picture = picturePath;

               return new B1PictureBox(inneritem, InnerB1Form);
          }
          #endregion

          public B1PictureBox this[string uid]
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return new B1PictureBox(GetItem(uid), InnerB1Form); }
          }
     }
}
