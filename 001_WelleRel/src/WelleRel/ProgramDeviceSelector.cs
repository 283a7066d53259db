/*
 * Starts the tool as a single instance and then takes one of two paths. If any command-line
 * options are left after they are normalised and the log options are removed, Main runs the bin
 * executable with them and waits for it to exit. Otherwise a splash screen is shown while the
 * connected controllers are listed, and then the device picker runs as the main form. The
 * splashScreen field is created in Main and disposed in LaunchApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Bratetor.SolriTro;
using WelleRel.Presenters;
using WelleRel.Views;
using System.Threading;
using System.Runtime.InteropServices;
using DeviceSelector.Models;
using DeviceSelector.Presenters;

namespace WelleRel
{
    static internal class ProgramDeviceSelector
    {
        /// <summary>
        /// Set only by LaunchApplication, just before the picker runs; it stays null on the
        /// command-line path.
        /// </summary>
        public static NewDeviceSelectorView DeviceSelector = null;
        static private Splashscreen splashScreen = null;

        /// <summary>
        /// Passed to AttachConsole to use the console of the process that started this one.
        /// </summary>
        const int ATTACH_PARENT_PROCESS = -1;

        // https://www.codeproject.com/Articles/7801/Attaching-a-Debugger
        // https://stackoverflow.com/questions/52304133/console-writeline-method-doesnt-show-in-vs-output-window-for-c-sharp-windows-ap
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //enabling the comms portion to be able to use other controllers
            CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // to block multiple instances of this application
            string mutexName = ("selsarexl=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u");
            // Both named mutexes are probed with a zero timeout, so a second copy fails at once
            // instead of waiting; this first one is released when its using block ends, while the
            // second stays held for the whole run because its block encloses all the work below.
            using (Mutex m = new Mutex(false, mutexName))
            {
                if (!m.WaitOne(0, true))
                {
                    MessageBox.Show("Running multiple instances of this program has been disabled", "ERROR",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.Exit();
                    return;
                }
            }

            string mutexName2 = ("2_" + "selsarexl=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u");
            using (Mutex m = new Mutex(false, mutexName2))
            {
                if (!m.WaitOne(0, true))
                {
                    MessageBox.Show("Running multiple instances of this program has been disabled", "ERROR",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Application.Exit();
                    return;
                }

                try
                {
                    // The result is ignored: when the tool is started from a console, its output
                    // goes there, and when there is no parent console the call just fails.
                    AttachConsole(ATTACH_PARENT_PROCESS);

                    ElroNia.LogHeader("DeviceSelector(GUI)");

                    // This copy is normalised in place; the raw args stay unchanged for logging
                    // and for choosing the log file.
                    List<string> arguments_0 = new List<string>(args);

                    // Must run before ExecuteArguments, which sees only what is left after the log
                    // options are removed; for example, args of just "-log x" leave an empty list,
                    // so the GUI path is taken.
                    ArgumentsHandler(args, arguments_0);

                    if (!ExecuteArguments(args, arguments_0))
                    {
                        // DoEvents lets the splash paint before the controller scan in
                        // LaunchApplication blocks the UI thread.
                        splashScreen = new Splashscreen();
                        splashScreen.Show();
                        Application.DoEvents();
                        LaunchApplication(args);
                    }

                    ElroNia.FlushAll("DeviceSelector(GUI) exit");
                }
                catch (Exception exc)
                {
                    // Exceptions from either path, including the child launch and the picker, end
                    // here; the log is flushed so the file named to the user is complete.
                    ElroNia.LogHeader("DeviceSelector: Exception");

                    ElroNia.tsLog(1, exc.ToString());

                    ElroNia.FlushAll("end of exception message");

                    string message = "SelsaRex: ERROR - Fatal error.\n" +
                        "Please e-mail file ...\n" +
                        "'" + ElroNia.GetFileName() + "'\n" + " ... to 'support@vendor.example'";

                    ElroNia.ConsoleWrite(message, false);
                    MessageBox.Show(message);
                }
            }
        }

        private static void LaunchApplication(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;

            //enabling the comms portion to be able to use other controllers
            CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);

            // An entry that contains "ERROR" is a failure message rather than a controller; see
            // the check below.
            List<string> CL_listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(true);
            string fdt = null;

            List<string> temp_args = new List<string>();

            // Exactly one controller preselects it; with none or several, fdt stays null and the
            // user chooses.
            if (CL_listOfConnectedControllers.Count == 1)
            {
                ElroNia.tsLog(1, "Only 1x device available - Bypassing Device Selector");
                fdt = CL_listOfConnectedControllers[0];
            }
            else if (CL_listOfConnectedControllers.Count > 1)
            {
                ElroNia.tsLog(1, "More than 1x device available - Launching Device Selector");
                fdt = null;
            }
            else
            {
                ElroNia.tsLog(1, "No devices available - Launching Device Selector");
                fdt = null;
            }

            args = temp_args.ToArray();

            // SelsaRex+ backward compatibility
            if (File.Exists("MT_Test_Tool.exe") == true)
            {
                // The relative path is resolved against the current working directory, not folder;
                // when the file exists, the picker always asks.
                fdt = null;
            }

            // The splash is disposed before the picker is created, so the two are never shown
            // together.
            if (splashScreen != null)
            {
                splashScreen.Hide();
                splashScreen.Dispose();
                splashScreen = null;
            }

            DeviceSelector = new NewDeviceSelectorView();
            DeviceSelectorModel deviceSelectorModel = new DeviceSelectorModel();
            DeviceSelectorPresenter deviceSelectorPresenter = new DeviceSelectorPresenter(DeviceSelector, deviceSelectorModel);

            if (fdt != null)
            {
                // The process ends with exit code -1 before any form runs.
                if (fdt.Contains("ERROR"))
                {
                    ElroNia.ConsoleWrite(fdt, false);
                    MessageBox.Show(fdt, "ERROR");
                    Environment.Exit(-1);
                }

                // The full list is still passed to SetDeviceList below in both cases.
                deviceSelectorPresenter.InitialiseGUI(true, fdt);
            }
            else
            {
                deviceSelectorPresenter.InitialiseGUI(false, null);
            }

            deviceSelectorPresenter.SetDeviceList(CL_listOfConnectedControllers);

            Application.Run(DeviceSelector);

            DeviceSelector.Close();

            deviceSelectorModel = null;
            deviceSelectorPresenter = null;
        }

        /// <summary>
        /// Works in place: each entry is upper-cased and loses all leading dashes, the first
        /// entry's device key is translated, and each entry starting with LOG is removed together
        /// with the entry after it. Example: "-DeviceKey=COM3 -log x" becomes DEVICEKEY=COM3, LOG,
        /// X, then USB, CONTROLLER=COM3, LOG, X, and finally USB, CONTROLLER=COM3.
        /// </summary>
        public static void ArgumentsHandler(string[] args, List<string> argumentsContainer)
        {
            if (argumentsContainer.Count > 0)
            {
                // log args ...
                string argString = "";
                foreach (string s in args) { argString = argString + s + " "; }
                argString = argString.TrimEnd(' ');
                ElroNia.tsLog(1, "argString='" + argString + "'");

                Console.WriteLine("");   // cmd line returns

                for (int i = 0; i < argumentsContainer.Count; i++)
                {
                    argumentsContainer[i] = argumentsContainer[i].ToUpper();
                    argumentsContainer[i] = argumentsContainer[i].TrimStart('-');
                }

                // ParseArguments edits and returns the same list instance, so the caller sees the
                // changes.
                argumentsContainer = ParseArguments(argumentsContainer);

                // log file based on arguments if arguments contains log
                ElroNia.createNewLogFile(args);

                // Walking backwards keeps the indices still to be visited valid after each
                // removal; a last LOG entry, which has no value after it, is removed alone.
                for (int i = argumentsContainer.Count - 1; i >= 0; i--)
                {
                    if (argumentsContainer[i].ToUpper().StartsWith("LOG"))
                    {
                        // remove the next string below value, '-log value' etc.
                        argumentsContainer.RemoveRange(i, Math.Min(2, argumentsContainer.Count - i));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true whenever any argument is left, even when the executable is missing, so the
        /// picker is not shown in that case.
        /// </summary>
        public static bool ExecuteArguments(string[] args, List<string> argumentsContainer)
        {
            if (argumentsContainer.Count > 0)
            {
        	    args = argumentsContainer.ToArray();

                string folder = AppDomain.CurrentDomain.BaseDirectory;
                string subFolder = "bin" + Path.DirectorySeparatorChar;

                string exeToLaunch = folder + subFolder + "SelsaRex.exe";

                if (File.Exists(exeToLaunch) == true)
                {
                    // Blocks until the child process exits.
                    LaunchArguments(exeToLaunch, args);
                }
                else
                {
                    ElroNia.ConsoleWrite("WARNING-File missing:\n\n" + exeToLaunch, false);
                    MessageBox.Show("WARNING-File missing:\n\n" + exeToLaunch, "WARNING");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first entry is inspected, and it is expected to be upper-cased and dash-free
        /// already; DEVICEKEY= is rewritten to CONTROLLER= and a USB entry goes in front. Example:
        /// DEVICEKEY=COM3, TEST becomes USB, CONTROLLER=COM3, TEST, and both branches give that
        /// order.
        /// </summary>
        static private List<string> ParseArguments(List<string> _argumentsContainer)
        {
            if (_argumentsContainer.Count >= 1)
            {
                // translate deviceKey
                if (_argumentsContainer[0].ToUpper().Contains("DEVICEKEY="))
                {
                    string newString = _argumentsContainer[0].ToUpper().Replace("DEVICEKEY=", "CONTROLLER=");

                    // given single arg of -DEVICEKEY=COM3
                    if (_argumentsContainer.Count == 1)
                    {
                        _argumentsContainer.Clear();
                        _argumentsContainer.Add("USB");
                        _argumentsContainer.Add(newString);
                    }
                    else
                    {
                        List<string> arguments = new List<string>(_argumentsContainer.ToArray());
                        arguments.RemoveAt(0);

                        _argumentsContainer.Clear();
                        _argumentsContainer.Add("USB");
                        _argumentsContainer.Add(newString);

                        foreach (string s in arguments)
                        {
                            _argumentsContainer.Add(s);
                        }
                    }
                }
            }

            return _argumentsContainer;
        }

        public static void LaunchArguments(string exeToLaunch, string[] args)
        {
            // ensure log file is defined and open for synchronous writing of service exe messages 
            string argString = string.Join(" ", args);
            argString = argString.TrimEnd();

            ElroNia.FlushAll("\nDeviceSelector(GUI): STARTING client exe ...\n" + "path='" + exeToLaunch + "'\n" + "argString='" + argString + "'\n");

            // The file is started directly, with the bin folder as its working directory; output
            // is not redirected, so the child writes to any console it inherits.
            Process p = Process.Start(new ProcessStartInfo()
            {
                FileName = exeToLaunch,
                WorkingDirectory = Path.GetDirectoryName(exeToLaunch),
                Arguments = argString,
                UseShellExecute = false,
                WindowStyle = ProcessWindowStyle.Normal,
                RedirectStandardOutput = false,
                RedirectStandardError = false,
            });

            Thread.Sleep(50);

            // Polls every 200 ms, which keeps the calling thread blocked until the child exits;
            // ExitCode is read only after that.
            while (p.HasExited == false) { Thread.Sleep(200); }
            ElroNia.tsLog(1, "DeviceSelector(GUI): client exe '" + Path.GetFileName(exeToLaunch) + "' STOPPED, exitCode=" + p.ExitCode);
        }
    }

    /// <summary>
    /// A borderless, topmost logo window at 85 percent opacity; it has no control box, so it goes
    /// away only when LaunchApplication disposes it.
    /// </summary>
    public class Splashscreen : Form
    {
        public Splashscreen()
        {

            InitializeComponent();
            
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Splashscreen));
            this.SplashPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.SplashPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // SplashPictureBox
            // 
            this.SplashPictureBox.BackColor = System.Drawing.Color.White;
            this.SplashPictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplashPictureBox.Image = global::DeviceSelector.Properties.Resources.Bratetor_Master_Logo_Black;
            this.SplashPictureBox.InitialImage = global::DeviceSelector.Properties.Resources.Bratetor_Master_Logo_Black;
            this.SplashPictureBox.Location = new System.Drawing.Point(0, 0);
            this.SplashPictureBox.Name = "SplashPictureBox";
            this.SplashPictureBox.Size = new System.Drawing.Size(369, 132);
            this.SplashPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.SplashPictureBox.TabIndex = 0;
            this.SplashPictureBox.TabStop = false;
            this.SplashPictureBox.UseWaitCursor = true;
            // 
            // Splashscreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(369, 132);
            this.ControlBox = false;
            this.Controls.Add(this.SplashPictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Splashscreen";
            this.Opacity = 0.85D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelsaRex";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.SplashPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #region Designer generated code

        private System.Windows.Forms.PictureBox SplashPictureBox;
        private System.ComponentModel.IContainer components;
        #endregion
    }


    public class WaitForm : Form
    {
        private System.Windows.Forms.Label label_Message;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The form is centred over the rectangle given by p and size, using the fixed 400 by 100
        /// size. For p = (100, 100) and size = (800, 600): X = 100 + 400 - 200 = 300 and Y = 100 +
        /// 300 - 50 = 350.
        /// </summary>
        public WaitForm(string s, System.Drawing.Point p, System.Drawing.Size size)
        {
            this.InitializeComponent();
            this.Location = p;
            this.Visible = true;
            this.BackColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.Width = 400;
            this.Height = 100;
            this.Text = "SelsaRex";

            this.label_Message = new Label();
            this.label_Message.Dock = DockStyle.Fill;
            this.label_Message.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.label_Message.ForeColor = System.Drawing.Color.Black;
            this.label_Message.Location = new System.Drawing.Point(3, 3);
            this.label_Message.Text = s;
            this.label_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;


            System.Drawing.Point p2 = new System.Drawing.Point((p.X + (size.Width / 2) - (this.Width / 2)), (p.Y + (size.Height / 2) - (this.Height / 2)));
            this.Location = p2;
            this.Controls.Add(this.label_Message);
        }

        /// <summary>
        /// DoEvents processes the queued repaint at once, so the new text shows while the caller
        /// keeps the UI thread busy.
        /// </summary>
        public void updateMessage(string s)
        {
            label_Message.Text = s;

            Invalidate();

            Application.DoEvents();
        }

        public void startMessage()
        {
            this.TopMost = true;
            
            Show();
            label_Message.Visible = true;
            Invalidate();
            Application.DoEvents();
        }

        public void closeMessage()
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "WaitForm";
        }

        #region Designer generated code

        #endregion
    }
}
