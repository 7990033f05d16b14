// Plain stand-in for ScintillaNET's Scintilla editor control: a small working editor built on a
// Windows Forms multi-line TextBox. Text, selection, clipboard and an undo/redo history work for
// real; lexer, styles, keywords, margins and markers are kept as plain state (styling is not drawn).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ScintillaNET
{
    public class Scintilla : TextBox
    {
        private readonly List<string> _undo = new List<string>();
        private readonly List<string> _redo = new List<string>();
        private readonly List<uint> _lineMarkers = new List<uint>();
        private readonly Dictionary<int, string> _keywords = new Dictionary<int, string>();
        private byte[] _styling = new byte[0];
        private string _lastText = string.Empty;
        private bool _restoring;
        private int _stylingPosition;

        public Scintilla()
        {
            Multiline = true;
            AcceptsTab = true;
            AcceptsReturn = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
            Styles = new StyleCollection();
            Margins = new MarginCollection();
            Markers = new MarkerCollection();
            Lines = new LineCollection(this);
            Lexer = Lexer.Container;
        }

        /// <summary>Raised after a text change when the lexer is Container, so the owner can style the text.</summary>
        public event EventHandler<StyleNeededEventArgs> StyleNeeded;

        /// <summary>The text box has no margin area: a double-click on a line stands for a click in the
        /// first sensitive margin.</summary>
        public event EventHandler<MarginClickEventArgs> MarginClick;

        public bool AutoCAutoHide { get; set; }
        public bool AutoCIgnoreCase { get; set; }
        public Order AutoCOrder { get; set; }
        public Lexer Lexer { get; set; }
        public int ScrollWidth { get; set; }
        public StyleCollection Styles { get; private set; }
        public MarginCollection Margins { get; private set; }
        public MarkerCollection Markers { get; private set; }
        public new LineCollection Lines { get; private set; }

        public string GetKeywords(int set)
        {
            string words;
            return _keywords.TryGetValue(set, out words) ? words : string.Empty;
        }

        public void SetKeywords(int set, string keywords)
        {
            _keywords[set] = keywords ?? string.Empty;
        }

        public void StyleResetDefault()
        {
            Styles[Style.Default].Reset();
        }

        /// <summary>Copies the Default style to every other style.</summary>
        public void StyleClearAll()
        {
            Styles.CopyDefaultToAll();
        }

        public void StartStyling(int position)
        {
            _stylingPosition = Math.Max(0, position);
        }

        public void SetStyling(int length, int style)
        {
            EnsureStylingLength();
            var end = Math.Min(_styling.Length, _stylingPosition + Math.Max(0, length));
            for (var i = _stylingPosition; i < end; i++)
            {
                _styling[i] = (byte)style;
            }
            _stylingPosition = end;
        }

        public int GetStyleAt(int position)
        {
            EnsureStylingLength();
            return position >= 0 && position < _styling.Length ? _styling[position] : 0;
        }

        public int CurrentLine
        {
            get { return LineFromPosition(SelectionStart); }
        }

        public int LineFromPosition(int position)
        {
            var starts = LineStarts();
            var line = 0;
            while (line + 1 < starts.Count && starts[line + 1] <= position)
            {
                line++;
            }
            return line;
        }

        public bool CanRedo
        {
            get { return _redo.Count > 0; }
        }

        public new bool CanUndo
        {
            get { return _undo.Count > 0; }
        }

        public bool CanPaste
        {
            get { return !ReadOnly && Clipboard.ContainsText(); }
        }

        public new void Undo()
        {
            if (_undo.Count == 0 || ReadOnly) return;
            _redo.Add(Text);
            Restore(_undo[_undo.Count - 1]);
            _undo.RemoveAt(_undo.Count - 1);
        }

        public void Redo()
        {
            if (_redo.Count == 0 || ReadOnly) return;
            _undo.Add(Text);
            Restore(_redo[_redo.Count - 1]);
            _redo.RemoveAt(_redo.Count - 1);
        }

        private void Restore(string text)
        {
            _restoring = true;
            try
            {
                Text = text;
            }
            finally
            {
                _restoring = false;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            var text = Text;
            if (!_restoring && text != _lastText)
            {
                // Each text change pushes the whole previous text as its own undo step, so every
                // typed character is undone alone; Scintilla itself merges consecutive typing into
                // one undo action.
                _undo.Add(_lastText);
                _redo.Clear();
            }
            _lastText = text;
            EnsureStylingLength();
            SyncMarkers();
            base.OnTextChanged(e);
            // Real ScintillaNET raises StyleNeeded only when unstyled text is about to be shown,
            // with Position at the end of that range; this stub raises it after every text change,
            // with the whole text length.
            if (Lexer == Lexer.Container)
            {
                var handler = StyleNeeded;
                if (handler != null) handler(this, new StyleNeededEventArgs(TextLength));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var handler = MarginClick;
            var margin = Margins.FirstSensitive();
            if (handler == null || margin < 0) return;
            var line = LineFromPosition(GetCharIndexFromPosition(e.Location));
            handler(this, new MarginClickEventArgs(margin, Lines[line].Position));
        }

        private void EnsureStylingLength()
        {
            if (_styling.Length != TextLength)
            {
                Array.Resize(ref _styling, TextLength);
            }
        }

        private void SyncMarkers()
        {
            // Markers are only added or dropped at the end of the list, so a marker stays at its
            // line index when lines are inserted or removed above it; in Scintilla a marker moves
            // with its line.
            var count = LineStarts().Count;
            while (_lineMarkers.Count < count) _lineMarkers.Add(0);
            if (_lineMarkers.Count > count) _lineMarkers.RemoveRange(count, _lineMarkers.Count - count);
        }

        internal uint GetLineMarkers(int line)
        {
            SyncMarkers();
            return line < _lineMarkers.Count ? _lineMarkers[line] : 0;
        }

        internal void SetLineMarkers(int line, uint mask)
        {
            SyncMarkers();
            if (line < _lineMarkers.Count) _lineMarkers[line] = mask;
        }

        /// <summary>Start index of every line; a line ends after its '\n' (the end of line belongs to it).</summary>
        internal List<int> LineStarts()
        {
            var text = Text;
            var starts = new List<int> { 0 };
            for (var i = 0; i < text.Length; i++)
            {
                // Only '\n' ends a line here, while Scintilla also ends a line at a lone '\r'.
                if (text[i] == '\n') starts.Add(i + 1);
            }
            return starts;
        }
    }

    public class StyleNeededEventArgs : EventArgs
    {
        public StyleNeededEventArgs(int position)
        {
            Position = position;
        }

        /// <summary>The document position up to which styling is needed.</summary>
        public int Position { get; private set; }
    }

    public class MarginClickEventArgs : EventArgs
    {
        public MarginClickEventArgs(int margin, int position)
        {
            Margin = margin;
            Position = position;
        }

        public int Margin { get; private set; }
        public int Position { get; private set; }
    }

    public enum Lexer
    {
        Container = 0,
        Null = 1,
        Cpp = 3,
        Sql = 7
    }

    public enum Order
    {
        Presorted = 0,
        PerformSort = 1,
        Custom = 2
    }
}
