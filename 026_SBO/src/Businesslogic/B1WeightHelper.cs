/*
 * Converts a weight between two unit codes using each unit's weight-in-milligrams factor. The
 * factors are read once from the OWGT table into a static list that is never reloaded.
 * GetWeightInSpecificUnit fills that list through GetWeightData before looking up both units.
 */
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class B1WeightHelper
    {
        /// <summary>
        /// Null until the first GetWeightData call; it then holds every OWGT row for the rest of
        /// the process.
        /// </summary>
        private static List<B1Weight> _cachedData;

        public static double GetWeightInSpecificUnit(int unit, double weight, int outputUnit)
        {
            // Needed so that _cachedData is non-null before the lookups below.
            GetWeightData();

            var unitRow = _cachedData.FirstOrDefault(x => x.UnitCode == unit);
            if (unitRow == null)
            {
                throw new System.Exception("Could not find weight with unitCode [" + unit + "]");
            }

            var outputUnitRow = _cachedData.FirstOrDefault(x => x.UnitCode == outputUnit);
            if (outputUnitRow == null)
            {
                throw new System.Exception("Could not find weight with unitCode [" + outputUnit + "]");
            }

            // Converts through milligrams: input factor 1000, output factor 1 and a weight of 3
            // give 1000*3/1 = 3000. A zero output factor gives Infinity or NaN, not an exception.
            return unitRow.WeightInMilligram*weight/outputUnitRow.WeightInMilligram;
        }

        public static List<B1Weight> GetWeightData()
        {
            // An empty table still caches an empty list, so the query runs only once.
            return _cachedData ?? (_cachedData = GetFromDatabase());
        }

        private static List<B1Weight> GetFromDatabase()
        {
            const string query = "SELECT UnitCode, UnitDisply, UnitName, WightInMG FROM OWGT";

            var l = new List<B1Weight>();

            using (var dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query))
            {
                l.AddRange(from row in dataReader.Rows
                           select new B1Weight(row.GetValueAsInteger("UnitCode"), row.GetValueAsString("UnitDisply"), row.GetValueAsString("UnitName"), row.GetValueAsDouble("WightInMG")));
            }

            System.GC.Collect();
            return l;
        }
    }

    public class B1Weight
    {
        public int UnitCode { get; private set; }

        public string UnitDisplay { get; private set; }

        public string UnitName { get; private set; }

        public double WeightInMilligram { get; private set; }

        public B1Weight(int unitCode, string unitDisplay, string unitName, double weightInMilligram)
        {
            UnitCode = unitCode;
            UnitDisplay = unitDisplay;
            UnitName = unitName;
            WeightInMilligram = weightInMilligram;
        }
    }
}
