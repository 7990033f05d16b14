/*
 * Keeps the unique ids of the menu entries as string constants in one place for use in code. Each
 * one is const, so its literal is compiled into every place that uses it.
 */
namespace Toolbox {
  /// <summary>
  /// holds all menu item unique ids for easy acess in code
  /// </summary>
  public struct MenuItems {
    /// <summary>
    /// This is the same string as Tables.Toolbox.Uid, so a plain string comparison cannot tell the
    /// two apart.
    /// </summary>
    public const string Configuration                       = "BOY_TOOLBOX_CONFIG";
    public const string AddressCopySystemImport             = "BOY_TOOLBOX_ADSI";
    public const string AddressCopySystemExport             = "BOY_TOOLBOX_ADSE";
    public const string ConfigurationBp                     = "BOY_TOOLBOX_CONFIG_BP";
    public const string ConfigurationItem                   = "BOY_TOOLBOX_CONFIG_ITM";
    public const string ConfigurationDocument               = "BOY_TOOLBOX_CONFIG_DOC";
    public const string ConfigurationPayments               = "BOY_TOOLBOX_CONFIG_PAY";
    public const string ConfigurationEmployee               = "BOY_TOOLBOX_CONFIG_EMP";
    public const string ConfigurationFinancials             = "BOY_TOOLBOX_CONFIG_FI";
    /// <summary>
    /// These two begin with BOY_HELPSYSTEM rather than BOY_TOOLBOX, so a prefix test on BOY_TOOLBOX
    /// misses them.
    /// </summary>
    public const string AddHelpSystemEntry                  = "BOY_HELPSYSTEM_ENTRY_ADD";
    public const string EditHelpSystemEntry                 = "BOY_HELPSYSTEM_ENTRY_EDT";
  }
}
