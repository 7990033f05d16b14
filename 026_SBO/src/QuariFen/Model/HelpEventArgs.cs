/*
 * Carries a BubbleEvent flag and a help topic id. Both have public setters, so code that receives
 * the object can change either value after construction.
 */
using SBO.UI.Collections;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Model
{
    public class HelpEventArgs
    {
        #region Properties

        public bool BubbleEvent { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        public string TopicId { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HelpEventArgs(bool bubbleEvent, string topicId)
        {
            BubbleEvent = bubbleEvent; 
            TopicId = topicId;
        }

        #endregion
    }
}
