/*
 * Creates option button items on a form and wraps them as B1OptionBtn objects. Each add method
 * gets a new it_OPTION_BUTTON item from the base ItemCollection's CreateItem. It then binds the
 * item either to a user data source or to a table field, and sets a caption passed through
 * LanguageHandler.PrepareCaption. If a uid is given, it also joins the button to that button's
 * group. The AddToPane variants also hand a pane level to CreateItem, and the indexer wraps an
 * existing item fetched by uid.
 */
using System.Runtime.CompilerServices;
using SBO.QuariFen;

namespace SBO.UI.FormItemCollections
{
 using SAPbouiCOM;
     using SBO.UI.FormItems;

     public class OptionBtnCollection : ItemCollection
     {
          [MethodImpl(MethodImplOptions.NoInlining)]
          public OptionBtnCollection(B1Form innerB1Form)
               : base(innerB1Form)
          {

          }

          #region Add

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1OptionBtn Add(string itemUid, string caption, string udsUid, string groupWith = null)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);
               // Specific is the type-specific object behind the generic item; the cast matches
               // because the item was just created as it_OPTION_BUTTON.
               var innerOptionBtn = ((OptionBtn)inneritem.Specific);
               // An empty table name with udsUid as the alias binds the button to a user data
               // source rather than a database table.
               innerOptionBtn.DataBind.SetBound(true, string.Empty, udsUid);
               innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

               // A null or empty groupWith leaves the button ungrouped, so with the default null
               // this overload makes a standalone button.
               if (!string.IsNullOrEmpty(groupWith))
               {
                    innerOptionBtn.GroupWith(groupWith);
               }

               return new B1OptionBtn(inneritem, InnerB1Form);
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1OptionBtn Add(string itemUid, string caption, string table, string field, string groupWith)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON);
               var innerOptionBtn = ((OptionBtn)inneritem.Specific);
               // Database binding: table and field are passed to SetBound unchanged.
               innerOptionBtn.DataBind.SetBound(true, table, field);
               innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

               if (!string.IsNullOrEmpty(groupWith))
               {
                    innerOptionBtn.GroupWith(groupWith);
               }

               return new B1OptionBtn(inneritem, InnerB1Form);
          }
          #endregion

          #region AddToPane

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string udsUid, string groupWith)
          {
               // Same steps as Add, with panelevel handed to CreateItem.
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);
               var innerOptionBtn = ((OptionBtn)inneritem.Specific);
               innerOptionBtn.DataBind.SetBound(true, string.Empty, udsUid);
               innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

               if (!string.IsNullOrEmpty(groupWith))
               {
                    innerOptionBtn.GroupWith(groupWith);
               }

               return new B1OptionBtn(inneritem, InnerB1Form);
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1OptionBtn AddToPane(int panelevel, string itemUid, string caption, string table, string field, string groupWith)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_OPTION_BUTTON, panelevel);
               var innerOptionBtn = ((OptionBtn)inneritem.Specific);
               innerOptionBtn.DataBind.SetBound(true, table, field);
               innerOptionBtn.Caption = LanguageHandler.PrepareCaption(caption);

               if (!string.IsNullOrEmpty(groupWith))
               {
                    innerOptionBtn.GroupWith(groupWith);
               }

               return new B1OptionBtn(inneritem, InnerB1Form);
          }
          #endregion
     
          
          /// <summary>
          /// Each read builds a new B1OptionBtn around the item GetItem returns; nothing is cached
          /// here.
          /// </summary>
          public B1OptionBtn this[string itemUid]
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return new B1OptionBtn(GetItem(itemUid), InnerB1Form); }
          }
     }
}
