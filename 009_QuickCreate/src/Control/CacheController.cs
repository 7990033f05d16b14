/*
 * Keeps form XML files in a per-user cache folder and decides whether a cached file can be reused.
 * It does this by comparing the file's MD5 hash with a hash stored in the user table BOY_23_QCXH
 * for the same database, language and form type. The stored rows are loaded into a static list on
 * first use. They are reloaded after every write through UpdateDatabaseXmlHash or
 * ResetDatabaseXmlHash, so CheckXmlFile always compares against the latest rows. Callers are
 * expected to write the XML file and then call UpdateDatabaseXmlHash, so that later CheckXmlFile
 * calls accept it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Elderix.Utilities;
using QuickCreate.Model;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace QuickCreate.Control
{
	public static class CacheController
	{
		/// <summary>
		/// This is null until the first CheckXmlFile call. Each reload through GetFromDatabase
		/// replaces it with a new list.
		/// </summary>
		private static List<DatabaseHash> _databaseHashes;

		/// <summary>
		/// Returns the hash bytes as dash-separated hex pairs, such as "0A-1B-…". This same form is
		/// what gets stored and later compared, so both sides must come from this method.
		/// </summary>
		static string GetMd5HashFromFile(string fileName)
		{
			var file = new FileStream(fileName, FileMode.Open);
			var md5 = new MD5CryptoServiceProvider();
			var retVal = md5.ComputeHash(file);
			file.Close();
			return BitConverter.ToString(retVal);
		}

		/// <summary>
		/// Returns true only when the file exists and a stored row for the current database,
		/// language and form type has the same hash. If the file exists but has no matching row or
		/// a different hash, it is deleted, so the caller must rebuild it.
		/// </summary>
		public static bool CheckXmlFile(string formType)
		{
			if (_databaseHashes == null)
			{
				GetFromDatabase();
			}

			var path = GetPath(formType);

			if (File.Exists(path))
			{
				var languageIdentifier = Addon.LanguageIdentifier;
				var databaseName = Addon.CurrentDatabaseName;
				var databaseHash =
					_databaseHashes.FirstOrDefault(db => db.DatabaseName == databaseName && db.LanguageIdentifier == languageIdentifier && db.FormType == formType);

				if (databaseHash != null && databaseHash.XmlHash == GetMd5HashFromFile(path))
				{
					return true;
				}
				File.Delete(path);
			}
			return false;
		}

		/// <summary>
		/// Builds the file name as &lt;form type&gt;_&lt;language&gt;_&lt;database&gt;.xml inside
		/// the cache folder. Any "/" in the database name becomes "_". For example, form type
		/// "139", language 3 and database "A/B" give "139_3_A_B.xml".
		/// </summary>
		public static string GetPath(string formType)
		{
			var languageIdentifier = Addon.LanguageIdentifier;
			var databaseName = Addon.CurrentDatabaseName;
			string wantedFileName = string.Format("{0}\\{1}_{2}_{3}.xml",
				Addon.AddonData.GetUserCachedDataFolder(),
				formType,
				languageIdentifier,
				databaseName.Replace("/", "_"));

			return MakeFileSafe(wantedFileName, "_");
		}

		/// <summary>
		/// Cleans the directory part and the file name separately, because the two have different
		/// invalid-character sets. A '/' in the database name is replaced in GetPath (only there, as
		/// '/' also separates the cache folder's own path under Mono); it would otherwise split the
		/// name into folders.
		/// </summary>
		static string MakeFileSafe(string wantedFileName, string replaceChar)
		{
			var path = Path.GetDirectoryName(wantedFileName);
			var filename = Path.GetFileName(wantedFileName);

			// Each invalid character is replaced in turn by folding over the character list. For
			// example, on a system where ':' is invalid, "a:b.xml" becomes "a_b.xml".
			filename = Path.GetInvalidFileNameChars()
							.Aggregate(filename, (current, invalidFilenameChar) => current.Replace(invalidFilenameChar.ToString(), replaceChar));
			path = Path.GetInvalidPathChars().Aggregate(path, (current, invalidPathChar) => current.Replace(invalidPathChar.ToString(), replaceChar));

			return path + "\\" + filename;
		}

		/// <summary>
		/// The old row for this database, language and form type is deleted first, so at most one
		/// row per combination exists before the new hash is added. After that, the list in memory
		/// is reloaded.
		/// </summary>
		public static void UpdateDatabaseXmlHash(string formType)
		{
			var languageIdentifier = Addon.LanguageIdentifier;
			var databaseName = Addon.CurrentDatabaseName;
			var path = GetPath(formType);

			if (File.Exists(GetPath(formType)))
			{
				DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1}='{2}' AND U_{3}='{4}' AND U_{5}='{6}'", "BOY_23_QCXH", "BOY_XMLLI", StringHelper.PrepareAsSqlValue(languageIdentifier), "BOY_DBNAME", StringHelper.PrepareAsSqlValue(databaseName), "BOY_FORMTYPE", StringHelper.PrepareAsSqlValue(formType)));

				string md5Hash = GetMd5HashFromFile(path);
				B1UserTable ut = new B1UserTable("BOY_23_QCXH");
				ut["U_BOY_XMLLI"].ValueAsString = languageIdentifier;
				ut["U_BOY_XMLHASH"].ValueAsString = md5Hash;
				ut["U_BOY_DBNAME"].ValueAsString = databaseName;
				ut["U_BOY_FORMTYPE"].ValueAsString = formType;
				ut.AddWithAutoCode(true);

				GetFromDatabase();
				GC.Collect();
			}
			else
			{
				Notification.MessageBox("Could not find xml file when updating database hash (Quick Create)");
			}
		}

		/// <summary>
		/// Removes the stored hashes for this form type across every database and language, so the
		/// next CheckXmlFile call for it deletes the cached file. The finally block reloads the
		/// list even when the delete fails.
		/// </summary>
		public static void ResetDatabaseXmlHash(string formType)
		{
			try
			{
				DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1}=N'{2}'", "BOY_23_QCXH", "BOY_FORMTYPE", StringHelper.PrepareAsSqlValue(formType)));
			}
			catch (Exception ex)
			{
				Notification.MessageBox("Could not reset Quick Create hash: " + ex);
			}
			finally
			{
				GetFromDatabase();
				GC.Collect();
			}
		}

		/// <summary>
		/// Reads every row of BOY_23_QCXH into a new list. The reader is closed in finally, even if
		/// reading a row throws.
		/// </summary>
		static void GetFromDatabase()
		{
			_databaseHashes = new List<DatabaseHash>();
			var query = new StringBuilder();
			query.AppendFormat("SELECT");
			query.AppendFormat(" U_{0} AS {1},", "BOY_XMLLI", "LanguageIdentifier");
			query.AppendFormat(" U_{0} AS {1},", "BOY_XMLHASH", "XmlHash");
			query.AppendFormat(" U_{0} AS {1},", "BOY_DBNAME", "DatabaseName");
			query.AppendFormat(" U_{0} AS {1}", "BOY_FORMTYPE", "FormType");
			query.AppendFormat(" FROM [@{0}]", "BOY_23_QCXH");

			var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
			try
			{
				foreach (var row in reader.Rows)
				{
					var languageIdentifier = row.GetValueAsString("LanguageIdentifier");
					var xmlHash = row.GetValueAsString("XmlHash");
					var databaseName = row.GetValueAsString("DatabaseName");
					var formType = row.GetValueAsString("FormType");

					_databaseHashes.Add(new DatabaseHash(languageIdentifier, databaseName, xmlHash, formType));
				}
			}
			finally
			{
				reader.Close();
			}
		}
	}
}
