/*
 * Chooses whether queries run through DI recordsets or ADO.NET, checking the rules in a fixed
 * order and returning at the first one that applies. The override-file check and the recommended
 * instance are cached in static fields until RefreshBestPossibleDataLayerInstance clears them.
 */
using System.Runtime.CompilerServices;

namespace SBO.DataAccess
{
    public static class DataLayerHelper
    {
        /// <summary>
        /// Should we require to the addon to have the file? Prevent to consume ADO.NET until this flow is definitive
        /// </summary>
        public static bool RequireFileForAdo = false;
        /// <summary>
        /// Null means the override file has not been checked yet; the first check stores true or
        /// false.
        /// </summary>
        private static bool? _doesOverrideFileExist;
        /// <summary>
        /// Cached choice for the normal path, made after the first connection test.
        /// </summary>
        private static DataLayerInstance _instanceRecommended;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataLayerInstance GetBestPossibleDataLayerInstance()
        {
            if (RequireFileForAdo)
            {
                if (!_doesOverrideFileExist.HasValue)
                    _doesOverrideFileExist = (new QuariFen.Control.FileOptionController(QuariFen.Control.FileType.UseAdoNet))
                            .IsFilePresent(QuariFen.Control.FileLocation.AddOnFolder);
                // Without the file, the recordset provider is returned every time, and none of the
                // later checks run.
                if (!_doesOverrideFileExist.Value)
                    return new DataLayerInstance(new DI.B1RecordsetDataLayerProvider());
            }

            // If the provider is not initialized, or a DI transaction is open, a recordset
            // provider is used.
            if (!DataLayer.IsProviderInitialized() || SBO.DI.Transactions.InTransAction)
                return new DataLayerInstance(new DI.B1RecordsetDataLayerProvider());

            // When the current provider already has a transaction open, that same instance is
            // returned, so the query runs inside the transaction.
            if (DataLayer.GetInstance().Provider.InTransaction)
                return DataLayer.GetInstance();

            // HANA connections always get a recordset provider.
            if (QuariFen.Addon.IsHanaConnection)
                return new DataLayerInstance(new DI.B1RecordsetDataLayerProvider());

            if (_instanceRecommended != null) return _instanceRecommended;

            var database = QuariFen.Control.DatabaseInformationController.GetDatabaseInformation();
            // The connection test runs once. Its result, whether ADO.NET or the recordset
            // fallback, is cached until a refresh.
            var checkedTest = QuariFen.Control.DatabaseInformationController.CanConnect(database);

            if (checkedTest.CanConnect)
                _instanceRecommended = new DataLayerInstance(new AdoNet.AdoNetDataLayerProvider(database.GetConnectionString()));
            else
                _instanceRecommended = new DataLayerInstance(new DI.B1RecordsetDataLayerProvider());

            return _instanceRecommended;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RefreshBestPossibleDataLayerInstance()
        {
            // Clearing both caches makes the next call check the file again and test the
            // connection again.
            _doesOverrideFileExist = null;
            _instanceRecommended = null;
        }
    }
}
