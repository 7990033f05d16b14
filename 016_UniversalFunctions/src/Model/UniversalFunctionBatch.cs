/*
 * Maps one universal function batch to a table through SBO attributes, with each property naming
 * its column. The two constructors and CreateEmptyInstance build instances with or without values.
 */
using System.Xml.Serialization;
using Shared.Model;

namespace UniversalFunctions.Model
{
    [SBO.B1Table("@BOY_41_UFBATCHES")]
    public class UniversalFunctionBatch : SBO.IB1Object
    {
        /// <summary>
        /// Leaves every property at its type default, so strings are null here, unlike
        /// CreateEmptyInstance, which sets them to empty strings.
        /// </summary>
        public UniversalFunctionBatch()
        {
        }

        /// <summary>
        /// The parameter order differs from the property order below, and several neighbouring
        /// arguments share the string or bool type, so check positions when calling.
        /// </summary>
        public UniversalFunctionBatch(bool active, string code, bool loggingEnabled, string name, string remarks,
            bool showInForm, string sql, string universalFunction, string users, UserSetting userSettings)
        {
            Active = active;
            Code = code;
            LoggingEnabled = loggingEnabled;
            Name = name;
            Remarks = remarks;
            ShowInForm = showInForm;
            Sql = sql;
            UniversalFunction = universalFunction;
            Users = users;
            UserSettings = userSettings;
        }

        

        [SBO.B1Field("Code")]
        public string Code { get; set; }

        [SBO.B1Field("Name")]
        public string Name { get; set; }

        [SBO.B1Field("U_BOY_REMARK")]
        public string Remarks { get; set; }

        [SBO.B1Field("U_BOY_UNI")]
        public string UniversalFunction { get; set; }

        [SBO.B1Field("U_BOY_ACTIVE")]
        public bool Active { get; set; }

        [SBO.B1Field("U_BOY_SHOWIF")]
        public bool ShowInForm { get; set; }

        [SBO.B1Field("U_BOY_SQL")]
        public string Sql { get; set; }

        /// <summary>
        /// Held as one string; nothing here splits it into separate users.
        /// </summary>
        [SBO.B1Field("U_BOY_USERS")]
        public string Users { get; set; }

        [SBO.B1Field("U_BOY_USETTINGS")]
        public UserSetting UserSettings { get; set; }

        [SBO.B1Field("U_BOY_LOGGING")]
        public bool LoggingEnabled { get; set; }

        /// <summary>
        /// Everything is off or empty, with UserSetting.InfoSource as the user setting.
        /// </summary>
        public static UniversalFunctionBatch CreateEmptyInstance()
        {
            return new UniversalFunctionBatch(
                   false,
                   string.Empty,
                   false,
                   string.Empty,
                   string.Empty,
                   false,
                   string.Empty,
                   string.Empty,
                   string.Empty,
                   UserSetting.InfoSource);
        }
    }
}
