/*
 * Lists the available widgets as tiles grouped by category and reports which one the user
 * selected. On the control's Load event, the data source is set first and the tile layout second,
 * because the layout looks up grid columns by property name and those columns come from the bound
 * WidgetDefinition data. Each step catches its own exceptions and shows them through
 * Addon.ShowError on a separate task. A failure therefore leaves the control empty or unstyled
 * rather than throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.Model;
using Elderix.Utilities;
using SBO.QuariFen;
using DevExpress.XtraGrid.Views.Tile;
using B1Dashboard.Properties;

namespace B1Dashboard.View
{
    public partial class AddNewWidgetFormUserControl : UserControl
    {
        public AddNewWidgetFormUserControl()
        {
            InitializeComponent(); 
        }

        public WidgetDefinition GetSelectedWidget()
        {
            try
            {
                // If several rows are selected, only the first handle is used. The as cast gives
                // null when the row is not a WidgetDefinition.
                var selectedRows = tileView.GetSelectedRows();

                if (selectedRows.Length != 0)
                {
                    var selectedRowHandle = selectedRows.First();
                    return tileView.GetRow(selectedRowHandle) as WidgetDefinition;
                }
            }
            catch (Exception exception)
            {
                // The error is shown from a new task, so this method returns null without waiting
                // for the message.
                Task.Factory.StartNew(() => Addon.ShowError(exception));
            }

            return null;
        }

        private void AddWidgetControlLoad(object sender, EventArgs e)
        {
            LoadData();
            SetupView(); 
        }

        private void SetupView()
        {
            try
            {
                // EndUpdate sits in finally, so the view leaves update mode even if a column
                // lookup throws partway through.
                tileView.BeginUpdate();
                tileView.Appearance.ItemFocused.BorderColor = System.Drawing.Color.Maroon;
                tileView.Appearance.ItemFocused.BackColor = System.Drawing.Color.LightGray; 
                tileView.OptionsTiles.RowCount = 3;
                tileView.OptionsTiles.Orientation = Orientation.Vertical;
                tileView.OptionsTiles.Padding = new Padding(20);
                tileView.OptionsTiles.ItemPadding = new Padding(10);
                tileView.OptionsTiles.IndentBetweenItems = 20;
                tileView.OptionsTiles.ItemSize = new System.Drawing.Size(200, 220);
                tileView.OptionsTiles.HighlightFocusedTileOnGridLoad = true;

                // Each tile gets two elements. The caption is centered, and the image is zoomed to
                // fit 180 by 180 from the top left corner of the 200 by 220 tile.
                var tileTextRow = new TileViewItemElement();
                var tileImageRow = new TileViewItemElement();
                tileView.TileTemplate.Add(tileTextRow);
                tileView.TileTemplate.Add(tileImageRow);

                tileTextRow.Column = tileView.Columns[StaticReflection.GetMemberName<WidgetDefinition>(null, x => x.Caption)];
				tileTextRow.TextAlignment = DevExpress.XtraEditors.TileItemContentAlignment.MiddleCenter;
                tileImageRow.Column = tileView.Columns[StaticReflection.GetMemberName<WidgetDefinition>(null, x => x.Image)];
                tileImageRow.ImageSize = new System.Drawing.Size(180, 180);
                tileImageRow.ImageAlignment = DevExpress.XtraEditors.TileItemContentAlignment.TopLeft;
				tileImageRow.ImageScaleMode = DevExpress.XtraEditors.TileItemImageScaleMode.ZoomInside;
				tileImageRow.ImageLocation = new System.Drawing.Point(0,0);
                // Grouping on WidgetCategory puts the tiles into one group per category value.
                tileView.ColumnSet.GroupColumn = tileView.Columns[StaticReflection.GetMemberName<WidgetDefinition>(null, x => x.WidgetCategory)];
            }
            catch (Exception exception)
            {
                Task.Factory.StartNew(() => Addon.ShowError(exception));
            }
            finally
            {
                tileView.EndUpdate();
            }
        }

        private void LoadData()
        {
            try
            {
                var widgetsController = new AvailableWidgetsController();
                gridControlWidgets.DataSource = widgetsController.GetAvailableWidgets(withStateWidgets:true);
            }
            catch (Exception exception)
            {
                Task.Factory.StartNew(() => Addon.ShowError(exception));
            }
        }
    }
}
