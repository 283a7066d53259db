/*
 * Reads Windows INI files through the kernel32 profile functions, using the path given at
 * construction for every call. It also provides string helpers for backslash-separated section
 * names and for simple key/value text files. Section names come back as one null-separated byte
 * block, which is decoded and split. Values come back through a 255-character StringBuilder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Bratetor.SolriTro
{
    public class IniReader
    {
        public string path;

        // buffer size options: 32768 or 65535 or 22768
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNamesA")]
        private static extern int GetPrivateProfileSectionNames(byte[] lpszReturnBuffer, int nSize, string lpFileName); // Read the section names of an INI File

        public IniReader(string filePath)
        {
            path= filePath;
        }

        public bool IniKeyExists(string Section, string Key)
        {
            StringBuilder stringBuilder = new StringBuilder(255);
            // With the empty default, a missing key returns length 0. A key that is present but
            // has an empty value also returns 0, so both count as absent.
            int num = GetPrivateProfileString(Section, Key, "", stringBuilder, 255, path);
            bool flag = false;
            if (num > 0)
            {
                flag = true;
            }
            return flag;
        }

        public ArrayList IniGetSectionNames()
        {
            var sectionNames= new ArrayList();

            // Read up to 24Kb
            byte[] bytes = new Byte[24576]; 
            // The ANSI entry point fills the buffer with names separated by nulls and leaves the
            // unused rest zero. The split therefore yields many empty strings, which the loop
            // drops.
            GetPrivateProfileSectionNames(bytes, bytes.Length, path);

            // Convert the buffer into strings
            var names = Encoding.Default.GetString(bytes).Split('\0');

            // add strings to list
            foreach (String s in names){
                if (s!= String.Empty){
                    sectionNames.Add(s);
                }
            }

            return sectionNames;
        }

        public string IniReadValue(string Section, string Key)
        {
            // buffer size options: 32768 or 65535 or 22768
            StringBuilder retVal = new StringBuilder(255); 
            GetPrivateProfileString(Section, Key, "", retVal, 255, path);

            string s= retVal.ToString();

            // Only the key 'rotate' gets a fallback: an empty result becomes "0x00000000". Every
            // other missing key returns an empty string.
            if (s.Length==0 && Key=="rotate"){
                Console.WriteLine("WARNING: IniReadValue(), Unable to find key 'rotate'. Will assume a value of '0x000000'");
                s= "0x00000000";
            }

            return s;
        }


        /*\
        * Return the number of fields separated by '\'
        * return 1 if no '\'
        \*/
        public static int IniGetSectionLevel(string s){
            // Example: "A\B\C" has two backslashes and returns 3; an empty string returns 1.
            int count= 1;
            string sIn= s;

            for (int i=0; i<sIn.Length; i++){
                if (sIn[i]=='\\'){
                    count++;
                }
            }

            return count;
        }

        //---------------------------------
        public static string IniGetLastField(string s){
            // Example: "A\B\C" returns "C", and "A\" returns an empty string.
            int index= s.LastIndexOf('\\');
            if (index<0) return s;
            return s.Substring(index+1);
        }

        public static Dictionary<string, string> getDictionary(string filePath, char delimiter)
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            string[] a = File.ReadAllLines(filePath);

            foreach (string s in a)
            {
                // The comment markers are tested on the untrimmed line, so an indented '#' line
                // that contains the delimiter is not skipped.
                if (s != "" && s.Contains(delimiter.ToString()) && !s.StartsWith("//") && !s.StartsWith("/*") && !s.StartsWith("#"))
                {
                    string[] b= s.Split(delimiter);
                    // A line with more than one delimiter, such as "a=b=c", splits into three
                    // parts and is ignored. A repeated key keeps its last value.
                    if (b.Length==2)
                    {
                        string x = b[0].Trim();
                        string y = b[1].Trim();
                        d[x] = y;
                    }
                }
            }

            return d;
        }
    }
}
