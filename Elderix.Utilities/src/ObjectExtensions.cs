using System;

namespace Elderix.Utilities
{
    /// <summary>
    /// Null-safe chains: line.IfNotNull(x =&gt; x.Action).Return(x =&gt; x.Code, string.Empty) gives the
    /// action's code, or "" when the line or its action is null.
    /// </summary>
    public static class ObjectExtensions
    {
        public static TResult IfNotNull<T, TResult>(this T value, Func<T, TResult> selector)
        {
            return value == null ? default(TResult) : selector(value);
        }

        public static TResult Return<T, TResult>(this T value, Func<T, TResult> selector, TResult fallback)
        {
            return value == null ? fallback : selector(value);
        }

        /// <summary>Runs the action on the object and returns the object, so it can be set up in one chain.</summary>
        public static T Invoke<T>(this T target, Action<T> configure)
        {
            configure(target);
            return target;
        }

        /// <summary>Runs the action on every element of the sequence, in order.</summary>
        public static void ForEach<T>(this System.Collections.Generic.IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
