/*
 * A Windows Forms view derived from DotNetForm that holds a single docked browser and loads
 * content according to a ContentType. The constructor only stores the content, the type and the
 * script-error flag. InitComponents later creates the browser and then navigates to a URL, writes
 * a page that embeds a Flash video player in one of three sizes, or writes raw HTML. Any other
 * ContentType throws.
 */
using SBO.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SBO.QuariFen.View
{
    public class WebBrowser : DotNetForm
    {
        #region Fields
        /// <summary>
        /// Holds a URL, a video address or HTML text, depending on _contentType.
        /// </summary>
        private readonly string _content;

        private readonly ContentType _contentType;
        private readonly bool _suppressScriptErrors;
        private IContainer components;

        private System.Windows.Forms.WebBrowser webBrowserEmbedded;
        #endregion
        #region Constructors

        /// <summary>
        /// No controls exist after construction; they are created in InitComponents.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WebBrowser(string content, ContentType contentType, bool suppressScriptErrors = false)
        {
            _content = content;
            _contentType = contentType;
            _suppressScriptErrors = suppressScriptErrors;
        }
        #endregion

        #region Overrides

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void InitComponents()
        {
            InitializeComponent();

            // Set before any content loads, so the first page is already covered by the setting.
            webBrowserEmbedded.ScriptErrorsSuppressed = _suppressScriptErrors;

            switch (_contentType)
            {
                case ContentType.Url:
                    webBrowserEmbedded.Navigate(_content);
                    break;
                // The three video cases differ only in player size: 255 by 191, 480 by 360 and 640
                // by 480 pixels.
                case ContentType.EmbeddedHelpSidebarYouTubeVideo:
                    // Scroll bars are turned off for video pages; an empty _content then leaves
                    // the browser blank.
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    if (!string.IsNullOrEmpty(_content))
                    {
                        // For a _content of "X", both the movie parameter and the embed src point
                        // at "X?version=3&amp;hl=en_GB", where &amp; is the HTML escape for &.
                        webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\">" +
                          "<object width=\"255\" height=\"191\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param>" +
                          "<param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param>" +
                          "<embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"255\" height=\"191\"" +
                          " allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
                    }

                    break;
                case ContentType.EmbeddedYouTubeVideoSmall:
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    if (!string.IsNullOrEmpty(_content))
                    {
                        webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\">" +
                          "<object width=\"480\" height=\"360\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param>" +
                          "<param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param>" +
                          "<embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"480\" height=\"360\"" +
                          " allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
                    }

                    break;
                case ContentType.EmbeddedYouTubeVideoMedium:
                    webBrowserEmbedded.ScrollBarsEnabled = false;
                    if (!string.IsNullOrEmpty(_content))
                    {
                        webBrowserEmbedded.DocumentText = "<html><body leftmargin=\"0\" topmargin=\"0\" marginwidth=\"0\" marginheight=\"0\">" +
                          "<object width=\"640\" height=\"480\"><param name=\"movie\" value=\"" + _content + "?version=3&amp;hl=en_GB\"></param>" +
                          "<param name=\"allowFullScreen\" value=\"true\"></param><param name=\"allowscriptaccess\" value=\"always\"></param>" +
                          "<embed src=\"" + _content + "?version=3&amp;hl=en_GB\" type=\"application/x-shockwave-flash\" width=\"640\" height=\"480\"" +
                          " allowscriptaccess=\"always\" allowfullscreen=\"true\"></embed></object></body></html>";
                    }

                    break;
                case ContentType.RawHtml:
                    // Raw HTML is shown as given, and scroll bars keep the control's default
                    // setting.
                    webBrowserEmbedded.DocumentText = _content;
                    break;
                default:
                    // Reached for any enum value not handled by the cases above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit Dispose call, not from a finalizer,
            // as the standard dispose pattern requires.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.webBrowserEmbedded = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowserEmbedded
            // 
            this.webBrowserEmbedded.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowserEmbedded.Location = new System.Drawing.Point(0, 0);
            this.webBrowserEmbedded.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowserEmbedded.Name = "webBrowserEmbedded";
            this.webBrowserEmbedded.Size = new System.Drawing.Size(857, 643);
            this.webBrowserEmbedded.TabIndex = 0;
            // 
            // WebBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowserEmbedded);
            this.Name = "WebBrowser";
            this.Size = new System.Drawing.Size(857, 643);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
