/*
 * Serves the additional database connection records from a static list that is loaded once through
 * the data layer with every password decrypted on load, and supplies new record codes and password
 * encryption. ResetCache empties the list so that the next read reloads it from the database.
 */
namespace Shared.Control
{
    using Elderix.Utilities;
    using SBO;
    using SBO.DataAccess;
    using Shared.Model;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class which contains the functions concerning the AdditionalDatabaseInformation (the UDO).
    /// </summary>
    public class AdditionalDatabaseInformationController
    {
        /// <summary>
        /// Null means not loaded yet; the list and its objects are shared by all callers, so any
        /// change made to an item is seen by later readers until ResetCache.
        /// </summary>
        private static List<AdditionalDatabaseInformation> _cache;

        /// <summary>
        /// Key that stands for the current company database instead of a stored record;
        /// DashboardConnectionInformationController checks for it before looking anything up.
        /// </summary>
        public const string ThisDatabaseValidValueKey = "-1";

        public static List<AdditionalDatabaseInformation> GetDatabaseInformations()
        {
            if (_cache == null)
            {
                //Unafhankelijke database benaderen
                _cache = DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<AdditionalDatabaseInformation>()
                .GetRecords();

                foreach (var item in _cache)
                {
                    item.DatabasePassword = DecryptPassword(item.DatabasePassword);
                }
            }

            return _cache;
        }

        public static AdditionalDatabaseInformation GetByKey(string code)
        {
            return GetDatabaseInformations().FirstOrDefault(x => x.Code == code);
        }

        public static void ResetCache()
        {
            _cache = null;
        }

        /// <summary>
        /// Delegates to the shared generator with the object name and the "DB-" prefix, passing
        /// along any codes reserved by the caller.
        /// </summary>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_ADDDBINFO", "DB-", alreadyReservedCodes);
        }

        /// <summary>
        /// Blank or whitespace input returns an empty string instead of being encrypted;
        /// DecryptPassword treats blank input the same way.
        /// </summary>
        internal static string Encrypt(string password)
        {
            if (string.IsNullOrWhiteSpace(password))
            {
                return string.Empty;
            }

            var seed = GetSeed();

            return Encryption.Encrypt(password, seed);
        }

        internal static string DecryptPassword(string encrypted)
        {
            if (string.IsNullOrWhiteSpace(encrypted))
            {
                return string.Empty;
            }

            var seed = GetSeed();

            return Encryption.Decrypt(encrypted, seed);
        }

        /// <summary>
        /// Encrypt and DecryptPassword use this one seed, so changing it leaves previously stored
        /// passwords unreadable.
        /// </summary>
        private static string GetSeed()
        {
            return "<ENCRYPTION_SEED>";
        }
    }
}
