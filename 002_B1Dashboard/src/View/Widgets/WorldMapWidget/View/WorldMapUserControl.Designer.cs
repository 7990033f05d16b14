namespace B1Dashboard.View.Widgets.WorldMapWidget.View
{
    partial class WorldMapUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            DevExpress.XtraMap.MapCustomElement mapCustomElementSun = new DevExpress.XtraMap.MapCustomElement();
            DevExpress.XtraMap.MapPolygon mapPolygonDayAndNight = new DevExpress.XtraMap.MapPolygon();
            DevExpress.XtraMap.MapCustomElement mapCustomElementMoon = new DevExpress.XtraMap.MapCustomElement();
            this.mapControl = new DevExpress.XtraMap.MapControl();
            this.FileLayer = new DevExpress.XtraMap.VectorItemsLayer();
            this.shapefileDataAdapter = new DevExpress.XtraMap.ShapefileDataAdapter();
            this.ItemsLayer = new DevExpress.XtraMap.VectorItemsLayer();
            this.mapItemStorageMap = new DevExpress.XtraMap.MapItemStorage();
            this.ClocksLayer = new DevExpress.XtraMap.VectorItemsLayer();
            this.mapItemStorageClocks = new DevExpress.XtraMap.MapItemStorage();
            ((System.ComponentModel.ISupportInitialize)(this.mapControl)).BeginInit();
            this.SuspendLayout();
            // 
            // mapControl
            // 
            this.mapControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mapControl.Layers.Add(this.FileLayer);
            this.mapControl.Layers.Add(this.ItemsLayer);
            this.mapControl.Layers.Add(this.ClocksLayer);
            this.mapControl.Location = new System.Drawing.Point(0, 0);
            this.mapControl.Name = "mapControl";
            this.mapControl.Size = new System.Drawing.Size(991, 638);
            this.mapControl.TabIndex = 0;
            // 
            // FileLayer
            // 
            this.FileLayer.Data = this.shapefileDataAdapter;
            this.FileLayer.EnableHighlighting = false;
            this.FileLayer.EnableSelection = false;
            this.FileLayer.ItemStyle.Fill = System.Drawing.Color.FromArgb(125, 211, 236);
            this.FileLayer.ItemStyle.StrokeWidth = 0;
            this.FileLayer.Name = "FileLayer";
            this.FileLayer.ShapeTitlesPattern = "";
            this.FileLayer.DataLoaded += new DevExpress.XtraMap.DataLoadedEventHandler(this.FileLayer_DataLoaded);
            // 
            // ItemsLayer
            // 
            this.ItemsLayer.Data = this.mapItemStorageMap;
            this.ItemsLayer.EnableHighlighting = false;
            this.ItemsLayer.EnableSelection = false;
            this.ItemsLayer.Name = "ItemsLayer";
            // 
            // mapItemStorageMap
            // 
            mapCustomElementSun.Image = global::B1Dashboard.Properties.Resources.mapCustomElementSun_Image;
            mapCustomElementSun.UseAnimation = false;
            mapPolygonDayAndNight.Fill = System.Drawing.Color.FromArgb(64, 11, 0, 66);
            mapPolygonDayAndNight.StrokeWidth = 0;
            mapCustomElementMoon.Image = global::B1Dashboard.Properties.Resources.mapCustomElementMoon_Image;
            mapCustomElementMoon.UseAnimation = false;
            this.mapItemStorageMap.Items.Add(mapCustomElementSun);
            this.mapItemStorageMap.Items.Add(mapPolygonDayAndNight);
            this.mapItemStorageMap.Items.Add(mapCustomElementMoon);
            // 
            // ClocksLayer
            // 
            this.ClocksLayer.Data = this.mapItemStorageClocks;
            // 
            // WorldMapUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mapControl);
            this.Name = "WorldMapUserControl";
            this.Size = new System.Drawing.Size(991, 638);
            this.Load += new System.EventHandler(this.WorldMapUserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.mapControl)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraMap.MapControl mapControl;
        private DevExpress.XtraMap.VectorItemsLayer FileLayer;
        private DevExpress.XtraMap.ShapefileDataAdapter shapefileDataAdapter;
        private DevExpress.XtraMap.VectorItemsLayer ItemsLayer;
        private DevExpress.XtraMap.MapItemStorage mapItemStorageMap;
        private DevExpress.XtraMap.VectorItemsLayer ClocksLayer;
        private DevExpress.XtraMap.MapItemStorage mapItemStorageClocks;
    }
}
