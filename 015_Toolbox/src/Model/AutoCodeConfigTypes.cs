namespace Toolbox.Model {
  /// <summary>
  /// Defines the type an autocodeconfiguration relates to.
  /// </summary>
  public enum AutoCodeConfigTypes {
    /// <summary>
    /// Numbering starts at 1, so a default zero does not match any type.
    /// </summary>
    BusinessPartner = 1,
    Items = 2,
    Bp = BusinessPartner,
    Item = Items,
  }
}
