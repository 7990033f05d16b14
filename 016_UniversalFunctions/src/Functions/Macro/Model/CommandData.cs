/*
 * Immutable holder for four values that the constructor sets once: a description, Panelevel, a
 * height to increase by and a comment. Nothing here reads, checks or defaults them, so null
 * strings pass through as given.
 */
namespace UniversalFunctions.Functions.Macro.Model
{
    public class CommandData
    {
        #region Constructors

        public CommandData(string description, int panelevel, int heightToIncrease, string comment)
        {
            Description = description;
            Panelevel = panelevel;
            HeightToIncrease = heightToIncrease;
            Comment = comment;
        }

        #endregion

        #region Public Properties

        public string Description { get; private set; }

        public int Panelevel { get; private set; }

        public int HeightToIncrease { get; private set; }

        public string Comment { get; private set; }

        #endregion
    }
}
