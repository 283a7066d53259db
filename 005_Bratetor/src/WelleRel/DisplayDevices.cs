using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Bratetor.Utils;

namespace WelleRel
{
    public static class DisplayDevices
    {
        #region Display Device Info stuff
    
        private const int EDD_GET_DEVICE_INTERFACE_NAME = 0x00000001;

        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private struct DISPLAY_DEVICE
        {
            [MarshalAs(UnmanagedType.U4)]
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            public DisplayDeviceStateFlags StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;
        }

        [DllImport("user32.dll")]
        private static extern bool EnumDisplayDevices(
           string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);
   
        [Flags()]
        private enum DisplayDeviceStateFlags : int
        {
            /// <summary>The device is part of the desktop.</summary>
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            /// <summary>The device is the primary device.</summary>
            PrimaryDevice = 0x4,
            /// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
            MirroringDriver = 0x8,
            /// <summary>The device is VGA compatible.</summary>
            VGACompatible = 0x10,
            /// <summary>The device is removable; it cannot be the primary display.</summary>
            Removable = 0x20,
            /// <summary>The device has more display modes than its output devices support.</summary>
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            /// <summary>The device is disconnected.</summary>
            Disconnect = 0x2000000
        }
        #endregion

        // Custom class to hold a singe display's data.
        public class ZyScreenData
        {
            public string name;
            public string rotation;

            private string edid;
            private int width;
            private int height;
            private int desktopX;
            private int desktopY;
            public bool primary;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="n"></param>
            public ZyScreenData(string n)
            {
                name = n;
                rotation = "?";
                width = 0;
                height = 0;
                desktopX = 0;
                desktopY = 0;
                primary = false;
                edid = "?";
            }

            /// <summary>
            /// The screen's (0,0) position on the desktop
            /// Get & set functions (OO)
            /// </summary>
            public Point TopLeft
            {
                get { return new Point(desktopX, desktopY); }
                set { desktopX = value.X; desktopY = value.Y; }
            }

            /// <summary>
            /// For direct tinkering
            /// </summary>
            public int X
            {
                get { return desktopX; }
            }

            /// <summary>
            /// For direct tinkering
            /// </summary>
            public int y
            {
                get { return desktopY; }
            }

            /// <summary>
            /// The screen's dimensions
            /// alt. get & set functions (OO)
            /// </summary>
            public Size ScreenSize
            {
                get { return new Size(width, height); }
                set { width = value.Width; height = value.Height; }
            }

            /// <summary>
            /// For direct tinkering
            /// </summary>
            public int Width
            {
                get { return width; }
            }

            /// <summary>
            /// For direct tinkering
            /// </summary>
            public int Height
            {
                get { return height; }
            }

            /// <summary>
            /// Gets & Sets the EDID name of the screen
            /// </summary>
            public string EDID
            {
                get { return edid;}
                set { edid = value;}
            }
        }

        // This lists all available screens, and the available controllers
        public static List<ZyScreenData> listScreens(ref string s)
        {
            StringBuilder sb = new StringBuilder("");
            List<ZyScreenData> screenList = new List<ZyScreenData>();

            int index = 0;
            foreach (var screen in Screen.AllScreens)
            {
                Rectangle bounds = screen.Bounds;
                string outp = string.Format("at ({0}, {1})  WxH = {2} x {3}",
                   bounds.Left, bounds.Top, bounds.Width, bounds.Height);

                // The '\\\\.\\' for regex comparisons is not needed
                // in our case, so ignore it by starting char 4
                ZyScreenData scrD = new ZyScreenData(screen.DeviceName.Substring(4));
                scrD.TopLeft=new Point(bounds.Left,bounds.Top);
                scrD.ScreenSize = new Size(bounds.Width, bounds.Height);
                scrD.primary = screen.Primary;
                scrD.rotation = getRotationString(GetScreenOrientation(screen.DeviceName));

                string tempStr = MultiDisplaySetup.GetLongDisplayStringByName(scrD.name);
                scrD.EDID = getDisplayEDIDName(tempStr);

                if (s != null)
                {

                    sb.AppendLine("  " + index +
                                      " - " + scrD.name +
                                      " - \'" + scrD.EDID + "\' " +
                                      outp +
                                      " Primary:" + scrD.primary + " " +
                                      scrD.rotation
                    );
                }
                screenList.Add(scrD);
                index++;
            }
            if (s != null)
            {
                sb.AppendLine();
                s = sb.ToString();
            }
            return screenList;
        }

        /// <summary>
        /// Returns a list of strings, one for each display device.
        /// If called multiple times, will look for the primary device first
        /// and place in the first index, so that primary is always index 0...
        /// </summary>
        /// <returns></returns>
        public static List<string> GetListOfDisplayDevices()
        {
            List<string> displayList = new List<string>();

            uint iDevNum = 0;
            bool allDone = false;

            while (!allDone)
            {
                allDone = true;
                DISPLAY_DEVICE device = new DISPLAY_DEVICE();

                device.cb = Marshal.SizeOf(device);
                bool isPrimaryDisplay = false;
                if (EnumDisplayDevices(null, iDevNum, ref device, 0))
                {
                    allDone = false; // Keep going past unattached adapters
                    if (device.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
                    {
                        if (device.StateFlags.HasFlag(DisplayDeviceStateFlags.PrimaryDevice))
                        {
                            isPrimaryDisplay = true; // This is the primary screen!!

                        }
                        string dID = device.DeviceID;
                        device.cb = Marshal.SizeOf(device);

                        if (EnumDisplayDevices(device.DeviceName, 0, ref device, EDD_GET_DEVICE_INTERFACE_NAME))
                        {
                            if (device.DeviceID.Length == 0)
                            {
                                device.DeviceID = dID;
                            }
                            allDone = false; // We found one!
                            string ddStr = device.DeviceString + " (DeviceName=" + device.DeviceName + ", DeviceID=" + device.DeviceID + ")";
                            if (isPrimaryDisplay)
                            {
                                displayList.Insert(0, ddStr); // Add to front of list
                            }
                            else
                            {
                                displayList.Add(ddStr); // Add to the end of the list
                            }
                        }
                    }
                    device.cb = Marshal.SizeOf(device);
                }
                iDevNum++;
            }
            return displayList;
        }

        /// <summary>
        /// Decomposes the string created above to retrieve the Device name (the real name not DeviceString).
        /// by exctracting the DeviceName string
        /// </summary>
        /// <param name="ddStr">A string created by appending up to 3 EnumDisplayDevices() strings</param>
        /// <returns></returns>
        public static string GetDeviceNameFromDisplayDeviceStr(string ddStr)
        {
            string tempStr = "";
            string noDest = "DeviceName=";
            int start = ddStr.IndexOf(noDest);
            if (start > 0)
            {
                tempStr = ddStr.Substring(start + noDest.Length);
                start = tempStr.IndexOf(", ");
                if (start > 0)
                {                    
                    tempStr = tempStr.Substring(0, start);
                }
                else
                {
                    tempStr = "";
                }
            }
            return tempStr;
        }

        public static Screen GetScreenByDeviceName(string devName)
        {
            foreach (Screen scr in Screen.AllScreens)
            {
                if (devName.StartsWith(scr.DeviceName))
                {
                    return scr;
                }
            }
            return null;
        }
        #region Device Orientation functions

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
        public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum,
            ref DEVMODE lpDevMode);

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll")]
        public static extern int ChangeDisplaySettings(ref DEVMODE lpDevMode, int dwFlags);

        /// <summary>
        /// Get the screen rotation string for a screen orientation
        /// For some reason, we seem to need to order Landscape and Portrait flip variations differently
        /// </summary>
        /// <param name="so">the screen orientation</param>
        /// <returns>The screen orientation string</returns>
        public static string getRotationString(ScreenOrientation so)
        {
            StringBuilder sb = new StringBuilder();

            switch (so)
            {
                case ScreenOrientation.Angle0: // Landscape
                case ScreenOrientation.Angle180: // Landscape (reversed)
                    sb.Append("Landscape");
                    break;
                case ScreenOrientation.Angle90: // Portrait (clockwise 90)
                case ScreenOrientation.Angle270: // Portrait (clockwise 270, or anti-clockwize 90)
                    sb.Append("Portrait");
                    break;
                default:
                    sb.Append("Orientation Unknown");
                    break;
            }

            switch (so) // Append Flipped states last for sorting..
            {
                case ScreenOrientation.Angle180: // Landscape (reversed)
                case ScreenOrientation.Angle270: // Portrait (clockwise 270, or anti-clockwize 90)
                    sb.Append(" (flipped)");
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Derives the 'device' number from a device name string
        /// </summary>
        /// <param name="deviceStr"></param>
        /// <returns></returns>
        public static string GetDisplayName(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }
            int idx = deviceStr.IndexOf('#');
            if (idx == -1)
            {
                return null;
            }
            deviceStr = deviceStr.Substring(idx+1);
            idx = deviceStr.IndexOf('#');
            if (idx == -1)
            {
                return null;
            }
            string key = deviceStr.Substring(0, idx);
            return key;
        }

        /// <summary>
        /// Derive a 'wisp' compatible device string from the full device string
        /// </summary>
        /// <param name="deviceStr"></param>
        /// <returns></returns>
        public static string GetDisplayUniqueKey(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }
            int idx = deviceStr.IndexOf("UID"); // Start at UID
            if (idx == -1)
            {
                return null;
            }
            int idx2 = deviceStr.IndexOf('#', idx);
            string key = deviceStr.Substring(idx, idx2 - idx);
            return key;
        }

        public static Screen GetScreenByDisplayName(string key)
        {
            if (key == null)
            {
                return null;
            }
            foreach (Screen scr in Screen.AllScreens)
            {
                if (scr.DeviceName.Contains(key))
                {
                    return scr;
                }
            }
            return null;
        }

        public static string getDisplayEDIDName(string displayIDString)
        {
            String caption = null;
            try
            {
                string display = GetDisplayName(displayIDString);
                string code = GetDisplayUniqueKey(displayIDString);
                Microsoft.Win32.RegistryKey lmKey;
                if (OSInfo.Bits.Contains("64-bit"))
                {
                    lmKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
           Microsoft.Win32.RegistryHive.LocalMachine,
           Microsoft.Win32.RegistryView.Registry64);
                }
                else
                {
                    lmKey = Microsoft.Win32.RegistryKey.OpenBaseKey(
           Microsoft.Win32.RegistryHive.LocalMachine,
           Microsoft.Win32.RegistryView.Registry32);
                }

                Microsoft.Win32.RegistryKey enumKey = lmKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\DISPLAY");
                lmKey.Dispose();
                if (enumKey == null)
                {
                    return null;
                }

                int len = 0;

                using (enumKey)
                foreach (string keyName in enumKey.GetSubKeyNames())
                {
                    if (keyName.Contains(display))
                    {
                        using (Microsoft.Win32.RegistryKey displayTypeKey = enumKey.OpenSubKey(keyName))
                        foreach (string subkey in displayTypeKey.GetSubKeyNames())
                        {
                            if (subkey.Contains(code))
                            {
                                Microsoft.Win32.RegistryKey dataKey = displayTypeKey.OpenSubKey(subkey + @"\Device Parameters");

                                bool nameFound = false;
                                if (dataKey != null)
                                {
                                    Byte[] edid = (Byte[])(dataKey.GetValue("EDID"));
                                    dataKey.Dispose();
                                    if (edid != null)
                                    {
                                        System.Char[] cs = new System.Char[45];
                                        int off = 75; //first descriptor
                                        if (edid[off] == 0xfc)
                                        {
                                            for (int n = 0; n < 13 && edid[off + 2 + n] != 0x0a; n++)
                                            {
                                                cs[len++] = (char)edid[off + 2 + n];
                                            }
                                            nameFound = true;
                                        }

                                        off = 93; // second descriptor
                                        if (edid[off] == 0xfc)
                                        {
                                            for (int n = 0; n < 13 && edid[off + 2 + n] != 0x0a; n++)
                                            {
                                                cs[len++] = (char)edid[off + 2 + n];
                                            }
                                            nameFound = true;
                                        }

                                        off = 111; // third descriptor
                                        if (edid[off] == 0xfc)
                                        {
                                            for (int n = 0; n < 13 && edid[off + 2 + n] != 0x0a; n++)
                                            {
                                                cs[len++] = (char)edid[off + 2 + n];
                                            }
                                            nameFound = true;
                                        }
                                        cs[len++] = '\0';

                                        if (nameFound)
                                        {
                                            caption = new string(cs);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if ((caption != null) && (caption.Length > 0) && (len > 0))
                {
                    caption = caption.Substring(0, len - 1);
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
            }
            return caption;
        }

        private static bool GetScreenDEVMODE(string displayName, ref DEVMODE vDevMode)
        {
            if (displayName != null)
            {
                // Ugly hack to enable DLLImport to set pointers
                //we need to allocate outselves so that when the Marshaler creates its UFT16 'buffer' it doesn't over read
                vDevMode.dmDeviceName = new string(new char[32]);
                vDevMode.dmFormName = new string(new char[32]);

                vDevMode.dmSize = (short)Marshal.SizeOf(vDevMode);
                if (DisplayDevices.EnumDisplaySettings(displayName, -1, ref vDevMode))
                {
                    return true;
                }
            }
            return false;
        }


        public static ScreenOrientation GetScreenOrientation(string displayName)
        {
            // Use the Screen DeviceName to query th individual display stats
            ScreenOrientation orientation = SystemInformation.ScreenOrientation;

            if (displayName != null)
            {
                DEVMODE lpDevMode = new DEVMODE();
                if (GetScreenDEVMODE(displayName, ref lpDevMode))
                {
                    orientation = lpDevMode.dmDisplayOrientation;
                }
            }
            return orientation;
        }

        /// <summary>
        /// Gets the DeviceID part of a display device string created above
        /// (the text between "DeviceID=" and the closing bracket)
        /// </summary>
        public static string GetDeviceIDFromDeviceStr(string devicesStr)
        {
            string tempStr = "";
            string noDest = "DeviceID=";
            string endStr = ")";
            int start = devicesStr.IndexOf(noDest);
            if (start > 0)
            {
                tempStr = devicesStr.Substring(start + noDest.Length);
                start = tempStr.IndexOf(endStr);
                tempStr = tempStr.Substring(0, start);
                return tempStr;
            }
            return "";
        }
        
        #endregion

    }
}
