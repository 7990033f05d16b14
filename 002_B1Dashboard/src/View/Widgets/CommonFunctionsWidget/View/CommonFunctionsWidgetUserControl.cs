/*
 * Dashboard widget that shows CommonItem shortcuts as small icons in a DevExpress WinExplorer grid
 * and runs them on left click. A click opens either an SBO menu item or a universal function, each
 * on a background task. Right click opens an edit/remove menu, the header button adds a new item,
 * and drag and drop reorders items by renumbering Order. Every change edits _commonItems and then
 * calls LoadData, which binds a fresh sorted copy to the grid. LoadFromPersistentModel creates the
 * list and the header button, so it must run before anything that reads them, and
 * GetPersistentModel saves the list as JSON.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.WinExplorer;
using DevExpress.XtraGrid.Views.WinExplorer.ViewInfo;
using SBO.UI;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Model;

namespace B1Dashboard.View.Widgets.CommonFunctionsWidget.View
{
    public partial class CommonFunctionsWidgetUserControl : UserControl, IWidget
    {
        /// <summary>
        /// Key under which GetPersistentModel writes, and LoadFromPersistentModel reads, the JSON
        /// item list.
        /// </summary>
        internal const string SavedCommonItemsKeyword = "CommonItems";
        private PopupMenu _rightClickMenu;
        private CustomHeaderButton _headerButton;
        /// <summary>
        /// Master list of items; the grid only holds a sorted copy of it. The add, remove and move
        /// code keeps Order values at 0..Count-1 as long as they start out that way.
        /// </summary>
        private List<CommonItem> _commonItems;

        public CommonFunctionsWidgetUserControl()
        {
            // Must come first, because both setup methods use gridControl and winExplorerView,
            // which are created here.
            InitializeComponent();

            SetupExplorerAndGrid();

            SetupRightClickMenu();
        }

        private void SetupRightClickMenu()
        {
            // The popup menu needs a BarManager bound to this control before items can be linked
            // into it.
            var barManager = new BarManager {Form = this};

            _rightClickMenu = new PopupMenu { Manager = barManager };

            var editItem = new BarButtonItem { Caption = Translation.Edit };
            editItem.ItemClick += EditButton_ItemClick;

            var removeItem = new BarButtonItem { Caption = SBO.QuariFen.LRF.SboTranslation.Remove };
            removeItem.ItemClick += RemoveButton_ItemClick;

            // The order of the links sets the menu order: Edit, then Remove.
            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(editItem));
            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(removeItem));
        }

        private void SetupExplorerAndGrid()
        {
            // Columns bind by field name to CommonItem.Caption and to the computed
            // CommonItem.Icon.
            var caption = new GridColumn {FieldName = "Caption"};
            var icon = new GridColumn {FieldName = "Icon"};
            winExplorerView.Columns.Add(icon);
            winExplorerView.Columns.Add(caption);

            winExplorerView.ColumnSet.TextColumn = caption;
            winExplorerView.ColumnSet.SmallImageColumn = icon;

            // Set the view appearance as small icons with a text label
            winExplorerView.OptionsView.Style = WinExplorerViewStyle.Small;
            winExplorerView.OptionsViewStyles.Small.ImageToTextIndent = 5;
            winExplorerView.OptionsViewStyles.Small.ItemWidth = 170;

            // Set the view functionality
            winExplorerView.OptionsBehavior.Editable = false;
            winExplorerView.OptionsSelection.AllowMarqueeSelection = false;
            winExplorerView.OptionsSelection.MultiSelect = false;
            winExplorerView.ItemClick += WinExplorerView_ItemClick;

            // AllowDrop, the two drag handlers and the mouse handlers below together reorder items
            // inside this one grid.
            winExplorerView.GridControl.AllowDrop = true;
            winExplorerView.GridControl.DragOver += GridControlDragOver;
            winExplorerView.GridControl.DragDrop += GridControlDragDrop;

            winExplorerView.MouseDown += WinExplorerViewMouseDown;
            winExplorerView.MouseMove += WinExplorerViewMouseMove;
        }

        private void WinExplorerViewMouseDown(object sender, MouseEventArgs e)
        {
            // Cleared first, so a press on empty space or with a modifier key cancels any pending
            // drag.
            _downHitInfo = null;
            WinExplorerViewHitInfo hitInfo = winExplorerView.CalcHitInfo(new Point(e.X, e.Y));

            if (ModifierKeys != Keys.None)
                return;
            // Only a plain left press on a real item, not the new-item row, arms a drag.
            if (e.Button == MouseButtons.Left && hitInfo.InItem && hitInfo.RowHandle != GridControl.NewItemRowHandle)
                _downHitInfo = hitInfo;
        }

        /// <summary>
        /// Performs a Drag and Drop operation
        /// </summary>
        private void WinExplorerViewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _downHitInfo != null)
            {
                // The drag starts only once the pointer leaves a system drag-size box centred on
                // the press point. With a 4x4 size and a press at (100,50), the box covers x
                // 98..101 and y 48..51, so moving to (102,50) starts the drag.
                Size dragSize = SystemInformation.DragSize;
                var dragRect = new Rectangle(
                    new Point(_downHitInfo.HitPoint.X - dragSize.Width/2, _downHitInfo.HitPoint.Y - dragSize.Height/2),
                    dragSize);

                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    // The hit info itself is the drag payload, which the drop handlers read back
                    // by type. DoDragDrop returns only after the drop ends, and clearing
                    // afterwards stops the same press from starting a second drag.
                    winExplorerView.GridControl.DoDragDrop(_downHitInfo, DragDropEffects.All);
                    _downHitInfo = null;
                }
            }
        }

        private void GridControlDragOver(object sender, DragEventArgs e)
        {
            // Data of any other type leaves the Effect unchanged, so only drags from this view are
            // accepted.
            if (e.Data.GetDataPresent(typeof (WinExplorerViewHitInfo)))
            {
                var dragHitInfo = e.Data.GetData(typeof (WinExplorerViewHitInfo)) as WinExplorerViewHitInfo;
                if (dragHitInfo == null) return;

                // Drag event coordinates are in screen space, so they must be made client-relative
                // before hit testing.
                Point pt = gridControl.PointToClient(new Point(e.X, e.Y));
                WinExplorerViewHitInfo hitInfo = winExplorerView.CalcHitInfo(pt);
                // A move is allowed only onto a different real item.
                if (hitInfo.InItem && hitInfo.RowHandle != dragHitInfo.RowHandle &&
                    hitInfo.RowHandle != GridControl.NewItemRowHandle)
                    e.Effect = DragDropEffects.Move;
                else
                    e.Effect = DragDropEffects.None;
            }
        }

        private void GridControlDragDrop(object sender, DragEventArgs e)
        {
            var dragHitInfo = e.Data.GetData(typeof (WinExplorerViewHitInfo)) as WinExplorerViewHitInfo;
            var pt = new Point(e.X, e.Y);
            WinExplorerViewHitInfo lvhi = winExplorerView.CalcHitInfo(gridControl.PointToClient(pt));
            // A missing payload aborts the drop. The target row is not checked here; MoveRow
            // rejects handles that do not map to an item.
            if (dragHitInfo == null) return;
            int sourceRow = dragHitInfo.RowHandle;
            int targetRow = lvhi.RowHandle;

            MoveRow(sourceRow, targetRow);
        }

        private void MoveRow(int sourceRow, int targetRow)
        {
            // Row handles index the sorted list bound by LoadData, so GetRow yields the CommonItem
            // shown at that position.
            var sourceItem = winExplorerView.GetRow(sourceRow) as CommonItem;
            var targetItem = winExplorerView.GetRow(targetRow) as CommonItem;
            if (sourceItem == null || targetItem == null) return;

            var sourceOrder = sourceItem.Order;
            var targetOrder = targetItem.Order;

            // Moving up shifts the items in between down one place. With Orders 0..4, dragging
            // Order 4 onto Order 1 turns 1,2,3 into 2,3,4 and the dragged item becomes 1.
            if (sourceOrder > targetOrder)
            {
                // Increase the order with 1 if it was between
                foreach (var item in _commonItems.Where(x => x.Order >= targetOrder && x.Order < sourceOrder).ToList())
                {
                    item.Order++;
                }
            }
            else
            {
                // Decrease the order with 1 if it was between
                foreach (var item in _commonItems.Where(x => x.Order <= targetOrder && x.Order > sourceOrder).ToList())
                {
                    item.Order--;
                }
            }

            // Both ranges leave out sourceOrder, so the dragged item is renumbered only here.
            sourceItem.Order = targetOrder;

            // The grid holds a sorted copy, so new Orders appear only after a rebind.
            LoadData();
        }

        private void RemoveButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            int[] selectedRows = winExplorerView.GetSelectedRows();

            // MultiSelect is off, so at most one row is selected; the first entry is taken as the
            // clicked item, or the row the menu was opened on when the selection is empty.
            int sourceRow = selectedRows.Length > 0 ? selectedRows[0] : _menuRowHandle;
            // A handle that maps to no item, such as the initial invalid handle, makes Remove do
            // nothing.
            var commonItem = winExplorerView.GetRow(sourceRow) as CommonItem;
            if (commonItem == null) return;

            if (MessageBox.Show(string.Format(Translation.AreYouSureYouWishToRemove, commonItem.Caption),
                Translation.ConfirmRemove, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Items after the removed one move up to close the gap. Removing Order 1 from 0..3
                // turns 2,3 into 1,2.
                _commonItems.Remove(commonItem);
                // Update sort order if it was below the removed item
                foreach (var item in _commonItems.Where(x => x.Order > commonItem.Order).ToList())
                {
                    item.Order--;
                }

                LoadData();
            }
        }

        private void EditButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            var selectedRows = winExplorerView.GetSelectedRows();

            // Same row choice as Remove: the selected row, otherwise the row the menu was opened
            // on.
            var sourceRow = selectedRows.Length > 0 ? selectedRows[0] : _menuRowHandle;
            var commonItem = winExplorerView.GetRow(sourceRow) as CommonItem;
            if (commonItem == null) return;

            // An existing item's Order is not -1, so OpenCommonItemAddEdit only rebinds instead of
            // appending it again.
            OpenCommonItemAddEdit(commonItem);
        }


        /// <summary>
        /// Gets or sets the widget identifier.
        /// </summary>
        /// <value>The widget identifier.</value>
        public string WidgetIdentifier { get; set; }

        /// <summary>
        /// Gets the type of the widget.
        /// </summary>
        /// <value>The type of the widget.</value>
        public WidgetType WidgetType
        {
            get { return WidgetType.CommonFunctions; }
        }

        /// <summary>
        /// Gets the get user control.
        /// </summary>
        /// <value>The get user control.</value>
        public UserControl GetUserControl
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the model which should be saved in the database.
        /// </summary>
        /// <returns>WidgetAdditionalData.</returns>
        public WidgetAdditionalData GetPersistentModel()
        {
            var additionalData = new WidgetAdditionalData();

            // The whole list, including each Order, is stored as a single JSON string.
            string serialized = JsonController.CreateJsonFromObject(_commonItems);

            additionalData.AddOrUpdate(SavedCommonItemsKeyword, serialized);

            return additionalData;
        }

        /// <summary>
        /// Loads the widget from given model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="document"></param>
        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            // The button reference is kept so Document_CustomButtonClick can tell it apart from
            // the document's other header buttons.
            _headerButton = new CustomHeaderButton
            {
                Appearance = {ForeColor = Color.Gray},
                Caption = Translation.AddShortcut
            };
            document.CustomHeaderButtons.Add(_headerButton);

            document.CustomButtonClick += Document_CustomButtonClick;

            // Starting with an empty list means a missing or blank saved value gives an empty
            // widget rather than a null list.
            _commonItems = new List<CommonItem>();
            // Load the common items
            string serialized = model.Get(SavedCommonItemsKeyword, string.Empty);
            if (!string.IsNullOrWhiteSpace(serialized))
            {
                // Stored Order values are used as they are, without renumbering.
                _commonItems = JsonController.DeserializeObject<List<CommonItem>>(serialized);
            }

            LoadData();
        }

        private void LoadData()
        {
            // Row handles in the grid follow this Order-sorted copy, not the order of
            // _commonItems.
            gridControl.DataSource = _commonItems.OrderBy(x => x.Order).ToList();
        }

        private void Document_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            if (e.Button == _headerButton)
            {
                // Order -1 marks the item as new for OpenCommonItemAddEdit. It starts as a
                // menu-item shortcut with an empty caption and target.
                OpenCommonItemAddEdit(new CommonItem("", -1, CommonItemTargetType.MenuItem, "", "*icon*"));
            }
        }

        private void OpenCommonItemAddEdit(CommonItem commonItem)
        {
            var addEditCommonItemForm = new AddEditCommonItemForm(commonItem);

            // Cancelling leaves the list unchanged.
            if (addEditCommonItemForm.ShowDialog() == DialogResult.OK)
            {
                // A new item is appended at Count, which is one past the highest Order when Orders
                // run 0..Count-1: with three items at 0..2 it gets 3.
                if (addEditCommonItemForm.CommonItem.Order == -1)
                {
                    // Add new
                    addEditCommonItemForm.CommonItem.Order = _commonItems.Count;
                    _commonItems.Add(addEditCommonItemForm.CommonItem);
                }

                LoadData();
            }
        }


        /// <summary>
        /// Will be executed when a 'RefreshFinished'-event is received
        /// </summary>
        public void RefreshData()
        {
        }


        /// <summary>
        /// Handles the ItemClick event of the View control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraGrid.Views.WinExplorer.WinExplorerViewItemClickEventArgs" /> instance containing the event data.</param>
        private void WinExplorerView_ItemClick(object sender, WinExplorerViewItemClickEventArgs e)
        {
            // A left click launches the item, and a right click opens the edit/remove menu.
            if (e.MouseInfo.Button == MouseButtons.Left)
            {
                // RowKey is the bound CommonItem for the clicked row.
                var commonItem = e.ItemInfo.Row.RowKey as CommonItem;
                if (commonItem == null) return;

                switch (commonItem.TargetType)
                {
                    case CommonItemTargetType.MenuItem:

                        // Existence is checked before the menu item is fetched; an unknown or
                        // disabled target shows a message instead of running.
                        if (B1MenuItem.ExistMenuItem(commonItem.Target))
                        {
                            var menuItem = B1MenuItem.GetMenuItem(commonItem.Target);
                            if (menuItem.Enabled)
                            {
                                // Activation runs on a background task, so the click handler
                                // returns at once.
                                Task.Factory.StartNew(() => B1MenuItem.ActivateMenuItem(commonItem.Target));
                            }
                            else
                            {
                                MessageBox.Show(string.Format(Translation.MenuitemIsNotEnabledAtThisTime,
                                    menuItem.String.Replace("&", "")));
                            }
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Translation.MenuitemNotFound, commonItem.Target));
                        }

                        break;
                    case CommonItemTargetType.UniversalFunction:
                        // A null configuration means no universal function exists for this code,
                        // and the user is told so.
                        var universalFunctionConfiguration = ConfigurationController.GetConfiguration(commonItem.Target);
                        if (universalFunctionConfiguration != null)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                // The arguments are built inside the task, so B1Form.ActiveForm is
                                // read when the task runs; it serves as the current form, the
                                // previous form and the event's form type, with an empty form
                                // stack.
                                var eventArgs = new FunctionActivationArguments(commonItem.Target)
                                {
                                    AddOnData = SBO.QuariFen.Addon.AddonData,
                                    CommonEvent =
                                        new CommonEventObject(true, 0, 0, B1Form.ActiveForm.TypeEx, "",
                                            null),
                                    CurrentForm = B1Form.ActiveForm,
                                    FormStack = new Stack<B1Form>(),
                                    PreviousForm = B1Form.ActiveForm
                                };

                                UniversalFunctions.Module.ExecuteUniversalFunction(commonItem.Target, eventArgs);
                            });
                        }
                        else
                        {
                            MessageBox.Show(string.Format(Translation.UniversalFunctionWithCodeNotFound,
                                commonItem.Target));
                        }
                        break;
                    default:
                        // Any TargetType other than the two handled values throws.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (e.MouseInfo.Button == MouseButtons.Right)
            {
                // The click location is made screen-relative for the popup. The row handle is
                // stored so Edit and Remove can find the item when no row is selected.
                var point = gridControl.PointToScreen(e.MouseInfo.Location);
                _menuRowHandle = e.ItemInfo.Row.RowHandle;
                _rightClickMenu.ShowPopup(point);
            }

            //Reset view
            winExplorerView.ColumnSet.View.SelectRow(-1);
            winExplorerView.ColumnSet.View.UnselectRow(e.ItemInfo.Row.RowHandle);
            winExplorerView.ClearSelection();
        }

        /// <summary>
        /// Set only by a plain left press on an item, and cleared when a drag starts or a new press
        /// begins.
        /// </summary>
        private WinExplorerViewHitInfo _downHitInfo;
        /// <summary>
        /// Starts as an invalid handle, so Edit or Remove run with no selection and no right click
        /// find no item and return.
        /// </summary>
        private int _menuRowHandle = GridControl.InvalidRowHandle;
    }

}
