/*
 * Starts the application. A named system-wide mutex lets only one instance run. When no
 * command-line arguments are given, the main configuration form runs with "USB", and the process
 * then exits explicitly.
 */
using System;
using System.Windows.Forms;

using System.Security.Principal; // required for the WindowsIdentity object
using System.Security.Permissions;

using System.Threading;

namespace ZXY200_Config_Tool
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.Name = "Main GUI Thread";

            // Only allow one instance of this application to run at once.
            string mutexStr = "zy200config" + "l=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u";
            using (Mutex mutex = new Mutex(false, mutexStr))
            {
                // With a zero timeout WaitOne returns at once, and false means another process
                // holds the mutex, so only an error box is shown.
                if (!mutex.WaitOne(0, true))
                {
                    MessageBox.Show("Running multiple instances of this program has been disabled.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // When any arguments are passed, no form is shown and control falls straight
                    // through to the exit.
                    if (args.Length == 0)
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new ZXY200ConfigForm("USB"));
                    }
                }
            }

            // Exit code 0 is used on every path, including the duplicate-instance case.
            Environment.Exit(0);
        }

        private static bool UserHasAdminRights()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
