/*
 * Maps the two interval keys, "D" and "M", to translated labels and to RecuringTypeEnum values in
 * both directions. GetValidValues gives key-to-label pairs for a choice list, and the two
 * converters turn a stored key into the enum and back. In both directions, any input the switch
 * does not match falls back to the daily value.
 */
using System.Collections.Generic;
using ExchangeRates.LRF;
using Shared.Model;

namespace ExchangeRates.Control
{
    public class IntervalController
    {
        private const string DailyKey = "D";
        private const string MonthlyKey = "M";

        public Dictionary<string, string> GetValidValues()
        {
            return new Dictionary<string, string>
                       {
                           { DailyKey, Translation.Daily },
                           { MonthlyKey, Translation.Monthly }
                       };
        }

        public RecuringTypeEnum ConvertIntervalKeyToRecurringType(string intervalKey)
        {
            // Day is the default, so null, an empty string or any key other than "D" or "M"
            // becomes Day.
            RecuringTypeEnum recuringType = RecuringTypeEnum.Day;

            switch (intervalKey)
            {
                case(DailyKey):

                        recuringType = RecuringTypeEnum.Day;
                        break;

                case(MonthlyKey):

                        recuringType = RecuringTypeEnum.Month;
                        break;
            }
            return recuringType;
        }

        public string ConvertRecurringTypeToIntervalKey(RecuringTypeEnum recuringType)
        {
            // An enum value other than Day or Month falls through the switch and yields "D".
            string key = DailyKey;

            switch (recuringType)
            {
                case (RecuringTypeEnum.Day):
                    key = DailyKey;
                    break;

                case (RecuringTypeEnum.Month):
                    key = MonthlyKey;
                    break;
            }

            return key;
        }
    }
}
