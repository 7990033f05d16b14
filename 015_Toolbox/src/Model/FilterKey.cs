/*
 * Members run 1 to 3; a zero value names no member.
 */
namespace Toolbox.Model {
  public enum FilterKey {
    All          = 1,
    OnlyLocked   = 2,
    OnlyUnlocked = 3
  }
}
