using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

namespace Elderix.Zip.Control {
    /// <summary>
    /// Denne klasse kan anvendes til at unzippe og zippe filer eller mapper,
    /// samt at unzippe til en foruddefineret mappe, hvilket er default.
    /// </summary>
    public static class ZipController {
        #region "Unzip"
        /// <summary>
        /// Denne metode unzipper en zip-fil og putter den i en
        /// predefineret midlertidig mappe. Denne mappe returneres,
        /// efter at unzip-metoden er kaldt med destinationsmappen og
        /// filen, som skal unzippes, som parametre.
        /// </summary>
        /// <param name="zipFile">stien til zip-filen</param>
        /// <returns>stien til den midlertidige mappe som zip-filen er blevet unzippet til</returns>
        public static string UnzipToTempFolder(string zipFile) {
            // The whole archive is read into memory before it is unpacked.
            return ZipController.UnzipToTempFolder(File.ReadAllBytes(zipFile));
        }

        /// <summary>
        /// Denne metode unzipper en byte-array og gemmer den på en 
        /// foruddefineret midlertidig mappe. Denne mappe returneres,
        /// efter at unzip-metoden er kaldt med destinationsmappen og
        /// dataene, som skal unzippes, som parametre.
        /// </summary>
        /// <param name="data">byte-arrayen, som repræsenterer den zip-fil, som data er unzippet herfra</param>
        /// <returns>stien til den midlertidige mappe, som zip-filen er blevet unzippet til</returns>
        public static string UnzipToTempFolder(byte[] data) {
            string outputFolder = ZipController.GetTempDirectory();
            ZipController.UnzipToFolder(data, outputFolder);

            return outputFolder;
        }

        /// <summary>
        /// Denne metode unzipper en zip-fil og gemmer dennes indhold i den valgte mappe.
        /// </summary>
        /// <param name="zipFile">stien til zip-filen</param>
        /// <param name="targetFolder">stien til den mappen, som zip-filen skal unzippes til</param>
        public static void UnzipToFolder(string zipFile, string targetFolder) {
            ZipController.UnzipToFolder(File.ReadAllBytes(zipFile), targetFolder);
        }

        /// <summary>
        /// Denne metode unzipper en byte-array og
        /// unzipper denne til en mappe, defineret i metodekaldet.
        /// </summary>
        /// <param name="data">byte-arrayen, som repræsenterer den zip-fil, som data er unzippet herfra</param>
        /// <param name="targetFolder">stien til den mappen, som zip-filen skal unzippes til</param>
        public static void UnzipToFolder(byte[] data, string targetFolder) {
            // The data is copied into a MemoryStream, so memory use is about twice the archive
            // size while unpacking.
            MemoryStream stream = new MemoryStream();
            stream.Write(data, 0, data.Length);

            ZipFile zf = null;

            try {
                zf = new ZipFile(stream);
                // A separator is appended so the prefix check below cannot match a sibling folder.
                // For example, "C:\out" becomes "C:\out\", so "C:\out2\x" does not pass. An empty
                // target resolves to the current directory.
                string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(targetFolder) ? "." : targetFolder)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (ZipEntry entry in zf) {
                    // Directory entries are not extracted. Folders are created only from the paths
                    // of the files they contain, so empty folders in the archive are not
                    // reproduced.
                    if (entry.IsFile) {
                        string entryFileName = entry.Name;
                        string fullFilePath = Path.GetFullPath(Path.Combine(targetFolder, entryFileName));
                        // An entry whose resolved path falls outside the target folder, such as
                        // one with "..\" segments, is skipped without notice. The comparison
                        // ignores case.
                        if (!fullFilePath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                            continue;

                        byte[] buffer = new byte[4096];
                        Stream zipStream = zf.GetInputStream(entry);
                        string directoryName = Path.GetDirectoryName(fullFilePath);

                        // This creates any missing parent folders of the entry before the file is
                        // written.
                        if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                            Directory.CreateDirectory(directoryName);

                        // An existing file with the same name is overwritten.
                        using (FileStream streamWriter = File.Create(fullFilePath)) {
                            StreamUtils.Copy(zipStream, streamWriter, buffer);
                        }
                    }
                }
            } finally {
                // The ZipFile is closed first, and the MemoryStream is closed in every case, even
                // when opening the archive failed.
                if (zf != null) {
                    zf.Close();
                }

                stream.Close();
            }
        }

        /// <summary>
        /// Dene metode opretter en privat midlertidig mappe og
        /// returnerer mappens direkte sti.
        /// </summary>
        /// <returns>stien til den midlertidige mappe</returns>
        private static string GetTempDirectory() {
            // The folder name is random under the user's temp path. The caller owns the folder and
            // is responsible for deleting it.
            string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempFolder);

            return tempFolder;
        }
        #endregion

        #region "Zip"
        /// <summary>
        /// Denne metode zipper en mappe, som er defineret med stien i
        /// parametrene. Zip-filen bliver gemt på stien i parametret outputFile
        /// og må ende med filtypen '*.zip'
        /// </summary>
        /// <param name="folderToZip">stien til mappen, som skal zippes</param>
        /// <param name="outputFile">stien til den zip-fil, som skal gemmes</param>
        public static void ZipFolder(string folderToZip, string outputFile) {
            // Any existing output file is removed before the archive is written.
            if (File.Exists(outputFile)) {
                File.Delete(outputFile);
            }

            // Level 9 gives the strongest compression at the highest CPU cost.
            ZipOutputStream fsOut = new ZipOutputStream(File.Create(outputFile));
            try {
            fsOut.SetLevel(9);

            // This offset strips the folder path and its separator from each file path. For
            // example, "C:\data" has length 7, so the offset is 8, and "C:\data\a\b.txt" is stored
            // as "a\b.txt". Only a trailing backslash is recognised as a separator.
            int folderOffset = folderToZip.Length + (folderToZip.EndsWith("\\") ? 0 : 1);

            ZipController.CompressFolder(folderToZip, fsOut, folderOffset);
            } finally {

            // With stream ownership set, Close also closes the underlying FileStream created for
            // the output file.
            fsOut.IsStreamOwner = true;
            fsOut.Close();
            }
        }

        /// <summary>
        /// Denne metode zipper et antal filer, som er defineret i parametret files.
        /// Disse filer bliver skrevet over i en zip-fil med den defineret sti.
        /// I parametret skal filerne defineres direkte, som sti.
        /// </summary>
        /// <param name="files">filerne som skal zippes, defineret som stier</param>
        /// <param name="outputFile">stien til den zip-fil, som skal oprettes</param>
        public static void ZipFiles(List<string> files, string outputFile) {
            ZipOutputStream zipStream = new ZipOutputStream(File.Create(outputFile));
            try {
            zipStream.SetLevel(9);

            foreach (string file in files) {
                FileInfo fileinfo = new FileInfo(file);

                // Only the file name is kept, so two files with the same name from different
                // folders produce entries with the same name.
                ZipEntry entry = new ZipEntry(Path.GetFileName(ZipEntry.CleanName(file)));
                entry.DateTime = fileinfo.LastWriteTime;
                // The size is taken from the file before copying. The file must not change while
                // it is being zipped.
                entry.Size = fileinfo.Length;

                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];
                using (FileStream fs = File.OpenRead(file))  {
                    StreamUtils.Copy(fs, zipStream, buffer);
                }

                zipStream.CloseEntry();
            }

            } finally {
            zipStream.IsStreamOwner = true;
            zipStream.Close();
            }
        }

        /// <summary>
        /// Denne rekursive metode zipper en mappe og lægger denne i 
        /// den defineret zip-fil.
        /// </summary>
        /// <param name="path">stien til mappen, som skal zippes</param>
        /// <param name="zipStream">en ZipOutputStream som files skal schrives i</param>
        /// <param name="folderOffset">antal tegn i stien, som fjernes fra filernes navne i zip-filen</param>
        private static void CompressFolder(string path, ZipOutputStream zipStream, int folderOffset) {
            string[] files = Directory.GetFiles(path);

            foreach (string file in files) {
                FileInfo fileinfo = new FileInfo(file);

                ZipEntry entry = new ZipEntry(ZipEntry.CleanName(file.Substring(folderOffset)));
                entry.DateTime = fileinfo.LastWriteTime;
                entry.Size = fileinfo.Length;

                zipStream.PutNextEntry(entry);

                byte[] buffer = new byte[4096];
                using (FileStream fs = File.OpenRead(file)) {
                    StreamUtils.Copy(fs, zipStream, buffer);
                }

                zipStream.CloseEntry();

            }

            // Files are written before subfolders are recursed into. A folder with no files
            // produces no entry at all.
            string[] folders = Directory.GetDirectories(path);
            foreach (string folder in folders) {
                ZipController.CompressFolder(folder, zipStream, folderOffset);
            }
        }
        #endregion
    }
}
