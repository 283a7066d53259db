/*
 * Builds a multi-line version text from the app version, the library revision and, for
 * non-production builds, a warning.
 */
using System.Windows.Forms;

namespace WelleRel
{
    class SelsaRex_Label
    {
        public enum BuildStatus
        {
            ALPHA,
            BETA,
            PRODUCTION
        }
        
        /// <summary>
        /// Static and writable, so any change affects every later read of SelsaRexVersion.
        /// </summary>
        public static BuildStatus buildStatus = BuildStatus.PRODUCTION;
        
        public static string SelsaRexVersion
        {
            get
            {
                string appversion = "App: ";
                string version = "02.07.65";
                appversion += version;

                appversion += "\nLibrary: " + Bratetor.Utils.BratetorSDKDetails.RevisionVersion;

                if (buildStatus != BuildStatus.PRODUCTION)
                {
                    // Enum concatenation uses the member name, so BETA appends "***BETA BUILD***".
                    appversion += "\n***" + buildStatus + " BUILD***" + "\nNOT FOR USE IN PRODUCTION";
                }

                return appversion;
            }           
        }
    }
}
