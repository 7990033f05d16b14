using System;
using System.Globalization;
using SBO.UI;
using SBO.UI.FormItems;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SetDataController
    {
        private static void SetCommandOldStyle(B1Form currentForm, string arguments)
        {
            try
            {
                currentForm.Freeze();
                var origPane = currentForm.PaneLevel;
                var argument = arguments.Split(new[] { '|' });
                if (argument.Length == 2 || argument.Length == 3)  //member and value
                {
                    var argMember = argument[0].Trim();
                    var argValue = argument[1].Trim();
                    var argValueType = "0";

                    if (argument.Length == 3)
                        argValueType = argument[2].Trim();

                    var item = currentForm.Items[argMember];

                    currentForm.PaneLevel = item.FromPane;

                    switch (item.Type)
                    {
                        case SAPbouiCOM.BoFormItemTypes.it_BUTTON:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                            var cb = currentForm.CheckBoxes[item.UniqueID];
                            if (argValue == cb.ValOn)
                            {
                                if (!cb.Checked)
                                    cb.Checked = true;
                            }
                            else if (argValue == cb.ValOff)
                            {
                                if (cb.Checked)
                                    cb.Checked = false;
                            }
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                            if (argValue != string.Empty)
                                currentForm.ComboBoxes[item.UniqueID].SelectByValue(argValue);
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_EDIT:
                        case SAPbouiCOM.BoFormItemTypes.it_EXTEDIT:
                            if (argValue != string.Empty)
                            {
                                var str = argValueType.ToUpperInvariant();
                                switch (str)
                                {
                                    case "DATE":
                                        DateTime date;
                                        if (!DateTime.TryParseExact(argValue, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                                        {
                                            date = DateTime.ParseExact(argValue, "yyyyMMdd", CultureInfo.InvariantCulture);
                                        }
                                        currentForm.EditTexts[item.UniqueID].ValueAsDateTime = date;
                                        break;

                                    case "CURRENCY":
                                        var dbl = Convert.ToDouble(argValue, CultureInfo.InvariantCulture);
                                        currentForm.EditTexts[item.UniqueID].ValueAsDouble = dbl;
                                        break;

                                    case "NUMBER":
                                        currentForm.EditTexts[item.UniqueID].ValueAsInteger = Convert.ToInt32(argValue, CultureInfo.InvariantCulture);
                                        break;

                                    default:
                                        currentForm.EditTexts[item.UniqueID].Value = argValue;
                                        break;
                                }
                            }
                            else
                                item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_FOLDER:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON:
                            item.Click();
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_PANE_COMBO_BOX:
                            currentForm.PaneComboBoxes[item.UniqueID].SelectByValue(argValue);
                            break;

                        case SAPbouiCOM.BoFormItemTypes.it_PICTURE:
                            currentForm.PictureBoxes[item.UniqueID].Picture = argValue;
                            break;
                    }
                    currentForm.PaneLevel = origPane;
                    currentForm.UnFreeze();
                }
            }
            catch
            {
                currentForm.UnFreeze();
                throw;
            }
        }
    }
}
