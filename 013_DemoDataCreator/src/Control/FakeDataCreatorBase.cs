/*
 * Base class for the generic fake-data creators. Subclasses implement GenerateFakeData and report
 * progress through OnNotify, which raises NotifyProgress only when something has subscribed to it.
 */
using System;
using System.Collections.Generic;
using DemoDataCreator.Interface;
using DemoDataCreator.Model;

namespace DemoDataCreator.Control
{
    public abstract class FakeDataCreatorBase<T> : IFakeDataCreator<T>
    {
        public event Action<NotificationEntry> NotifyProgress;
        public abstract List<T> GenerateFakeData(int count);

        protected virtual void OnNotify(NotificationEntry obj)
        {
            NotifyProgress?.Invoke(obj);
        }

        protected virtual void OnNotify(string comment)
        {
            // A null or empty comment is dropped, so no entry is raised for it.
            if (!string.IsNullOrEmpty(comment))
            {
                OnNotify(new NotificationEntry(comment));
            }
        }
    }
}
