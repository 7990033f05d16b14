namespace SBO.DI
{
    /// <summary>
    /// Every member reads from the current SboCompany. If another DI call is made first, the error
    /// it reports is overwritten.
    /// </summary>
    public class GetLastError
    {
        /// <summary>
        /// Return the last DI Error
        /// Function must be called immediately
        /// May be retrieved:
        /// +returnValue/properties (error code less than 0)
        /// +GetLastError (error code greater than 0)
        /// Please have a look in SDK for more information
        /// </summary>
        public int Code
        {
            get
            {
                return Connection.SboCompany.GetLastErrorCode();
            }
        }

        /// <summary>
        /// Return the last DI Error Description
        /// Function must be called immediately
        /// May be retrieved:
        /// +returnValue/properties (error Description less than 0)
        /// +GetLastError (error Description greater than 0)
        /// Please have a look in SDK for more information
        /// </summary>
        public string Description
        {
            get
            {
                return Connection.SboCompany.GetLastErrorDescription();
            }
        }

        /// <summary>
        /// In the format, %d is replaced by the description and %c by the code. For example, "%c:
        /// %d" with code -10 and text "x" gives "-10: x". The description is inserted first, so a
        /// %c inside the description text is also replaced.
        /// </summary>
        public string ToString(string format)
        {
            int code;
            string description;
            // Code and description are fetched in one call so that they belong to the same error.
            Connection.SboCompany.GetLastError(out code, out description);
            format = format.Replace("%d", description);
            format = format.Replace("%c", code.ToString());
            return format;
        }

        public static int ErrorNumber
        {
            get
            {
                return Connection.SboCompany.GetLastErrorCode();
            }
        }

        public static string ErrorDescription
        {
            get
            {
                return Connection.SboCompany.GetLastErrorDescription();
            }
        }

        public static string ErrorNumberAndDescription
        {
            get
            {
                int errorcode;
                string errordescription;
                Connection.SboCompany.GetLastError(out errorcode, out errordescription);
                // The result has the form "code - description", for example "-4006 - Connection
                // failed".
                return errorcode + " - " + errordescription;
            }
        }
        
    }
}
