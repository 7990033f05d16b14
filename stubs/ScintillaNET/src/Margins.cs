// Plain stand-in for ScintillaNET's margins and markers: plain state, not drawn. Markers set on
// a line are kept by the editor per line (see Line.MarkerAdd/MarkerGet).
using System.Collections.Generic;
using System.Drawing;

namespace ScintillaNET
{
    public class Margin
    {
        public int Width { get; set; }
        public bool Sensitive { get; set; }
        public MarginType Type { get; set; }
        public uint Mask { get; set; }
        public MarginCursor Cursor { get; set; }
    }

    public class MarginCollection
    {
        private readonly List<Margin> _margins = new List<Margin>();

        public MarginCollection()
        {
            // Every margin starts as a symbol margin with mask 0 here, whereas in Scintilla margin
            // 0 starts as a line-number margin and margin 1 shows every marker that is not a fold
            // marker.
            for (var i = 0; i < 5; i++) _margins.Add(new Margin());
            _margins[1].Width = 16;
        }

        public Margin this[int index]
        {
            get { return _margins[index]; }
        }

        internal int FirstSensitive()
        {
            return _margins.FindIndex(m => m.Sensitive);
        }
    }

    public enum MarginType
    {
        Symbol = 0,
        Number = 1,
        BackColor = 2,
        ForeColor = 3,
        Text = 4,
        RightText = 5
    }

    public enum MarginCursor
    {
        Arrow = 2,
        ReverseArrow = 7
    }

    public class Marker
    {
        public MarkerSymbol Symbol { get; set; }
        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }

        public void SetBackColor(Color color)
        {
            BackColor = color;
        }

        public void SetForeColor(Color color)
        {
            ForeColor = color;
        }
    }

    public class MarkerCollection
    {
        private readonly Dictionary<int, Marker> _markers = new Dictionary<int, Marker>();

        public Marker this[int index]
        {
            get
            {
                Marker marker;
                if (!_markers.TryGetValue(index, out marker))
                {
                    marker = new Marker();
                    _markers[index] = marker;
                }
                return marker;
            }
        }
    }

    public enum MarkerSymbol
    {
        Circle = 0,
        RoundRect = 1,
        Arrow = 2,
        SmallRect = 3,
        ShortArrow = 4,
        Empty = 5,
        Background = 22
    }
}
