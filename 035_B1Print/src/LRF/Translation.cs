namespace B1Print.LRF
{
    /// <summary>
    /// The files name the part's translations both as B1Print.IXVONIX.Translation (the generated
    /// resource class in IXVONIX/Translation.cs) and as B1Print.LRF.Translation; this joins the second
    /// name to the first, so both read the same resource strings and share one Culture. The trace
    /// texts of the window execution path are named only here; they live in the same resource.
    /// </summary>
    internal sealed class Translation : B1Print.IXVONIX.Translation
    {
        private Translation()
        {
        }

        /// <summary>The shared Culture, also declared on this type: the framework sets it through this type's own static property.</summary>
        internal static new System.Globalization.CultureInfo Culture
        {
            get { return global::B1Print.IXVONIX.Translation.Culture; }
            set { global::B1Print.IXVONIX.Translation.Culture = value; }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiExcuteBegin
        {
            get { return ResourceManager.GetString("B1PUiExcuteBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiExcuteEnd
        {
            get { return ResourceManager.GetString("B1PUiExcuteEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiGetReportConfigurationToUseBegin
        {
            get { return ResourceManager.GetString("B1PUiGetReportConfigurationToUseBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiGetReportConfigurationToUseEnd
        {
            get { return ResourceManager.GetString("B1PUiGetReportConfigurationToUseEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiGetReportToUseBegin
        {
            get { return ResourceManager.GetString("B1PUiGetReportToUseBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiGetReportToUseEnd
        {
            get { return ResourceManager.GetString("B1PUiGetReportToUseEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionBegin
        {
            get { return ResourceManager.GetString("B1PUiPerformActionBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionCreateActivityBegin
        {
            get { return ResourceManager.GetString("B1PUiPerformActionCreateActivityBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionCreateActivityEnd
        {
            get { return ResourceManager.GetString("B1PUiPerformActionCreateActivityEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionEmailBegin
        {
            get { return ResourceManager.GetString("B1PUiPerformActionEmailBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionEmailEnd
        {
            get { return ResourceManager.GetString("B1PUiPerformActionEmailEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionEnd
        {
            get { return ResourceManager.GetString("B1PUiPerformActionEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionPrintBegin
        {
            get { return ResourceManager.GetString("B1PUiPerformActionPrintBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionPrintEnd
        {
            get { return ResourceManager.GetString("B1PUiPerformActionPrintEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionSaveBegin
        {
            get { return ResourceManager.GetString("B1PUiPerformActionSaveBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiPerformActionSaveEnd
        {
            get { return ResourceManager.GetString("B1PUiPerformActionSaveEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiReactToEventBegin
        {
            get { return ResourceManager.GetString("B1PUiReactToEventBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiReactToEventEnd
        {
            get { return ResourceManager.GetString("B1PUiReactToEventEnd", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiReactToNoneBatchRunBegin
        {
            get { return ResourceManager.GetString("B1PUiReactToNoneBatchRunBegin", Culture); }
        }

        /// <summary>Trace text of the window execution path.</summary>
        internal static string B1PUiReactToNoneBatchRunEnd
        {
            get { return ResourceManager.GetString("B1PUiReactToNoneBatchRunEnd", Culture); }
        }
    }
}
