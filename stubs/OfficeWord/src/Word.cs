// Stand-in for the word processor's automation interface (Microsoft.Office.Interop.Word): a plain
// text model of documents, with only the members the letter merge calls. A document opened from a
// file holds the file's text; Find/Replace, copy/paste, page breaks and SaveAs work on that text.
// No word processor is started: making the application visible prints the active document's text
// ("[word] ...") and records it in ApplicationClass.Shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Each document is one plain StringBuilder, with no formatting. Copy and Paste go through a
    /// string held on the application object, not the system clipboard.
    /// </summary>
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdGoToItem { wdGoToLine = 3 }
    public enum WdGoToDirection { wdGoToFirst = 1, wdGoToLast = -1, wdGoToNext = 2, wdGoToAbsolute = 1, wdGoToPrevious = 3 }
    public enum WdUnits { wdCharacter = 1, wdLine = 5 }
    public enum WdBreakType { wdPageBreak = 7 }
    public enum WdCollapseDirection { wdCollapseEnd = 0, wdCollapseStart = 1 }

    public interface _Application
    {
        Selection Selection { get; }
        Documents Documents { get; }
        bool Visible { get; set; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface _Document
    {
        Range Content { get; }
        void Select();
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
                    ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
                    ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
                    ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
                    ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
    }

    /// <summary>The word processor: its open documents, the selection and the clipboard.</summary>
    public class ApplicationClass : _Application
    {
        public ApplicationClass()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
        }

        internal Document ActiveDocument { get; set; }
        internal string Clipboard { get; set; }

        /// <summary>The text of each document shown to the user, in order.</summary>
        public static readonly List<string> Shown = new List<string>();

        private bool _visible;

        public Selection Selection { get; private set; }
        public Documents Documents { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                if (value && ActiveDocument != null)
                {
                    Shown.Add(ActiveDocument.Text.ToString());
                    Console.WriteLine("[word] " + ActiveDocument.Text);
                }
            }
        }

        /// <summary>
        /// SaveChanges and the other arguments are ignored: every document is dropped unsaved,
        /// where the word processor would save, prompt or discard as SaveChanges says.
        /// </summary>
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Documents.Clear();
            ActiveDocument = null;
        }
    }

    public class Documents : IEnumerable
    {
        private readonly ApplicationClass _application;
        private readonly List<Document> _documents = new List<Document>();

        internal Documents(ApplicationClass application)
        {
            _application = application;
        }

        public int Count
        {
            get { return _documents.Count; }
        }

        /// <summary>A new document with the text of the template file (or empty), made active.</summary>
        public _Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var path = Template as string;
            var document = new Document(_application, path != null ? File.ReadAllText(path) : string.Empty);
            _documents.Add(document);
            _application.ActiveDocument = document;
            _application.Selection.SetRange(0, 0);
            return document;
        }

        internal void Clear()
        {
            _documents.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _documents.GetEnumerator();
        }
    }

    public class Document : _Document
    {
        private readonly ApplicationClass _application;

        internal Document(ApplicationClass application, string text)
        {
            _application = application;
            Text = new StringBuilder(text);
        }

        internal StringBuilder Text { get; private set; }

        public Range Content
        {
            get { return new Range(_application, this, 0, Text.Length); }
        }

        public void Select()
        {
            _application.ActiveDocument = this;
            _application.Selection.SetRange(0, Text.Length);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
                           ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
                           ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
                           ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
                           ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            // Only the plain text is written, whatever FileFormat and the other arguments say,
            // where the word processor writes its own document format by default.
            File.WriteAllText((string)FileName, Text.ToString());
        }
    }

    /// <summary>A stretch of a document's text.</summary>
    public class Range
    {
        protected readonly ApplicationClass Application;

        internal Range(ApplicationClass application, Document document, int start, int end)
        {
            Application = application;
            Document = document;
            Start = start;
            End = end;
        }

        internal Document Document { get; set; }
        public int Start { get; protected set; }
        public int End { get; protected set; }

        public string Text
        {
            get { return Document.Text.ToString(Start, End - Start); }
        }

        public Characters Characters
        {
            get { return new Characters(End - Start); }
        }

        public void Copy()
        {
            Application.Clipboard = Text;
        }

        /// <summary>Replaces the range with the clipboard text and ends up after it.</summary>
        public void Paste()
        {
            Insert(Application.Clipboard ?? string.Empty);
        }

        public void Collapse(ref object Direction)
        {
            if (Convert.ToInt32(Direction) == (int)WdCollapseDirection.wdCollapseStart)
                End = Start;
            else
                Start = End;
        }

        /// <summary>A page break (form feed) in place of the range.</summary>
        public void InsertBreak(ref object Type)
        {
            Insert("\f");
        }

        protected void Insert(string text)
        {
            Document.Text.Remove(Start, End - Start).Insert(Start, text);
            Start = End = Start + text.Length;
        }
    }

    public class Characters
    {
        internal Characters(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }

    /// <summary>The selection in the active document.</summary>
    public class Selection : Range
    {
        internal Selection(ApplicationClass application)
            : base(application, null, 0, 0)
        {
            Find = new Find(this);
        }

        public Find Find { get; private set; }

        internal void SetRange(int start, int end)
        {
            Document = Application.ActiveDocument;
            Start = start;
            End = end;
        }

        internal Document ActiveDocument
        {
            get { return Application.ActiveDocument; }
        }

        /// <summary>Line 1 (absolute) is the document's start; the last line starts after the last line break.</summary>
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            var text = ActiveDocument.Text.ToString();
            int position = Convert.ToInt32(Which) == (int)WdGoToDirection.wdGoToLast
                ? Math.Max(text.LastIndexOfAny(new[] { '\n', '\r', '\f' }) + 1, 0)
                : 0;
            SetRange(position, position);
            return this;
        }

        /// <summary>Extends the selection to the end of its line.</summary>
        public int MoveEnd(ref object Unit, ref object Count)
        {
            // Unit and Count are ignored and 1 is always returned; the word processor would extend
            // by Count units of the given kind, such as characters for wdCharacter, and return how
            // many it moved.
            var text = ActiveDocument.Text.ToString();
            int end = text.IndexOfAny(new[] { '\n', '\r', '\f' }, End);
            SetRange(Start, end < 0 ? text.Length : end);
            return 1;
        }

        /// <summary>Moves the collapsed selection Count characters on from its start.</summary>
        public int Move(ref object Unit, ref object Count)
        {
            // Unit is ignored, so Count always counts characters here, where the word processor
            // moves by lines for wdLine.
            int position = Math.Min(ActiveDocument.Text.Length, Start + Convert.ToInt32(Count));
            SetRange(position, position);
            return 1;
        }
    }

    public class Find
    {
        private readonly Selection _selection;

        internal Find(Selection selection)
        {
            _selection = selection;
        }

        /// <summary>
        /// Replace all (ignoring case) within the selection, or from the selection to the end when
        /// it is collapsed; true when the text was found.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
                            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap,
                            ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKashida,
                            ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            // Every match option, Wrap and Replace are ignored: each hit is replaced
            // case-insensitively even with wdReplaceNone, where the word processor would only find
            // the text.
            var document = _selection.ActiveDocument;
            var find = Convert.ToString(FindText);
            var replaceWith = Convert.ToString(ReplaceWith) ?? string.Empty;
            if (document == null || string.IsNullOrEmpty(find))
                return false;
            int start = _selection.Start;
            int end = _selection.End > _selection.Start ? _selection.End : document.Text.Length;
            var text = document.Text.ToString(start, end - start);
            bool found = false;
            var result = new StringBuilder();
            int at = 0;
            int hit;
            while ((hit = text.IndexOf(find, at, StringComparison.OrdinalIgnoreCase)) >= 0)
            {
                found = true;
                result.Append(text, at, hit - at).Append(replaceWith);
                at = hit + find.Length;
            }
            result.Append(text, at, text.Length - at);
            document.Text.Remove(start, end - start).Insert(start, result.ToString());
            if (_selection.End > _selection.Start)
                _selection.SetRange(start, start + result.Length);
            return found;
        }
    }
}
