using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;


namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Base class for all B1 business object validators
    /// </summary>
    public abstract class B1BusinessObjectValidator : IB1BusinessObjectValidator
    {
        #region Non-public members

        private Action<ProgressEventArgs> _notifyProgress;
        private Action<ValidationCompletedEventArgs> _runAsyncCompleted;
        protected IB1BusinessObject BusinessObject;
        #endregion

        #region Implementation of IBusinessObjectValidator

        /// <summary>
        /// Validates the business object and returns a list of validation errors. If missing context information
        /// e.g. a null reference exception will be thrown
        /// </summary>
        /// <param name="businessObject">The business object to validate</param>
        /// <remarks>The <see cref="businessObject"/> acts as context for the validator e.g. additional information which
        /// the validator may need in order to validate the business object</remarks>
        public abstract IEnumerable<BusinessObjectValidationError> Validate(IB1BusinessObject businessObject);

        /// <summary>
        /// Refreshes cacehd context information for the validator in order to allow the validator to refresh its state when already being
        /// disposed of and reused
        /// </summary>
        public void RefreshCache()
        {
            // Dropping the maps makes the next SetHeaderPropertyMaps call rebuild them from
            // reflection instead of reusing maps built for an earlier object type.
            HeaderPropertyMaps = null;
            // The lookup caches are static and shared by every validator instance, so this refresh
            // also clears them for all other validators.
            CommonValidator.RefreshCache();

        }
        /// <summary>
        /// Validates the business object and returns a list of validation errors. If missing context information
        /// e.g. a null reference exception will be thrown
        /// </summary>
        /// <param name="businessObjects">The business objects to validate</param>
        /// <remarks>The <see cref="businessObjects"/> acts as context for the validator e.g. additional information which
        /// the validator may need in order to validate the business object</remarks>
        public IEnumerable<BusinessObjectValidationError> Validate(IEnumerable<IB1BusinessObject> businessObjects)
        {
            // Count() enumerates the sequence once before the loop enumerates it again, so a lazy
            // or one-shot sequence is read twice and must yield the same items both times for the
            // progress totals to match.
            var totalCount = businessObjects.Count();
            // One-based so the first progress report reads 1 of N; for 3 objects the reports are
            // 1/3, 2/3, 3/3, each sent before that object is validated.
            var currentCount = 1;
            var result = new List<BusinessObjectValidationError>();
            foreach (var item in businessObjects)
            {
                // Progress is raised on the calling thread, which is the worker thread when run
                // through ValidateAsync, so handlers that touch UI must marshal back themselves.
                DoNotifyProgress(new ProgressEventArgs(currentCount, totalCount, ProgressEventArgsType.NotSpecified, null));
                // Errors from all objects are collected into one flat list; an exception from any
                // object aborts the whole batch and no partial list is returned.
                result.AddRange(Validate(item));
                currentCount++;
            }
            return result;
        }
        /// <summary>
        /// Validates the business objects async and returns a list of validation errors. If missing context information
        /// e.g. a null reference exception will be thrown
        /// </summary>
        /// <param name="businessObjects">The business objects to validate</param>
        /// <remarks>The <see cref="businessObjects"/> acts as context for the validator e.g. additional information which
        /// the validator may need in order to validate the business object</remarks>
        public void ValidateAsync(IEnumerable<IB1BusinessObject> businessObjects)
        {
            // A new worker per call means overlapping calls run concurrently against the same
            // static caches.
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorkerDoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorkerRunWorkerCompleted;
            // The sequence is wrapped rather than copied, so it is enumerated later on the worker
            // thread and must not change in the meantime.
            backgroundWorker.RunWorkerAsync(new ValidatorParams(businessObjects));
        }

        /// <summary>
        /// Event used to notify progress during validation of business objects
        /// </summary>
        public event Action<ProgressEventArgs> NotifyProgress
        {
            // Lock-free add: retry until no other thread replaced the delegate between the read
            // and the swap, so concurrent subscriptions are never lost.
            add
            {
                Action<ProgressEventArgs> newDelegate;
                Action<ProgressEventArgs> currentDelegate = _notifyProgress;
                Action<ProgressEventArgs> temp;
                do
                {
                    temp = currentDelegate;
                    newDelegate = (Action<ProgressEventArgs>)Delegate.Combine(temp, value);
                    currentDelegate = Interlocked.CompareExchange(ref _notifyProgress, newDelegate, temp);
                }
                while (currentDelegate != temp);
            }
            // Same compare-and-swap loop as add, so a concurrent unsubscribe cannot overwrite
            // another thread's change.
            remove
            {
                Action<ProgressEventArgs> newDelegate;
                Action<ProgressEventArgs> currentDelegate = _notifyProgress;
                Action<ProgressEventArgs> temp;
                do
                {
                    temp = currentDelegate;
                    newDelegate = (Action<ProgressEventArgs>)Delegate.Remove(temp, value);
                    currentDelegate = Interlocked.CompareExchange(ref _notifyProgress, newDelegate, temp);
                }
                while (currentDelegate != temp);
            }
        }

        /// <summary>
        /// Event raised when validation async is completed
        /// </summary>
        public event Action<ValidationCompletedEventArgs> RunAsyncCompleted
        {
            // Same lock-free pattern as NotifyProgress, so subscribing is safe while the worker
            // thread is raising the event.
            add
            {
                Action<ValidationCompletedEventArgs> newDelegate;
                Action<ValidationCompletedEventArgs> currentDelegate = _runAsyncCompleted;
                Action<ValidationCompletedEventArgs> temp;
                do
                {
                    temp = currentDelegate;
                    newDelegate = (Action<ValidationCompletedEventArgs>)Delegate.Combine(temp, value);
                    currentDelegate = Interlocked.CompareExchange(ref _runAsyncCompleted, newDelegate, temp);
                }
                while (currentDelegate != temp);
            }
            remove
            {
                Action<ValidationCompletedEventArgs> newDelegate;
                Action<ValidationCompletedEventArgs> currentDelegate = _runAsyncCompleted;
                Action<ValidationCompletedEventArgs> temp;
                do
                {
                    temp = currentDelegate;
                    newDelegate = (Action<ValidationCompletedEventArgs>)Delegate.Remove(temp, value);
                    currentDelegate = Interlocked.CompareExchange(ref _runAsyncCompleted, newDelegate, temp);
                }
                while (currentDelegate != temp);
            }
        }

        private void BackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If DoWork threw, e.Result must not be read as it would rethrow; the completed event
            // is raised with a null result instead.
            var result = e.Error == null ? (IEnumerable<BusinessObjectValidationError>)e.Result : null;
            DoRunAsyncCompleted(new ValidationCompletedEventArgs(result));
        }

        private void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var parameters = (ValidatorParams)e.Argument;
            e.Result = Validate(parameters.BusinessObjects);
        }

        private void DoRunAsyncCompleted(ValidationCompletedEventArgs e)
        {
            // Copying the field first keeps the null check and the call on the same delegate even
            // if a handler is removed in between.
            var handler = _runAsyncCompleted;
            if (handler != null)
            {
                handler(e);
            }
        }

        private void DoNotifyProgress(ProgressEventArgs e)
        {
            // Local copy for the same reason as DoRunAsyncCompleted.
            var handler = _notifyProgress;
            if (handler != null)
            {
                handler(e);
            }
        }


        #endregion
        /// <summary>
        /// Null until SetHeaderPropertyMaps runs, and reset to null by RefreshCache.
        /// </summary>
        internal IEnumerable<IB1BusinessObjectPropertyMap> HeaderPropertyMaps;

        protected void SetHeaderPropertyMaps(IB1BusinessObject businessObject, Type enumType)
        {
            // The object is kept as context for derived validators, so later validation reads the
            // object from the most recent call.
            BusinessObject = businessObject;
            HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(BusinessObject.GetType(), B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(enumType), enumType, true);

        }
    }
}
