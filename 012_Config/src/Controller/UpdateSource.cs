using Config.Model;

namespace Config.Controller
{
    /// <summary>
    ///     This enum is used to descibed the source of an update requested by the UpdateController.
    /// </summary>
    public enum UpdateSource
    {
        /// <summary>
        /// Members have no explicit values, so reordering them changes their numbers.
        /// </summary>
        Startup,
        MainConfiguration,
        Wizard
    }
}
