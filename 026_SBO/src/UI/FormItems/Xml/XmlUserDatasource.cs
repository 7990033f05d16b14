/*
 * Holds the UID, data type and length of a user data source as an immutable value. All three
 * properties are set only by the constructor, because their setters are private.
 */
namespace SBO.UI.FormItems.Xml
{
    public class XmlUserDatasource
    {
        public string Uid
        {
            get;
            private set;
        }

        public SAPbouiCOM.BoDataType Type
        {
            get;
            private set;
        }

        public int Length
        {
            get;
            private set;
        }

        public XmlUserDatasource(string uid, SAPbouiCOM.BoDataType type, int length)
        {
            Uid = uid;
            Type = type;
            Length = length;
        }
    }
}
