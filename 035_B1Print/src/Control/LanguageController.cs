/*
 * Reads multilingual translations for fields of the @BOY_85_ACTION user table, and the language
 * codes stored on business partners and documents. The translation queries join each translation
 * row (MLT1) to its header (OMLT) and match on table, field alias and primary key. Every value
 * except a table name is passed as a parameter.
 */
using System.Collections.Generic;
using B1Print.Model;
using Elderix.Utilities;
using SBO.DataAccess;

namespace B1Print.Control
{
    class LanguageController
    {
        /// <summary>
        /// Returns one field's translation for one language. fieldAlias is given without the U_
        /// prefix, which is added here, so "NAME" is looked up as "U_NAME".
        /// </summary>
        public static string GetTranslation(string fieldAlias, string pk, int langCode)
        {
            var sb = new SqlBuilder();
            sb.AppendFormat("SELECT Trans");
            sb.AppendFormat("FROM");
            sb.AppendFormat("MLT1 T0 JOIN OMLT T1");
            sb.AppendFormat("ON T0.TranEntry = T1.TranEntry");
            sb.AppendFormat("WHERE");
            sb.AppendFormat("T0.LangCode = @Language");
            sb.AppendFormat("AND T1.TableName = @Table");
            sb.AppendFormat("AND T1.FieldAlias = @Field");
            sb.AppendFormat("AND T1.PK = @PrimaryKey");

            var c = new DataLayerCommand(sb.ToString());
            c.AddParameter("@Language", langCode);
            c.AddParameter("@Table", "@BOY_85_ACTION");
            c.AddParameter("@Field", "U_" + fieldAlias);
            c.AddParameter("@PrimaryKey", pk);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(c);
        }

        /// <summary>
        /// Uses the same match as GetTranslation but across all languages, giving one
        /// LanguageTranslation per stored language with its type left Undefined. No match gives an
        /// empty list.
        /// </summary>
        public static List<LanguageTranslation> GetAllTranslation(string fieldAlias, string pk)
        {
            var languageTranslations = new List<LanguageTranslation>();

            var sb = new SqlBuilder();
            sb.AppendFormat("SELECT LangCode, Trans");
            sb.AppendFormat("FROM");
            sb.AppendFormat("MLT1 T0 JOIN OMLT T1");
            sb.AppendFormat("ON T0.TranEntry = T1.TranEntry");
            sb.AppendFormat("WHERE");
            sb.AppendFormat("T1.TableName = @Table");
            sb.AppendFormat("AND T1.FieldAlias = @Field");
            sb.AppendFormat("AND T1.PK = @PrimaryKey");

            var c = new DataLayerCommand(sb.ToString());
            c.AddParameter("@Table", "@BOY_85_ACTION");
            c.AddParameter("@Field", "U_" + fieldAlias);
            c.AddParameter("@PrimaryKey", pk);

            using (var rw = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(c))
            {
                foreach (var row in rw.Rows)
                {
                    languageTranslations.Add(new LanguageTranslation(row.GetValueAsInteger("LangCode"), row.GetValueAsString("Trans"), TranslationTypes.Undefined));
                }
            }

            return languageTranslations;
        }

        public static int GetLanguageFromBpCode(string bpCardCode)
        {
            var c = new DataLayerCommand(string.Format("SELECT LangCode FROM OCRD WHERE CardCode = @CardCode"));
            c.AddParameter("@CardCode", bpCardCode);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(c);
        }

        /// <summary>
        /// The table name goes into the SQL text itself, so it must name a table that has LangCode
        /// and DocEntry columns. Only the entry number is a parameter.
        /// </summary>
        public static int GetLanguageFromDocument(string table, int docEntry)
        {
            var c = new DataLayerCommand(string.Format("SELECT LangCode FROM {0} WHERE DocEntry = @DocEntry", table));
            c.AddParameter("@DocEntry", docEntry);

            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(c);
        }
    }
}
