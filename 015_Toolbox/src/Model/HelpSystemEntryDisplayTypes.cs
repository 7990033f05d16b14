namespace Toolbox.Model {
  /// <summary>
  /// Starts at 1, which leaves zero as an invalid display type.
  /// </summary>
  public enum HelpSystemEntryDisplayTypes {
    Button = 1,
    RightClick = 2,
    // The help of a whole form shows as a button, that of a column on right click.
    Form = Button,
    Column = RightClick
  }
}
