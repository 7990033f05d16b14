/*
 * Declares the two dynamic-code languages, CSharp = 0 and VbNet = 1.
 */
namespace UniversalFunctions.Functions.DynamicCode.Model
{
    public enum ProgrammingLanguage
    {
        CSharp = 0,
        VbNet = 1
    }
}
