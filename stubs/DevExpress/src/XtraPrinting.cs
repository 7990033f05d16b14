// Plain stand-in for DevExpress.XtraPrinting (DevExpress printing): the image export options.
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
    public class ImageExportOptions
    {
        public ImageExportOptions()
            : this(ImageFormat.Png)
        {
        }

        public ImageExportOptions(ImageFormat format)
        {
            Format = format;
        }

        public ImageFormat Format { get; set; }
    }
}
