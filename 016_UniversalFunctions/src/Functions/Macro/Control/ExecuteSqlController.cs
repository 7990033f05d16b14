/*
 * Runs a macro-supplied SQL command after filling its dynamic keywords with values from the
 * current form, its target row and its data object key, substituted as double-quoted parameters
 * that the data layer then parses.
 */
using System.Windows.Forms;
using SAPbouiCOM;
using SBO;
using SBO.UI;
using SBO.Businesslogic;
using SBO.DataAccess;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class ExecuteSqlController
    {
        public static void ExecuteSql (IFunctionActivationArguments activationsArguments, string arguments)
        {
            arguments = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, arguments, DynamicItemDataOutputStyle.DoubleQuotedParameterSubstition, activationsArguments.CommonEvent.FormDataObjectKey);

            DataLayer.ExecuteCommand(arguments, QueryParsingOptions.ParseParameters);
        }
    }
}
