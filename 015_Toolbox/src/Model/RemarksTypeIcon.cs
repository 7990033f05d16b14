/*
 * Two members, 1 and 2; an uninitialised value of 0 is neither.
 */
namespace Toolbox.Model {
  public enum RemarksTypeIcon {
    Blank = 1,
    Remark = 2
  }
}
