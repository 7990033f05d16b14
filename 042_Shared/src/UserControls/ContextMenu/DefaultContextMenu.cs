/*
 * Gives a Scintilla editor a right-click menu of Undo, Redo, Cut, Copy, Paste, Delete and Select
 * All, each item calling the matching editor method. Before the menu shows, OnPopup looks up each
 * item by its Name and sets whether it is enabled from the editor's current state.
 */
using System;
using System.Windows.Forms;
using ScintillaNET;

namespace Shared.UserControls.ContextMenu
{
    public class DefaultContextMenu : System.Windows.Forms.ContextMenu
    {
        private readonly Scintilla _editor;

        public DefaultContextMenu(Scintilla editor)
        {
            _editor = editor;

            // The ampersand marks the access key, and each Name must equal its MenuItemNames
            // constant because OnPopup finds items with IndexOfKey, which returns -1 for an
            // unknown name and makes the indexer throw.
            var item = new MenuItem("&Undo", OnUndo) { Name = MenuItemNames.Undo };
            MenuItems.Add(item);

            item = new MenuItem("&Redo", OnRedo) { Name = MenuItemNames.Redo };
            MenuItems.Add(item);

            // A "-" caption adds a separator line.
            MenuItems.Add("-");

            item = new MenuItem("Cu&t", OnCut) { Name = MenuItemNames.Cut };
            MenuItems.Add(item);

            item = new MenuItem("&Copy", OnCopy) { Name = MenuItemNames.Copy };
            MenuItems.Add(item);

            item = new MenuItem("&Paste", OnPaste) { Name = MenuItemNames.Paste };
            MenuItems.Add(item);

            item = new MenuItem("&Delete", OnDelete) { Name = MenuItemNames.Delete };
            MenuItems.Add(item);

            MenuItems.Add("-");

            item = new MenuItem("Select &All", OnSelect) { Name = MenuItemNames.SelectAll };
            MenuItems.Add(item);
        }

        private void OnRedo(object sender, EventArgs e)
        {
            _editor.Redo();
        }

        private void OnSelect(object sender, EventArgs e)
        {
            _editor.SelectAll();
        }

        private void OnDelete(object sender, EventArgs e)
        {
            _editor.Clear();
        }

        private void OnPaste(object sender, EventArgs e)
        {
            _editor.Paste();
        }

        private void OnCopy(object sender, EventArgs e)
        {
            _editor.Copy();
        }

        private void OnCut(object sender, EventArgs e)
        {
            _editor.Cut();
        }

        private void OnUndo(object sender, EventArgs e)
        {
            _editor.Undo();
        }

        protected override void OnPopup(EventArgs e)
        {
            base.OnPopup(e);

            // The states are refreshed only while the editor reports CanPaste; otherwise every
            // item keeps the state from the previous refresh, which is enabled on a menu that was
            // never refreshed.
            if (_editor.CanPaste)
            {
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Undo)].Enabled = _editor.CanUndo;
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Redo)].Enabled = _editor.CanRedo;
                // Cut, Copy and Delete need selected text that is not just whitespace, so a
                // selection of three spaces leaves them disabled.
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Cut)].Enabled = !string.IsNullOrWhiteSpace(_editor.SelectedText);
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Copy)].Enabled = !string.IsNullOrWhiteSpace(_editor.SelectedText);
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Paste)].Enabled = _editor.CanPaste;
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.Delete)].Enabled = !string.IsNullOrWhiteSpace(_editor.SelectedText);
                MenuItems[MenuItems.IndexOfKey(MenuItemNames.SelectAll)].Enabled = _editor.CanSelect;
            }
        }

        /// <summary>
        /// The constants serve both as the item names set in the constructor and as the keys
        /// OnPopup looks them up by.
        /// </summary>
        private struct MenuItemNames
        {
            public const string Cut = "Cut";
            public const string Undo = "Undo";
            public const string Redo = "Redo";
            public const string Copy = "Copy";
            public const string Paste = "Paste";
            public const string Delete = "Delete";
            public const string SelectAll = "SelectAll";
        }
    }
}
