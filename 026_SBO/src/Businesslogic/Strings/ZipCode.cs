/*
 * Splits "zip city" lines into a tab-separated zip code and city, and fills in a missing city or
 * zip through the Denmark lookup calls. Each method has an array overload and a single-string
 * overload that do the same work. The array overloads trim and overwrite each element of the
 * passed array in place, then return that same array.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.Businesslogic.Strings
{
    public class ZipCode
    {
        /// <summary>
        /// Splits the string into one zipcode and one city.
        /// </summary>
        /// <param name="lines">The lines.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] Split(string[] lines)
        {
            // The caller's array is rewritten element by element, so it is changed even if the
            // return value is ignored.
            for (int c = 0; c < lines.Length; c++)
            {
                string line = lines[c];
                line = line.Trim();

                // turn all spaces into tabs
                line = line.Replace(" ", "\t");

                // get rid of spaces around hyphens and commas
                line = line.Replace("\t-\t", "-");
                line = line.Replace("\t,\t", ", ");
                line = line.Replace("\t/\t", "/");

                // The zip keeps its trailing tab as the separator; "2100 Kobenhavn O" gives
                // "2100\t" and "Kobenhavn O". With no space, IndexOf is -1, so the zip is empty
                // and the whole line becomes the city.
                string zip = line.Substring(0, line.IndexOf("\t") + 1);
                string city = line.Substring(line.IndexOf("\t") + 1);

                // replace the tabs in the city name with spaces
                city = city.Replace("\t", " ");

                line = zip + city;
                lines[c] = line;
            }

            return lines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetCity(string[] lines, bool keepZipCode)
        {
            for (int c = 0; c < lines.Length; c++)
            {
                lines[c] = lines[c].Trim();
                if (keepZipCode)
                {
                    // The trimmed input is treated as the zip code and stays in front,
                    // tab-separated from the looked-up city.
                    lines[c] = lines[c] + "\t" + SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(lines[c]);
                }
                else
                {
                    lines[c] = SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(lines[c]);
                }
            }

            return lines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string[] GetZipCode(string[] lines, bool keepCity, bool addLanguageIdentifier)
        {
            for (int c = 0; c < lines.Length; c++)
            {
                lines[c] = lines[c].Trim();
                if (keepCity)
                {
                    // The trimmed input is treated as the city and stays after the looked-up zip,
                    // so the output keeps the zip-first order that Split produces.
                    lines[c] = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(lines[c], addLanguageIdentifier) + "\t" + lines[c];
                }
                else
                {
                    lines[c] = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(lines[c], addLanguageIdentifier);
                }
            }

            return lines;
        }




        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string Split(string str)
        {
            string line = str;
            line = line.Trim();

            // turn all spaces into tabs
            line = line.Replace(" ", "\t");

            // get rid of spaces around hyphens and commas
            line = line.Replace("\t-\t", "-");
            line = line.Replace("\t,\t", ", ");
            line = line.Replace("\t/\t", "/");

            // Same split as the array overload: the first tab ends the zip, and an input without a
            // space yields an empty zip.
            string zip = line.Substring(0, line.IndexOf("\t") + 1);
            string city = line.Substring(line.IndexOf("\t") + 1);

            // replace the tabs in the city name with spaces
            city = city.Replace("\t", " ");

            line = zip + city;
            // Assigning to the parameter changes only the local copy; the caller gets the result
            // solely through the return value.
            str = line;
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCity(string str, bool keepZipCode)
        {
            str = str.Trim();
            if (keepZipCode)
            {
                // Unlike the array overload, this changes only the returned string, never the
                // caller's variable.
                str = str + "\t" + SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(str);
            }
            else
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetCityFromZipcode(str);
            }
            return str;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetZipCode(string str, bool keepCity, bool addLanguageIdentifier)
        {
            str = str.Trim();
            if (keepCity)
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(str, addLanguageIdentifier) + "\t" + str;
            }
            else
            {
                str = SBO.Businesslogic.ZipCodes.Denmark.GetZipCodeFromCity(str, addLanguageIdentifier);
            }
            return str;
        }
    }
}
