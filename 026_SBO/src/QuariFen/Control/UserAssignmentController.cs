/*
 * Reads and rewrites which users hold an assignment for a product identifier, stored as rows in
 * the BOY_SBO_LICASSN user table. Reads go through a static cache keyed by identifier and filled
 * on first request. UpdateUserAssignments deletes every row for the identifier, adds one row per
 * assigned user and then reloads that identifier's cache entry. Refresh() drops the whole cache,
 * while Refresh(id) reloads only an identifier that is already cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    public static class UserAssignmentController
    {
        /// <summary>
        /// Created lazily. Keys use the default case-sensitive comparer, so 'ABC' and 'abc' are
        /// cached separately.
        /// </summary>
        private static Dictionary<string, UserAssignmentCollection> _cachedUserAssignments;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserAssignmentCollection GetUserAssignments(string productIdentifier)
        {
            if ((_cachedUserAssignments == null))
            {
                _cachedUserAssignments = new Dictionary<string, UserAssignmentCollection>();
            }
            // A null identifier makes ContainsKey throw ArgumentNullException.
            if (!(_cachedUserAssignments.ContainsKey(productIdentifier)))
            {
                _cachedUserAssignments.Add(productIdentifier, GetFromDatabase(productIdentifier));
            }
            return _cachedUserAssignments[productIdentifier];
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static UserAssignmentCollection GetFromDatabase(string productIdentifier)
        {
            UserAssignmentCollection result = new UserAssignmentCollection();
            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat(" SELECT");
            queryBuilder.AppendFormat(" T0.USER_CODE AS UserName,");
            // The left join gives Active 'Y' when an assignment row for this identifier matches
            // the user and 'N' otherwise. The identifier is bound as a parameter.
            queryBuilder.AppendFormat(" CASE WHEN T1.Code IS NULL THEN 'N' ELSE 'Y' END AS Active");
            queryBuilder.AppendFormat(" FROM OUSR T0");
            queryBuilder.AppendFormat(" LEFT JOIN [@BOY_SBO_LICASSN] T1 ON T0.USER_CODE = T1.U_BOY_USR AND T1.U_BOY_ID = @ProductIdentifier");
            // Users in group 99 are left out unless they already hold an assignment, so existing
            // assignments stay visible.
            queryBuilder.AppendFormat(" WHERE T0.GROUPS <> 99 OR T1.Code IS NOT NULL");
            queryBuilder.AppendFormat(" ORDER BY T0.USER_CODE");

            B1RecordsetCommand rc = new B1RecordsetCommand(queryBuilder);
            rc.AddParameter("@ProductIdentifier", productIdentifier);
            B1Recordset rs = rc.Execute();
            while ((rs.EoF != true))
            {
                string userName = rs.GetValueAsString("Username");
                bool assigned = rs.GetValueAsBoolean("Active");
                result.Add(new UserAssignment(userName, assigned));
                rs.MoveNext();
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateUserAssignments(string productIdentifier, UserAssignmentCollection userAssignments)
        {
            // Delete-then-insert: all rows for the identifier are removed first, so the collection
            // passed in becomes the complete new state and unassigned users lose their row. A
            // failed add shows a message box and the loop goes on with the remaining users.
            ResetAssignedUsers(productIdentifier);
            B1UserTable utAssignment = new B1UserTable("BOY_SBO_LICASSN");
            foreach (UserAssignment userAssignment in userAssignments.Where(userAssignment => userAssignment.Assigned))
            {
                utAssignment["U_BOY_ID"].ValueAsString = productIdentifier;
                utAssignment["U_BOY_USR"].ValueAsString = userAssignment.Username;
                bool result = utAssignment.AddWithAutoCode(false);
                if ((result != true))
                {
                    Notification.MessageBox(string.Format("Could not assign user: '{0}' a license to: '{1}' ({2}) - This is often an indication that there is something wrong in the SBO_SP_TransactionNotification", userAssignment.Username, productIdentifier, DI.GetLastError.ErrorNumberAndDescription));
                }
            }

            // Reloads only if the identifier is already cached; otherwise the next
            // GetUserAssignments loads it fresh.
            Refresh(productIdentifier);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Refresh()
        {
            _cachedUserAssignments = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Refresh(string productIdentifier)
        {
            if ((_cachedUserAssignments == null))
            {
                return;
            }
            if (_cachedUserAssignments.ContainsKey(productIdentifier))
            {
                _cachedUserAssignments[productIdentifier] = GetFromDatabase(productIdentifier);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ResetAssignedUsers(string productIdentifer)
        {
            // Formats to a DELETE on [@BOY_SBO_LICASSN] filtered on U_BOY_ID, with the identifier
            // still bound as a parameter.
            B1RecordsetCommand rc = new B1RecordsetCommand(string.Format("DELETE [@{0}] WHERE U_{1} = @ProductIdentifier", "BOY_SBO_LICASSN", "BOY_ID"));
            rc.AddParameter("@ProductIdentifier", productIdentifer);
            rc.Execute();
            GC.Collect();
        }
    }
}
