/*
 * Queries and changes the Windows display setup through user32 calls and the registry.
 * GetListOfDisplayDevices walks each adapter and its attached monitors and builds strings of the
 * form "DeviceString (DeviceName=..., DeviceID=...)"; the parsing helpers below cut device names,
 * model parts and UID keys back out of those strings, and MultiDisplaySetup keeps that list.
 * listScreens combines WinForms Screen data with the orientation from EnumDisplaySettings and a
 * monitor name read from the EDID stored in the registry. SetScreenOrientation reads the current
 * mode, finds the matching entry in the driver's mode list, swaps width and height when needed and
 * applies it only after a test pass.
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
    public static class DisplayDevices
    {
        /// <summary>
        /// Special mode indexes for EnumDisplaySettings: -1 reads the mode currently in use and -2
        /// the mode saved in the registry, while non-negative values enumerate the supported modes.
        /// </summary>
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int ENUM_REGISTRY_SETTINGS = -2;

        /// <summary>
        /// Flags for ChangeDisplaySettingsEx; setDisplayMode passes CDS_TEST first and
        /// CDS_UPDATEREGISTRY second, so a mode is stored only after it has been accepted.
        /// </summary>
        private const int CDS_UPDATEREGISTRY = 0x00000001;
        private const int CDS_TEST = 0x00000002;
        private const int CDS_FULLSCREEN = 0x00000004;
        private const int CDS_GLOBAL = 0x00000008;
        private const int CDS_SET_PRIMARY = 0x00000010;
        private const int CDS_RESET = 0x40000000;
        private const int CDS_SETRECT = 0x20000000;
        private const int CDS_NORESET = 0x10000000;

        /// <summary>
        /// Return codes of ChangeDisplaySettingsEx; setDisplayMode treats every value other than
        /// DISP_CHANGE_SUCCESSFUL, DISP_CHANGE_RESTART included, as failure.
        /// </summary>
        private const int DISP_CHANGE_SUCCESSFUL = 0;
        private const int DISP_CHANGE_RESTART = 1;
        private const int DISP_CHANGE_FAILED = -1;
        private const int DISP_CHANGE_BADMODE = -2;
        private const int DISP_CHANGE_NOTUPDATED = -3;
        private const int DISP_CHANGE_BADFLAGS = -4;
        private const int DISP_CHANGE_BADPARAM = -5;

        /// <summary>
        /// Makes EnumDisplayDevices fill DeviceID with the monitor's device interface path, whose
        /// '#'-separated parts GetDisplayName and GetDisplayUniqueKey parse.
        /// </summary>
        private const int EDD_GET_DEVICE_INTERFACE_NAME = 1;

        /// <summary>
        /// With a null device name this enumerates display adapters; with an adapter's DeviceName
        /// it enumerates the monitors on that adapter. It returns false once iDevNum is past the
        /// last entry.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "EnumDisplayDevices")]
        private static extern bool EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);

        /// <summary>
        /// Fills lpDevMode for one mode index or for ENUM_CURRENT_SETTINGS; dmSize must be set
        /// first, and the call returns false past the last supported mode, which is what ends the
        /// loop in getDMbySpecs.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "EnumDisplaySettings")]
        public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        [DllImport("user32.dll", EntryPoint = "ChangeDisplaySettingsEx")]
        public static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, int dwFlags, IntPtr lParam);

        /// <summary>
        /// Builds one ZyScreenData per WinForms screen, in Screen.AllScreens order. The text report
        /// is built only when the caller passes a non-null s, which is then replaced with the
        /// report; pass null to skip it. MultiDisplaySetup.displayList must already be filled,
        /// because the EDID lookup starts from the long device string found there.
        /// </summary>
        public static List<ZyScreenData> listScreens(ref string s)
        {
            StringBuilder report = new StringBuilder("");
            List<ZyScreenData> screens = new List<ZyScreenData>();
            int index = 0;
            foreach (Screen screen in Screen.AllScreens)
            {
                Rectangle bounds = screen.Bounds;
                string position = String.Format("at ({0}, {1})  WxH = {2} x {3}", bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                // Drops the first four characters of the screen's device name, so \\.\DISPLAY1
                // becomes DISPLAY1, the short form searched for in the long device strings.
                ZyScreenData data = new ZyScreenData(screen.DeviceName.Substring(4));
                data.TopLeft = new Point(bounds.Left, bounds.Top);
                data.ScreenSize = new Size(bounds.Width, bounds.Height);
                data.primary = screen.Primary;
                data.rotation = getRotationString(GetScreenOrientation(screen.DeviceName));
                // Picks the first long device string that contains the short name; when none does,
                // the null goes into getDisplayEDIDName, which then returns null for EDID.
                string longName = MultiDisplaySetup.GetLongDisplayStringByName(data.name);
                data.EDID = getDisplayEDIDName(longName);
                if (s != null)
                {
                    report.AppendLine("  " + index.ToString() + " - " + data.name + " - '" + data.EDID + "' " + position + " Primary:" + data.primary.ToString() + " " + data.rotation);
                }
                screens.Add(data);
                index++;
            }
            if (s != null)
            {
                report.AppendLine();
                s = report.ToString();
            }
            return screens;
        }

        /// <summary>
        /// Lists every monitor attached to the desktop, visiting adapters in index order and each
        /// adapter's monitors in index order. Entries for monitors on the primary adapter are
        /// inserted at the front, so they come first, with several such monitors ending up in
        /// reverse order. The 'DeviceName=' and 'DeviceID=' parts of each entry are what
        /// GetDeviceNameFromDisplayDeviceStr, GetDeviceIDFromDeviceStr and the MultiDisplaySetup
        /// lookups read back.
        /// </summary>
        public static List<string> GetListOfDisplayDevices()
        {
            List<string> devices = new List<string>();
            uint adapterIndex = 0;
            DISPLAY_DEVICE adapter = new DISPLAY_DEVICE();
            // cb must hold the struct size before the first call; the same struct is reused for
            // every adapter, so it is set only once.
            adapter.cb = Marshal.SizeOf(adapter);
            while (EnumDisplayDevices(null, adapterIndex, ref adapter, 0))
            {
                uint monitorIndex = 0;
                DISPLAY_DEVICE monitor = new DISPLAY_DEVICE();
                monitor.cb = Marshal.SizeOf(monitor);
                // Passing the adapter's DeviceName switches the enumeration from adapters to the
                // monitors on that adapter.
                while (EnumDisplayDevices(adapter.DeviceName, monitorIndex, ref monitor, EDD_GET_DEVICE_INTERFACE_NAME))
                {
                    // Monitors not attached to the desktop are skipped but still advance
                    // monitorIndex.
                    if (monitor.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
                    {
                        tsLog(String.Format("--- id={0}, DeviceName={1}\n    DeviceString={2}\n    StateFlags={3}    \n\tDeviceID={4}\n    DeviceKey={5}",
                            monitorIndex, monitor.DeviceName, monitor.DeviceString, monitor.StateFlags, monitor.DeviceID, monitor.DeviceKey));
                        string description = monitor.DeviceString + " (DeviceName=" + monitor.DeviceName + ", DeviceID=" + monitor.DeviceID + ")";
                        if (adapter.StateFlags.HasFlag(DisplayDeviceStateFlags.PrimaryDevice))
                        {
                            devices.Insert(0, description);
                        }
                        else
                        {
                            devices.Add(description);
                        }
                    }
                    monitorIndex++;
                }
                adapterIndex++;
            }
            return devices;
        }

        private static void tsLog(string v)
        {
        }

        /// <summary>
        /// Returns the text between 'DeviceName=' and the next ', ', e.g. '\\.\DISPLAY1\Monitor0'
        /// from an entry built by GetListOfDisplayDevices; an empty string comes back when either
        /// marker is missing.
        /// </summary>
        public static string GetDeviceNameFromDisplayDeviceStr(string ddStr)
        {
            string deviceName = "";
            string marker = "DeviceName=";
            int pos = ddStr.IndexOf(marker);
            if (pos > 0)
            {
                deviceName = ddStr.Substring(pos + marker.Length);
                pos = deviceName.IndexOf(", ");
                if (pos > 0)
                {
                    deviceName = deviceName.Substring(0, pos);
                }
                else
                {
                    deviceName = "";
                }
            }
            return deviceName;
        }

        /// <summary>
        /// Matches by prefix, so a monitor name such as \\.\DISPLAY1\Monitor0 finds the screen
        /// named \\.\DISPLAY1; returns null when no screen matches.
        /// </summary>
        public static Screen GetScreenByDeviceName(string devName)
        {
            foreach (Screen screen in Screen.AllScreens)
            {
                if (devName.StartsWith(screen.DeviceName))
                {
                    return screen;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps an orientation to text: 0 and 180 degrees give Landscape, 90 and 270 give Portrait,
        /// and the 180 and 270 cases get ' (flipped)' added, so Angle270 gives 'Portrait
        /// (flipped)'. Values outside the enum give 'Orientation Unknown' with no suffix.
        /// </summary>
        public static string getRotationString(ScreenOrientation so)
        {
            StringBuilder rotation = new StringBuilder();
            switch (so)
            {
                case ScreenOrientation.Angle0:
                case ScreenOrientation.Angle180:
                    rotation.Append("Landscape");
                    break;
                case ScreenOrientation.Angle90:
                case ScreenOrientation.Angle270:
                    rotation.Append("Portrait");
                    break;
                default:
                    rotation.Append("Orientation Unknown");
                    break;
            }
            if (so == ScreenOrientation.Angle180 || so == ScreenOrientation.Angle270)
            {
                rotation.Append(" (flipped)");
            }
            return rotation.ToString();
        }

        /// <summary>
        /// Returns the part between the first and second '#' of a device interface path, so for
        /// a#b#c#d it returns b; this is the model name matched against registry subkeys. Null
        /// input, or fewer than two '#', gives null.
        /// </summary>
        public static string GetDisplayName(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }
            int first = deviceStr.IndexOf('#');
            if (first == -1)
            {
                return null;
            }
            deviceStr = deviceStr.Substring(first + 1);
            int second = deviceStr.IndexOf('#');
            if (second == -1)
            {
                return null;
            }
            return deviceStr.Substring(0, second);
        }

        /// <summary>
        /// Returns the text from the first 'UID' up to the next '#', e.g. 'UID12' from
        /// '...&amp;UID12#...'; it is null when the input is null or contains no 'UID'.
        /// </summary>
        public static string GetDisplayUniqueKey(string deviceStr)
        {
            if (deviceStr == null)
            {
                return null;
            }
            int start = deviceStr.IndexOf("UID");
            if (start == -1)
            {
                return null;
            }
            int end = deviceStr.IndexOf('#', start);
            return deviceStr.Substring(start, end - start);
        }

        /// <summary>
        /// Returns the first screen whose device name contains key, or null for a null key or when
        /// nothing matches.
        /// </summary>
        public static Screen GetScreenByDisplayName(string key)
        {
            if (key == null)
            {
                return null;
            }
            foreach (Screen screen in Screen.AllScreens)
            {
                if (screen.DeviceName.Contains(key))
                {
                    return screen;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the monitor's EDID from HKLM\SYSTEM\CurrentControlSet\Enum\DISPLAY and returns the
        /// monitor name stored in it. The model part from GetDisplayName selects the model subkeys
        /// and the UID key selects the instance subkey, whose Device Parameters value 'EDID' holds
        /// the raw bytes. Any exception, including one caused by a null model or key, is written to
        /// the console, and the value found so far (null if none) is returned.
        /// </summary>
        public static string getDisplayEDIDName(string displayIDString)
        {
            string edidName = null;
            try
            {
                string displayName = GetDisplayName(displayIDString);
                string uniqueKey = GetDisplayUniqueKey(displayIDString);
                RegistryKey baseKey;
                if (OSInfo.Bits.Contains("64-bit"))
                {
                    baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                RegistryKey displayKey = baseKey.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\DISPLAY", false);
                // The base key is only needed to open the DISPLAY subkey, which stays usable after
                // the base key is disposed.
                baseKey.Dispose();
                if (displayKey == null)
                {
                    return null;
                }
                // monitor name descriptors (tag 0xFC) in the EDID detailed timing blocks
                int[] descriptorOffsets = { 75, 93, 111 };
                // length counts the characters collected for the current instance; it is read
                // again after the loops to trim the result.
                int length = 0;
                foreach (string modelName in displayKey.GetSubKeyNames())
                {
                    if (!modelName.Contains(displayName))
                    {
                        continue;
                    }
                    RegistryKey modelKey = displayKey.OpenSubKey(modelName);
                    foreach (string instanceName in modelKey.GetSubKeyNames())
                    {
                        if (!instanceName.Contains(uniqueKey))
                        {
                            continue;
                        }
                        RegistryKey parameters = modelKey.OpenSubKey(instanceName + "\\Device Parameters");
                        bool found = false;
                        if (parameters == null)
                        {
                            continue;
                        }
                        byte[] edid = (byte[])parameters.GetValue("EDID");
                        parameters.Dispose();
                        if (edid == null)
                        {
                            continue;
                        }
                        // Holds three descriptors of up to 13 characters each plus the closing
                        // '\0', which is 40 chars, within 45.
                        char[] nameChars = new char[45];
                        length = 0;
                        foreach (int offset in descriptorOffsets)
                        {
                            if (edid[offset] == 0xFC)
                            {
                                // Copies at most 13 bytes, starting two bytes after the tag byte
                                // and stopping early at a byte of value 10; names from several
                                // 0xFC descriptors are joined.
                                for (int k = 0; k < 13 && edid[offset + 2 + k] != 10; k++)
                                {
                                    nameChars[length++] = (char)edid[offset + 2 + k];
                                }
                                found = true;
                            }
                        }
                        // The '\0' makes length one more than the name, which the Substring after
                        // the loops relies on.
                        nameChars[length++] = '\0';
                        // Only an instance that has a name descriptor ends the instance loop;
                        // otherwise the next matching instance is tried, with length reset.
                        if (found)
                        {
                            edidName = new string(nameChars);
                            break;
                        }
                    }
                    modelKey.Dispose();
                }
                displayKey.Dispose();
                // new string(nameChars) keeps all 45 chars, trailing '\0's included; cutting at
                // length - 1 leaves only the name, e.g. a 6-character name gives length 7 and its
                // first 6 chars are kept.
                if (edidName != null && edidName.Length > 0 && length > 0)
                {
                    edidName = edidName.Substring(0, length - 1);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return edidName;
        }

        /// <summary>
        /// Fills devMode with the mode in use on displayName through ENUM_CURRENT_SETTINGS and
        /// returns whether the call succeeded, or false for a null name. Before the call both name
        /// fields are set to 32 NUL chars and dmSize to the marshalled size.
        /// </summary>
        private static bool GetScreenDEVMODE(string displayName, ref DEVMODE devMode)
        {
            bool found = false;
            if (displayName != null)
            {
                devMode.dmDeviceName = new string(new char[32]);
                devMode.dmFormName = new string(new char[32]);
                devMode.dmSize = (short)Marshal.SizeOf(devMode);
                if (!found)
                {
                    found = EnumDisplaySettings(displayName, ENUM_CURRENT_SETTINGS, ref devMode);
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the orientation from the display's current mode, falling back to
        /// SystemInformation.ScreenOrientation, the primary screen's value, when the name is null
        /// or the mode can't be read.
        /// </summary>
        public static ScreenOrientation GetScreenOrientation(string displayName)
        {
            ScreenOrientation orientation = SystemInformation.ScreenOrientation;
            if (displayName != null)
            {
                DEVMODE devMode = new DEVMODE();
                if (GetScreenDEVMODE(displayName, ref devMode))
                {
                    orientation = devMode.dmDisplayOrientation;
                }
            }
            return orientation;
        }

        /// <summary>
        /// Rotates displayName to so while keeping its current resolution, frequency, flags and
        /// colour depth. The current values are looked up in the mode list with getDMbySpecs, so
        /// the DEVMODE sent comes from the driver's own list. Returns false for a null name, when
        /// no listed mode matches the current one, or when the test or the change fails.
        /// </summary>
        public static bool SetScreenOrientation(string displayName, ScreenOrientation so)
        {
            bool success = false;
            if (displayName != null)
            {
                int width = 0;
                int height = 0;
                int frequency = 0;
                int flags = 0;
                int bitsPerPel = 0;
                DEVMODE current = new DEVMODE();
                getCurrentSettings(displayName, ref current);
                width = current.dmPelsWidth;
                height = current.dmPelsHeight;
                frequency = current.dmDisplayFrequency;
                flags = current.dmDisplayFlags;
                bitsPerPel = current.dmBitsPerPel;
                DEVMODE mode = new DEVMODE();
                if (getDMbySpecs(displayName, width, height, frequency, flags, bitsPerPel, ref mode) == -1)
                {
                    Console.WriteLine("Could not find specified mode");
                }
                else
                {
                    // Angle0 to Angle270 are 0 to 3, so an odd/even mismatch means switching
                    // between landscape and portrait: from Angle0 to Angle90 a 1920x1080 mode is
                    // sent as 1080x1920, while Angle0 to Angle180 keeps the size.
                    if (((int)current.dmDisplayOrientation % 2) != ((int)so % 2))
                    {
                        mode.dmPelsWidth = height;
                        mode.dmPelsHeight = width;
                    }
                    mode.dmDisplayOrientation = so;
                    if (setDisplayMode(displayName, ref mode))
                    {
                        success = true;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Applies DM in two steps: CDS_TEST only checks whether the mode would work, and only when
        /// that returns DISP_CHANGE_SUCCESSFUL is it applied with CDS_UPDATEREGISTRY, so the mode
        /// is also kept in the registry.
        /// </summary>
        private static bool setDisplayMode(string displayName, ref DEVMODE DM)
        {
            bool success = false;
            int result = ChangeDisplaySettingsEx(displayName, ref DM, IntPtr.Zero, CDS_TEST, IntPtr.Zero);
            if (result == DISP_CHANGE_SUCCESSFUL)
            {
                result = ChangeDisplaySettingsEx(displayName, ref DM, IntPtr.Zero, CDS_UPDATEREGISTRY, IntPtr.Zero);
                if (result == DISP_CHANGE_SUCCESSFUL)
                {
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Finds the first mode index whose width, height, frequency, display flags and bits per
        /// pixel equal W, H, F, G and B, where -1 matches anything, and loads that mode into DM.
        /// Returns that index, or -1 with DM holding the current settings when no mode matches.
        /// </summary>
        private static int getDMbySpecs(string displayName, int W, int H, int F, int G, int B, ref DEVMODE DM)
        {
            DM.dmSize = (short)Marshal.SizeOf(DM);
            DEVMODE candidate = new DEVMODE();
            candidate.dmSize = (short)Marshal.SizeOf(candidate);
            int modeIndex = 0;
            while (EnumDisplaySettings(displayName, modeIndex, ref candidate))
            {
                if ((W == -1 || W == candidate.dmPelsWidth) &&
                    (H == -1 || H == candidate.dmPelsHeight) &&
                    (F == -1 || F == candidate.dmDisplayFrequency) &&
                    (G == -1 || G == candidate.dmDisplayFlags) &&
                    (B == -1 || B == candidate.dmBitsPerPel))
                {
                    break;
                }
                modeIndex++;
            }
            // After a match modeIndex points at it; without one the loop stopped at the first
            // index EnumDisplaySettings rejects, so this re-read fails: with modes 0 to 5 and no
            // match, index 6 fails and -1 is returned.
            if (!EnumDisplaySettings(displayName, modeIndex, ref DM))
            {
                modeIndex = -1;
                getCurrentSettings(displayName, ref DM);
            }
            return modeIndex;
        }

        /// <summary>
        /// Replaces dm with a fresh DEVMODE, sets its size and reads the current mode of
        /// displayName into it.
        /// </summary>
        private static void getCurrentSettings(string displayName, ref DEVMODE dm)
        {
            dm = new DEVMODE();
            dm.dmSize = (short)Marshal.SizeOf(dm);
            EnumDisplaySettings(displayName, ENUM_CURRENT_SETTINGS, ref dm);
        }

        /// <summary>
        /// Returns the text between 'DeviceID=' and the next ')' in an entry from
        /// GetListOfDisplayDevices, or an empty string when 'DeviceID=' is not found.
        /// </summary>
        public static string GetDeviceIDFromDeviceStr(string devicesStr)
        {
            string marker = "DeviceID=";
            int pos = devicesStr.IndexOf(marker);
            if (pos > 0)
            {
                string rest = devicesStr.Substring(pos + marker.Length);
                marker = ")";
                pos = rest.IndexOf(marker);
                return rest.Substring(0, pos);
            }
            return "";
        }

        /// <summary>
        /// Per-screen data assembled by listScreens: short device name, orientation text, EDID
        /// name, desktop position and size. Position and size are kept as separate ints and exposed
        /// both as Point/Size pairs and as read-only X, y, Width and Height; rotation and EDID
        /// start as '?' until set.
        /// </summary>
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
        /// Managed layout of the Win32 DISPLAY_DEVICE struct; the field order and fixed string
        /// sizes must stay as they are for the call to fill it. With no CharSet on the imports the
        /// strings are marshalled as single-byte characters, which Marshal.SizeOf reflects when cb
        /// is set.
        /// </summary>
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

        /// <summary>
        /// Values of DISPLAY_DEVICE.StateFlags; GetListOfDisplayDevices tests AttachedToDesktop on
        /// monitors and PrimaryDevice on adapters.
        /// </summary>
        [Flags]
        private enum DisplayDeviceStateFlags : int
        {
            AttachedToDesktop = 0x1,
            MultiDriver = 0x2,
            PrimaryDevice = 0x4,
            MirroringDriver = 0x8,
            VGACompatible = 0x10,
            Removable = 0x20,
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000,
        }
    }
}
