/*
 * Members run 1 to 3, so an unset value of 0 matches none of them.
 */
namespace Toolbox.Model {
  public enum DisplayTypeEnum {
    SalesDocuments = 1,
    PurchaseDocument = 2,
    LineSearch = 3
  }
}
