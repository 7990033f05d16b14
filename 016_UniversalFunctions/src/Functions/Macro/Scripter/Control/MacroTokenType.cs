/*
 * Declares the macro scripter token kinds without explicit values, so they number 0 to 12 in
 * declaration order; reordering members changes their values.
 */
using System;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public enum MacroTokenType
    {
        Variable,
        Literal,
        Newline,
        Keyword,
        UniversalFunction,
        ClassFunction,
        Declare,
        String,
        Numeric,
        Boolean,
        DynamicValue,
        EndOfFile,
        EndOfLine,
    }
}
