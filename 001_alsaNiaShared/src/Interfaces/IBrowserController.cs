/*
 * Declares opening a URL with an Action callback; the bind name and bound object are optional and
 * default to null.
 */
using System;

namespace alsaNia.Shared.Interfaces
{
    public interface IBrowserController
    {
        void LaunchUrl(string url, Action onBrowserDone, string objectToBindname = null, object objectToBind = null);
    }
}
