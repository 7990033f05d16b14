/*
 * Holds one parsed script definition: a name, its expression, the IsDeclare and IsCondition flags,
 * and the script line it came from. All five are set once in the constructor and are read-only
 * afterward, so changing any of them requires a new instance.
 */
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class RootDefinition
    {
        public string Name
        {
            get;
            private set;
        }
        public RootExpression Expression
        {
            get;
            private set;
        }
        public bool IsDeclare
        {
            get;
            private set;
        }
        public bool IsCondition
        {
            get;
            private set;
        }
        public int Line
        {
            get
            ;
            private set;
        }


        public RootDefinition(string name, RootExpression expression, bool isDeclare, bool isCondition, int line)
        {
            Name = name;
            IsDeclare = isDeclare;
            Expression = expression;
            IsCondition = isCondition;
            Line = line;
        }
    }
}
