namespace SBO.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using global::SBO;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Resources()
        {}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("SBO.Properties.Resources",
                        typeof (Resources).Assembly);
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => resourceCulture;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => resourceCulture = value;
        }

        internal static Bitmap action_refresh {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                ((Bitmap) (ResourceManager.GetObject("action_refresh",
                    resourceCulture)));
        }

        internal static Bitmap delete {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                ((Bitmap) (ResourceManager.GetObject("delete",
                    resourceCulture)));
        }

        internal static Bitmap save {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                ((Bitmap) (ResourceManager.GetObject("save", resourceCulture
                                                 )));
        }

        internal static Bitmap server_edit {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get =>
                ((Bitmap) (ResourceManager.GetObject("server_edit",
                    resourceCulture)));
        }
    }
}
