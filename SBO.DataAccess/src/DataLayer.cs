/*
 * Keeps one process-wide DataLayerInstance behind a lock and forwards every static shortcut to it.
 * Initialize must run before any other call; until then GetInstance throws
 * InvalidOperationException. Calling Initialize again replaces the instance, and callers that
 * already fetched the old one keep using it. Each shortcut's parsing option defaults to
 * QueryParsingOptions.Smart.
 */
using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>
    /// The application-wide data layer: Initialize sets the provider once the company is
    /// connected, and the shortcuts run on a DataLayerInstance over it.
    /// </summary>
    public static class DataLayer
    {
        /// <summary>
        /// The lock guards only the swap and read of the instance reference; work on the instance
        /// runs outside it.
        /// </summary>
        private static readonly object Sync = new object();
        private static DataLayerInstance _instance;

        public static void Initialize(IDataLayerProvider provider)
        {
            // The instance is built before the lock is taken, so a constructor that throws leaves
            // the previous instance in place.
            var instance = new DataLayerInstance(provider);
            lock (Sync)
            {
                _instance = instance;
            }
        }

        public static bool IsProviderInitialized()
        {
            lock (Sync)
            {
                // Nothing in this class sets the instance back to null, so once true this stays
                // true.
                return _instance != null;
            }
        }

        public static DataLayerInstance GetInstance()
        {
            lock (Sync)
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException("The data layer has no provider; call DataLayer.Initialize first");
                }

                return _instance;
            }
        }

        /// <summary>The objects of a mapped class, read through the initialized provider.</summary>
        public static class ObjectGenerator<T> where T : IB1Object, new()
        {
            /// <summary>
            /// Each call fetches the current instance anew, so it uses whichever provider was set
            /// by the latest Initialize.
            /// </summary>
            public static List<T> GetRecords()
            {
                return GetInstance().ObjectGenerator<T>().GetRecords();
            }

            /// <summary>
            /// The condition text is passed through unchanged; its handling belongs to the
            /// instance.
            /// </summary>
            public static List<T> GetRecords(string whereCondition)
            {
                return GetInstance().ObjectGenerator<T>().GetRecords(whereCondition);
            }
        }

        public static void ExecuteCommand(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            // Like every shortcut below, this calls GetInstance first, so it throws until
            // Initialize has run.
            GetInstance().ExecuteCommand(commandText, options);
        }

        public static void ExecuteCommand(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            GetInstance().ExecuteCommand(command, options);
        }

        /// <summary>
        /// The text and command overloads differ only in whether named parameters travel with the
        /// statement.
        /// </summary>
        public static IDataLayerReader GetRecords(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetRecords(commandText, options);
        }

        public static IDataLayerReader GetRecords(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetRecords(command, options);
        }

        public static IDataLayerRecord GetRecord(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetRecord(commandText, options);
        }

        public static IDataLayerRecord GetRecord(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetRecord(command, options);
        }

        /// <summary>
        /// Forwarded unchanged, so the conversion of the result is decided by the instance, not
        /// here.
        /// </summary>
        public static int GetValueAsInteger(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetValueAsInteger(commandText, options);
        }

        public static int GetValueAsInteger(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetValueAsInteger(command, options);
        }

        public static string GetValueAsString(string commandText, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetValueAsString(commandText, options);
        }

        public static string GetValueAsString(IDataLayerCommand command, QueryParsingOptions options = QueryParsingOptions.Smart)
        {
            return GetInstance().GetValueAsString(command, options);
        }
    }
}
