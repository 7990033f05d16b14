/*
 * Round-trip and edge tests for ZipController, run on real files in a folder of their own under
 * the system temp path. xUnit makes a new instance per test, so the constructor gives each test a
 * fresh folder and Dispose deletes it recursively. The tests cover zipping a folder with
 * subfolders and zipping loose files. They also check that the output file is released when
 * zipping fails. The last test checks that an entry whose path leaves the target folder is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Elderix.Zip.Control;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Elderix.Zip.Control.Tests
{
    public class ZipControllerTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets its own
        /// folder name.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "zipctl-" + Guid.NewGuid().ToString("N"));

        public ZipControllerTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            // The delete is recursive, so source files, zips and unzipped output under _root all
            // go with it.
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ZippedFolderUnzipsBackWithItsSubfolders()
        {
            string source = Path.Combine(_root, "package");
            Directory.CreateDirectory(Path.Combine(source, "Dlls"));
            File.WriteAllText(Path.Combine(source, "Information.xml"), "<Information />");
            File.WriteAllText(Path.Combine(source, "Dlls", "Plugin.dll"), "binary");
            string zip = Path.Combine(_root, "package.zip");

            ZipController.ZipFolder(source, zip);
            string target = Path.Combine(_root, "out");
            // "out" is not created beforehand, so UnzipToFolder has to make it along with its Dlls
            // subfolder.
            ZipController.UnzipToFolder(zip, target);

            Assert.Equal("<Information />", File.ReadAllText(Path.Combine(target, "Information.xml")));
            Assert.Equal("binary", File.ReadAllText(Path.Combine(target, "Dlls", "Plugin.dll")));
        }

        [Fact]
        public void ZippedFilesKeepOnlyTheirNamesAndUnzipToANewTempFolder()
        {
            Directory.CreateDirectory(Path.Combine(_root, "a"));
            string first = Path.Combine(_root, "a", "one.txt");
            string second = Path.Combine(_root, "two.txt");
            File.WriteAllText(first, "1");
            File.WriteAllText(second, "2");
            string zip = Path.Combine(_root, "files.zip");

            // The two files sit at different depths. The test expects only their file names in the
            // archive, so both land at the top of the unzipped folder.
            ZipController.ZipFiles(new List<string> { first, second }, zip);
            // Takes the archive as bytes and returns the folder it made. The finally block deletes
            // that folder even when an assertion fails.
            string folder = ZipController.UnzipToTempFolder(File.ReadAllBytes(zip));

            try
            {
                Assert.Equal(new[] { "one.txt", "two.txt" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
                Assert.Equal("1", File.ReadAllText(Path.Combine(folder, "one.txt")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ZippingAMissingFileReleasesTheOutputFile()
        {
            string zip = Path.Combine(_root, "files.zip");

            // ThrowsAny also accepts subtypes, such as FileNotFoundException for the missing
            // source.
            Assert.ThrowsAny<IOException>(() => ZipController.ZipFiles(new List<string> { Path.Combine(_root, "missing.txt") }, zip));

            // FileMode.Open needs the zip to exist. FileShare.None succeeds only if ZipFiles
            // closed its stream after the failure; otherwise this line throws and the test fails.
            using (File.Open(zip, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void EntryThatEscapesTheTargetFolderIsSkipped()
        {
            byte[] zip;
            using (var memory = new MemoryStream())
            {
                // Disposing the zip stream writes the archive's closing records. IsStreamOwner
                // false leaves memory open for its own using block.
                using (var output = new ZipOutputStream(memory) { IsStreamOwner = false })
                {
                    // The first name climbs one level above the target folder. Each entry's
                    // content is its own name.
                    foreach (string name in new[] { "../escaped.txt", "kept.txt" })
                    {
                        output.PutNextEntry(new ZipEntry(name));
                        byte[] text = Encoding.ASCII.GetBytes(name);
                        output.Write(text, 0, text.Length);
                        output.CloseEntry();
                    }
                }
                zip = memory.ToArray();
            }
            string target = Path.Combine(_root, "target");

            ZipController.UnzipToFolder(zip, target);

            Assert.True(File.Exists(Path.Combine(target, "kept.txt")));
            // target is _root/target, so "../escaped.txt" would resolve to _root/escaped.txt; its
            // absence shows the entry was not written there.
            Assert.False(File.Exists(Path.Combine(_root, "escaped.txt")));
        }
    }
}
