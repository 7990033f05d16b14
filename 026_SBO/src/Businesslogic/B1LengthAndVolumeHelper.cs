/*
 * Converts a length or volume between two unit codes using each unit's size-in-millimetres factor.
 * The factors are read once from the OLGT table into a static list.
 * GetLengthOrVolumeInSpecificUnit loads that list through GetLengthData before it looks up either
 * unit row. The list is then kept for the life of the process, and no member here reloads it.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class B1LengthAndVolumeHelper
    {
        /// <summary>
        /// Null until the first GetLengthData call; after that it holds every OLGT row and is never
        /// replaced.
        /// </summary>
        private static List<B1LengthAndVolume> _cachedData;

        public static double GetLengthOrVolumeInSpecificUnit(int unit, double lengthOrVolume, int outputUnit)
        {
            // Called only to fill _cachedData; without it the lookups below would dereference null
            // on the first call.
            GetLengthData();

            var unitRow = _cachedData.FirstOrDefault(x => x.UnitCode == unit);
            // An unknown input or output code throws before any arithmetic, so a bad code never
            // returns a number.
            if (unitRow == null)
            {
                throw new System.Exception("Could not find lenght/volume with unitCode [" + unit +"]");
            }

            var outputUnitRow = _cachedData.FirstOrDefault(x => x.UnitCode == outputUnit);
            if (outputUnitRow == null)
            {
                throw new System.Exception("Could not find lenght/volume with unitCode [" + outputUnit + "]");
            }

            // Scales to millimetres and back: input size 1000, output size 10 and a value of 2
            // give 1000*2/10 = 200. An output size of 0 yields Infinity or NaN rather than an
            // exception.
            return unitRow.SizeInMillimeter*lengthOrVolume/outputUnitRow.SizeInMillimeter;
        }

        public static List<B1LengthAndVolume> GetLengthData()
        {
            // Queries only while the cache is null; an empty table still caches an empty list, so
            // it is not queried again.
            return _cachedData ?? (_cachedData = GetFromDatabase());
        }

        private static List<B1LengthAndVolume> GetFromDatabase()
        {
            var query = "SELECT UnitCode, UnitDisply, UnitName, VolDisply, SizeInMM FROM OLGT";

            var l = new List<B1LengthAndVolume>();

            using (var dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query))
            {
                l.AddRange(from row in dataReader.Rows
                           select new B1LengthAndVolume(row.GetValueAsInteger("UnitCode"),
                                                        row.GetValueAsString("UnitDisply"),
                                                        row.GetValueAsString("UnitName"),
                                                        row.GetValueAsString("VolDisply"),
                                                        row.GetValueAsDouble("SizeInMM")));
            }

            System.GC.Collect();
            return l;
        }
    }

    public class B1LengthAndVolume
    {
        public int UnitCode { get; private set; }

        public string UnitDisplay { get; private set; }

        public string UnitName { get; private set; }

        public string VolDisplay { get; private set; }
        
        public double SizeInMillimeter { get; private set; }

        public B1LengthAndVolume(int unitCode, string unitDisplay, string unitName, string volDisplay, double sizeInMillimeter)
        {
            UnitCode = unitCode;
            UnitDisplay = unitDisplay;
            UnitName = unitName;
            VolDisplay = volDisplay;
            SizeInMillimeter = sizeInMillimeter;
        }
    }
}
