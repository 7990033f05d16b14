/*
 * Drives Word through COM interop to fill one copy of a template per recipient. The source is
 * opened as a new document and its content copied to the clipboard. For each later recipient, a
 * page break and a pasted copy are added at the end, and then every placeholder is replaced across
 * the whole document, so only the fresh copy still holds placeholders. Every 25 recipients a new
 * document is started from the file, and the final document then comes from
 * JoinDocumentsToFinalDocument. Word is made visible, and merged documents are saved to the target
 * path.
 */
using System;
using System.Collections.Generic;
using LetterMerge.Model;
using SBO.UI;
using SBO.Logging;

namespace LetterMerge.Control
{
    public static partial class WordController
    {
        public static void Merge(IList<BusinessPartnerRecipient> recipients, string sourceFilePath, string targetFilePath, AttachmentType attachmentType )
        {
            // Set once a second document has been started, so the end of the run uses
            // JoinDocumentsToFinalDocument's result.
            bool twentyFivePerDocument = false;
            // Holds placeholders that were not found in the first copy. They are skipped for later
            // recipients, because every copy comes from the same template.
            var addedKeys = new List<string>();

            // Starts as a plain object so the catch can tell whether Word was created before it
            // tries to quit it.
            object wordApplication = new object();
            try
            {
                wordApplication = new Microsoft.Office.Interop.Word.ApplicationClass();
				var word = (Microsoft.Office.Interop.Word._Application)wordApplication;

                var document = GetDocumentFromFile(word, sourceFilePath);
                document.Select();
                // The clipboard must keep this content through the whole loop, because each later
                // copy is pasted from it.
                word.Selection.Copy();

                for (int i = 0; i < recipients.Count; i++)
                {
                    if (i != 0 && i % 25 == 0)
                    {
                        twentyFivePerDocument = true;
                        GotoFirstLine(word);
                        document = GetDocumentFromFile(word, sourceFilePath);
                    }
                    else if (i != 0 && i != recipients.Count)
                    {
                        // Moves to the document end, adds a page break and pastes the template,
                        // then selects the whole document so Find covers the new copy.
                        GotoLastLine(word);
                        InsertPageBreak(word);
                        word.Selection.Paste();
                        document.Select();
                    }

                    foreach (var wordToReplace in recipients[i].WordsToReplace)
                    {
                        object find = wordToReplace.Key;
                        object replace = wordToReplace.Value;
                        // A missed key is recorded only while i is 0; misses for later recipients
                        // are not recorded.
                        if (!addedKeys.Contains(wordToReplace.Key))
                        {
                            bool hasReplaced = SearchReplace(word, find, replace);
                            if (i == 0 && !hasReplaced)
                            {
                                addedKeys.Add(wordToReplace.Key);
                            }
                        }
                    }
                    // Updates the status every 25th recipient, numbered from 1.
                    if (i % 25 == 0)
                        Notification.StatusbarWarning($"Merging BP ({i + 1}/{recipients.Count})");
                }

                Microsoft.Office.Interop.Word._Document doc = document;

                if (twentyFivePerDocument)
                {
                    doc = JoinDocumentsToFinalDocument(word);
                }

                GotoFirstLine(word);
                word.Visible = true;

                // Only a merged document is saved, under targetFilePath; template output stays
                // open and unsaved in Word.
                if (attachmentType == AttachmentType.MergedDocument)
                {
                    object missing = Type.Missing;
                    object filenameObject = targetFilePath;
                    doc.SaveAs(ref filenameObject,
                               ref missing, ref missing, ref missing, ref missing, ref missing,
                               ref missing, ref missing, ref missing, ref missing, ref missing,
                               ref missing, ref missing, ref missing, ref missing, ref missing);
                }
                // Count usages
                Module.FeedbackNumberOfMerges++;

            }
            catch (Exception ex)
            {
                // Any failure is shown and logged. If Word was created, it quits without saving,
                // and partial output is discarded.
                Notification.MessageBox(ex.Message);
                Log.DefaultLog.WriteEntry("Error in Letter Merge: " + ex);
                object doNotSave = false;
                if (wordApplication is Microsoft.Office.Interop.Word._Application)
                {
                    object missing = Type.Missing;                   
                    ((Microsoft.Office.Interop.Word._Application)wordApplication).Quit(ref doNotSave, ref missing, ref missing);
                }
            }
            
            // The status bar is cleared after both success and failure.
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Runs a Replace All that ignores case and searches forward from the current selection.
        /// </summary>
        private static bool SearchReplace(Microsoft.Office.Interop.Word._Application app, object find, object replace)
        {
            // A caret would start a special code in Word's replacement text, so carets are turned
            // into underscores.
            replace = replace.ToString().Replace("^", "_");
            object matchCase = false;
            object forward = true;
            object replaceType = (int) Microsoft.Office.Interop.Word.WdReplace.wdReplaceAll;
           

            List<object> replaceList = new List<object>();
            // Word's replacement text is limited to 255 characters, so longer values are split.
            // Each chunk except the last ends with the search key, so the next Execute finds that
            // key again and continues the text. For example, key <<X>> (5 characters) with 600
            // characters of text gives cutat 250 and chunks of 255, 255 and 100, so three Execute
            // calls.
            if (replace.ToString().Length > 255)
            {
                var replacement = replace.ToString();
                var searchfor = find.ToString();

                while (replacement.Length > 255)
                {
                    int cutat = 255 - searchfor.Length;
                    string subrep = replacement.Substring(0, cutat) + searchfor;
                    replaceList.Add(subrep);
                    replacement = replacement.Substring(cutat);
                }
                replaceList.Add(replacement);
            }
            else
            {
                replaceList.Add(replace);
            }

            var strFound = false;
            object missing = Type.Missing;
            for (int index = 0; index < replaceList.Count; index++)
            {
                object item = replaceList[index];
                strFound = app.Selection.Find.Execute(ref find, ref matchCase, ref matchCase, ref matchCase, ref matchCase,
                                                      ref matchCase, ref forward, ref missing, ref matchCase, ref item,
                                                      ref replaceType,
                                                      ref matchCase, ref matchCase, ref matchCase, ref matchCase);
            }

            // This is the result of the last Execute only, which for split values is the final
            // chunk.
            return strFound;
        }

        /// <summary>
        /// Documents.Add uses the file as a template, so Word creates a new unsaved document and
        /// leaves the source file unchanged.
        /// </summary>
        private static Microsoft.Office.Interop.Word._Document GetDocumentFromFile(Microsoft.Office.Interop.Word._Application app, String fileName)
        {
            if (!MergeController.IsValidFileExtension(fileName))
            {
                throw new Exception("Unsupported file"); // should not happen very robust
            }

            object missing = Type.Missing;
            object filenameObject = fileName;
            return app.Documents.Add(ref filenameObject, ref missing, ref missing, ref missing);
        }

        // ReSharper disable SuggestUseVarKeywordEvident
        private static void GotoFirstLine(Microsoft.Office.Interop.Word._Application app)
        {
            object missing = Type.Missing;
            object goToWdGoToLine = Microsoft.Office.Interop.Word.WdGoToItem.wdGoToLine;
            object wdGoToFirst = Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToAbsolute;
            object wdGoToFirstValue = 1;
            app.Selection.GoTo(ref goToWdGoToLine, ref wdGoToFirst, ref wdGoToFirstValue, ref missing);
        }

        /// <summary>
        /// Goes to the last line and extends the selection to its end. It then moves right by the
        /// number of selected characters, collapsing the selection after the last character so the
        /// page break and paste go after existing content.
        /// </summary>
        private static void GotoLastLine(Microsoft.Office.Interop.Word._Application app)
        {
            object missing = Type.Missing;
            object goToWdGoToLine = Microsoft.Office.Interop.Word.WdGoToItem.wdGoToLine;
            object wdGoToLast = Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToLast;
            object wdGoToLastValue = 1;
            app.Selection.GoTo(ref goToWdGoToLine, ref wdGoToLast, ref wdGoToLastValue, ref missing);

            object line = Microsoft.Office.Interop.Word.WdUnits.wdLine;
            object wdCountValue = 1;
            app.Selection.MoveEnd(ref line, ref wdCountValue);

            object character = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
            object wdCountValueDelete = app.Selection.Characters.Count;
            app.Selection.Move(ref character, ref wdCountValueDelete);
        }

        private static void InsertPageBreak(Microsoft.Office.Interop.Word._Application app)
        {
            object wdPageBreak = Microsoft.Office.Interop.Word.WdBreakType.wdPageBreak;
            app.Selection.InsertBreak(ref wdPageBreak);
        }
    }
}
