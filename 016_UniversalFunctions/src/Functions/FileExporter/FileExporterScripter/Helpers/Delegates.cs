/*
 * Declares the scripter function signature: any number of FileExporterValue arguments in, one
 * FileExporterValue out.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    internal delegate FileExporterValue FunctionCallDelegate(params FileExporterValue[] args);
}
