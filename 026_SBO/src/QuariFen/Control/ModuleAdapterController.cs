/*
 * Sets the culture used by a module's translation resources to match the language the application
 * is currently running in. FindAndApplyLanguages finds the translation class in the module's
 * assembly and maps the current BoLanguages value to a culture name. It falls back to English when
 * the assembly has no resources for that culture. It then writes the chosen culture into the
 * class's static Culture property through reflection.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Model;
using SBO.UI;

namespace SBO.QuariFen.Control
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;

    using SAPbouiCOM;

    using SBO.QuariFen.Model;

    /// <summary>
    /// The module adapter controller.
    /// </summary>
    public static class ModuleAdapterController
    {
        #region Privates

        /// <summary>
        /// The find and apply languages.
        /// </summary>
        /// <param name="callingModule">
        /// The calling Module.
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void FindAndApplyLanguages(IModule callingModule)
        {
            var moduleAssembly = Assembly.GetAssembly(callingModule.GetType());

            // The first type whose full name ends with LRF.TRANSLATION in any letter case, such as
            // My.Module.Lrf.Translation, is used. With no such type the method does nothing.
            var translationType = moduleAssembly.GetTypes().FirstOrDefault(x => x.FullName != null && x.FullName.ToUpperInvariant().EndsWith("LRF.TRANSLATION"));

            if (translationType != null)
            {
                // Languages without a case below, including English itself, keep the default "en".
                var language = "en";

                switch (Addon.CurrentRunningLanguage)
                {
                    case BoLanguages.ln_Hebrew:
                        language = "he";
                        break;
                    // All Spanish variants share "es". Likewise, Czech and Slovak share "cs", and
                    // both Chinese values share "zh-CHS".
                    case BoLanguages.ln_Spanish_Ar:
                    case BoLanguages.ln_Spanish_Pa:
                    case BoLanguages.ln_Spanish:
                    case BoLanguages.ln_Spanish_La:
                        language = "es";
                        break;
                    case BoLanguages.ln_Polish:
                        language = "pl";
                        break;
                    case BoLanguages.ln_German:
                        language = "de";
                        break;
                    case BoLanguages.ln_Serbian:
                        language = "sr";
                        break;
                    case BoLanguages.ln_Danish:
                        language = "da";
                        break;
                    case BoLanguages.ln_Norwegian:
                        language = "no";
                        break;
                    case BoLanguages.ln_Italian:
                        language = "it";
                        break;
                    case BoLanguages.ln_Hungarian:
                        language = "hu";
                        break;
                    case BoLanguages.ln_Chinese:
                    case BoLanguages.ln_TrdtnlChinese_Hk:
                        language = "zh-CHS";
                        break;
                    case BoLanguages.ln_Dutch:
                        language = "nl";
                        break;
                    case BoLanguages.ln_Finnish:
                        language = "fi";
                        break;
                    case BoLanguages.ln_Greek:
                        language = "el";
                        break;
                    case BoLanguages.ln_Portuguese:
                        language = "pt";
                        break;
                    case BoLanguages.ln_Portuguese_Br:
                        language = "pt-br";
                        break;
                    case BoLanguages.ln_Swedish:
                        language = "sv";
                        break;
                    case BoLanguages.ln_French:
                        language = "fr";
                        break;
                    case BoLanguages.ln_Russian:
                        language = "ru";
                        break;
                    case BoLanguages.ln_Czech_Cz:
                    case BoLanguages.ln_Slovak_Sk:
                        language = "cs";
                        break;
                    case BoLanguages.ln_Korean_Kr:
                        language = "ko";
                        break;
                    case BoLanguages.ln_Japanese_Jp:
                        language = "ja";
                        break;
                    case BoLanguages.ln_Turkish_Tr:
                        language = "tr";
                        break;
                }

                var culture = new CultureInfo(language);
                // A ResourceManager built from the type uses the type's full name as the base name
                // and its assembly for lookups.
                var translations = new ResourceManager(translationType);

                // GetResourceSet with tryParents false returns null when there are no resources
                // for exactly this culture. So a module without German resources gets "en" instead
                // of "de". English is not checked because it is the fallback.
                if (language != "en" && translations.GetResourceSet(culture, true, false) == null)
                {
                    culture = new CultureInfo("en");
                }

                // The property may be public or non-public, as in resource designer classes where
                // Culture is internal static.
                var propertyInfo = translationType.GetProperty(
                    "Culture",
                    BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

                if (propertyInfo == null)
                {
                    throw new Exception("Culture for translation was not found. Please make sure that your translation file is an embedded resource and valid.");
                }

                // A null target is passed because the property is static.
                propertyInfo.SetValue(null, culture, null);
            }
        }
        #endregion
    }
}
