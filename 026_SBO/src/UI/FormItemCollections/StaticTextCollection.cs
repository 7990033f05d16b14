/*
 * Creates static text items on a form with a caption and, optionally, a width, and wraps them as
 * B1StaticText. The width overloads call the caption-only ones first and then set the width
 * through the returned wrapper. The indexer wraps an existing item by uid.
 */
namespace SBO.UI.FormItemCollections
{
     using System.Runtime.CompilerServices;

     using SAPbouiCOM;
     using Item = SBO.UI.FormItems.B1Item;

     using SBO.UI.FormItems;

     /// <summary>
     /// A collection of all statictext item in a form
     /// </summary>
     public class StaticTextCollection : ItemCollection
     {
          [MethodImpl(MethodImplOptions.NoInlining)]
          public StaticTextCollection(B1Form innerB1Form)
               : base(innerB1Form)
          {

          }

          #region Add
          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1StaticText Add(string itemUid, string caption)
          {
               // The caption is set as given, unlike option buttons, which pass theirs through
               // LanguageHandler.PrepareCaption.
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_STATIC);
               ((StaticText)inneritem.Specific).Caption = caption;
               return new B1StaticText(inneritem, InnerB1Form);
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1StaticText Add(string itemUid, string caption, int width)
          {
               // Delegates to the two-argument Add so that item creation and caption stay in one
               // place; the width is applied afterwards on the returned wrapper, not on the inner
               // item directly.
               var sstaticTextItem = Add(itemUid, caption);
               sstaticTextItem.Width = width;
               return sstaticTextItem;
          }

          #endregion

          #region AddToPane

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1StaticText AddToPane(int panelevel, string itemUid, string caption)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_STATIC, panelevel);
               ((StaticText)inneritem.Specific).Caption = caption;
               return new B1StaticText(inneritem, InnerB1Form);
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1StaticText AddToPane(int panelevel, string itemUid, string caption, int width)
          {
               // Same layering for panes: the item is created on panelevel first, then resized.
               var staticTextItem = AddToPane(panelevel, itemUid, caption);
               staticTextItem.Width = width;
               return staticTextItem;
          }
          #endregion

          /// <summary>
          /// Each read wraps the item GetItem returns in a new B1StaticText.
          /// </summary>
          public B1StaticText this[string uid]
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return new B1StaticText(GetItem(uid), InnerB1Form); }
          }
     }
}
