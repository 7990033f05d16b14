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
    }
}
