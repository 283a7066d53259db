using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bratetor.Utils;

namespace WelleRel
{
    public static class MultiDisplaySetup
    {
        // Public for the benefit of the CalibrationTest to ignore this display when choosing number of log files created.
        public static List<string> displayList;
        public static List<string> controllerList;
        // GUI Specific stuff
        public static Label[] controllerLabel;
        public static ComboBox[] displayListControl;
        public static int numControllers;
        
        /// <summary>
        /// Refreshes the display list and resets the controller list.
        /// </summary>
        public static void Setup()
        {
            refreshDisplayList(); // Must be done before list of controllers
            controllerList = new List<string>();

            numControllers = 0;
        }

        /// <summary>
        /// Returns the long name for the displays matching a specified partial displayname string (eg "L0" > "DISPLAY\AUO80EB\\5&3BA00DD1&2&UID16854")
        /// </summary>
        /// <param name="name">the partial display name</param>
        /// <returns>The comple display name, or null if no match</returns>
        public static string GetLongDisplayStringByName(string name)
        {
            foreach (string display in displayList)
            {
                if (display.Contains(name))
                {
                    return display;
                }
            }
            return null;
        }

        /// <summary>
        /// Given a display key (UID_xxx) from registry, find the matching
        /// '\\DISPLAY{number}\' name prefix from the list
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetDisplayNameByKey(string key)
        {
            if (key == null)
            {
                return null;
            }
            foreach (string display in displayList)
            {
                if (display.Contains(key))
                {
                    string outS = display.Substring(display.IndexOf("\\"));
                    outS = outS.Substring(0, outS.IndexOf("Mon"));
                    outS = outS.Substring(0, outS.LastIndexOf("\\"));
                    return outS;
                }
            }
            return null;
        }

        /// <summary>
        /// For a specified controller (using the device string of the hardware below)
        /// find any device bound to it (via the registry bindings) and return the extracted
        /// display number string
        /// note - deviceDetails should be the VID/PID string
        /// </summary>
        /// <param name="deviceDetails"></param>
        /// <returns></returns>
        public static string GetDisplayNameByDeviceDetails(string deviceDetails)
        {
            string display = null;

            try
            {
                string controllerKey = RalviLix.GetControllerUniqueKey(deviceDetails);

                // Use the registry settings to find the bindings
                string screenStr = RalviLix.GetDisplayByController(controllerKey);

                string key = DisplayDevices.GetDisplayUniqueKey(screenStr);

                display = GetDisplayNameByKey(key);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return display;
        }

        // Builds a 2nd, simpler list of purely display names
        public static void refreshDisplayList()
        {
            displayList = DisplayDevices.GetListOfDisplayDevices();
        }

        public static List<string> getControllerList()
        {
            return controllerList;
        }
    }
}
