/*
 * Maps a row of the B1 table @BOY_SBO_FEEDBACK to an object, with each property tied to a column
 * by B1Field and a flag telling whether the feedback system is used.
 */
#region using directives
using SBO;
using System.Windows.Forms;
#endregion

namespace SBO.QuariFen.Model
{
    [B1Table("@BOY_SBO_FEEDBACK")]
    public class FeedbackControl : IB1Object
    {
        [B1Field("U_BOY_USE_FEEDBACK")]
        public bool UseFeedbackSystem { get; set; }
        [B1Field("Code")]
        public string Code { get; private set; }
        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// Leaves every property at its default: the flag is false and Code and Name are null.
        /// </summary>
        public FeedbackControl()
        {
            
        }

        public FeedbackControl(string code, string name,bool useFeedbackSystem)
        {
            UseFeedbackSystem = useFeedbackSystem;
            Code = code;
            Name = name;
        }
    }
}
