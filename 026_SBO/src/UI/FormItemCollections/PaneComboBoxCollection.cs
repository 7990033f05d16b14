/*
 * Creates pane combo box items on a form, fills their valid values and returns B1PaneComboBox
 * wrappers; the indexer wraps an existing item by uid. The ValidValues alias selects
 * SBO.UI.Collections.ValidValues over the SAPbouiCOM type of the same name.
 */
namespace SBO.UI.FormItemCollections
{
     using System;
     using System.Runtime.CompilerServices;

     using SAPbouiCOM;

     using SBO.UI.Collections;
     using SBO.UI.FormItems;
     using ValidValues = SBO.UI.Collections.ValidValues;

    /// <summary>
    /// A collection of all combobox items in a form
    /// </summary>
    [Obsolete("Candidate for deletion - Use Combobox instead")]
     public class PaneComboBoxCollection : ItemCollection
     {
          [MethodImpl(MethodImplOptions.NoInlining)]
          public PaneComboBoxCollection(B1Form innerB1Form)
               : base(innerB1Form)
          {

          }

          #region Add

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1PaneComboBox Add(string itemUid, ValidValues validValues, bool displayDescription)
          {
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_PANE_COMBO_BOX);
               // DisplayDesc is set on the item before any values are added and controls whether
               // each entry's description is displayed.
               inneritem.DisplayDesc = displayDescription;
               var innerpanecombo = (PaneComboBox)inneritem.Specific;
               // Each key/value pair becomes one entry, with the key as value and the value as
               // description; an empty collection leaves the combo with no entries.
               foreach (var kvp in validValues)
               {
                    innerpanecombo.ValidValues.Add(kvp.Key, kvp.Value);
               }
               return new B1PaneComboBox(inneritem, InnerB1Form);
          }
          #endregion

          #region AddToPane

          [MethodImpl(MethodImplOptions.NoInlining)]
          public B1PaneComboBox AddToPane(int fromPane, int toPane, string itemUid, ValidValues validValues, bool displayDescription)
          {
               // Unlike the other AddToPane methods, no pane level goes to CreateItem; the visible
               // range is set afterwards through FromPane and ToPane, so fromPane 1 and toPane 3
               // shows the combo on panes 1 to 3.
               var inneritem = CreateItem(itemUid, BoFormItemTypes.it_PANE_COMBO_BOX);
               inneritem.FromPane = fromPane;
               inneritem.ToPane = toPane;
               inneritem.DisplayDesc = displayDescription;
               var innerpanecombo = (PaneComboBox)inneritem.Specific;
               foreach (var kvp in validValues)
               {
                    innerpanecombo.ValidValues.Add(kvp.Key, kvp.Value);
               }
               return new B1PaneComboBox(inneritem, InnerB1Form);
          }
          #endregion

          public B1PaneComboBox this[string itemUid]
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get { return new B1PaneComboBox(GetItem(itemUid), InnerB1Form); }
          }
     }
}
