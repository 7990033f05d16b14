using System;
using System.Linq;

namespace SBO.QuariFen
{
    public static class LanguageHandler
    {
        /// <summary>
        /// Hotkeys can't exist in Hebrew, if there is one it will remove it
        /// </summary>
        public static string PrepareCaption(string caption) {

            // Ampersands are removed only when the running language is Hebrew; other languages
            // keep the caption unchanged, hotkey marker included.
            if(caption.Contains("&") && Addon.CurrentRunningLanguage == SAPbouiCOM.BoLanguages.ln_Hebrew) {

                // Every ampersand is removed, so "&&Save" becomes "Save".
                return caption.Replace("&", String.Empty);
            }

            return caption;
        }
    }
}
