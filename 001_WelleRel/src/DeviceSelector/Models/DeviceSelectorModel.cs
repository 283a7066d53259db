/*
 * Finds three companion executables relative to the working directory and launches one of them for
 * the chosen device, waiting until it exits and keeping its exit code. The presenter sets
 * DeviceDetails and DeviceType and then calls LaunchApplicationExecutable. GetExecutableDirectory
 * turns the ApplicationType into a path, and StartExecutableProcess builds that tool's argument
 * string from deviceDetails. The exit code is read back through ExitCode. The Is_*_Available
 * checks test the same paths that GetExecutableDirectory returns, so an available button points at
 * the file that will be started.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using Bratetor.SolriTro;
using System.Windows.Forms;
using System.Management.Instrumentation;

namespace DeviceSelector.Models
{
    public class DeviceSelectorModel : I_DeviceSelectorModel
    {
        //=============================
        // HARD CODED BASE
        //=============================
        private const string exe_SelsaRex = "SelsaRex.exe";
        private const string exe_MT_Test_Tool = "MT_Test_Tool.exe";
        private const string exe_VirtualButtonsDesigner = "VirtualButtonsGUI.exe";
        
        //=============================
        private string AppDirectory;
        /// <summary>
        /// Sentinel held in clientExitCode until a launched process exits; it is also what remains
        /// when the executable is missing.
        /// </summary>
        private const int INVALID_EXIT_CODE = 9999;

        string BinDirectory = "";

        string deviceDetails = "";
        string deviceType = "";

        int clientExitCode = INVALID_EXIT_CODE;

        public int ExitCode { get { return clientExitCode; } set { clientExitCode = value; } }

        public string BaseDirectory { get { return AppDirectory; } }

        public string DeviceDetails { get { return deviceDetails; } set { deviceDetails = value; } }
        /// <summary>
        /// The setter keeps only a known model code found anywhere in the value, checked in the
        /// order shown; e.g. an entry containing 'ZXY150' stores 'ZXY150'. A value matching none of
        /// them leaves the previous type unchanged.
        /// </summary>
        public string DeviceType
        {
            get { return deviceType; }
            set
            {
                if (value.Contains("ZXY100")) { deviceType = "ZXY100"; }
                else
                    if (value.Contains("ZXY110")) { deviceType = "ZXY110"; }
                    else
                        if (value.Contains("ZXY150")) { deviceType = "ZXY150"; }
                        else
                            if (value.Contains("ZXY200")) { deviceType = "ZXY200"; }
                            else
                                if (value.Contains("ZXY300")) { deviceType = "ZXY300"; }
                                else
                                    if (value.Contains("ZXY500")) { deviceType = "ZXY500"; }
            }
        }

        public DeviceSelectorModel()
        {
            // Paths depend on the process working directory at construction time, not on where the
            // assembly is located.
            AppDirectory = Directory.GetCurrentDirectory();
            // The trailing separator lets exe names be appended by plain string concatenation, as
            // Is_SelsaRex_Available and GetExecutableDirectory do.
            BinDirectory = Path.Combine(AppDirectory, "bin") + Path.DirectorySeparatorChar;
        }

        public bool Is_SelsaRex_Available()
        {
            // SelsaRex is looked up under bin, while the other two tools are looked up directly in
            // AppDirectory.
            if (File.Exists(BinDirectory + exe_SelsaRex)) { return true; }
            return false;
        }
        public bool Is_TestTool_Available()
        {
            if (File.Exists(Path.Combine(AppDirectory, exe_MT_Test_Tool))) { return true; }
            return false;
        }
        public bool Is_VirtualButtonDesigner_Available()
        {
            if (File.Exists(Path.Combine(AppDirectory, exe_VirtualButtonsDesigner))) { return true; }
            return false;
        }

        public void LaunchApplicationExecutable(ApplicationType _appType, bool _isPassthrough = false)
        {
            // Reset first so a missing executable leaves ExitCode at the sentinel instead of the
            // previous tool's code.
            clientExitCode = INVALID_EXIT_CODE;

            string aExecutable_directory = GetExecutableDirectory(_appType);

            // An ApplicationType with no path yields null, and File.Exists returns false for null,
            // so that case takes the missing-file branch.
            if (File.Exists(aExecutable_directory))
            {
                Process cProcess = StartExecutableProcess(aExecutable_directory, _isPassthrough);

                // Polls every 200 ms, blocking the calling thread until the tool exits.
                while (!cProcess.HasExited)
                {
                    Thread.Sleep(200);
                }

                // ExitCode has to be read before Dispose releases the process.
                clientExitCode = cProcess.ExitCode;

                ElroNia.tsLog(LOG.INFO, "Client return code: " + clientExitCode);
                ElroNia.tsLog(LOG.INFO, aExecutable_directory + " -- STOPPED, exitCode=" + cProcess.ExitCode);
                cProcess.Dispose();
            }
            else
            {
                string error_msg = "ERROR - The executable file ...\r\n" + "'" + aExecutable_directory + "'\r\n" + "... is missing";
                ElroNia.tsLog(LOG.INFO, error_msg);
                MessageBox.Show(error_msg, "DeviceSelector");
            }
        }

        private Process StartExecutableProcess(string _executableDirectory, bool _isPassthrough = false)
        {
            ProcessStartInfo aProcessInfo = new ProcessStartInfo(_executableDirectory);
            // Tools start in bin by default; the test tool case below switches to AppDirectory.
            aProcessInfo.WorkingDirectory = BinDirectory;

            //=== ADD DEVICE DETAILS OPTIONAL TO EACH APPLICATION ARGUMENTS =========================================
            string arguments = "(" + CommsUtils.stripBracketsFromDeviceDetails(deviceDetails) + ") ";
            // Matches on the bare file name, which equals one of the constants because
            // GetExecutableDirectory builds every path from them.
            switch (Path.GetFileName(_executableDirectory))
            {
                case exe_MT_Test_Tool:
                    aProcessInfo.WorkingDirectory = AppDirectory;
                    arguments = "WUDR=" + arguments;
                    break;
                // With bracket-stripped details 'X', SelsaRex gets 'WUDR (X) ' or, in passthrough,
                // '1WUDR (X) '; the test tool gets 'WUDR=(X) ' and any other tool 'deviceKey=(X)
                // '.
                case exe_SelsaRex:
                    if(_isPassthrough == true) { arguments = "1WUDR " + arguments; }
                    else { arguments = "WUDR " + arguments; }
                    break;
                default:
                    arguments = "deviceKey=" + arguments;
                    break;
            }

            aProcessInfo.Arguments = arguments;

            // Shell execute stays on, which needs the two redirect flags below to be false.
            aProcessInfo.UseShellExecute = true;
            aProcessInfo.WindowStyle = ProcessWindowStyle.Normal;
            ElroNia.tsLog(LOG.INFO, _executableDirectory + " -- STARTED");
            ElroNia.tsLog(LOG.INFO, "   " + aProcessInfo.Arguments);
            aProcessInfo.RedirectStandardOutput = false;

            aProcessInfo.RedirectStandardError = false;

            return Process.Start(aProcessInfo);
        }

        private string GetExecutableDirectory(ApplicationType _appType)
        {
            switch (_appType)
            {
                case ApplicationType.SelsaRex:
                    // this gets the executable file for the latest app version, if present
                    return BinDirectory + exe_SelsaRex;
                case ApplicationType.TestTool:
                    return Path.Combine(AppDirectory, exe_MT_Test_Tool);
                case ApplicationType.VirtualButtonsDesigner:
                    return Path.Combine(AppDirectory, exe_VirtualButtonsDesigner);
            }
            return null;
        }
        //        ====================

    }
}
