/*
 * Carries one budget line in memory: its keys and name, debit and credit, a distribution method
 * number, the optional sales employee, project and profit center, and a breakdown by month. Unlike
 * Budget, it has no table or field mapping. Its state is set once through the constructor.
 */
using System.Collections.Generic;
using SBO;

namespace B1Budget.Model
{
 public class BudgetEntry
 {
  public BudgetEntry(string code, string budgetFk, string dataKey, string dataName, decimal debit, decimal credit, int distributionMethodCode, int salesEmployee, string project, string profitCenter, string comments, Dictionary<int, BudgetEntryMonth> months)
  {
   Code = code;
   BudgetFk = budgetFk;
   DataKey = dataKey;
   DataName = dataName;
   Debit = debit;
   Credit = credit;
   DistributionMethod = distributionMethodCode;
   SalesEmployee = salesEmployee;
   Project = project;
   ProfitCenter = profitCenter;
   Comments = comments;
   // The dictionary reference is stored as passed, so later changes made by the caller show
   // through Months.
   Months = months;
  }

  public Dictionary<int, BudgetEntryMonth> Months { get; private set; }

  public string Code { get; private set; }
  public string BudgetFk { get; private set; }
  public string DataKey { get; private set; }
  public decimal Debit { get; private set; }
  public decimal Credit { get; private set; }
  /// <summary>
  /// Credit minus debit: a credit of 500 and a debit of 200 give 300, and a line with more debit
  /// than credit gives a negative total.
  /// </summary>
  public decimal Total { get { return Credit - Debit; } }
  public int DistributionMethod { get; private set; }
  public int SalesEmployee { get; private set; }
  public string Project { get; private set; }
  public string ProfitCenter { get; private set; }
  public string Comments { get; private set; }
  public string DataName { get; private set; }
 }
}
