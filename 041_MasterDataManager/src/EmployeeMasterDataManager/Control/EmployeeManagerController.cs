/*
 * Applies one batch of settings to a list of employee keys, or removes those employees, and
 * reports one result entry per employee. Both batch methods load each employee by key and change
 * it through the DI object. They add an error entry for a missing employee or a failed call. With
 * transactions on, the batch is committed only if the collection holds no errors at the end;
 * otherwise it is rolled back and every success entry gets a rollback note. An exception rolls
 * back and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.EmployeeMasterDataManager.Control
{
    using SAPbobsCOM;
    using SBO.DI;
    using UI = SBO.UI;

    using Info = MasterDataManager.EmployeeMasterDataManager.Model.EmployeeManagerSettings;

    public class EmployeeManagerController
    {
        /// <summary>
        /// Works through the keys in list order. One EmployeeOptionSetter is built for the whole
        /// batch, so every employee receives the same changes.
        /// </summary>
        public static ResultEntryCollection Execute(List<int> selectedEmployees, Info settings)
        {
            ResultEntryCollection result = new ResultEntryCollection();

            if (settings.UseTransactions)
            {
                Transactions.Start();
            }

            try
            {
                EmployeeOptionSetter setter = new EmployeeOptionSetter(settings);

                for (int i = 0; i < selectedEmployees.Count; i++)
                {
                    UI.Notification.StatusbarWarning(
                        string.Format(LRF.Translation.UpdatingEmployeesPleaseWait, i + 1,
                                      selectedEmployees.Count));

                    int employeeCode = selectedEmployees[i];

                    // A key with no employee gives null. It is reported as not found with an empty
                    // name, and the loop moves on to the next key.
                    var emp = B1BusinessObjects.EmployeesInfo.GetByKey(employeeCode);

                    if (emp != null)
                    {
                        // The count is taken before SetData because SetData receives this same
                        // collection. Entries it adds therefore count against this employee too.
                        int errorsBefore = result.CountError;
                        setter.SetData(emp, result);

                        // A non-zero return from Update means failure. The DI last error is then
                        // recorded with the employee id and name.
                        int isOk = emp.Update();

                        if (isOk != 0)
                        {
                            result.Add(new ResultEntry(false, SBO.DI.GetLastError.ErrorNumberAndDescription, emp.EmployeeID.ToString(), GetEmployeeName(emp)));
                        }

                        // Only errors recorded for this employee decide whether it is reported as
                        // a success.
                        if (result.CountError == errorsBefore)
                        {
                            result.Add(new ResultEntry(true, LRF.Translation.ExecutedSuccessfully, emp.EmployeeID.ToString(), GetEmployeeName(emp)));
                        }
                        else
                        {
                            if (settings.UseTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                    }
                    else
                    {
                        result.Add(new ResultEntry(false, LRF.Translation.EmployeeNotFound, employeeCode.ToString(), string.Empty));
                    }
                }

                // Example with transactions for keys 1, 2, 3 where 2 fails to update: the
                // collection holds success, error, success. CountError is 1, so both success
                // entries get the rollback note and the batch is rolled back.
                if (settings.UseTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (ResultEntry entry in result.Where(t => t.Success))
                        {
                            entry.Note += " (" + LRF.Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;
            }
            catch
            {
                // Rolls back and rethrows, so the caller still sees the original exception.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Removes each listed employee using the same reporting and transaction rules as Execute.
        /// A failed Remove adds an error entry and no success entry. With transactions on, a single
        /// failure therefore undoes every removal in the batch.
        /// </summary>
        public static ResultEntryCollection DeleteSelectedEmployees(List<int> selectedEmployees, bool useTransactions)
        {
            ResultEntryCollection result = new ResultEntryCollection();

            if (useTransactions)
            {
                Transactions.Start();
            }

            try
            {
                for (int i = 0; i < selectedEmployees.Count; i++)
                {
                    UI.Notification.StatusbarWarning(
                        string.Format(LRF.Translation.DeletingEmployeesPleaseWait, i + 1,
                                      selectedEmployees.Count));

                    int employeeCode = selectedEmployees[i];

                    EmployeesInfo emp = B1BusinessObjects.EmployeesInfo.GetByKey(employeeCode);

                    if (emp != null)
                    {
                        int isOk = emp.Remove();

                        if (isOk != 0)
                        {
                            result.Add(new ResultEntry(false, SBO.DI.GetLastError.ErrorNumberAndDescription, emp.EmployeeID.ToString(), GetEmployeeName(emp)));

                            if (useTransactions)
                            {
                                Transactions.Start();
                            }
                        }
                        else
                        {
                            result.Add(new ResultEntry(true, LRF.Translation.ExecutedSuccessfully, emp.EmployeeID.ToString(), GetEmployeeName(emp)));
                        }
                    }
                    else
                    {
                        result.Add(new ResultEntry(false, LRF.Translation.EmployeeNotFound, employeeCode.ToString(), string.Empty));
                    }
                }

                if (useTransactions)
                {
                    if (result.CountError == 0)
                    {
                        Transactions.EndAndCommit();
                    }
                    else
                    {
                        foreach (ResultEntry entry in result.Where(t => t.Success))
                        {
                            entry.Note += " (" + LRF.Translation.RollbackDueToTransaction + ")";
                        }

                        Transactions.EndAndRollback();
                    }
                }

                return result;
            }
            catch
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Joins first, middle and last name with single spaces, leaving out the middle name when
        /// it is null or empty. First "A", middle "", last "C" gives "A C"; with middle "B" it
        /// gives "A B C".
        /// </summary>
        public static string GetEmployeeName(EmployeesInfo emp)
        {
            string employeeName = "";

            if (!string.IsNullOrEmpty(emp.MiddleName))
            {
                employeeName = emp.FirstName + " " + emp.MiddleName + " " + emp.LastName;
            }
            else
            {
                employeeName = emp.FirstName + " " + emp.LastName;
            }
            return employeeName;
        }
    }
}
