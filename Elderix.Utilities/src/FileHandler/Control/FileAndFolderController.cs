using System.Globalization;
using System.IO;

namespace Elderix.Utilities.FileHandler.Control
{
    public static class FileAndFolderController
    {
        /// <summary>
        /// Fills the pattern's {0} with 1, 2, 3, ... and returns the first result that names no
        /// existing file: "C:\x\report_{0}.xml" gives "C:\x\report_1.xml" unless that exists. A
        /// pattern without a folder is checked against the current directory.
        /// </summary>
        public static string GetNextFilename(string pattern)
        {
            var number = 1;
            string fileName;
            do
            {
                fileName = string.Format(CultureInfo.InvariantCulture, pattern, number++);
            }
            while (File.Exists(fileName));

            return fileName;
        }
    }
}
