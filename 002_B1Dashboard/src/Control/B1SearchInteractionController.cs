using SBO.DI.Metadata;

namespace B1Dashboard.Control
{
    /// <summary>Tells whether the search part is set up in this company, so the top bar offers its search box.</summary>
    public static class B1SearchInteractionController
    {
        private static bool? _active;

        /// <summary>True when the search part's configuration table exists; read once unless forceRefresh.</summary>
        public static bool IsB1SearchActiveInThisDatabase(bool forceRefresh = false)
        {
            if (forceRefresh || !_active.HasValue)
            {
                _active = UserDefinedTables.ExistTable("BOY_63_CONFIG");
            }
            return _active.Value;
        }
    }
}
