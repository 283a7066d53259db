/*
 * Routes keyboard shortcuts, tab changes and several button and check box events of the main form
 * to the touch controller and to helper windows. Key-down events from the form and the main tab
 * control both go through LookForKeyDown. It shows the Alt-key soft-key hints, picks an action
 * from the selected main tab and Manual Setup sub-tab, and hides the hints once a key has fired.
 * LookForKeyUp hides them when Alt is released. While a forced firmware update or a disabled GUI
 * is flagged, only the firmware update tab can be selected, and entering some tabs refreshes their
 * buttons and layout. The identify-display button opens one borderless cover form per screen
 * listing the display and its assigned controllers, and the axis check boxes turn their state into
 * calls chosen by the connected controller type.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using Microsoft.Win32;
using System.Drawing.Text;
using System.Security.Principal;

using Bratetor.SolriTro;


namespace WelleRel {
    public partial class WelleRel_Form : Form {

        //Handle and process all the KeyDown events for this form and it's child UI controls
        private void LookForKeyDown(KeyEventArgs e) {
            // Set only when an enabled control was actually triggered; at the end it decides
            // whether the soft-key hints are hidden again.
            bool bKeyFound = false;
            bool bAltKeyUsed = false;

            //Check if its the alt-key showing the shortcut keys or dismisses this form
            if ((e.Modifiers & Keys.Alt) == Keys.Alt) {
                // Any Alt combination is marked as suppressed, so the key is not passed on to the
                // underlying control and no KeyPress follows it.
                e.SuppressKeyPress = true;
                // Alt+F4 closes the form, but the rest of this method still runs in the same call.
                if (e.KeyCode == Keys.F4) {
                    Close();
                }
                // The first Alt key-down turns the hints on; later key-downs with Alt held reach
                // the shortcut lookup below with the hints already showing.
                if (ShowingAltKeys == false) {
                    ShowHideSoftKeys(true);
                }
            }

            //Do appropriate functions for the UI page selected
            if (ShowingAltKeys == true) {
                //Look for key equivalents to the UI control
                if (tabControl_Main.SelectedTab == tabPage_InstallWizard) {
                    // Install wizard page: G opens the guide, and the digits 1 to 4, from the main
                    // row or the number pad, start the wizard steps in order. The click handlers
                    // are called directly, so each call is gated on its button's Enabled state
                    // here.
                    switch (e.KeyCode) {
                        case Keys.G:
                            if (Button_IT_Guide.Enabled) {
                                bKeyFound = true;
                                button_itguide_Click(this, new EventArgs());
                            }
                            break;

                        case Keys.D1:
                        case Keys.NumPad1:
                            if (button_InstallWizard_IntegrationTests.Enabled) {
                                bKeyFound = true;
                                button_InstallWizard_IntegrationTests_Click(this, new EventArgs());
                            }
                            break;

                        case Keys.D2:
                        case Keys.NumPad2:
                            if (button_InstallWizard_BasicSetup.Enabled) {
                                bKeyFound = true;
                                button_InstallWizard_BasicSetup_Click(this, new EventArgs());
                            }
                            break;

                        case Keys.D3:
                        case Keys.NumPad3:
                            if (button_InstallWizard_Calibrate.Enabled) {
                                bKeyFound = true;
                                button_InstallWizard_Calibrate_Click(this, new EventArgs());
                            }
                            break;

                        case Keys.D4:
                        case Keys.NumPad4:
                            if (button_InstallWizard_TouchTest.Enabled) {
                                bKeyFound = true;
                                button_InstallWizard_TouchTest_Click(this, new EventArgs());
                            }
                            break;
                    }
                } else if (tabControl_Main.SelectedTab == tabPage_ManualSetup && tabControl_ManualSetup.SelectedTab == tabPage_ControllerOptions) {
                    switch (e.KeyCode) {
                        case Keys.OemMinus:
                        case Keys.Subtract:
                            if (button_Decrease_NumberOfTouches.Enabled) {
                                bKeyFound = true;
                                button_Decrease_NumberOfTouches.PerformClick();
                            }
                            break;

                        case Keys.Oemplus:
                        case Keys.Add:
                            if (button_Increase_NumberOfTouches.Enabled) {
                                bKeyFound = true;
                                button_Increase_NumberOfTouches.PerformClick();
                            }
                            break;

                        default:
                            //Look for key button for a soft key
                            foreach (SoftKey s in allSoftKeys) {
                                if (e.KeyCode == s.softKeyKeyCode) {
                                    if (s.softKeyButton.Enabled) {
                                        bKeyFound = true;
                                        s.softKeyButton.PerformClick();
                                    }
                                }
                            }
                            break;
                    }
                } else if (tabControl_Main.SelectedTab == tabPage_ManualSetup && tabControl_ManualSetup.SelectedTab == tabPage_Sensitivity) {
                    // Entering this branch switches the slider labels to their underlined form, so
                    // the A, C and D shortcuts below become visible on ZXY100 controllers.
                    ShowHideSliderHints(true);
                    switch (e.KeyCode) {
                        // A, D and C move focus to the activation, deactivation and coarse
                        // sensitivity sliders. The hints are turned off and on again around the
                        // focus change, and bKeyFound stays false, so the hints stay up for a
                        // following plus or minus.
                        case Keys.A:
                            ShowHideSoftKeys(false);
                            trackBar_TouchThreshold.Focus();
                            ShowHideSoftKeys(true);
                            break;

                        case Keys.D:
                            ShowHideSoftKeys(false);
                            trackBar_LowerTouchThreshold.Focus();
                            ShowHideSoftKeys(true);
                            break;

                        case Keys.C:
                            ShowHideSoftKeys(false);
                            trackBar_GlassThickness.Focus();
                            ShowHideSoftKeys(true);
                            break;

                        // Minus and plus act on whichever slider thresholdControlSelection names;
                        // for any other selection value nothing is clicked.
                        case Keys.OemMinus:
                        case Keys.Subtract:
                            switch (thresholdControlSelection) {
                                case ThresholdControlSelection.GLASS_THICKNESS:
                                    if (button_Decrease_GlassThickness.Enabled) {
                                        bKeyFound = true;
                                        button_Decrease_GlassThickness.PerformClick();
                                    }
                                    break;

                                case ThresholdControlSelection.TOUCH_THRESHOLD:
                                    if (button_Decrease_TouchThreshold.Enabled) {
                                        bKeyFound = true;
                                        button_Decrease_TouchThreshold.PerformClick();
                                    }
                                    break;

                                case ThresholdControlSelection.LOWER_TOUCH_THRESHOLD:
                                    if (button_Decrease_LowerTouchThreshold.Enabled) {
                                        bKeyFound = true;
                                        button_Decrease_LowerTouchThreshold.PerformClick();
                                    }
                                    break;
                            }
                            break;

                        case Keys.Oemplus:
                        case Keys.Add:
                            switch (thresholdControlSelection) {
                                case ThresholdControlSelection.GLASS_THICKNESS:
                                    if (button_Increase_GlassThickness.Enabled) {
                                        bKeyFound = true;
                                        button_Increase_GlassThickness.PerformClick();
                                    }
                                    break;

                                case ThresholdControlSelection.TOUCH_THRESHOLD:
                                    if (button_Increase_TouchThreshold.Enabled) {
                                        bKeyFound = true;
                                        button_Increase_TouchThreshold.PerformClick();
                                    }
                                    break;

                                case ThresholdControlSelection.LOWER_TOUCH_THRESHOLD:
                                    if (button_Increase_LowerTouchThreshold.Enabled) {
                                        bKeyFound = true;
                                        button_Increase_LowerTouchThreshold.PerformClick();
                                    }
                                    break;
                            }
                            break;
                        // S applies the suggested touch threshold settings.
                        case Keys.S:
                            if (button_SuggestedSettings_TouchThreshold.Enabled) {
                                bKeyFound = true;
                                button_SuggestedSettings_TouchThreshold.PerformClick();
                            }
                            break;
                    }

                } else if (tabControl_Main.SelectedTab == tabPage_ManualSetup && tabControl_ManualSetup.SelectedTab == tabPage_PalmRejection) {
                    // Palm rejection sub-tab: minus and plus step the threshold, and S applies the
                    // suggested value.
                    switch (e.KeyCode) {
                        case Keys.OemMinus:
                        case Keys.Subtract:
                            if (button_Decrease_PalmRejectionThreshold.Enabled) {
                                bKeyFound = true;
                                button_Decrease_PalmRejectionThreshold.PerformClick();
                            }
                            break;

                        case Keys.Oemplus:
                        case Keys.Add:
                            if (button_Increase_PalmRejectionThreshold.Enabled) {
                                bKeyFound = true;
                                button_Increase_PalmRejectionThreshold.PerformClick();
                            }
                            break;

                        case Keys.S:
                            if (button_SuggestedSettings_PalmRejectionThreshold.Enabled) {
                                bKeyFound = true;
                                button_SuggestedSettings_PalmRejectionThreshold.PerformClick();
                            }
                            break;
                    }
                } else if (tabControl_Main.SelectedTab == tabPage_ManualSetup && tabControl_ManualSetup.SelectedTab == tabPage_AxisOptions) {
                    // Axis options sub-tab: S toggles the XY swap, and every other key goes to the
                    // soft-key table.
                    if (e.KeyCode == Keys.S) {
                        if (button_SwapXY.Enabled) {
                            bKeyFound = true;
                            button_SwapXY.PerformClick();
                        }
                    } else {
                        //Look for key button for a soft key
                        foreach (SoftKey s in allSoftKeys) {
                            if (e.KeyCode == s.softKeyKeyCode) {
                                if (s.softKeyButton.Enabled) {
                                    bKeyFound = true;
                                    s.softKeyButton.PerformClick();
                                }
                            }
                        }
                    }
                } else {
                    // All other pages use only the soft-key table.
                    foreach (SoftKey s in allSoftKeys) {
                        if (e.KeyCode == s.softKeyKeyCode) {
                            if (s.softKeyButton.Enabled) {
                                bKeyFound = true;
                                s.softKeyButton.PerformClick();
                            }
                        }
                    }
                }
            }


            // Hiding the hints after a successful shortcut means the next Alt key-down shows them
            // again; unmatched keys leave them on screen.
            if (bKeyFound) {
                ShowHideSoftKeys(false);
            }
        }//LookForKeyDown()

        /// <summary>
        /// Only ZXY100 controllers get hint text; the three slider labels are rebuilt with their
        /// current trackbar values. With show set, a leading '&amp;' underlines the first letter:
        /// '&amp;Activation Threshold: 12' appears with the A underlined, matching the A, C and D
        /// keys in LookForKeyDown. Without a controller, or with another type, the labels are left
        /// unchanged.
        /// </summary>
        private void ShowHideSliderHints(bool show) {
            if ((touchController!=null) && touchController.touchControllerType == TouchController.TouchControllerType.ZXY100) {
                if (show) {
                    label_TouchThreshold.Text = "&Activation Threshold: " + trackBar_TouchThreshold.Value.ToString();
                    label_GlassThickness.Text = "&Coarse Sensitivity: " + trackBar_GlassThickness.Value.ToString();
                    label_LowerTouchThreshold.Text = "&Deactivation Threshold: " + trackBar_LowerTouchThreshold.Value.ToString();
                } else {
                    label_TouchThreshold.Text = "Activation Threshold: " + trackBar_TouchThreshold.Value.ToString();
                    label_GlassThickness.Text = "Coarse Sensitivity: " + trackBar_GlassThickness.Value.ToString();
                    label_LowerTouchThreshold.Text = "Deactivation Threshold: " + trackBar_LowerTouchThreshold.Value.ToString();
                }
            }

        }

        //Handle and process all the KeyUp events for this form and it's child UI controls

        private void LookForKeyUp(KeyEventArgs e) {
            // Keys.Menu is the Alt key itself, so releasing Alt removes both the soft-key hints
            // and the slider label hints.
            if ((e.KeyCode == Keys.Menu) && ShowingAltKeys) {
                ShowHideSoftKeys(false);
                ShowHideSliderHints(false);
            }
        }

        //KeyDown events
        private void WelleRel_Form_KeyDown(object sender, KeyEventArgs e) {
            // The form and the main tab control share one handler, so the shortcuts behave the
            // same whichever of them raises the key event.
            LookForKeyDown(e);
        }//WelleRel_Form_KeyDown()

        private void tabControlMain_KeyDown(object sender, KeyEventArgs e) {
            LookForKeyDown(e);
        }//tabControlMain_KeyDown()




        //KeyUp events
        private void WelleRel_Form_KeyUp(object sender, KeyEventArgs e) {
            LookForKeyUp(e);
        }//WelleRel_Form_KeyUp()

        private void tabMain_KeyUp(object sender, KeyEventArgs e) {
            LookForKeyUp(e);
        }//tabMain_KeyUp()


        private void tabMain_Selecting(object sender, TabControlCancelEventArgs e) {
            /*When a communications error has occured due to a disconnection of the touchscreen,
        or a firmware has been detected a mismatch in firmware versions (GUI expects a different version),
        only the firmware update tab should be allowed to be selected as all functions are already disabled*/
            if (bForceFirmwareUpdate || bDisableChangesToGUI) {
                // Cancelling in Selecting, before the change takes place, leaves the current page
                // selected, so SelectedIndexChanged is not raised for the refused page.
                if (e.TabPage != tabPage_FirmwareUpdate) {
                    e.Cancel = true;
                }
            }
        }//tabMain_Selecting()

        private void tabControl_ManualSetup_SelectedIndexChanged(object sender, EventArgs e) {
            // Entering the Test Sensor sub-tab gives focus to its test button, so Enter or Space
            // starts it straight away.
            if (tabControl_ManualSetup.SelectedTab == tabPage_TestSensor) {
                button_TestSensor.Select();
            }
        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e) {
            if (tabControl_Main.SelectedTab == tabPage_MultiDisplaySettings) {
                // bElevated decides both the red warning text and whether the two setup buttons
                // may be enabled.
                bool bElevated = true;
                bElevated = CommonFunctions.UserHasAdminRights();
                if (!bElevated) { 
                    label_MultiDisplay_Welcome.ForeColor = Color.Red;
                    label_MultiDisplay_Welcome.Text=
                        "Administrator access is required to run this feature.\n" +
                        "Please restart this application using \"Run as administrator\".";
                }

                // Both setup buttons are disabled first and re-enabled only for an elevated user
                // on a USB comms port. Without a controller or port they stay off, while Verify is
                // enabled in every case.
                button_MultiDisplay_ManualSetup.Enabled = button_WindowsDisplaySetup.Enabled = false;
                if ((touchController != null) && touchController.commsPort != null) {
                    button_WindowsDisplaySetup.Enabled = bElevated && (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB);
                    button_MultiDisplay_ManualSetup.Enabled = bElevated && (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB);
                }

                button_MultiDisplay_Verify.Enabled = true;
            } else if (tabControl_Main.SelectedTab == tabPage_MultiSensor) {
                //Center the multi-sensor comboBox and the label directly to the left of it
                label_MultiSensor_Instruction.Location = new Point((tabPage_MultiSensor.ClientSize.Width - label_MultiSensor_Instruction.Size.Width) / 2, label_MultiSensor_Instruction.Location.Y);
                // The combo box is centred under the label's midpoint. With the tab 600 wide and
                // the label 200 wide, the label goes to X 200, and a 100-wide combo box then goes
                // to 200 + 100 - 50 = 250.
                comboBox_MultiSensor_Options.Location = new Point(label_MultiSensor_Instruction.Location.X + label_MultiSensor_Instruction.Size.Width / 2 - comboBox_MultiSensor_Options.Size.Width / 2, comboBox_MultiSensor_Options.Location.Y);

                //Ensure that the button is the same size as the combobox and make sure the position is to the right of the combobox
                button_MultiSensor_Apply.Size = new Size(button_MultiSensor_Apply.Width, comboBox_MultiSensor_Options.Size.Height);
                // The button's right edge lines up with the label's right edge: with the label at
                // X 200 and 200 wide, an 80-wide button goes to 200 + 200 - 80 = 320. Only X
                // positions change; every Y is kept.
                button_MultiSensor_Apply.Location = new Point(label_MultiSensor_Instruction.Location.X + label_MultiSensor_Instruction.Size.Width - button_MultiSensor_Apply.Size.Width, button_MultiSensor_Apply.Location.Y);
            } else if (tabControl_Main.SelectedTab == tabPage_FirmwareUpdate) {
                // Each time the firmware update page is entered, the progress report is called
                // with an empty message and 0.
                vUpdateFirmwareProgress("", 0);
            }
        }


        private void button_MultiDisplay_IdentifyDisplay_Click(object sender, EventArgs e) {

            // The wait loop below pumps messages with Application.DoEvents, so a second click
            // could re-enter this method; the flag makes such a call return at once.
            if (bIdentifyDisplaysVisible) {
                return;
            }
            bIdentifyDisplaysVisible = true;
            // One cover form per screen, filled in Screen.AllScreens order by formCount, so the
            // loop fills every slot of the array.
            Form[] zyCovers = new Form[Screen.AllScreens.Length];
            int formCount = 0;

            foreach (Screen screen in Screen.AllScreens) {
                // Layout cursor, reset for each screen. After the title, xPos moves to 60 and yPos
                // to 100, and the line step drops from 60 to 30, so the size, position and primary
                // lines land at Y 100, 130 and 160 and the display-name block at 190.
                int xPos = 40, yPos = 40, yInc = 20, yLineIncrement = 60, fontSize = 16;
                // The cover is borderless and placed manually at the screen's bounds, so it covers
                // that whole display.
                zyCovers[formCount] = new Form {
                    FormBorderStyle = FormBorderStyle.None,
                    WindowState = FormWindowState.Normal,
                    Location = screen.Bounds.Location,
                    StartPosition = FormStartPosition.Manual,
                    Size = screen.Bounds.Size
                };
                //Label for the Display Ident
                Label labelIdent = new Label() {
                    AutoSize = true,
                    Font = new Font("Segoe UI", 32f, FontStyle.Bold),
                    Location = new Point(xPos, yPos),
                    Text = string.Format("{1}", formCount + 1, screen.DeviceName.Substring(4)),
                    TextAlign = ContentAlignment.TopLeft,
                };
                xPos += yInc;
                yPos += yLineIncrement;

                yLineIncrement = 30;

                Label labelSize = new Label() {
                    AutoSize = true,
                    Font = new Font("Segoe UI", fontSize),
                    Location = new Point(xPos, yPos),
                    Text = string.Format("Size: {0}x{1} Pixels - {2}", screen.Bounds.Width, screen.Bounds.Height, DisplayDevices.getRotationString(DisplayDevices.GetScreenOrientation(screen.DeviceName)))
                };
                yPos += yLineIncrement;

                Label labelPosition = new Label() {
                    AutoSize = true,
                    Font = new Font("Segoe UI", fontSize),
                    Location = new Point(xPos, yPos),
                    Text = string.Format("Position on desktop: {0}, {1} ", screen.Bounds.Location.X, screen.Bounds.Location.Y)
                };
                yPos += yLineIncrement;

                Label labelPrimary = new Label() {
                    AutoSize = true,
                    Font = new Font("Segoe UI", fontSize),
                    Location = new Point(xPos, yPos),
                    Text = "",
                };
                // The primary screen is labelled in red, every other screen in blue.
                if (screen.Primary) {
                    labelPrimary.Text = "Primary/main display";
                    labelPrimary.ForeColor = Color.Red;
                } else {
                    labelPrimary.Text = "Secondary display";
                    labelPrimary.ForeColor = Color.Blue;
                }
                yPos += yLineIncrement;

                string displayName = "";
                string devName = "";
                string sDeviceID = "";
                // UseMnemonic is off, so an '&' in the display or device text is shown literally
                // instead of underlining the next character.
                Label labelDisplayName = new Label() {
                    AutoSize = true,
                    UseMnemonic = false,
                    Font = new Font("Segoe UI", fontSize - 4),
                    Location = new Point(xPos, yPos),
                    Text = ""
                };

                // Each displayList entry that contains this screen's short name has its brackets
                // and commas turned into spaces and is split at the DeviceName and DeviceID
                // markers. 'Monitor A (DeviceName=X, DeviceID=Y)' gives 'Monitor A  ', then
                // 'DeviceName=X  ', then 'DeviceID=Y '. Entries where DeviceID does not follow
                // DeviceName are skipped, the last match wins, and with no match all three strings
                // stay empty.
                if (MultiDisplaySetup.displayList != null && MultiDisplaySetup.displayList.Count > 0) {
                    int indexOfComma = -1; int indexOfDeviceName = -1;
                    foreach (string disp in MultiDisplaySetup.displayList) {
                        string fndfld = disp.ToString();
                        // Dropping the first four characters turns a Windows device name such as
                        // \\.\DISPLAY2 into DISPLAY2, the same short form shown in the title, and
                        // that text is searched for in each entry.
                        if (fndfld.Contains(screen.DeviceName.Substring(4))) {
                            fndfld = fndfld.Replace('(', ' ');
                            fndfld = fndfld.Replace(')', ' ');
                            fndfld = fndfld.Replace(',', ' ');
                            indexOfDeviceName = fndfld.IndexOf("DeviceName");

                            indexOfComma = fndfld.IndexOf("DeviceID");

                            if ((indexOfComma > -1) && (indexOfDeviceName > -1) && (indexOfComma > indexOfDeviceName)) {
                                displayName = fndfld.Substring(0, indexOfDeviceName);
                                devName = fndfld.Substring(indexOfDeviceName, indexOfComma - indexOfDeviceName);
                                sDeviceID = fndfld.Substring(indexOfComma);
                            }
                        }
                    }
                }

                string EDIDName;
                // The EDID and model names are looked up from sDeviceID and appended only when a
                // lookup returns a value. The result is the name, then the device name with Model
                // and EDID, then the device ID on a third line.
                EDIDName = DisplayDevices.getDisplayEDIDName(sDeviceID);
                string displayFriendlyName;
                displayFriendlyName = DisplayDevices.GetDisplayName(sDeviceID);
                labelDisplayName.Text = displayName + "\n" + devName;
                if (displayFriendlyName != null) {
                    labelDisplayName.Text += " Model:\"" + displayFriendlyName + "\"";
                }

                if (EDIDName != null) {
                    labelDisplayName.Text += ", EDID:\"" + EDIDName + "\"";
                }

                labelDisplayName.Text += "\n" + sDeviceID;
                // Four line steps (120 pixels) are left for the three-line display-name block, and
                // the heading then starts back at the left margin, 60 - 20 = 40.
                yPos += yLineIncrement * 4;

                Label labelAssignedTouchscreensText = new Label() {
                    AutoSize = true,
                    Font = new Font("Segoe UI", 32f, FontStyle.Bold),
                    Location = new Point(xPos - yInc, yPos),
                    Text = "Touchscreen Controllers assigned to this display:" + "\n"
                };
                // The controller list begins two steps (60 pixels) below the heading.
                yPos += yLineIncrement * 2;
                int controllerIndex = 0;

                // Controllers are looked up by this display's unique key and an index counting up
                // from 0 until the lookup returns null, so controllerIndex ends as the number of
                // controllers found.
                string uniqueScreenMapKey = DisplayDevices.GetDisplayUniqueKey(sDeviceID);

                string sDeviceForScreen;
                sDeviceForScreen = RalviLix.GetControllerByDisplay(uniqueScreenMapKey, controllerIndex);
                while (sDeviceForScreen != null) {
                    Label controllerName = new Label();
                    Label controllerDetails = new Label();
                    int pos = -1;

                    controllerName.AutoSize = true;
                    controllerName.UseMnemonic = false;
                    controllerName.Font = new Font("Segoe UI", fontSize - 4, FontStyle.Bold);
                    controllerName.Location = new Point(xPos, yPos);
                    // Each controller takes 50 pixels. The details line sits 20 pixels below the
                    // name (30 * 2 / 3 in integer math) and is indented by 10, and a further 30
                    // pixels follow before the next controller.
                    yPos += yLineIncrement * 2 / 3;

                    controllerDetails.AutoSize = true;
                    controllerDetails.UseMnemonic = false;
                    controllerDetails.Font = new Font("Segoe UI", fontSize - 4);
                    controllerDetails.Location = new Point(xPos + 10, yPos);

                    yPos += yLineIncrement;

                    string controllerKey = null;
                    string controllerFriendlyName = null;

                    // A controller gets a display name only if it has a unique key and that key
                    // yields details; otherwise it is reported as assigned but not connected.
                    controllerKey = RalviLix.GetControllerUniqueKey(sDeviceForScreen);
                    if (controllerKey != null) {
                        controllerFriendlyName = this.getControllerDetailsByKey(controllerKey);
                    }

                    if (controllerFriendlyName != null) {
                        // The name is cut before the first '(' or '[', and the '[sn=...]' part is
                        // appended back. 'Touch X (USB) [sn=123]' is cut to 'Touch X ' and becomes
                        // 'Touch X [sn=123]'. Because pos must be above 0, a bracket or serial tag
                        // at the very start is left alone.
                        string extractedName = controllerFriendlyName;
                        if (extractedName.Contains("(")) {
                            pos = extractedName.IndexOf('(');
                            if (pos > 0) {
                                extractedName = extractedName.Substring(0, pos);
                            }
                        }
                        if (extractedName.Contains("[")) {
                            pos = controllerFriendlyName.IndexOf('[');
                            if (pos > 0) {
                                extractedName = extractedName.Substring(0, pos);
                            }
                        }
                        string extractedSerialNumber = controllerFriendlyName;
                        pos = extractedSerialNumber.IndexOf("[sn=");
                        if (pos > 0) {
                            extractedSerialNumber = extractedSerialNumber.Substring(pos);
                            pos = extractedSerialNumber.IndexOf(']');
                            if (pos > 0) {
                                extractedSerialNumber = extractedSerialNumber.Substring(0, pos + 1);
                                extractedName += extractedSerialNumber;
                            }
                        }

                        controllerName.Text = extractedName;
                    } else {
                        // The warning uses the regular font instead of the bold one used for
                        // names.
                        controllerName.Font = new Font("Segoe UI", fontSize - 4);
                        controllerName.Text = "WARNING! A touchscreen controller is assigned to this display but is not connected";
                    }

                    zyCovers[formCount].Controls.Add(controllerName);

                    string tmpDeviceID = sDeviceForScreen;
                    // A leading '20-' is removed before the device string is shown as
                    // DeviceID=...; other strings are shown whole.
                    string deviceType = "20-";
                    if (tmpDeviceID.StartsWith(deviceType)) {
                        tmpDeviceID = tmpDeviceID.Substring(deviceType.Length);
                    }
                    tmpDeviceID = "DeviceID=" + tmpDeviceID;

                    controllerDetails.Text = tmpDeviceID;
                    zyCovers[formCount].Controls.Add(controllerDetails);
                    controllerIndex++;
                    sDeviceForScreen = RalviLix.GetControllerByDisplay(uniqueScreenMapKey, controllerIndex);

                }
                // No lookup succeeded, so the cover states that no touchscreen is assigned, at the
                // position where the first controller would have been.
                if (controllerIndex == 0) {
                    Label noTouchLabel = new Label() {
                        Font = new Font("Segoe UI", fontSize - 4),
                        AutoSize = true,
                        Text = "No Bratetor touchscreen assigned",
                        Location = new Point(xPos, yPos)
                    };
                    zyCovers[formCount].Controls.Add(noTouchLabel);
                }
                yPos += yLineIncrement * 2;
                Label labelEnd = new Label() {
                    Text = string.Format("Press any key to exit...", formCount),
                    Font = new Font("Segoe UI", fontSize),
                    ForeColor = Color.Red,
                    AutoSize = true,
                    Location = new Point(xPos, yPos)
                };
                zyCovers[formCount].Controls.Add(labelIdent);
                zyCovers[formCount].Controls.Add(labelSize);
                zyCovers[formCount].Controls.Add(labelPosition);
                zyCovers[formCount].Controls.Add(labelPrimary);
                zyCovers[formCount].Controls.Add(labelDisplayName);
                zyCovers[formCount].Controls.Add(labelAssignedTouchscreensText);

                zyCovers[formCount].Controls.Add(labelEnd);

                // A key press or a click on a cover sets screenIdent_done, which ends the wait
                // loop below.
                zyCovers[formCount].KeyPress += new KeyPressEventHandler(SelsaRex_Screen_Ident_key);
                zyCovers[formCount].MouseClick += new MouseEventHandler(SelsaRex_Screen_Ident_mouse);
                zyCovers[formCount].Visible = true;
                formCount++;

            }
            // Pumping messages here lets the covers paint before the wait starts.
            Application.DoEvents();
            int timerCount = 0;
            // The main form listens as well, so a key pressed while it has focus also ends the
            // identification.
            this.KeyPress += new KeyPressEventHandler(SelsaRex_Screen_Ident_key);
            screenIdent_done = false;
            float secondsMaxTimeToLeaveCovers = 60;  //agreed max time for display covers
            // The loop sleeps 200 ms per pass and allows 60 * 5 = 300 passes, so the covers close
            // after about 60 seconds if no key or click comes first; DoEvents keeps the UI
            // responsive meanwhile.
            while (!screenIdent_done && (timerCount++ < (secondsMaxTimeToLeaveCovers * 5))) {
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();
            }
            // Handlers are removed with new delegate instances, which works because delegate
            // removal compares target and method. Every cover is closed and the main form handler
            // removed before the re-entry flag is cleared.
            foreach (Form frm in zyCovers) {
                frm.MouseClick -= new MouseEventHandler(SelsaRex_Screen_Ident_mouse);
                frm.KeyPress -= new KeyPressEventHandler(SelsaRex_Screen_Ident_key);
                frm.Close();
            }
            this.KeyPress -= new KeyPressEventHandler(SelsaRex_Screen_Ident_key);
            bIdentifyDisplaysVisible = false;
        }//button_MultiDisplay_IdentifyDisplay_Click()

        private void SelsaRex_Screen_Ident_key(Object o, KeyPressEventArgs kpe) {
            // Setting Handled stops the key from being processed further by the control that
            // received it.
            kpe.Handled = true;
            screenIdent_done = true;
        }//SelsaRex_Screen_Ident_key()

        private void SelsaRex_Screen_Ident_mouse(Object o, MouseEventArgs mea) {
            screenIdent_done = true;
        }//SelsaRex_Screen_Ident_mouse()

        private void button_MultiDisplay_ManualSetup_Click(object sender, EventArgs e) {
            // Only one manual-binding dialog may exist at a time; the field is cleared after the
            // dialog is disposed, which lets it be opened again.
            if (form_MultiDisplay_ManualSetup != null) return;
            //The following code will allow the user to manually bind a display to a controller
            form_MultiDisplay_ManualSetup = new ManualBinding(this.Location, touchController.DeviceDetails);
            form_MultiDisplay_ManualSetup.set_icon(zyIcon);
            form_MultiDisplay_ManualSetup.ShowDialog();
            // When the binding changed, the controller list is rebuilt, every USB controller is
            // reset so the new assignment takes effect, and the form is closed with the reset exit
            // type. On OS version 6.1 (Windows 7), processes named wisptis are killed first.
            if (form_MultiDisplay_ManualSetup.bindingHasChanged) {
                MessageBox.Show("Registry edits complete.\n" + "\n" + "Press \"OK\" to reset all USB touchscreen controllers and activate the assignment." + "\n" + "If the assignment is not recognised, restart the PC.", "Touchscreen Assignment", MessageBoxButtons.OK);
                if (OSInfo.Version.Major == 6 && OSInfo.Version.Minor == 1) {
                    CommonFunctions.killAllProcesses("wisptis");
                }
                CommsUtils.createListOfConnectedTouchControllers(false);
                CommsUtils.ResetAllUSBControllers();

                closeMe(ExitType.ResetAllControllers, "Force Device-Display Binding");
            }
            form_MultiDisplay_ManualSetup.Dispose();
            form_MultiDisplay_ManualSetup = null;
        }//button_MultiDisplay_ManualSetup_Click()

        private void button_InvertXAxis_Click(object sender, EventArgs e) {
            // The button only flips the check box, and CheckedChanged then sends the value to the
            // controller; a disabled check box is not toggled.
            if (checkBox_InvertXAxis.Enabled) {
                checkBox_InvertXAxis.Checked = !checkBox_InvertXAxis.Checked;
            }
        }//button_InvertXAxis_Click()

        private void checkBox_InvertXAxis_CheckedChanged(object sender, EventArgs e) {
            // Because of the Enabled check, a change made while the box is disabled updates the UI
            // only and is not sent to the controller. The bool becomes 1 or 0 for the config
            // parameter call.
            if (checkBox_InvertXAxis.Enabled) {
                ushort flipAxis = Convert.ToUInt16(checkBox_InvertXAxis.Checked);
                // ZXY100 sets both flips in one call from the two check boxes; ZXY110 writes
                // parameter 5, and ZXY150, 200, 300 and 500 write parameter 2. Any other type is
                // ignored.
                switch (touchController.touchControllerType) {
                    case TouchController.TouchControllerType.ZXY100:
                        touchController.zxy100.SetAxisFlips(checkBox_InvertXAxis.Checked, checkBox_InvertYAxis.Checked);
                        break;

                    case TouchController.TouchControllerType.ZXY110:
                        touchController.SetConfigParam(5, flipAxis);
                        break;

                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        touchController.SetConfigParam(2, flipAxis);
                        break;
                }
            }
        }//checkBox_InvertXAxis_CheckedChanged()

        private void button_InvertYAxis_Click(object sender, EventArgs e) {
            if (checkBox_InvertYAxis.Enabled) {
                checkBox_InvertYAxis.Checked = !checkBox_InvertYAxis.Checked;
            }
        }//button_InvertYAxis_Click()

        private void checkBox_InvertYAxis_CheckedChanged(object sender, EventArgs e) {
            if (checkBox_InvertYAxis.Enabled) {
                ushort flipAxis = Convert.ToUInt16(checkBox_InvertYAxis.Checked);
                // As for X, ZXY100 sends both flips together, while ZXY110 writes parameter 6 and
                // the later types parameter 3.
                switch (touchController.touchControllerType) {
                    case TouchController.TouchControllerType.ZXY100:
                        touchController.zxy100.SetAxisFlips(checkBox_InvertXAxis.Checked, checkBox_InvertYAxis.Checked);
                        break;

                    case TouchController.TouchControllerType.ZXY110:
                        touchController.SetConfigParam(6, flipAxis);
                        break;

                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        touchController.SetConfigParam(3, flipAxis);
                        break;
                }
            }
        }//checkBox_InvertYAxis_CheckedChanged()

        private void button_SwapXY_Click(object sender, EventArgs e) {
            if (checkBox_SwapXY.Enabled) {
                checkBox_SwapXY.Checked = !checkBox_SwapXY.Checked;
            }
        }//button_SwapXY_Click()

        private void checkBox_SwapXY_CheckedChanged(object sender, EventArgs e) {
            if (checkBox_SwapXY.Enabled) {
                ushort swapAxis = Convert.ToUInt16(checkBox_SwapXY.Checked);
                // ZXY100 has no swap value: checked selects the TOP flex position and unchecked
                // selects LEFT. ZXY110 writes parameter 7 and the later types parameter 4.
                switch (touchController.touchControllerType) {
                    case TouchController.TouchControllerType.ZXY100:
                        if (swapAxis == 1) {
                            touchController.zxy100.SetFlexPosition(ZXY100.FlexPosition.TOP);
                        } else {
                            touchController.zxy100.SetFlexPosition(ZXY100.FlexPosition.LEFT);
                        }
                        break;

                    case TouchController.TouchControllerType.ZXY110:
                        touchController.SetConfigParam(7, swapAxis);
                        break;

                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        touchController.SetConfigParam(4, swapAxis);
                        break;
                }
            }
        }//checkBox_SwapXY_CheckedChanged()

    }//class WelleRel_Form
}//namespace WelleRel
