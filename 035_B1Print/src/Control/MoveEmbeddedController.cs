/*
 * Copies the embedded resource B1Print.Reports.<filename> into the given folder unless a file of
 * that name is already there. The bytes go to a .tmp file first, which is then moved to the
 * destination name, so that name appears only after writing ends.
 */
namespace B1Print.Control {
    using System.IO;
    using System.Reflection;

    public static class MoveEmbeddedController {
        public static void MoveEmbeddedReport(string path, string filename) {
            if (File.Exists(path + "\\" + filename)) {
                return;
            }

            // Copy embedded file to path, delete existing if exist
            Assembly assembly = Assembly.GetExecutingAssembly();
            string directory = path;
            string destinationPath = directory + Path.DirectorySeparatorChar + filename;
            string destinationPathTemp = destinationPath + ".tmp";
            Stream data = assembly.GetManifestResourceStream("B1Print.Reports." + filename);
            if (File.Exists(destinationPathTemp)) {
                File.Delete(destinationPathTemp);
            }

            FileStream streamobj = File.Create(destinationPathTemp);
            // When no such resource exists the stream is null, and an empty file is still created
            // and moved into place.
            if (data != null) {
                byte[] buffer = new byte[data.Length];
                data.Read(buffer, 0, (int)data.Length);
                streamobj.Write(buffer, 0, (int)data.Length);
            }

            streamobj.Close();
            if (File.Exists(destinationPath)) {
                File.Delete(destinationPath);
            }

            File.Move(destinationPathTemp, destinationPath);
        }
    }
}
