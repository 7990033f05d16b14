/*
 * Holds the menu identifiers for the letter merge configuration and mass merge entries.
 */
namespace LetterMerge
{
    public struct MenuItems
    {
        public const string LetterMergeConfig = "BOY_20_01";
        public const string MassLetterMerge = "BOY_20_02";
    }
}
