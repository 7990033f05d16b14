using System;
using System.Linq;

namespace B1Print.Control
{
    /// <summary>
    /// Turns requested names into valid Windows file names and paths.
    /// </summary>
    public static class FileMapper
    {
        /// <summary>
        /// Replace invalid FileName characters & path characters with a other char 
        /// </summary>
        /// <param name="wantedFileName">The wanted file name</param>
        /// <param name="replaceChar">The replace char</param>
        /// <returns>The corrected file name</returns>
        public static string MakeFileSafe(this string wantedFileName, string replaceChar)
        {
            // In the UDO csv will it make a subfolder in the UDO folder after /
            wantedFileName = wantedFileName.Replace("/", "_");
            
            var directory = System.IO.Path.GetDirectoryName(wantedFileName);
            var filename = System.IO.Path.GetFileName(wantedFileName);

            // The file name and the directory are cleaned separately. This is because path
            // separators are invalid in a file name but valid in a directory.
            filename = System.IO.Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFilenameChar) => current.Replace(invalidFilenameChar.ToString(), replaceChar));
            directory = System.IO.Path.GetInvalidPathChars().Aggregate(directory, (current, invalidPathChar) => current.Replace(invalidPathChar.ToString(), replaceChar));

            // Avoids a double separator when the directory is a drive root. For example, "C:\"
            // plus "a.rpt" gives "C:\a.rpt".
            if (directory.EndsWith(@"\"))
            {
                return directory + filename;
            }
            return directory + @"\" + filename;
        }

        /// <summary>
        /// Cleans a bare name with no directory part. Every invalid character, including '/' and
        /// '\', is replaced. For example, "A/B" with '_' gives "A_B".
        /// </summary>
        public static string MakeNameFileSafe(string wantedFileName, char replaceChar)
        {
            return System.IO.Path.GetInvalidFileNameChars().Aggregate(wantedFileName, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, replaceChar));
        }
    }
}
