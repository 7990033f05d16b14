/*
 * Maps one row of the table @BOY_B1UP_USERGROUPL, binding Code and U_BOY_USER to properties
 * through attributes.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_USERGROUPL")]
    public class UserGroupLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// The internal setter lets only this assembly change UserCode.
        /// </summary>
        [B1Field("U_BOY_USER")]
        public string UserCode { get; internal set; }


        public UserGroupLine()
        {
        }

        public UserGroupLine(string code, string userCode)
        {
            this.Code = code;
            this.UserCode = userCode;
        }
    }
}
