using System;
using SBO.QuariFen;

namespace Shared.Control
{
  /// <summary>
  /// This controller allows the overwriting of the Username used in the client.
  /// The results of the overwrite are to be consumed by all components in the extension.
  /// </summary>
  public static class UsernameController
  {
    /// <summary>
    /// Null or empty means no override is active; GetUsername then falls back to the client user.
    /// </summary>
    private static string _overwrittenUsername;
    private static readonly Object LockObject = new Object();

    /// <summary>
    /// Overwrites the username with <paramref name="username"/>
    /// </summary>
    /// <param name="username">The username that will be used for all further requests.</param>
    public static void OverwriteUsername(string username)
    {
      // The lock keeps the override and the IsUsernameOverwritten check consistent when read from
      // other threads.
      lock (LockObject)
      {
        _overwrittenUsername = username;
      }
    }

    public static string GetOriginalUsername()
    {
      return Addon.CurrentUsername;
    }
    /// <summary>
    /// Gets the username as it is now.
    ///     Depending on whether the username is overwritten it might be the original username.
    /// </summary>
    public static string GetUsername()
    {
      lock (LockObject)
      {
        // The lock is re-entrant on the same thread, so calling IsUsernameOverwritten inside this
        // lock does not deadlock.
        if (IsUsernameOverwritten())
        {
          return _overwrittenUsername;
        }

        return GetOriginalUsername();
      }
    }

    /// <summary>
    /// Resets the username to its original value.
    /// </summary>
    public static void ResetUsername()
    {
      lock (LockObject)
      {
        // Setting empty rather than null has the same effect, because the check uses
        // IsNullOrEmpty.
        _overwrittenUsername = string.Empty;
      }
    }

    /// <summary>
    /// Determines whether the username is overwritten.
    /// </summary>
    public static bool IsUsernameOverwritten()
    {
      lock (LockObject)
      {
        // An override set to an empty string counts as no override.
        return !string.IsNullOrEmpty(_overwrittenUsername);
      }
    }
  }
}
