using System.Runtime.CompilerServices;

namespace SBO.ID
{
    /// <summary>
    /// The client's header table of an object type or of a form type (e.g. "17" or form "139" give
    /// "ORDR"). The pairs are those of ObjectType.GetFromTable, read in the other direction;
    /// null when the type has no known table.
    /// </summary>
    public struct Table
    {
        /// <summary>
        /// The tables ObjectType.GetFromTable knows, in its order (the first match wins).
        /// </summary>
        private static readonly string[] KnownTables =
        {
            "ORIN", "ODLN", "ODPI", "OINV", "ORDR", "OQUT", "ORDN", "ORCT", "OVPM", "OCLG", "OCRD", "OJDT",
            "ORCR", "OBTF", "OHEM", "OITM", "OIGE", "OIGN", "OWTR", "OWTQ", "OPKL", "OWOR", "ORPC", "ODPO",
            "OPDN", "OPOR", "ORPD", "OPCH", "OPQT", "OPRQ", "OOPR", "OSCL", "OCTR", "OINS", "OSLT", "OITT"
        };

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFromObjectType(string objectType)
        {
            if (string.IsNullOrEmpty(objectType)) return null;
            foreach (string table in KnownTables)
            {
                if (ObjectType.GetFromTable(table) == objectType) return table;
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFromFormType(string formType)
        {
            return GetFromObjectType(ObjectType.GetFromFormType(formType));
        }
    }
}
