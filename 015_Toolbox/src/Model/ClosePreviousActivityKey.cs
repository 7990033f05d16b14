/*
 * Named values run 1 to 3; default(ClosePreviousActivityKey), being 0, matches no member.
 */
namespace Toolbox.Model {
  public enum ClosePreviousActivityKey {
    Default = 1,
    Prompt = 2,
    Always = 3
  }
}
