/*
 * Maps a row of @BOY_90_CONFIG, whose HeaderSalesEmployeeOnly flag is stored in
 * U_BOY_SEMP_HE_ONLY; every property has a public setter.
 */
using SBO;

namespace B1Budget.Model
{
 [B1Table("@BOY_90_CONFIG")]
 public class Config : IB1Object
 {
  [B1Field("Code")]
  public string Code { get; set; }
  [B1Field("Name")]
  public string Name { get; set; }
  [B1Field("U_BOY_SEMP_HE_ONLY")]
  public bool HeaderSalesEmployeeOnly { get; set; }

  public Config(string code, string name, bool headerSalesEmployeeOnly)
  {
   Code = code;
   Name = name;
   HeaderSalesEmployeeOnly = headerSalesEmployeeOnly;
  }

  public Config()
  {
  }
 }
}
