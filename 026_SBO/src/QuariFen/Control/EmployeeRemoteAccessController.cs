/*
 * Reads and writes the remote-access login, password and role kept in user fields on the OHEM
 * employee table. Passwords are stored as SHA-512 hex strings produced by HashPassword.
 * DummyPassword marks a password as unchanged, so UpdateEmployeeData leaves the stored hash
 * untouched when it sees it. GetRolesAsValidValues supplies the role choices as integer-string
 * keys with translated labels, matching how the role is stored.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using SBO.DI;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DataAccess;

namespace SBO.QuariFen.Control
{
    public static class EmployeeRemoteAccessController
    {
        /// <summary>
        /// Compared by value against EmployeeRemoteAccess.Pass; any other value, including an empty
        /// string, is hashed and written.
        /// </summary>
        internal const string DummyPassword = "DUMMY_%#¤%1";

        /// <summary>
        /// Keys are the enum values as integer strings, the same form UpdateEmployeeData stores in
        /// the role column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<string,string> GetRolesAsValidValues()
        {
            var retVal = new Dictionary<string,string>
            {
                {Convert.ToInt32(EmployeeRemoterAccessRole.Normal).ToString(),SboTranslation.Normal},
                {Convert.ToInt32(EmployeeRemoterAccessRole.Administrator).ToString(),SboTranslation.Administrator}
            };
            return retVal;
        }

        /// <summary>
        /// Throws when no employee has the id. The stored integer is cast to the role enum without
        /// a range check, so an unexpected number yields an undefined enum value. The password
        /// returned is the stored hash, not clear text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EmployeeRemoteAccess GetEmployeeData(int employeeId)
        {
            var commandText = new StringBuilder();
            commandText.AppendFormat(" SELECT");
            commandText.AppendFormat(" U_{0}, ", "BOY_SBO_USER");
            commandText.AppendFormat(" U_{0}, ", "BOY_SBO_PASS");
            commandText.AppendFormat(" U_{0} ", "BOY_SBO_ROLE");
            commandText.AppendFormat(" FROM {0} ", "OHEM");
            commandText.AppendFormat(" WHERE EmpId = @EmpId ");
            var query = new B1RecordsetCommand(commandText, default(QueryParsingOptions));
            query.AddParameter("@EmpId", employeeId);

            var recordset = query.Execute();
            try
            {
                //0 = We didn't find the employee
                if (recordset.RecordCount == 0)
                {
                    throw new Exception(string.Format("Could not find employee with employee id {0}", employeeId));
                }

                var remoterAccessRole = (EmployeeRemoterAccessRole)recordset.GetValueAsInteger("U_BOY_SBO_ROLE");
                return new EmployeeRemoteAccess(recordset.GetValueAsString("U_BOY_SBO_USER"), recordset.GetValueAsString("U_BOY_SBO_PASS"), remoterAccessRole);
            }
            finally
            {
                // Runs after both the return and the throw, forcing a garbage collection.
                GC.Collect();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateEmployeeData(int employeeId, EmployeeRemoteAccess employee)
        {
            var query = new StringBuilder();
            query.AppendFormat(" UPDATE {0} SET", "OHEM");
            query.AppendFormat(" U_{0} = @RemoteUser, ", "BOY_SBO_USER");
            // The same condition guards the SET clause here and the parameter below, which keeps
            // the SQL and its parameter list in step.
            if (employee.Pass != DummyPassword)
            {
                query.AppendFormat(" U_{0} = @RemotePass, ", "BOY_SBO_PASS");
            }
            query.AppendFormat(" U_{0} = @RemoteRole", "BOY_SBO_ROLE");
            query.AppendFormat(" WHERE EmpId = @EmpId ");

            var command = new DataLayerCommand(query.ToString());
            command.AddParameter("@RemoteUser", employee.User);

            if (employee.Pass != DummyPassword)
            {
                command.AddParameter("@RemotePass", HashPassword(employee.Pass));
            }
            command.AddParameter("@RemoteRole", Convert.ToInt32(employee.Role));
            command.AddParameter("@EmpId", employeeId);

            DataLayer.ExecuteCommand(command, default(QueryParsingOptions));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string HashPassword(string originalPassword)
        {
            // Bytes come from the process default encoding. The 64-byte hash becomes 128 uppercase
            // hex characters once the dashes from BitConverter are removed.
            var sha512Algorithm = new SHA512Managed();
            var encoding = Encoding.Default;
            var data = encoding.GetBytes(originalPassword);
            var hashedData = sha512Algorithm.ComputeHash(data);
            var passHash = BitConverter.ToString(hashedData);
            return passHash.Replace("-", string.Empty);
        }
    }
}
