/*
 * Starts the tool in one of two modes, chosen from the command line. The first argument, if given,
 * must be USB or SERIAL=... and picks the link (USB by default). With at most that one argument
 * the settings window opens, and it reopens while it asks to restart. With more arguments a ZXY100
 * connects on that link and sends either each script line or the joined arguments to the shared
 * console object.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bratetor.Comms;
using ZXY100_Config_Tool.Properties;

using Bratetor.Widgets;

namespace ZXY100_Config_Tool
{
    static class Program
    {
        // Import FindWindow
        [DllImport("user32.dll")]
        public static extern IntPtr FindWindow(string lpClassName, String lpWindowName);

        // Import ShowWindow
        [DllImport("user32.dll")]
        static extern Boolean ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        /// <summary>
        /// Lets this windowed program write to the console it was started from;
        /// ATTACH_PARENT_PROCESS (-1) selects that parent console.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);
        const int ATTACH_PARENT_PROCESS = -1;

        /// <summary>
        /// Assigned only in command mode, and passed by ref so zyConsole can replace it.
        /// </summary>
        static ZXYController TouchController = null;
        
        static ZXYControllerConsole zyConsole = new ZXYControllerConsole(true);

        [STAThread]
        static void Main(string[] args)
        {
            // required to display any output to the console. Redirecting output to a file works without it though.
            AttachConsole(ATTACH_PARENT_PROCESS);
            
            Thread.CurrentThread.Name = "MainThread";

            string CommsPort = "USB";
           
            // now check to see if we are launching the SelsaRex GUI or handling command line parameters
            bool ShowGUI = true;

            // what has the user specified
            if (args.Length > 0)
            {
                // Upper-casing makes the test case-insensitive: "serial=com3" becomes
                // "SERIAL=COM3", and "usb" matches USB.
                string s = args[0].ToUpper();
                
                // specified an explicit comms port.
                if (s.StartsWith("SERIAL="))
                {
                    CommsPort = s.ToUpper();
                }
                else if(s == "USB")
                {
                    CommsPort = "USB";
                }
                else
                {
                    // Any other first argument ends the run here, before any window or controller
                    // is created.
                    Console.WriteLine("SelsaRex: Invalid syntax for command.");
                    return;
                }
            }

            // A second argument switches to command mode; a lone port argument only picks the port
            // the window uses.
            if (args.Length > 1)
                ShowGUI = false;

            // Both calls must come before the first form exists, because the rendering default
            // can't change once a window has been created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (ShowGUI)
            {
                // run LAUNCH THE NORMAL GUI
                ZXYConfigForm form;
                // A new form is built on each pass because a closed form can't be run again.
                do
                {
                    form = new ZXYConfigForm(CommsPort);

                    Application.Run(form);
                }
                while (form.RestartMe);
            }
            else
            {
                string s = args[1].ToUpper();
                // Dropping leading dashes makes FILE, -file and --file all select script mode.
                s = s.TrimStart('-');
                if (s == "FILE")
                {
                    if (args.Length > 2)
                    {
                        // load in the file 
                        string file = args[2];
                        if (File.Exists(file))
                        {
                            TouchController = new ZXY100(CommsPort);
                            // If the connection doesn't come up in Application mode, nothing runs and nothing is
                            // printed here.
                            if (TouchController.Connect() == CommunicationsPort.CommsPortMode.Application)
                            {
                                try
                                {
                                    StreamReader sr = new StreamReader(file);

                                    bool exit = false;
                                    while (!sr.EndOfStream)
                                    {
                                        // Set when the previous command returned true, so a
                                        // command can stop the script before its remaining lines.
                                        if (exit)
                                            break;

                                        string line = sr.ReadLine();

                                        // Empty lines and lines starting with // are skipped; a
                                        // line of only spaces is passed on. Each command is echoed
                                        // first, so results follow their command.
                                        if (line != "" && !line.StartsWith("//"))
                                        {
                                            Console.WriteLine(line);
                                            exit = zyConsole.zyConsole(line, ref TouchController);
                                        }
                                    }
                                    Console.WriteLine();
                                }
                                catch (Exception e)
                                {
                                    // Covers failures while reading the file and while running any
                                    // command.
                                    Console.WriteLine("SelsaRex: Unknown error." + e.Message + ":::" + e.InnerException);
                                }
                            }
                        }
                        else
                        {
                            Console.WriteLine("SelsaRex: Could not find file \"" + file + "\"");
                        }
                    }
                    else
                    {
                        Console.WriteLine("SelsaRex: The arguments are incorrect can not run.");
                    }

                }
                else
                {
                    // run SELSAREX IN CONSOLE MODE
                    if (args.Length > 1)
                    {
                        TouchController = new ZXY100(CommsPort);
                        if (TouchController.Connect() == CommunicationsPort.CommsPortMode.Application)
                        {
                            // convert all other parameters to 1 string
                            String cmd = "";
                            // Starts at 1 to leave out the port; "USB a b" gives "a b " with a
                            // trailing space, in the original case.
                            for (int i = 1; i < args.Length; i++)
                            {
                                cmd = cmd + args[i] + " ";
                            }

                            // construct new console
                            zyConsole.zyConsole(cmd, ref TouchController);
                        }
                    }
                }
            }

            // normal exit
            System.Environment.Exit(0);
        }

        /// <summary>
        /// True when the current Windows account is in the built-in Administrators role.
        /// </summary>
        private static bool UserHasAdminRights()
        {
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal prin = new WindowsPrincipal(id);
            return prin.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
