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

        public static string Edition
        {
            get { return ""; }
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
