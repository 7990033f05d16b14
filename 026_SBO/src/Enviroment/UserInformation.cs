/*
 * Loads one user's record from OUSR and exposes the name, email, superuser flag, internal key and
 * cockpit flag. CurrentUser caches the connected company user on first access, and ClearCache
 * forces the next access to reload it. GetUserInformation always queries again. When no row
 * matches, the properties keep their defaults: null strings, false and 0.
 */
using System.Text;
using SAPbobsCOM;
using SBO.DataAccess;
using SBO.DI;


namespace SBO.Enviroment
{
    public class UserInformation
    {
        private static UserInformation _currentUserCache;

        public bool IsSuperUser { get; private set; }

        public string Username { get; private set; }

        public string Name { get; private set; }

        public string Email { get; private set; }

        public int InternalKey { get; private set; }

        public bool HasCockpitEnabled { get; private set; }

        #region Constructors

        public static UserInformation CurrentUser 
        {
            get 
            {
                // The first access runs the query and stores the result; later accesses return the
                // same instance until ClearCache.
                return _currentUserCache ?? (_currentUserCache = GetUserInformation(Connection.SboCompany.UserName));
            }
        }

        public static UserInformation GetUserInformation(string username) 
        {
           return new UserInformation(username);
        }

        private UserInformation(string username)
        {
            string sapCockpitCheckField = string.Empty;

            //Check "Standard Cockpit"
            bool cockpitFeatureSupported = SboVersion.IsSapCockpitSupported();
            bool isSapCockpitActive = false;
            // The cockpit feature is checked only on versions that support it. The company-wide
            // switch is read from the first CINF row and must be "Y".
            if (cockpitFeatureSupported)
            {
                isSapCockpitActive = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString("SELECT TOP 1 PrsWkCntEb FROM CINF") == "Y";
                sapCockpitCheckField = "PrsWkCntEb";
            }

           
            var queryBuilder = new StringBuilder();
            queryBuilder.AppendFormat(" SELECT");
            // The cockpit column is added only under the same version check that guards the later
            // read of that column.
            if(cockpitFeatureSupported)
            {
                queryBuilder.AppendFormat(" {0},", sapCockpitCheckField);
            }
            queryBuilder.AppendFormat(" U_NAME,");
            queryBuilder.AppendFormat(" SUPERUSER,");
            queryBuilder.AppendFormat(" E_Mail,");
            queryBuilder.AppendFormat(" INTERNAL_K");
            queryBuilder.AppendFormat(" FROM OUSR");
            // The user code is bound as a parameter, so its text never becomes part of the SQL.
            queryBuilder.AppendFormat(" WHERE USER_CODE = @Username");
            var db = new B1RecordsetCommand(queryBuilder);
            db.AddParameter("@Username", username);
            var result = db.Execute();


            if (result.RecordCount > 0)
            {
                Username = username;
                IsSuperUser = result.GetValueAsString("SUPERUSER") == "Y";
                Name = result.GetValueAsString("U_NAME");
                Email = result.GetValueAsString("E_Mail");
                InternalKey = result.GetValueAsInteger("INTERNAL_K");

                //Check "Standard Cockpit"
                if (cockpitFeatureSupported && isSapCockpitActive)
                {
                    HasCockpitEnabled = result.GetValueAsString("PrsWkCntEb") == "Y";
                }
                else
                {
                    HasCockpitEnabled = false;
                }
                
            }
            System.GC.Collect(); 
        }
#endregion

        public static void ClearCache()
        {
            _currentUserCache = null;
        }
    }
}
