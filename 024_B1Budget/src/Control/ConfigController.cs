using B1Budget.Model;
using B1Budget.LRF;
using SBO.DI;

namespace B1Budget.Control
{    
    /// <summary>
    /// En klasse der er udelukkende til hjælp for konfiguration
    /// </summary>
    class ConfigController
    {        
        /// <summary>
        /// Koden der bruges på konfigurationen
        /// </summary>
        public const string Code = "SETUP";

        /// <summary>
        /// Henter konfigurationen (og opretter, hvis den ikke eksisterer)
        /// </summary>
        /// <returns>KOnfigurationen</returns>
        public static Config GetConfiguration()
        {
            // The record is read by the fixed code. When it is missing, the callback adds the
            // default configuration.
            return B1UserTable.ObjectGenerator<Config>.GetRecord(Code, x => AddDefaultConfiguration());
        }

        /// <summary>
        /// Gemmer en konfiguration
        /// </summary>
        /// <param name="konfiguration">Konfiguration der skal gemmes</param>
        public static void UpdateConfiguration(Config konfiguration)
        {
            B1UserTable.UpdateRecord(konfiguration);
        }

        /// <summary>
        /// Tilføjer konfigurationen med default værdier, hvis den ikke eksisterer
        /// </summary>
        public static void AddDefaultConfiguration()
        {
            // Nothing is added if a record with this code already exists.
            B1UserTable.AddRecordIfItDoesNotExist(new Config(Code, Code, false));
        }
    }
}
