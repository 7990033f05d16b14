/*
 * Holds a save action's export type, open-after flag and a file name template that can differ per
 * language. The template is resolved like the email texts: the default when no language is given,
 * else looked up once through LanguageController and cached per language.
 */
using System.Collections.Generic;
using B1Print.Control;

namespace B1Print.Model
{
    public class ReportActionSave
    {
        private readonly string _code;
        private readonly string _templateFileName;
        private readonly Dictionary<int?, string> _templateFileNameTranslations = new Dictionary<int?, string>();

        public ReportActionSave(string code, ReportExportType reportExportType, string templateFileName,
                                 bool openAfterGeneration)
        {
            _code = code;
            ReportExportType = reportExportType;
            _templateFileName = templateFileName;
            OpenAfterGeneration = openAfterGeneration;
        }

        public ReportExportType ReportExportType { get; private set; }
        public bool OpenAfterGeneration { get; private set; }

        public string GetTemplateFileName(int? lang = null)
        {
            if (lang == null) return _templateFileName;
            // The dictionary is keyed by int?, but a null lang has already returned above, so no
            // null key is ever stored.
            if (_templateFileNameTranslations.ContainsKey(lang)) return _templateFileNameTranslations[lang];
            var translation = LanguageController.GetTranslation("BOY_SAVE_FILE", _code, (int)lang);
            if (string.IsNullOrEmpty(translation)) translation = _templateFileName;
            _templateFileNameTranslations.Add(lang, translation);
            return translation;
        }
    }
}
