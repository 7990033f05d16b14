namespace FunctionButtons.Control
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Linq;

    using FunctionButtons.LRF;
    using FunctionButtons.Model;

    using Shared.Control;

    using UniversalFunctions.Control;

    #endregion

    /// <summary>The MultiButtonController contains the methods to interact with MultiButtons</summary>
    public static class MultiButtonController
    {
        #region Static Fields
        /// <summary>
        /// Null until the first read; GetConfigurations fills it lazily and Refresh replaces it, so
        /// records added elsewhere stay invisible until Refresh is called.
        /// </summary>
        private static List<MultiButtonConfiguration> cachedMultiButtons;

        #endregion

        #region Public Methods and Operators

        /// <summary>The refresh.</summary>
        public static void Refresh()
        {
            // Always reloads, even if the cache is already filled, so callers use this after
            // changing multi button records.
            cachedMultiButtons = GetFromDatabase();
        }

        /// <summary>The get multi buttons.</summary>
        /// <returns>The get multi buttons.</returns>
        public static List<MultiButtonConfiguration> GetConfigurations()
        {
            // Loads from the database only on the first call; later calls return the same list
            // instance, so callers that modify it change the cache for everyone.
            return cachedMultiButtons ?? (cachedMultiButtons = GetFromDatabase());
        }

        /// <summary>The get next code.</summary>
        /// <param name="alreadyReservedCodes">The already reserved codes.</param>
        /// <returns>The get next code.</returns>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            // Reserved codes let a caller hand out several new codes before any is saved, so the
            // same "MB-" code is not suggested twice.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_99_MBC", "MB-", alreadyReservedCodes);
        }

        /// <summary>Gets values to populate in validValues</summary>
        /// <param name="multiButtonCode">Configration Code for a configuration, that contains values to be loaded.</param>
        /// <returns>The valid values for the multi button.</returns>
        public static Dictionary<string, string> GetValidValuesForMultiButton(string multiButtonCode)
        {
            var result = new Dictionary<string, string>();
            // Codes are compared case-insensitively; a null multiButtonCode throws here rather
            // than returning an empty result.
            var button = GetConfigurations().FirstOrDefault(
                x => x.Code.ToUpperInvariant() == multiButtonCode.ToUpperInvariant());

            // Verify that a multi button exists with the given code
            if (button != null)
            {
                // Keys take the form "DocEntry_LineId", e.g. DocEntry 12 and LineId 3 give "12_3".
                // Lines with an empty caption are skipped. ToDictionary throws if two lines of the
                // button share a LineId.
                result = button.Lines.Where(x => !string.IsNullOrEmpty(x.Caption)).ToDictionary(
                    x => button.DocEntry + "_" + x.LineId, y => y.Caption);
            }

            // Empty when no multi button matches the code.
            return result;
        }

        /// <summary>The get multi button line.</summary>
        /// <param name="docEntry">The doc entry.</param>
        /// <param name="lineId">The line id.</param>
        /// <returns>The get multi button line.</returns>
        public static MultiButtonConfigurationLine GetMultiButtonLine(int docEntry, int lineId)
        {
            // Looks up by DocEntry, the same number used as the key prefix in
            // GetValidValuesForMultiButton.
            var result = GetConfigurations().FirstOrDefault(x => x.DocEntry == docEntry);

            if (result != null)
            {
                return result.Lines.FirstOrDefault(x => x.LineId == lineId);
            }

            // Null when either the configuration or the line is missing.
            return null;
        }

        /// <summary>
        /// Verifies whether the specified multibutton exist
        /// </summary>
        /// <param name="multiButton">the multibutton UDO to verify</param>
        /// <returns>Whether or not the specified multibutton exist</returns>
        public static bool ExistMultiButton(string multiButton)
        {
            // A null code never matches and gives false instead of throwing; the comparison
            // ignores case.
            return GetConfigurations().Any(x => multiButton != null && x.Code.ToUpperInvariant() == multiButton.ToUpperInvariant());
        }

        #endregion

        #region Methods

        private static List<MultiButtonConfiguration> GetFromDatabase()
        {
            return SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator
                <MultiButtonConfiguration>().GetRecords();
        }
        #endregion
    }
}
