namespace LetterMerge.Model
{
    /// <summary>
    /// A Word template registered for merges (a row of @BOY_20_BFCFG). An empty Code marks a new
    /// row; the controller writes the generated code back.
    /// </summary>
    public class ConfigurationFile
    {
        public ConfigurationFile(string code, bool @default, string description, string path)
        {
            Code = code;
            Default = @default;
            Description = description;
            Path = path;
        }

        public string Code { get; set; }
        public bool Default { get; set; }
        public string Description { get; set; }
        public string Path { get; set; }
    }
}
