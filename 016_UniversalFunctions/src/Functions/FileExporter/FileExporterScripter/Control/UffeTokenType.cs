/*
 * Declares the file exporter scripter token kinds. Values skip 4 and 6, so each shared member has
 * the same number as in MacroTokenType.
 */
using System;
using Elderix.Utilities;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;


namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    public enum UffeTokenType
    {
        Variable = 0,
        Literal = 1,
        Newline = 2,
        Keyword = 3,
        ClassFunction = 5,
        String = 7,
        Numeric = 8,
        Boolean = 9,
        DynamicValue = 10,
        EndOfFile = 11,
        EndOfLine = 12,
    }
}
