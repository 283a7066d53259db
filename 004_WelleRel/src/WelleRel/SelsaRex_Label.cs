/*
 * Builds a multi-line version label from a fixed app version and the library revision, and adds a
 * warning banner when the shared static buildStatus is not PRODUCTION.
 */
using System.Windows.Forms;

namespace WelleRel
{
    class SelsaRex_Label
    { 
        public static BuildStatus buildStatus = BuildStatus.PRODUCTION;
        public static string SelsaRexVersion
        {
            get
            {
                string versionLabel = "App: ";

                versionLabel += "02.07.65";

                versionLabel += "\nLibrary: " + Bratetor.Utils.BratetorSDKDetails.RevisionVersion;

                // ALPHA or BETA appends, for example, "***BETA BUILD***" and a not-for-production
                // line.
                if (buildStatus != BuildStatus.PRODUCTION)
                {
                    versionLabel += "\n***" + buildStatus.ToString() + " BUILD***\nNOT FOR USE IN PRODUCTION";                
                }
                return versionLabel;
            }
        }
        public enum BuildStatus
        {
            ALPHA,
            BETA,
            PRODUCTION
        }
    }
}
