/*
 * Holds one settable string for each document part, from Header and Rows to freight, tax,
 * installments, packages and DrawnDpm entries. It has no logic, so each value stays null until a
 * caller assigns it.
 */
namespace SBO.Businesslogic.DocumentsHandler.Model
{
  public class DocumentTableNames
  {
    public string Header { get; set; }
    public string Rows { get; set; }
    public string FreightRows { get; set; }
    public string Freight { get; set; }
    public string TaxAmountPerDocument { get; set; }
    public string WithHoldingTax { get; set; }
    public string Installments { get; set; }
    public string DeliveryPackages { get; set; }
    public string ItemsInPackage { get; set; }
    public string DrawnDpm { get; set; }
    public string RowStructure { get; set; }
    public string DrawnDpmDetail { get; set; }
    public string TaxExtension { get; set; }
  }
}
