/*
 * Reads the position, size, orientation and monitor name of each attached screen, and can rotate a
 * display, through the Win32 display APIs. listScreens turns Screen.AllScreens into ZyScreenData
 * records. It finds each monitor name in the EDID stored in the registry, using the long device
 * string held in MultiDisplaySetup.displayList, so GetListOfDisplayDevices must fill that list
 * first. The string helpers cut DeviceName, DeviceID, the '#'-delimited product code and the UID
 * token out of those strings. SetScreenOrientation finds the driver mode matching the current one,
 * swaps width and height for a portrait/landscape change, and applies it after a test call
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Class contains methods and process to control displays ability to rotate, and identify specific displays
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public static class DisplayDevices
    {
        /// <summary>
        /// Snapshot of one screen as listScreens fills it: bounds from Screen.Bounds, the primary
        /// flag, a readable rotation and the monitor name read from EDID. The constructor puts "?"
        /// in both strings and zeros elsewhere, so a record that has not been filled yet can be
        /// recognised.
        /// </summary>
        public class ZyScreenData
        {
            /// <summary>
            /// listScreens stores Screen.DeviceName here minus its first four characters, so
            /// \\.\DISPLAY1 becomes DISPLAY1, the form GetLongDisplayStringByName searches for.
            /// </summary>
            public string name;     // Display name string IE //./DISPLAY1
            /// <summary>
            /// Text produced by getRotationString, such as "Portrait (flipped)"; stays "?" until
            /// set.
            /// </summary>
            public string rotation;
            /// <summary>
            /// Set from getDisplayEDIDName, so the "?" default is replaced by null when no monitor
            /// name is found.
            /// </summary>
            private string edid;

            private int width;      // Screen size
            private int height;
            /// <summary>
            /// Screen.Bounds gives virtual-desktop coordinates, so a screen left of or above the
            /// primary one has negative values here.
            /// </summary>
            private int desktopX;   // Top, Left
            private int desktopY;

            public bool primary;

            public ZyScreenData(string n)
            {
                name = n;
                rotation = "?";
                width = height = 0;
                desktopX = desktopY = 0;
                primary = false;
                edid = "?";
            }

            /// <summary>
            /// Sets both coordinates together; X and y below are read-only views of the same two
            /// fields.
            /// </summary>
            public Point TopLeft
            {
                get { return new Point(desktopX, desktopY); }
                set
                {
                    desktopX = value.X;
                    desktopY = value.Y;
                }
            }

            public int X
            {
                get { return desktopX; }
            }

            public int y
            {
                get { return desktopY; }
            }

            /// <summary>
            /// The setter splits the Size into the separate fields that Width and Height return.
            /// </summary>
            public Size ScreenSize
            {
                get { return new Size(width, height); }
                set
                {
                    width = value.Width;
                    height = value.Height;
                }
            }

            public int Width
            {
                get { return width; }
            }

            public int Height
            {
                get { return height; }
            }

            public string EDID
            {
                get { return edid; }
                set { edid = value; }
            }
        }

        /// <summary>
        /// Sub-Function that returns DEVMODE structure
        /// </summary>
        [DllImport("user32.dll")]
        // ReSharper disable once InconsistentNaming
        public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        /// <summary>
        /// Used twice in GetListOfDisplayDevices: with a null lpDevice to walk the adapters, then
        /// with an adapter name to walk that adapter's monitors. It returns false once the index
        /// passes the last device.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        /// <summary>
        /// iModeNum values for EnumDisplaySettings: -1 reads the mode in use and -2 the one stored
        /// in the registry. Non-negative numbers walk the driver's mode list, as getDMbySpecs does.
        /// </summary>
        const int ENUM_CURRENT_SETTINGS = -1;
        const int ENUM_REGISTRY_SETTINGS = -2;
        /// <summary>
        /// dwFlags for ChangeDisplaySettingsEx. setDisplayMode uses CDS_TEST to check a mode and
        /// CDS_UPDATEREGISTRY to apply it and store it.
        /// </summary>
        const int CDS_UPDATEREGISTRY = 0x00000001;
        const int CDS_TEST = 0x00000002;
        const int CDS_FULLSCREEN = 0x00000004;
        const int CDS_GLOBAL = 0x00000008;
        const int CDS_SET_PRIMARY = 0x00000010;
        const int CDS_RESET = 0x40000000;
        const int CDS_SETRECT = 0x20000000;
        const int CDS_NORESET = 0x10000000;

        /// <summary>
        /// Results returned by ChangeDisplaySettingsEx; setDisplayMode reports true only for
        /// DISP_CHANGE_SUCCESSFUL.
        /// </summary>
        const int DISP_CHANGE_SUCCESSFUL = 0;
        const int DISP_CHANGE_RESTART = 1;
        const int DISP_CHANGE_FAILED = -1;
        const int DISP_CHANGE_BADMODE = -2;
        const int DISP_CHANGE_NOTUPDATED = -3;
        const int DISP_CHANGE_BADFLAGS = -4;
        const int DISP_CHANGE_BADPARAM = -5;

        /// <summary>
        /// Makes EnumDisplayDevices fill DeviceID with the monitor's device interface path, the
        /// '#'-separated form that GetDisplayName and GetDisplayUniqueKey parse.
        /// </summary>
        private const Int32 EDD_GET_DEVICE_INTERFACE_NAME = 0x00000001;
        
        /// <summary>
        /// Method is used to list all screens available to the grpahics adapter
        /// </summary>
        /// <param name="s">If no null, s will contain a textual description of the Displays</param>
        public static List<ZyScreenData> listScreens(ref String s)
        {
            // The caller opts in to the description by passing any non-null string, even an empty
            // one. Its old contents are replaced, not appended to, and passing null leaves s null.
            StringBuilder log = new StringBuilder("");
            List<ZyScreenData> l = new List<ZyScreenData>();

            // Index printed at the start of each log line, counting from 0 in Screen.AllScreens
            // order.
            int n = 0;
            foreach (Screen scr in Screen.AllScreens)
            {
                Rectangle r = scr.Bounds;
                string WxH = string.Format("at ({0}, {1})  WxH = {2} x {3}", r.Left, r.Top, r.Width, r.Height);
                ZyScreenData d = new ZyScreenData(scr.DeviceName.Substring(4));
                d.TopLeft = new Point(r.Left, r.Top);
                d.ScreenSize = new Size(r.Width, r.Height);
                d.primary = scr.Primary;
                // Orientation comes from each screen's current DEVMODE. If that read fails,
                // GetScreenOrientation falls back to SystemInformation.ScreenOrientation.
                d.rotation = getRotationString(GetScreenOrientation(scr.DeviceName));
            
                // Returns the first displayList entry containing the name, e.g. DISPLAY1 matches
                // an entry holding DeviceName=\\.\DISPLAY1\Monitor0. A null result gives a null
                // EDID.
                string ddStr = MultiDisplaySetup.GetLongDisplayStringByName(d.name);
                d.EDID = getDisplayEDIDName(ddStr);
                if (s != null)
                {
                    log.AppendLine("  " + n + " - " + d.name + " - '" + d.EDID + "' " + WxH + " Primary:" + d.primary + " " + d.rotation);
                }
                l.Add(d);
                n++;
            }

            // The trailing blank line is added only when the caller opted in.
            if (s != null)
            {
                log.AppendLine();
                s = log.ToString();
            }

            return l;
        }

        /// <summary>
        /// Returns list of available display devices
        /// </summary>
        public static List<String> GetListOfDisplayDevices()
        {
            // Each entry has the form "DeviceString (DeviceName=..., DeviceID=...)", which
            // GetDeviceNameFromDisplayDeviceStr and GetDeviceIDFromDeviceStr cut apart again.
            List<String> ddList = new List<string>();

            uint devNum = 0;
            DISPLAY_DEVICE dispDevice = new DISPLAY_DEVICE();
            // EnumDisplayDevices needs cb to hold the structure size before the call. The same
            // struct is reused on every iteration, so cb is set once.
            dispDevice.cb = Marshal.SizeOf(dispDevice);
            while (EnumDisplayDevices(null, devNum, ref dispDevice, 0))
            {
                uint monNum = 0;
                DISPLAY_DEVICE monDevice = new DISPLAY_DEVICE();
                monDevice.cb = Marshal.SizeOf(monDevice);
                // Walks the monitors of the current adapter by index; the flag makes DeviceID the
                // interface path rather than a hardware ID.
                while (EnumDisplayDevices(dispDevice.DeviceName, monNum, ref monDevice, EDD_GET_DEVICE_INTERFACE_NAME))
                {
                    // A monitor not attached to the desktop adds no entry but still advances
                    // monNum.
                    if (monDevice.StateFlags.HasFlag(
                        DisplayDeviceStateFlags.AttachedToDesktop))
                    {
                        tsLog(string.Format("--- id={0}, DeviceName={1}\n    DeviceString={2}\n    StateFlags={3}    \n\tDeviceID={4}\n    DeviceKey={5}", monNum, monDevice.DeviceName, monDevice.DeviceString, monDevice.StateFlags, monDevice.DeviceID, monDevice.DeviceKey));
                        String s = monDevice.DeviceString + " (DeviceName=" + monDevice.DeviceName + ", DeviceID=" + monDevice.DeviceID + ")";
                        // The primary flag is tested on the adapter, not on the monitor, so every
                        // monitor of the primary adapter is inserted at index 0. With two such
                        // monitors, the later one ends up first.
                        if (dispDevice.StateFlags.HasFlag(DisplayDeviceStateFlags.PrimaryDevice))         // Make the primary come first.
                        {
                            ddList.Insert(0, s);
                        }
                        else
                        {
                            ddList.Add(s);
                        }
                    }
                    monNum++;
                }
                devNum++;
            }
            return ddList;
        }

        private static void tsLog(string v)
        {
        }

        /// <summary>
        /// Parse the DisplayDevice string in order to return the DeviceName element
        /// </summary>
        public static string GetDeviceNameFromDisplayDeviceStr(string ddStr)
        {
            // Returns the text between "DeviceName=" and the next ", ". For example, "Monitor A
            // (DeviceName=\\.\DISPLAY2\Monitor0, DeviceID=...)" gives \\.\DISPLAY2\Monitor0.
            string rs = "";
            string match = "DeviceName=";

            int spot = ddStr.IndexOf(match);
            // The test is > 0, so a tag at index 0 counts as absent; absent tag or no following ",
            // " both return an empty string.
            if (spot > 0)
            {
                rs = ddStr.Substring(spot + match.Length);
                spot = rs.IndexOf(", ");
                if (spot > 0)
                {
                    rs = rs.Substring(0, spot);
                } else
                {
                    rs = "";
                }
            }

            return rs;
        }

        /// <summary>
        /// Method will fetch a display by the supplied device name.
        /// Arguments
        /// 1. devName - Device Name - usually in format of \\.\DISPLAY1
        /// 2. Returns - A Screen object if found, otherwise null
        /// </summary>
        public static Screen GetScreenByDeviceName(string devName)
        {
            // Prefix test, so a monitor name like \\.\DISPLAY1\Monitor0 matches the screen
            // \\.\DISPLAY1. The first prefix in Screen.AllScreens order wins, and null means
            // nothing matched.
            foreach (Screen scr in Screen.AllScreens)
            {
                if (devName.StartsWith(scr.DeviceName))
                {
                    return scr;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a ScreenOrientation value into a readable rotation string
        /// </summary>
        public static String getRotationString(ScreenOrientation so)
        {
            StringBuilder sb = new StringBuilder();

            // Angle90 and Angle270 read as portrait, Angle0 and Angle180 as landscape, anything
            // else as unknown.
            switch (so)
            {
                case ScreenOrientation.Angle270:
                case ScreenOrientation.Angle90:
                    sb.Append("Portrait");
                    break;

                case ScreenOrientation.Angle0:
                case ScreenOrientation.Angle180:
                    sb.Append("Landscape");
                    break;

                default:
                    sb.Append("Orientation Unknown");
                    break;
            }

            // The 180 and 270 degree cases get a suffix: Angle270 gives "Portrait (flipped)" and
            // Angle180 gives "Landscape (flipped)".
            if (so == ScreenOrientation.Angle180 || so == ScreenOrientation.Angle270)
            {
                sb.Append(" (flipped)");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Method accepts a deviceString (which usually contains a #'s) and removes the required string for most functional purposes
        ///     returning the msiddd0000 device name
        /// </summary>
        public static string GetDisplayName(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }

            // Returns the text between the first and second '#', e.g.
            // \\?\DISPLAY#ABC1234#5&...#{...} gives ABC1234. Null input or fewer than two '#'
            // gives null.
            int spot = deviceStr.IndexOf('#');
            if (spot == -1)
            {
                return null;
            }

            deviceStr = deviceStr.Substring(spot + 1);
            int spot2 = deviceStr.IndexOf('#');
            if (spot2 == -1)
            {
                return null;
            }

            return deviceStr.Substring(0, spot2);
        }

        /// <summary>
        /// Returns the text from the first "UID" up to the next '#', e.g.
        /// ...&amp;0&amp;UID4352#{...} gives UID4352; null input or no "UID" gives null.
        /// getDisplayEDIDName matches this token against registry instance key names.
        /// </summary>
        public static string GetDisplayUniqueKey(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }

            int spot = deviceStr.IndexOf("UID");
            if (spot == -1)
            {
                return null;
            }

            int spot2 = deviceStr.IndexOf('#', spot);

            var rs = deviceStr.Substring(spot, spot2 - spot);
            return rs;
        }

        /// <summary>
        /// Returns the screen object with the appropriate display key (UID4352)
        /// </summary>
        public static Screen GetScreenByDisplayName(string key)
        {
            if (key == null)
            {
                return null;
            }

            // Substring test against Screen.DeviceName; the first match in Screen.AllScreens order
            // wins, otherwise null.
            foreach (Screen scr in Screen.AllScreens)
            {
                if (scr.DeviceName.Contains(key))
                {
                    return scr;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the EDID Name of a display
        /// </summary>
        public static string getDisplayEDIDName(string displayIDString)
        {
            // Stays null unless a monitor name is found. Once it is set, the remaining product
            // keys are skipped.
            string rs = null;
            
            try
            {
                // Both parts come from the same interface path: the product code between the first
                // two '#' and the UID token. If either is null, a Contains call below throws
                // ArgumentNullException, and the catch turns that into a null result.
                string deviceName = GetDisplayName(displayIDString);
                string UID = GetDisplayUniqueKey(displayIDString);

                RegistryKey localKey;
                // OSInfo.Bits decides whether the 64-bit or the 32-bit registry view of
                // HKEY_LOCAL_MACHINE is opened.
                if (OSInfo.Bits.Contains("64-bit"))
                {
                    localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                } else
                {
                    localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                // Under Enum\DISPLAY each subkey is named after a monitor product and holds one
                // subkey per device instance. A missing key returns null at once.
                RegistryKey key = localKey.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\DISPLAY", false);
                if (key == null)
                {
                    return null;
                }
                // Declared outside the loops so the trim after the search can use the count left
                // by the last copy.
                int i = 0;
                foreach (string productCode in key.GetSubKeyNames())
                {
                    if (rs == null && productCode.Contains(deviceName))
                    {
                        RegistryKey productKey = key.OpenSubKey(productCode);
                        foreach(string serialCode in productKey.GetSubKeyNames())
                        {
                            // The UID token picks out the one instance among several monitors of
                            // the same product.
                            if (serialCode.Contains(UID))
                            {
                                // Get a reference to the Device Parameters key using the InstanceName string from within the device registry.
                                RegistryKey deviceParameters = productKey.OpenSubKey(serialCode + @"\Device Parameters");
                                bool found = false;
                                if (deviceParameters != null)
                                {
                                    // EDID is read as a raw byte array; if the value is missing,
                                    // this instance is skipped.
                                    byte[] edidArray = (byte[])deviceParameters.GetValue("EDID");
                                    if (edidArray != null)
                                    {
                                        // The FriendlyName object is part of a 128-byte collection of objects surrounding the EDID byte string
                                        //  Each object is eighteen bytes in length and there are four object slots available.
                                        char[] deviceFriendlyName = new char[45];
                                        // Reset per instance so characters copied from an earlier
                                        // candidate are not counted.
                                        i = 0;
                                        //  The first object starts seventy fifth byte (counting from zero) of the registry STRING.
                                        int EDIDOffset = 75;
                                        //  Look for a string containing the FriendlyName EDID tag (0xfc)
                                        if (252 == edidArray[EDIDOffset])
                                        {
                                            //  The first two bytes are the tag and an undefined byte.
                                            //  The string occupies the remaining thirteen bytes.
                                            //  The end of the string is signified by an 0x0a
                                            for (int j = 0; j < 13 && edidArray[EDIDOffset + 2 + j] != 0x0a; j++)
                                            {
                                                deviceFriendlyName[i++] = (char)edidArray[EDIDOffset + 2 + j];
                                            }
                                            // Copying stops after 13 bytes or at 0x0a, so a
                                            // 13-character name with no terminator is taken whole.
                                            found = true;
                                        }
                                        //  The string could be in any of the four available slots depending on the number of
                                        //  Detailed Timing Descriptors reported by the device
                                        //  Shift the offset to the second slot and repeat
                                        EDIDOffset = 93;
                                        // Every tagged slot is appended to the same buffer at the
                                        // current i, so two slots carrying the name tag give their
                                        // texts joined together.
                                        if (252 == edidArray[EDIDOffset])
                                        {
                                            for (int j = 0; j < 13 && edidArray[EDIDOffset + 2 + j] != 0x0a; j++)
                                            {
                                                deviceFriendlyName[i++] = (char)edidArray[EDIDOffset + 2 + j];
                                            }
                                            found = true;
                                        }
                                        // Third slot...
                                        EDIDOffset = 111;
                                        if (252 == edidArray[EDIDOffset])
                                        {
                                            for (int j = 0; j < 13 && edidArray[EDIDOffset + 2 + j] != 0x0a; j++)
                                            {
                                                deviceFriendlyName[i++] = (char)edidArray[EDIDOffset + 2 + j];
                                            }
                                            found = true;
                                        }

                                        // The null written here leaves i one past the copied text.
                                        // 45 chars leaves room for three 13-character slots plus
                                        // this one.
                                        deviceFriendlyName[i++] = (char)0x00;


                                        // new string keeps all 45 chars, including the trailing
                                        // nulls, and the trim below cuts them off. break leaves
                                        // only the instance loop.
                                        if (found)
                                        {
                                            rs = new string(deviceFriendlyName);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // i-1 is the number of name characters: a name "ABC" leaves i at 4 after the null,
                // so Substring(0, 3) gives "ABC".
                if (rs != null && rs.Length > 0 && i > 0)
                {
                    rs = rs.Substring(0, i-1);
                }
            }
            catch (Exception e)
            {
                // Any exception is written to the console, and rs is returned as it stood,
                // normally null.
                Console.WriteLine(e);
            }

            return rs;
        }

        private static bool GetScreenDEVMODE(string displayName, ref DEVMODE devMode)
        {
            bool result = false;

            if (displayName != null)
            {
                // The two fixed-length string fields get 32-character values before the struct is
                // marshalled.
                devMode.dmDeviceName = new String(new char[32]);
                devMode.dmFormName = new String(new char[32]);
                // dmSize must hold the structure size so EnumDisplaySettings knows which DEVMODE
                // layout it was given.
                devMode.dmSize = (short)Marshal.SizeOf(devMode);
                if (!result)
                {
                    // ENUM_CURRENT_SETTINGS reads the mode in use. The method returns false for a
                    // null name or a failed call.
                    result = EnumDisplaySettings((displayName), ENUM_CURRENT_SETTINGS, ref devMode);
                }
            }

            return result;
        }

        /// <summary>
        /// Method will attempt to return a screen orientation, provided a display
        /// </summary>
        public static ScreenOrientation GetScreenOrientation(string displayName)
        {
            // SystemInformation.ScreenOrientation describes the primary display, so a null name or
            // failed read yields the primary's orientation rather than an error.
            ScreenOrientation rs = SystemInformation.ScreenOrientation;

            if (displayName != null)
            {
                DEVMODE devMode = new DEVMODE();
                if (GetScreenDEVMODE(displayName, ref devMode))
                {
                    rs = devMode.dmDisplayOrientation;
                }
            }

            return rs;
        }

        /// <summary>
        /// Sets an orientation of a given display adapter
        /// </summary>
        public static bool SetScreenOrientation(string displayName, ScreenOrientation so)
        {
            bool rs = false;

            if (displayName != null)
            {
                int cW = 0;
                int cH = 0;
                int cF = 0;
                int cG = 0;
                int cB = 0;
                // Get current settings
                DEVMODE d = new DEVMODE();
                // The current mode supplies the width, height, refresh rate, display flags and
                // colour depth to search for.
                getCurrentSettings(displayName, ref d);
                cW = d.dmPelsWidth;
                cH = d.dmPelsHeight;
                cF = d.dmDisplayFrequency;
                cG = d.dmDisplayFlags;
                cB = d.dmBitsPerPel;

                // Get a close display mode (depth and hz match) - return -1 if not availbale
                DEVMODE DM = new DEVMODE();
                // getDMbySpecs copies into DM the first listed mode whose five values all match.
                // On -1 nothing is changed and false is returned.
                if (getDMbySpecs(displayName, cW, cH, cF, cG, cB, ref DM) == -1)
                {
                    Console.WriteLine("Could not find specified mode");
                } else
                {
                    // ScreenOrientation values 0 to 3 go in 90-degree steps, so parity tells
                    // portrait from landscape. Angle0 (0) to Angle90 (1) turns 1920x1080 into
                    // 1080x1920, while Angle0 to Angle180 keeps the size.
                    bool swap = ((int)d.dmDisplayOrientation % 2) != ((int)so % 2);
                    DM.dmPelsWidth = swap ? cH : cW;
                    DM.dmPelsHeight = swap ? cW : cH;
                    DM.dmDisplayOrientation = so;
                    // true only when both the test call and the applying call report success.
                    if (setDisplayMode(displayName, ref DM))
                    {
                        rs = true;
                    }
                }
            }

            return rs;
        }

        private static bool setDisplayMode(string displayName, ref DEVMODE DM)
        {
            bool rs = false;
            // A CDS_TEST call first checks that the driver accepts the mode without changing
            // anything. Only on success is the mode applied with CDS_UPDATEREGISTRY, which also
            // stores it.
            int ret = ChangeDisplaySettingsEx(displayName, ref DM, IntPtr.Zero, CDS_TEST, IntPtr.Zero);

            switch (ret)
            {
                case DISP_CHANGE_SUCCESSFUL:
                    ret = ChangeDisplaySettingsEx(displayName, ref DM, IntPtr.Zero, CDS_UPDATEREGISTRY, IntPtr.Zero);
                    if (ret == DISP_CHANGE_SUCCESSFUL)
                    {
                        rs = true;
                    }
                    break;
                // Every other result, DISP_CHANGE_RESTART included, leaves rs false.
                case DISP_CHANGE_RESTART:
                    {
                        break;
                    }
                case DISP_CHANGE_BADPARAM:
                    {
                        break;
                    }
                case DISP_CHANGE_BADFLAGS:
                    {
                        break;
                    }
                case DISP_CHANGE_NOTUPDATED:
                    {
                        break;
                    }
                case DISP_CHANGE_BADMODE:
                    {
                        break;
                    }
                case DISP_CHANGE_FAILED:
                    {
                        break;
                    }
            }


            return rs;
        }

        /// <summary>
        /// Returns one of the DISP_CHANGE_ values; this class always passes IntPtr.Zero for hwnd
        /// and lParam.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, int dwFlags, IntPtr lParam);

        /// <summary>
        /// Walks the driver's mode list by index and returns the index of the first mode whose
        /// width, height, frequency, flags and bit depth equal the arguments; -1 in any argument
        /// matches anything. DM receives that mode, or the current settings with a -1 result when
        /// none matches.
        /// </summary>
        private static int getDMbySpecs(string displayName, int W, int H, int F, int G, int B, ref DEVMODE DM)
        {
            DM.dmSize = (short)Marshal.SizeOf(DM);

            DEVMODE DM2 = new DEVMODE();
            DM2.dmSize = (short)Marshal.SizeOf(DM2);
            int modeNum;
            // Ends either on a match or when EnumDisplaySettings fails one past the last mode,
            // leaving modeNum at that index.
            for (modeNum = 0; EnumDisplaySettings(displayName, modeNum, ref DM2); modeNum++)
            {
                if (!(W == -1 || W == DM2.dmPelsWidth)) continue;
                if (!(H == -1 || H == DM2.dmPelsHeight)) continue;
                if (!(F == -1 || F == DM2.dmDisplayFrequency)) continue;
                if (!(G == -1 || G == DM2.dmDisplayFlags)) continue;
                if (!(B == -1 || B == DM2.dmBitsPerPel)) continue;
                break;
            }
            // Reads the chosen mode into DM. This fails only when modeNum is past the end, meaning
            // nothing matched.
            if (!EnumDisplaySettings(displayName, modeNum, ref DM))
            {
                modeNum = -1;
                getCurrentSettings(displayName, ref DM);
            }
            return modeNum;
        }

        private static void getCurrentSettings(string displayName, ref DEVMODE dm)
        {
            // Replaces dm entirely, so anything the caller put in it is lost. The read's result is
            // ignored, so a failed read leaves default fields apart from dmSize.
            dm = new DEVMODE();
            dm.dmSize = (short)Marshal.SizeOf(dm);
            EnumDisplaySettings(displayName, ENUM_CURRENT_SETTINGS, ref dm);
        }

        /// <summary>
        /// Method retrieves DeviceID portion from device string arguments
        ///  1. devicesStr - Device string from EnumDisplayDevices()
        /// </summary>
        public static string GetDeviceIDFromDeviceStr(string devicesStr)
        {
            // Returns the text between "DeviceID=" and the next ')', the closing parenthesis
            // GetListOfDisplayDevices puts at the end of each entry. No tag, or a tag at index 0,
            // gives an empty string.
            string rs = "";
            string search = "DeviceID=";
            int spot = devicesStr.IndexOf(search);
            if (spot > 0)
            {
                string foo = devicesStr.Substring(spot + search.Length);
                search = ")";
                spot = foo.IndexOf(search);
                rs = foo.Substring(0, spot);
            }

            return rs;
        }

        /// <summary>
        /// Bit values of DISPLAY_DEVICE.StateFlags, tested with HasFlag in GetListOfDisplayDevices.
        /// </summary>
        [Flags]
        private enum DisplayDeviceStateFlags : int
        {
            /// <summary>The device is part of the desktop.</summary>
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            /// <summary>The device is the primary desktop device.</summary>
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
            Disconnect = 0x2000000,
        }

        /// <summary>
        /// Managed copy of the Win32 DISPLAY_DEVICE. Field order, the U4 fields and the 32 and 128
        /// character string sizes must match it, since cb is computed from this layout. Ansi
        /// strings suit the ANSI EnumDisplayDevices that the default DllImport character set
        /// selects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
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

    }
}
