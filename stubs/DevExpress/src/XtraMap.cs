// Plain stand-in for DevExpress.XtraMap and DevExpress.Map (DevExpress map control): layers,
// item storages, callouts, custom elements and polygons are kept as plain state; the control
// draws nothing but its background. A shapefile adapter whose file is set makes its layer raise
// DataLoaded.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Map;

namespace DevExpress.Map
{
    public abstract class CoordPoint
    {
    }
}

namespace DevExpress.XtraMap
{
    public class GeoPoint : CoordPoint
    {
        public GeoPoint()
        {
        }

        public GeoPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class CoordPointCollection : List<GeoPoint>
    {
    }

    public enum ElementState
    {
        None = 0,
        Normal = 1,
        Highlighted = 2,
        Selected = 4,
        All = 7
    }

    public class MapItemAttribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
        public object Value { get; set; }
    }

    public class MapItemAttributeCollection : List<MapItemAttribute>
    {
        public MapItemAttribute this[string name]
        {
            get { return this.FirstOrDefault(a => a.Name == name); }
        }
    }

    public abstract class MapItem
    {
        protected MapItem()
        {
            Attributes = new MapItemAttributeCollection();
        }

        public MapItemAttributeCollection Attributes { get; private set; }
    }

    public class MapCallout : MapItem
    {
        public CoordPoint Location { get; set; }
        public string Text { get; set; }
        public int TextPadding { get; set; }
        public ElementState BackgroundDrawingMode { get; set; }
    }

    public class MapCustomElement : MapItem
    {
        public CoordPoint Location { get; set; }
        public Image Image { get; set; }
        public bool UseAnimation { get; set; }
    }

    public class MapPolygon : MapItem
    {
        public MapPolygon()
        {
            Points = new CoordPointCollection();
        }

        public CoordPointCollection Points { get; set; }
        public Color Fill { get; set; }
        public int StrokeWidth { get; set; }
    }

    public abstract class MapDataAdapterBase
    {
        internal VectorItemsLayer Layer { get; set; }
    }

    public class MapItemStorage : MapDataAdapterBase
    {
        public MapItemStorage()
        {
            Items = new List<MapItem>();
        }

        public List<MapItem> Items { get; private set; }
    }

    public class ShapefileDataAdapter : MapDataAdapterBase
    {
        private Uri _fileUri;

        public Uri FileUri
        {
            get { return _fileUri; }
            set
            {
                _fileUri = value;
                // No file is read here: DataLoaded fires at once, with no items added, and only if
                // the adapter is already some layer's Data, so setting FileUri before assigning
                // Data raises nothing; in DevExpress the adapter loads the shapes from the file
                // and the layer raises DataLoaded once they are loaded.
                if (Layer != null) Layer.OnDataLoaded();
            }
        }
    }

    public class MapItemStyle
    {
        public Color Fill { get; set; }
        public int StrokeWidth { get; set; }
    }

    public class DataLoadedEventArgs : EventArgs
    {
    }

    public delegate void DataLoadedEventHandler(object sender, DataLoadedEventArgs e);

    public abstract class LayerBase
    {
        public string Name { get; set; }
    }

    public class VectorItemsLayer : LayerBase
    {
        private MapDataAdapterBase _data;

        public VectorItemsLayer()
        {
            ItemStyle = new MapItemStyle();
        }

        public event DataLoadedEventHandler DataLoaded;

        public bool EnableHighlighting { get; set; }
        public bool EnableSelection { get; set; }
        public string ShapeTitlesPattern { get; set; }
        public MapItemStyle ItemStyle { get; private set; }

        public MapDataAdapterBase Data
        {
            get { return _data; }
            set
            {
                _data = value;
                if (value != null) value.Layer = this;
            }
        }

        internal void OnDataLoaded()
        {
            var handler = DataLoaded;
            if (handler != null) handler(this, new DataLoadedEventArgs());
        }
    }

    public class NavigationPanelOptions
    {
        public bool Visible { get; set; }
    }

    public class MapControl : Control, System.ComponentModel.ISupportInitialize
    {
        public MapControl()
        {
            Layers = new List<LayerBase>();
            NavigationPanelOptions = new NavigationPanelOptions { Visible = true };
        }

        public List<LayerBase> Layers { get; private set; }
        public NavigationPanelOptions NavigationPanelOptions { get; private set; }
        public bool EnableScrolling { get; set; }
        public bool EnableZooming { get; set; }

        /// <summary>
        /// Does nothing in this stub; in DevExpress it zooms and centers the map so that the layer
        /// items fit, padded by the factor.
        /// </summary>
        public void ZoomToFitLayerItems(double paddingFactor)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
