// Plain stand-in for DevExpress.Utils (DevExpress WinForms): only the members the add-on calls.
// Appearance objects keep their settings as plain state; ImageCollection is a plain image list.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True = 0,
        False = 1,
        Default = 2
    }

    public enum HorzAlignment
    {
        Default = 0,
        Near = 1,
        Center = 2,
        Far = 3
    }

    public enum FormatType
    {
        None = 0,
        Numeric = 1,
        DateTime = 2,
        Custom = 3
    }

    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    public class AppearanceObject
    {
        public AppearanceObject()
        {
            Options = new AppearanceOptions();
            TextOptions = new TextOptions();
        }

        /// <summary>
        /// Setting a color or font here leaves the matching Options flag as it was, unlike
        /// DevExpress, where setting BackColor, ForeColor, BorderColor or Font also turns on its
        /// Use flag.
        /// </summary>
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
        public float FontSizeDelta { get; set; }
        public LinearGradientMode GradientMode { get; set; }
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
    }

    public class ImageCollection
    {
        public ImageCollection()
        {
            Images = new List<Image>();
        }

        public List<Image> Images { get; private set; }

        public void AddImage(Image image)
        {
            Images.Add(image);
        }
    }
}

namespace DevExpress.Data
{
    public enum SummaryItemType
    {
        Sum = 0,
        Min = 1,
        Max = 2,
        Count = 3,
        Average = 4,
        Custom = 5,
        None = 6
    }

    public enum CustomSummaryProcess
    {
        Start = 0,
        Calculate = 1,
        Finalize = 2
    }

    public class CustomSummaryEventArgs : System.EventArgs
    {
        public CustomSummaryEventArgs(CustomSummaryProcess process, object row, object fieldValue)
        {
            SummaryProcess = process;
            Row = row;
            FieldValue = fieldValue;
        }

        public CustomSummaryProcess SummaryProcess { get; private set; }
        public object Row { get; private set; }
        public object FieldValue { get; private set; }
        public object TotalValue { get; set; }
    }
}
