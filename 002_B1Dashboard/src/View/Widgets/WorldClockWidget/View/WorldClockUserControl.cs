/*
 * Shows clocks as tiles in a DevExpress tile view and lets the user add, edit, remove and
 * drag-reorder them. Each tile binds a ClockItem's caption, computed time and flag image. After
 * construction the host must call LoadFromPersistentModel. It fills _clockItems from saved JSON or
 * the defaults and wires the header button, and every edit path depends on that list. Each change
 * adjusts Order values on the live list and then calls LoadData, which rebinds a sorted copy. A
 * timer refreshes the tiles so the times advance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.WorldClockWidget.Model;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Tile.ViewInfo;
using Shared.Control;

namespace B1Dashboard.View.Widgets.WorldClockWidget.View
{
    public class WorldClockUserControl : UserControl, IWidget
    {
        /// <summary>
        /// Key under which the serialized clock list is stored in, and read back from, the widget's
        /// additional data.
        /// </summary>
        private const string SavedWorldClocksKeyword = "WorldClocks";

        private PopupMenu _rightClickMenu;
        private CustomHeaderButton _headerButton;

        /// <summary>
        /// The live list that persistence, add, remove and move all work on. It stays null until
        /// LoadFromPersistentModel runs. Its Order values decide tile position, not its list order.
        /// </summary>
        private List<ClockItem> _clockItems;

        /// <summary>
        /// InitializeComponent must run first, because the later setup steps use the gridControl
        /// and tileView it creates.
        /// </summary>
        public WorldClockUserControl()
        {
            InitializeComponent();
            SetupTileView();
            SetupRightClickMenu();
            SetupClockUpdateTimer();
        }
        /// <summary>
        /// Rebinding every 10 seconds makes the tile view re-read each item's Clock getter. A
        /// displayed time can therefore lag real time by up to about 10 seconds.
        /// </summary>
        private void SetupClockUpdateTimer()
        {
            _timer = new Timer
            {
                Interval = (int)TimeSpan.FromSeconds(10).TotalMilliseconds
            };
            _timer.Start();
            _timer.Tick += _timer_Tick;
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            tileView.RefreshData();
        }

        /// <summary>
        /// Sets up the settings of the tile view.
        /// </summary>
        private void SetupTileView()
        {
            tileView.OptionsTiles.Orientation = Orientation.Vertical;
            tileView.OptionsTiles.ItemSize = new Size(145, 60);
            tileView.OptionsTiles.Padding = new Padding(0);
            tileView.OptionsTiles.ShowGroupText = false;

            // Columns bind by FieldName to ClockItem properties. Clock and FlagIcon are read-only
            // getters computed at bind time, not stored values.
            var caption = new TileViewColumn
            {
                FieldName = "Caption",
                Name = "Caption",
                Visible = true,
                VisibleIndex = 1
            };
            var time = new TileViewColumn
            {
                FieldName = "Clock",
                Name = "Caption",
                Visible = true,
                VisibleIndex = 2
            };
            var flag = new TileViewColumn
            {
                FieldName = "FlagIcon",
                Name = "FlagIcon",
                Visible = true,
                VisibleIndex = 3
            };

            // The columns must be in the view before the tile elements below can reference them.
            tileView.Columns.AddRange(
                new GridColumn[] { caption, time, flag }
                );

            // Configure tile view layout
            var captionTemplate = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement
            {
                Column = caption,
                Text = "colCaption",
                TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopLeft
            };
            // FontSizeDelta enlarges the text relative to the base font. The time element uses a
            // larger delta, so it is the most prominent text on the tile.
            captionTemplate.Appearance.Normal.FontSizeDelta = 5;
            var timeTemplate = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement
            {
                Column = time,
                Text = "colTime",
                TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopCenter,
            };
            timeTemplate.Appearance.Normal.FontSizeDelta = 7;
            var flagTemplate = new DevExpress.XtraGrid.Views.Tile.TileViewItemElement
            {
                Column = flag,
                Text = "colFlag",
                TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft,
                ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.BottomLeft,
                ImageBorder = DevExpress.XtraEditors.TileItemElementImageBorderMode.Image,

            };

            // The three elements are laid out inside every tile, placed by their alignments:
            // caption top-left, time top-center, flag bottom-left.
            tileView.TileTemplate.Add(captionTemplate);
            tileView.TileTemplate.Add(timeTemplate);
            tileView.TileTemplate.Add(flagTemplate);

            // Subscribe to grid control drag and drop events
            gridControl.AllowDrop = true;
            // A drag starts in TileViewMouseMove, is accepted or refused in GridControlDragOver
            // and is applied in GridControlDragDrop.
            gridControl.DragOver += GridControlDragOver;
            gridControl.DragDrop += GridControlDragDrop;

            // Subscribe to grid control mouse events
            tileView.MouseDown += TileViewMouseDown;
            tileView.MouseMove += TileViewMouseMove;

            // Subscribe to the event when a tile item gets right clicked.
            tileView.ItemRightClick += TileView_ItemRightClick;
        }

        void TileView_ItemRightClick(object sender, DevExpress.XtraGrid.Views.Tile.TileViewItemClickEventArgs e)
        {
            // The menu acts on the selected row, so the clicked tile is selected first; else Edit
            // and Remove would work on the earlier selection.
            tileView.ClearSelection();
            tileView.FocusedRowHandle = e.RowHandle;
            tileView.SelectRow(e.RowHandle);
            _rightClickMenu.ShowPopup(MousePosition);
        }

        public string WidgetIdentifier { get; set; }

        public WidgetType WidgetType
        {
            get { return WidgetType.WorldClokcs; }
        }

        public UserControl GetUserControl
        {
            get { return this; }
        }

        /// <summary>
        /// Serializes the whole list, including each Order, to JSON under SavedWorldClocksKeyword.
        /// The control relies on _clockItems having been set by LoadFromPersistentModel.
        /// </summary>
        public WidgetAdditionalData GetPersistentModel()
        {
            var model = new WidgetAdditionalData();

            string serializedClocks = JsonController.CreateJsonFromObject(_clockItems);
            model.AddOrUpdate(SavedWorldClocksKeyword, serializedClocks);
            return model;
        }

        /// <summary>
        /// Called by the host once a document exists. It adds the "add clock" header button, hooks
        /// the document's button clicks and fills _clockItems before binding.
        /// </summary>
        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            // Add header button for adding new clocks
            _headerButton = new CustomHeaderButton
                                {
                                    Appearance =
                                        {
                                            ForeColor = Color.Gray
                                        },
                                    Caption = IXVONIX.Translation.AddClock
                                };
            // The document's CustomButtonClick handler compares e.Button against _headerButton, so
            // other header buttons are ignored.
            document.CustomHeaderButtons.Add(_headerButton);
            document.CustomButtonClick += Document_CustomButtonClick;

            // Deserialize items
            _clockItems = new List<ClockItem>();
            // A missing or whitespace-only saved value falls back to the seven default clocks. A
            // saved empty JSON array is not blank, so it deserializes to an empty list instead.
            string serializedClocks = model.Get(SavedWorldClocksKeyword, string.Empty);
            if (!string.IsNullOrWhiteSpace(serializedClocks))
            {
                // Deserialize clocks if there are any saved
                _clockItems = JsonController.DeserializeObject<List<ClockItem>>(serializedClocks);
            }
            else
            {
                // Add default clocks otherwise
                _clockItems = new Control.DefaultClocksController().GetDefaultClocks();
            }

            LoadData();
        }

        /// <summary>
        /// Order -1 marks the new item as unsaved. OpenClockItemAddEdit then gives it the next free
        /// position.
        /// </summary>
        private void Document_CustomButtonClick(object sender, ButtonEventArgs e)
        {
            if (e.Button == _headerButton)
            {
                OpenClockItemAddEdit(new ClockItem(string.Empty, -1, string.Empty, string.Empty));
            }
        }

        /// <summary>
        /// Sets up the right click tile view popup menu and related events.
        /// </summary>
        private void SetupRightClickMenu()
        {
            // Create a bar manager
            var mngr = new BarManager();
            // The popup menu needs a BarManager tied to this control before it can be shown.
            mngr.BeginInit();
            mngr.Form = this;
            mngr.EndInit();

            // Create the menu
            _rightClickMenu = new PopupMenu { Manager = mngr };

            var edit = new BarButtonItem { Caption = IXVONIX.Translation.Edit };
            var remove = new BarButtonItem { Caption = SBO.QuariFen.LRF.SboTranslation.Remove };

            edit.ItemClick += EditButton_ItemClick;
            remove.ItemClick += RemoveButton_ItemClick;

            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(edit));
            _rightClickMenu.LinksPersistInfo.Add(new LinkPersistInfo(remove));
        }

        /// <summary>
        /// Acts on the first selected row, which TileView_ItemRightClick sets to the clicked tile.
        /// </summary>
        private void RemoveButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            int row = tileView.GetSelectedRows()[0];
            var clockItem = tileView.GetRow(row) as ClockItem;
            if (clockItem == null)
                return;

            if (MessageBox.Show(string.Format(IXVONIX.Translation.AreYouSureYouWishToRemove, clockItem.Caption), IXVONIX.Translation.ConfirmRemove, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _clockItems.Remove(clockItem);
                // Closes the gap left by the removed item. For example, removing order 2 from 0..6
                // turns orders 3..6 into 2..5.
                foreach (var item in _clockItems.Where(x => x.Order > clockItem.Order).ToList())
                {
                    item.Order--;
                }
                LoadData();
            }
        }

        /// <summary>
        /// Opens the dialog on the existing ClockItem instance, so any change the dialog makes to
        /// it lands in _clockItems directly.
        /// </summary>
        private void EditButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            int row = tileView.GetSelectedRows()[0];
            var clockItem = tileView.GetRow(row) as ClockItem;
            if (clockItem == null)
                return;

            OpenClockItemAddEdit(clockItem);
        }

        /// <summary>
        /// Only a confirmed dialog changes anything. If the returned item's Order is still -1, it
        /// is added at the end: with seven clocks ordered 0..6 it gets order 7. Otherwise the item
        /// is already in the list and is only rebound.
        /// </summary>
        private void OpenClockItemAddEdit(ClockItem clockItem)
        {
            var frm = new AddEditClockItemForm(clockItem);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (frm.ClockItem.Order == -1)
                {
                    frm.ClockItem.Order = _clockItems.Count;
                    _clockItems.Add(frm.ClockItem);
                }
                LoadData();
            }
        }

        /// <summary>
        /// Public entry point for the host to rebind the tiles from _clockItems.
        /// </summary>
        public void RefreshData()
        {
            LoadData();
        }

        /// <summary>
        /// Loads the data into the view.
        /// </summary>
        private void LoadData()
        {
            gridControl.BeginUpdate();
            gridControl.DataSource = null;
            // The source is a sorted list built from the live list on each load, so the grid sees
            // changed orders when it rebinds.
            gridControl.DataSource = _clockItems.OrderBy(x => x.Order).ToList();
            gridControl.EndUpdate();
        }

        #region Drag and drop tile
        /// <summary>
        /// Hit info from a left-button press on a tile, with no modifier keys held. It is null when
        /// no drag can start, and it is cleared once the drag begins.
        /// </summary>
        DevExpress.XtraGrid.Views.Tile.ViewInfo.TileViewHitInfo _downHitInfo;
        private Timer _timer;

        private void TileViewMouseDown(object sender, MouseEventArgs e)
        {
            _downHitInfo = null;
            var ehi = tileView.CalcHitInfo(new Point(e.X, e.Y));
            // Any held modifier key cancels recording, so Ctrl- or Shift-clicks never start a
            // drag.
            if (ModifierKeys != Keys.None) return;
            if (e.Button == MouseButtons.Left && ehi.InItem && ehi.RowHandle != GridControl.InvalidRowHandle)
            {
                _downHitInfo = ehi;
            }
        }

        private void TileViewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                // The drag starts only after the pointer leaves a SystemInformation.DragSize
                // rectangle centred on the press point. This keeps small movements during a click
                // from starting a drag.
                Rectangle dragRect = new Rectangle(new Point(_downHitInfo.HitPoint.X - dragSize.Width / 2,
                    _downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);
                if (!dragRect.Contains(new Point(e.X, e.Y)))
                {
                    // The hit info itself is the drag payload, which the DragOver and DragDrop
                    // handlers read back by its type.
                    tileView.GridControl.DoDragDrop(_downHitInfo, DragDropEffects.All);
                    _downHitInfo = null;
                }
            }
        }

        /// <summary>
        /// Allows Move only over a different, valid tile. Other positions get None, so dropping on
        /// the source tile or on empty space is refused.
        /// </summary>
        private void GridControlDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TileViewHitInfo)))
            {
                var sourceHi = e.Data.GetData(typeof(TileViewHitInfo)) as TileViewHitInfo;
                if (sourceHi == null)
                    return;

                var targetHi = tileView.CalcHitInfo(gridControl.PointToClient(new Point(e.X, e.Y)));

                if (targetHi.InItem && targetHi.RowHandle != sourceHi.RowHandle && targetHi.RowHandle != GridControl.InvalidRowHandle)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Row handles come from the hit info. MoveRow does nothing when either row does not yield
        /// a ClockItem.
        /// </summary>
        private void GridControlDragDrop(object sender, DragEventArgs e)
        {
            var sourceHi = e.Data.GetData(typeof(TileViewHitInfo)) as TileViewHitInfo;
            var targetHi = tileView.CalcHitInfo(gridControl.PointToClient(new Point(e.X, e.Y)));
            if (sourceHi == null)
                return;

            int sourceRow = sourceHi.RowHandle;
            int targetRow = targetHi.RowHandle;

            MoveRow(sourceRow, targetRow);
        }

        /// <summary>
        /// Moves the dragged item to the target's position and shifts the items in between by one.
        /// </summary>
        private void MoveRow(int sourceRow, int targetRow)
        {
            // Check items are valid
            var item = tileView.GetRow(sourceRow) as ClockItem;
            var targetItem = tileView.GetRow(targetRow) as ClockItem;
            if (item == null || targetItem == null)
                return;

            // Save the order numbers
            int sourceOrder = item.Order;
            int targetOrder = targetItem.Order;

            // Shift all the item order places between sourceOrder and targetOrder by one, this means,
            // that this will make place for our new position
            if (sourceOrder > targetOrder)
            {
                // Moving up: the dragged item at order 5 dropped on order 2 pushes orders 2..4 to
                // 3..5, and the dragged item takes order 2.
                foreach (var i in _clockItems.Where(x => x.Order >= targetOrder && x.Order < sourceOrder).ToList())
                {
                    i.Order++;
                }
            }
            else
            {
                // Moving down: the dragged item at order 1 dropped on order 4 pulls orders 2..4 to
                // 1..3, and the dragged item takes order 4.
                foreach (var i in _clockItems.Where(x => x.Order <= targetOrder && x.Order > sourceOrder).ToList())
                {
                    i.Order--;
                }
            }

            // Set the dragged item's order to the previous target order
            item.Order = targetOrder;

            // Apply changes
            LoadData();
        }

        #endregion

        /// <summary>
        /// Stops the timer before disposing it, so no Tick handler reaches the tile view while it
        /// is being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates the grid with the tile view as its main view, docked to fill the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.tileView = new DevExpress.XtraGrid.Views.Tile.TileView();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.tileView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(1000, 635);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.tileView});
            // 
            // tileView
            // 
            this.tileView.GridControl = this.gridControl;
            this.tileView.Name = "tileView";
            // 
            // WorldClockUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Name = "WorldClockUserControl";
            this.Size = new System.Drawing.Size(1000, 635);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tileView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Tile.TileView tileView;
    }
}
