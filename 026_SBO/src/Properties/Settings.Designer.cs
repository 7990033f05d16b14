namespace SBO.Properties
{
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Configuration;
    using global::SBO;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase {
        private static Settings defaultInstance;

        public static Settings Default {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => defaultInstance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Settings()
        {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Settings()
        {
            defaultInstance =
                ((Settings)
                 (Synchronized(new Settings())));
        }
    }
}
