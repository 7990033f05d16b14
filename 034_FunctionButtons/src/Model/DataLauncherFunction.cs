/*
 * Holds a launcher function's code, name, file and argument string, all set by the constructor and
 * kept fixed by private setters.
 */
namespace FunctionButtons.Model
{
    public class DataLauncherFunction
    {
        public DataLauncherFunction(string code, string name, string file, string args)
        {
            Code = code;
            Name = name;
            File = file;
            Args = args;
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public string File { get; private set; }

        public string Args { get; private set; }
    }
}
