/*
 * Reads users from OUSR into a list of User objects ordered by user code, with optional filters
 * for the manager account and superusers.
 */
using System.Collections.Generic;
using MasterDataManager.SharedMasterData.Model;
using SBO.DataAccess;

namespace MasterDataManager.SharedMasterData.Control
{
  public static class UserController
  {
    public static List<User> GetUsers( bool includeManager, bool includeSuperUsers )
    {
      List<User> items = new List<User>();
      // Users in group 99 are always left out. The 'manager' user code and superusers are left out
      // unless the matching flag is true.
      string query = "SELECT INTERNAL_K, USER_CODE, U_NAME " +
                     "FROM OUSR " +
                     "WHERE GROUPS != 99 ";
      if( ! includeManager )
        query += " AND USER_CODE!='manager' ";
      if( ! includeSuperUsers )
        query += " AND SUPERUSER!='Y' ";
      query += " ORDER BY USER_CODE ";

      IDataLayerReader dataReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords( query );

      try
      {
        foreach( IDataLayerReaderRow reader in dataReader.Rows )
        {
          int key = reader.GetValueAsInteger( "INTERNAL_K" );
          string code = reader.GetValueAsString( "USER_CODE" );
          string name = reader.GetValueAsString( "U_NAME" );
          items.Add( new User( key, code, name ) );
        }
      }
      finally
      {
        // The reader is closed in finally, so it is released even if reading a row throws. With no
        // matching rows, the list comes back empty.
        dataReader.Close();
      }

      return items;
    }
  }
}
