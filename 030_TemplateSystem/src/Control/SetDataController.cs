namespace TemplateSystem.Control
{
    using System;
    using System.Collections.Generic;
    using SBO.UI;
    using SBO.UI.FormItems;
    using TemplateSystem.Model;

    /// <summary>
    /// Controller used to interact with a form and set values as described in a list of <see cref="SetDataObject"/> objects
    /// </summary>
    public static partial class SetDataController
    {
        /// <summary>
        /// Sets data on the specified target form.
        /// </summary>
        /// <param name="targetForm">The target form.</param>
        /// <param name="templateLines">The template lines.</param>
        public static void SetData(B1Form targetForm, IEnumerable<Line> templateLines)
        {
            // Lines are converted for the target form first, then applied one by one.
            var list = ConvertIntoSetDataObjects(templateLines, targetForm);
            ApplyData(targetForm, list);
        }

        /// <summary>
        /// Applies the data.
        /// </summary>
        /// <param name="targetForm">The target form.</param>
        /// <param name="list">The list.</param>
        private static void ApplyData(B1Form targetForm, IEnumerable<SetDataObject> list)
        {
            // Each item is set in its own try block, so one failing item is reported on the status
            // bar and the rest are still applied.
            foreach (SetDataObject obj in list)
            {
                try
                {
                    // The item's pane is activated first, since items on other panes may not
                    // accept input.
                    targetForm.PaneLevel = obj.Pane;
                    switch (obj.Type)
                    {
                        case "CHECK_BOX":
                            var cb = new B1CheckBox(obj.Item, targetForm);
                            // The stored value is compared with the box's on and off values. A
                            // value matching neither leaves the box unchanged.
                            if (cb.ValOn == obj.Val)
                            {
                                cb.Checked = true;
                            }
                            else if (cb.ValOff == obj.Val)
                            {
                                cb.Checked = false;
                            }
                            break;

                        case "COMBO_BOX":
                            var combo = new B1ComboBox(obj.Item, targetForm);
                            combo.SelectByValue(obj.Val);
                            break;
                        case "EDIT":
                            var edit = new B1EditText(obj.Item, targetForm);
                            edit.ItemValue = obj.Val;
                            break;
                        case "OPTION_BUTTON":
                            var ob = new B1OptionBtn(obj.Item, targetForm);
                            if (ob.ValOn == obj.Val) ob.Selected = true;
                            else if (ob.ValOff == obj.Val) ob.Selected = false;
                            break;
                    }
                }
                catch (Exception err)
                {
                    Notification.StatusbarError(err.Message);
                }
            }
        }
    }
}
