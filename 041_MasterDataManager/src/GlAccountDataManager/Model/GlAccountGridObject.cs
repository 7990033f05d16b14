/*
 * One grid row for a G/L account: its raw code, its separator-formatted code and its name; the
 * formatted code can be set only through the constructor.
 */
namespace MasterDataManager.GlAccountDataManager.Model
{
    public class GlAccountGridObject
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string NumberFormatted { get; private set; }

        public GlAccountGridObject(string number, string numberFormatted, string name)
        {
            Number = number;
            NumberFormatted = numberFormatted;
            Name = name;
        }
    }
}
