/*
 * Describes one stored template: its record code, whether it is the default, its name, its file
 * path and the root type it belongs to, all set at construction.
 * TemplateConfigurationValidationResult adds nothing to ValidationResultBase.
 */
namespace B1DocumentManager.Model
{
    public class TemplateConfiguration
    {
        #region Constructors

        /// <summary>
        /// The defaultTemplate argument becomes IsDefaultTemplate.
        /// </summary>
        public TemplateConfiguration(string code, bool defaultTemplate, string templateName, string filePath, RootType root)
        {
            IsDefaultTemplate = defaultTemplate;
            Root = root;
            Code = code;
            TemplateName = templateName;
            FilePath = filePath;
        }

        #endregion

        public RootType Root { get; private set; }
        public string Code { get; private set; }
        public bool IsDefaultTemplate { get; private set; }
        public string TemplateName { get; private set; }
        public string FilePath { get; private set; }
    }


    public class TemplateConfigurationValidationResult : ValidationResultBase
    {
        #region Properties
        #endregion Properties
    }
}
