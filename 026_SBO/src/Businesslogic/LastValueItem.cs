/*
 * Describes one remembered entry: a UID naming an item or user data source, plus how its value is
 * restored.
 */
namespace SBO.Businesslogic
{
    public class LastValueItem
    {
        public string Uid { get; private set; }
        public LastValueSetType ValueSetType { get; set; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LastValueItem(string uid, LastValueSetType valueSetType)
        {
            Uid = uid;
            ValueSetType = valueSetType;
        }
    }
}
