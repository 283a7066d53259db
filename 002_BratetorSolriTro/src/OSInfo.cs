using System;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Name, edition, service pack, version and word size of the operating system the program runs on.
    /// </summary>
    public static class OSInfo
    {
        public static string Name
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT ? "Windows" : Environment.OSVersion.Platform.ToString(); }
        }

        /// <summary>
        /// The edition Windows records (EditionID, e.g. "Professional"); empty where the system records none.
        /// </summary>
        public static string Edition
        {
            get
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                    return key?.GetValue("EditionID") as string ?? "";
            }
        }

        public static string ServicePack
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        public static Version Version
        {
            get { return Environment.OSVersion.Version; }
        }

        public static int BuildVersion
        {
            get { return Environment.OSVersion.Version.Build; }
        }

        public static string Bits
        {
            get { return Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit"; }
        }
    }
}
