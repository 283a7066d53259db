/*
 * Backs the serial-connection dialog. It lists serial ports other than COM1, records the
 * controller type, port and baud rate the user picks, and enables Connect only once a type and a
 * real port are chosen. On Connect it rescans the ports, closes the dialog and runs SelsaRex from
 * the bin folder with a 'Serial' argument string. The main DeviceSelector form stays hidden and
 * disabled until that process exits. Paths come from the working directory when the presenter is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

using DeviceSelector.Views;

using WelleRel;

using Bratetor.SolriTro;

namespace DeviceSelector.Presenters
{
    public class SerialConnectionPresenter
    {
        private readonly I_SerialConnectionView view;

        private string[] availableSerialPorts;

        //=============================
        // HARD CODED BASE
        //=============================
        private const string exe_SelsaRex = "SelsaRex.exe";

        //=============================
        private string AppDirectory;
        private const int INVALID_EXIT_CODE = 9999;

        /// <summary>
        /// An empty string means not chosen; UpdateButtons keeps Connect disabled until both are
        /// set.
        /// </summary>
        private string selectedControllerType = "";
        private string selectedSerialPort = "";
        /// <summary>
        /// Used whenever no baud selection has been parsed successfully.
        /// </summary>
        private int selectedBaudRate = 115200;

        string BinDirectory = "";

        /// <summary>
        /// Holds the last tool's exit code, or the sentinel until one exits or when the executable
        /// is missing.
        /// </summary>
        int clientExitCode = INVALID_EXIT_CODE;

        /// <summary>
        /// Placeholder list entry shown when no usable port exists; UpdateButtons and
        /// OnConnect_Pressed never treat it as a port.
        /// </summary>
        readonly string NoPortsMessage = "No Available Ports";

        public SerialConnectionPresenter(I_SerialConnectionView _view)
        {
            this.view = _view;
            this.view.Presenter = this;

            // Ports are detected before UpdateButtons runs, and the port combo index 0 set further
            // down exists because DetectAvailablePorts adds at least the placeholder.
            AppDirectory = System.IO.Directory.GetCurrentDirectory();
            BinDirectory = Path.Combine(AppDirectory, "bin") + Path.DirectorySeparatorChar;

            //=== UPDATE CONTROLLER TYPE ======
            selectedControllerType = "";
            //=====================================
            selectedSerialPort = "";
            //=====================================
            DetectAvailablePorts();
            //=====================================
            UpdateButtons();
            //=====================================
            OnShowAdvancedSettings_Changed();
            //=====================================
            view.SerialPort_ComboBox.SelectedIndex = 0;
            view.BaudRate_ComboBox.SelectedIndex = 1;
        }

        public void OnConnect_Pressed()
        {
            string chosenSerialPort = selectedSerialPort;
            DetectAvailablePorts();
            // After the rescan, if selectedSerialPort differs from the port chosen before, or the
            // chosen entry is the placeholder, the dialog stays open and only the Connect state is
            // refreshed.
            if (selectedSerialPort != chosenSerialPort || chosenSerialPort == NoPortsMessage) { UpdateButtons(); return; }
            
            // The dialog is closed first; the tool then runs to completion within this call.
            view.CloseForm();

            StartSerialConnection();
        }

        public void OnCancel_Pressed()
        {
            view.CloseForm();
        }

        public void OnControllerType_Selected()
        {
            this.selectedControllerType = view.ControllerType_ComboBox.SelectedItem.ToString();
            UpdateButtons();
        }

        public void OnSerialPort_Selected()
        {
            this.selectedSerialPort = view.SerialPort_ComboBox.SelectedItem.ToString();
            UpdateButtons();
        }

        public void OnBaudRate_Selected()
        {
            try
            {
                // A value that fails to parse keeps the previous baud rate (115200 at start) and
                // is only reported on the console.
                this.selectedBaudRate = Int32.Parse(view.BaudRate_ComboBox.SelectedItem.ToString());
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to parse selected Baud Rate... ERROR: " + ex);
            }
        }

        public void OnShowAdvancedSettings_Changed()
        {
            if (view.AdvancedSettings_CheckBox.Checked == true)
            {
                view.AdvancedSettings_GroupBox.Visible = true;
                view.AdvancedSettings_GroupBox.Enabled = true;
            }
            else
            {
                view.AdvancedSettings_GroupBox.Visible = false;
                view.AdvancedSettings_GroupBox.Enabled = false;
            }
        }

        //=============================================================================================

        public void DetectAvailablePorts()
        {
            List<string> _availableSerialPorts = new List<string>();

            // E.g. ports COM1 and COM4 leave ['COM4']; COM1 alone, or no ports at all, leave only
            // the placeholder.
            if (SerialPort.GetPortNames().Length > 0)     // Remove COM1 from allowed options
            {
                string[] ckArrayOfComPorts = SerialPort.GetPortNames();
                foreach (String ckComPort in ckArrayOfComPorts) { _availableSerialPorts.Add(ckComPort); }
                if (_availableSerialPorts.Contains("COM1") == true) { _availableSerialPorts.Remove("COM1"); if (_availableSerialPorts.Count == 0) { _availableSerialPorts.Add(NoPortsMessage); } }
            }
            else { _availableSerialPorts.Add(NoPortsMessage); }
            //=== CONVERT LIST TO ARRAY ============
            availableSerialPorts = _availableSerialPorts.ToArray();
            //======================================

            //= UPDATE GUI =============================================================
            view.SerialPort_ComboBox.Items.Clear();
            view.SerialPort_ComboBox.Items.AddRange(availableSerialPorts);
            // Reselects the previously chosen port if it is still listed; IndexOf gives -1 when it
            // is gone, and Math.Max turns that into 0, the first entry.
            view.SerialPort_ComboBox.SelectedIndex = Math.Max(0, view.SerialPort_ComboBox.Items.IndexOf(selectedSerialPort));
            view.SerialPort_ComboBox.Invalidate();
        }

        private void UpdateButtons()
        {
            // The baud rate is not checked here; it always holds a value.
            if ((selectedControllerType != "") && 
                (selectedSerialPort != "") && 
                (selectedSerialPort != NoPortsMessage))
            {
                view.Connect_Button.Enabled = true;
            }
            else
            {
                view.Connect_Button.Enabled = false;
            }
        }

        private void StartSerialConnection()
        {
            // The main form is reached through ProgramDeviceSelector.DeviceSelector and stays
            // hidden and disabled, with a wait cursor, until the tool exits.
            ProgramDeviceSelector.DeviceSelector.Enabled = false;
            ProgramDeviceSelector.DeviceSelector.UseWaitCursor = true;
            ProgramDeviceSelector.DeviceSelector.Invalidate();

            ProgramDeviceSelector.DeviceSelector.Hide();
            LaunchApplicationExecutable(this.selectedControllerType, this.selectedSerialPort, this.selectedBaudRate);
            ProgramDeviceSelector.DeviceSelector.Show();

            ProgramDeviceSelector.DeviceSelector.UseWaitCursor = false;
            ProgramDeviceSelector.DeviceSelector.Enabled = true;
            ProgramDeviceSelector.DeviceSelector.Invalidate();
        }

        //=============================================================================================

        private void LaunchApplicationExecutable(string _controllerType, string _serialPort, int _baudRate)
        {
            // Reset first so a missing executable leaves the sentinel in place.
            clientExitCode = INVALID_EXIT_CODE;

            string aExecutable_directory = GetExecutableFilePath();

            if (File.Exists(aExecutable_directory))
            {
                Process cProcess = StartExecutableProcess(aExecutable_directory, _controllerType, _serialPort, _baudRate);

                // Blocks the calling thread, polling every 200 ms, until the tool exits.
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

        private Process StartExecutableProcess(string _executableDirectory, string _controllerType, string _serialPort, int _baudRate)
        {
            ProcessStartInfo aProcessInfo = new ProcessStartInfo(_executableDirectory);
            // Runs from the bin folder, where GetExecutableFilePath also looks for the executable.
            aProcessInfo.WorkingDirectory = BinDirectory;

            // E.g. type 'ZXY500', port 'COM4' and 115200 give 'Serial ZXY500 COM4 BAUD=115200';
            // the values are joined with single spaces and not quoted.
            string arguments = "Serial" + " " + _controllerType + " " + _serialPort + " BAUD=" + _baudRate;
            Console.WriteLine(arguments);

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

        private string GetExecutableFilePath()
        {
            // this gets the executable file for the latest app version, if present
            return BinDirectory + exe_SelsaRex;
        }
        //        ====================

    }
}
