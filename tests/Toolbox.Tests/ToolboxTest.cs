using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;

namespace Toolbox.Tests
{
    /// <summary>
    /// What the tests of the started host share: every test starts from the configuration row as
    /// the module creates it (all features off), with the stand-in's records cleared; the client's
    /// events are built for a form and handed to the module's own handlers.
    /// </summary>
    public abstract class ToolboxTest
    {
        protected readonly Module Module;
        protected readonly Application App;

        protected ToolboxTest(HostFixture host)
        {
            Module = host.Module;
            App = Application.Current;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_TOOLBOX_CONFIG]");
            Control.ConfigurationController.RefreshCache();
            App.Output.Clear();
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            App.MessageBoxAnswers.Clear();
        }

        /// <summary>Sets configuration columns as the configuration window saves them ("U_BOY_LINE = 'Y'").</summary>
        protected static void Configure(params string[] assignments)
        {
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_TOOLBOX_CONFIG] SET " + string.Join(", ", assignments));
            Control.ConfigurationController.RefreshCache();
        }

        protected static string Scalar(string sql)
        {
            var table = SAPbobsCOM.StandInDatabase.Query(sql);
            return table.Rows.Count == 0 ? null : System.Convert.ToString(table.Rows[0][0]);
        }

        /// <summary>A client window of the given type, as the client has it open.</summary>
        protected static B1Form ClientForm(string formType, string title = "Client window")
        {
            return new B1Form(title, formType, BoFormBorderStyle.fbs_Sizable, 600, 400, false);
        }

        /// <summary>Adds an item of the client's window at a place.</summary>
        protected static Item AddItem(B1Form form, string uid, BoFormItemTypes type, int left = 10, int top = 10, int width = 80, int height = 14)
        {
            var item = form.InnerForm.Items.Add(uid, type);
            item.Left = left;
            item.Top = top;
            item.Width = width;
            item.Height = height;
            return item;
        }

        /// <summary>Adds a matrix of the client's window with edit-text columns and the given rows of cells.</summary>
        protected static Matrix AddMatrix(B1Form form, string uid, string[] columns, params string[][] rows)
        {
            var matrix = (Matrix)AddItem(form, uid, BoFormItemTypes.it_MATRIX, 10, 100, 400, 150).Specific;
            foreach (var column in columns)
            {
                matrix.Columns.Add(column, BoFormItemTypes.it_EDIT);
            }

            matrix.AddRow(rows.Length);
            for (int row = 0; row < rows.Length; row++)
            {
                for (int col = 0; col < columns.Length; col++)
                {
                    matrix.Columns.Item(columns[col]).SetText(row + 1, rows[row][col]);
                }
            }

            return matrix;
        }

        protected static B1ItemEvent ItemEvent(B1Form form, BoEventTypes type, string itemUid = "", bool before = false, string colUid = "", int row = -1,
            int charPressed = 0, BoModifiersEnum modifiers = BoModifiersEnum.mt_None, bool itemChanged = false)
        {
            return new B1ItemEvent(new ItemEvent
            {
                FormUID = form.UniqueID, FormTypeEx = form.TypeEx, FormMode = (int)form.Mode, EventType = type, BeforeAction = before,
                ItemUID = itemUid, ColUID = colUid, Row = row, CharPressed = charPressed, Modifiers = modifiers, ItemChanged = itemChanged,
                ActionSuccess = true,
            }, true);
        }

        /// <summary>Raises an item event on the module as the client would; returns BubbleEvent.</summary>
        protected bool Raise(B1Form form, BoEventTypes type, string itemUid = "", bool before = false, string colUid = "", int row = -1,
            int charPressed = 0, BoModifiersEnum modifiers = BoModifiersEnum.mt_None, bool itemChanged = false)
        {
            var pVal = ItemEvent(form, type, itemUid, before, colUid, row, charPressed, modifiers, itemChanged);
            Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>The client loads a window: form load before, then after.</summary>
        protected void Load(B1Form form)
        {
            Raise(form, BoEventTypes.et_FORM_LOAD, before: true);
            Raise(form, BoEventTypes.et_FORM_LOAD);
        }

        /// <summary>The user presses an item: item pressed before, then after; returns BubbleEvent of the before pass.</summary>
        protected bool Press(B1Form form, string itemUid, BoModifiersEnum modifiers = BoModifiersEnum.mt_None)
        {
            if (!Raise(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, modifiers: modifiers))
            {
                return false;
            }

            Raise(form, BoEventTypes.et_ITEM_PRESSED, itemUid, modifiers: modifiers);
            return true;
        }

        /// <summary>
        /// Chooses a menu on a window (null: the active window, as the add-on's hub passes it; the
        /// client's main menu when nothing else is open): menu event before and after; returns
        /// BubbleEvent of the before pass.
        /// </summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? B1Form.GetEmptyB1Form(App.Forms.Count == 0 ? App.Forms.GetForm("169", 1) : App.Forms.ActiveForm);
            var before = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = true }, true);
            Module.EventMenu(before, form);
            if (!before.BubbleEvent)
            {
                return false;
            }

            Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = false }, true), form);
            return true;
        }

        /// <summary>Right-clicks an item: right-click event before (the context menu opens) and after.</summary>
        protected void RightClick(B1Form form, string itemUid, string colUid = "", int row = -1, bool after = true)
        {
            Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = true }, true), form);
            if (after)
            {
                Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = false }, true), form);
            }
        }

        /// <summary>A form data event (add, update, load) on a window; returns BubbleEvent.</summary>
        protected bool FormData(B1Form form, BoEventTypes type, string objectKey = "", bool before = false, string objectType = "")
        {
            var pVal = new B1FormDataEvent(true, before, type, form.TypeEx, form.UniqueID, objectKey, objectType, true);
            Module.EventFormData(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>The last window of the type the add-on opened.</summary>
        protected static B1Form Opened(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }
    }
}
