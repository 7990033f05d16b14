using System;
using System.Collections.Generic;

namespace B1Dashboard.View.Widgets.WorldMapWidget.Control
{
    /// <summary>
    /// Position of the sun (the sub-solar point) and the day/night line (terminator) for the world map.
    /// </summary>
    public class DayAndNightLineCalculator
    {
        public static DayAndNightLineCalculator Instance { get; } = new DayAndNightLineCalculator();

        private const double Rad = Math.PI / 180;

        /// <summary>Returns { longitude, latitude } in degrees of the point where the sun is overhead at <paramref name="dt"/>.</summary>
        public double[] CalculateSunPosition(DateTime dt)
        {
            var utc = dt.Kind == DateTimeKind.Local ? dt.ToUniversalTime() : dt;
            // Fractional year (radians), NOAA approximation.
            var gamma = 2 * Math.PI / 365 * (utc.DayOfYear - 1 + (utc.Hour - 12) / 24.0);
            var declination = 0.006918 - 0.399912 * Math.Cos(gamma) + 0.070257 * Math.Sin(gamma) - 0.006758 * Math.Cos(2 * gamma)
                              + 0.000907 * Math.Sin(2 * gamma) - 0.002697 * Math.Cos(3 * gamma) + 0.00148 * Math.Sin(3 * gamma);
            var equationOfTimeMinutes = 229.18 * (0.000075 + 0.001868 * Math.Cos(gamma) - 0.032077 * Math.Sin(gamma)
                                                  - 0.014615 * Math.Cos(2 * gamma) - 0.040849 * Math.Sin(2 * gamma));
            var utcMinutes = utc.TimeOfDay.TotalMinutes;
            var longitude = -(utcMinutes - 720 + equationOfTimeMinutes) / 4;
            longitude = ((longitude + 540) % 360) - 180;
            return new[] { longitude, declination / Rad };
        }

        /// <summary>True when the north pole is in darkness (the sun stands south of the equator).</summary>
        public bool CalculateIsNorthNight(double[] sunPosition) => sunPosition[1] < 0;

        /// <summary>Latitude of the day/night line for each longitude from -180 to 180 in <paramref name="step"/> degrees.</summary>
        public IEnumerable<double> GetDayAndNightLineLatitudes(double sunLatitude, double sunLongitude, double step)
        {
            var tanDeclination = Math.Tan((Math.Abs(sunLatitude) < 1e-6 ? 1e-6 : sunLatitude) * Rad);
            var count = (int)Math.Round(360 / step);
            for (var i = 0; i <= count; i++)
            {
                var longitude = -180 + i * step;
                yield return Math.Atan(-Math.Cos((longitude - sunLongitude) * Rad) / tanDeclination) / Rad;
            }
        }
    }
}
