/*
 * Supplies the fixed data for building macro commands: command templates, per-command metadata and
 * the option lists for each argument slot. GetValidValues offers one template per
 * MacroCommandSyntax value, keyed by the enum's integer as a string and grouped by divider rows.
 * GetCommandKeywordFromMacroCommandSyntax and GetCommandData take a chosen syntax back to its bare
 * keyword and to a CommandData holding help text, an assembly id and a wait time. The other
 * getters each return a new dictionary whose keys are codes or argument text and whose values are
 * display labels. Apart from the divider string nothing is cached, so every call rebuilds its
 * dictionary, and form-type labels are read from the connected application each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniversalFunctions.Functions.Macro.Model;
using UniversalFunctions.Model;
using SBO.QuariFen.LRF;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.Enviroment;
using SBO.UI;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.Macro.Control
{
    /// <summary>
    /// Static holder with no mutable state: besides constants it has only the readonly divider
    /// string, so its methods can be called in any order and each returns a fresh object the caller
    /// may change without affecting later calls.
    /// </summary>
    public static class MacroWizardController
    {
        /// <summary>
        /// Prefix for the keys of divider rows in GetValidValues, which become X1, X2 and so on.
        /// Command keys there are the integer values of MacroCommandSyntax turned into strings,
        /// which never start with a letter, so an X key cannot collide with a command key and marks
        /// a row that holds only the dash line.
        /// </summary>
        public const string CommandSplitterPrefix = "X";
        /// <summary>
        /// Internal lookup keys into ItemValidValuePrefixes. They never appear in any returned list
        /// themselves; only the short prefixes they map to become part of the keys in the item and
        /// column lists.
        /// </summary>
        private const string DocPrefixKey = "DOC";
        /// <summary>
        /// DOCI and DOCS pick the prefixes for the two document-matrix column groups used by
        /// GetColUidValidValues, while DOC, BP and ITM are used by the item lists.
        /// </summary>
        private const string DocMatixItemPrefixKey = "DOCI";
        private const string DocMatrixServicePrefixKey = "DOCS";
        private const string BpPrefixKey = "BP";
        private const string ItemPrefixKey = "ITM";

        /// <summary>
        /// Maps each internal key to the short prefix written in front of an item or column uid, so
        /// ItemValidValuePrefixes["BP"] + "5" gives "B_5". The getter builds a new dictionary on
        /// every access, so each indexer call inside the large list initialisers below creates and
        /// discards one; changes made to a returned copy are lost. An unknown key makes the indexer
        /// throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, string> ItemValidValuePrefixes
        {
            get
            {
                return new Dictionary<string, string>
                {
                    {DocMatixItemPrefixKey, "DI_"},
                    {DocMatrixServicePrefixKey, "DS_"},
                    {DocPrefixKey, "D_"},
                    {BpPrefixKey, "B_"},
                    {ItemPrefixKey, "I_"}
                };
            }
        }

        /// <summary>
        /// Exposes the shared divider text; because it is the same value stored in every divider
        /// row of GetValidValues, a caller can compare a row's value against it to recognise a
        /// divider.
        /// </summary>
        public static string MacroCommandSplitter
        {
            get { return MacroCommandSplitterDefault; }
        }

        /// <summary>
        /// String.Empty.PadLeft(50, '-') yields exactly fifty hyphens. As a static readonly field
        /// it is computed once when the type initialises and then shared by the property and all
        /// divider entries.
        /// </summary>
        private static readonly string MacroCommandSplitterDefault = String.Empty.PadLeft(50, '-');

        /// <summary>
        /// Builds the full list of command templates in the order shown. Each entry's key is
        /// Convert.ToInt32 of a MacroCommandSyntax member turned into a string, so a member whose
        /// value is 7 gets key "7"; the value is the template text with placeholder arguments
        /// separated by "|". The collection initialiser calls Add for every entry, so if two
        /// members shared an integer value, or a divider key repeated, the method would throw
        /// ArgumentException each time it is called.
        /// </summary>
        public static Dictionary<string, string> GetValidValues()
        {
            // Post-incremented at each divider, so the first divider gets key X1 and the counter
            // moves to 2; the ten dividers below end with X10. Adding or removing a divider shifts
            // the keys of every divider after it.
            var commandSplitterkeyFactory = 1;

            // Several syntaxes share one command name and differ only in how many arguments the
            // template shows: four Activate forms, three AutoPressNextPopup forms, six Prompt
            // forms and two WriteToEventLog forms. The name before "(" in each template matches
            // what GetCommandKeywordFromMacroCommandSyntax returns for that syntax, including
            // ForeColor for the ForeFolor member and B1P&D for B1PrintAndDelivery, so the two
            // methods must be changed together.
            return new Dictionary<string, string>
            {
                {Convert.ToInt32(MacroCommandSyntax.Activate).ToString(), "Activate();"},
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithMenuUid).ToString(),
                    "Activate(" + "menuUid" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithUserTable).ToString(),
                    "Activate(" + "@userTable" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ActivateWithDefaultForm).ToString(),
                    "Activate(" + "@defaultForm" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup0Args).ToString(), "AutoPressNextPopup();"},
                {
                    Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup1Args).ToString(),
                    "AutoPressNextPopup(" + "$[$item.0.0]" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.AutoPressNextPopup2Args).ToString(),
                    "AutoPressNextPopup(" + "$[$item.0.0]" + "|timeout" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {Convert.ToInt32(MacroCommandSyntax.Focus).ToString(), "Focus(" + "$[$item.col.0]" + ");"},
                {Convert.ToInt32(MacroCommandSyntax.Click).ToString(), "Click(" + "$[$item.col.0]" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.DoubleClick).ToString(), "DoubleClick(" + "$[$item.col.0]" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Set).ToString(),
                    "Set(" + "$[$item.col.type]" + "|" + "valueToSet" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Transfer).ToString(), "Transfer(" + "source" + "|" + "target" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.TransferBack).ToString(),
                    "TransferBack(" + "source" + "|" + "target" + ");"
                },
                {Convert.ToInt32(MacroCommandSyntax.Blank).ToString(), "Blank(" + "$[$item.col.0]" + ");"},
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {Convert.ToInt32(MacroCommandSyntax.Enable).ToString(), "Enable(" + "$[$item.col.0]" + ");"},
                {Convert.ToInt32(MacroCommandSyntax.Disable).ToString(), "Disable(" + "$[$item.col.0]" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.MassEnable).ToString(),
                    "MassEnable(" + "$[$item1.col.0]" + "|" + "..." + "|" + "$[$itemN.col.0]" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassDisable).ToString(),
                    "MassDisable(" + "$[$item1.col.0]" + "|" + "..." + "|" + "$[$itemN.col.0]" + ");"
                },
                {Convert.ToInt32(MacroCommandSyntax.Show).ToString(), "Show(" + "$[$item.col.0]" + ");"},
                {Convert.ToInt32(MacroCommandSyntax.Hide).ToString(), "Hide(" + "$[$item.col.0]" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.MassShow).ToString(),
                    "MassShow(" + "$[$item1.col.0]" + "|" + "..." + "|" + "$[$itemN.col.0]" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.MassHide).ToString(),
                    "MassHide(" + "$[$item1.col.0]" + "|" + "..." + "|" + "$[$itemN.col.0]" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {Convert.ToInt32(MacroCommandSyntax.UpperCase).ToString(), "UpperCase(" + "$[$item.col.0]" + ");"},
                {Convert.ToInt32(MacroCommandSyntax.LowerCase).ToString(), "LowerCase(" + "$[$item.col.0]" + ");"},
                {Convert.ToInt32(MacroCommandSyntax.FirstCase).ToString(), "FirstCase(" + "$[$item.col.0]" + ");"},
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.BackColor).ToString(),
                    "BackColor(" + "$[$item.col.0]" + "|" + "color" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ForeFolor).ToString(),
                    "ForeColor(" + "$[$item.col.0]" + "|" + "color" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.ClearValidValues).ToString(),
                    "ClearValidValues(" + "$[$item.col.0]" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.SetValidValues).ToString(),
                    "SetValidValues(" + "$[$item.col.0]" + "|" + "SQL:<sql>" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.StatusBar).ToString(), "StatusBar(" + "message" + "|" + "type" + ");"
                },
                {Convert.ToInt32(MacroCommandSyntax.MessageBox).ToString(),  "MessageBox(" + "message" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith2Args).ToString(),
                    "Prompt(" + "Question" + "|" + "UF1" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith3Args).ToString(),
                    "Prompt(" + "Question" + "|" + "UF1" + "|" + "UF2" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith4Args).ToString(),
                    "Prompt(" + "Question" + "|" + "B1" + "|" + "B2" + "|" + "UF1" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith5Args).ToString(),
                    "Prompt(" + "Question" + "|" + "B1" + "|" + "B2" + "|" + "UF1" + "|" + "UF2" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith6Args).ToString(),
                    "Prompt(" + "Question" + "|" + "B1" + "|" + "B2" + "|" + "B3" + "|" + "UF1" + "|" + "UF2" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.PromptWith7Args).ToString(),
                    "Prompt(" + "Question" + "|" + "B1" + "|" + "B2" + "|" + "B3" + "|" + "UF1" + "|" + "UF2" + "|" + "UF3" + ");"
                },  
              
                {
                    Convert.ToInt32(MacroCommandSyntax.WriteToEventLog).ToString(),
                    "WriteToEventLog" + "(" + "message" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.WriteToEventLogWithType).ToString(),
                    "WriteToEventLog" + "(" + "message" + "|" + "type" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {Convert.ToInt32(MacroCommandSyntax.Uf).ToString(), "UF(" + "UF-UID" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.B1PrintAndDelivery).ToString(),
                    "B1P&D" + "(" + "number" + "|" + "type" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.UserQuery).ToString(),
                    "UserQuery(" + "queryId" + ");"
                },

                {Convert.ToInt32(MacroCommandSyntax.Block).ToString(), "Block();"},
                {Convert.ToInt32(MacroCommandSyntax.Close).ToString(), "Close();"},
                {Convert.ToInt32(MacroCommandSyntax.CloseParent).ToString(), "CloseParent();"},
                {
                    Convert.ToInt32(MacroCommandSyntax.SetFormTitle).ToString(), "SetFormTitle(" + "newTitle" + ");"
                },
                {Convert.ToInt32(MacroCommandSyntax.Freeze).ToString(), "Freeze();"},
                {Convert.ToInt32(MacroCommandSyntax.UnFreeze).ToString(), "UnFreeze();"},
                {
                    Convert.ToInt32(MacroCommandSyntax.Panelevel).ToString(), "Panelevel(" + "newPaneLevel" + ");"
                },
                {Convert.ToInt32(MacroCommandSyntax.ExecuteSql).ToString(), "ExecuteSQL(" + "SQL" + ");"},
                {
                    Convert.ToInt32(MacroCommandSyntax.PopFormStack).ToString(), "PopFormStack();"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.SortColumn).ToString(), "SortColumn(" + "$[$item.col.0]" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.OpenForm).ToString(), "OpenForm(" + "ObjectType" + "|" + "PrimaryKey" + ");"
                },
                {
                    CommandSplitterPrefix + commandSplitterkeyFactory++, MacroCommandSplitterDefault
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.Sleep).ToString(), "Sleep(" + "numberOfSecondsToSleep" + ");"
                },
                {
                    Convert.ToInt32(MacroCommandSyntax.SendKeys).ToString(), "SendKeys(" + "keysToSend" + ");"
                }
            };
        }

        /// <summary>
        /// Returns the bare command name for a syntax, the same text that precedes "(" in its
        /// GetValidValues template. Variants that differ only in argument count collapse to one
        /// keyword, so the result alone cannot tell which variant was chosen. Every syntax that
        /// GetValidValues offers has a case here; any other value reaches the default branch and
        /// throws.
        /// </summary>
        public static string GetCommandKeywordFromMacroCommandSyntax(MacroCommandSyntax macroCommandSyntax)
        {
            switch (macroCommandSyntax)
            {
                // All four Activate variants yield "Activate"; the plain, menu-uid, user-table and
                // default-form forms are told apart only by their argument text.
                case MacroCommandSyntax.Activate:
                case MacroCommandSyntax.ActivateWithMenuUid:
                case MacroCommandSyntax.ActivateWithUserTable:
                case MacroCommandSyntax.ActivateWithDefaultForm:
                    return "Activate";
                case MacroCommandSyntax.Focus:
                    return "Focus";
                case MacroCommandSyntax.Click:
                    return "Click";
                case MacroCommandSyntax.DoubleClick:
                    return "DoubleClick";
                case MacroCommandSyntax.Set:
                    return "Set";
                case MacroCommandSyntax.Transfer:
                    return "Transfer";
                case MacroCommandSyntax.TransferBack:
                    return "TransferBack";
                case MacroCommandSyntax.Blank:
                    return "Blank";
                case MacroCommandSyntax.Enable:
                    return "Enable";
                case MacroCommandSyntax.Disable:
                    return "Disable";
                case MacroCommandSyntax.Show:
                    return "Show";
                case MacroCommandSyntax.Hide:
                    return "Hide";
                case MacroCommandSyntax.UpperCase:
                    return "UpperCase";
                case MacroCommandSyntax.LowerCase:
                    return "LowerCase";
                case MacroCommandSyntax.FirstCase:
                    return "FirstCase";
                case MacroCommandSyntax.BackColor:
                    return "BackColor";
                // The enum member is spelled ForeFolor, but the keyword returned is "ForeColor",
                // matching the template text built for it in GetValidValues.
                case MacroCommandSyntax.ForeFolor:
                    return "ForeColor";
                case MacroCommandSyntax.StatusBar:
                    return "StatusBar";
                case MacroCommandSyntax.MessageBox:
                    return "MessageBox";
                // The six Prompt variants, from two to seven arguments, all share the keyword
                // "Prompt".
                case MacroCommandSyntax.PromptWith2Args:
                case MacroCommandSyntax.PromptWith3Args:
                case MacroCommandSyntax.PromptWith4Args:
                case MacroCommandSyntax.PromptWith5Args:
                case MacroCommandSyntax.PromptWith6Args:
                case MacroCommandSyntax.PromptWith7Args:
                    return "Prompt";
                case MacroCommandSyntax.Uf:
                    return "UF";
                case MacroCommandSyntax.UserQuery:
                    return "UserQuery";
                case MacroCommandSyntax.Block:
                    return "Block";
                case MacroCommandSyntax.Close:
                    return "Close";
                case MacroCommandSyntax.CloseParent:
                    return "CloseParent";
                case MacroCommandSyntax.SetFormTitle:
                    return "SetFormTitle";
                case MacroCommandSyntax.Freeze:
                    return "Freeze";
                case MacroCommandSyntax.UnFreeze:
                    return "UnFreeze";
                case MacroCommandSyntax.Panelevel:
                    return "Panelevel";
                case MacroCommandSyntax.Sleep:
                    return "Sleep";
                case MacroCommandSyntax.SendKeys:
                    return "SendKeys";
                // AutoPressNextPopup with zero, one or two arguments maps to a single keyword;
                // GetCommandData's help text gives the defaults used when the item or timeout is
                // left out.
                case MacroCommandSyntax.AutoPressNextPopup0Args:
                case MacroCommandSyntax.AutoPressNextPopup1Args:
                case MacroCommandSyntax.AutoPressNextPopup2Args:
                    return "AutoPressNextPopup";
                case MacroCommandSyntax.ExecuteSql:
                    return "ExecuteSQL";
                // The keyword contains an ampersand, "B1P&D", rather than the enum member's name,
                // and matches the template text exactly.
                case MacroCommandSyntax.B1PrintAndDelivery:
                    return "B1P&D";
                // The Mass variants have their own keywords, separate from Enable, Disable, Show
                // and Hide, since their templates take a pipe-separated list of items instead of
                // one.
                case MacroCommandSyntax.MassDisable:
                    return "MassDisable";              
                case MacroCommandSyntax.MassEnable:
                    return "MassEnable";
                case MacroCommandSyntax.MassHide:
                    return "MassHide";                
                case MacroCommandSyntax.MassShow:
                    return "MassShow";
                case MacroCommandSyntax.PopFormStack:
                    return "PopFormStack";                
                // Both event-log variants, with and without a type argument, return the same
                // keyword.
                case MacroCommandSyntax.WriteToEventLog:
                case MacroCommandSyntax.WriteToEventLogWithType:
                    return "WriteToEventLog";
                case MacroCommandSyntax.SetValidValues:
                    return "SetValidValues";
                case MacroCommandSyntax.ClearValidValues:
                    return "ClearValidValues";
                case MacroCommandSyntax.SortColumn:
                    return "SortColumn";
                case MacroCommandSyntax.OpenForm:
                    return "OpenForm";
                // Throws ArgumentOutOfRangeException with the parameter name. That type derives
                // from ArgumentException, so a handler written for GetCommandData's failure also
                // catches this one.
                default:
                    throw new ArgumentOutOfRangeException("macroCommandSyntax");
            }
        }

        /// <summary>
        /// Looks up help text, an assembly id, a wait time and a second, shorter help text for one
        /// syntax and packs them into a CommandData. Variants sharing a keyword can still get
        /// different text and ids, for example each Activate form has its own. Unknown values throw
        /// ArgumentException.
        /// </summary>
        public static CommandData GetCommandData(MacroCommandSyntax commandSyntax)
        {
            // These two locals start unassigned, so the compiler's definite-assignment check
            // forces every case that does not throw to set both; a new case that forgets either
            // will not compile.
            int assemblyId;
            string commandDocumentation;
            // Starts empty and is set only for Activate, Block, Close and CloseParent; every other
            // syntax passes an empty string into CommandData.
            string commandDocumentationUnHtml = String.Empty;
            // Stays zero unless a case sets it. Non-zero values are 35 for Click, DoubleClick and
            // Set; 20 for BackColor, ForeFolor, the three AutoPressNextPopup forms and SortColumn;
            // and 75 for all six Prompt forms.
            int commandMessageBoxBlockWaitTime = 0;

            switch (commandSyntax)
            {
                case MacroCommandSyntax.Activate:
                    commandDocumentation =
                        "Tell system that you are now on a new window";
                    // Activate copies its full help text into the shorter slot; Close and
                    // CloseParent do the same, while Block is the one case that supplies a
                    // different, shorter text.
                    commandDocumentationUnHtml = commandDocumentation;
                    assemblyId = 500;
                    break;
                // The menu-uid, user-table and default-form variants of Activate each carry their
                // own assemblyId and leave the shorter help text empty.
                case MacroCommandSyntax.ActivateWithMenuUid:
                    commandDocumentation =
                        "Activate a menuUid to open a new window or do a specific task on the current window (Switch mode, Go to last Line and so on.). You can find the MenuUid by acticating system infromation and hover the mouse over an menu-item selected from the top-menu";
                    assemblyId = 1;
                    break;
                // The help text requires an @ before the table name; GetUserTableValidValues adds
                // that prefix to every key it returns.
                case MacroCommandSyntax.ActivateWithUserTable:
                    commandDocumentation =
                        "Activate default windows of a user-defined table. Table need to be entered with @ as prefix.";
                    assemblyId = 17;
                    break;
                case MacroCommandSyntax.ActivateWithDefaultForm:
                    commandDocumentation =
                        "Activate default window of a default form. Default form need to be entered with @ as prefix.";
                    assemblyId = 22;
                    break;
                // Click and DoubleClick share assemblyId 25 and wait time 35; only the keyword
                // distinguishes them.
                case MacroCommandSyntax.Click:
                    commandDocumentation =
                        "Click on an item in current form";
                    assemblyId = 25;
                    commandMessageBoxBlockWaitTime = 35;
                    break;
                case MacroCommandSyntax.DoubleClick:
                    commandDocumentation =
                        "DoubleClick on an item in current form";
                    assemblyId = 25;
                    commandMessageBoxBlockWaitTime = 35;
                    break;
                case MacroCommandSyntax.Focus:
                    commandDocumentation =
                        "Set focus on an item in current form";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.Set:
                    commandDocumentation =
                        "This command can be used to set a fixed value to an item.";
                    assemblyId = 13;
                    commandMessageBoxBlockWaitTime = 35;
                    break;
                // Transfer and TransferBack share assemblyId 12; the direction of the copy is
                // carried only by which command is used.
                case MacroCommandSyntax.Transfer:
                    commandDocumentation =
                        "If, in you macro, you open a new window, you can use the Transfer command to copy a value from the initial window (source) to the newly opened window (target).";
                    assemblyId = 12;
                    break;
                case MacroCommandSyntax.TransferBack:
                    commandDocumentation =
                        "This command works almost the same as the transfer command, but it passes data from the newly opened window back to the window that opened it.";
                    assemblyId = 12;
                    break;
                case MacroCommandSyntax.Blank:
                    commandDocumentation =
                        "Blanks the field indicated (Blank = a textfield receives an empty value).";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.Enable:
                    commandDocumentation =
                        "Enable a disable field.";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.Disable:
                    commandDocumentation =
                        "Disable an enabled field.";
                    assemblyId = 2;
                    break;
                // The four Mass commands share assemblyId 21, while their single-item counterparts
                // share 2 with Focus, Blank and the three casing commands.
                case MacroCommandSyntax.MassEnable:
                    commandDocumentation =
                        "Mass enabling of disabled fields (One or more).";
                    assemblyId = 21;
                    break;
                case MacroCommandSyntax.MassDisable:
                    commandDocumentation =
                        "Mass disabling of enabled fields (One or more).";
                    assemblyId = 21;
                    break;
                case MacroCommandSyntax.Show:
                    commandDocumentation =
                        "Shows a previously hidden field, making it visible again";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.Hide:
                    commandDocumentation =
                        "Hides a visible field, making it invisible to the user.";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.MassShow:
                    commandDocumentation =
                        "Mass show previously hidden fields, making them visible again (One or more).";
                    assemblyId = 21;
                    break;
                case MacroCommandSyntax.MassHide:
                    commandDocumentation =
                        "Mass hide visible fields, making them invisible to the user (One or more).";
                    assemblyId = 21;
                    break;
                // The three casing commands differ only in help text; each example shows the input
                // on the left of >> and the result on the right.
                case MacroCommandSyntax.UpperCase:
                    commandDocumentation =
                        "Change the casing of a string in an edittext or a column  (“my string” >> “MY STRING”)";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.LowerCase:
                    commandDocumentation =
                        "As Uppercase but send data to lowercase instead  (“MY STRING” >> “my string”)";
                    assemblyId = 2;
                    break;
                case MacroCommandSyntax.FirstCase:
                    commandDocumentation =
                        "As Uppercase but send data to uppercase for first character of each word instead (“my STRING” >> “My String”)";
                    assemblyId = 2;
                    break;
                // BackColor and ForeFolor share assemblyId 10 and wait time 20; the colour
                // argument is offered through GetColorValidValues.
                case MacroCommandSyntax.BackColor:
                    commandDocumentation =
                        "Enables you to set the backcolor (background-color) of an item using a color-name.";
                    assemblyId = 10;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                case MacroCommandSyntax.ForeFolor:
                    commandDocumentation =
                        "Enables you to set the forecolor (text-color) of an item using a color-name.";
                    assemblyId = 10;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                // All three AutoPressNextPopup forms share assemblyId 15 and wait time 20. The
                // help text states the defaults when arguments are omitted: the default item and a
                // 5-second timeout with no arguments, and the same timeout with only an item.
                case MacroCommandSyntax.AutoPressNextPopup0Args:
                    commandDocumentation =
                        "Register that the next popup shown by SAP should be automatically be pressed by the system (Item = Default | Timeout = 5 Sec.)";
                    assemblyId = 15;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                case MacroCommandSyntax.AutoPressNextPopup1Args:
                    commandDocumentation =
                        "Register that the next popup shown by SAP should be automatically be pressed by the system where you decide the item to press (Timeout = 5 Sec.) ";
                    assemblyId = 15;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                case MacroCommandSyntax.AutoPressNextPopup2Args:
                    commandDocumentation =
                        "Register that the next popup shown by SAP should be automatically be pressed by the system where you decide the item to press and the timeout in seconds) ";
                    assemblyId = 15;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                case MacroCommandSyntax.StatusBar:
                    commandDocumentation =
                        "Show a statusmessage (lower left corner) [You can use dynamic syntax and/or SQL: syntax in the message]";
                    assemblyId = 4;
                    break;
                case MacroCommandSyntax.MessageBox:
                    commandDocumentation =
                        "Show a messagebox with indicated text  [You can use dynamic syntax and/or SQL: syntax in the message]";
                    assemblyId = 5;
                    break;
                // All six Prompt forms share assemblyId 14 and the largest wait time, 75; their
                // help texts spell out which UF runs for which button.
                case MacroCommandSyntax.PromptWith2Args:
                    commandDocumentation =
                        "Show a yes/no prompt, and run indicated UF if yes is selected";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.PromptWith3Args:
                    commandDocumentation =
                        "Show a yes/no prompt, and run indicated UF1 if yes and UF2 if no";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.PromptWith4Args:
                    commandDocumentation =
                        "Show a prompt with 2 buttons where you choose the button caption (B1 and B2). UF1 if B1 is pressed";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.PromptWith5Args:
                    commandDocumentation =
                        "Show a prompt with 2 buttons where you choose the button caption (B1 and B2). UF1 is run if B1 is pressed, else UF2";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.PromptWith6Args:
                    commandDocumentation =
                        "Show a prompt with 3 buttons where you choose the button caption (B1, B2 and B3). UF1 is run if B1 is pressed. UF2 is run if B2";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.PromptWith7Args:
                    commandDocumentation =
                        "Show a prompt with 3 buttons where you choose the button caption (B1, B2 and B3). UF1 is run if B1 is pressed. UF2 is run if B2, else UF3";
                    assemblyId = 14;
                    commandMessageBoxBlockWaitTime = 75;
                    break;
                case MacroCommandSyntax.Uf:
                    commandDocumentation =
                        "This command allows you within a Macro to launch another universal function. Use this if you need to perform two or more universal functions on a specific event.";
                    assemblyId = 11;
                    break;
                case MacroCommandSyntax.UserQuery:
                    commandDocumentation =
                        "Enables you to activate a user query in the database. (Use this for the user queries instead of the User defined menu because the menuid of a userquery is not static)";
                    assemblyId = 6;
                    break;
                // Block is the one case whose shorter help text differs from the full one; both
                // Block and the plain Activate use assemblyId 500.
                case MacroCommandSyntax.Block:
                    commandDocumentation =
                        "Blocks the SAP Event in progress. The rest of the macro will be executed.";
                    commandDocumentationUnHtml = "Blocks the SAP Event";
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.Close:
                    commandDocumentation =
                        "Closes the current window.";
                    commandDocumentationUnHtml = commandDocumentation;
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.CloseParent:
                    commandDocumentation =
                        "Closes a parent window (if new window is opened using the macro).";
                    commandDocumentationUnHtml = commandDocumentation;
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.SetFormTitle:
                    commandDocumentation =
                        "Set the title of the current form.";
                    assemblyId = 7;
                    break;
                // Freeze and UnFreeze share assemblyId 500 with Activate, Block, Close,
                // CloseParent, PopFormStack, SetValidValues and ClearValidValues, and none of
                // these sets a wait time.
                case MacroCommandSyntax.Freeze:
                    commandDocumentation =
                        "You can use this command to block in other commands and have them run faster.";
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.UnFreeze:
                    commandDocumentation =
                        "Use this command to unfreeze a frozen form.";
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.Panelevel:
                    commandDocumentation =
                        "Change the current Panelevel of a window.";
                    assemblyId = 8;
                    break;
                case MacroCommandSyntax.Sleep:
                    commandDocumentation =
                        "Will cause the system to sleep the indicated number of seconds before continuing. This is sometime necessary when you simulate an advanced macro and the client cannot“keep up” showing the data.";
                    assemblyId = 3;
                    break;
                case MacroCommandSyntax.SendKeys:
                    commandDocumentation =
                        "Simulate keystrokes on the keyboard. ONLY USE THIS IN CASES WHERE OTHER COMMANDS DOES NOT WORK (More info: http://youtu.be/9WamKUIytfE)";
                    assemblyId = 9;
                    break;
                // The help text is joined with Environment.NewLine, so it spans two lines with the
                // platform's line ending rather than a fixed "\n".
                case MacroCommandSyntax.ExecuteSql:
                    commandDocumentation =
                        "Executes the SQL string. " + Environment.NewLine +
                        "Take care when using this command as it does not filter out sql keywords like DROP.";
                    assemblyId = 16;
                    break;
                // Same joining as ExecuteSql, giving three lines; the second and third lines begin
                // with a space because it is part of each literal.
                case MacroCommandSyntax.B1PrintAndDelivery:
                    commandDocumentation =
                        "Run a B1 Print & Delivery report configuration. " + Environment.NewLine +
                        " Number is the number of the report configuration. " + Environment.NewLine +
                        " Type is the type that should be run: Preview, email, PDF etc.";
                    assemblyId = 20;
                    break;
                case MacroCommandSyntax.PopFormStack:
                    commandDocumentation = "Remove the currenct form as the active form and make previous the current and the one before the previous";
                    assemblyId = 500;
                    break;
                // Both event-log variants get identical help text and assemblyId 23; only their
                // templates differ.
                case MacroCommandSyntax.WriteToEventLog:
                case MacroCommandSyntax.WriteToEventLogWithType:
                    commandDocumentation = "Write a message to the logged in users Eventlog located in the %appdata% folder";
                    assemblyId = 23;
                    break;                
                // The two valid-values commands use assemblyId 500 and no wait time; the
                // SetValidValues template expects an SQL: prefixed query as its second argument.
                case MacroCommandSyntax.SetValidValues:
                    commandDocumentation =
                        "Set a custom set of valid values in an item that accept valid values (Example a combobox)";
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.ClearValidValues:
                    commandDocumentation =
                        "Clear custom valid values in an item that can hold valid values (Example a combobox). NB: This can not be done on system items";
                    assemblyId = 500;
                    break;
                case MacroCommandSyntax.SortColumn:
                    commandDocumentation =
                        "This command can be used to sort a column";
                    assemblyId = 24;
                    commandMessageBoxBlockWaitTime = 20;
                    break;
                case MacroCommandSyntax.OpenForm:
                    commandDocumentation =
                        "This command can be used to open a window given a objectType and primary key ";
                    assemblyId = 26;
                    break;
                // ArgumentException's single-string constructor sets the message, so
                // "commandSyntax" ends up as the message text rather than as ParamName, unlike the
                // ArgumentOutOfRangeException above.
                default:
                    throw new ArgumentException("commandSyntax");
            }

            // The constructor receives documentation, assembly id, wait time and then the shorter
            // text, an order that differs from the order the locals are declared in; keep it in
            // step with CommandData's signature.
            return new CommandData(commandDocumentation, assemblyId, commandMessageBoxBlockWaitTime,
                commandDocumentationUnHtml);
        }

        /// <summary>
        /// One-letter codes with their labels; "N" is labelled Clear. W and E also appear in
        /// GetWriteToEventLogValidValues with the same meaning, but S and N are only here.
        /// </summary>
        public static Dictionary<string, string> GetStatusBarMessageTypes()
        {
            return new Dictionary<string, string>
            {
                {"E", "Error"},
                {"W", "Warning"},
                {"S", "Success"},
                {"N", "Clear"}
            };
        }

        
        /// <summary>
        /// Keys are CommonSendKeys values turned into integer strings, the same encoding
        /// GetValidValues uses for commands; each label names the key combination it stands for.
        /// Only two shortcuts are offered.
        /// </summary>
        public static Dictionary<string, string> GetCommonSendKeys()
        {
            return new Dictionary<string, string>
            {
                {Convert.ToInt32(CommonSendKeys.Print).ToString(), "Print (CTRL+P)"},
                {Convert.ToInt32(CommonSendKeys.FormattedSearch).ToString(), "Formatted Search (SHIFT + F2)"},
            };
        }

        /// <summary>
        /// Builds the menu-uid picker. The empty key comes first and is labelled Custom, letting
        /// the user type an id not in the list. Each label is "group &gt; entry", where the group
        /// is a menu name from B1MenuItem, a translated Toolbar, Sales or Purchase label, and the
        /// entry is a menu name or a form title; entries formatted with only "{0}" show the form
        /// title with no group.
        /// </summary>
        public static Dictionary<string, string> GetMenuUidValidValues()
        {
            // Every GetDescriptionFromFormType call reads the connected application, so the method
            // does one lookup per form-type entry on every call and cannot run without a
            // connection. For the purchase quotation entry the label depends on
            // SboVersion.IsPurchaseQuotationSupported(): when true the form's own title is used,
            // otherwise the translated Quotation text. A repeated key here would throw
            // ArgumentException.
            return new Dictionary<string, string>
            {
                {String.Empty, SboTranslation.Custom},
                {
                    "5907",
                    String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("512"),
                        B1MenuItem.GetNameOfMenuitem("5907"))
                },
                {"1283", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1283"))},
                {"1284", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1284"))},
                {"1285", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1285"))},
                {"1286", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1286"))},
                {"1287", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1287"))},
                {"1292", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1292"))},
                {"1293", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1293"))},
                {"1299", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1299"))},
                {"1294", String.Format("{0} > {1}", B1MenuItem.GetNameOfMenuitem("1280"), B1MenuItem.GetNameOfMenuitem("1294"))},
                {"1282", String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.Toolbar, SboTranslation.Add)},
                {"1281", String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.Toolbar, SboTranslation.Find)},
                {
                    "520", String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.Toolbar, SboTranslation.Print)
                },
                {
                    "519",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.Toolbar, UniversalFunctions.LRF.Translation.PrintPreview)
                },
                {"2049", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("149"))},
                {"2050", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("139"))},
                {"2051", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("140"))},
                {"2052", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("180"))},
                {"2079", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("65308"))},
                {"2071", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("65300"))},
                {"2053", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("133"))},
                {"2055", String.Format("{0} > {1}", SboTranslation.Sales, GetDescriptionFromFormType("179"))},
                {"39698", String.Format("{0} > {1}", SboTranslation.Purchase, SboVersion.IsPurchaseQuotationSupported() ? GetDescriptionFromFormType("540000988") : SboTranslation.Quotation)},
                {"2305", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("142"))},
                {"2306", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("143"))},
                {"2307", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("182"))},
                {"2330", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("65309"))},
                {"2317", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("65301"))},
                {"2308", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("141"))},
                {"2309", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("181"))},
                {"2314", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("60092"))},
                {"2310", String.Format("{0} > {1}", SboTranslation.Purchase, GetDescriptionFromFormType("992"))},
                {"2058", String.Format("{0}", GetDescriptionFromFormType("184"))},
                {
                    "2561", String.Format("{0}", GetDescriptionFromFormType("134"))
                },
                {"2563", String.Format("{0}", GetDescriptionFromFormType("651"))},
                {"2817", String.Format("{0}", GetDescriptionFromFormType("170"))},
                {"2818", String.Format("{0}", GetDescriptionFromFormType("426"))},
                {"1540", String.Format("{0}", GetDescriptionFromFormType("392"))},
                {"3590", String.Format("{0}", GetDescriptionFromFormType("60100"))},
                {"3073", String.Format("{0}", GetDescriptionFromFormType("150"))},     
                {"4369", String.Format("{0}", GetDescriptionFromFormType("65211"))},
                {"2566", String.Format("{0}", GetDescriptionFromFormType("320"))},
                {"3587", String.Format("{0}", GetDescriptionFromFormType("60110"))},
            };
        }

        /// <summary>
        /// Narrower item list for the sort command: besides Custom it offers only D_38, with the
        /// same key and label as in GetItemUidValidValues, so both lists must be changed together
        /// if that entry changes.
        /// </summary>
        public static Dictionary<string, string> GetItemUidValidValuesSort()
        {            
            return new Dictionary<string, string>
            {
                {String.Empty, SboTranslation.Custom},
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "38",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.ItemBasedMatrix)
                },
            };
        }

        /// <summary>
        /// Builds the item-uid picker. Each key is a group prefix plus an item uid, for example
        /// ItemValidValuePrefixes["DOC"] + "4" gives "D_4", and each label is "group &gt; field".
        /// The same numeric uid can appear under different groups, such as D_85 and B_85 or B_5 and
        /// I_5, and the prefix keeps those keys distinct; a repeat within one group would make Add
        /// throw.
        /// </summary>
        public static Dictionary<string, string> GetItemUidValidValues()
        {
            // The empty key, labelled Custom, comes first so the user can enter a uid that is not
            // listed; the document entries come before the business-partner entries, and the three
            // item entries come last.
            return new Dictionary<string, string>
            {
                {String.Empty, SboTranslation.Custom},
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "4",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.BpCode)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "54",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.BpName)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "16",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Comments)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "14",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.CustomerRefNumber)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "12",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.DueDate)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "8",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Number)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "10",
                    String.Format("{0} > {1}", SboTranslation.Documents,  UniversalFunctions.LRF.Translation.PostingDate)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "29",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.DocTotal)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "85",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.ContactPerson)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "70",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Currency)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "3",
                    String.Format("{0} > {1}", SboTranslation.Documents,  UniversalFunctions.LRF.Translation.DocumentType)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "216",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Language)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "148",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.PaymentMethod)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "47",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.PaymentTerms)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "157",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.Project)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "20",
                    String.Format("{0} > {1}", SboTranslation.Documents, SboTranslation.SalesEmployee)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "88",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.Series)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "38",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.ItemBasedMatrix)
                },
                {
                    ItemValidValuePrefixes[DocPrefixKey] + "39",
                    String.Format("{0} > {1}", SboTranslation.Documents, UniversalFunctions.LRF.Translation.ServiceBasedMatrix)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "5",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Code)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "7",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Name)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "26",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, UniversalFunctions.LRF.Translation.AccountBalance)
                }
                ,
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "87",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, UniversalFunctions.LRF.Translation.CommitmentLimit)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "85",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.CreditLimit)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "60",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Email)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "47",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Fax)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "41",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.FederalTaxId)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "108",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Remarks)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "43",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, UniversalFunctions.LRF.Translation.Tel1)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "45",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, UniversalFunctions.LRF.Translation.Tel2)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "83",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.TotalDiscount)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "394",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.WebSite)
                }
                ,
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "11",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Currency)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "331",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.DunningTerm)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "16",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Group)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "430",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Language)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "75",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.PaymentTerms)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "81",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.PriceList)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "222",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Project)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "52",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.SalesEmployee)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "102",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.ShippingType)
                },
                {
                    ItemValidValuePrefixes[BpPrefixKey] + "40",
                    String.Format("{0} > {1}", SboTranslation.BusinessPartner, SboTranslation.Type)
                },
                {
                    ItemValidValuePrefixes[ItemPrefixKey] + "5",
                    String.Format("{0} > {1}", SboTranslation.Item, SboTranslation.ItemCode)
                },
                {
                    ItemValidValuePrefixes[ItemPrefixKey] + "7",
                    String.Format("{0} > {1}", SboTranslation.Item, SboTranslation.ItemName)
                },
                {
                    ItemValidValuePrefixes[ItemPrefixKey] + "107",
                    String.Format("{0} > {1}", SboTranslation.Item, SboTranslation.BarCode)
                }
            };
        }
         
        /// <summary>
        /// Builds the column-uid picker for the two document matrices: DI_ keys for the item-based
        /// matrix and DS_ keys for the service-based one, so DI_1 and DS_1 stay distinct although
        /// both end in 1. The empty key means Custom and "0" is labelled None.
        /// </summary>
        public static Dictionary<string, string> GetColUidValidValues()
        {
            return new Dictionary<string, string>
            {
                {String.Empty, SboTranslation.Custom},
                {"0", SboTranslation.None},
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "1",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.ItemCode)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "3",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.Description)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "4",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.BarCode)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "11",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.Quantity)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "14",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.UnitPrice)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "30",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.ProfitCenter)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "15",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.DiscountPercentage)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "24",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.Warehouse)
                },
                {
                    ItemValidValuePrefixes[DocMatixItemPrefixKey] + "31",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ItemBasedMatrix, SboTranslation.Project)
                },
                {
                    ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "1",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ServiceBasedMatrix, SboTranslation.Description)
                },
                {
                    ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "94",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ServiceBasedMatrix, SboTranslation.GlAccount)
                },
                {
                    ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "3",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ServiceBasedMatrix, SboTranslation.ProfitCenter)
                },
                {
                    ItemValidValuePrefixes[DocMatrixServicePrefixKey] + "4",
                    String.Format("{0} > {1}", UniversalFunctions.LRF.Translation.ServiceBasedMatrix, SboTranslation.Project)
                }
            };
        }
     
        /// <summary>
        /// Colour choices for BackColor and ForeColor. Every key equals its label except
        /// "Disabled", whose label describes it as the disabled-field colour.
        /// </summary>
        public static Dictionary<string, string> GetColorValidValues()
        {
            return new Dictionary<string, string>
            {
                {"Disabled", "SAP Disabled color (Light blue)"},
                {"Aqua", "Aqua"},
                {"Azure", "Azure"},
                {"Beige", "Beige"},
                {"Black", "Black"},
                {"Blue", "Blue"},
                {"Brown", "Brown"},
                {"Cyan", "Cyan"},
                {"Fuchsia", "Fuchsia"},
                {"Gold", "Gold"},
                {"Gray", "Gray"},
                {"Green", "Green"},
                {"Lime", "Lime"},
                {"Magenta", "Magenta"},
                {"Maroon", "Maroon"},
                {"Navy", "Navy"},
                {"Olive", "Olive"},
                {"Orange", "Orange"},
                {"Pink", "Pink"},
                {"Purple", "Purple"},
                {"Red", "Red"},
                {"Silver", "Silver"},
                {"Teal", "Teal"},
                {"White", "White"},
                {"Yellow", "Yellow"}
            };
        }

        /// <summary>
        /// Returns the user tables from Common.UserTablesWithoutUdoTables keyed by their name with
        /// "@" in front, the form the ActivateWithUserTable help text asks for. Adding the same
        /// prefix to distinct names keeps them distinct, so ToDictionary only throws if the source
        /// already repeats a key.
        /// </summary>
        public static Dictionary<string, string> GetUserTableValidValues()
        {
            return Common
                .UserTablesWithoutUdoTables
                .ToDictionary(x => "@" + x.Key, y => y.Value);
        }

        /// <summary>
        /// Reads a form's title through Connection.SboApplication.ResourceData.GetFormInfo; it runs
        /// on every call and so needs a live application connection.
        /// </summary>
        private static string GetDescriptionFromFormType(string formType)
        {
            return Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
        }

        /// <summary>
        /// Values offered for the Transfer source slot: an SQL query form, an item reference, a
        /// table-field reference and ten numbered stores. Keys equal labels.
        /// </summary>
        public static Dictionary<string, string> GetSourceTransferValidValues()
        {
            return new Dictionary<string, string>
            {
                {"SQL:<sql>", "SQL:<sql>"},
                {"$[$item.col.type]", "$[$item.col.type]"},
                {"$[$table.field.type]", "$[$table.field.type]"},
                {"STORE1", "STORE1"},
                {"STORE2", "STORE2"},
                {"STORE3", "STORE3"},
                {"STORE4", "STORE4"},
                {"STORE5", "STORE5"},
                {"STORE6", "STORE6"},
                {"STORE7", "STORE7"},
                {"STORE8", "STORE8"},
                {"STORE9", "STORE9"},
                {"STORE10", "STORE10"}
            };
        }

        /// <summary>
        /// The target slot offers a subset of the source list: the item reference and the same ten
        /// stores, without the SQL and table-field forms.
        /// </summary>
        public static Dictionary<string, string> GetTargetTransferValidValues()
        {
            return new Dictionary<string, string>
            {
                {"$[$item.col.type]", "$[$item.col.type]"},
                {"STORE1", "STORE1"},
                {"STORE2", "STORE2"},
                {"STORE3", "STORE3"},
                {"STORE4", "STORE4"},
                {"STORE5", "STORE5"},
                {"STORE6", "STORE6"},
                {"STORE7", "STORE7"},
                {"STORE8", "STORE8"},
                {"STORE9", "STORE9"},
                {"STORE10", "STORE10"}
            };
        }

        /// <summary>
        /// Type codes; "0" is listed separately with a label showing it is treated as STRING,
        /// alongside an explicit STRING entry.
        /// </summary>
        public static Dictionary<string, string> GetTypeValidValues()
        {
            return new Dictionary<string, string>
            {
                {"0", "0 (STRING)"},
                {"NUMBER", "NUMBER"},
                {"DATE", "DATE"},
                {"CURRENCY", "CURRENCY"},
                {"STRING", "STRING"}
            };
        }

        /// <summary>
        /// Button choices for AutoPressNextPopup. The empty key means Custom; keys 1 to 3 name the
        /// button by position, with labels giving the usual caption for each.
        /// </summary>
        public static Dictionary<string, string> GetAutoPressNextPopupItemValidValues()
        {
            return new Dictionary<string, string>
            {
                {String.Empty,SboTranslation.Custom},
                {"1", "Button 1 (OK / Yes)"},
                {"2", "Button 2 (Cancel / No)"},
                {"3", "Button 3 (- / Cancel)"}
            };
        }

        /// <summary>
        /// Run types for the B1P&amp;D command's type argument; keys are upper-case codes and
        /// values are readable labels.
        /// </summary>
        public static Dictionary<string, string> GetB1PrintAndDeliveryType()
        {
            return new Dictionary<string, string>
            {
                {"PRINT", "Print"},
                {"PREVIEW", "Print Preview"},
                {"EMAIL", "Email"},
                {"PDF", "PDF"},
                {"ADD", "Add"},
                {"DOCUMENTPRINT", "Document printing"}
            };
        }

        /// <summary>
        /// Event-log types for WriteToEventLog with a type argument; I, W and E, where W and E
        /// share their meaning with the status-bar codes.
        /// </summary>
        public static Dictionary<string, string> GetWriteToEventLogValidValues()
        {
            return new Dictionary<string, string>
            {
                {"I", "Information"},
                {"W", "Warning"},
                {"E", "Error"}
            };
        }

        /// <summary>
        /// Sort directions for SortColumn, with the usual ASC and DESC codes as keys.
        /// </summary>
        public static Dictionary<string, string> GetColumnSortValidValues()
        {
            return new Dictionary<string, string>
            {
                {"ASC", "Ascending"},
                {"DESC", "Decending"}
            };
        }

        /// <summary>
        /// The empty key means the option is not used at all, which the list keeps apart from the
        /// explicit "NONE" entry; the other keys name single modifier keys.
        /// </summary>
        public static Dictionary<string, string> GetModifierValidValues()
        {
            return new Dictionary<string, string>
            {
                {String.Empty, "Do not use this option"},
                {"NONE", "NONE"},
                {"CTRL", "CTRL"},
                {"SHIFT", "SHIFT"},
                {"ALT", "ALT"}
            };
        }

        /// <summary>
        /// Object-type codes for OpenForm's first argument, each labelled with a translated
        /// document or master-data name. The empty key comes first and is labelled Custom so that
        /// an unlisted object type can be entered.
        /// </summary>
        public static Dictionary<string, string> GetOpenFormValidValues()
        {
            return new Dictionary<string, string>
            {
                {String.Empty, SboTranslation.Custom},
                {"23",SboTranslation.SalesQuotation},
                {"13",SboTranslation.ArInvoice},
                {"14",SboTranslation.ArCreditMemo},
                {"15",SboTranslation.Delivery},
                {"16",SboTranslation.Return},
                {"203",SboTranslation.ArDownPayment},
                {"17",SboTranslation.SalesOrder},
                {"1470000113",SboTranslation.PurchaseRequest},
                {"19",SboTranslation.ApCreditMemo},
                {"204",SboTranslation.ApDownPayment},
                {"20",SboTranslation.GoodsReceiptPo},
                {"21",SboTranslation.GoodsReturn},
                {"18",SboTranslation.ApInvoice},
                {"22",SboTranslation.PurchaseOrder},
                {"540000006",SboTranslation.PurchaseQuotation},
                {"2",SboTranslation.BusinessPartners},
                {"33",SboTranslation.Activity},
                {"1320000012",SboTranslation.Campaign},
                {"4",SboTranslation.Items}
            };
        }
    }
}
