/*
 * Builds and runs a Crystal report for the current form from a stored configuration.
 * ActivateFunction works on a clone of the configured report and resolves each parameter value
 * through keyword substitution. It then either opens an input-variable form, when the joined
 * values still contain input variables, or calls PerformCystalReportAction directly. Unless
 * browser access is in use, PerformCystalReportAction runs each enabled action in the order save,
 * print, open, loading a separate report document for each, and collects a success summary.
 * ReplaceDynamicContent and GetSqlValuesToSet resolve SQL-prefixed values, form keywords and
 * date/time tokens in save paths, printer names and copy counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Shared.Function.InputVars.Controller;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;
using SBO.UI;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.CrystalReport.Control;
using UniversalFunctions.Functions.CrystalReport.View;
using UniversalFunctions.Model;
using CrystalDecisions.CrystalReports.Engine;
using UniversalFunctions.LRF;

namespace UniversalFunctions.Functions.CrystalReport {
  public class Function : IFunction {
    /// <summary>
    /// Needs a current form, or it throws at the end. The configuration is looked up by the
    /// activation code, and a missing entry or one without a Crystal report only gives a status bar
    /// error.
    /// </summary>
    public void ActivateFunction(IFunctionActivationArguments activationsArguments) {
      if (activationsArguments.CurrentForm != null) {
        Notification.StatusbarWarning(Translation.GeneratingCrystalReportPleaseWait);
        var configuration = ConfigurationController.GetConfiguration(activationsArguments.Code);

        if (configuration != null && configuration.CrystalReport != null) {
          // Every later step uses this clone, except the open action, which hands the stored
          // configuration.CrystalReport to the displayer.
          var configurationCrystalReport = configuration.CrystalReport.Clone();

          var parameters = new Dictionary<string, object>();
          foreach (var parameter in configurationCrystalReport.Parameters) {
            var parameterName = parameter.Parameter;

            // A parameter with an empty name is skipped entirely, so it never reaches the report.
            if (parameterName != string.Empty) {
              object parameterValue = parameter.Value;
              parameterValue = Module.ReplaceSpecialKeywords(parameterValue.ToString(), true);

              // Each keyword test compares the whole value, after special keyword replacement,
              // case-insensitively. "docKey@" matches, but "x DOCKEY@" does not. A match replaces
              // the whole value.
              if (parameterValue.ToString().ToUpperInvariant() == "OBJECTID@") {
                parameterValue = B1CrystalReportKeywords.GetCrystalReportObjectId(activationsArguments.CurrentForm.TypeEx);
              }

              if (parameterValue.ToString().ToUpperInvariant() == "DOCKEY@") {
                parameterValue = B1CrystalReportKeywords.GetCrystalReportDocKey(activationsArguments.CurrentForm);
              }

              if (parameterValue.ToString().ToUpperInvariant() == "$[BOY_TABLE]") {
                parameterValue = SBO.ID.Table.GetFromFormType(activationsArguments.CurrentForm.TypeEx);
              }

              if (parameterValue.ToString().ToUpperInvariant() == "$[BOY_TABLE_IDENTIFIER]") {
                var boyTableId = SBO.ID.Table.GetFromFormType(activationsArguments.CurrentForm.TypeEx);
                // Drops the first character of the table name, so a value such as "ORDR" becomes
                // "RDR". A one-character or empty result is kept as it is.
                if (!string.IsNullOrEmpty(boyTableId) && boyTableId.Length > 1)
                  boyTableId = boyTableId.Remove(0, 1);

                parameterValue = boyTableId;
              }

              var matchValue = parameterValue;
              // $[NULL] anywhere in the value, in any case, makes the parameter null and skips
              // dynamic and SQL replacement for it.
              if (Regex.IsMatch(matchValue.ToString(), @"\$\[NULL\]", RegexOptions.IgnoreCase)) {
                parameterValue = null;
              } else {
                parameterValue = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, activationsArguments.CurrentForm, parameterValue.ToString(), DynamicItemDataOutputStyle.CommaSeperated, activationsArguments.CommonEvent.FormDataObjectKey);
                parameterValue = B1DynamicSyntax.HandleSpecialSqlReplacement(parameterValue.ToString());
              }

              // With duplicate parameter names, the first occurrence wins and later ones are
              // ignored.
              if (!parameters.ContainsKey(parameterName)) {
                parameters.Add(parameterName, parameterValue);
              }
            }
          }

          GC.Collect();

          if (configurationCrystalReport.File != null) {
            // Joins only the values, each preceded by ';'. Values "10" and null give ";10;". The
            // string is used just to detect input variables, and is passed on to the input form.
            var parametersString = parameters.Aggregate(string.Empty, (current, parameter) => current + ";" + parameter.Value);

            // When input variables remain, the form receives this instance, the parameters and
            // both configurations, and no report action runs here.
            if (InputVarController.DoesStringContainVars(parametersString)) {
              new CrystalInputVarForm(this, parameters, configurationCrystalReport,
                configuration, activationsArguments, parametersString);
            } else {
              PerformCystalReportAction(activationsArguments, configurationCrystalReport, parameters, configuration);
            }
          } else {
            Notification.MessageBox(Translation.NoReportToView);
          }
        } else {
          Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
        }
      } else {
        throw new Exception(Translation.InOrderToActivateAcontentCreator);
      }
    }

    /// <summary>
    /// Any exception stops the remaining actions and is passed to CheckForMissingCrystalRuntime.
    /// Results gathered before the failure are still reported at the end.
    /// </summary>
    public void PerformCystalReportAction(IFunctionActivationArguments activationsArguments,
      ConfigurationCrystalReport configurationCrystalReport, Dictionary<string, object> parameters, Configuration configuration) {
      string result = string.Empty;
      try {
        // With browser access, the report goes only to the browser controller. Save, print, open
        // and event blocking are all skipped.
        if (Addon.IsBrowserAccess()) {
          HandleBrowserAccess(configurationCrystalReport, parameters);
        } else {
          if (configurationCrystalReport.ActionSaveReport) {
            ReportDocument rp = null;

            try {
              rp = CrystalReportDocumentController.GetReport(configurationCrystalReport.DataSource, configurationCrystalReport.File, configurationCrystalReport.CustomReportDataSource, parameters);
              if (rp != null) {
                try {
                  var filePathAndName = configurationCrystalReport.SaveFilePath;

                  // The save path may use SQL:, form keywords and $[DATE]/$[TIME]/$[LONGTIME]
                  // tokens.
                  filePathAndName = ReplaceDynamicContent(activationsArguments, filePathAndName);

                  CrystalReportSaver.Save(rp, configurationCrystalReport.SaveFormat, filePathAndName,
                    configurationCrystalReport.OpenAfterGeneration);

                  result += Translation.CrystalReportWasSavedTo + " " + filePathAndName + " " + Translation.AsType + " " +
                            configurationCrystalReport.SaveFormat + Environment.NewLine;
                } catch (Model.SaveReportException exception) {
                  Notification.MessageBox(exception.Message);
                }
              }
            } finally {
              // Runs whether or not saving failed, so the document loaded for saving is always
              // closed before printing loads its own.
              if (rp != null) {
                rp.Close();
                rp.Dispose();
                GC.Collect();
              }
            }
          }
          if (configurationCrystalReport.ActionPrintReport) {
            ReportDocument rp = null;

            try {
              rp = CrystalReportDocumentController.GetReport(configurationCrystalReport.DataSource, configurationCrystalReport.File,
                configurationCrystalReport.CustomReportDataSource, parameters);

              if (rp != null) {
                string printerName = configurationCrystalReport.Printer;
                printerName = ReplaceDynamicContent(activationsArguments, printerName);

                // The copy count is configured as text, so it can come from keywords or from an
                // SQL query.
                string tempNumberOfCopies = ReplaceDynamicContent(activationsArguments, configurationCrystalReport.NumberOfCopies);

                if (B1DynamicSyntax.IsSqlPrefixed(tempNumberOfCopies)) {
                  tempNumberOfCopies = B1DynamicSyntax.HandleSpecialSqlReplacement(tempNumberOfCopies);
                }

                int numberOfCopies;
                // Must parse as an invariant-culture integer: "2" gives 2, while "two" throws.
                // That throw skips the open action and ends up in CheckForMissingCrystalRuntime.
                if (!int.TryParse(tempNumberOfCopies, NumberStyles.Integer, CultureInfo.InvariantCulture, out numberOfCopies)) {
                  throw new ApplicationException(string.Format(Translation.NumberOfCopiesCouldNotBeDetermined, configurationCrystalReport.NumberOfCopies));
                }

                CrystalReportPrinter.Print(rp, printerName, numberOfCopies);

                // The printer name is changed only for the summary text. Print has already
                // received the empty name.
                if (printerName == string.Empty) {
                  printerName = "(" + Translation.DefaultPrinter + ")";
                }

                result += Translation.CrystalReportWasPrintedTo + " " + printerName + Environment.NewLine;
              }
            } finally {
              if (rp != null) {
                rp.Close();
                rp.Dispose();
                GC.Collect();
              }
            }
          }
          if (configurationCrystalReport.ActionOpenReport) {
            var rp = CrystalReportDocumentController.GetReport(configurationCrystalReport.DataSource, configurationCrystalReport.File, configurationCrystalReport.CustomReportDataSource, parameters);

            if (rp != null) {
              // Ownership of this document passes to the displayer; this method does not close it.
              CrystalReportDisplayer.Show(configuration.CrystalReport, rp);
            }
          }
          if (configurationCrystalReport.BlockEvent) {
            // Setting BubbleEvent to false stops the triggering UI event from continuing after the
            // report actions.
            activationsArguments.CommonEvent.BubbleEvent = false;
          }
        }
      } catch (Exception ex) {
        CheckForMissingCrystalRuntime(ex);
      }

      // When the report is also opened, the summary goes to a message box; otherwise it goes to
      // the status bar.
      if (result != string.Empty) {
        if (configurationCrystalReport.ActionOpenReport) {
          Notification.MessageBox(Translation.TheFollowingOperationsWereSuccessfullyCompleted + Environment.NewLine + result);
        } else {
          Notification.StatusbarSuccess(Translation.TheFollowingOperationsWereSuccessfullyCompleted + ": " + result);
        }
      }
    }

    private void HandleBrowserAccess(ConfigurationCrystalReport configurationCrystalReport, Dictionary<string, object> parameters) {
      // The loaded report goes to the browser controller without a null check.
      var report = CrystalReportDocumentController.GetReport(configurationCrystalReport.DataSource, configurationCrystalReport.File, configurationCrystalReport.CustomReportDataSource, parameters);
      CrystalReportBrowserAccessController.HandleBrowserAccess(report);
    }

    /// <summary>
    /// Treats any exception whose message contains "CRYSTALDECISIONS", in any case, as a missing
    /// runtime and offers the download page. Every other error is shown with its message.
    /// </summary>
    private static void CheckForMissingCrystalRuntime(Exception ex) {
      if (ex.Message.ToUpperInvariant().Contains("CRYSTALDECISIONS")) {
        if (Notification.Prompt("Could not launch report since it was detected that the Crystal Report Runtime Enviroment was not installed. Go to the download page?")) {
          SBO.Businesslogic.ExternalLauncher.Run("http://www.addon-vendor.example/sbo");
        }
      } else {
        Notification.MessageBox(string.Format("{0} ({1})",
          Translation.ErrorDuringGenerationOfCrystalReport, ex.Message));
      }
    }

    /// <summary>
    /// Steps run in this order: a "SQL:" query first, then form keywords, then date and time
    /// tokens. Characters not allowed in file names become '_', so a short date with '/' separators
    /// or a time with ':' yields a usable file name part.
    /// </summary>
    private static string ReplaceDynamicContent(IFunctionActivationArguments activationsArguments, string inputString) {
      inputString = GetSqlValuesToSet(activationsArguments.CurrentForm, activationsArguments.CommonEvent.TargetRow, inputString, activationsArguments);
      inputString = DynamicItemData.ReplaceDynamicKeywordsWithData(activationsArguments.CommonEvent.TargetRow, 
        activationsArguments.CurrentForm, inputString, DynamicItemDataOutputStyle.CommaSeperated, activationsArguments.CommonEvent.FormDataObjectKey);

      if (Regex.IsMatch(inputString, @"\$\[DATE\]", RegexOptions.IgnoreCase)) {
        var currentDate = DateTime.Today.ToShortDateString();
        currentDate = Path.GetInvalidFileNameChars().Aggregate(currentDate, (current, t) => current.Replace(t, '_'));

        inputString = Regex.Replace(inputString, @"\$\[DATE\]", currentDate, RegexOptions.IgnoreCase);
      }

      if (Regex.IsMatch(inputString, @"\$\[TIME\]", RegexOptions.IgnoreCase)) {
        var currentTime = DateTime.Now.ToShortTimeString();
        currentTime = Path.GetInvalidFileNameChars().Aggregate(currentTime, (current, t) => current.Replace(t, '_'));

        inputString = Regex.Replace(inputString, @"\$\[TIME\]", currentTime, RegexOptions.IgnoreCase);
      }

      if (Regex.IsMatch(inputString, @"\$\[LONGTIME\]", RegexOptions.IgnoreCase)) {
        var currentTime = DateTime.Now.ToLongTimeString();
        currentTime = Path.GetInvalidFileNameChars().Aggregate(currentTime, (current, t) => current.Replace(t, '_'));

        inputString = Regex.Replace(inputString, @"\$\[LONGTIME\]", currentTime, RegexOptions.IgnoreCase);
      }

      return inputString;
    }

    /// <summary>
    /// valueToSet must not be null. Only a case-insensitive "SQL:" prefix triggers the query; the
    /// text after the 4-character prefix gets its keywords replaced and is run as a query, and the
    /// returned value replaces the whole string. Other input comes back unchanged.
    /// </summary>
    public static string GetSqlValuesToSet(B1Form eventForm, int row, string valueToSet, IFunctionActivationArguments activationArguments) {
      if (valueToSet.ToUpperInvariant().StartsWith("SQL:")) {
        valueToSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, valueToSet.Substring(4), activationArguments.CommonEvent.FormDataObjectKey), SBO.QueryParsingOptions.ParseQuery);
      }

      return valueToSet;
    }

  }
}
