/*
 * Opens fixed web pages through ExternalLauncher; each public method passes its own address to
 * LaunchUrl, which also counts the launch.
 */
using SBO.Businesslogic;

namespace Config.Controller
{
    /// <summary>
    /// This controller is used to lanch URLs attached to the B1UP product.
    /// </summary>
    internal class UrlLaunchController
    {
        public void LaunchOnlineSupport()
        {
            LaunchUrl("http://www.vendor.example/Link/Support");
        }

        public void LaunchYouTubeChannel()
        {
            LaunchUrl("http://www.youtube.com/VendorChannel");
        }

        public void LaunchForum()
        {
            LaunchUrl("http://www.vendor.example/Link/Forum");
        }

        public void LaunchSuggestAFeature()
        {
            LaunchUrl("http://www.vendor.example/Link/Forum");
        }

        public void LaunchProductWebsite()
        {
            LaunchUrl("http://www.vendor.example/Link/Website");
        }

        public void LaunchPrintableManual()
        {
            LaunchUrl("http://www.vendor.example/Link/B1UPManualPrint");
        }

        public void LaunchELearning()
        {
            LaunchUrl("http://www.vendor.example/Link/ELearning");
        }

        public void LaunchFaq()
        {
            LaunchUrl("http://www.vendor.example/Link/B1UPFAQ");
        }

        private void LaunchUrl(string url)
        {
            // The counter is raised before the launch, so an attempt is counted even if opening
            // the page fails; it is shared by every launch method.
            Module.FeedbackUrlCount++;
            ExternalLauncher.Run(url);
        }
    }
}
