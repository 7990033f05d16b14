/*
 * Keeps the feedback configuration, a single record keyed Setup, in a static cache. The first
 * GetConfiguration call loads it from the database, and later calls return the same object until
 * UpdateConfiguration writes a record and reloads it.
 */
using System;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.QuariFen.Control
{
    public class FeedbackController
    {
        private static Model.FeedbackControl _cachedConfig;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Model.FeedbackControl GetConfiguration()
        {
            if (_cachedConfig == null)
            {
                _cachedConfig = GetFromDatabase();
            }

            return _cachedConfig;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Model.FeedbackControl GetFromDatabase()
        {
            // The callback ignores its table argument and passes AddRecordIfItDoesNotExist a
            // default Setup record whose flag is true.
            Action<B1UserTable> addIfNotExistCallback = ut => B1UserTable.AddRecordIfItDoesNotExist(new Model.FeedbackControl("Setup", "Setup", true));
            return B1UserTable.ObjectGenerator<Model.FeedbackControl>.GetRecord("Setup", addIfNotExistCallback);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateConfiguration(Model.FeedbackControl feedbackControl)
        {
            B1UserTable.UpdateRecord(feedbackControl);
            RefreshCache();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RefreshCache()
        {
            _cachedConfig = GetFromDatabase();
        }
    }
}
