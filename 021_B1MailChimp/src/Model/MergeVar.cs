/*
 * Pairs a merge variable's name with its tag in two public fields that callers may overwrite.
 */
namespace B1MailChimp.Model
{
    public class MergeVar
    {
        #region Constructors and Destructors

        public MergeVar(string name, string tag)
        {
            Name = name;
            Tag = tag;
        }
        #endregion

        #region Constants and Fields

        public string Name;

        public string Tag;
        #endregion
    }
}
