/*
 * Builds a culture-like pair for the running add-on: date and time formats come from a .NET
 * culture chosen by the UI language, and number formats come from the company's separator and
 * accuracy settings. GetCurrentUiCulture is the only way to create an instance, because the
 * constructor is private. Each call builds a new culture and queries the company info again, and
 * the pair is kept in read-only fields.
 */
using System.Globalization;
using SBO.QuariFen;
using SBO.Businesslogic;
using SAPbouiCOM;

namespace SBO.Enviroment
{
    public class SapCultureInfo
    {
        private readonly DateTimeFormatInfo _dateTimeFormat;
        private readonly NumberFormatInfo _numberFormat;

        /// <summary>
        /// Private, so instances only come from GetCurrentUiCulture, which supplies both parts
        /// already prepared.
        /// </summary>
        private SapCultureInfo(DateTimeFormatInfo dateTimeFormat, NumberFormatInfo numberFormat)
        {
            _dateTimeFormat = dateTimeFormat;
            _numberFormat = numberFormat;
        }

        public DateTimeFormatInfo DateTimeFormat
        {
            get { return _dateTimeFormat; }
        }

        public NumberFormatInfo NumberFormat
        {
            get { return _numberFormat; }
        }

        public static SapCultureInfo GetCurrentUiCulture()
        {
            var dateTimeFormatSource = GetBasicCultureInfo(Addon.CurrentRunningLanguage);
            // The number part is built separately, so the culture's own number settings (for
            // example the German decimal comma) are not used.
            var numberFormat = GetNumberFormat();

            // Only DateTimeFormat is taken from the chosen culture; everything numeric comes from
            // the company settings.
            return new SapCultureInfo(dateTimeFormatSource.DateTimeFormat, numberFormat);
        }

        /// <summary>
        /// Starts from a new NumberFormatInfo, which is culture-independent, and overrides four
        /// values. Everything else, such as NumberDecimalDigits and the currency symbol, keeps the
        /// invariant defaults.
        /// </summary>
        private static NumberFormatInfo GetNumberFormat()
        {
            var companyHeaderSettings = B1CompanyInfo.GetCompanyInfo();

            var numberFormat = new NumberFormatInfo
                                   {
                                       NumberDecimalSeparator = companyHeaderSettings.DecimalAndSeparators.DecimalSeperator,
                                       NumberGroupSeparator = companyHeaderSettings.DecimalAndSeparators.ThousandsSeparator,
                                       CurrencyDecimalDigits = companyHeaderSettings.DecimalAndSeparators.PricesAccuracy,
                                       PercentDecimalDigits = companyHeaderSettings.DecimalAndSeparators.PercentAccuracy
                                   };

            return numberFormat;
        }

        /// <summary>
        /// Maps each SBO language to one specific culture name. Several languages share a culture,
        /// and any unlisted language falls through to en-US. new CultureInfo throws
        /// CultureNotFoundException if the name is unknown on the machine.
        /// </summary>
        private static CultureInfo GetBasicCultureInfo(BoLanguages language)
        {
            switch (language)
            {
                case BoLanguages.ln_Hebrew:
                    {
                        return new CultureInfo("he-IL");
                    }
                case BoLanguages.ln_Spanish_Ar:
                    {
                        return new CultureInfo("es-AR");
                    }
                case BoLanguages.ln_English:
                    {
                        return new CultureInfo("en-US");
                    }
                case BoLanguages.ln_Polish:
                    {
                        return new CultureInfo("pl-PL");
                    }
                // Singapore English uses British formats, the same as UK and Cyprus English below.
                case BoLanguages.ln_English_Sg:
                    {
                        return new CultureInfo("en-GB");
                    }
                case BoLanguages.ln_Spanish_Pa:
                    {
                        return new CultureInfo("es-PA");
                    }
                case BoLanguages.ln_English_Gb:
                    {
                        return new CultureInfo("en-GB");
                    }
                case BoLanguages.ln_German:
                    {
                        return new CultureInfo("de-DE");
                    }
                case BoLanguages.ln_Serbian:
                    {
                        // Serbian uses a Latin-script culture name, so dates follow Latin-script
                        // month names.
                        return new CultureInfo("sr-SP-Latn");
                    }
                case BoLanguages.ln_Danish:
                    {
                        return new CultureInfo("da-DK");
                    }
                case BoLanguages.ln_Norwegian:
                    {
                        // Norwegian maps to the Bokmål culture.
                        return new CultureInfo("nb-NO");
                    }
                case BoLanguages.ln_Italian:
                    {
                        return new CultureInfo("it-IT");
                    }
                case BoLanguages.ln_Hungarian:
                    {
                        return new CultureInfo("hu-HU");
                    }
                case BoLanguages.ln_Dutch:
                    {
                        return new CultureInfo("nl-NL");
                    }
                case BoLanguages.ln_Finnish:
                    {
                        return new CultureInfo("fi-FI");
                    }
                case BoLanguages.ln_Greek:
                    {
                        return new CultureInfo("el-GR");
                    }
                case BoLanguages.ln_Portuguese:
                    {
                        // Plain Portuguese maps to Portugal; the Brazilian variant has its own
                        // case below.
                        return new CultureInfo("pt-PT");
                    }
                case BoLanguages.ln_Swedish:
                    {
                        return new CultureInfo("sv-SE");
                    }
                case BoLanguages.ln_English_Cy:
                    {
                        return new CultureInfo("en-GB");
                    }
                case BoLanguages.ln_French:
                    {
                        return new CultureInfo("fr-FR");
                    }
                case BoLanguages.ln_Spanish:
                // Latin-American Spanish shares the Spain culture, unlike Argentina and Panama,
                // which have their own cases.
                case BoLanguages.ln_Spanish_La:
                    {
                        return new CultureInfo("es-ES");
                    }
                case BoLanguages.ln_Russian:
                    {
                        return new CultureInfo("ru-RU");
                    }
                case BoLanguages.ln_Czech_Cz:
                    {
                        return new CultureInfo("cs-CZ");
                    }
                case BoLanguages.ln_Slovak_Sk:
                    {
                        return new CultureInfo("sk-SK");
                    }
                case BoLanguages.ln_Korean_Kr:
                    {
                        return new CultureInfo("ko-KR");
                    }
                case BoLanguages.ln_Portuguese_Br:
                    {
                        return new CultureInfo("pt-BR");
                    }
                case BoLanguages.ln_Japanese_Jp:
                    {
                        return new CultureInfo("ja-JP");
                    }
                case BoLanguages.ln_Turkish_Tr:
                    {
                        return new CultureInfo("tr-TR");
                    }
                case BoLanguages.ln_Chinese:
                // Hong Kong traditional Chinese also maps to zh-CN, so its dates follow mainland
                // Chinese formats.
                case BoLanguages.ln_TrdtnlChinese_Hk:
                    {
                        return new CultureInfo("zh-CN");
                    }
                // Languages with no case here, including any added to BoLanguages later, get US
                // English dates.
                default:
                    {
                        return new CultureInfo("en-US");
                    }
            }
        }
    }
}
