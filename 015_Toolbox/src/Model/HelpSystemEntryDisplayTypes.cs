namespace Toolbox.Model {
  /// <summary>
  /// Starts at 1, which leaves zero as an invalid display type.
  /// </summary>
  public enum HelpSystemEntryDisplayTypes {
    Button = 1,
    RightClick = 2
  }
}
