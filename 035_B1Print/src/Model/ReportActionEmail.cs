/*
 * Holds the settings of one email report action and resolves its subject, body and attachment file
 * name per language. Default texts come from the constructor; a language-specific version is
 * looked up through LanguageController the first time it is asked for and then kept in a
 * per-language dictionary for the life of the instance. The remaining delivery, grouping,
 * recipient and attachment options are plain read-only values set once by the constructor.
 */
using System.Collections.Generic;
using B1Print.Control;

namespace B1Print.Model
{
    public class ReportActionEmail
    {
        /// <summary>
        /// The action's code, passed with each translation lookup to name which action's texts to
        /// fetch.
        /// </summary>
        private readonly string _code;
        private readonly string _attachmentFileTemplate;
        private readonly string _body;
        private readonly string _subject;

        /// <summary>
        /// Per-language caches keyed by language code; each entry holds either the found
        /// translation or the default text used in its place.
        /// </summary>
        private readonly Dictionary<int, string> _bodyTranslations =
            new Dictionary<int, string>();

        private readonly Dictionary<int, string> _subjectTranslations =
            new Dictionary<int, string>();

        private readonly Dictionary<int, string> _attachmentTranslations =
            new Dictionary<int, string>();

        /// <summary>
        /// All values are stored as given, with no checks; null lists or configurations stay null.
        /// </summary>
        public ReportActionEmail(string code, string subject, string body, EmailBodyFormat bodyFormat,
                                 ReportExportType attachmentType, string attachmentfileTemplate,
                                 string additionalAttachments,
                                 bool groupEmails,
                                 GroupType groupType, EmailDeliveryMethod deliveryMethod, string outlookDraftOption,
                                 List<ReportActionEmailRecipient> recipients, SmtpConfiguration smtpConfiguration,
                                 EmailDeliveryMethod deliveryMethodServer, bool outlookDraftServer,
                                 SmtpConfiguration smtpConfigurationServer,
                                 ExchangeConfiguration exchangeConfiguration,
                                 ExchangeConfiguration exchangeConfigurationServer,
                                 bool exchangeDraft, bool exchangeDraftServer, bool ignoreMissingAdditionalAttachments,
                                 string compressAdditionalAttachmentsZipName,
                                 bool compressAdditionalAttachments, bool previewEmail, bool usePersonalExchange)
        {
            this._code = code;
            _attachmentFileTemplate = attachmentfileTemplate;
            DeliveryMethodServer = deliveryMethodServer;
            OutlookDraftServer = outlookDraftServer;
            SmtpConfigurationServer = smtpConfigurationServer;
            SmtpConfiguration = smtpConfiguration;
            GroupEmails = groupEmails;
            AttachmentType = attachmentType;
            AdditionalAttachments = additionalAttachments;
            DeliveryMethod = deliveryMethod;
            OutlookDraftOption = outlookDraftOption;
            _body = body;
            BodyFormat = bodyFormat;
            _subject = subject;
            Recipients = recipients;
            GroupType = groupType;
            ExchangeConfiguration = exchangeConfiguration;
            ExchangeConfigurationServer = exchangeConfigurationServer;
            ExchangeDraft = exchangeDraft;
            ExchangeDraftServer = exchangeDraftServer;
            IgnoreMissingAdditionalAttachments = ignoreMissingAdditionalAttachments;
            CompressAdditionalAttachmentsZipName = compressAdditionalAttachmentsZipName;
            CompressAdditionalAttachments = compressAdditionalAttachments;
            PreviewEmail = previewEmail;
            UsePersonalExchange = usePersonalExchange;
        }

        public SmtpConfiguration SmtpConfiguration { get; private set; }
        public ReportExportType AttachmentType { get; private set; }
        public EmailDeliveryMethod DeliveryMethod { get; private set; }
        public EmailBodyFormat BodyFormat { get; private set; }
        public bool GroupEmails { get; private set; }
        public GroupType GroupType { get; private set; }
        public string OutlookDraftOption { get; private set; }
        public List<ReportActionEmailRecipient> Recipients { get; private set; }
        public string AdditionalAttachments { get; private set; }
        public string CompressAdditionalAttachmentsZipName { get; private set; }

        #region V5.0.2

        #region Server email action

        /// <summary>
        /// Each delivery setting exists in a plain form and a form with the Server suffix; this
        /// class only stores both, and nothing here chooses between them.
        /// </summary>
        public EmailDeliveryMethod DeliveryMethodServer { get; private set; }
        public bool OutlookDraftServer { get; private set; }
        public SmtpConfiguration SmtpConfigurationServer { get; private set; }
        public ExchangeConfiguration ExchangeConfiguration { get; private set; }
        public ExchangeConfiguration ExchangeConfigurationServer { get; private set; }
        public bool ExchangeDraft { get; private set; }
        public bool UsePersonalExchange { get; private set; }
        public bool ExchangeDraftServer { get; private set; }

        #endregion

        public bool IgnoreMissingAdditionalAttachments { get; private set; }
        public bool CompressAdditionalAttachments { get; private set; }
        public bool PreviewEmail { get; private set; }

        #endregion
        
        /// <summary>
        /// With no language the default body comes back without any lookup. Otherwise the cache is
        /// tried first, then LanguageController with the key BOY_MAIL_BODY and this action's code.
        /// A null or empty translation falls back to the default body, and that fallback is cached
        /// too: e.g. for lang 3 with no translation, the first call looks it up and stores the
        /// default under 3, and later calls for 3 return it without asking again, even if a
        /// translation appears meanwhile.
        /// </summary>
        public string GetBody(int? lang = null)
        {
            if (lang == null) return _body;
            // The (int) cast cannot throw here, since a null lang has already returned.
            if (_bodyTranslations.ContainsKey((int)lang)) return _bodyTranslations[(int)lang];
            var translation = LanguageController.GetTranslation("BOY_MAIL_BODY", _code, (int)lang);
            if (string.IsNullOrEmpty(translation)) translation = _body;
            _bodyTranslations.Add((int)lang, translation);
            return translation;
        }

        /// <summary>
        /// Same lookup and caching as GetBody, using the key BOY_MAIL_SUBJECT and the default
        /// subject as fallback.
        /// </summary>
        public string GetSubject(int? lang = null)
        {
            if (lang == null) return _subject;
            if (_subjectTranslations.ContainsKey((int)lang)) return _subjectTranslations[(int)lang];
            var translation = LanguageController.GetTranslation("BOY_MAIL_SUBJECT", _code, (int)lang);
            if (string.IsNullOrEmpty(translation)) translation = _subject;
            _subjectTranslations.Add((int)lang, translation);
            return translation;
        }

        /// <summary>
        /// Same lookup and caching as GetBody, using the key BOY_MAIL_ATTFILE and the default
        /// attachment file template as fallback.
        /// </summary>
        public string GetAttachmentFileTemplate(int? lang = null)
        {
            if (lang == null) return _attachmentFileTemplate;
            if (_attachmentTranslations.ContainsKey((int)lang)) return _attachmentTranslations[(int)lang];
            var translation = LanguageController.GetTranslation("BOY_MAIL_ATTFILE", _code, (int)lang);
            if (string.IsNullOrEmpty(translation)) translation = _attachmentFileTemplate;
            _attachmentTranslations.Add((int)lang, translation);
            return translation;
        }
    }
}
