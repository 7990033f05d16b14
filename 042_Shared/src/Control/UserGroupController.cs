using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Model;

namespace Shared.Control
{
  /// <summary>
  /// Caches user groups keyed by lower-cased code, loaded on first use and kept until Refresh is
  /// called.
  /// </summary>
  public static class UserGroupController
  {
    #region Caching

    private static Dictionary<string, UserGroup> _cachedUserGroups;

    /// <summary>
    /// Determines whether the User Group Controller has its parameters cached already. If this is the case, there is no trip made to the database again if a method is called on the controller.
    /// </summary>
    /// <value><c>true</c> if this instance is cached; otherwise, <c>false</c>.</value>
    public static bool IsCached
    {
      get { return _cachedUserGroups != null; }
    }

    #endregion Caching

    /// <summary>
    /// Transforms the user settings (either users or user group keys) back into users.
    /// If no group was specified for the setting, the setting will be returned as is.
    /// </summary>
    /// <param name="userSettings">The user settings.</param>
    /// <returns></returns>
    public static string[] TransformUserGroupsKeysIntoUsers(IEnumerable<string> userSettings)
    {
      var userGroups = GetUserGroups();

      var transformedUserSettings = new List<string>();

      // Settings are lower-cased so they match the lower-cased group codes, so every returned
      // entry is lower-case, including settings that are not groups.
      foreach (var setting in userSettings.Select(user => user.ToLowerInvariant()))
      {
        if (userGroups.ContainsKey(setting))
        {
          // A group expands to all its member user codes; duplicates are kept if a user is listed
          // directly and also through a group.
          transformedUserSettings.AddRange(userGroups[setting].Lines.Select(userGroupLine => userGroupLine.UserCode));
        }
        else
        {
          transformedUserSettings.Add(setting);
        }
      }

      return transformedUserSettings.ToArray();
    }

    /// <summary>
    /// Gets the available User Groups.
    /// </summary>
    /// <returns></returns>
    public static Dictionary<string, UserGroup> GetUserGroups()
    {
      // Loads at most once per process unless Refresh replaces the cache; IsCached reports whether
      // this has happened.
      return _cachedUserGroups ?? (_cachedUserGroups = GetFromDatabase());
    }

    /// <summary>
    /// Refreshes the available User Groups.
    /// </summary>
    public static void Refresh()
    {
      // Replaces the cache unconditionally, so callers of GetUserGroups see the new groups from
      // the next call on.
      _cachedUserGroups = GetFromDatabase();
    }

    /// <summary>
    /// Gets the User Groups from the database.
    /// </summary>
    /// <returns></returns>
    private static Dictionary<string, UserGroup> GetFromDatabase()
    {
      var userGroups = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Model.UserGroup>().GetRecords();
      foreach (var userGroup in userGroups)
      {
        // Codes are lower-cased here so lookups in TransformUserGroupsKeysIntoUsers are
        // case-insensitive.
        userGroup.Code = userGroup.Code.ToLowerInvariant();

        foreach (var line in userGroup.Lines)
        {
          line.Code = line.Code.ToLowerInvariant();
          line.UserCode = line.UserCode.ToLowerInvariant();
        }
      }

      // ToDictionary throws if two groups have codes that differ only in case, since both become
      // the same key.
      return userGroups.ToDictionary(x => x.Code, y => y);
    }
  }
}
