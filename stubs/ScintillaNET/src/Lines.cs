// Plain stand-in for ScintillaNET's lines (Line, LineCollection), computed from the text box's
// text. A line's Length and EndPosition include its end-of-line characters, as in Scintilla.
using System.Collections;
using System.Collections.Generic;

namespace ScintillaNET
{
    public class Line
    {
        private readonly Scintilla _owner;

        internal Line(Scintilla owner, int index)
        {
            _owner = owner;
            Index = index;
        }

        public int Index { get; private set; }

        public int Position
        {
            get { return _owner.LineStarts()[Index]; }
        }

        public int EndPosition
        {
            get
            {
                var starts = _owner.LineStarts();
                return Index + 1 < starts.Count ? starts[Index + 1] : _owner.TextLength;
            }
        }

        public int Length
        {
            get { return EndPosition - Position; }
        }

        public string Text
        {
            get { return _owner.Text.Substring(Position, Length); }
        }

        public int MarkerAdd(int marker)
        {
            _owner.SetLineMarkers(Index, _owner.GetLineMarkers(Index) | (1u << marker));
            // Gives back the marker number itself, whereas Scintilla's add-marker call gives back
            // a handle for the marker just added, not its number.
            return marker;
        }

        public void MarkerDelete(int marker)
        {
            _owner.SetLineMarkers(Index, marker < 0 ? 0 : _owner.GetLineMarkers(Index) & ~(1u << marker));
        }

        /// <summary>Bit n is set when marker n is on this line.</summary>
        public uint MarkerGet()
        {
            return _owner.GetLineMarkers(Index);
        }
    }

    public class LineCollection : IEnumerable<Line>
    {
        private readonly Scintilla _owner;

        internal LineCollection(Scintilla owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _owner.LineStarts().Count; }
        }

        public Line this[int index]
        {
            get
            {
                if (index < 0) index = 0;
                if (index >= Count) index = Count - 1;
                return new Line(_owner, index);
            }
        }

        public IEnumerator<Line> GetEnumerator()
        {
            for (var i = 0; i < Count; i++) yield return new Line(_owner, i);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
