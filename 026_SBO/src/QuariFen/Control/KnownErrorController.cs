/*
 * Decides how an exception raised in the add-on is handled by matching it against a catalogue of
 * known errors. CheckForKnownErrors tries the built-in entries from CreateKnownErrors first. It
 * falls back to the entries KnownErrorOnlineController loads from cached files only when no
 * built-in entry matched. An entry matches on message text and/or a stack-trace snippet, and is
 * then filtered by error source and by database type. A match runs the entry's solution action
 * through ExecuteKnownError and shows its text with the placeholders filled in by
 * FormatTextToDisplay. The returned KnownErrorResult tells the caller whether to still show the
 * error form and write to the event log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using SBO.QuariFen.Model;

    public static class KnownErrorController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static KnownErrorResult CheckForKnownErrors(Exception exception, ErrorSource errorSource)

        {
            // The built-in entries are created anew on every call rather than kept between
            // exceptions.
            var knownErrors = CreateKnownErrors();

            var knownErrorResult = CheckForKnownErrors(exception, errorSource, knownErrors);

            // The online catalogue is consulted only when no built-in entry matched. If the online
            // pass also finds nothing, its fresh default result replaces the first one.
            if (!knownErrorResult.WasKnownError)
            {
                knownErrorResult = CheckForKnownErrors(
                    exception,
                    errorSource,
                    KnownErrorOnlineController.GetKnownErrorsOnline());
            }

            return knownErrorResult;
        }

        /// <summary>
        /// Walks every entry without stopping at the first match, so several entries can fire for
        /// one exception. Each match can run its own action and notification, and each overwrites
        /// SolutionUrl, which ends up holding the last matching entry's value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static KnownErrorResult CheckForKnownErrors(Exception exception, ErrorSource errorSource, IEnumerable<KnownError> knownErrors)
        {
            // Default Result
            var result = new KnownErrorResult(false, true, null, true);

            // handle known errors
            foreach (var knownError in knownErrors)
            {
                // Where an entry names both message texts and stack-trace snippets, both must
                // match; an entry naming only one of them is matched on that one.
                var hasMessages = knownError.ErrorToLookFor.Count > 0;
                var hasStackTraces = knownError.StackTraceToLookFor != null && knownError.StackTraceToLookFor.Count > 0;
                // An entry with neither message patterns nor stack-trace patterns is skipped
                // rather than matching every exception.
                if ((!hasMessages && !hasStackTraces)
                    || (hasMessages && !IsExceptionMessageKnown(knownError, exception))
                    || (hasStackTraces && !IsStackTraceKnown(knownError, exception)))
                {
                    continue;
                }

                // Even a text match is ignored unless the entry lists this error source (or All)
                // and fits the current database connection.
                if (!ShouldActToErrorSource(knownError, errorSource)
                    || !ShouldActToDatabaseType(knownError))
                {
                    continue;
                }

                // WasKnownError is set before any action runs, so it stays true even when the
                // action fails or a prompt is declined.
                result.SolutionUrl = knownError.SolutionUrl;
                result.WasKnownError = true;

                // Only report single messages or Messagebox(es), not store the messages for the error form
                switch (knownError.Type)
                {
                    case KnownErrorType.StatusbarError:
                    case KnownErrorType.MessageBox:
                    case KnownErrorType.StatusbarWarning:
                        ExecuteKnownError(knownError, result, exception, knownError.TextToDisplay);
                        break;
                    // For a prompt, TextToDisplay is the question, and the action runs only if the
                    // user agrees, after which TextToDisplayAfterAction is shown. On refusal
                    // nothing else changes, so the error form still appears unless another entry
                    // hid it.
                    case KnownErrorType.Prompt:
                        {
                            var proceed = Notification.Prompt(FormatTextToDisplay(knownError.TextToDisplay, exception));

                            if (proceed)
                            {
                                ExecuteKnownError(
                                    knownError,
                                    result,
                                    exception,
                                    knownError.TextToDisplayAfterAction);
                            }
                        }
                        break;
                    // Ignore suppresses both the error form and the event-log entry without
                    // running any action.
                    case KnownErrorType.Ignore:
                        result.ShouldDisplayErrorForm = false;
                        result.ShouldLogToEventLog = false;
                        break;
                    default:
                        // A type value not handled above aborts the whole check by throwing.
                        throw new ArgumentOutOfRangeException();
                }
            }

            return result;
        }

        /// <summary>
        /// An MsSql entry applies to every connection that is not HANA, a Hana entry applies only
        /// to HANA connections, and any other setting applies to both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShouldActToDatabaseType(KnownError knownError)
        {
            switch (knownError.DatabaseSourceToReactTo)
            {
                case DatabaseSourceToReactTo.MsSql:
                    return !Addon.IsHanaConnection;
                case DatabaseSourceToReactTo.Hana:
                    return Addon.IsHanaConnection;
                default:
                    return true;
            }
        }

        /// <summary>
        /// An entry with an empty source list never matches, while ErrorSource.All in the list
        /// matches any source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShouldActToErrorSource(KnownError knownError, ErrorSource errorSource)
        {
            return knownError.ErrorSourcesToReactTo.Any(source => source == errorSource || source == ErrorSource.All);
        }

        /// <summary>
        /// Case-insensitive substring test on the outer exception's message only. For example, the
        /// message "Object reference not set" matches the pattern "REFERENCE not", because both
        /// upper-case to contain "REFERENCE NOT".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsExceptionMessageKnown(KnownError knownError, Exception exception)
        {
            return knownError.ErrorToLookFor.Any(error => exception.Message.ToUpperInvariant().Contains(error.ToUpperInvariant()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsStackTraceKnown(KnownError knownError, Exception exception)
        {
            if (knownError.StackTraceToLookFor == null)
            {
                return false;
            }

            // Whitespace is removed from the full exception text (type, message, inner exceptions
            // and stack trace), so "at A.B()\r\n   at C.D()" becomes "ATA.B()ATC.D()". Patterns
            // are only upper-cased here, so a pattern must already be free of whitespace to match;
            // the online loader stores its patterns in that form.
            var stackTrace = Regex.Replace(exception.ToString(), "\\s", "").ToUpperInvariant();
            return knownError.StackTraceToLookFor.Any(s => stackTrace.Contains(s.ToUpperInvariant()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExecuteKnownError(KnownError knownError, KnownErrorResult result, Exception exception, string textToDisplayAfterAction)
        {

            // Null text counts as empty, so an entry with no follow-up text still runs its action
            // and simply shows nothing afterwards.
            if (textToDisplayAfterAction == null)
            {
                textToDisplayAfterAction = string.Empty;
            }

            var text = FormatTextToDisplay(textToDisplayAfterAction, exception);


            bool success;

            // An exception thrown by the action counts as failure instead of escaping from the
            // error handler.
            try
            {
                success = knownError.SolutionAction();
            }
            catch
            {
                success = false;
            }

            // On failure the user is told the fix did not work, and ShouldDisplayErrorForm keeps
            // its value, so the original error form still appears.
            if (!success)
            {
                Notification.MessageBox("Unable to fix known error. showing the original exception");
                return;
            }

            // Only a successful action hides the error form.
            result.ShouldDisplayErrorForm = false;

            if (!string.IsNullOrEmpty(text))
            {
                switch (knownError.Type)
                {
                    case KnownErrorType.StatusbarError:
                        Notification.StatusbarError(text);
                        break;
                    case KnownErrorType.StatusbarWarning:
                        Notification.StatusbarWarning(text);
                        break;
                    case KnownErrorType.MessageBox:
                    // A prompt's follow-up text is shown in a message box, the same as for
                    // MessageBox entries.
                    case KnownErrorType.Prompt:
                        Notification.MessageBox(text);
                        break;
                    case KnownErrorType.Ignore:
                        break;
                }
            }
        }

        /// <summary>
        /// Fills the two placeholders. For example, "#ADDON_NAME# stopped: #EXCEPTION_MESSAGE#"
        /// becomes the add-on's human-readable name, then " stopped: ", then the exception message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FormatTextToDisplay(string textToDisplay, Exception exception)
        {
            return textToDisplay
                .Replace("#EXCEPTION_MESSAGE#", exception.Message)
                .Replace("#ADDON_NAME#", Addon.AddonData.AddonHumanName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<KnownError> CreateKnownErrors()
        {
            // Order matters: entries are tested in this order, and a later match overwrites the
            // SolutionUrl of an earlier one.
            return new List<KnownError>
            {
                new KnownErrorResourceError(),
                new KnownErrorRefCountForThisObjectIsHigherThenZero(),
                new KnownErrorUnknownSession(),
                new KnownErrorMenuAlreadyExist(),
                new KnownErrorServerThrewAnException(),
                new KnownErrorErrorExtractingDllFromCab(),
                new KnownErrorENoInterface(),
                new KnownErrorLoggedInUserDoNotHavePermission(),
                new KnownErrorNoSapLicense(),
                new KnownErrorModalForm(),
                new KnownErrorNoEula(),
                new KnownErrorPasswordExpired(),
                new KnownErrorTheTypeInitializerThrewAnExceptionNotFound(),
                new KnownErrorTheTypeInitializerThrewAnExceptionComException(),
                new KnownErrorTheTypeInitializerThrewAnException(),
                new KnownErrorProtectedMemory(),
                new KnownErrorSapLicenseError(),
                new KnownErrorSldDiConnect(),
                new KnownErrorUnableToCastSapBobs(),
                new KnownErrorUnableToConnectWithTheSpecifiedUsernameAndOrPassword(),
                new KnownErrorCouldNotCommitTransaction(),
                new KnownErrorUnableToSetPermission(),
                new KnownErrorRpcServerUnavailable(),
                new KnownErrorSubMenuNull(),
                new KnownErrorDatabaseserverTypeNotSupported(),
                new KnownErrorNoMoreThreads(),
                new KnownErrorInvalidForm(),
                new KnownErrorFormCacheDataIssues()
            };
        }
    }
}
