/*
 * Holds a state's code, name and country; the constructor sets them and private setters block
 * outside changes.
 */
namespace SBO.Businesslogic
{
    public class State
    {
        public State(string code, string name, string country)
        {
            Code = code;
            Name = name;
            Country = country;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Country { get; private set; }
    }
}
