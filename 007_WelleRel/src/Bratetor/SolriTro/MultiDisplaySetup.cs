using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    /// <summary>Contain methods and data sets used to assist in assigning controllers to displays in a multi-display setup, typically in Dual-Touch environment</summary>
    public static class MultiDisplaySetup
    {
        public static List<String> displayList; // List of available displays
        public static List<String> controllerList; // List of available controllers
        public static Label[] controllerLabel; // Array of Labels for the controller dropdowns
        public static ComboBox[] displayListControl; // Array of dropdowns for the display combo boxes
        public static int numControllers; // Number of controllers plugged in

        /// <summary>
        /// Method to setup the multi display screen by listing out the available controllers and displays
        /// </summary>
        public static void Setup()
        {
            refreshDisplayList();
            controllerList = new List<string>();
            numControllers = 0;
        }

        /// <summary>
        /// Method will fetch a screen object from its given deviceDetails 
        /// </summary>
        public static Screen GetScreenForCalibration(string deviceDetails)
        {
            Screen rs = Screen.PrimaryScreen;

            string displayName = GetDisplayNameForCalibration(deviceDetails);
            foreach (Screen scr in Screen.AllScreens)
            {
                if (scr.DeviceName.Contains(displayName))
                {
                    rs = scr;
                    break;
                }
            }

            return rs;
        }

        /// <summary>
        /// Method will return the display name used for calibration
        /// </summary>
        public static string GetDisplayNameForCalibration(string deviceDetails)
        {
            string rs = null;

            foreach (Screen scr in Screen.AllScreens)
            {
                if (scr.Primary)
                {
                    rs = scr.DeviceName;
                    break;
                }
            }

            string name = null;
            name = GetDisplayNameByDeviceDetails(deviceDetails);
            if (name != null)
            {
                rs = name;
            }

            return rs;
        }

        /// <summary>
        /// Method will fetch the entire display string given its name
        /// </summary>
        public static string GetLongDisplayStringByName(string name)
        {
            foreach (string s in displayList)
            {
                if (s.Contains(name))
                {
                    return s;
                }
            }

            return null;
        }

        public static string GetDisplayNameByKey(string key)
        {
            if (key == null)
            {
                return null;
            }

            foreach (string s in displayList)
            {
                if (s.Contains(key))
                {
                    string foo = s.Substring(s.IndexOf(@"\"));
                    foo = foo.Substring(0, foo.IndexOf(@"Mon"));
                    foo = foo.Substring(0, foo.LastIndexOf(@"\"));
                    return foo;
                }
            }

            return null;
        }

        /// <summary>
        /// Method will use deviceDetails info to fetch the device name
        /// </summary>
        public static string GetDisplayNameByDeviceDetails(string deviceDetails)
        {
            String rs = null;

            try
            {
                rs = GetDisplayNameByKey(
                    DisplayDevices.GetDisplayUniqueKey(                     // e.g. UID17#
                        RalviLix.GetDisplayByController(          // e.g \??\DISPLAY#SVI1922#5&a35d770&0&UID4352#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}\0000#
                            RalviLix.GetControllerUniqueKey(deviceDetails))        // e.g. UID #ZXY1101904002
                        )
                    );
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return rs;
        }

        /// <summary>
        /// Makes a call to 'DisplayDevices' method of getting a list of display devices
        /// </summary>
        public static void refreshDisplayList()
        {
            displayList = DisplayDevices.GetListOfDisplayDevices();
        }

        /// <summary>
        /// Method will return the controller list
        /// </summary>
        public static List<String> getControllerList()
        {
            return controllerList;
        }
    }
}
