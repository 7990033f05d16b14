/*
 * Resolves the object name for a form type in a given SAP Business One UI language. A missing
 * language code defaults to English. The code then builds a table of ObjectNameTranslation entries
 * keyed by language code, picks the entry for the requested code and looks up the upper-cased form
 * type in that entry's FormTypes map. ReplaceObjectNameForBusinessPartnerLanguage inserts whatever
 * string comes back, including the fallback text.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.Businesslogic
{
    public static class TranslationHelper
    {
        /// <summary>
        /// Builds the language table anew on every call, with 25 entries, one for each listed
        /// BoLanguages value. A code outside these entries never yields a name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetObjectNameFromFormTypeAndLangCode(string formType, int? langCode)
        {
            // A null code is treated as ln_English, so the dictionary lookup below always receives
            // a real value.
            if (langCode == null)
                langCode = (int)SAPbouiCOM.BoLanguages.ln_English;

            // Keys are the integer values of the languages. Each ObjectNameTranslation is
            // constructed with its own code, and its FormTypes map supplies the names.
            var translations = new Dictionary<int?, ObjectNameTranslation>{
                { (int)SAPbouiCOM.BoLanguages.ln_Hebrew, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Hebrew) },
                { (int)SAPbouiCOM.BoLanguages.ln_English, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_English) },
                { (int)SAPbouiCOM.BoLanguages.ln_Polish, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Polish) },
                { (int)SAPbouiCOM.BoLanguages.ln_English_Gb, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_English_Gb) },
                { (int)SAPbouiCOM.BoLanguages.ln_German, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_German) },
                { (int)SAPbouiCOM.BoLanguages.ln_Danish, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Danish) },
                { (int)SAPbouiCOM.BoLanguages.ln_Norwegian, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Norwegian) },
                { (int)SAPbouiCOM.BoLanguages.ln_Italian, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Italian) },
                { (int)SAPbouiCOM.BoLanguages.ln_Hungarian, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Hungarian) },
                { (int)SAPbouiCOM.BoLanguages.ln_Chinese, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Chinese) },
                { (int)SAPbouiCOM.BoLanguages.ln_Dutch, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Dutch) },
                { (int)SAPbouiCOM.BoLanguages.ln_Finnish, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Finnish) },
                { (int)SAPbouiCOM.BoLanguages.ln_Greek, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Greek) },
                { (int)SAPbouiCOM.BoLanguages.ln_Portuguese, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Portuguese) },
                { (int)SAPbouiCOM.BoLanguages.ln_Swedish, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Swedish) },
                { (int)SAPbouiCOM.BoLanguages.ln_French, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_French) },
                { (int)SAPbouiCOM.BoLanguages.ln_Spanish, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Spanish) },
                { (int)SAPbouiCOM.BoLanguages.ln_Russian, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Russian) },
                { (int)SAPbouiCOM.BoLanguages.ln_Spanish_La, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Spanish_La) },
                { (int)SAPbouiCOM.BoLanguages.ln_Czech_Cz, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Czech_Cz) },
                { (int)SAPbouiCOM.BoLanguages.ln_Slovak_Sk, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Slovak_Sk) },
                { (int)SAPbouiCOM.BoLanguages.ln_Korean_Kr, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Korean_Kr) },
                { (int)SAPbouiCOM.BoLanguages.ln_Portuguese_Br, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Portuguese_Br) },
                { (int)SAPbouiCOM.BoLanguages.ln_Japanese_Jp, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Japanese_Jp) },
                { (int)SAPbouiCOM.BoLanguages.ln_Turkish_Tr, new ObjectNameTranslation((int)SAPbouiCOM.BoLanguages.ln_Turkish_Tr) }
            };

            if (translations.ContainsKey(langCode))
            {
                var translation = translations[langCode];
                // The lookup key is upper-cased, so "form1" is searched for as "FORM1".
                if (translation.FormTypes.ContainsKey(formType.ToUpperInvariant()))
                    return translation.FormTypes[formType.ToUpperInvariant()];
            }

            // Reached both for an unlisted language and for a listed language that lacks the form
            // type. The text names the code: for example, langCode 9999 gives "Unkown langcode:
            // 9999".
            return "Unkown langcode: " + langCode;
        }
    }
}
