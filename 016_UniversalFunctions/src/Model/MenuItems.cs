/*
 * Declares enums for external launcher, file exporter and line loop settings, all int-backed with
 * explicit values. The file exporter and line loop enums start at 1, so a stored 0 matches none of
 * their members, while CommonExternalLauncherPrograms starts at 0 with CommonPrograms.
 * ConfigurationFileExporterFileType has no member with value 2, so a stored 2 also matches no
 * member.
 */
namespace UniversalFunctions.Model
{
    public enum CommonExternalLauncherPrograms
    {
        CommonPrograms = 0,

        InternetExplorer = 1,

        Word = 2,

        Excel = 3,

        TerminalServer = 4,

        AcrobatReader = 5,

        WebPage = 6,

        GoogleChrome = 7,

        FireFox = 8,

        PowerPoint = 9,

        Skype = 10,

        Mail = 11,

        WindowsExplorer = 12,

        Paint = 13,

        Notepad = 14,
    }

    public enum ConfigurationFileExporterDataTypes
    {
        Sql = 1,
        CSharp = 2,
        Both = 3
    }

    public enum ConfigurationFileExporterFileType
    {
        Xml = 1,
        Custom = 3
    }

    public enum ConfigurationFileExporterType
    {
        Single = 1,
        Batch = 2
    }

    public enum ConfigurationLineLoopConditionType
    {
        NoCondition = 1,
        SqlCondition = 2
    }

    public enum ConfigurationLineLoopDirection
    {
        FirstToLast = 1,
        LastToFirst = 2
    }

    public enum ConfigurationLineLoopActionFinalResultType
    {
        Append = 1,
        IgnoreIfPreviousValue = 2,
        Overwrite = 3,
        Sum = 4,
        Min = 5,
        Max = 6,
        Count = 7
    }


}
