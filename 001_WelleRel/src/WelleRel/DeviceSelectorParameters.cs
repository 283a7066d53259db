/*
 * Static, mutable settings; DPI awareness is off and support mode is "standard-bc" by default.
 */
using System.Windows.Forms.VisualStyles;
using System.Windows.Forms;

namespace WelleRel
{
   public static class DeviceSelectorParameters
   {
      public static bool enableDPIAwareness = false;
      public static string controllerSupportMode = "standard-bc";
   }
}
