/*
 * Groups a language identifier, a database name and an XML hash with a form type. Only FormType
 * can change after construction.
 */
using System;

namespace QuickCreate.Model
{
    internal class DatabaseHash
    {
        public String LanguageIdentifier { get; private set; }
        public String DatabaseName { get; private set; }
        public String XmlHash { get; private set; }
        public String FormType { get; set; }


        public DatabaseHash(String languageIdentifier, String databaseName, String xmlHash, String formType)
        {
            LanguageIdentifier = languageIdentifier;
            DatabaseName = databaseName;
            XmlHash = xmlHash;
            FormType = formType;
        }
    }
}
