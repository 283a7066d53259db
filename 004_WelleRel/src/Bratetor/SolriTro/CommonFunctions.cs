/*
 * Static helpers for console programs on Windows: padding and whitespace cleanup of strings, a
 * check whether the current Windows user is an administrator, a coloured console banner, and
 * finding or ending processes by name.
 */
using System;
using System.Security.Principal;
using System.Diagnostics;

namespace Bratetor.SolriTro {
    public static class CommonFunctions {
        /// <summary>
        /// Pads on the right with spaces; longer strings come back unchanged, e.g. ("ab", 4) gives
        /// "ab  ".
        /// </summary>
        public static string GetStringWithMinLength(string s, int minLength) {
            string o = s;
            while (o.Length < minLength) {
                o += " ";
            }
            return o;
        }

        public static bool UserHasAdminRights() {
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);

            return p.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// Afterwards sets black and gray, not whatever colours were in effect before.
        /// </summary>
        public static void Banner(string s) {
            Console.BackgroundColor = ConsoleColor.White;
            Console.ForegroundColor = ConsoleColor.Black;
            Console.WriteLine("\n" + s + "\n");
            Console.BackgroundColor = ConsoleColor.Black;
            Console.ForegroundColor = ConsoleColor.Gray;
        }

        /// <summary>
        /// Splits on spaces only, so tabs and newlines stay inside words. Each word is followed by
        /// one space, so "  a   b " becomes "a b ", and an all-space string becomes empty.
        /// </summary>
        public static string MinimiseWhiteSpace(string s) {
            string retVal = "";

            char[] delims = new char[] { ' ' };

            String[] words = s.Split(delims, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < words.Length; i++) {
                retVal += words[i] + " ";
            }

            return retVal;
        }

        #region windows utility functions

        /// <summary>
        /// Compares ProcessName exactly and case-sensitively; ProcessName has no .exe extension.
        /// </summary>
        public static bool processIsActive(string name) {
            bool retVal = false;

            Process[] a = Process.GetProcesses();

            foreach (Process p in a) {
                if (p.ProcessName == name) {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Any exception is printed to the console rather than thrown, and it ends the loop, so
        /// processes after the failing one are left running.
        /// </summary>
        public static void killAllProcesses(string name) {
            try {
                Process[] ps = Process.GetProcessesByName(name);
                if (ps == null || ps.Length == 0) {
                    System.Console.WriteLine("Cannot find process '" + name + "'");
                }
                else {
                    foreach (Process p in ps) {
                        p.Kill();
                    }
                }
            }
            catch (Exception e) {
                System.Console.WriteLine("Failed to kill " + name);
                System.Console.WriteLine(e);
            }
        }
        #endregion
    }
}
