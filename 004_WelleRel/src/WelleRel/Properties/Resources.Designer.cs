using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace WelleRel.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WelleRel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap arrow_horizontal => (Bitmap)ResourceManager.GetObject("arrow_horizontal", resourceCulture);

        internal static Bitmap Display_Icon => (Bitmap)ResourceManager.GetObject("Display_Icon", resourceCulture);

        internal static Bitmap prog_arrow => (Bitmap)ResourceManager.GetObject("prog_arrow", resourceCulture);

        internal static Bitmap RainbowSquare => (Bitmap)ResourceManager.GetObject("RainbowSquare", resourceCulture);

        internal static Bitmap Shade => (Bitmap)ResourceManager.GetObject("Shade", resourceCulture);

        internal static Bitmap USB_Icon => (Bitmap)ResourceManager.GetObject("USB_Icon", resourceCulture);

        internal static Bitmap USB_Icon_Disconnected => (Bitmap)ResourceManager.GetObject("USB_Icon_Disconnected", resourceCulture);

        internal static Bitmap Bratetor => (Bitmap)ResourceManager.GetObject("Bratetor", resourceCulture);

        internal static Bitmap Bratetor_Master_Logo_Black => (Bitmap)ResourceManager.GetObject("Bratetor_Master_Logo_Black", resourceCulture);

        internal static Bitmap Bratetor_With_Black => (Bitmap)ResourceManager.GetObject("Bratetor With Black", resourceCulture);

        internal static Bitmap Bratetor_With_White => (Bitmap)ResourceManager.GetObject("Bratetor With White", resourceCulture);

        internal static Bitmap Bratetor_With_White_Trimmed => (Bitmap)ResourceManager.GetObject("Bratetor With White Trimmed", resourceCulture);

        internal Resources()
        {
        }
    }
}
