/*
 * Reads and writes the current user's right-click style, stored as an integer in a user-defined
 * field of the OUSR user table and keyed by the user's internal key. The first read queries the
 * database and caches the value in a static nullable. Later reads return the cache until an update
 * writes a new value and replaces it.
 */
using System;
using SBO;
using SBO.DataAccess;
using SBO.Enviroment;
using Shared.Model;

namespace Shared.Control
{
  public static class UserRightClickStyleController
  {
    private static UserRightClickStyle? _cachedUserRightClickStyle;

    /// <summary>
    /// Gets the RightClickStyle for current user.
    /// </summary>
    /// <returns></returns>
    public static UserRightClickStyle GetRightClickStyleForCurrentUser()
    {
      if (!_cachedUserRightClickStyle.HasValue)
      {
        var command = new DataLayerCommand(String.Format("SELECT U_{0} FROM OUSR WHERE INTERNAL_K = @InternalKey", "BOY_B1UP_RCS"));
        command.AddParameter("@InternalKey", UserInformation.CurrentUser.InternalKey);
        var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

        _cachedUserRightClickStyle = (UserRightClickStyle) dataLayer.GetValueAsInteger(command, QueryParsingOptions.OnlyAllowedStatements);
      }

      return _cachedUserRightClickStyle.Value;
    }

    /// <summary>
    /// Updates the RightClickStyle for current user.
    /// </summary>
    /// <param name="newStyle">The new style.</param>
    public static void UpdateRightClickStyleForCurrentUser(UserRightClickStyle newStyle)
    {
      var command = new DataLayerCommand(String.Format("UPDATE OUSR SET U_{0} = {1} WHERE INTERNAL_K = @InternalKey", "BOY_B1UP_RCS", Convert.ToInt32(newStyle)));
      command.AddParameter("@InternalKey", UserInformation.CurrentUser.InternalKey);
      DataLayer.ExecuteCommand(command, QueryParsingOptions.OnlyAllowedStatements);

      // The cache changes only after the update command returns, so a command that throws leaves
      // the old value cached.
      _cachedUserRightClickStyle = newStyle;
    }
  }
}
