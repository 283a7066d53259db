/*
 * Holds one touch-controller connection and the application's reaction to it being found, opened,
 * lost or switched to bootloader. The GUI constructor records the target and builds a disabled 500
 * ms search timer; the target-only constructor lists controllers, detects one and connects at
 * once; all three create the calibration object. DetectController picks a device string: a COM
 * argument, a list entry matching the USB location argument, or the first suitable entry.
 * connectToSelectedDevice then runs ConnectToController, which branches on bootloader or
 * application mode, wires removal events and re-enables the search timer on failure.
 * selectedDevice, hardwareDeviceString and displayDeviceString are kept in step by
 * UpdateDeviceInfo, and bControllerConnected decides whether a timer tick searches again.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Bratetor.SolriTro;
using WelleRel.Presenters;

namespace WelleRel
{
    /// <summary>
    /// Stores all controller operations for the application.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Created by InitialiseControllerFunctionality, which all three constructors call, so it
        /// is set once a Controller exists; BootloaderDeviceAttached still null-checks it before
        /// closing its wait form.
        /// </summary>
        private ControllerCalibration calibration = null;

        public ControllerCalibration Calibration
        {
            get { return calibration; }
        }

        // Touch Controller Comports
        private TouchController touchController = null;

        /// <summary>
        /// ConnectToController replaces the connection from the list of connected controllers and
        /// sets it to null when the connection fails; Delegate_ApplicationDeviceRemoved also nulls
        /// it unless GUI changes are disabled. updateSystemReport and ManageControllerDetails
        /// dereference it without a check, so they need a successful connection first.
        /// </summary>
        public TouchController TouchController
        {
            get { return touchController; }
            set { touchController = value; }
        }

        /// <summary>
        /// Set true only by connectToSelectedDevice after a successful connect that is not a
        /// post-firmware-update recovery. It is cleared by both removal handlers and by that
        /// recovery path, and the search timer tick searches only while it is false.
        /// </summary>
        private bool bControllerConnected = false;
        /// <summary>
        /// connectToSelectedDevice clears this whenever it connects; otherwise it changes only
        /// through the FailSafeMode property, for example from SetFailSafeMode.
        /// </summary>
        private bool inFailSafeMode = false;
        /// <summary>
        /// Last status text sent to the indicator bar by UpdateControllerStatus: "Searching for
        /// devices..." during a search and empty afterwards.
        /// </summary>
        private string controllerStatus;

        /// <summary>
        /// Device strings from CommsUtils.createListOfConnectedTouchControllers. The list is
        /// rebuilt by each search, by the target-only constructor and by
        /// UpdateConnectedDeviceDetails, and DetectController scans it in order for the entry to
        /// connect to.
        /// </summary>
        private List<string> newControllerList;

        public List<string> NewControllerList
        {
            get { return newControllerList; }
            set { newControllerList = value; }
        }


        // current selected device (maybe USB or COM)
        private string selectedDevice;

        /// <summary>
        /// Usually the full hardware string set by UpdateDeviceInfo; GetControllerWay and
        /// GetControllerFirmware parse it, so its format must match their split rules.
        /// </summary>
        public string SelectedDeviceString
        {
            get { return selectedDevice; }
            set { selectedDevice = value; }
        }

        // display version of string
        private string displayDeviceString;
        /// <summary>
        /// Raw list entry for the chosen device. The display string declared above is its prefix up
        /// to and including the last ']', so "ZXY200 [loc] extra" displays as "ZXY200 [loc]". When
        /// the entry has no ']', the display string keeps its previous value.
        /// </summary>
        private string hardwareDeviceString;


        /// <summary>
        /// Created only by the GUI constructor, disabled and with a 500 ms interval; in the other
        /// modes it stays null, which is why most uses check for null.
        /// </summary>
        private System.Windows.Forms.Timer timer_SearchForNewDevices;

        public string SerialDeviceCOMPort
        {
            // Returns the constructor target when it contained "COM", otherwise null.
            get { return comPortFromCommandLine; }
        }

        /// <summary>
        /// Set only by the GUI constructor. When it is null, ExitApplication writes the message to
        /// the console and ends the process instead of closing the form, and the GUI calls here are
        /// skipped.
        /// </summary>
        private MainFormPresenter MainForm = null;

        public bool FailSafeMode
        {
            get { return inFailSafeMode; }
            set { inFailSafeMode = value; }
        }

        /// <summary>
        /// Reports bControllerConnected; FindAndConnectToController reads it through
        /// GlobalParameters.controller for its end log.
        /// </summary>
        public bool isConnected { get { return bControllerConnected; } }

        //
        // command line settings
        //
        private string comPortFromCommandLine = null;
        /// <summary>
        /// Location information from RalviLix.GetDeviceLocationInformation for a target containing
        /// "VID". DetectController matches list entries against it by substring, and after
        /// auto-selecting a device it is overwritten with that device's location so
        /// UpdateConnectedDeviceDetails can find the device again.
        /// </summary>
        private string usbPathFromCommandLine = null;

        /// <summary>
        /// When true and neither a COM nor a USB argument was given, DetectController exits with
        /// MissingDevArgument instead of picking the first suitable device.
        /// </summary>
        private bool noDeviceArgMeansDie = false;


        /// <summary>
        /// Default constructor
        /// </summary>
        public Controller(MainFormPresenter _mainForm, string _targetDevice)
        {
            // Stored before anything else so that later exits, HideGUI and GUI initialisation can
            // reach the main form.
            MainForm = _mainForm;

            // With a GUI no connection is attempted here; the target is only recorded and the
            // disabled search timer is built. Connecting happens later through SearchForNewDevices
            // or a timer tick.
            AttemptConnectionWithGUI(_targetDevice);
            InitialiseControllerFunctionality();
        }

        public Controller(string _targetDevice)
        {
            // Connects immediately. MainForm stays null, so any detection or connection failure
            // ends the process through the console exit path.
            AttemptConnectionNoGUI(_targetDevice);
            InitialiseControllerFunctionality();
        }

        public Controller()
        {
            // No device is detected or connected and no search timer exists, so connecting must go
            // through FindAndConnectToController or connectToSelectedDevice.
            InitialiseControllerFunctionality();
        }


        public void updateSystemReport()
        {
            // Needs a connected touchController. For HIDETS ports the ZXY100 system report is not
            // requested.
            if (!touchController.commsPort.isElvezaHidEtsDevice())
            {
                touchController.zxy100.UpdateSystemReport();
            }
        }


        public TouchController GetTouchController()
        {
            return touchController;
        }

        public string GetSelectedDevice()
        {
            return selectedDevice;
        }

        public string GetDisplayDeviceString()
        {
            return displayDeviceString;
        }

        public string GetHardwareDeviceString()
        {
            return hardwareDeviceString;
        }

        public string GetControllerWay()
        {
            // The fourth dash-separated part of the first space-separated word, e.g. "ZXY-A-B-C
            // rest" gives "ZXY-A-B-C" and then "C". Fewer than four parts throws
            // IndexOutOfRangeException.
            return selectedDevice.Split(' ')[0].Split('-')[3];
        }

        public string GetControllerFirmware()
        {
            // The text after the first ':' up to the next space, e.g. "dev v:1.2.3 more" gives
            // "1.2.3". A string without ':' throws IndexOutOfRangeException.
            return selectedDevice.Split(':')[1].Split(' ')[0];
        }



        /// <summary>
        /// Attempts to detect a device and then if it finds one connects to it.
        /// Used without GUI interaction
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void FindAndConnectToController()
        {
            //creates list of all connected Touch Controllers
            newControllerList = CommsUtils.createListOfConnectedTouchControllers(true);

            // The list is rebuilt before detection so that DetectController scans the devices
            // attached now, not an earlier snapshot.
            ElroNia.tsLog(2, "START: Connect To Controller, numDevices=" + newControllerList.Count.ToString());

            // Returns the COM argument, a matching list entry or selectedDevice after
            // auto-selection. When nothing matches, ExitApplication has already been called, and
            // in console mode that ends the process.
            string deviceDetails = DetectController();

            // Connecting also disconnects every other listed device. On failure it re-enables the
            // search timer when one exists and exits with DeviceNotFound.
            connectToSelectedDevice(deviceDetails);

            Thread.Sleep(200);

            // Connection state is read through GlobalParameters.controller, not this instance, so
            // the log reflects this object only when it is the global controller.
            ElroNia.tsLog(2, "END: Connect To Controller: " + GlobalParameters.controller.isConnected.ToString());
        }


        /// <summary>
        /// Sets the Fail Safe Mode value
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void SetFailSafeMode()
        {
            if (MVPContainer.InstallWizard_Presenter != null)
            {
                // The wizard receives the current value and its return replaces it; without the
                // wizard presenter the mode is left unchanged.
                FailSafeMode = MVPContainer.InstallWizard_Presenter.SetFailSafeMode(FailSafeMode);
            }
        }


        /// <summary>
        /// Disconnect to allow the controller to be configured
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void Disconnect(bool _stopTimers = true)
        {
            // Passing false keeps the indicator and search timers running and only closes the
            // connection.
            DisconnectFromController(_stopTimers);
        }




        /// <summary>
        /// Attempts to detect a device using the command line arguments then it tries to connect to it
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void AttemptConnectionWithGUI(string _targetDevice)
        {
            // A case-insensitive substring test, so "COM3" and "com12" are both taken as serial
            // ports. A target that contains both "COM" and "VID" sets both fields, and
            // DetectController then prefers the COM one. The target must not be null.
            if (_targetDevice.ToUpper().Contains("COM"))
            {
                comPortFromCommandLine = _targetDevice;
            }

            if (_targetDevice.ToUpper().Contains("VID"))
            {
                // Turns the USB target into the location information that list entries are later
                // matched against.
                usbPathFromCommandLine = RalviLix.GetDeviceLocationInformation(_targetDevice);
            }

            timer_SearchForNewDevices = new System.Windows.Forms.Timer();
            timer_SearchForNewDevices.Enabled = false;
            // 500 ms between ticks. The timer stays disabled until a failed connection, a
            // bootloader removal or post-update recovery enables it.
            timer_SearchForNewDevices.Interval = 500;
            timer_SearchForNewDevices.Tick += new EventHandler(timer_SearchForNewDevices_Tick);
        }


        /// <summary>
        /// Attempts to detect and connect to a device using the command line arguments without the GUI open
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void AttemptConnectionNoGUI(string _targetDevice)
        {
            // Same argument handling as the GUI path; a null target throws here.
            if (_targetDevice.ToUpper().Contains("COM"))
            {
                comPortFromCommandLine = _targetDevice;
            }

            if (_targetDevice.ToUpper().Contains("VID"))
            {
                usbPathFromCommandLine = RalviLix.GetDeviceLocationInformation(_targetDevice);
            }

            // Defines the supported controller types before listing them, the same order
            // SearchForNewDevices uses.
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);

            newControllerList = CommsUtils.createListOfConnectedTouchControllers(true);

            string deviceDetails = DetectController();
            // Test mode skips the firmware-recovery and search-timer handling in
            // connectToSelectedDevice, which matters here because no timer exists.
            connectToSelectedDevice(deviceDetails, true);
        }


        /// <summary>
        /// Defines variables needed in the controller
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void InitialiseControllerFunctionality()
        {
            // Calibration is in the Controller
            calibration = new ControllerCalibration();
        }


        /// <summary>
        /// Function that detects if any controllers that we support are attached to the PC
        /// </summary>
        /// <returns>
        /// The details of the device to connect to, or null if none was chosen.
        /// </returns>
        private string DetectController()
        {
            bool bControllerFound = false;

            // The loops below overwrite this with each entry examined, so after a failed scan it
            // holds the last entry, or stays empty for an empty list.
            hardwareDeviceString = "";

            // The COM argument wins. It is returned unchanged without consulting the device list,
            // and the device strings are left as they were, apart from the indicator bar text.
            if (comPortFromCommandLine != null)
            {
                ElroNia.tsLog(2, "comPortFromCommandLine=" + comPortFromCommandLine);

                if (MVPContainer.IndicatorBar_Presenter != null)
                {
                    MVPContainer.IndicatorBar_Presenter.SetSelectedDevice(comPortFromCommandLine);
                }

                return comPortFromCommandLine;
            }
            else if (usbPathFromCommandLine != null)
            {
                ElroNia.tsLog(2, "usbPathFromCommandLine=" + usbPathFromCommandLine);

                // First entry that contains the location text wins; later matches are ignored.
                foreach (string port in newControllerList)
                {
                    hardwareDeviceString = port;
                  
                    if (hardwareDeviceString.Contains(usbPathFromCommandLine))
                    {
                        // Only entries containing ']' update the display string.
                        if (hardwareDeviceString.Contains("]"))
                        {
                            int breakPoint = hardwareDeviceString.LastIndexOf(']') + 1;

                            displayDeviceString = hardwareDeviceString.Substring(0, breakPoint);
                        }

                        bControllerFound = true;
                        break;
                    }
                }

                if (!bControllerFound)
                {
                    // No match ends the application with DeviceNotFound; in console mode
                    // Environment.Exit does not return.
                    ExitApplication(ExitType.DeviceNotFound, "ERROR: Specified device not found", false);
                }
                else
                {
                    // Sets selectedDevice, the hardware and display strings together and shows the
                    // display string on the indicator bar.
                    UpdateDeviceInfo(hardwareDeviceString, displayDeviceString);
                }

                return hardwareDeviceString;
            }
            else
            {
                ElroNia.tsLog(2, "no device arg, picking first device");

                if (noDeviceArgMeansDie)
                {
                    ExitApplication(ExitType.MissingDevArgument, "ERROR: No device has been specified", false);
                }
                else
                {

                    // Entries are checked in list order. The first containing "ZXY", or containing
                    // both "UNKNOWN" and "vid_14c8", is chosen, so an earlier "UNKNOWN" entry wins
                    // over a later "ZXY" entry.
                    foreach (string port in newControllerList)
                    {
                        hardwareDeviceString = port;

                        if (hardwareDeviceString.Contains("ZXY"))
                        {
                            if (hardwareDeviceString.Contains("]"))
                            {
                                int breakPoint = hardwareDeviceString.LastIndexOf(']') + 1;

                                displayDeviceString = hardwareDeviceString.Substring(0, breakPoint);
                            }

                            bControllerFound = true;
                            break;
                        }
                        else if(hardwareDeviceString.Contains("UNKNOWN") && hardwareDeviceString.Contains("vid_14c8"))
                        {
                            if (hardwareDeviceString.Contains("]"))
                            {
                                int breakPoint = hardwareDeviceString.LastIndexOf(']') + 1;

                                displayDeviceString = hardwareDeviceString.Substring(0, breakPoint);
                            }

                            bControllerFound = true;
                            break;
                        }
                    }

                    if (!bControllerFound)
                    {
                        ExitApplication(ExitType.DeviceNotFound, "ERROR: Specified device not found", false);
                    }
                    else
                    {
                        UpdateDeviceInfo(hardwareDeviceString, displayDeviceString);
                    }


                    // Records the chosen device's location so that UpdateConnectedDeviceDetails
                    // with no argument can locate it again.
                    usbPathFromCommandLine = RalviLix.GetDeviceLocationInformation(hardwareDeviceString);


                    // When a device was found, UpdateDeviceInfo has just made selectedDevice equal
                    // to hardwareDeviceString.
                    return selectedDevice;
                }

                return null;
            }
        }


        /// <summary>
        /// Tries to connect to the specified device
        /// </summary>
        /// <param name="_deviceDetails">The device that it should connect to</param>
        /// <returns>
        /// True if the connection succeeded.
        /// </returns>
        private bool ConnectToController(string _deviceDetails)
        {
            bool success = false;

            // Any exception from logging is swallowed so it cannot stop the connection attempt.
            try
            {
                ElroNia.LogHeader("ConnectToController " + _deviceDetails);
            }
            catch(Exception)
            {
            }


            if (MVPContainer.IndicatorBar_Presenter != null)
            {
                // Indicators stay disabled while connecting; connectToSelectedDevice restarts the
                // indicator timer only after a successful connection.
                MVPContainer.IndicatorBar_Presenter.DisableIndicators();
            }

            // Returns null when no connected controller matches the details; success then stays
            // false and the failure path runs.
            touchController = CommsUtils.getTouchControllerFromListOfConnectedControllers(_deviceDetails);

            if (touchController != null)
            {
                // for HIDETS mode, it needs extra time to sending command and receive response
                if (touchController.commsPort.isElvezaHidEtsDevice())
                {
                    Thread.Sleep(100);
                }

                if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                {
                    // Bootloader mode detected
                    if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                    {
                        // Only USB bootloader devices get a removal handler, which re-enables the
                        // device search; serial bootloader devices get none.
                        touchController.tc_bootloaderDeviceRemovedEvent += new TouchController.TC_BootloaderDeviceRemovedEvent(Delegate_BootloaderDeviceRemoved);
                    }

                    // Switches the GUI to firmware update when GUI changes are allowed. Success
                    // then depends only on commsOK.
                    BootloaderDeviceAttached();
                    success = touchController.commsOK; 
                }
                else if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    // Applicaition mode detected
                    if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                    {
                        ElroNia.tsLog(3, "Register delegate_ApplicationDeviceRemoved ...");
                        // Removal of a USB application device runs
                        // Delegate_ApplicationDeviceRemoved, which disconnects and may exit the
                        // application.
                        touchController.tc_applicationDeviceRemovedEvent += new TouchController.TC_ApplicationDeviceRemovedEvent(Delegate_ApplicationDeviceRemoved);
                        ElroNia.tsLog(3, "Done");
                    }

                    if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
                    {
                        List<string> currentDevices = CommsUtils.createListOfConnectedTouchControllers(false);
                        // The number of currently listed controllers is passed in. devName keeps
                        // the unmodified version string, which is later used as the hardware
                        // string.
                        string devName = CommsUtils.GetVersionsInfo(ref touchController, _deviceDetails, currentDevices.Count);

                        selectedDevice = CommsUtils.GetVersionsInfo(ref touchController, _deviceDetails, currentDevices.Count);

                        // Replaces the requested details inside the version string with the port's
                        // own details in upper case, e.g. "com3 ..." becomes "COM3 ...".
                        selectedDevice = selectedDevice.Replace(_deviceDetails, touchController.commsPort.deviceDetails.ToUpper());

                        string[] givenValues = selectedDevice.Split(' ');
                        if (givenValues.Length > 0)
                        {
                            selectedDevice = "";
                            // Collapses runs of spaces by appending each non-empty token plus two
                            // spaces, so "A   B" becomes "A  B  ".
                            foreach (string value in givenValues)
                            {
                                if (value != "")
                                {
                                    selectedDevice = selectedDevice + value + "  ";
                                }
                            }
                        }
                        else
                        {
                            selectedDevice = selectedDevice.Replace(" ", "");
                        }

                        // devName becomes the hardware string and the rebuilt text the display
                        // string. UpdateDeviceInfo overwrites selectedDevice with devName, so the
                        // rebuilt text survives only as the display string.
                        UpdateDeviceInfo(devName, selectedDevice);
                    }

                    if (MVPContainer.IndicatorBar_View != null)
                    {
                        // Cast to the concrete IndicatorBarView so that its ACK/NAK handler can
                        // subscribe; a view of another type would throw InvalidCastException.
                        WelleRel.Views.IndicatorBarView indicatorBar_View = (WelleRel.Views.IndicatorBarView)MVPContainer.IndicatorBar_View;
                        touchController.ackOrNakEvent += new TouchController.AckOrNakEvent(indicatorBar_View.delegate_ACKorNAK);
                    }
                   
                    // Reads controller details and initialises the GUI; commsOK is read only after
                    // this has run.
                    ApplicationDeviceAttached();

                    success = touchController.commsOK;
                }
            }

            if (!success)
            {
                // On failure the controller is disconnected and dropped. When a search timer
                // exists it is re-enabled so that the GUI keeps looking.
                ElroNia.tsLog(1, "WARNING: touchController.commsOK=false");

                if (touchController != null)
                {
                    touchController.Disconnect();
                }

                touchController = null;

                if (timer_SearchForNewDevices != null)
                {
                    timer_SearchForNewDevices.Enabled = true;
                }
            }

            // Runs on success and on failure alike, disconnecting every listed device except the
            // requested one.
            CommsUtils.DisconnectAllButThis(_deviceDetails);

            return success;
        }


        /// <summary>
        /// Disconnects the controller if one is connected
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void DisconnectFromController(bool _stopTimers)
        {
            // Timers are stopped only when asked, so a caller can drop the connection while
            // searching continues.
            if (_stopTimers)
            {
                if (MVPContainer.IndicatorBar_Presenter != null)
                {
                    MVPContainer.IndicatorBar_Presenter.StopCommsResultTimer();
                    MVPContainer.IndicatorBar_Presenter.StopIndicatorTimer(false);
                }

                if (timer_SearchForNewDevices != null)
                {
                    timer_SearchForNewDevices.Enabled = false;
                }
            }

            if(touchController != null)
            {
                if (touchController.commsPort != null)
                {
                    // Raw data mode is switched off only in application mode, before
                    // disconnecting.
                    if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                    {
                        touchController.SetRawDataMode(false);
                    }

                    touchController.Disconnect();
                }
                // Disposed even when there is no comms port; the field still refers to the
                // disposed object afterwards.
                touchController.Dispose();
            }
        }


        /// <summary>
        /// Updates controller details once it is connected
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void ManageControllerDetails()
        {
            GlobalParameters.pausePolling = true;
            // While this is set, GetGUIData returns false for every code, so GUI field reads are
            // held off during these exchanges; both flags are cleared at the end.
            GlobalParameters.no_GetFields = true;

            touchController.manageBaseFirmwareRelease();

            // Bit settings reading is not supported by Bootloader
            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                // Option bits are read only in application mode.
                touchController.manageOptionBits();
            }

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);
            }

            if ( touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                ushort ReadValue = 0;
                // Status value 218 is stored as the X wire count and 217 as the Y wire count.
                ReadValue =  touchController.GetStatusValue(218).Value;
                touchController.NumberOfWiresX = ReadValue;
                ReadValue = touchController.GetStatusValue(217).Value;
                touchController.NumberOfWiresY = ReadValue;
            }

            GlobalParameters.no_GetFields = false;
            GlobalParameters.pausePolling = false;
        }


        /// <summary>
        /// Disconnects the controller and shuts down the application due to an error
        /// </summary>
        /// <param name="_exitType">The reason explaining why this is being called/returned</param>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void ExitApplication(ExitType _exitType, string _message, bool _forceClose = false)
        {
            // Only the first call acts. In console mode the flag is never set because
            // Environment.Exit does not return.
            if (!GlobalParameters.exitTriggered)    // Only allow this once
            {
                if (MainForm != null)
                {
                    MainForm.ExitForm(_exitType, _message, _forceClose);
                }
                else
                {
                    Console.WriteLine(_message);
                    // The process exit code is the numeric value of the ExitType.
                    Environment.Exit((int)_exitType);
                }

                GlobalParameters.exitTriggered = true;
            }
        }


        /// <summary>
        /// Detect when there is somethin attached to the PC
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void SearchForNewDevices()
        {
            ElroNia.tsLog(2, "START: lookForNewDevices");

            UpdateControllerStatus("Searching for devices...");

            if (timer_SearchForNewDevices != null)
            {
                // The timer is paused for the search; a failed connection or a bootloader removal
                // enables it again.
                timer_SearchForNewDevices.Enabled = false;
            }

            // Clears all three device strings and the indicator bar text before the new search.
            UpdateDeviceInfo("", "");

            CommsUtils.clearList();
            // The old list is cleared and supported types redefined before
            // FindAndConnectToController rebuilds the list.
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);

            FindAndConnectToController();

            UpdateControllerStatus("");

            ElroNia.tsLog(2, "END: lookForNewDevices");
        }


        /// <summary>
        /// Connect to detected device
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void connectToSelectedDevice(string _deviceDetails, bool _testMode = false)
        {
            if (ConnectToController(_deviceDetails))
            {
                // A successful connection always clears fail-safe mode.
                inFailSafeMode = false;

                if (!_testMode)
                {
                    if (MVPContainer.FirmwareUpdate_Presenter != null)
                    {
                        // After a firmware update recovery the device is treated as not connected.
                        // The timer is enabled so that the next tick runs a fresh search for a
                        // normal session; this path dereferences the timer, so it needs the GUI
                        // constructor.
                        if (MVPContainer.FirmwareUpdate_Presenter.FirmwareRecoveryNeeded)
                        {
                            MVPContainer.FirmwareUpdate_Presenter.FirmwareRecoveryNeeded = false;

                            ElroNia.LogHeader("post FWU recovery - prep for normal session");

                            bControllerConnected = false;
                            GlobalParameters.forceFirmwareUpdate = false;
                            timer_SearchForNewDevices.Enabled = true;
                            return;
                        }
                        else
                        {
                            // A normal connection stops the search.
                            timer_SearchForNewDevices.Enabled = false;
                        }
                    }
                }
                
                bControllerConnected = true;

                RalviLix.GetDeviceLocationInformation(_deviceDetails);

                if (MVPContainer.IndicatorBar_Presenter != null)
                {
                    // The indicator timer restarts with the new controller.
                    MVPContainer.IndicatorBar_Presenter.StartIndicatorTimer(touchController);
                }
            }
            else
            {
                // GUI changes are re-enabled first so that the removal handler below performs its
                // full cleanup before the DeviceNotFound exit.
                GlobalParameters.disableChangesToGUI = false;

                Delegate_ApplicationDeviceRemoved(null, new EventArgs());

                ExitApplication(ExitType.DeviceNotFound, "ERROR: Specified device not found" + "\r\n" + _deviceDetails, false);
            }
        }

      
        /// <summary>
        /// Called every x interval to check for a device every x amount
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void timer_SearchForNewDevices_Tick(object sender, EventArgs e)
        {
            ElroNia.tsLog(2, "START: timer_LookForNewDevices_Tick  connected:" + bControllerConnected);

            // Searches only while nothing is connected; otherwise the tick only logs.
            if (!bControllerConnected)
            {
                if (MainForm != null)
                {
                    // The GUI is hidden before each search attempt while disconnected.
                    MainForm.HideGUI();
                }

                SearchForNewDevices();
            }

            ElroNia.tsLog(2, "END: timer_LookForNewDevices_Tick");
        }

        /// <summary>
        /// Updates the connected COM Port information
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void UpdateConnectedDeviceDetails(string _deviceDetails = "")
        {
            if (_deviceDetails == "")
            {
                // An empty argument falls back to the stored USB location; if that is null, the
                // Contains call below throws ArgumentNullException.
                _deviceDetails = usbPathFromCommandLine;
            }

            newControllerList = CommsUtils.createListOfConnectedTouchControllers(true);

            foreach (string port in newControllerList)
            {
                // The first entry containing the details wins. An entry without ']' sets only the
                // hardware string, and when nothing matches the previous strings are applied
                // again.
                if (port.Contains(_deviceDetails))
                {
                    hardwareDeviceString = port;
                    if (!hardwareDeviceString.Contains("]"))
                    {
                        break;
                    }

                    int breakPoint = hardwareDeviceString.LastIndexOf(']') + 1;

                    displayDeviceString = hardwareDeviceString.Substring(0, breakPoint);
                    break;
                }
            }

            UpdateDeviceInfo(hardwareDeviceString, displayDeviceString);
        }

        /// <summary>
        /// Set the device information
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void UpdateDeviceInfo(string _hardwareString, string _displayString)
        {
            // selectedDevice and hardwareDeviceString are equal after every call.
            selectedDevice       = _hardwareString;
            hardwareDeviceString = _hardwareString;
            displayDeviceString  = _displayString;

            if (MVPContainer.IndicatorBar_Presenter != null)
            {
                MVPContainer.IndicatorBar_Presenter.SetSelectedDevice(_displayString);
            }
        }

        /// <summary>
        /// Updates the global status on the lower left of the Main form.
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        private void UpdateControllerStatus(string _status)
        {
            controllerStatus = _status;

            if (MVPContainer.IndicatorBar_Presenter != null)
            {
                // Shown on the indicator bar when it exists.
                MVPContainer.IndicatorBar_Presenter.UpdateStatus(controllerStatus);
            }
        }


        /// <summary>
        /// Handles a controller being removed from the PC by performing a clean up and nulling all needed
        /// variables.
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void Delegate_ApplicationDeviceRemoved(object sender, EventArgs e)
        {
            // Polling is paused here and is not resumed by this handler.
            GlobalParameters.pausePolling = true;

            if (MVPContainer.IndicatorBar_Presenter != null)
            {
                MVPContainer.IndicatorBar_Presenter.StopIndicatorTimer(false);
            }

            ElroNia.LogHeader("delegate_ApplicationDeviceRemoved");


            
            // When disableChangesToGUI is set, the connection state, the controller and the
            // firmware flag are left untouched.
            if (!GlobalParameters.disableChangesToGUI)
            {
                // If we flip out of app mode close and FormMessageBoxes that may be open
                if (MVPContainer.InstallWizard_Presenter != null)
                {
                    MVPContainer.InstallWizard_Presenter.OnCloseForms();
                }

                bControllerConnected = false;

                if (MVPContainer.FirmwareUpdate_Presenter != null)
                {
                    // forceFirmwareUpdate is cleared only when the firmware update presenter
                    // exists.
                    GlobalParameters.forceFirmwareUpdate = false;
                }
                
                if (touchController != null)
                {
                    touchController.Disconnect();
                }

                touchController = null;
            }


            ElroNia.FlushAll("Device Removed");

            // Exits with DeviceDisconnection only when no firmware update is in progress, a main
            // form exists and its ExitReason is still Unknown. Without a main form there is no
            // exit here.
            if (!FirmwareUpdate.bFirmwareUpdateInProgress)
            {
                if (MainForm != null)
                {
                    if (MainForm.ExitReason == ExitType.Unknown)
                    {
                        ExitApplication(ExitType.DeviceDisconnection, "ERROR: Connection to device lost", false);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a bootloader device being removed from the PC and restarts the search for devices.
        /// </summary>
        /// <returns>
        /// This function returns nothing.
        /// </returns>
        public void Delegate_BootloaderDeviceRemoved(object sender, EventArgs e)
        {
            ElroNia.LogHeader("delegate_BootloaderDeviceRemoved disableGUI:" + GlobalParameters.disableChangesToGUI);
           
            // The firmware flag is cleared and the GUI hidden only when GUI changes are allowed.
            if (!GlobalParameters.disableChangesToGUI)
            {
                GlobalParameters.forceFirmwareUpdate = false;

                if (MainForm != null)
                {
                    MainForm.HideGUI();
                }
            }

            // Cleared regardless of disableChangesToGUI, and the timer is enabled, so the next
            // tick searches for the device again.
            bControllerConnected = false;

            if (timer_SearchForNewDevices != null)
            {
                timer_SearchForNewDevices.Enabled = true;
            }

            ElroNia.LogHeader("END delegate_BootloaderDeviceRemoved device:" + bControllerConnected);
        }


        /// <summary>
        /// Determines when certain data should be fetched from a controller
        /// </summary>
        /// <returns>
        /// True or False depending on the command - True send data request to controller
        /// False do not send a data request to the controller
        /// </returns>
        public bool GetGUIData(MsgCode _msgCode)
        {
            bool result = true;

            // While no_GetFields is set by ManageControllerDetails, no data request is sent for
            // any code.
            if (GlobalParameters.no_GetFields)
            {
                return false;
            }

            switch (_msgCode)
            {
                case MsgCode.RESTORE_FACTORY_SETTINGS:
                    // Blocks the calling thread for 500 ms and then returns true.
                    Thread.Sleep(500);
                    break;
                case MsgCode.CONTROLLER_RESET:
                case MsgCode.SET_RAW_MODE:
                case MsgCode.GET_SINGLE_TOUCH_DATA:
                case MsgCode.GET_SINGLE_RAW_DATA:
                case MsgCode.GET_SYSTEM_REPORT:
                case MsgCode.GET_CONFIG_PARAM_VALUE:
                case MsgCode.SET_SCANNED_DATA_MODE:
                case MsgCode.SET_SILENT_TOUCH_DATA_MODE:
                case MsgCode.START_BOOTLOADER_FROM_APPLICATION:
                case MsgCode.MSGCODE_START_BOOTLOADER_FROM_APPLICATION_H7:
                    // These commands never trigger a GUI data fetch.
                    result = false;
                    break;
            }

            return result;
        }


        /// <summary>
        /// Determines when GUI should poll for data
        /// </summary>
        /// <returns>
        /// True or False depending on the command - True send data request to controller
        /// False do not send a data request to the controller
        /// </returns>
        public bool GetCommsResult(MsgCode _cmd)
        {
            bool result = true;

            // A different list from GetGUIData: GET_STATUS_VALUE is included, the mode-setting and
            // bootloader codes are not, and no_GetFields is ignored.
            switch (_cmd)
            {
                case MsgCode.CONTROLLER_RESET:
                case MsgCode.SET_RAW_MODE:
                case MsgCode.GET_SINGLE_TOUCH_DATA:
                case MsgCode.GET_SINGLE_RAW_DATA:
                case MsgCode.GET_SYSTEM_REPORT:
                case MsgCode.GET_CONFIG_PARAM_VALUE:
                case MsgCode.GET_STATUS_VALUE:
                    result = false;
                    break;
            }

            return result;
        }

        private void ApplicationDeviceAttached()
        {
            // Controller details are read before the GUI is initialised with them.
            ManageControllerDetails();

            if (MainForm != null)
            {
                MainForm.InitialiseGUI(GlobalParameters.controller);
            }

            // To comply to the touch screen user interface design
            if (GlobalParameters.softKeys != null)
            {
                GlobalParameters.softKeys.Initialise();
            }

            bool updateNeeded = false;

            if (MainForm != null)
            {
                // If the main form object doesn't exist we don't need to update the GUI.
                updateNeeded = MainForm.UpdateGUI();
            }

            // If communication failed during the steps above, the type-specific reads are skipped.
            if (!touchController.commsOK)
            {
                return;
            }

            //
            // Set Flex position (for FWU tab) & Axis Flip soft key (on Test Tab)
            //
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    // only set flex position if the stream returned data
                    if (updateNeeded)
                    {
                        touchController.zxy100.SetFlexPosition(touchController.zxy100.advancedSettingsReport.FlexPosition);
                        touchController.zxy100.SetAxisFlips(
                            touchController.zxy100.advancedSettingsReport.XAxisIsFlipped,
                            touchController.zxy100.advancedSettingsReport.YAxisIsFlipped);
                    }
                    break;

                case TouchController.TouchControllerType.ZXY110:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY310:
                case TouchController.TouchControllerType.ZXY320:
                case TouchController.TouchControllerType.ZXY200_H7_Back:
                    {
                        // Six status values are read into UniqueProcessorID, which is reset first:
                        // 37 to 42 for ZXY110, 17 to 22 for the others.
                        int numSectors = 6;

                        touchController.UniqueProcessorID = "";
                        for (int i = 0; i < numSectors; ++i)
                        {
                            TouchController.StatusValue readValue = null;

                            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
                            {
                                readValue = touchController.GetStatusValue((byte)(37 + i));
                            }
                            else
                            {
                                readValue = touchController.GetStatusValue((byte)(17 + i));
                            }

                            // GetStatusValue must return a value here; a null result throws on
                            // .Value.
                            ushort u16 = readValue.Value;

                            byte LSB = (byte)(u16 >> 8);
                            byte MSB = (byte)(u16 & 0xFF);
                            // Each 16-bit value is appended low byte first: 0x1234 gives MSB 0x34
                            // and LSB 0x12, appended as "3412". Six values give 24 hex characters.
                            touchController.UniqueProcessorID += MSB.ToString("X2") + LSB.ToString("X2");
                        }
                        break;
                    }
                // Controller types not listed here leave UniqueProcessorID unchanged.
                case TouchController.TouchControllerType.ZXY500:
                        //I'm Not reading chip ID, because it seems strange behavior in gloabl controller.

                    break;
            }
        }

        private void BootloaderDeviceAttached()
        {
            // When GUI changes are disabled, attaching a bootloader device changes nothing here.
            if (!GlobalParameters.disableChangesToGUI)
            {
                // Forces the firmware update flow, which the bootloader removal handler clears
                // again.
                GlobalParameters.forceFirmwareUpdate = true;

                // Check if the calibration waitform is open and close it
                if (calibration != null && calibration.WaitForm != null)
                {
                    calibration.WaitForm.CloseMessage();
                    // The open calibration wait form is closed and released so that it does not
                    // stay over the firmware update tab.
                    calibration.WaitForm = null;
                }

                if (MainForm != null)
                {
                    MainForm.InitialiseGUI(GlobalParameters.controller);
                    // The main form is initialised, switched to the firmware update tab and shown.
                    MainForm.Set_Main_SelectedTabPage(TabPages.FirmwareUpdate);
                    MainForm.ShowForm();
                }

                // To comply to the touch screen user interface design
                if (GlobalParameters.softKeys != null)
                {
                    GlobalParameters.softKeys.Initialise();
                }

                // Check if the FWU Presenter exists and enter the FWU Tab
                if (MVPContainer.FirmwareUpdate_Presenter != null)
                {
                    // Starts the firmware update presenter's handling with the current controller.
                    MVPContainer.FirmwareUpdate_Presenter.OnFirmwareUpdate(touchController);
                }
            }
        }
    }
}
