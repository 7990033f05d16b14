// Plain stand-in for the views of DevExpress.XtraGrid (grid, tile and Windows-Explorer-like
// views): a GridView is a read-only DataGridView; a TileView or WinExplorerView is a ListView
// with one item per row showing its text column and image column. Hit tests, selection, item
// clicks and mouse events work on those controls; options and appearances are plain state.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Tile.ViewInfo;
using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridViewAppearances
    {
        public GridViewAppearances()
        {
            OddRow = new AppearanceObject();
        }

        public AppearanceObject OddRow { get; private set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
        /// <summary>
        /// Never read here, so odd rows look like the others; DevExpress paints them with
        /// Appearance.OddRow when this is true.
        /// </summary>
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowFooter { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableFooterMenu { get; set; }
        public bool EnableColumnMenu { get; set; }
    }

    public class ColumnViewOptionsFind
    {
        /// <summary>
        /// Never read: no find panel is shown here, unlike DevExpress.
        /// </summary>
        public bool AlwaysVisible { get; set; }
    }

    public delegate void CustomSummaryEventHandler(object sender, CustomSummaryEventArgs e);

    public class GridView : ColumnView
    {
        /// <summary>
        /// Read-only with single full-row selection whatever OptionsBehavior and OptionsSelection
        /// say, unlike DevExpress, where those options take effect.
        /// </summary>
        private readonly DataGridView _grid = new DataGridView
        {
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false
        };

        public GridView()
        {
            Appearance = new GridViewAppearances();
            OptionsView = new GridOptionsView { ShowGroupPanel = true, ShowIndicator = true };
            OptionsMenu = new GridOptionsMenu();
            OptionsFind = new ColumnViewOptionsFind();
            HookDisplay(_grid);
        }

        /// <summary>Kept for the code that subscribes to it: the stand-in computes no summaries.</summary>
        public event CustomSummaryEventHandler CustomSummaryCalculate;

        public GridViewAppearances Appearance { get; private set; }
        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsMenu OptionsMenu { get; private set; }
        public ColumnViewOptionsFind OptionsFind { get; private set; }

        internal override Control Display
        {
            get { return _grid; }
        }

        public override int FocusedRowHandle
        {
            get { return _grid.CurrentRow == null ? GridControl.InvalidRowHandle : _grid.CurrentRow.Index; }
            set
            {
                if (value < 0 || value >= _grid.Rows.Count) return;
                _grid.ClearSelection();
                _grid.Rows[value].Selected = true;
                if (_grid.Columns.Count > 0) _grid.CurrentCell = _grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            }
        }

        public override int[] GetSelectedRows()
        {
            return _grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        /// <summary>
        /// Does nothing here because rows are never grouped; in DevExpress it expands every group
        /// row.
        /// </summary>
        public void ExpandAllGroups()
        {
        }

        /// <summary>
        /// Does nothing here; in DevExpress it collapses every group row.
        /// </summary>
        public void CollapseAllGroups()
        {
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var hit = _grid.HitTest(point.X, point.Y);
            return new GridHitInfo
            {
                HitPoint = point,
                RowHandle = hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle,
                InRow = hit.RowIndex >= 0,
                InRowCell = hit.Type == DataGridViewHitTestType.Cell
            };
        }

        public override void RefreshData()
        {
            if (IsUpdating) return;
            _grid.Rows.Clear();
            _grid.Columns.Clear();
            var columns = VisibleColumns.ToList();
            foreach (var column in columns)
            {
                // Headers can't be clicked to sort here, while DevExpress sorts by a column on a
                // header click by default.
                var shown = new DataGridViewTextBoxColumn { HeaderText = column.Caption, Width = Math.Max(10, column.Width), SortMode = DataGridViewColumnSortMode.NotSortable };
                // Only a far horizontal alignment is carried over from AppearanceCell; DevExpress
                // also applies its colors and fonts.
                if (column.AppearanceCell.TextOptions.HAlignment == HorzAlignment.Far) shown.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                _grid.Columns.Add(shown);
                // Only left-fixed columns are frozen; a right-fixed column scrolls like any other,
                // whereas DevExpress keeps it at the right edge.
                shown.Frozen = column.Fixed == FixedStyle.Left;
            }
            if (columns.Count == 0) return;
            for (var row = 0; row < Rows.Count; row++)
            {
                var handle = row;
                _grid.Rows.Add(columns.Select(c => (object)DisplayText(handle, c)).ToArray());
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        public Point HitPoint { get; internal set; }
        public int RowHandle { get; internal set; }
        public bool InRow { get; internal set; }
        public bool InRowCell { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>What the tile and explorer views share: a ListView with one item per row.</summary>
    public abstract class ItemListView : ColumnView
    {
        private readonly ImageList _images = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(32, 32) };

        protected ItemListView()
        {
            List = new ListView { MultiSelect = false, HideSelection = false };
            List.LargeImageList = _images;
            List.SmallImageList = _images;
            HookDisplay(List);
            List.MouseClick += (sender, e) =>
            {
                var item = List.GetItemAt(e.X, e.Y);
                if (item != null) OnItemClick((int)item.Tag, e);
            };
        }

        protected ListView List { get; private set; }

        internal override Control Display
        {
            get { return List; }
        }

        protected abstract GridColumn TextColumn { get; }
        protected abstract GridColumn ImageColumn { get; }

        protected abstract void OnItemClick(int rowHandle, MouseEventArgs e);

        public override int FocusedRowHandle
        {
            get { return List.FocusedItem == null ? GridControl.InvalidRowHandle : (int)List.FocusedItem.Tag; }
            set
            {
                if (value < 0 || value >= List.Items.Count) return;
                List.Items[value].Selected = true;
                List.Items[value].Focused = true;
            }
        }

        public void SelectRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < List.Items.Count) List.Items[rowHandle].Selected = true;
        }

        public void UnselectRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < List.Items.Count) List.Items[rowHandle].Selected = false;
        }

        public void ClearSelection()
        {
            List.SelectedItems.Clear();
        }

        public override int[] GetSelectedRows()
        {
            return List.SelectedItems.Cast<ListViewItem>().Select(i => (int)i.Tag).ToArray();
        }

        /// <summary>The row under the point (client coordinates of the grid control).</summary>
        protected int HitRow(Point point)
        {
            var item = List.GetItemAt(point.X, point.Y);
            return item == null ? GridControl.InvalidRowHandle : (int)item.Tag;
        }

        public override void RefreshData()
        {
            if (IsUpdating) return;
            List.Items.Clear();
            _images.Images.Clear();
            var textColumn = TextColumn ?? VisibleColumns.FirstOrDefault();
            for (var row = 0; row < Rows.Count; row++)
            {
                var item = new ListViewItem(textColumn == null ? Convert.ToString(GetRow(row)) : DisplayText(row, textColumn)) { Tag = row };
                var image = ImageColumn == null ? null : GetListSourceRowCellValue(row, ImageColumn.FieldName) as Image;
                if (image != null)
                {
                    _images.Images.Add(image);
                    item.ImageIndex = _images.Images.Count - 1;
                }
                List.Items.Add(item);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class TileViewColumn : GridColumn
    {
    }
}

namespace DevExpress.XtraGrid.Views.Tile
{

    public class TileItemElementAppearances
    {
        public TileItemElementAppearances()
        {
            Normal = new AppearanceObject();
        }

        public AppearanceObject Normal { get; private set; }
    }

    public class TileViewItemElement
    {
        public TileViewItemElement()
        {
            Appearance = new TileItemElementAppearances();
        }

        public GridColumn Column { get; set; }
        public string Text { get; set; }
        public DevExpress.XtraEditors.TileItemContentAlignment TextAlignment { get; set; }
        public DevExpress.XtraEditors.TileItemContentAlignment ImageAlignment { get; set; }
        public DevExpress.XtraEditors.TileItemImageScaleMode ImageScaleMode { get; set; }
        public DevExpress.XtraEditors.TileItemElementImageBorderMode ImageBorder { get; set; }
        public Size ImageSize { get; set; }
        public Point ImageLocation { get; set; }
        public TileItemElementAppearances Appearance { get; private set; }
    }

    public class TileViewOptionsTiles
    {
        public int RowCount { get; set; }
        public Orientation Orientation { get; set; }
        public Padding Padding { get; set; }
        public Padding ItemPadding { get; set; }
        public int IndentBetweenItems { get; set; }
        public Size ItemSize { get; set; }
        public bool HighlightFocusedTileOnGridLoad { get; set; }
        public bool ShowGroupText { get; set; }
    }

    public class TileViewAppearances
    {
        public TileViewAppearances()
        {
            ItemFocused = new AppearanceObject();
        }

        public AppearanceObject ItemFocused { get; private set; }
    }

    public class TileViewColumns
    {
        public GridColumn GroupColumn { get; set; }
        public GridColumn BackgroundImageColumn { get; set; }
    }

    public class TileViewItemClickEventArgs : EventArgs
    {
        public TileViewItemClickEventArgs(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }

    public delegate void TileViewItemClickEventHandler(object sender, TileViewItemClickEventArgs e);

    public class TileView : ItemListView
    {
        public TileView()
        {
            OptionsTiles = new TileViewOptionsTiles();
            Appearance = new TileViewAppearances();
            TileTemplate = new List<TileViewItemElement>();
            ColumnSet = new TileViewColumns();
            // OptionsTiles, ColumnSet and the template elements' layout settings are never read:
            // each row is one large-icon list item, not a DevExpress tile laid out from the
            // template.
            List.View = System.Windows.Forms.View.LargeIcon;
        }

        public event TileViewItemClickEventHandler ItemClick;
        public event TileViewItemClickEventHandler ItemRightClick;

        public TileViewOptionsTiles OptionsTiles { get; private set; }
        public TileViewAppearances Appearance { get; private set; }
        public List<TileViewItemElement> TileTemplate { get; private set; }
        public TileViewColumns ColumnSet { get; private set; }

        protected override GridColumn TextColumn
        {
            // Shows only the first non-image template column as the item text, while DevExpress
            // draws every template element.
            get { return TileTemplate.Select(e => e.Column).FirstOrDefault(c => c != null && !typeof(Image).IsAssignableFrom(c.ColumnType ?? typeof(object))); }
        }

        protected override GridColumn ImageColumn
        {
            get { return TileTemplate.Select(e => e.Column).FirstOrDefault(c => c != null && typeof(Image).IsAssignableFrom(c.ColumnType ?? typeof(object))); }
        }

        protected override void OnItemClick(int rowHandle, MouseEventArgs e)
        {
            var handler = e.Button == MouseButtons.Right ? ItemRightClick : ItemClick;
            if (handler != null) handler(this, new TileViewItemClickEventArgs(rowHandle));
        }

        public TileViewHitInfo CalcHitInfo(Point point)
        {
            var row = HitRow(point);
            return new TileViewHitInfo { HitPoint = point, RowHandle = row, InItem = row != GridControl.InvalidRowHandle };
        }
    }
}

namespace DevExpress.XtraGrid.Views.Tile.ViewInfo
{
    public class TileViewHitInfo
    {
        public Point HitPoint { get; internal set; }
        public int RowHandle { get; internal set; }
        public bool InItem { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Views.WinExplorer
{
    public enum WinExplorerViewStyle
    {
        Default = 0,
        ExtraLarge = 1,
        Large = 2,
        Medium = 3,
        Small = 4,
        List = 5,
        Tiles = 6,
        Content = 7
    }

    public class WinExplorerViewColumns
    {
        internal WinExplorerViewColumns(WinExplorerView view)
        {
            View = view;
        }

        public WinExplorerView View { get; private set; }
        public GridColumn TextColumn { get; set; }
        public GridColumn SmallImageColumn { get; set; }
    }

    public class WinExplorerViewOptionsView
    {
        public WinExplorerViewStyle Style { get; set; }
    }

    public class WinExplorerViewStyleOptions
    {
        public int ImageToTextIndent { get; set; }
        public int ItemWidth { get; set; }
    }

    public class WinExplorerViewOptionsViewStyles
    {
        public WinExplorerViewOptionsViewStyles()
        {
            Small = new WinExplorerViewStyleOptions();
        }

        public WinExplorerViewStyleOptions Small { get; private set; }
    }

    public class WinExplorerViewRow
    {
        public WinExplorerViewRow(int rowHandle, object rowKey)
        {
            RowHandle = rowHandle;
            RowKey = rowKey;
        }

        public int RowHandle { get; private set; }
        public object RowKey { get; private set; }
    }

    public class WinExplorerItemViewInfo
    {
        public WinExplorerItemViewInfo(WinExplorerViewRow row)
        {
            Row = row;
        }

        public WinExplorerViewRow Row { get; private set; }
    }

    public class WinExplorerViewItemClickEventArgs : EventArgs
    {
        public WinExplorerViewItemClickEventArgs(WinExplorerItemViewInfo itemInfo, MouseEventArgs mouseInfo)
        {
            ItemInfo = itemInfo;
            MouseInfo = mouseInfo;
        }

        public WinExplorerItemViewInfo ItemInfo { get; private set; }
        public MouseEventArgs MouseInfo { get; private set; }
    }

    public delegate void WinExplorerViewItemClickEventHandler(object sender, WinExplorerViewItemClickEventArgs e);

    public class WinExplorerView : ItemListView
    {
        public WinExplorerView()
        {
            ColumnSet = new WinExplorerViewColumns(this);
            OptionsView = new WinExplorerViewOptionsView();
            OptionsViewStyles = new WinExplorerViewOptionsViewStyles();
            // OptionsView.Style and OptionsViewStyles are never read: items always show as small
            // icons, whereas DevExpress lays them out by the chosen style.
            List.View = System.Windows.Forms.View.SmallIcon;
        }

        public event WinExplorerViewItemClickEventHandler ItemClick;

        public WinExplorerViewColumns ColumnSet { get; private set; }
        public WinExplorerViewOptionsView OptionsView { get; private set; }
        public WinExplorerViewOptionsViewStyles OptionsViewStyles { get; private set; }

        protected override GridColumn TextColumn
        {
            get { return ColumnSet.TextColumn; }
        }

        protected override GridColumn ImageColumn
        {
            get { return ColumnSet.SmallImageColumn; }
        }

        protected override void OnItemClick(int rowHandle, MouseEventArgs e)
        {
            var handler = ItemClick;
            if (handler != null) handler(this, new WinExplorerViewItemClickEventArgs(new WinExplorerItemViewInfo(new WinExplorerViewRow(rowHandle, GetRow(rowHandle))), e));
        }

        public WinExplorerViewHitInfo CalcHitInfo(Point point)
        {
            var row = HitRow(point);
            return new WinExplorerViewHitInfo { HitPoint = point, RowHandle = row, InItem = row != GridControl.InvalidRowHandle };
        }
    }
}

namespace DevExpress.XtraGrid.Views.WinExplorer.ViewInfo
{
    public class WinExplorerViewHitInfo
    {
        public Point HitPoint { get; internal set; }
        public int RowHandle { get; internal set; }
        public bool InItem { get; internal set; }
    }
}
