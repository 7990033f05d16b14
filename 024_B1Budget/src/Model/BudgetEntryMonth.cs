/*
 * Holds one month of a budget line and computes its net amount and its share of a given total.
 */
namespace B1Budget.Model
{
 public class BudgetEntryMonth
 {
  public BudgetEntryMonth(string code, decimal debit, decimal credit, string comments)
  {
   Code = code;
   Debit = debit;
   Credit = credit;
   Comments = comments;
  }

  public decimal LineTotal
  {
   get { return Credit - Debit; }
  }

  /// <summary>
  /// A LineTotal of 50 against a total of 200 gives 25. A zero total returns zero rather than
  /// throwing DivideByZeroException.
  /// </summary>
  public decimal GetPercentage(decimal total)
  {
   if (total == decimal.Zero)
   {
    return decimal.Zero;
   }
   return (LineTotal / total) * 100;
  }

  public string Code { get; private set; }
  public decimal Debit { get; private set; }
  public decimal Credit { get; private set; }
  public string Comments { get; private set; }
 }
}
