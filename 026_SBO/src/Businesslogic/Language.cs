/*
 * Holds a language's Code, ShortName and Name. The class is marked with the table name OLNG, and
 * each property carries a field name equal to its own name. LanguageHelper keys the Language
 * instances it gets from ObjectGenerator<Language>() by Code.
 */
namespace SBO.Businesslogic
{
    [SBO.B1Table("OLNG")]
    public class Language : SBO.IB1Object
    {
        private int _code;
        [SBO.B1Field("Code")]
        public int Code
        {
            get
            {
                return _code;
            }
            set
            {
                _code = value;
            }
        }
        private string _shortName;
        [SBO.B1Field("ShortName")]
        public string ShortName
        {
            get
            {
                return _shortName;
            }
            set
            {
                _shortName = value;
            }
        }
        private string _name;
        [SBO.B1Field("Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
    }
}
