using System;
using System.Security.Principal;
using System.Diagnostics;

namespace Bratetor.Utils
{
    public static class CommonFunctions
    {
        public static string GetStringWithMinLength(string s, int minLength)
        {
            string outString = s;

            while (outString.Length < minLength)
            {
                outString += " "; // Need to add whitespace
            }
            return outString;
        }
        public static bool UserHasAdminRights()
        {
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static void Banner(string s)
        {
            Console.BackgroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Black;
            Console.WriteLine("\n" + s + "\n"); // Invert the colours
            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.Gray;
        }

        public static string MinimiseWhiteSpace(string s)
        {
            string s2="";
            char[] splitChars = new char[] { ' ' };
            string[] words = s.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            foreach (string w in words)
            {
                s2 += (w+" ");
            }
            return s2;
        }

        public static void killAllProcesses(string name)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName(name);
                if ( (processes == null) || (processes.Length == 0) )
                {
                    Console.WriteLine("Can't find " + name);
                    return;
                }
                foreach (Process p in processes)
                {
                    p.Kill();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to kill " + name);
                Console.WriteLine(e);
            }
        }
    }
}
