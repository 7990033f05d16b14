using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;

using SAPbouiCOM;

using SBO.QuariFen;
using SBO.QuariFen.LRF;

namespace SBO.UI
{
    using COMApplication = SAPbouiCOM.Application;

    /// <summary>
    /// Class that contains methods related to add-on/application notification (messageboxes, statusbar)
    /// </summary>
    public abstract class Notification
    {
        /// <summary>
        /// Filled on first use by InitiateCachedStatusbar and then reused for every status-bar
        /// message; it is never reset here, so a status bar from an earlier connection stays
        /// cached.
        /// </summary>
        private static SAPbouiCOM.StatusBar _cachedStatusBar;

        #region Messages

        /// <summary>
        /// Prompts a message in a little window, with buttontext "OK"
        /// </summary>
        /// <param name="message">The message to show.</param>
        /// <exception cref="ApplicationException">SBO COM Application not found. Check whether any instances of SBO is started.</exception>
        /// <exception cref="MarshalDirectiveException">Cannot marshal COM component. Check whether the 'bitness' of the add-on matches the 'bitness' of SBO.</exception>
        /// <exception cref="COMException">COM call error</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MessageBox(string message)
        {
            CreateMessagebox(message, MessageBoxButton.Button1, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Prompts a message in a little window, with the given buttontext
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void MessageBox(string message, string buttonCaption)
        {
            CreateMessagebox(message, MessageBoxButton.Button1, buttonCaption, string.Empty, string.Empty);
        }

        /// <summary>
        /// Prompts a message in a little window, with default values: yes first button, no as second button and yes is selected by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Prompt(string question)
        {
            return Prompt(question, true);
        }

        /// <summary>
        /// Prompts a message in a little window, with default values for buttonTrue and buttonFales (yes and no) first button yes, second no.
        /// </summary>
        /// <param name="question"></param>
        /// <param name="yesIsDefault"></param>
        /// <returns>Returns <c>true</c> if button 1 is clicked; <c>false</c> if button 2 is clicked.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Prompt(string question, bool yesIsDefault)
        {
            string yes = LanguageHandler.PrepareCaption("&" + SboTranslation.Yes);
            string no = LanguageHandler.PrepareCaption("&" + SboTranslation.No);

            return Prompt(question, yes, no, yesIsDefault);
        }

        /// <summary>
        /// Prompts a message in a little window, with customizable buttonTrue and buttonFalse text. Button1 (trueButton) will be the default btn.
        /// </summary>
        /// <param name="question">The message.</param>
        /// <param name="buttonTrueCaption">The caption for button 1 (first button).</param>
        /// <param name="buttonFalseCaption">The caption for button 2 (second button).</param>
        /// <returns>Returns a boolean, telling whether button 1 or button 2 is pressed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption)
        {
            return (Prompt(question, buttonTrueCaption, buttonFalseCaption, string.Empty, MessageBoxButton.Button1) == MessageBoxButton.Button1);
        }

        /// <summary>
        /// Prompts a message in a little window, with customizable buttonTrue and buttonFalse text.
        /// </summary>
        /// <param name="question">The message.</param>
        /// <param name="buttonTrueCaption">The caption for button 1 (first button).</param>
        /// <param name="buttonFalseCaption">The caption for button 2 (second button).</param>
        /// <param name="buttonTrueIsDefault">The button true is the default button.</param>
        /// <returns>Returns a boolean, telling whether button 1 or button 2 is pressed.</returns>
        /// <exception cref="ApplicationException">SBO COM Application not found. Check whether any instances of SBO is started.</exception>
        /// <exception cref="MarshalDirectiveException">Cannot marshal COM component. Check whether the 'bitness' of the add-on matches the 'bitness' of SBO.</exception>
        /// <exception cref="COMException">COM call error</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Prompt(string question, string buttonTrueCaption, string buttonFalseCaption, bool buttonTrueIsDefault)
        {
            MessageBoxButton defaultButton = buttonTrueIsDefault ? MessageBoxButton.Button1 : MessageBoxButton.Button2;

            return (Prompt(question, buttonTrueCaption, buttonFalseCaption, string.Empty, defaultButton) == MessageBoxButton.Button1);
        }

        /// <summary>
        /// Prompts a message in a little window, with customizable button 1, 2 and 3 text.
        /// </summary>
        /// <param name="question">The message.</param>
        /// <param name="button1Caption">The caption for button 1 (first button).</param>
        /// <param name="button2Caption">The caption for button 2 (second button).</param>
        /// <param name="button3Caption">The caption for button 3 (third button).</param>
        /// <param name="defaultButton">The button that has to be the default one.</param>
        /// <returns>Returns a <c>MessageBoxButton</c> enum, telling whether button 1, button 2 or button 3 is pressed.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MessageBoxButton Prompt(string question, string button1Caption, string button2Caption, string button3Caption, MessageBoxButton defaultButton = MessageBoxButton.Button1)
        {
            return CreateMessagebox(question, defaultButton, button1Caption, button2Caption, button3Caption);
        }

        /// <summary>
        /// Every public message box overload ends here, so the retry logic in CreateMessageboxRetry
        /// covers all of them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static MessageBoxButton CreateMessagebox(string message, MessageBoxButton defaultButton, string btn1Caption, string btn2Caption, string btn3Caption)
        {
            // The application is read once, so all three attempts in the retry go to the same COM
            // object.
            COMApplication application = Connection.SboApplication;

            return CreateMessageboxRetry(message, application, defaultButton, btn1Caption, btn2Caption, btn3Caption);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static MessageBoxButton CreateMessageboxRetry(string message, SAPbouiCOM.Application sboApplication, MessageBoxButton defaultButton, string btn1Caption, string btn2Caption, string btn3Caption)
        {
            // Up to three calls with a 10 ms pause between them; only the third attempt's
            // exception reaches the caller. A failed attempt may still have shown a box, so one
            // request can show more than one box.
            try
            {
                // Known or unknown problem with Com
                return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
                }
                catch
                {
                    Thread.Sleep(10);
                    return (MessageBoxButton)sboApplication.MessageBox(message, Convert.ToInt32(defaultButton), btn1Caption, btn2Caption, btn3Caption);
                }
            }
        }

        #endregion

        #region Statusbar

        /// <summary>
        /// Prompts a statusbar message. If parameters are passed, the message is used
        /// as a format string; for all the available options on the format string, review
        /// http://msdn.microsoft.com/en-us/library/system.string.format.aspx
        /// </summary>
        /// <param name="message">The message to be displayed.</param>
        /// <param name="type">The type of prompt to be given.</param>
        /// <param name="parameters">All the parameters used for the format string (emtpy if none).</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, params object[] parameters)
        {
            // This overload always uses the medium duration; callers who need another duration use
            // the overload with a time parameter.
            const SAPbouiCOM.BoMessageTime time = SAPbouiCOM.BoMessageTime.bmt_Medium;
            CreateStatusbarRetry(parameters, message, type, time);
        }

        /// <summary>
        /// Retries the same way as CreateMessageboxRetry: three attempts, 10 ms apart, and only the
        /// last exception propagates.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateStatusbarRetry(object[] parameters, string message, BoStatusBarMessageType type, BoMessageTime time)
        {
            // Runs before the try, so an error while getting the status bar is not caught by the
            // retries below.
            InitiateCachedStatusbar();

            try
            {
                // The message is used as a format string only when parameters are passed, so a
                // message with braces and no parameters is shown as it is. With parameters, a bad
                // format string throws FormatException, which is retried twice before it is
                // rethrown.
                _cachedStatusBar.SetText(parameters.Length > 0 ? string.Format(message, parameters) : message, time, type);
            }
            catch
            {
                try
                {
                    Thread.Sleep(10);
                    _cachedStatusBar.SetText(parameters.Length > 0 ? string.Format(message, parameters) : message, time, type);
                }
                catch
                {
                    Thread.Sleep(10);
                    _cachedStatusBar.SetText(parameters.Length > 0 ? string.Format(message, parameters) : message, time, type);
                }
            }
        }

        /// <summary>
        /// Overload method for Statusbar, with messageTime as extra parameter
        /// </summary>
        /// <param name="message">The message to be displayed.</param>
        /// <param name="type">The type of prompt to be given.</param>
        /// <param name="time">The duration of the statusbar message.</param>
        /// <param name="parameters">All the parameters used for the format string (emtpy if none).</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Statusbar(string message, SAPbouiCOM.BoStatusBarMessageType type, SAPbouiCOM.BoMessageTime time, params object[] parameters)
        {
            CreateStatusbarRetry(parameters, message, type, time);
        }

        /// <summary>
        /// Fetches the status bar only while the cache is null; after one success, later calls do
        /// no COM work here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitiateCachedStatusbar()
        {
            // Not synchronised, so two threads can both fetch the status bar; the last write wins.
            if (_cachedStatusBar == null)
            {
                try
                {
                    _cachedStatusBar = Connection.SboApplication.StatusBar;
                }
                catch
                {
                    try
                    {
                        Thread.Sleep(10);
                        _cachedStatusBar = Connection.SboApplication.StatusBar;
                    }
                    catch (Exception)
                    {
                        Thread.Sleep(10);
                        _cachedStatusBar = Connection.SboApplication.StatusBar;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the statusbar
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarClear()
        {
            // -1 is passed cast to BoStatusBarMessageType together with an empty message; the
            // value is handed to SetText without any check.
            Statusbar(string.Empty, (BoStatusBarMessageType)(-1));
        }

        /// <summary>
        /// Prompts an error statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarError(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Error, parameters);
        }

        /// <summary>
        /// Prompts an error statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarError(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Error, time, parameters);
        }

        /// <summary>
        /// Prompts a warning statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarWarning(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Warning, parameters);
        }

        /// <summary>
        /// Prompts a warning statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarWarning(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Warning, time, parameters);
        }

        /// <summary>
        /// Prompts a success statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarSuccess(string message, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Success, parameters);
        }

        /// <summary>
        /// Prompts a success statusbar message
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StatusbarSuccess(string message, BoMessageTime time, params object[] parameters)
        {
            Statusbar(message, BoStatusBarMessageType.smt_Success, time, parameters);
        }

        #endregion
    }
}
