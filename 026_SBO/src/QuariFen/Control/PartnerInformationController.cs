/*
 * Supplies the partner information record keyed "SETUP", keeps it in a static cache and reloads it
 * after each update. When the add-on is not connected to DI, a fresh default object is returned
 * and the cache is not touched. Otherwise, the first call loads the record from the user table,
 * and later calls reuse it until Refresh or ClearCache.
 */
namespace SBO.QuariFen.Control {
    using Model;

    public static class PartnerInformationController {
        private static PartnerInformation _cachedPartnerInformation;

        /// <summary>
        /// Get the Partner Information
        /// </summary>
        /// <returns>Object with details of the partner</returns>
        public static PartnerInformation GetPartnerInformation()
        {
            // Without a DI connection the database cannot be read, so each call builds a new
            // default object and nothing is stored.
            if (Addon.AddonData.ConnectedToDi == false)
            {
                return new PartnerInformation("SETUP",
                                              "SETUP",
                                              string.Empty);
            }

            // Loaded only on first use; until Refresh or ClearCache, later changes in the database
            // are not seen.
            return _cachedPartnerInformation
                   ?? (_cachedPartnerInformation = GetFromDatabase());
        }

        private static PartnerInformation GetFromDatabase()
        {
            // The lambda adds a default "SETUP" record when none exists, which lets GetRecord fall
            // back to creating the row.
            return DI.B1UserTable.ObjectGenerator<PartnerInformation>
                     .GetRecord("SETUP",
                                ut =>
                                DI
                                .B1UserTable
                                .AddRecordIfItDoesNotExist(new PartnerInformation("SETUP",
                                                                                  "SETUP",
                                                                                  string.Empty)));
        }

        public static void UpdatePartnerInformation(PartnerInformation partnerInformation)
        {
            DI.B1UserTable.UpdateRecord(partnerInformation);
            // Reloads after writing, so the cache holds the stored record rather than the object
            // passed in.
            Refresh();
        }

        public static void Refresh()
        {
            _cachedPartnerInformation = GetFromDatabase();
        }

        public static void ClearCache()
        {
            // Clearing forces the next GetPartnerInformation to read the database again.
            _cachedPartnerInformation = null;
        }
    }
}
