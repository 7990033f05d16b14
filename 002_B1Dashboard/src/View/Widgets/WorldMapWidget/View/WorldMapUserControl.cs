/*
 * Widget control that shows a world map with a callout for each clock and a shaded night region.
 * On Load it creates a callout for each clock held by ClockController and points the shapefile
 * adapter at Countries.shp. It then draws the day/night shading and starts two timers: one redraws
 * the shading every 10 minutes, the other rewrites every callout's text every 10 seconds.
 * LoadFromPersistentModel must run before Load, because Load writes the caption of the stored
 * document. The sun, shading polygon and moon are read from mapItemStorageMap by position, in the
 * order InitializeComponent adds them.
 */
using System;
using System.Windows.Forms;
using B1Dashboard.Model;
using DevExpress.Map;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using B1Dashboard.View.Widgets.WorldMapWidget.Control;
using B1Dashboard.View.Widgets.WorldMapWidget.Model;
using DevExpress.XtraMap;
using static SBO.QuariFen.Addon;

namespace B1Dashboard.View.Widgets.WorldMapWidget.View
{
    public partial class WorldMapUserControl : UserControl, IWidget
    {
        private WidgetAdditionalData _widgetAdditionalData;
        /// <summary>
        /// Set only by LoadFromPersistentModel; if Load fires while this is still null, setting the
        /// caption throws a NullReferenceException.
        /// </summary>
        private Document _document;

        private Timer _timer;
        private Timer _timerClocks;

        public string WidgetIdentifier { get; set; }
        public WidgetType WidgetType { get { return WidgetType.WorldMap; } }
        public UserControl GetUserControl { get { return this; } }
        public WidgetAdditionalData GetPersistentModel()
        {
            return _widgetAdditionalData;
        }

        public void LoadFromPersistentModel(WidgetAdditionalData model, Document document)
        {
            _document = document;
            _widgetAdditionalData = model;
        }

        /// <summary>
        /// Only the day/night shading is redrawn here; the clock texts change only on their own
        /// timer.
        /// </summary>
        public void RefreshData()
        {
            UpdateCurrentDayAndNightLine();
        }

        public WorldMapUserControl()
        {
            InitializeComponent();

            RightToLeft = RightToLeft.No;
        }

        private void WorldMapUserControl_Load(object sender, EventArgs e)
        {
            _document.Caption = IXVONIX.Translation.WorldMap;

            foreach (var clock in ClockController.Instance.Clocks)
            {
                MapCallout mapCallout = new MapCallout
                {
                    Location = clock.LocationGeoPoint,
                    Text = clock.DisplayClock,
                    TextPadding = 0,
                    BackgroundDrawingMode = ElementState.None
                };
                // The clock's Id is stored on the callout so the clock tick can look up the
                // matching ClockModel again.
                mapCallout.Attributes.Add(new MapItemAttribute() { Name = "Id", Type = typeof(String), Value = clock.Id });

                MapCallout m = mapCallout;

                mapItemStorageClocks.Items.Add(m);

            }

            
            // The path is the addon resource folder plus "\Countries.shp". Once the shapes load,
            // FileLayer_DataLoaded fits the map to them.
            Uri dataUri = new Uri(AddonData.GetAddonResourceFolder() + "\\Countries.shp", UriKind.RelativeOrAbsolute);
            shapefileDataAdapter.FileUri = dataUri;
            mapControl.BackColor = System.Drawing.Color.White;
            mapControl.EnableScrolling = false;
            mapControl.NavigationPanelOptions.Visible = false;

            UpdateCurrentDayAndNightLine();

            // The first argument is in minutes and the second in seconds. A callout's time can
            // therefore lag the real time by up to 10 seconds.
            SetupDayNightTimerTimer(10);
            SetupClockTimer(10);

        }

        private void SetupDayNightTimerTimer(int minutes)
        {
            // Minutes are converted to milliseconds, so 10 gives 600000.
            _timer = new Timer { Interval = (int)TimeSpan.FromMinutes(minutes).TotalMilliseconds };
            _timer.Start();
            _timer.Tick += _timer_Tick;
        }

        private void SetupClockTimer(int seconds)
        {
            // Seconds are converted to milliseconds, so 10 gives 10000.
            _timerClocks = new Timer { Interval = (int)TimeSpan.FromSeconds(seconds).TotalMilliseconds };
            _timerClocks.Start();
            _timerClocks.Tick += _timerClocks_Tick;
        }

        private void _timerClocks_Tick(object sender, EventArgs e)
        {
            foreach (MapItem item in mapItemStorageClocks.Items)
            {
                MapCallout mapCallout = item as MapCallout;
                // Only callouts are updated; any other item type in the clock storage is skipped.
                if (mapCallout != null)
                {
                    // The clock is found through the "Id" attribute that Load attached, so each
                    // callout must keep that attribute.
                    ClockModel clock = ClockController.Instance.GetClock(mapCallout.Attributes["Id"].Value.ToString());

                    mapCallout.Text = clock.DisplayClock;
                }
            }

        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            UpdateCurrentDayAndNightLine();
        }

        private MapCustomElement Sun
        {
            // Index 0 is the sun, 1 the polygon and 2 the moon, matching the add order in
            // InitializeComponent. Reordering those items breaks these casts with an
            // InvalidCastException.
            get { return (MapCustomElement)mapItemStorageMap.Items[0]; }
        }
        private MapCustomElement Moon
        {
            get { return (MapCustomElement)mapItemStorageMap.Items[2]; }
        }

        private MapPolygon DayAndNightLine
        {
            get { return (MapPolygon)mapItemStorageMap.Items[1]; }
        }

        private void UpdateCurrentDayAndNightLine()
        {
            DateTime dt = DateTime.UtcNow;
            UpdateDayAndNightLine(dt);
        }

        private void UpdateDayAndNightLine(DateTime dt)
        {
            double[] result = DayAndNightLineCalculator.Instance.CalculateSunPosition(dt);

            // GeoPoint takes latitude first, so result[1] is used as the latitude and result[0] as
            // the longitude.
            GeoPoint sunLocation = new GeoPoint(result[1], result[0]);
            GeoPoint moonLocation = GetOppositePoint(sunLocation);

            // The terminator is sampled every 0.1 degrees of longitude.
            CoordPointCollection dayAndNightLineVertices = GetdayAndNightLineVertices(sunLocation, 0.1);

            bool isNorthNight = DayAndNightLineCalculator.Instance.CalculateIsNorthNight(result);


            // The shading is closed around whichever pole is in night: the north contour runs
            // along latitude 90, the south contour along -90.
            if (isNorthNight)
            {
                AddNorthContour(dayAndNightLineVertices);
            }
            else
            {
                AddSouthContour(dayAndNightLineVertices);
            }

            Sun.Location = sunLocation;
            Moon.Location = moonLocation;

            DayAndNightLine.Points = dayAndNightLineVertices;
        }

        /// <summary>
        /// This is the antipode: the latitude is negated and the longitude shifted by 180, then
        /// wrapped into -180..180. For example, a sun at (10, 30) gives 210, which wraps to a moon
        /// at (-10, -150).
        /// </summary>
        private GeoPoint GetOppositePoint(GeoPoint sunLocation)
        {
            double latitude = -sunLocation.Latitude;
            double longitude = sunLocation.Longitude + 180;
            if (longitude > 180)
            {
                longitude -= 360;
            }
            return new GeoPoint(latitude, longitude);

        }

        /// <summary>
        /// Gets the coordinates of the vertices that will be used by the method that draws a dark rectangle behind the day and night line.
        /// </summary>
        /// <param name="sunLocation">The current position of the sun.</param>
        /// <param name="step">The increment, in degrees of longitude, to use when stepping around the Earth.</param>
        private CoordPointCollection GetdayAndNightLineVertices(GeoPoint sunLocation, double step)
        {
            CoordPointCollection dayAndNightLineVertices = new CoordPointCollection();
            var latitudes = DayAndNightLineCalculator.Instance.GetDayAndNightLineLatitudes(sunLocation.Latitude, sunLocation.Longitude, step);
            // The longitudes start at -180 and rise by step for each returned latitude, so the
            // vertices trace the terminator from west to east.
            double longitude = -180;
            foreach (double latitude in latitudes)
            {
                dayAndNightLineVertices.Add(new GeoPoint(latitude, longitude));
                longitude = longitude + step;
            }
            return dayAndNightLineVertices;
        }

        /// <summary>
        /// Adds coordinates for to the day and night line polygon's vertices that will guarantee that the line will be closed,
        /// and that the rectangle behind it will be drawn at the correct location based on the contour of the day and night line.
        /// </summary>
        private void AddNorthContour(CoordPointCollection dayAndNightLineVertices)
        {
            // From the east end, the outline climbs along longitude 180 in 1-degree steps to the
            // pole, runs along latitude 90 from 180 to -180, then descends along -180 to the first
            // vertex. For example, with a last latitude of 23.4 and a first of -12.7, it adds
            // 24..90, then 361 pole points, then 90 down to -12.
            double latitude = Math.Ceiling(dayAndNightLineVertices[dayAndNightLineVertices.Count - 1].Latitude);
            for (double lat = latitude; lat <= 90; lat++)
            {
                dayAndNightLineVertices.Add(new GeoPoint(lat, 180));
            }
            for (double longitude = 180; longitude >= -180; longitude--)
            {
                dayAndNightLineVertices.Add(new GeoPoint(90, longitude));
            }
            latitude = Math.Ceiling(dayAndNightLineVertices[0].Latitude);
            for (double lat = 90; lat >= latitude; lat--)
            {
                dayAndNightLineVertices.Add(new GeoPoint(lat, -180));
            }
        }

        /// <summary>
        /// Adds coordinates for to the day and night line polygon's vertices that will guarantee that the line will be closed,
        /// and that the rectangle behind it will be drawn at the correct location based on the contour of the day and night line.
        /// </summary>
        private void AddSouthContour(CoordPointCollection dayAndNightLineVertices)
        {
            // This mirrors the north case downward. With a last latitude of 23.4 it adds 24 down
            // to -90 at longitude 180, then 361 points along -90, then climbs along -180 from -90
            // to the ceiling of the first latitude.
            double latitude = Math.Ceiling(dayAndNightLineVertices[dayAndNightLineVertices.Count - 1].Latitude);
            for (double lat = latitude; lat >= -90; lat--)
            {
                dayAndNightLineVertices.Add(new GeoPoint(lat, 180));
            }
            for (double longitude = 180; longitude >= -180; longitude--)
            {
                dayAndNightLineVertices.Add(new GeoPoint(-90, longitude));
            }
            latitude = Math.Ceiling(dayAndNightLineVertices[0].Latitude);
            for (double lat = -90; lat <= latitude; lat++)
            {
                dayAndNightLineVertices.Add(new GeoPoint(lat, -180));
            }
        }

        /// <summary>
        /// Fits the map to the countries once they are loaded.
        /// </summary>
        private void FileLayer_DataLoaded(object sender, DataLoadedEventArgs e)
        {
            ZoomLayersToFit();
        }

        /// <summary>
        /// Zooms to the bounding rectangle that contains all the map's layer items.
        /// </summary>
        private void ZoomLayersToFit()
        {
            // Zooming is switched on only around the fit and off again afterwards; 0.3 is passed
            // as the padding factor.
            mapControl.EnableZooming = true;
            mapControl.ZoomToFitLayerItems(0.3);
            mapControl.EnableZooming = false;
        }
    }
}
