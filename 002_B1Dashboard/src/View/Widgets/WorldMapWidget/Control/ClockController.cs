/*
 * Builds one shared list of seven city clocks on first use and lets callers fetch one by id. Each
 * entry pairs a city name with a time zone name and a map point.
 */
namespace B1Dashboard.View.Widgets.WorldMapWidget.Control {
    using Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public sealed class ClockController {
        /// <summary>
        /// The default Lazy mode is thread-safe, so concurrent first calls to Instance still build
        /// one controller and one list.
        /// </summary>
        private static readonly Lazy<ClockController> Lazy = new Lazy<ClockController>(() => new ClockController());

        private ClockController() {
            Clocks = CreateClocks();
        }

        public List<ClockModel> Clocks { get; }

        public static ClockController Instance => Lazy.Value;

        /// <summary>
        /// Scans the list in order and returns the first clock whose Id equals id with ordinal
        /// comparison, or null if none match.
        /// </summary>
        public ClockModel GetClock(string id) {
            return Clocks.FirstOrDefault(x => x.Id == id);
        }

        /// <summary>
        /// The order here is the order callers see in Clocks.
        /// </summary>
        private List<ClockModel> CreateClocks() {
            return new List<ClockModel>
            {
                new ClockModel("Berlin", "W. Europe Standard Time", new DevExpress.XtraMap.GeoPoint(35.52, 0.405)),
                new ClockModel("New York", "Eastern Standard Time", new DevExpress.XtraMap.GeoPoint(23.7128, -87.0059)),
                new ClockModel("Beijing", "China Standard Time", new DevExpress.XtraMap.GeoPoint(22.9042, 103.4074)),
                new ClockModel("Los Angeles", "Pacific Standard Time", new DevExpress.XtraMap.GeoPoint(17.0522, -131.2437)),
                new ClockModel("Sydney", "AUS Eastern Standard Time", new DevExpress.XtraMap.GeoPoint(-50.8688, 138.2093)),
                new ClockModel("Rio de Janeiro", "E. South America Standard Time", new DevExpress.XtraMap.GeoPoint(-39.906800000000004, -56.1729)),
                new ClockModel("New Delhi", "India Standard Time", new DevExpress.XtraMap.GeoPoint(11.613900000000001, 64.209))
            };
        }
    }
}
