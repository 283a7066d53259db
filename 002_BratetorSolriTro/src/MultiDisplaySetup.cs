/*
 * Keeps the shared list of attached displays built by DisplayDevices.GetListOfDisplayDevices and
 * works out which screen belongs to a device. Setup must run before the lookups, since
 * GetLongDisplayStringByName and GetDisplayNameByKey iterate displayList. Device details are
 * turned into a controller key and a display string through RalviLix, the UID key of that string
 * selects an entry in displayList, and the device name cut from that entry picks the screen, with
 * the primary screen as fallback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    public static class MultiDisplaySetup
    {
        public static List<string> displayList;
        public static List<string> controllerList;
        public static Label[] controllerLabel;
        public static ComboBox[] displayListControl;
        public static int numControllers;

        public static void Setup()
        {
            refreshDisplayList();
            controllerList = new List<string>();
            numControllers = 0;
        }

        /// <summary>
        /// Returns the screen whose device name contains the resolved name, or the primary screen
        /// when none does.
        /// </summary>
        public static Screen GetScreenForCalibration(string deviceDetails)
        {
            Screen result = Screen.PrimaryScreen;
            string displayName = GetDisplayNameForCalibration(deviceDetails);
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.DeviceName.Contains(displayName))
                {
                    result = screen;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts from the primary screen's device name and replaces it with the name matched from
        /// the device details whenever that lookup gives non-null.
        /// </summary>
        public static string GetDisplayNameForCalibration(string deviceDetails)
        {
            string result = null;
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.Primary)
                {
                    result = screen.DeviceName;
                    break;
                }
            }
            string matched = GetDisplayNameByDeviceDetails(deviceDetails);
            if (matched != null)
            {
                result = matched;
            }
            return result;
        }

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
                    // Cuts the screen name out of the entry: for '...
                    // (DeviceName=\\.\DISPLAY2\Monitor0, DeviceID=...)' the first backslash starts
                    // '\\.\DISPLAY2\Monitor0, ...', cutting before 'Mon' leaves '\\.\DISPLAY2\',
                    // and cutting at the last backslash gives '\\.\DISPLAY2'.
                    string name = display.Substring(display.IndexOf("\\"));
                    name = name.Substring(0, name.IndexOf("Mon"));
                    name = name.Substring(0, name.LastIndexOf("\\"));
                    return name;
                }
            }
            return null;
        }

        public static string GetDisplayNameByDeviceDetails(string deviceDetails)
        {
            string result = null;
            try
            {
                // Any exception in this chain is printed and the result stays null.
                string controllerKey = RalviLix.GetControllerUniqueKey(deviceDetails);
                string display = RalviLix.GetDisplayByController(controllerKey);
                result = GetDisplayNameByKey(DisplayDevices.GetDisplayUniqueKey(display));
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return result;
        }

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
