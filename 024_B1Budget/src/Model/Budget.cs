/*
 * Holds one budget header row of the @BOY_90_BUD table, with each property tied to a column by its
 * B1Field attribute. The setters are private, so values come only through the full constructor.
 * BudgetSetupForm.Update builds these objects from the form's data source rows and sends them to
 * BudgetController. Those with a non-empty Code go to the update list, and those with only a name
 * go to the new list.
 */
using SBO;

namespace B1Budget.Model
{
 [B1Table("@BOY_90_BUD")]
 public class Budget : IB1Object
 {
  [B1Field("Code")]
  public string Code { get; private set; }
  [B1Field("Name")]
  public string Name { get; private set; }
  [B1Field("U_BOY_YEAR")]
  public int Year { get; private set; }
  [B1Field("U_BOY_MONTH")]
  public int StartMonth { get; private set; }
  [B1Field("U_BOY_COMMENTS")]
  public string Comments { get; private set; }
  [B1Field("U_BOY_DATA_TYPE")]
  public BudgetType BudgetType { get; private set; }
  [B1Field("U_BOY_USE_SEMP")]
  public bool UseSalesEmployee { get; private set; }
  [B1Field("U_BOY_USE_PROJ")]
  public bool UseProject { get; private set; }
  [B1Field("U_BOY_USE_PC")]
  public bool UseProfitCenter { get; private set; }

  public Budget(string code, string name, int year, int startMonth, string comments, BudgetType budgetType, bool useSalesEmployee, bool useProject, bool useProfitCenter)
  {
   Code = code;
   Name = name;
   Year = year;
   StartMonth = startMonth;
   Comments = comments;
   BudgetType = budgetType;
   UseSalesEmployee = useSalesEmployee;
   UseProject = useProject;
   UseProfitCenter = useProfitCenter;
  }

  /// <summary>
  /// Leaves every property at its default value, because nothing here sets them.
  /// </summary>
  public Budget()
  {
   
  }
 }
}
