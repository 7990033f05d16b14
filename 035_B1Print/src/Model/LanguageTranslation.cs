/*
 * Holds one translated string together with a numeric language value and a translation kind. All
 * three are set once in the constructor and are read-only from outside.
 */
namespace B1Print.Model
{
    internal class LanguageTranslation
    {
        #region Constructor

        public LanguageTranslation(int language, string translation, TranslationTypes translationTypes)
        {
            this.Language = language;
            this.Translation = translation;
            this.TranslationType = translationTypes;
        }

        #endregion

        #region Propeties

        public int Language { get; private set; }
        public string Translation { get; private set; }
        public TranslationTypes TranslationType { get; private set; }

        #endregion

    }
}
