/*
 * Holds the values that describe an opened log instance: a UDO code, a key and an instance number.
 */
namespace SBO.UI.Events
{
    public class LogInstanceOpenEventArgs
    {
        #region Properties
        public string UdoCode { get; set; }
        public string Key { get; private set; }
        public int Instance { get; set; }
        #endregion //Properties

        #region Constructors
        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments, and Key can
        /// be set only here.
        /// </summary>
        internal LogInstanceOpenEventArgs(string udoCode, string key, int instance)
        {
            UdoCode = udoCode;
            Key = key;
            Instance = instance;
        }
        #endregion // Constructors
    }
}
