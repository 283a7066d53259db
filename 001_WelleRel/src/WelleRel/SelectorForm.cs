using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;

using Bratetor.SolriTro;
using Bratetor.ZyModel;

namespace WelleRel
{
    public partial class SelectorForm : Form
    {
        #region class members for usb change detection

        public static bool g_UsbDevListChange = false;

        public static bool AddUSBEventHandler(string className, ref ManagementEventWatcher mew)
        {
            // this thread listens for USB connection/disconnection events

            bool success = true;
            
            // detect creation
            ManagementScope scope = new ManagementScope("root\\CIMV2");
            scope.Options.EnablePrivileges = true;

            try
            {               
                WqlEventQuery query = new WqlEventQuery();

                query.EventClassName = className;
                query.WithinInterval = new TimeSpan(0, 0, 1);
                query.Condition = "TargetInstance ISA 'Win32_USBControllerdevice'";

                mew = new ManagementEventWatcher(scope, query);
                mew.EventArrived += new EventArrivedEventHandler(UsbDeviceChange); // method
                mew.Start();
            }
            catch (Exception e1)
            {
                success = false;
                ElroNia.tsLog(2, "USB Watcher : " + e1.Message);

                if (mew != null)
                {
                    mew.Dispose();
                    mew = null;
                }
            }

            return success;
        }

        public static void UsbDeviceChange(object sender, EventArgs e)
        {
            g_UsbDevListChange = true;
        }

        static ManagementEventWatcher w1 = null;
        static ManagementEventWatcher w2 = null;

        public void startWatchingUsbDevices()
        {
            AddUSBEventHandler("__InstanceDeletionEvent", ref w1); // unplug
            AddUSBEventHandler("__InstanceCreationEvent", ref w2); // insert
        }
        #endregion

        WaitForm waitForm = null;

        List<string> listOfConnectedControllers = null;

        private String comPortFromCommandLine = "";

        // we use this error code to indicate that we want to continue with no client action in its wake
        const int INVALID_EXIT_CODE = 9999;

        // set this exit value to the invalid code well above the allowable range
        int g_ClientExitCode = SelectorForm.INVALID_EXIT_CODE;


        public SelectorForm()
        {           
            InitializeComponent();

            relaunch_timer.Interval = 100;
            relaunch_timer.Enabled = true;

            label_SelectDevice.ForeColor = Color.Red;

            string versionInfo = BuildData_SelsaRex.Version;            
            this.Text = versionInfo.Replace("\n", "  ").Replace("App:", "SelsaRex").Replace("  Library: ", "_");

            About.SetVersionString(versionInfo);

            listBox_ControllerList.ClearSelected();
            listBox_ControllerList.Items.Clear();

            tabControl1.Controls.Add(MultiDisplaySettings.GetTabPage());
            tabControl1.Controls.Add(About.GetTabPage());

            MultiDisplaySetup.Setup();

            // update the display binding settings from registry
            RalviLix.UpdateControllerDisplayBindingFromRegistry();

            allControllerMemory = "unsetlist";

            startWatchingUsbDevices();

            if (File.Exists(exe_MT_Test_Tool))
            {
                this.button_MT_Test_Tool.Enabled = true;
                this.button_MT_Test_Tool.Visible = true;
            }
            if (File.Exists(exe_VirtualButtonsGUI))
            {
                this.button_VirtualButtonsDesigner.Enabled = true;
                this.button_VirtualButtonsDesigner.Visible = true;
            }
        }
        private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (listBox_ControllerList.Items.Count == 0)
                return;

            // start with the line we are given
            string line1 = listBox_ControllerList.Items[e.Index].ToString();

            // remove any trailing display details
            string line2 = line1;
            int pos = line1.IndexOf(" [");
            if (pos > 0)
            {
                line1 = line1.Substring(0, pos);
                line2 = line2.Substring(pos + 1);
                pos = line2.IndexOf('(');
                if (pos > 0)
                {
                    line2 = line2.Substring(0, pos - 1);
                }
            }

            // draws the background color of the ListBox control for each item.
            e.DrawBackground();
            float fontsize = e.Font.Size;

            // define a new fontface
            Font TitleFont = new Font("Segoe UI", fontsize + 4);
            SolidBrush textBrush = new SolidBrush(e.ForeColor);
            e.Graphics.DrawString(line1, TitleFont, textBrush, e.Bounds);
            TitleFont.Dispose();

            Rectangle line2box = e.Bounds;
            Point new_point = line2box.Location;
            new_point.Offset(line2box.Width / 2, 24);
            line2box.Location = new_point;
            line2box.Height = line2box.Height - 20;

            e.Graphics.DrawString(line2, e.Font, textBrush, line2box);
            textBrush.Dispose();

            // define a framing rectangle
            Rectangle rect = e.Bounds;
            rect.Height = rect.Height - 2;
            rect.Width = rect.Width - 2;

            // draw a frame around the current item
            e.Graphics.DrawRectangle(Pens.Black, rect);
        }

        public void rebuild_listBox_ControllerList()
        {
            ElroNia.tsLog(2, "START: rebuild_listBox_ControllerList");

            // start a separate copy of the wait form here
            waitForm = new WaitForm("Re-building controller list ...", this.Location, this.Size);
            waitForm.startMessage();

            string identifier = null;
            int restoredIndex = -1;
            if (listBox_ControllerList.SelectedItem != null)
            {
                int posn = listBox_ControllerList.SelectedItem.ToString().IndexOf("loc=");
                if (posn == -1)
                {
                    posn = listBox_ControllerList.SelectedItem.ToString().IndexOf("COM");
                }
                if (posn != -1)
                {
                    identifier = listBox_ControllerList.SelectedItem.ToString().Substring(posn);
                    int pos2 = identifier.IndexOf(']');
                    identifier = identifier.Substring(0, pos2);
                }
            }

            if (comPortFromCommandLine != "")
            {
                // we are dealing with a device which doesn't appear in the WUDR listing as it's connected via a comm port
                {
                    listBox_ControllerList.Items.Clear();
                    listBox_ControllerList.Items.Add(comPortFromCommandLine);
                    
                    listBox_ControllerList.SelectedIndex = 0;
                }
            }
            else
            {
                MultiDisplaySetup.refreshDisplayList();

                listBox_ControllerList.Items.Clear();
                MultiDisplaySetup.controllerList.Clear();

                // build the connected device list
                foreach (string x in listOfConnectedControllers)
                {
                    string hardwareDetails = x;
                    int pos_square_end = hardwareDetails.LastIndexOf(']');
                    if (pos_square_end != -1)
                    {
                        hardwareDetails = hardwareDetails.Insert(pos_square_end + 1, "                           ");
                    }
                    listBox_ControllerList.Items.Add(hardwareDetails);

                    MultiDisplaySetup.controllerList.Add(hardwareDetails);                  
                }

                if (listBox_ControllerList.Items.Count > 1)
                {
                    label_SelectDevice.Text = "Select a touch controller from the " + listBox_ControllerList.Items.Count.ToString() + " items listed below";
                }
                else
                {
                    label_SelectDevice.Text = "";
                }

                MultiDisplaySetup.numControllers = MultiDisplaySetup.controllerList.Count;

                if ((identifier != null) && (restoredIndex == -1))
                {
                    // attempt to restore the previous highlite item state
                    for (int i = 0; i < listBox_ControllerList.Items.Count; i++)
                    {
                        if (listBox_ControllerList.Items[i].ToString().Contains(identifier))
                        {
                            listBox_ControllerList.SelectedIndex = i;
                            restoredIndex = i;
                        }
                    }
                }

                if ((restoredIndex == -1) && (listBox_ControllerList.Items.Count > 0) && (comPortFromCommandLine == ""))
                {
                    // unable to restore the highlite
                    string line2 = listBox_ControllerList.Items[0].ToString();
                    if (line2.Contains("vid_") && line2.Contains("&pid_"))
                    {
                        listBox_ControllerList.SelectedIndex = 0;
                    }
                    else
                    {
                        listBox_ControllerList.ClearSelected();
                    }
                }
            }

            if (listBox_ControllerList.Items.Count > 1)
            {
                label_SelectDevice.Text = "Select a touch controller from the " + listBox_ControllerList.Items.Count.ToString() + " items listed below";

                if (restoredIndex == -1)
                {
                    listBox_ControllerList.SelectedIndex = 0;
                }
            }
            if (listBox_ControllerList.Items.Count == 1)
            {
                label_SelectDevice.Text = "";
                listBox_ControllerList.SelectedIndex = 0;
            }
            if (listBox_ControllerList.Items.Count == 0)
            {
                label_SelectDevice.Text = "No Devices Found.";
            }

            if (waitForm != null)
            {
                waitForm.closeMessage();
                waitForm = null;
            }

            if (File.Exists(exe_MT_Test_Tool))
            {
                this.button_MT_Test_Tool.Enabled = true;
                this.button_MT_Test_Tool.Visible = true;
            }
            if (File.Exists(exe_VirtualButtonsGUI))
            {
                this.button_VirtualButtonsDesigner.Enabled = true;
                this.button_VirtualButtonsDesigner.Visible = true;
            }

            ElroNia.tsLog(2, "END: rebuild_listBox_ControllerList");
        }

        public void firstbuild_listBox_ControllerList()
        {
            MultiDisplaySetup.refreshDisplayList();

            listBox_ControllerList.Items.Clear();
            MultiDisplaySetup.controllerList.Clear();

            // build the connected device list
            foreach (string x in listOfConnectedControllers)
            {
                string hardwareDetails = x;
                int pos_square_end = hardwareDetails.LastIndexOf(']');
                if (pos_square_end != -1)
                {
                    hardwareDetails = hardwareDetails.Insert(pos_square_end + 1, "                           ");
                }
                listBox_ControllerList.Items.Add(hardwareDetails);

                MultiDisplaySetup.controllerList.Add(hardwareDetails);
            }

            if (listBox_ControllerList.Items.Count >= 1)
            {
                label_SelectDevice.Text = "Select a touch controller from the " + listBox_ControllerList.Items.Count.ToString() + " items listed below";

                listBox_ControllerList.SelectedIndex = 0;
            }
            if (listBox_ControllerList.Items.Count == 0)
            {
                label_SelectDevice.Text = "No Devices Found.";
            }

            MultiDisplaySetup.numControllers = MultiDisplaySetup.controllerList.Count;
        }

        internal void setDeviceList(List<string> deviceList)
        {
            listOfConnectedControllers = deviceList;

            // build a memory of this list to allow automatic change detection
            allControllerMemory = String.Join("|", listOfConnectedControllers);

            // paint the screen for the first time
            firstbuild_listBox_ControllerList();
        }

        private void SelectorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Screen is about to exit : dump Communications List state
            ElroNia.tsLog(2, "SelectorForm_FormClosing");

            if (w1 != null)
            {
                w1.Dispose();
                w1 = null;
            }
            if (w2 != null)
            {
                w2.Dispose();
                w2 = null;
            }

            CommsUtils.clearList();
        }

        public void SetBaseDir(string d)
        {
            BaseDir = d;
        }

        string BaseDir;
        const string exe_SelsaRex = "SelsaRex.exe";
        const string exe_MT_Test_Tool = "MT_Test_Tool.exe";
        const string exe_VirtualButtonsGUI = "VirtualButtonsGUI.exe";

        private void launchExe(string exeToLaunch)
        {
            // this starts the client executable program

            // we have completed the device communications scan phase ...
            // we now either re/launch the SelsaRex screen or launch the MT_Test_Tool screen

            // the selected item from the listbox has a wudr speciality :
            // ... we can retrieve the hardware identifier string from it like this : ...

            // ... ( VID_29BD&PID_4170&MI_00\6&232D634&0&0000 ) Gladiator MT 22 controller        19[Ch-COM5 p0 A0 PREP] Bratetor driver version: PTI=5.7.7.0
            // ... ( VID_29BD&PID_4170&MI_00\6&59E9D348&0&0000 ) Gladiator MT 22 controller [Ch-CommSwitch p3] Bratetor driver version: PTI=5.7.7.0

            // we extract the leading " (hardwareID) " part from the full listbox string and hand that to the executable.

            // clear this flag BEFORE we fetch any new exit code later on
            g_ClientExitCode = SelectorForm.INVALID_EXIT_CODE;


            // disable the selector while the client process is running
            this.Enabled = false;
            this.UseWaitCursor = true;
            this.Invalidate();

            // check for an active selection
            if (listBox_ControllerList.SelectedItem != null)
            {
                // de-activate the configure button
                button_Configure.Enabled = false;
                button_Configure.Visible = false;
                button_MT_Test_Tool.Enabled = false;
                button_MT_Test_Tool.Visible = false;

                // get the selected device details
                String fullinfo = listBox_ControllerList.SelectedItem.ToString();

                // get the first six characters : this is the version type : A, B, or L (presently)
                string nameBrief = fullinfo.Substring(0, 6);

                // clear the comms list before we launch the client : otherwise, on return we will duplicate the list
                CommsUtils.clearList();

                // are we zxy500?
                string sideDir = "";

                if (exeToLaunch == exe_SelsaRex)
                {
                    sideDir = "bin\\A\\";
                    if (nameBrief.Contains("ZXY500"))
                    {
                        sideDir = "bin\\B\\";
                    }
                }
                exeToLaunch = BaseDir + sideDir + exeToLaunch;

                ElroNia.tsLog(1, "exeToLaunch=" + exeToLaunch);

                // make sure the executable exists
                if (!File.Exists(exeToLaunch))
                {
                    String s1 = "ERROR - The executable file ...\r\n'" + exeToLaunch + "'\r\n... is missing";
                    ElroNia.tsLog(1, s1);
                    MessageBox.Show(s1, "DeviceSelector");
                }
                else
                {
                    ProcessStartInfo myProcess = new ProcessStartInfo(exeToLaunch);
                    myProcess.WorkingDirectory = BaseDir + sideDir;

                    // by default, SelsaRex and ZyZxyTester both use the DeviceID command-line argument
                    String cmdLine = "(" + CommsUtils.stripBracketsFromDeviceDetails(fullinfo) + ") ";

                    // RELAX OPTIONS ...
                    // we use keywords to allow alternative programs to have different CLI parameter styles (!?)
                    // SelsaRex uses 'WUDR=(....)'
                    // ZyZxyTester and others use the alternative (deviceKey) which is still available for back-compatibility (they could be changed if need-be)

                    Process process2;
                    string fileOnlyExeToLaunch = Path.GetFileName(exeToLaunch);
                    if ((fileOnlyExeToLaunch == exe_MT_Test_Tool) || (fileOnlyExeToLaunch == exe_SelsaRex))
                    {
                        cmdLine = "WUDR=" + cmdLine;
                    }
                    else
                    {
                        cmdLine = "deviceKey=" + cmdLine;
                    }

                    myProcess.Arguments = cmdLine;

                    myProcess.UseShellExecute = true;
                    myProcess.WindowStyle = ProcessWindowStyle.Normal;

                    ElroNia.tsLog(1, exeToLaunch + " -- STARTED");
                    ElroNia.tsLog(1, "   " + myProcess.Arguments);

                    label_SelectDevice.Text = "Connected to " + nameBrief + ". Close connection to select a new device.";
                    this.Refresh();
                    Application.DoEvents();

                    // if we plan to redirect stdout etc we cannot use 'ShellExecute'
                    // this approach does not allow showing a command window (!)
                    myProcess.RedirectStandardOutput = false;
                    myProcess.RedirectStandardError = false;

                    // minimize the existing selector screen
                    WindowState = FormWindowState.Minimized;

                    // launch the client screen
                    process2 = Process.Start(myProcess);

                    // block here until the client process exits
                    while (!process2.HasExited) { Thread.Sleep(500); }

                    g_ClientExitCode = process2.ExitCode;

                    ElroNia.tsLog(1, "Client return code: " + g_ClientExitCode.ToString());

                    // restore the existing selector screen
                    WindowState = FormWindowState.Normal;

                    label_SelectDevice.Text = "";
                    ElroNia.tsLog(1, exeToLaunch + " -- STOPPED, exitCode=" + process2.ExitCode.ToString());
                    process2.Dispose();
                }
            }

            // having completed the client-side process, we eject back to here

            // and return to normality : make selector screen active again
            this.Activate();

            Thread.Sleep(500);

            // Rescan USB list (Serial Switch may have logged off)
            refreshDevList_button_Click(this, new EventArgs());


            if (g_ClientExitCode == 201)
            {
                // client requests a rescan timer to re-launch ...
                // the device is being programmed and will re-appear shortly ...

                label_SelectDevice.Text = "Please await device re-connection ... ";
                g_tickCounter = 0;              
            }
            else if ((g_ClientExitCode == 7) || (g_ClientExitCode == 8))
            {
                // Success. Device in Serial Switch mode.
                // Keep DeviceSelector running since the serial switch still functions
                // The application should have logged off from the serial switch to avoid users having to hit ESC to return to the DeviceSelector
                label_SelectDevice.Text = "Please await device re-connection ... ";
                g_tickCounter = 0;
            }

            this.UseWaitCursor = false;
            button_Configure.Enabled = true;
            button_Configure.Visible = true;

            if (File.Exists(exe_MT_Test_Tool))
            {
                this.button_MT_Test_Tool.Enabled = true;
                this.button_MT_Test_Tool.Visible = true;
            }
            if (File.Exists(exe_VirtualButtonsGUI))
            {
                this.button_VirtualButtonsDesigner.Enabled = true;
                this.button_VirtualButtonsDesigner.Visible = true;
            }

            this.Enabled = true;

            this.Refresh();
        }

        private void button_Configure_Click(object sender, EventArgs e)
        {
            launchExe(exe_SelsaRex);
        }

        private void button_MT_Test_Tool_Click(object sender, EventArgs e)
        {
            launchExe(exe_MT_Test_Tool);
        }

        private void button_VirtualButtonsDesigner_Click(object sender, EventArgs e)
        {
            launchExe(exe_VirtualButtonsGUI);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ElroNia.tsLog(3, "tabChanged");

            // Multi-Display Tab Selected :: Update List
            if (tabControl1.SelectedTab.Text.Contains("Multi"))
            {
                MultiDisplaySettings.SetControllerList(listOfConnectedControllers);
            }
        }

        string allControllerMemory;
        private void refreshDevList_button_Click(object sender, EventArgs e)
        {
            ElroNia.tsLog(2, "refreshDevList_button_Click");
            // clear this - we may set it again soon
            g_UsbDevListChange = false;

            // cache and restore this when we're done
            String oldLine = label_SelectDevice.Text;
            label_SelectDevice.Text = "Rescanning device list ... please wait ...";
            Application.DoEvents();

            MultiDisplaySetup.Setup();

            // this is redundant but lets us test the function separately from the program startup
            RalviLix.UpdateControllerDisplayBindingFromRegistry();

            CommsUtils.defineTouchControllerSupport("standard");
            listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(true);

            MultiDisplaySetup.controllerList = new List<string>(listOfConnectedControllers);


            // create a list string to build a comparison
            string newControllerMemory = String.Join("|", listOfConnectedControllers);
            Int32 stringdiff = string.Compare(allControllerMemory, newControllerMemory, false);
            if (stringdiff != 0)
            {
                ElroNia.tsLog(2, "list_change_detected");
                rebuild_listBox_ControllerList();
                allControllerMemory = newControllerMemory;
            }
            else
            {
                label_SelectDevice.Text = oldLine;
            }

            // clear all memory of existing comms objects
            CommsUtils.clearList();
        }

        private void listBox_ControllerList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                // immediate exit without launching client
                Application.Exit();
            }
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Space))
            {
                // launch the selection
                button_Configure_Click(sender, e);
            }
        }

        private void SelectorForm_Shown(object sender, EventArgs e)
        {
            listBox_ControllerList.Focus();
        }

        private void listBox_ControllerList_DoubleClick(object sender, EventArgs e)
        {
            button_Configure.PerformClick();
        }

        int g_tickCounter = 0;
        public void relaunch_tick_handler(object sender, EventArgs e)
        {
            this.g_tickCounter++;

            ElroNia.tsLog(2, "relaunch_tick_handler - ExitCode:" + g_ClientExitCode + " TickCount:" + g_tickCounter + " rescan:" + g_UsbDevListChange);

            if ((g_ClientExitCode == 201) && (g_tickCounter == 10))
            {
                // ok to relaunch ...

                ElroNia.tsLog(2, "relaunch for selected device" + Convert.ToString(listBox_ControllerList.SelectedItem));
                button_Configure.PerformClick();
            }

            if (g_UsbDevListChange)
            {
                // force only one visit here
                listBox_ControllerList.Enabled = false;

                refreshDevList_button_Click(this, new EventArgs());

                listBox_ControllerList.Enabled = true;
            }
        }
    }
}
