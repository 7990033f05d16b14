/*
 * Carries a snapshot of startup values: localization, database, add-on version text, the raw and
 * the major SAP version, user name and installation id. All seven are filled in a single
 * constructor call and read through properties. No other behaviour lives here.
 */
using SBO.Enviroment;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Model
{
    public class CachedStartupInformation
    {
        #region Properties

        public string Localization { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public string Database { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        /// <summary>
        /// AddonVersion and both SAP version properties have internal setters, so other code in
        /// this assembly can update them after construction. Localization, Database, UserName and
        /// InstallationId stay fixed once built.
        /// </summary>
        public string AddonVersion { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }
        /// <summary>
        /// Both SAP version values are nullable, so either one may hold null, independently of the
        /// other.
        /// </summary>
        public int? SapVersionRaw { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }
        public SboVersionMajor? SapVersionMajor { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] internal set; }
        public string UserName { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public string InstallationId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedStartupInformation(string localization, string database, string addonVersion, int? sapVersionRaw, SboVersionMajor? sapVersionMajor, string userName, string installationId)
        {
            Localization = localization;
            Database = database;
            AddonVersion = addonVersion;
            SapVersionRaw = sapVersionRaw;
            SapVersionMajor = sapVersionMajor;
            UserName = userName;
            InstallationId = installationId;
        }
        #endregion
    }
}
