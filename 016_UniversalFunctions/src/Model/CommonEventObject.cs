/*
 * Plain holder bundling an event's bubble flag, source and target rows, two form strings and an
 * untyped extra object, all set together by the constructor and writable afterwards.
 */
using System;

namespace UniversalFunctions.Model
{
    public class CommonEventObject
    {
        public CommonEventObject(bool bubbleEvent, int sourceRow, int targetRow, string formTypeEx, string formDataObjectKey, object extendedEventInformation)
        {
            BubbleEvent = bubbleEvent;
            SourceRow = sourceRow;
            TargetRow = targetRow;
            FormTypeEx = formTypeEx;
            FormDataObjectKey = formDataObjectKey;
            ExtendedEventInformation = extendedEventInformation;
        }

        public String FormTypeEx { get; set; }
        public bool BubbleEvent { get; set; }
        public int TargetRow { get; set; }
        public int SourceRow { get; set; }
        public string FormDataObjectKey { get; set; }
        /// <summary>
        /// Typed as object, so readers must cast it back to whatever type the producer stored.
        /// </summary>
        public object ExtendedEventInformation { get; set; }
    }
}
