// Plain stand-in for DevExpress.XtraEditors (DevExpress editors): each editor is the plain
// Windows Forms control it resembles (form, user control, button, label, text box, combo box);
// its Properties object and appearance settings are kept as plain state.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The progress bar: the Windows Forms one (PerformStep, Step, Maximum, Update).</summary>
    public class ProgressBarControl : ProgressBar
    {
    }

    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject();
            AppearanceHovered = new AppearanceObject();
        }

        public bool AllowFocus
        {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        public BorderStyles ButtonStyle { get; set; }
        /// <summary>
        /// These appearance settings and ButtonStyle are only stored, so the button keeps the plain
        /// Windows look, unlike DevExpress, which paints the button with them.
        /// </summary>
        public new AppearanceObject Appearance { get; private set; }
        public AppearanceObject AppearanceHovered { get; private set; }
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new AppearanceObject();
            AutoSize = true;
        }

        /// <summary>
        /// Appearance is only stored here, unlike DevExpress, which draws the label with it.
        /// </summary>
        public AppearanceObject Appearance { get; private set; }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit();
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        /// <summary>
        /// Reading EditValue gives back the text, so a number set here comes back as a string,
        /// unlike DevExpress, where the value set is kept as it is until the user edits it.
        /// </summary>
        public object EditValue
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }
    }

    /// <summary>
    /// A drop-down list whose selected item is its edit value: it stays selected while the items are
    /// cleared and filled again, and SelectedIndexChanged is raised only when the edit value changes.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        private object _editValue;

        public ComboBoxEdit()
        {
            // The list is always drop-down only, so Properties.TextEditStyle, DropDownRows and
            // Buttons change nothing, unlike DevExpress, where Standard lets the user type,
            // DropDownRows sets how many rows the list shows and Buttons adds editor buttons.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemComboBox(Items);
        }

        public RepositoryItemComboBox Properties { get; private set; }

        public new object SelectedItem
        {
            get { return _editValue; }
            set
            {
                if (Equals(_editValue, value)) return;
                var index = Items.IndexOf(value);
                if (index >= 0 && index != base.SelectedIndex)
                {
                    base.SelectedIndex = index;
                    return;
                }
                _editValue = value;
                base.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (base.SelectedIndex < 0) return;
            _editValue = base.SelectedItem;
            base.OnSelectedIndexChanged(e);
        }
    }

    /// <summary>A drop-down list whose items draw their image from Properties.SmallImages.</summary>
    public class ImageComboBoxEdit : ComboBox
    {
        public ImageComboBoxEdit()
        {
            // As in ComboBoxEdit, Properties.DropDownRows and Buttons are stored but unused here,
            // whereas DevExpress applies them.
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            Properties = new RepositoryItemImageComboBox(Items);
        }

        public RepositoryItemImageComboBox Properties { get; private set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            var item = e.Index >= 0 ? Items[e.Index] as ImageComboBoxItem : null;
            if (item != null)
            {
                var images = Properties.SmallImages;
                if (images != null && item.ImageIndex >= 0 && item.ImageIndex < images.Images.Count)
                {
                    e.Graphics.DrawImage(images.Images[item.ImageIndex], e.Bounds.Left, e.Bounds.Top, e.Bounds.Height, e.Bounds.Height);
                }
                TextRenderer.DrawText(e.Graphics, item.Description, e.Font, new Point(e.Bounds.Left + e.Bounds.Height + 2, e.Bounds.Top), e.ForeColor);
            }
            base.OnDrawItem(e);
        }
    }

    public enum TileItemContentAlignment
    {
        Default = 0,
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 3,
        MiddleLeft = 4,
        MiddleCenter = 5,
        MiddleRight = 6,
        BottomLeft = 7,
        BottomCenter = 8,
        BottomRight = 9,
        Manual = 10
    }

    public enum TileItemImageScaleMode
    {
        Default = 0,
        NoScale = 1,
        Stretch = 2,
        ZoomInside = 3,
        ZoomOutside = 4
    }

    public enum TileItemElementImageBorderMode
    {
        None = 0,
        Image = 1
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis = 0,
        Combo = 1,
        Glyph = 2,
        Search = 3
    }

    public enum TextEditStyles
    {
        Standard = 0,
        HideTextEditor = 1,
        DisableTextEditor = 2
    }

    public enum BorderStyles
    {
        Default = 0,
        NoBorder = 1,
        Simple = 2,
        Flat = 3,
        HotFlat = 4,
        UltraFlat = 5,
        Style3D = 6,
        Office2003 = 7
    }

    /// <summary>Keeps DevExpress's own shortcut type apart from the Windows Forms one.</summary>
    public class Shortcut
    {
        public Shortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
    }

    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : CollectionBase
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (var button in buttons) InnerList.Add(button);
        }
    }

    /// <summary>The items of a combo box editor: the list control's own items.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        private readonly ComboBox.ObjectCollection _items;

        public ComboBoxItemCollection(ComboBox.ObjectCollection items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public object this[int index]
        {
            get { return _items[index]; }
        }

        public int Add(object item)
        {
            return _items.Add(item);
        }

        public void AddRange(IEnumerable items)
        {
            _items.AddRange(items.Cast<object>().ToArray());
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(object value, int imageIndex)
        {
            Value = value;
            ImageIndex = imageIndex;
            Description = Convert.ToString(value);
        }

        public object Value { get; set; }
        public int ImageIndex { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    public class ImageComboBoxItemCollection : ComboBoxItemCollection
    {
        public ImageComboBoxItemCollection(ComboBox.ObjectCollection items)
            : base(items)
        {
        }

        public ImageComboBoxItem GetItem(object value)
        {
            return this.OfType<ImageComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public event KeyEventHandler KeyDown;

        /// <summary>Creates the text editor that shows this item (used by bar edit items).</summary>
        internal TextEdit CreateEditor()
        {
            var editor = new TextEdit();
            editor.KeyDown += (sender, e) =>
            {
                var handler = KeyDown;
                if (handler != null) handler(sender, e);
            };
            return editor;
        }
    }

    public class RepositoryItemSearchControl : RepositoryItemTextEdit
    {
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public RepositoryItemComboBox(ComboBox.ObjectCollection items)
        {
            Items = new ComboBoxItemCollection(items);
            Buttons = new EditorButtonCollection();
        }

        public ComboBoxItemCollection Items { get; private set; }
        public EditorButtonCollection Buttons { get; private set; }
        public int DropDownRows { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public RepositoryItemImageComboBox(ComboBox.ObjectCollection items)
        {
            Items = new ImageComboBoxItemCollection(items);
            Buttons = new EditorButtonCollection();
        }

        public ImageComboBoxItemCollection Items { get; private set; }
        public EditorButtonCollection Buttons { get; private set; }
        public int DropDownRows { get; set; }
        public ImageCollection SmallImages { get; set; }
    }
}
