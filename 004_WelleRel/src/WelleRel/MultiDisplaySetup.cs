/*
 * Maps a controller's device details to a Windows display name and Screen, and reads or changes
 * that display's rotation through Win32 display settings. Setup fills the shared static
 * displayList from DisplayDevices and resets the controller list and count. The name lookups
 * search that list, so Setup or refreshDisplayList must run before them. GetScreenOrientation and
 * SetScreenOrientation both read the current mode through GetScreenDEVMODE before acting.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.IO.Ports;

using System.Windows.Forms;
using System.Collections.Generic;


using Bratetor.Framework;
using Bratetor.Runtime;
using Bratetor.Comms;
using Bratetor.Widgets;
using Bratetor.Utils;


namespace WelleRel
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

        public static string GetDisplayNameByKey(string key)
        {
            if (key == null) return null;
            // displayList is null until Setup or refreshDisplayList has run, and then this loop
            // throws.
            foreach (string disp in displayList)
            {

                if (disp.Contains(key))
                {
                    // For an entry with DeviceName=\\.\DISPLAY1\Monitor0, the three cuts give
                    // "\\.\DISPLAY1\Monitor0, ...", then "\\.\DISPLAY1\", then "\\.\DISPLAY1". If
                    // no "Mon" follows, IndexOf returns -1 and Substring throws.
                    string s = disp.Substring(disp.IndexOf("\\"));
                    s = s.Substring(0, s.IndexOf("Mon")); // All we want is something like: '\DISPLAY1', '\DISPLAY2' etc
                    s = s.Substring(0, s.LastIndexOf("\\"));
                    return s;
                }
            }

            return null;
        }

        public static string GetDisplayNameByDeviceDetails(string deviceDetails)
        {
            string dispName = null;
            try
            {
                // Each step feeds the next, so a failure at any step lands in the catch and the
                // method returns null.
                string cKey = RalviLix.GetControllerUniqueKey(deviceDetails);
                string dKey = RalviLix.GetDisplayByController(cKey);
                string key = RalviLix.GetDisplayUniqueKey(dKey);
                dispName = GetDisplayNameByKey(key);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return dispName;
        }

        public static Screen GetScreenByDisplayName(string key)
        {
            if(key == null) return null;
            // Returns the first screen, in Screen.AllScreens order, whose DeviceName contains the
            // key.
            foreach(Screen s in Screen.AllScreens)
            {
                if(s.DeviceName.Contains(key))
                    return s;
            }

            return null;
        }

		#region Display Names
		internal static void refreshDisplayList()
		{
			displayList = DisplayDevices.GetListOfDisplayDevices();
		}
		#endregion


		#region Controller Manipulation
		internal static List<string> getControllerList()
		{
			return controllerList;
		}
		#endregion


		#region Display Settings
		[DllImport("user32.dll")]
		public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

		[DllImport("user32.dll")]
		public static extern int ChangeDisplaySettings(ref DEVMODE lpDevMode, int dwFlags);

		[DllImport("user32.dll")]
		private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, int dwflags, IntPtr lParam);

		private static bool GetScreenDEVMODE(string displayName, ref DEVMODE vDevMode)
		{
			if (displayName != null)
			{
				// Fills the 32-character name fields and sets dmSize before the call, because
				// EnumDisplaySettings reads the structure size from dmSize. Mode -1 asks for the
				// current settings.
				vDevMode.dmDeviceName = new String(new char[32]);
				vDevMode.dmFormName = new String(new char[32]);
				vDevMode.dmSize = (short)Marshal.SizeOf(vDevMode);
				if (EnumDisplaySettings(displayName, -1, ref vDevMode)) return true;
			}
			return false;
		}

		public static ScreenOrientation GetScreenOrientation(string displayName)
		{
			// Angle0 is also returned when the name is null or the query fails, so callers cannot
			// tell that case from a real unrotated display.
			ScreenOrientation sRot = ScreenOrientation.Angle0;
			if (displayName != null)
			{
				var dm = new DEVMODE();
				if (GetScreenDEVMODE(displayName, ref dm))
				{
					sRot = dm.dmDisplayOrientation;
				}
			}
			return sRot;
		}

		public static bool SetScreenOrientation(string displayName, ScreenOrientation so)
		{
			bool b = false;
			if (displayName != null)
			{
				var dm = new DEVMODE();
				if (GetScreenDEVMODE(displayName, ref dm))
				{
					int tmp;
					switch (so)
					{
						case ScreenOrientation.Angle0:
						case ScreenOrientation.Angle180:
							// Keeps width and height in step with the orientation. For example,
							// 1080x1920 set to Angle0 becomes 1920x1080.
							if (dm.dmPelsWidth < dm.dmPelsHeight) 
							{
								tmp = dm.dmPelsWidth;
								dm.dmPelsWidth = dm.dmPelsHeight;
								dm.dmPelsHeight = tmp;
							}
							break;
						case ScreenOrientation.Angle90:
						case ScreenOrientation.Angle270:
							if (dm.dmPelsWidth > dm.dmPelsHeight)
							{
								tmp = dm.dmPelsWidth;
								dm.dmPelsWidth = dm.dmPelsHeight;
								dm.dmPelsHeight = tmp;
							}
							break;
					}
					dm.dmDisplayOrientation = so;
					// Only a return of 0, which means the change succeeded, sets the result to
					// true.
					if (ChangeDisplaySettingsEx(displayName, ref dm, IntPtr.Zero, 0, IntPtr.Zero) == 0) b = true;
				}
			}
			return b;
		}
		#endregion

	}
}
