/*
 * Walks the rows of a matrix or grid on the current form. For each row it picks the configured
 * action, runs that action's universal functions and collects its per-line result.
 * ActivateFunction loads and clones the configuration and chooses by item type and direction;
 * after the loop it clears the status bar and runs the final results once. The loop methods share
 * the activation arguments, whose forms each executed function may replace, and GetFormToUse and
 * LineLoopFreeze reread them on every row. Frozen forms are recorded and unfrozen in a finally
 * block, and an action with BreakLoop ends the walk early.
 */
namespace UniversalFunctions.Functions.LineLoop
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SBO.QuariFen;
    using SBO.QuariFen.Model;
    using SBO.QuariFen.View;
    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.Enviroment;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.FormItems;
    using SAPbouiCOM;
    using Shared.Control;
    using Shared.Model;
    using SboQueryParsingOption = SBO.QueryParsingOptions;

    using UniversalFunctions.Control;
    using UniversalFunctions.Functions.LineLoop.Control;
    using UniversalFunctions.Model;

    public class Function : IFunction
    {
        #region Functions
        #region Public

        #region ActivateFunction
        /// <summary>
        /// Final results run only after a loop returns. An exception escaping a loop, or an unknown
        /// direction, skips them.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration != null && configuration.LineLoop != null)
            {
                // The loop runs on a clone, so flags such as FirstPassMade are set on objects
                // reached through this copy.
                var uf = configuration.LineLoop.Clone();

                // The item is looked up on CurrentForm, not through GetFormToUse, even when a
                // previous form is set.
                var item = activationsArguments.CurrentForm.Items[uf.LineItemUid];
                switch (item.Type)
                {
                    case BoFormItemTypes.it_MATRIX:
						// The matrix loops address rows from 1, while the grid loops address them
						// from 0.
						var matrix = new B1Matrix(item.InnerItem, item.InnerForm);
                        switch (uf.Direction)
                        {
                            case ConfigurationLineLoopDirection.FirstToLast:
                                this.FirstToLastMatrix(activationsArguments, uf, matrix);
                                break;
                            case ConfigurationLineLoopDirection.LastToFirst:
                                this.LastToFirstMatrix(activationsArguments, uf, matrix);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // Clears the progress text left by NotifyProgress before the final results
                        // are evaluated.
                        Notification.StatusbarClear();

                        FinalResultHandler.ExecuteFinalResult(uf.FinalResults, activationsArguments); 
                        break;

                    case BoFormItemTypes.it_GRID:
                        var grid = new B1Grid(item.InnerItem, item.InnerForm);
                        switch (uf.Direction)
                        {
                            case ConfigurationLineLoopDirection.FirstToLast:
                                this.FirstToLastGrid(activationsArguments, uf, grid);
                                break;
                            case ConfigurationLineLoopDirection.LastToFirst:
                                this.LastToFirstGrid(activationsArguments, uf, grid);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        Notification.StatusbarClear(); 

                        FinalResultHandler.ExecuteFinalResult(uf.FinalResults, activationsArguments);
                        break;
                    default:
                        // Any other item type only shows a message naming the type; no rows are
                        // visited and no final result runs.
                        Notification.MessageBox(LRF.Translation.LoopOnlySupportItemsOfTypeMatrix + " " + item.Type);
                        break;
                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.WantedFunctionNotFoundInConfiguration);
            }
        }
        #endregion

        #endregion

        #region Private

        #region FirstToLastMatrix
        /// <summary>
        /// Walks matrix rows from 1 upward. The counter i always equals c, and eCounter counts only
        /// rows whose action ran, so it becomes the target row. A SqlErrorException opens the SQL
        /// error form, and ActivateFunction then still runs the final results.
        /// </summary>
        private void FirstToLastMatrix(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Matrix matrix)
        {
            var formUidsToUnfreeze = new List<string>();
            var i = 0;
            var eCounter = 0;
            try
            {
                // The bound calls GetMatrixRowCount on every pass, so rows that an action adds or
                // removes move the end of the loop. For example, 10 visible rows with
                // IgnoreLastLine give c = 1..9.
                for (var c = 1; c <= GetMatrixRowCount(matrix) + (uf.IgnoreLastLine ? -1 : 0); c++)
                {
                    // Runs before the skip check, so the every-50-rows call also happens on
                    // skipped rows.
                    RemoveWindowsProcesses(c);
                    i++;
                    // Progress uses the full row count even when the last line is ignored.
                    NotifyProgress(GetMatrixRowCount(matrix), c);
                    B1Form formToUse = GetFormToUse(activationsArguments);

                    if (uf.FreezeDuringLineLoop)
                    {
                        // Called on each row because an executed function can replace CurrentForm
                        // or PreviousForm. Forms already in the list are not frozen again.
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    // Skipped text or subtotal rows do not advance eCounter and collect no line
                    // result.
                    if (ShouldSkipDueToTextLineOrSubTotal(uf, matrix, formToUse, i))
                    {
                        continue;
                    }

                    var lineLoopAction = this.GetCurrentLineLoopAction(uf, i, formToUse, activationsArguments);
                    if (lineLoopAction != null)
                    {
                        eCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, i, eCounter, lineLoopAction, uf);
                        // Reads the line result from formToUse at the source row, after that row's
                        // functions have run.
                        FinalResultHandler.CollectLineResult(lineLoopAction.FinalResult, i, formToUse, activationsArguments);

                        // Stops only after the row's functions and result collection are done; the
                        // finally block still unfreezes.
                        if (lineLoopAction.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            catch (SqlErrorException exSql)
            {
                SqlErrorForm.OpenForm(exSql);
            }
            finally
            {
                // Unfreezing happens even when an exception leaves the loop, so no recorded form
                // stays frozen.
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                }
            }
        }
        #endregion

        #region NotifyProgress
        /// <summary>
        /// Picks a status-bar update interval from the total: above 500 every 50th row, above 200
        /// every 25th, above 50 every 10th, and otherwise every row. For example, a total of 300
        /// updates at 1, 25, 50 and 75. Row 1 always shows, and with 50 or fewer rows it is written
        /// twice.
        /// </summary>
        private static void NotifyProgress(int total, int i)
        {
            if (i == 1)
            {
                Notification.StatusbarWarning(string.Format(UniversalFunctions.LRF.Translation.ExecutingLineLoopPleaseWait, i, total));
            }

            if (total > 500)
            {
                if (i % 50 == 0)
                {
                    Notification.StatusbarWarning(string.Format(UniversalFunctions.LRF.Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else if (total > 200)
            {
                if (i % 25 == 0)
                {
                    Notification.StatusbarWarning(string.Format(UniversalFunctions.LRF.Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else if (total > 50)
            {
                if (i % 10 == 0)
                {
                    Notification.StatusbarWarning(string.Format(UniversalFunctions.LRF.Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else
            {
                Notification.StatusbarWarning(string.Format(UniversalFunctions.LRF.Translation.ExecutingLineLoopPleaseWait, i, total));
            }
        }
        #endregion

        #region RemoveWindowsProcesses
        /// <summary>
        /// On every 50th index, and only where the running version supports it, calls the
        /// application's RemoveWindowsMessage for timer messages. The grid loops pass a 0-based
        /// index, so index 0 also triggers it.
        /// </summary>
        private static void RemoveWindowsProcesses(int i)
        {
            if (i % 50 == 0)
            {
                if (SboVersion.IsApplicationRemoveWindowsMessageSupported())
                {
                    Connection.SboApplication.RemoveWindowsMessage(BoWindowsMessageType.bo_WM_TIMER, false);
                }
            }
        }
        #endregion

        #region GetMatrixRowCount
        /// <summary>
        /// Both matrix loops and their progress messages use this visual row count.
        /// </summary>
        private static int GetMatrixRowCount(B1Matrix matrix)
        {
            return matrix.VisualRowCount;
        }
        #endregion

        #region LastToFirstMatrix
        /// <summary>
        /// Walks matrix rows from the end down to 1; rowCount is decremented before use, so it
        /// always equals i. The bound is computed once. Unlike FirstToLastMatrix, a
        /// SqlErrorException is not caught here and leaves ActivateFunction before the final
        /// results run.
        /// </summary>
        private void LastToFirstMatrix(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Matrix matrix)
        {
            var formUidsToUnfreeze = new List<string>();
            // The +1 offsets the decrement at the top of each pass. For example, 10 rows give i
            // and rowCount 10..1, while IgnoreLastLine gives 9..1 and drops row 10.
            var rowCount = GetMatrixRowCount(matrix) + (uf.IgnoreLastLine ? 0 : 1);
            var eCounter = 0;
            try
            {
                for (var i = rowCount - 1; i >= 1; i--)
                {
                    RemoveWindowsProcesses(i);
                    rowCount--;

                    // Progress counts down here, so the row-1 message appears at the end of the
                    // walk.
                    NotifyProgress(GetMatrixRowCount(matrix), i);
                    B1Form formToUse = GetFormToUse(activationsArguments);

                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    // Uses rowCount, which equals i, as the matrix row to test and to act on.
                    if (ShouldSkipDueToTextLineOrSubTotal(uf, matrix, formToUse, rowCount))
                    {
                        continue;
                    }

                    var lineLoopAction = this.GetCurrentLineLoopAction(uf, rowCount, formToUse, activationsArguments);
                    if (lineLoopAction != null)
                    {
                        eCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, rowCount, eCounter, lineLoopAction, uf);
                        FinalResultHandler.CollectLineResult(lineLoopAction.FinalResult, rowCount, formToUse, activationsArguments);

                        if (lineLoopAction.BreakLoop)
                        {
                            break;
                        }
                    }

                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze); 
                }
            }
        }
        #endregion

        #region FirstToLastGrid
        /// <summary>
        /// Walks grid rows from index 0 upward, with sourceLineCounter equal to i. The first
        /// executed row gets target 0, unlike the 1-based eCounter of the matrix loops. Grid rows
        /// are never skipped as text lines or subtotals.
        /// </summary>
        private void FirstToLastGrid(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Grid grid)
        {
            var formUidsToUnfreeze = new List<string>();
            var sourceLineCounter = -1;
            var targetLineCounter = -1;
            try
            {
                // lastIndex is computed once: 10 rows give 0..9, or 0..8 when IgnoreLastLine is
                // set. An empty grid makes no pass.
                for (int lastIndex = grid.Rows.Count + (uf.IgnoreLastLine ? -2 : -1), i = 0; i <= lastIndex; i++)
                {
                    RemoveWindowsProcesses(i);
                    sourceLineCounter++;
                    // Passing i + 1 gives NotifyProgress a 1-based position, so its row-1 and
                    // modulo checks line up with the total.
                    NotifyProgress(grid.Rows.Count, i + 1);
                    B1Form formToUse = GetFormToUse(activationsArguments);

                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    var lineLoopAction = this.GetCurrentLineLoopAction(uf, sourceLineCounter, formToUse, activationsArguments);
                    if (lineLoopAction != null)
                    {
                        targetLineCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, sourceLineCounter, targetLineCounter, lineLoopAction, uf);
                        FinalResultHandler.CollectLineResult(lineLoopAction.FinalResult, sourceLineCounter, formToUse, activationsArguments);

                        if (lineLoopAction.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                } 
            }
        }
        #endregion

        #region LastToFirstGrid
        /// <summary>
        /// Walks grid indexes from the end down to 0, with rowCount decremented to equal i before
        /// use. Target numbering again starts at 0 for the first executed row.
        /// </summary>
        private void LastToFirstGrid(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Grid grid)
        {
            var formUidsToUnfreeze = new List<string>();
            // For example, 10 rows give indexes 9..0, or 8..0 with IgnoreLastLine, which leaves
            // out the final row.
            var rowCount = grid.Rows.Count + (uf.IgnoreLastLine ? -1 : 0);
            var targetLineCounter = -1;
            try
            {
                for (var i = rowCount - 1; i >= 0; i--)
                {
                    RemoveWindowsProcesses(i);
                    rowCount--;

                    NotifyProgress(grid.Rows.Count, i + 1);
                    B1Form formToUse = GetFormToUse(activationsArguments);

                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    var lineLoopAction = this.GetCurrentLineLoopAction(uf, rowCount, formToUse, activationsArguments);
                    if (lineLoopAction != null)
                    {
                        targetLineCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, rowCount, targetLineCounter, lineLoopAction, uf);
                        FinalResultHandler.CollectLineResult(lineLoopAction.FinalResult, rowCount, formToUse, activationsArguments);

                        if (lineLoopAction.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                } 
            }
        }
        #endregion

        /// <summary>
        /// Unfreezes only forms that are still open. A failure on one form is swallowed, so the
        /// remaining forms are still unfrozen.
        /// </summary>
        private static void LineLoopUnfreeze(IEnumerable<string> formUidsToUnfreeze)
        {
            foreach (var formUidToUnfreeze in formUidsToUnfreeze)
            {
                try
                {
                    if (B1Form.IsFormOpen(formUidToUnfreeze, false))
                    {
                        B1Form.GetForm(formUidToUnfreeze).UnFreeze();
                    }
                }
                catch
                {
                    // ignore if form cannot be unfreezed
                }

            }

        }

        /// <summary>
        /// Each UniqueID is added before Freeze is called, so a form whose freeze attempt throws is
        /// still passed to LineLoopUnfreeze. CurrentForm and PreviousForm sit in separate try
        /// blocks, so a failure on one does not stop the other.
        /// </summary>
        private static void LineLoopFreeze(IFunctionActivationArguments activationsArguments, List<string> formUidsToUnfreeze)
        {
            try
            {
                if ((activationsArguments.CurrentForm != null) && (!formUidsToUnfreeze.Contains(activationsArguments.CurrentForm.UniqueID)))
                {
                    formUidsToUnfreeze.Add(activationsArguments.CurrentForm.UniqueID);
                    activationsArguments.CurrentForm.Freeze();
                }
            }
            catch
            {
                // form may be closed
            }

            try
            {
                if ((activationsArguments.PreviousForm != null) && (!formUidsToUnfreeze.Contains(activationsArguments.PreviousForm.UniqueID)))
                {
                    formUidsToUnfreeze.Add(activationsArguments.PreviousForm.UniqueID);
                    activationsArguments.PreviousForm.Freeze();
                }
            }
            catch
            {
                // form may be closed
            }
        }

        #region GetCurrentLineLoopAction
        /// <summary>
        /// NoCondition returns the same configured action for every row, while SqlCondition
        /// evaluates SQL per row to choose one. The loops treat a null result as no action for that
        /// row.
        /// </summary>
        private ConfigurationLineLoopAction GetCurrentLineLoopAction(UniversalFunctions.Model.ConfigurationLineLoop uf, int sourceRowCounter, B1Form formToUse, IFunctionActivationArguments activationArguments)
        {
            switch (uf.ConditionType)
            {
                case ConfigurationLineLoopConditionType.NoCondition:
                    return uf.NoCondition.LineLoopAction;

                case ConfigurationLineLoopConditionType.SqlCondition:
                    return this.GetEntryForSqlCondition(uf.SqlCondition, sourceRowCounter, formToUse, activationArguments);

                default:
                    // No loop catches this exception, so it ends the walk after the finally
                    // unfreeze and skips the final results.
                    throw new ArgumentException("Unknown LoopCondition Type");
            }
        }
        #endregion

		#region ShouldSkipDueToTextLineOrSubTotal
	    /// <summary>
	    /// Returns true only when the option is on, the matrix UID is "38", the form type is a
	    /// sales or purchase document and column "1" is empty at that row.
	    /// </summary>
	    private static bool ShouldSkipDueToTextLineOrSubTotal(ConfigurationLineLoop uf, B1Matrix matrix, B1Form formToUse, int sourceRowCounter)
	    {
			if (uf.IgnoreTextLinesAndSubTotals)
			{
				if (matrix.UniqueID == "38")
				{
					if (FormType.IsSalesOrPurchaseDocument(formToUse.TypeEx))
					{
						if (matrix.Columns["1"].GetValueAsString(sourceRowCounter) == string.Empty)
						{
							return true;
						}
					}
				}
			}
			return false;
	    }
		#endregion

		#region GetFormToUse
		/// <summary>
		/// PreviousForm is preferred whenever it is set; CurrentForm is used only when it is null.
		/// A function that changes these forms therefore changes the form used for the next row.
		/// </summary>
		private static B1Form GetFormToUse(IFunctionActivationArguments activationsArguments)
        {
            var formToUse = activationsArguments.CurrentForm;
            if (activationsArguments.PreviousForm != null)
            {
                formToUse = activationsArguments.PreviousForm;
            }

            return formToUse;
        }
        #endregion

        #region GetEntryForSqlCondition
        /// <summary>
        /// Turns the configured SQL into an action for one row. Dynamic keywords are filled from
        /// the row and form, .NET snippets are replaced, the query runs on the best available data
        /// layer, and its string result picks the action.
        /// </summary>
        public ConfigurationLineLoopAction GetEntryForSqlCondition(ConfigurationLineLoopSqlCondition sqlCondition, int row, B1Form eventForm, IFunctionActivationArguments activationArguments)
        {
            // These replacement steps sit outside the try block, so their exceptions are not
            // wrapped in SqlErrorException.
            string sql = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, sqlCondition.Sql, activationArguments.CommonEvent.FormDataObjectKey);
            sql = DotNetCodeExecutorController.ReplaceDotNotSnippetIfExist(sql, eventForm, Addon.AddonData, new DotNetEventObject(row, activationArguments.CommonEvent.FormDataObjectKey, activationArguments.CommonEvent.ExtendedEventInformation));
            try
            {
                var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
                return sqlCondition.GetActionFromResult(dataLayerInstance.GetValueAsString(sql, SboQueryParsingOption.AllowReplaceMultiply));
            }
            catch (Exception e)
            {
                // Wraps any query or mapping failure with the function code and the final SQL;
                // FirstToLastMatrix catches it to open the error form.
                throw new SqlErrorException("Error during execution of Line Loop SQL in Universal Fucntion: " + activationArguments.Code, sql, e);
            }
        }
        #endregion

        #endregion
        #endregion
    }
}
