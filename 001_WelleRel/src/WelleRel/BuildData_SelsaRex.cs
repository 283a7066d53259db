/*
 * Builds the version text from the assembly version and the library version, and enforces an
 * expiry period on timed builds. Version calls GetVersion, which calls init once to set the app
 * label and parse the fixed build date string into buildDateTime. GetVersion then chooses a number
 * of days from buildStatus. If the build date plus those days has passed, or the date cannot be
 * parsed, it shows message boxes and ends the process with exit code -1. BuildYear and
 * InLineVersion reuse the same lazy state.
 */
using System;

namespace WelleRel
{
    public class BuildData_SelsaRex
    {
        /// <summary>
        /// GetVersion maps each value to an expiry period: UNKNOWN 3 days, ALPHA 7, BETA 14, and
        /// DEVELOPMENT and RC none.
        /// </summary>
        public enum BuildStatus
        {
            UNKNOWN     = 0, 
            DEVELOPMENT = 1, 
            ALPHA       = 2,
            BETA        = 3, 
            RC          = 4
        };
        
        //"RC", if RC build
        public static BuildStatus buildStatus = BuildStatus.RC;
        

        //To string
        public static string Version
        {
            get
            {
                return GetVersion();
            }
        }

        /// <summary>
        /// Holds MinValue until init parses the build date string successfully.
        /// </summary>
        private static DateTime buildDateTime = DateTime.MinValue;

        /// <summary>
        /// Placeholder text, replaced by init with "App: " plus the padded assembly version.
        /// </summary>
        private static string label = "App: xx.xx.xx";

        //Note: Acceptable format is "yyyy-MM-dd HH:mm"
        private static string buildDateStr = "2021-08-05 16:00";

        /// <summary>
        /// Set only after a successful parse, so a failing date string is parsed again on every
        /// call.
        /// </summary>
        private static bool initialized = false;

        /// <summary>
        /// Get the assembly version as "00.00.00"
        /// </summary>
        static public string GetAssemblyData()
        {
            System.Reflection.AssemblyName objCurAssemblyInfo;

            objCurAssemblyInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName();

            //Ensure that the Assembly data has the format "00.00.00"
            return objCurAssemblyInfo.Version.Major.ToString("00") + "." +
            objCurAssemblyInfo.Version.Minor.ToString("00") + "." +
            objCurAssemblyInfo.Version.Build.ToString("00");

        }


        static public string BuildYear()
        {
            // Returns "9999" when the build date cannot be parsed.
            if (init())
                return buildDateTime.Year.ToString();
            return "9999";
        }

        /// <summary>
        /// Get the version as a single line
        /// </summary>
        static public string InLineVersion()
        {
            return Version.Replace('\n', ' ');
        }


        private static bool init()
        {
            if (initialized)
                return true;

            // The label is set before the parse, so it holds the real version even when parsing
            // fails.
            BuildData_SelsaRex.label = "App: " + BuildData_SelsaRex.GetAssemblyData();

            //Attempt to parse the build data
            if (!DateTime.TryParse(buildDateStr, out buildDateTime))
                return false;

            //Fully initialized
            initialized = true;
            return initialized;
        }

        /// <summary>
        /// Get the message string for all the libraries in use and a secondary string for the GUI application
        /// </summary>
        private static string GetVersion()
        {
            if (!initialized)
                init();

            string output = BuildData_SelsaRex.label + "\n" +
            "Library: " + Bratetor.SolriTro.BuildData.Version;


            //Set the default number of days left based on the build status
            ushort lengthOfBuild = 0;
            
            // DEVELOPMENT adds the warning text but sets no expiry, so it never reaches the timed
            // check below.
            switch (buildStatus)
            {
                case BuildStatus.UNKNOWN:
                    lengthOfBuild = 3;
                    break;
                    
                case BuildStatus.BETA:
                    lengthOfBuild = 14;
                    break;

                case BuildStatus.ALPHA:
                    lengthOfBuild = 7;
                    break;
                    
                case BuildStatus.DEVELOPMENT:
                    lengthOfBuild = 0;
                    output = output + "\n***" + buildStatus.ToString() + " BUILD***\n" +
                    "NOT FOR USE IN PRODUCTION";
                    break;

                case BuildStatus.RC:
                default:
                    lengthOfBuild = 0;
                    break;
            }

            //Only print the following data for timed builds
            if (lengthOfBuild > 0)
            {                
               // time to add warning if the build version is yet to expire
                output = output + "\n***" + buildStatus.ToString() + " BUILD***\n" +
                "NOT FOR USE IN PRODUCTION";


                // This only runs for timed builds, and a failed date parse ends the process
                // instead of returning text. Each message box blocks until the user dismisses it.
                if (!init())
                {
                    string strMessage = "Unable to determine the build date/time";
                    System.Windows.Forms.MessageBox.Show(strMessage, "ERROR", System.Windows.Forms.MessageBoxButtons.OK);
                    Console.WriteLine(strMessage);

                    strMessage = "Please e-mail support@vendor.example for more information";
                    System.Windows.Forms.MessageBox.Show(strMessage, "ERROR", System.Windows.Forms.MessageBoxButtons.OK);
                    Console.WriteLine(strMessage);

                    Environment.Exit(-1);
                }

                DateTime day_today = DateTime.Now;
                // The deadline keeps the build time of day. For example, a BETA build expires
                // exactly 14 days after its build date and time.
                DateTime day_deathDay = BuildData_SelsaRex.buildDateTime.AddDays(lengthOfBuild);

                //check if "timed" build has expired
                if (day_today > day_deathDay)
                {
                    Console.WriteLine("");
                    string strMessage = "This " + buildStatus.ToString() + " build (" + label + "_" + Bratetor.SolriTro.BuildData.Version + ") has expired";
                    Console.WriteLine(strMessage);

                    System.Windows.Forms.MessageBox.Show(strMessage, "ERROR", System.Windows.Forms.MessageBoxButtons.OK);

                    strMessage = "Please e-mail support@vendor.example for more information";
                    System.Windows.Forms.MessageBox.Show(strMessage, "ERROR", System.Windows.Forms.MessageBoxButtons.OK);
                    Console.WriteLine(strMessage);

                    Environment.Exit(-1);
                }

                else
                { 
                    // The cast truncates the fraction, so 2.5 days left becomes 1 + 2.5 = 3.5,
                    // which is shown as 3 days.
                    ushort numDaysLeft = (ushort)(1+(day_deathDay - day_today).TotalDays);
                    output = output + "\nThis build will expire in " + numDaysLeft.ToString() + " days";

                }
            }

            return output;
        }
    }
}
