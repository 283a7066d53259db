/*
 * Drives the device-selector window. It fills the controller list box from detected controllers,
 * sets the tool buttons from the model's availability checks and the selected device's model code,
 * and launches tools through the model while the form is hidden and disabled. The relaunch timer
 * rescans when DeviceDetectionHandler flags a change, re-opens the configuration tool after exit
 * code 201, and shows the serial button when a port other than COM1 exists.
 * listOfConnectedControllers must be set by SetDeviceList or a refresh before the methods that
 * read it run.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

using WelleRel.Presenters;
using WelleRel.Views;
using WelleRel;
using DeviceSelector.Views;
using DeviceSelector.Models;

using Bratetor.SolriTro;

namespace DeviceSelector.Presenters
{
    public class DeviceSelectorPresenter
    {
        private readonly I_DeviceSelectorView view;
        private readonly I_DeviceSelectorModel model;
        public static UserControl AboutPage_View;
        public static AboutPagePresenter AboutPage_Presenter = null;
        
        /// <summary>
        /// Created only while OnSerialConnection_Pressed shows the serial dialog, and set back to
        /// null once the dialog closes.
        /// </summary>
        public static SerialConnectionView SerialConnection_View;
        public static SerialConnectionPresenter SerialConnection_Presenter = null;

        WaitForm waitForm;

        List<String> listOfConnectedControllers;
        /// <summary>
        /// Last controller list joined with '|', or 'unsetlist' after InitialiseGUI;
        /// OnRefreshDeviceList_Pressed compares a fresh join against it to decide whether to
        /// rebuild the list box.
        /// </summary>
        string allControllerMemory;

        /// <summary>
        /// Counts relaunch timer ticks since the last reset; LaunchApplication resets it to 0 after
        /// exit codes 201, 7 and 8, and a 201 relaunch fires when it reaches 10.
        /// </summary>
        int g_tickCounter = 0;

        /// <summary>
        /// Set by InitialiseGUI; when true, OnFormLoad launches SelsaRex at once and
        /// LaunchApplication does not show the form again afterwards.
        /// </summary>
        bool controllerPassthrough;
        string passthroughDeviceDetails;

        string comPortFromCommandLine = "";

        public DeviceSelectorPresenter(I_DeviceSelectorView _view, I_DeviceSelectorModel _model)
        {
            this.view = _view;
            this.model = _model;
            // Links the view back to this presenter so its event handlers can call the On*
            // methods.
            this.view.Presenter = this;                       
        }

        public void InitialiseGUI(bool _controllerPassthrough = false, string _deviceDetails = null)
        {
            view.ApplicationRelaunch_Timer.Interval = 100;    // relaunch timer = 0.1 sec
            view.ApplicationRelaunch_Timer.Enabled = true;    // relaunch timer = ON

            view.ControllerList_ListBox.ClearSelected();
            view.ControllerList_ListBox.Items.Clear();
            //== UPDATE TAB CONTROLS =========================
            // add the Group Calibration & Multi Display Settings tab...
            view.Main_TabControl.Controls.Add((TabPage)MultiDisplaySettings.GetTabPage());
            //== SETUP DISPLAYS & CONTROLLERS =============
            MultiDisplaySetup.Setup();
            RalviLix.UpdateControllerDisplayBindingFromRegistry();
            //== ABOUT PAGE SETUP =============
            AboutPage_View = GlobalFunctions.SetupUserControl<AboutPageView>(view.About_TabPage, AboutPage_View);
            AboutPage_Presenter = new AboutPagePresenter((AboutPageView)AboutPage_View);
            (AboutPage_Presenter as AboutPagePresenter).InitialiseGUI(view.Main_TabControl, view.About_TabPage);
            
            // Placeholder snapshot; SetDeviceList replaces it with the real joined list.
            allControllerMemory = "unsetlist";
            DeviceDetectionHandler.startWatchingUsbDevices();
            InitialiseButtons();
            // Runs while the list box has just been cleared, so nothing is selected and the test
            // tool and designer buttons are hidden.
            OnControllerListIndex_Changed();

            // Stored last, so InitialiseGUI has to run before OnFormLoad reads these two fields.
            controllerPassthrough = _controllerPassthrough;
            passthroughDeviceDetails = _deviceDetails;
        }

        /// <summary>
        /// Here executable availability decides both Enabled and Visible; SetButtonsState later
        /// toggles only Enabled, and OnControllerListIndex_Changed changes Visible per device
        /// model.
        /// </summary>
        public void InitialiseButtons()
        {
            //== CONFIGURE BUTTON ===========================
            if (model.Is_SelsaRex_Available())
            {
                this.view.Configure_Button.Enabled = true;
                this.view.Configure_Button.Visible = true;
            }
            else
            {
                this.view.Configure_Button.Enabled = false;
                this.view.Configure_Button.Visible = false;
            }
            //== TEST TOOL BUTTON ===========================
            if (model.Is_TestTool_Available())
            {
                this.view.TestTool_Button.Enabled = true;
                this.view.TestTool_Button.Visible = true;
            }
            else
            {
                this.view.TestTool_Button.Enabled = false;
                this.view.TestTool_Button.Visible = false;
            }            
            //== VIRTUAL BUTTON DESIGNER BUTTON ==============
            if (model.Is_VirtualButtonDesigner_Available())
            {
                this.view.VirtualButtonsDesigner_Button.Enabled = true;
                this.view.VirtualButtonsDesigner_Button.Visible = true;
            }
            else
            {
                this.view.VirtualButtonsDesigner_Button.Enabled = false;
                this.view.VirtualButtonsDesigner_Button.Visible = false;
            }
        }

        /// <summary>
        /// With no controllers all three buttons are disabled whatever _state says. With
        /// controllers, true enables only the buttons whose executable exists and false disables
        /// all three. Visibility is left as it is.
        /// </summary>
        public void SetButtonsState(bool _state)
        {
            if (listOfConnectedControllers.Count > 0)
            {
                if (_state == true)
                {
                    //== CONFIGURE BUTTON ================================
                    if (model.Is_SelsaRex_Available()) { this.view.Configure_Button.Enabled = true; }
                    //== TEST TOOL BUTTON ================================
                    if (model.Is_TestTool_Available()) { this.view.TestTool_Button.Enabled = true; }
                    //== VIRTUAL BUTTON DESIGNER BUTTON =================
                    if (model.Is_VirtualButtonDesigner_Available()) { this.view.VirtualButtonsDesigner_Button.Enabled = true; }
                }
                else
                {
                    view.Configure_Button.Enabled = false;
                    view.TestTool_Button.Enabled = false;
                    view.VirtualButtonsDesigner_Button.Enabled = false;
                }
            }
            else
            {
                view.Configure_Button.Enabled = false;
                view.TestTool_Button.Enabled = false;
                view.VirtualButtonsDesigner_Button.Enabled = false;
            }
        }

        public void UpdateControllerListState()
        {
            // Brings the device tab to the front before adjusting the visibility of its controls.
            view.Main_TabControl.SelectedTab = view.DeviceSelector_TabPage;
            if (listOfConnectedControllers.Count > 0)
            {
                // Counts entries not containing 'ZXYBC1-U-OFF-50-A'; e.g. one such entry plus one
                // 'ZXY200' entry gives count 1 and enables the multi display tab, while that entry
                // alone gives 0 and disables it.
                int count = 0;
                foreach (String name in listOfConnectedControllers)
                {
                    if (name.Contains("ZXYBC1-U-OFF-50-A")) { } //do nothing etc.
                    else
                    {
                        count++;
                    }
                }
                if (count > 0)
                {
                    (MultiDisplaySettings.GetTabPage()).Enabled = true;
                }
                else
                {
                    (MultiDisplaySettings.GetTabPage()).Enabled = false;
                }

                // With controllers present, the list box and its label replace the connect-prompt
                // image and message.
                view.USBConnection_PictureBox.Visible = false;
                view.ConnectControllerMessage_Label.Visible = false;
                view.USBConnected_PictureBox.Visible = true;
                view.ControllerList_ListBox.Visible = true;
                view.SelectedDeviceLabel.Visible = true;
            }
            else
            {
                (MultiDisplaySettings.GetTabPage()).Enabled = false;

                view.USBConnection_PictureBox.Visible = true;
                view.ConnectControllerMessage_Label.Visible = true;
                view.USBConnected_PictureBox.Visible = false;
                view.ControllerList_ListBox.Visible = false;
                view.SelectedDeviceLabel.Visible = false;
            }
        }

        //==================================================================================================================

        public void OnFormLoad()
        {
            // Passthrough needs both the flag and the details from InitialiseGUI.
            // LaunchApplication uses the details only if the list box already has a selection, and
            // the form is closed afterwards either way.
            if (controllerPassthrough == true && passthroughDeviceDetails != null)
            {
                LaunchApplication(ApplicationType.SelsaRex, passthroughDeviceDetails);
                view.DeviceSelector_Form.Close();
            }
        }

        public void OnFormShown()
        {
            view.ControllerList_ListBox.Focus();    // to ensure that the ControllerList gets the Focus on form Startup
        }

        public void OnFormClose()
        {
            ElroNia.tsLog(LOG.DEBUG, "SelectorForm_FormClosing");
            CommsUtils.clearList();
        }

        public void OnSelectedTabChanged()
        {
            ElroNia.tsLog(LOG.TRACE, "tabChanged");

            // The multi display tab is recognised by its text containing 'Multi'; it receives the
            // current controller list each time it is selected.
            if (view.Main_TabControl.SelectedTab.Text.Contains("Multi"))
            {
                MultiDisplaySettings.SetControllerList(listOfConnectedControllers);
            }
        }

        public void OnConfigureDevice_Pressed()
        {
            LaunchApplication(ApplicationType.SelsaRex);
        }

        public void OnLaunch_TestTool_Pressed()
        {
            LaunchApplication(ApplicationType.TestTool);
        }

        public void OnLaunch_VirtualButtonsDesigner_Pressed()
        {
            LaunchApplication(ApplicationType.VirtualButtonsDesigner);
        }

        public void OnRefreshDeviceList_Pressed()
        {
            ElroNia.tsLog(LOG.DEBUG, "refreshDevList_button_Click");
            // Cleared first, so RelaunchTimer_Tick only rescans again if the flag is set after
            // this point.
            DeviceDetectionHandler.deviceListChanged = false;
            string original_label = view.SelectedDeviceLabel.Text;
            view.SelectedDeviceLabel.Text = "Scanning for Devices... Please wait.";
            // Lets the window paint the scanning message before the blocking setup and scan calls
            // below.
            Application.DoEvents();
            MultiDisplaySetup.Setup();
            RalviLix.UpdateControllerDisplayBindingFromRegistry();
            //===========================================================================================================
            CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);
            listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(true);
            // MultiDisplaySetup gets its own copy, so later Clear calls on it leave
            // listOfConnectedControllers intact.
            MultiDisplaySetup.controllerList = new List<String>(listOfConnectedControllers);
            //===========================================================================================================
            //... compare controller lists... if changed then rebuild listbox_devices...
            string t = String.Join("|", listOfConnectedControllers);
            // Order matters: controllers found as 'A','B' give 'A|B', and the same two found as
            // 'B','A' give 'B|A', which counts as a change and rebuilds the list box.
            if (String.Compare(allControllerMemory, t, false) != 0)
            {   // update if lists are different
                ElroNia.tsLog(LOG.DEBUG, "list_change_detected");
                ReloadControllerListBox();
                allControllerMemory = t;
            }
            else
            {
                // On no change, the list box is left as it is and the label text saved before the
                // scan is put back.
                view.SelectedDeviceLabel.Text = original_label;
            }

            // Runs on both branches and re-enables the buttons that LaunchApplication disabled.
            SetButtonsState(true);
            CommsUtils.clearList();
        }

        public void OnSerialConnection_Pressed()
        {
            // the serial selector form is a separate form so all events are handled within the child-form...
            SerialConnection_View = new SerialConnectionView();
            SerialConnection_Presenter = new SerialConnectionPresenter(SerialConnection_View);
            view.DeviceSelector_Form.Enabled = false;   // prevent receiving additional commands from main form when Serial Connection Form is active
            // ShowDialog blocks until the serial dialog closes, so the main form is re-enabled and
            // the references are dropped only after that.
            SerialConnection_View.ShowDialog();
            SerialConnection_View.Dispose();

            view.DeviceSelector_Form.Enabled = true;
            // don't keep the view/presenter objects in memory...
            SerialConnection_View = null;
            SerialConnection_Presenter = null;
        }

        public void LaunchApplication(ApplicationType _appType, string _deviceDetails = null)
        {
            // The form is disabled with a wait cursor for the whole call, including the time the
            // tool runs, and restored at the end.
            view.DeviceSelector_Form.Enabled = false;
            view.DeviceSelector_Form.UseWaitCursor = true;
            view.DeviceSelector_Form.Invalidate();

            // we want to launch tool for the selected device, so first make sure one is selected...
            if (view.ControllerList_ListBox.SelectedItem != null)
            {
                // Buttons stay disabled during the launch. The model gets the caller's details if
                // any were passed, and otherwise the selected item's text; DeviceType is then
                // derived from that same string by the model's setter.
                SetButtonsState(false);
                //== UPDATE MODEL ==============================
                if (_deviceDetails == null) { model.DeviceDetails = view.ControllerList_ListBox.SelectedItem.ToString(); model.DeviceType = model.DeviceDetails; }
                else { model.DeviceDetails = _deviceDetails; model.DeviceType = model.DeviceDetails; }

                // clear units connected QUERY flag in COMMS
                // called to reset sendQuery_needed flag so that we can re-query the units when
                // launching back into the device selector application...useful for the multidisplay setting case
                CommsUtils.clearList();
            
                //==============================================================================
                // launch configuration tool for the selected device
                view.DeviceSelector_Form.Hide();
                // Blocks until the tool exits; in passthrough mode the form stays hidden, and
                // OnFormLoad then closes it.
                model.LaunchApplicationExecutable(_appType, controllerPassthrough);
                if (controllerPassthrough == false) { view.DeviceSelector_Form.Show(); }    // restore focus to the DeviceSelector
            }
            // The device list is rescanned after each call, whether or not a tool was launched.
            OnRefreshDeviceList_Pressed();
            // NOTE: relaunch is to any of the tools...conditioned on accepted exit codes
            if ((model.ExitCode == 201) ||     // 201 = relaunch for V2 version
                (model.ExitCode == 7) ||    // 7   = relaunch to allow SelsaRex to setup startup parameter menu visibility details
                (model.ExitCode == 8))    // 8   = relaunch to allow auto detection of the correct device
            {
                view.SelectedDeviceLabel.Text = "Re-connecting... Please wait.";
                // Restarting the count makes RelaunchTimer_Tick re-open the configuration tool at
                // tick 10, about 1 s at the 100 ms interval. Only 201 triggers that relaunch;
                // codes 7 and 8 get only the message and the reset.
                g_tickCounter = 0;
            }

            SetButtonsState(true);
            view.DeviceSelector_Form.UseWaitCursor = false;
            view.DeviceSelector_Form.Enabled = true;
            view.DeviceSelector_Form.Invalidate();
            view.DeviceSelector_Form.Focus();
        }

        public void InitialiseControllerListBox()
        {
            MultiDisplaySetup.refreshDisplayList();

            view.ControllerList_ListBox.Items.Clear();
            MultiDisplaySetup.controllerList.Clear();


            // Fills both the list box and MultiDisplaySetup.controllerList from
            // listOfConnectedControllers.
            AssignConnectedControllers();

            // if there are items connected to the pc, then display a message/start detection of these items...
            if (view.ControllerList_ListBox.Items.Count >= 1) // if there are items connected to the pc, then display a message/start detection of these items...
            {
                view.SelectedDeviceLabel.Text = "Available Devices";
                //==========================================================
                view.ControllerList_ListBox.SelectedIndex = 0;
            }

            if (view.ControllerList_ListBox.Items.Count == 0)
            {
                view.SelectedDeviceLabel.Text = "No Devices Found.";
            }

            // Counted after AssignConnectedControllers, so it matches the entries just added.
            MultiDisplaySetup.numControllers = MultiDisplaySetup.controllerList.Count;

            SetButtonsState(true);
            UpdateControllerListState();
        }

        public void ReloadControllerListBox()
        {
            ElroNia.tsLog(LOG.DEBUG, "START: rebuild_listBox_ControllerList");
            //=== RUN TO DETECT DEVICE CHANGES ==========================
            string detailsForSelectedItem = null;
            int foundIndex = -1;
            
            // this record the current selected item so to check whether it exists in the new list of connected controllers...
            // NOTE:the see if current device serial number matches any new device serial number...
            
            if (view.ControllerList_ListBox.SelectedItem != null)
            {
                // The selected device is remembered by the text from 'loc=' up to the next ']';
                // e.g. 'ZXY200 [loc=1-2] ...' gives 'loc=1-2'. Entries without 'loc=' are not
                // remembered, and the cut below expects a ']' after 'loc='.
                int index = view.ControllerList_ListBox.SelectedItem.ToString().IndexOf("loc=");
                if (index != -1)
                {
                    detailsForSelectedItem = view.ControllerList_ListBox.SelectedItem.ToString().Substring(index);
                    index = detailsForSelectedItem.IndexOf(']');
                    detailsForSelectedItem = detailsForSelectedItem.Substring(0, index);
                }
            }
            if (comPortFromCommandLine != "")
            {
                view.ControllerList_ListBox.Items.Clear();
                view.ControllerList_ListBox.Items.Add(comPortFromCommandLine);
                view.ControllerList_ListBox.SelectedIndex = 0;
            }
            else
            {
                MultiDisplaySetup.refreshDisplayList();
                view.ControllerList_ListBox.Items.Clear();
                MultiDisplaySetup.controllerList.Clear();

                //== BUILD NEW LIST ON DEVICES CONNECTED =====================
                AssignConnectedControllers();

                if (view.ControllerList_ListBox.Items.Count > 0)
                {
                    view.SelectedDeviceLabel.Text = "Available Devices";
                }
                else
                {
                    view.SelectedDeviceLabel.Text = "No Devices Found";
                }

                MultiDisplaySetup.numControllers = MultiDisplaySetup.controllerList.Count;

                //== SELECT SAME DEVICE AS OLD EXISTING SELECTION IF IT'S STILL AVAILABLE ===
                //   PARSE THE LIST ITEM, RATHER THAN ADVANCING THE INDEX SIGN BY STRING, AS THE SERIAL NUMBER LENGTH VARIES...
                if (detailsForSelectedItem != null && foundIndex == -1)  // if a device has been selected and it exists in the new list, keep it selected..
                {
                    for (int i = 0; i < view.ControllerList_ListBox.Items.Count; i++)
                    {
                        // Matched with Contains, because the padding added by
                        // AssignConnectedControllers changes the full text but keeps the 'loc='
                        // part.
                        if (view.ControllerList_ListBox.Items[i].ToString().Contains(detailsForSelectedItem))
                        {
                            view.ControllerList_ListBox.SelectedIndex = i;
                            foundIndex = i;
                            break;
                        }
                    }
                }

                detailsForSelectedItem = null; // reset ready for next time...
                
                //== DEFAULT FIRST LIST ITEM TO BE SELECTED IF A DEVICE EXISTS IN THE LISTBOX =====
                if (foundIndex == -1 && view.ControllerList_ListBox.Items.Count > 0)                 // if not already selected and there are items in list...
                {
                    string item = view.ControllerList_ListBox.Items[0].ToString();
                    // Only an entry with 'vid_' and '&pid_' is preselected here; otherwise the
                    // selection is cleared.
                    if (item.Contains("vid_") && item.Contains("&pid_"))
                    {
                        view.ControllerList_ListBox.SelectedIndex = 0;    // set first all as Active
                    }
                    else    // this is for serial comms etc
                    {
                        view.ControllerList_ListBox.ClearSelected();
                    }
                }
            }

            //=============================================================

            if (view.ControllerList_ListBox.Items.Count > 1)
            {
                // These count checks run after either branch: with more than one entry and no
                // restored selection, the first entry is selected, even if the check above cleared
                // it.
                view.SelectedDeviceLabel.Text = "Available Devices";
                //======================
                if (foundIndex == -1) // if no item already selected..
                {
                    view.ControllerList_ListBox.SelectedIndex = 0;
                }
            }

            // A single entry is selected whether or not it was restored.
            if (view.ControllerList_ListBox.Items.Count == 1)
            {
                view.SelectedDeviceLabel.Text = "Available Devices";
                //======================
                view.ControllerList_ListBox.SelectedIndex = 0;
            }

            if (view.ControllerList_ListBox.Items.Count == 0)
            {
                view.SelectedDeviceLabel.Text = "No Devices Found.";
            }
            //=============================================================

            if (waitForm != null) { waitForm.closeMessage(); waitForm = null; }

            SetButtonsState(true);
            UpdateControllerListState();
            ElroNia.tsLog(LOG.DEBUG, "END: rebuild_listBox_ControllerList");
        }

        public void OnControllerListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape quits the whole application; Return or Space launches the configuration tool,
            // as the Configure button does.
            if (e.KeyCode == Keys.Escape) 
            {
                Application.Exit();
            }
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space) 
            {
                OnConfigureDevice_Pressed();
            }
        }

        public void OnControllerListIndex_Changed()
        {
            if (view.ControllerList_ListBox.SelectedItem != null)
            {
                // Visibility follows the model code in the entry text. ZXY150, ZXY200 and ZXY300
                // may show the test tool only, ZXY500 both tools, ZXYBC1 the test tool, and
                // anything else neither. A tool is made visible only when its executable exists.
                if (view.ControllerList_ListBox.SelectedItem.ToString().Contains("ZXY150") ||
                    view.ControllerList_ListBox.SelectedItem.ToString().Contains("ZXY200") ||
                    view.ControllerList_ListBox.SelectedItem.ToString().Contains("ZXY300"))
                {
                    if (model.Is_TestTool_Available()) { view.TestTool_Button.Visible = true; }
                    view.VirtualButtonsDesigner_Button.Visible = false;
                }
                else
                    if (view.ControllerList_ListBox.SelectedItem.ToString().Contains("ZXY500"))
                    {
                        if (model.Is_TestTool_Available()) { view.TestTool_Button.Visible = true; }
                        if (model.Is_VirtualButtonDesigner_Available()) { view.VirtualButtonsDesigner_Button.Visible = true; }
                    }
                    else
                        if (view.ControllerList_ListBox.SelectedItem.ToString().Contains("ZXYBC1"))
                        {
                            if (model.Is_TestTool_Available()) { view.TestTool_Button.Visible = true; }
                            view.VirtualButtonsDesigner_Button.Visible = false;
                        }
                        else
                        {
                            view.TestTool_Button.Visible = false;
                            view.VirtualButtonsDesigner_Button.Visible = false;
                        }
            }
            else
            {
                view.TestTool_Button.Visible = false;
                view.VirtualButtonsDesigner_Button.Visible = false;
            }
        }

        public void SetDeviceList(List<String> deviceList)
        {
            // Stores the list and its joined snapshot together, so the next refresh rebuilds the
            // list box only if detection finds something different.
            listOfConnectedControllers = deviceList;
            allControllerMemory = String.Join("|", listOfConnectedControllers);
            InitialiseControllerListBox();
        }

		public void RelaunchTimer_Tick()
		{
            // Runs every 100 ms as set in InitialiseGUI. The count keeps rising between resets, so
            // a 201 relaunch fires once, at the tenth tick after LaunchApplication reset it.
            g_tickCounter++;
            // Besides the checks below, each tick shows the serial button only when a port other
            // than COM1 exists: ports ['COM1'] hide it, ['COM1','COM3'] show it.
            ElroNia.tsLog(LOG.DEBUG, "relaunch_tick_handler - ExitCode:" + model.ExitCode.ToString() + " TickCount:" + g_tickCounter.ToString() + " rescan:" + DeviceDetectionHandler.deviceListChanged.ToString());
            //=== CHECK RELAUNCH FLAG ================================================
            if (model.ExitCode == 201)  //model.ExitCode = configuration tool relaunch exit code 
            {
                if (g_tickCounter == 10)
                {
                    ElroNia.tsLog(LOG.DEBUG, "relaunch for selected device" + view.ControllerList_ListBox.SelectedItem);
                    this.OnConfigureDevice_Pressed();
                }
            }
            //=====================================================================
            //=== CHECK FOR DEVICE CHANGES ========================================
            if (DeviceDetectionHandler.deviceListChanged == true)
            {
                // User input to the list box is blocked while it is rebuilt.
                view.ControllerList_ListBox.Enabled = false;
                this.OnRefreshDeviceList_Pressed();
                UpdateControllerListState();
                view.ControllerList_ListBox.Enabled = true;
            }
            //=====================================================================
            if (SerialPort.GetPortNames().Any(p => p != "COM1")) { view.SerialConnection_Button.Enabled = true; view.SerialConnection_Button.Visible = true; }
            else { view.SerialConnection_Button.Enabled = false; view.SerialConnection_Button.Visible = false; }
        }

        private void AssignConnectedControllers()
        {
            foreach (String listedController in listOfConnectedControllers)
            {
                string info = listedController;

                // Pads each entry with spaces after its last ']'; entries with no ']' are added
                // unchanged. The same padded text goes to the list box and to
                // MultiDisplaySetup.controllerList, so both hold identical strings.
                int index = info.LastIndexOf(']');
                //=== ADD Additional whitespace to accommodate better detail for serial number ===
                if (index != -1) { info = info.Insert(index + 1, "                           "); }
                //===============================================================================
                view.ControllerList_ListBox.Items.Add(info);

                //=== UPDATE CONTROLLER LIST FOR USE IN MULTI DISPLAY SETTINGS ======
                MultiDisplaySetup.controllerList.Add(info);
            }
        }
    }
}
