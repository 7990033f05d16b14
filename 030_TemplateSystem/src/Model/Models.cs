/*
 * Defines the values templates are built from: a Line is one saved form item (UID, description,
 * value, type, pane level), and a SetDataObject pairs a UI Item with a value, type, pane and
 * ordering key.
 */
using System;
using SAPbouiCOM;

namespace TemplateSystem.Model
{
    public class SetDataObject: IComparable<SetDataObject>
    {
        public Item Item { get; set; }
        public int Sort { private get; set; }
        public string Val { get; set; }
        public string Type { get; set; }
        public int Pane { get; set; }

        public int CompareTo(SetDataObject other)
        {
            // Sort has a private getter, so it is read only here; sorting a list of these orders
            // them by ascending Sort.
            return this.Sort.CompareTo(other.Sort);
        }
    }

    public class Line
    {
        public Line(string itemUid, string itemDescription, string itemValue, string type, int panelevel)
        {
            ItemUid = itemUid;
            ItemDescription = itemDescription;
            ItemValue = itemValue;
            Type = type;
            Panelevel = panelevel;
        }

        /// <summary>
        /// After construction only ItemDescription can change; the constructor fixes every other
        /// value.
        /// </summary>
        public string ItemUid { get; private set; }
        public string ItemDescription { get; set; }
        public string ItemValue { get; private set; }
        public string Type { get; private set; }
        public int Panelevel { get; private set; }
    }
}
