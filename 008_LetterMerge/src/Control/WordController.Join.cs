using System;
using System.Collections.Generic;

namespace LetterMerge.Control
{
    public static partial class WordController
    {
        /// <summary>
        /// Merge opens a new document for every 25 letters; this copies them, in the order of the
        /// application's document list, into one new document with a page break between them and
        /// returns it.
        /// </summary>
        private static Microsoft.Office.Interop.Word._Document JoinDocumentsToFinalDocument(Microsoft.Office.Interop.Word._Application app)
        {
            var pieces = new List<Microsoft.Office.Interop.Word._Document>();
            foreach (Microsoft.Office.Interop.Word._Document piece in app.Documents)
            {
                pieces.Add(piece);
            }

            object missing = Type.Missing;
            var finalDocument = app.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            object collapseEnd = Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd;
            object pageBreak = Microsoft.Office.Interop.Word.WdBreakType.wdPageBreak;

            for (int i = 0; i < pieces.Count; i++)
            {
                var target = finalDocument.Content;
                target.Collapse(ref collapseEnd);
                if (i > 0)
                {
                    target.InsertBreak(ref pageBreak);
                }
                pieces[i].Content.Copy();
                target.Paste();
            }

            finalDocument.Select();
            return finalDocument;
        }
    }
}
