/*
 * Hosts a DevExpress widget view laid out as a 20×20 table and keeps, in _widgets, the Widget
 * records behind its documents. Each document is tied to its record by a ControlName equal to the
 * record's LayoutGuid. AddWidget looks up the widget's definition, finds the first free block of
 * cells for its span and adds a document. The view then raises QueryControl, which builds the
 * widget's user control and loads its saved configuration. GetLayout and GetWidgetsToPersist turn
 * the current state into a Base64 layout and a widget list, RestoreControls followed by
 * RestoreLayout rebuild it, and a timer periodically calls RefreshData on every widget control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.Model;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraEditors;
using Shared.Model;
using DialogResult = System.Windows.Forms.DialogResult;
using SBO.Logging;
using Widget = B1Dashboard.Model.Widget;

namespace B1Dashboard.View.Framework
{
    public class WidgetAreaDocumentManager : XtraUserControl
    {
        /// <summary>
        /// Created anew by each AddWidget call and also used by widgetView_QueryControl, so
        /// controls can only be built after AddWidget has run at least once.
        /// </summary>
        private AvailableWidgetsController _availableWidgetsController;
        /// <summary>
        /// Replaced on every StartRefreshTimer call; it is stopped there and again when the window
        /// handle is destroyed.
        /// </summary>
        private Timer _autoRefreshTimer;

        /// <summary>
        /// Side length of the square placement grid: RestoreLayout creates this many star-sized
        /// columns and rows, and FindBestLocationForNewWidget scans the same range.
        /// </summary>
        private const int WidgetColumnAndRowCount = 20;

        private IContainer components;
        private DocumentManager documentManager;
        private WidgetView widgetView;

        /// <summary>
        /// Records added through AddWidget; widgetView_QueryControl looks a document's record up
        /// here by LayoutGuid, and GetWidgetsToPersist falls back to it for documents without an
        /// IWidget control.
        /// </summary>
        private readonly List<Widget> _widgets = new List<Widget>();
        
        public WidgetAreaDocumentManager()
        {
            InitializeComponent();

            widgetView.UseLoadingIndicator = DefaultBoolean.True;
            
            widgetView.DocumentClosing += WidgetView_DocumentClosing;
            widgetView.PopupMenuShowing += WidgetView_PopupMenuShowing;
        }

        private void WidgetView_DocumentClosing(object sender, DocumentCancelEventArgs e)
        {
            // Answering No sets Cancel, so the document stays open; any other answer lets the
            // close go ahead.
            var shouldRemoveWidget = MessageBox.Show(Translation.AreYouSureYouWantToCloseThisWidget, Translation.ConfirmRemoval, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (shouldRemoveWidget == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// For a document whose control implements IWidget, a fresh Widget is built from the
        /// document's ControlName and the control's current type, identifier and serialized model.
        /// Otherwise the record stored by AddWidget is reused as it is, and a document with neither
        /// is left out. Any exception yields an empty list.
        /// </summary>
        public List<Widget> GetWidgetsToPersist()
        {
            try
            {
                var documents = widgetView.Documents;
                var widgets = new List<Widget>();

                foreach (var document in documents)
                {
                    var widgetControl = document.Control as IWidget;

                    if (widgetControl != null)
                    {
                        var configurationSerializedAsBase64 = widgetControl.GetPersistentModel();

                        widgets.Add(new Widget(document.ControlName, widgetControl.WidgetType, widgetControl.WidgetIdentifier, configurationSerializedAsBase64));
                    }
                    else
                    {
                        var widget = _widgets.FirstOrDefault(x => x.LayoutGuid == document.ControlName);

                        if (widget != null)
                        {
                            widgets.Add(widget);
                        }
                    }
                }

                return widgets;
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }

            return new List<Widget>();
        }
        
        /// <summary>
        /// Any running timer is stopped first, so a second call replaces the refresh cycle instead
        /// of adding one, and Never leaves no timer running. Each rate becomes milliseconds: Sixty
        /// gives 60 × 60,000 = 3,600,000 ms, and Three_Sixty gives 21,600,000 ms, well within int
        /// range.
        /// </summary>
        public void StartRefreshTimer(DashboardRefreshRate dashboardRefreshRate)
        {
            _autoRefreshTimer?.Stop();

            if (dashboardRefreshRate == DashboardRefreshRate.Never)
            {
                return;
            }

            _autoRefreshTimer = new Timer();

            switch (dashboardRefreshRate)
            {
                case DashboardRefreshRate.Five:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromMinutes(5).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Ten:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromMinutes(10).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Fifteen:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromMinutes(15).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Thirty:
                    _autoRefreshTimer.Interval = (int) TimeSpan.FromMinutes(30).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Sixty:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromHours(1).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Hundred_And_Twenty:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromHours(2).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Two_And_Forty:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromHours(4).TotalMilliseconds;
                    break;
                case DashboardRefreshRate.Three_Sixty:
                    _autoRefreshTimer.Interval = (int)TimeSpan.FromHours(6).TotalMilliseconds;
                    break;
            }

            // A Windows Forms timer raises Tick on the UI thread, so RefreshData can touch the
            // widget controls directly.
            _autoRefreshTimer.Tick += (sender, args) => RefreshData();
            _autoRefreshTimer.Start();
        }

        /// <summary>
        /// Asks each document's control to reload its data. Documents whose control is not an
        /// IWidget are skipped by the null-conditional call.
        /// </summary>
        public void RefreshData()
        {
            try
            {
                var documents = widgetView.Documents;

                if(documents != null)
                { 
                    foreach(var document in documents)
                    {
                        var widgetControl = document.Control as IWidget;

                        // Each widget gets its own try block, so a failing refresh is logged with
                        // its widget type and reported while the remaining documents still
                        // refresh.
                        try
                        {
                            widgetControl?.RefreshData();
                        }
                        catch (Exception ex)
                        {
                            Log.WriteDefaultLogEntry("Error during refresh of document: " + widgetControl?.WidgetType);
                            UnhandledExceptionController.HandleException(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Raised by the view when a document needs its control. ControlName selects the record in
        /// _widgets, and First throws, with the exception reported, if none matches. The
        /// definition, falling back to the unknown-widget one, supplies the caption. The control
        /// for the record's WidgetType then gets the identifier and the saved configuration
        /// together with its hosting document.
        /// </summary>
        private void widgetView_QueryControl(object sender, QueryControlEventArgs e)
        {
            try
            {
                var widget = _widgets.First(x => x.LayoutGuid == e.Document.ControlName);
                var existingWidget = _availableWidgetsController.GetWidgetDefinitionWidgetIdentifier(widget.WidgetGuidIdentifier) ?? _availableWidgetsController.GetUnknowWidgetDefinition(widget.WidgetGuidIdentifier);
                var widgetControl = _availableWidgetsController.GetWidgetUserControlFromType(widget.WidgetType);

                e.Control = widgetControl.GetUserControl;
                e.Document.Caption = existingWidget.Caption;
                widgetControl.WidgetIdentifier = widget.WidgetGuidIdentifier;
                widgetControl.LoadFromPersistentModel(widget.AdditionalData, e.Document as Document);
                
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// If the identifier resolves to a definition of type Unknown, the record's type is forced
        /// to Unknown so QueryControl builds the control for that type. The record goes into
        /// _widgets before the document is added, because adding the document can raise
        /// QueryControl, which looks the record up. When no free block exists the user is told and
        /// nothing is stored.
        /// </summary>
        public void AddWidget(Widget widget)
        {
            try
            {
                _availableWidgetsController = new AvailableWidgetsController();
                var widgetDefinition = _availableWidgetsController.GetWidgetDefinitionWidgetIdentifier(widget.WidgetGuidIdentifier) ?? _availableWidgetsController.GetUnknowWidgetDefinition(widget.WidgetGuidIdentifier);

                if (widgetDefinition.WidgetType == WidgetType.Unknown)
                {
                    widget.WidgetType = WidgetType.Unknown;
                }

                var existingDocuments = widgetView.Documents;

                int firstEmptyColumn, firstEmptyRow;

                // The spans come from the definition, not from the widget record.
                var doesWidgetFit = FindBestLocationForNewWidget(out firstEmptyColumn, existingDocuments, widgetDefinition, out firstEmptyRow);

                if (doesWidgetFit)
                {
                    _widgets.Add(widget);


                    var createDocument = new Document
                    {
                        ControlName = widget.LayoutGuid,
                        ColumnSpan = widgetDefinition.ColumnSpan,
                        RowSpan = widgetDefinition.RowSpan,
                        RowIndex = firstEmptyRow,
                        ColumnIndex = firstEmptyColumn
                    };

                    widgetView.Documents.Add(createDocument);
                }
                else
                {
                    MessageBox.Show(Translation.NoMoreRoomOnThisDashboardToPlaceTheSelectedWidget);
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Stops the refresh timer once the handle is gone, so Tick no longer calls RefreshData on
        /// a control being torn down.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);

            _autoRefreshTimer?.Stop();
        }

        /// <summary>
        /// Removes the close, close-all, close-all-but-this and float commands from the document
        /// context menu and leaves the other entries.
        /// </summary>
        private void WidgetView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            e.Menu.Remove(BaseViewControllerCommand.Close);
            e.Menu.Remove(BaseViewControllerCommand.CloseAll);
            e.Menu.Remove(BaseViewControllerCommand.CloseAllButThis);
            e.Menu.Remove(BaseViewControllerCommand.Float);
        }

        /// <summary>
        /// Records are added in list order, so earlier widgets claim grid cells first. AddWidget
        /// reports its own failures, so one bad record does not stop the rest.
        /// </summary>
        public void RestoreControls(List<Widget> widgets)
        {
            try
            {
                foreach (var widget in widgets)
                {
                    AddWidget(widget);
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// RestoreLayout reads this Base64 form back.
        /// </summary>
        public string GetLayout()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                widgetView.SaveLayoutToStream(ms);
                var layoutBytes = ms.ToArray();
                return Convert.ToBase64String(layoutBytes);
            }
        }

        /// <summary>
        /// A null or empty string skips the restore. If the view still has no columns afterwards,
        /// as with a new view, 20 columns and 20 rows of equal star size are added so the table
        /// matches the grid that FindBestLocationForNewWidget assumes. Bad Base64 or layout data is
        /// reported and the method returns.
        /// </summary>
        public void RestoreLayout(string layoutString)
        {
            try
            {
                if (!string.IsNullOrEmpty(layoutString))
                {
                    using (var ms = new System.IO.MemoryStream(Convert.FromBase64String(layoutString)))
                    {
                        widgetView.RestoreLayoutFromStream(ms);
                    }
                }

                if (widgetView.Columns.Count == 0)
                {
                    for (var i = 0; i < WidgetColumnAndRowCount; i++)
                    {
                        widgetView.Columns.AddColumn(1, LengthUnitType.Star);
                        widgetView.Rows.AddRow(1, LengthUnitType.Star);
                    }
                }
            }
            catch (Exception ex)
            {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// The occupancy array is indexed [column, row] and is marked from each document's index
        /// and spans, so every existing document is assumed to lie inside the 20×20 grid.
        /// </summary>
        private static bool FindBestLocationForNewWidget(out int firstEmptyColumn, BaseDocumentCollection existingDocuments, WidgetDefinition widgetDefinition, out int firstEmptyRow)
        {
            var columns = new bool[WidgetColumnAndRowCount, WidgetColumnAndRowCount];

            foreach (Document existingDocument in existingDocuments)
            {
                var columnIndex = existingDocument.ColumnIndex;
                var rowIndex = existingDocument.RowIndex;

                columns[columnIndex, rowIndex] = true;

                for (var i = 0; i < existingDocument.RowSpan; i++)
                {
                    for (var j = 0; j < existingDocument.ColumnSpan; j++)
                    {
                        columns[columnIndex + j, rowIndex + i] = true;
                    }
                }
            }

            firstEmptyColumn = 0;
            firstEmptyRow = 0;
            var foundSpot = false; ;

            // The scan runs column by column and, within a column, row by row, so the topmost free
            // block in the leftmost column wins. Example: one document at column 0, row 0 spanning
            // 4 columns and 3 rows marks columns 0–3, rows 0–2. A 2×2 widget fails at rows 0–2 of
            // column 0 and lands at column 0, row 3. The upper bounds keep the whole block inside
            // the grid.
            for (var i = 0; i <= WidgetColumnAndRowCount - widgetDefinition.ColumnSpan; i++)
            {
                for (var j = 0; j <= WidgetColumnAndRowCount - widgetDefinition.RowSpan; j++)
                {
                    // A taken top-left cell is skipped at once. Otherwise every cell of the block
                    // is checked, and any taken cell rejects the position.
                    if (!columns[i, j])
                    {
                        var isEntireSliceEmpty = true;

                        for (var k = 0; k < widgetDefinition.ColumnSpan; k++)
                        {
                            for (var l = 0; l < widgetDefinition.RowSpan; l++)
                            {
                                if (columns[i + k, j + l])
                                {
                                    isEntireSliceEmpty = false;
                                    break;
                                }

                                if (!isEntireSliceEmpty)
                                {
                                    break;
                                }
                            }
                        }

                        if (isEntireSliceEmpty)
                        {
                            firstEmptyColumn = i;
                            firstEmptyRow = j;
                            foundSpot = true;

                            break;
                        }
                    }
                }

                if (foundSpot)
                {
                    break;
                }
            }

            // When this is false no block fits, and both out values stay 0.
            return foundSpot;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.documentManager = new DocumentManager(this.components);
            this.widgetView = new WidgetView(this.components);

            ((ISupportInitialize)(this.documentManager)).BeginInit();
            ((ISupportInitialize)(this.widgetView)).BeginInit();
            this.SuspendLayout();
            // 
            // documentManager
            // 
            this.documentManager.ContainerControl = this;
            this.documentManager.ShowThumbnailsInTaskBar = DevExpress.Utils.DefaultBoolean.False;
            this.documentManager.View = this.widgetView;
            this.documentManager.ViewCollection.AddRange(new BaseView[] {
            this.widgetView});
            // 
            // widgetView
            // 
            this.widgetView.LayoutMode = LayoutMode.TableLayout;
            this.widgetView.RootContainer.Element = null;
            this.widgetView.RootContainer.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.widgetView.QueryControl += new DevExpress.XtraBars.Docking2010.Views.QueryControlEventHandler(this.widgetView_QueryControl);
            // 
            // WidgetAreaDocumentManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "WidgetAreaDocumentManager";
            this.Size = new System.Drawing.Size(607, 420);

            ((ISupportInitialize)(this.documentManager)).EndInit();
            ((ISupportInitialize)(this.widgetView)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
