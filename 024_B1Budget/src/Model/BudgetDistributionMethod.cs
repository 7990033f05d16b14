/*
 * Describes a distribution method stored in @BOY_90_BUD_DIS and registered under the
 * BOY_90_BUD_DISP object. It holds a name, a default flag, a total and twelve monthly values kept
 * in separate columns. The constructor and the Months property convert between those twelve fields
 * and an array in which index 0 is Month1.
 */
using SBO;

namespace B1Budget.Model
{
 [B1Table("@BOY_90_BUD_DIS")]
 [B1Udo("BOY_90_BUD_DISP")]
 public class BudgetDistributionMethod : IB1Object
 {
  /// <summary>
  /// The months array must hold at least twelve items, or an IndexOutOfRangeException is thrown;
  /// any items past index 11 are ignored. Total is stored as given and is not checked against the
  /// sum of the months.
  /// </summary>
  public BudgetDistributionMethod(int key, string name, decimal total, decimal[] months)
  {
   Key = key;
   Month1 = months[0];
   Month2 = months[1];
   Month3 = months[2];
   Month4 = months[3];
   Month5 = months[4];
   Month6 = months[5];
   Month7 = months[6];
   Month8 = months[7];
   Month9 = months[8];
   Month10 = months[9];
   Month11 = months[10];
   Month12 = months[11];
   Name = name;
   Total = total;
  }

  public BudgetDistributionMethod()
  {
  }

  /// <summary>
  /// Each read builds a new twelve-item array, so writing into the result does not change Month1 to
  /// Month12.
  /// </summary>
  public decimal[] Months
  {
   get { return new[] {Month1, Month2, Month3, Month4, Month5, Month6, Month7, Month8, Month9, Month10, Month11, Month12}; }
  }

  [B1Field("DocEntry")]
  public int Key { get; private set; }

  [B1Field("U_BOY_NAME")]
  public string Name { get; private set; }

  /// <summary>
  /// Default is the only property with a public setter, so it can change after construction.
  /// </summary>
  [B1Field("U_BOY_DFLT")]
  public bool Default { get; set; }

  [B1Field("U_BOY_TOT")]
  public decimal Total { get; private set; }
  [B1Field("U_BOY_M1")]
  public decimal Month1 { get; private set; }
  [B1Field("U_BOY_M2")]
  public decimal Month2 { get; private set; }
  [B1Field("U_BOY_M3")]
  public decimal Month3 { get; private set; }
  [B1Field("U_BOY_M4")]
  public decimal Month4 { get; private set; }
  [B1Field("U_BOY_M5")]
  public decimal Month5 { get; private set; }
  [B1Field("U_BOY_M6")]
  public decimal Month6 { get; private set; }
  [B1Field("U_BOY_M7")]
  public decimal Month7 { get; private set; }
  [B1Field("U_BOY_M8")]
  public decimal Month8 { get; private set; }
  [B1Field("U_BOY_M9")]
  public decimal Month9 { get; private set; }
  [B1Field("U_BOY_M10")]
  public decimal Month10 { get; private set; }
  [B1Field("U_BOY_M11")]
  public decimal Month11 { get; private set; }
  [B1Field("U_BOY_M12")]
  public decimal Month12 { get; private set; }
 }
}
