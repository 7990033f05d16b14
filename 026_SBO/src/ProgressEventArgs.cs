/*
 * Event data reporting progress as a current count against a total, with an optional kind and a
 * free-form argument object.
 */
using System;

namespace SBO
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progressCurrentCount, int progressTotalCount, ProgressEventArgsType progressType = ProgressEventArgsType.NotSpecified, object arguments = null)
        {
            this.ProgressCurrentCount = progressCurrentCount;
            this.ProgressTotalCount = progressTotalCount;
            this.ProgressType = progressType;
            this.Arguments = arguments;
        }
        /// <summary>
        /// The two counts are fixed once built, while ProgressType and Arguments can still be
        /// changed afterwards.
        /// </summary>
        public int ProgressCurrentCount { get; private set; }
        public int ProgressTotalCount { get; private set; }
        public ProgressEventArgsType ProgressType { get; set; }
        public object Arguments { get; set; }
    }
}
