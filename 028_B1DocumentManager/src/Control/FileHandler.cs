/*
 * Files a document under a per-record folder and lists the files already filed there. SaveFile
 * builds the target path from the root folder, key, optional name and category. It then adds
 * keyword pairs to the file name, adds a numeric suffix until the name is free, and finally moves
 * or copies the source file there. GetFiles finds the matching record folders under a root and
 * returns every file beneath them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using B1DocumentManager.Model;
using SBO.Logging;

#endregion

namespace B1DocumentManager.Control
{
    public static class FileHandler
    {
        #region Public Methods

        /// <summary>
        /// The destination folder is created during name building, before the uniqueness check and
        /// the move or copy.
        /// </summary>
        public static string SaveFile(SaveFileParams saveFileParams)
        {
            string fileNameToSave = GetFileNameToSave(saveFileParams);

            fileNameToSave = CreateUniqueFilename(fileNameToSave);

            switch (saveFileParams.OperationType)
            {
                case FileOperationType.Move:
                    File.Move(saveFileParams.FileName, fileNameToSave);
                    break;
                case FileOperationType.Copy:
                    File.Copy(saveFileParams.FileName, fileNameToSave);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return fileNameToSave;
        }

        private static string CreateUniqueFilename(string fileNameToSave)
        {
            // The suffix is always built from the original name, so it never stacks: if "a.pdf"
            // and "a-1.pdf" exist, the result is "a-2.pdf". If only "a.pdf" exists, the result is
            // "a-1.pdf".
            string alreadyQuoteatedFileName = fileNameToSave;

            int i = 1;
            while (File.Exists(alreadyQuoteatedFileName))
            {
                alreadyQuoteatedFileName =
                    Path.GetDirectoryName(fileNameToSave) + Path.DirectorySeparatorChar +
                    Path.GetFileNameWithoutExtension(fileNameToSave) + "-" + i +
                    Path.GetExtension(fileNameToSave);
                i++;
            }
            fileNameToSave = alreadyQuoteatedFileName;
            return fileNameToSave;
        }

        public static string GetFileNameToSave(SaveFileParams saveFileParams)
        {
            string fileName = GetFileName(
                                    GetDestinationFolder(saveFileParams.RootFolder, saveFileParams.CategoryFolder, saveFileParams.Key, saveFileParams.Name),
                                    saveFileParams.FileName, saveFileParams.KeyWords);

            return fileName;
        }

        public static string[] GetFiles(string rootFolder, string key)
        {
            List<string> files = new List<string>();

            // With a key, record folders named "key - *" and folders named after the key alone,
            // with no name, are searched.
            string[] directories = string.IsNullOrEmpty(key) ? Directory.GetDirectories(rootFolder) : Directory.GetDirectories(rootFolder, key + " - *").Concat(Directory.GetDirectories(rootFolder, key)).ToArray();
            foreach (string[] allFiles in directories.Select(directory => Directory.GetFiles(directory, "*", SearchOption.AllDirectories)))
            {
                files.AddRange(allFiles);
            }
            return files.ToArray();
        }

        private static string GetDestinationFolder(string rootFolder, string categoryFolder, string key, string name)
        {
            // A null or empty key throws before any folder is touched.
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key", "Key cannot be empty.");
            }

            string keyAndName;

            if (!string.IsNullOrEmpty(name))
            {
                // For example, key "C100" and name "Acme" give "C100 - Acme", the same pattern
                // GetFiles searches with.
                keyAndName = string.Format("{0} - {1}", key, name);
            }
            else
            {
                keyAndName = key;
            }

            // In the record folder name only, '*' and '?' become '-', and ':' becomes "'-", so
            // "A:B" turns into "A'-B". The category gets only the invalid-char and colon
            // replacements.
            keyAndName = CleanUpDirectoryName(keyAndName).Replace('*', '-').Replace('?', '-');

            keyAndName = RemoveMoreInvalidChars(keyAndName);

            categoryFolder = CleanUpDirectoryName(categoryFolder);
            categoryFolder = RemoveMoreInvalidChars(categoryFolder);

            // The category is appended to the record folder name with no separator in between. For
            // example, root "C:\Docs", "C1 - Acme" and category "\Inv" give "C:\Docs\C1 -
            // Acme\Inv".
            string destination = string.Format("{0}\\{1}{2}", rootFolder, keyAndName, categoryFolder);
            try
            {
                if (!Directory.Exists(destination))
                {
                    Directory.CreateDirectory(destination);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown with the full path details, wrapping the
                // original exception.
                Log.WriteDefaultLogEntry("Could not create destination folder. Root: " + rootFolder + " | keyAndName: " + keyAndName + " | category: " + categoryFolder + " | Full path: " + destination + " | Ex " + ex);
                throw new Exception("Could not create destination folder. Root: " + rootFolder + " | keyAndName: " + keyAndName + " | category: " + categoryFolder + " | Full path: " + destination + " | Ex " + ex, ex);
            }

            return destination;
        }

        private static string RemoveMoreInvalidChars(string keyAndName)
        {
            return keyAndName.Replace(":", "'-");
        }

        private static string CleanUpDirectoryName(string destination)
        {
            // Each character in GetInvalidPathChars is replaced with '-' in turn.
            return Path.GetInvalidPathChars().Aggregate(destination, (current, illegalChar) => current.Replace(illegalChar, '-'));
        }

        public static bool IsValidFolderName(string name)
        {
            // Checks only GetInvalidPathChars, the same set CleanUpDirectoryName replaces.
            return Path.GetInvalidPathChars().All(ch => !name.Contains(ch));
        }

        private static string GetFileName(string rootFolder, string fileName, Dictionary<string, string> keyWords)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat(@"{0}\", rootFolder);
            FileInfo fileInfo = new FileInfo(fileName);
            // Removes the extension text from the name; with no extension the whole name is kept.
            string fileNameWithoutExtension = !string.IsNullOrEmpty(fileInfo.Extension)
                                                  ? fileInfo.Name.Replace(fileInfo.Extension, string.Empty)
                                                  : fileInfo.Name;
            // Underscores are reserved as separators for the keyword pairs, so the base name and
            // the keyword values have them replaced with '-'. For example, "scan_1.pdf" with
            // {"Doc":"4_2"} becomes "scan-1_Doc_4-2.pdf".
            fileNameWithoutExtension = fileNameWithoutExtension.Replace("_", "-");
            stringBuilder.AppendFormat("{0}", fileNameWithoutExtension);

            foreach (KeyValuePair<string, string> keyValuePair in keyWords)
            {
                stringBuilder.AppendFormat("_{0}_{1}", keyValuePair.Key, keyValuePair.Value.Replace("_","-"));
            }

            stringBuilder.Append(fileInfo.Extension);

            return stringBuilder.ToString();
        }

        #endregion Public Methods
    }
}
