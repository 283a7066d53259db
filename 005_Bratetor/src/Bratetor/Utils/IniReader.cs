/*
 * Reads one INI file, whose path is given at construction, through the Win32 private-profile
 * functions. Key and value reads use a 255-character buffer, and section names are parsed from a
 * block of null-separated bytes. Two static helpers treat backslashes in section names as
 * hierarchy separators.
 */
using System;
using System.Collections; 
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;

namespace Bratetor.Utils
{
    public class IniReader
    {
        public String path;
        
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, 
            int size, string filePath);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNamesA")]
        private static extern int GetPrivateProfileSectionNames(byte[] lpszReturnBuffer, int nSize, string lpFileName);

        public IniReader(string INIPath)
        {
            /* Constructor of class */
            path = INIPath;
        }

        public bool IniKeyExists(string Section, string Key)
        {
            StringBuilder SB = new StringBuilder(255);
            // The call returns the number of characters copied, so a key whose value is empty is
            // reported as absent.
            int i = GetPrivateProfileString(Section, Key, "", SB, 255, path);
            return i > 0;
        }

        public ArrayList IniGetSectionNames()
        {
        ArrayList a = new ArrayList();
        string[] aSections;
        // The API fills this buffer with names, each ended by a null character, and unused bytes
        // stay zero.
        byte[] bByte = new byte[0x6000];
        int x = GetPrivateProfileSectionNames(bByte, bByte.Length, path);
        // Default (ANSI) encoding matches the A entry point used for the call.
        string st = System.Text.Encoding.Default.GetString(bByte);
        aSections = st.Split(new char[] { (char)0 });
        foreach (string section in aSections)
        {
            // Splitting leaves empty entries for the trailing nulls, and those are dropped here.
            if (section != String.Empty)
            a.Add(section);
        }
        return a;
        }

        public string IniReadValue(string Section, string Key)
        {
            StringBuilder SB = new StringBuilder(255);
            // A value longer than the buffer comes back truncated.
            int i = GetPrivateProfileString(Section, Key, "", SB, 255, path);
            String value = SB.ToString();
            // Only the 'rotate' key gets a fallback when it is missing or empty; any other key
            // returns an empty string.
            if ((value.Length == 0) && (Key == "rotate"))
            {
                Console.WriteLine("WARNING: IniReadValue(), Unable to find key 'rotate'. Will assume a value of '0x000000'");
                value = "0x00000000";
            }
            return value;
        }

        /* returns the number of hierarchical levels in this section string */
        public static int IniGetSectionLevel(String s)
        {
            // Example: a\b\c has two backslashes and yields level 3, and a string with none yields
            // 1.
            int level = 1;
            foreach (char c in s)
                if (c == '\\') level++;
            return level;
        }

        /* returns the last field (without backslashes) from this section string */
        public static String IniGetLastField(String s)
        {
            int i = s.LastIndexOf('\\');
            // Example: a\b\c gives c, and a string ending in a backslash gives an empty string.
            if (i < 0) return s;
            return s.Substring(i + 1);
        }
    }
}
