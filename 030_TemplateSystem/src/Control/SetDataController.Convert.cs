namespace TemplateSystem.Control
{
    using System.Collections.Generic;
    using SBO.UI;
    using TemplateSystem.Model;

    /// <summary>
    /// The rest of <see cref="SetDataController"/>: turns stored template lines into values for the items of a
    /// target form.
    /// </summary>
    public static partial class SetDataController
    {
        /// <summary>
        /// Pairs every template line with the item of the same uid on the target form. Lines whose item the form
        /// does not have are left out. The values are ordered as the items stand on the form, so they are set in
        /// the form's own order.
        /// </summary>
        private static List<SetDataObject> ConvertIntoSetDataObjects(IEnumerable<Line> templateLines, B1Form targetForm)
        {
            var positions = new Dictionary<string, int>();
            var index = 0;
            foreach (SAPbouiCOM.Item item in targetForm.InnerForm.Items)
            {
                positions[item.UniqueID] = index++;
            }

            var list = new List<SetDataObject>();
            foreach (var line in templateLines)
            {
                int position;
                if (positions.TryGetValue(line.ItemUid, out position))
                {
                    list.Add(new SetDataObject
                    {
                        Item = targetForm.InnerForm.Items.Item(line.ItemUid),
                        Sort = position,
                        Val = line.ItemValue,
                        Type = line.Type,
                        Pane = line.Panelevel
                    });
                }
            }

            list.Sort();
            return list;
        }
    }
}
