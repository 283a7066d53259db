/*
 * Presents the controller options tab for a connected touch controller, connecting a view, a model
 * and the global controller state. InitialiseGUI adds the tab and then sets up the widgets for the
 * controller type; UpdateGUI later reads values back from the device to refresh them. Save, load,
 * calibration, factory restore and mode changes all run through this presenter. Touch-threshold
 * work is handed to a Touches helper built from the view's track bar controls. The ZXYBC1
 * button-character combo boxes share the numButtons count and a filtered, sorted HID character
 * list, and the disableButtonOptionEvents flag stops programmatic selections from being handled as
 * user edits.
 */
using System;
using System.Windows.Forms;

using Bratetor.SolriTro;

using WelleRel.Views;
using WelleRel.Presenters;
using WelleRel.Models;

using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelleRel.Presenters
{
    /// <summary>
    /// Reacts to view events and global controller state; most handlers read the touch controller
    /// from GlobalParameters rather than keeping their own reference.
    /// </summary>
    public class ControllerOptionsPresenter
    {
        /// <summary>
        /// Set once in the constructor; every widget change in this class goes through this
        /// interface.
        /// </summary>
        readonly I_ControllerOptionsView view;
        /// <summary>
        /// Receives only the save and load configuration requests.
        /// </summary>
        readonly I_ControllerOptionsModel model;
        /// <summary>
        /// Owns the touches track bar, its label and the increase/decrease buttons; all threshold
        /// handlers below simply forward to it.
        /// </summary>
        Touches touchesThreshold;

        /// <summary>
        /// Source table for the button characters; only its available entries are kept in
        /// availableCharacterTable.
        /// </summary>
        HID_Keyboard_Table hidTable;
        /// <summary>
        /// Entries with isAvailable set, in ascending byteCharacter order. Combo box indexes are
        /// offsets into this list, and the character written to the controller is read from it.
        /// </summary>
        List<HID_Keyboard_Table.HIDCharacter> availableCharacterTable;
        /// <summary>
        /// Button count read from status value 7 in SetupButtonOptions. It stays 0 until then, so
        /// IsButtonAvailable reports no buttons and every combo box shows "Not Available".
        /// </summary>
        int numButtons;
        /// <summary>
        /// While true, OnSetButtonCharacter returns at once. This keeps combo selections made by
        /// this class from re-entering it and writing a config parameter back to the controller.
        /// </summary>
        bool disableButtonOptionEvents;

        /// <summary>
        /// Assigns view.Presenter before anything else, so the view can route its events here once
        /// construction finishes.
        /// </summary>
        public ControllerOptionsPresenter(I_ControllerOptionsView _view, I_ControllerOptionsModel _model)
        {
            view = _view;
            view.Presenter = this;

            model = _model;

            touchesThreshold = new Touches(view.Touches_TrackBar, view.Touches_Label,
                view.TouchesIncrease_Button, view.TouchesDecrease_Button);

            // Setup the table of characters that we can send to the controller - not all characters are able to be sent.
            hidTable = new HID_Keyboard_Table();
            // FindAll builds a new list, so sorting it below leaves hidTable's own list in its
            // original order.
            availableCharacterTable = hidTable.HIDCharacterTable.FindAll(item => item.isAvailable);
            // Sorting by byteCharacter makes list position follow character code. The sequential
            // offsets used by SetupButtonOptions and OnSetButtonCharacter rely on this order.
            availableCharacterTable.Sort((x, y) => x.byteCharacter.CompareTo(y.byteCharacter));        
        }

        /// <summary>
        /// Adds the tab and applies the per-type widget layout. It then sets up the threshold
        /// helper, gates the on-board calibration button and registers soft keys. Controller types
        /// not listed in the switch get the default layout, which disables threshold, mode and
        /// save/load controls.
        /// </summary>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            _tabControl.TabPages.Add(_tabPage);

            switch(_touchController.touchControllerType)
            {
            case TouchController.TouchControllerType.ZXY100:
                ZXY100_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXY110:
                ZXY110_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXY150:
                ZXY150_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXY200:
                ZXY200_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXY300:
                ZXY300_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXY500:
                ZXY500_GUI_Setup(_touchController);
                break;
            case TouchController.TouchControllerType.ZXYBC1:
                ZXYBC1_GUI_Setup(_touchController);
                break;
            default:
                Default_GUI_Setup(_touchController);
                break;
            }

            // Called after the per-type setup, so the track bar already has the Minimum and
            // Maximum chosen there.
            touchesThreshold.InitialiseGUI(_touchController);

            // Starts disabled and is enabled only when on-board calibration is supported, the port
            // is USB and one of the two OS version checks below passes.
            view.CustomOnBoardCalibration_Button.Enabled = false;

            if (_touchController.OnBoardCalibration_isSupported == true)
            {
                if (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB)
                {
                    // Passes when both the major check with 5 and the minor check with 1 succeed;
                    // the next test enables the button on its own for the major check with 6.
                    if (GlobalFunctions.OSVersionMajorCheck(5) && GlobalFunctions.OSVersionMinorCheck(1))
                    {
                        view.CustomOnBoardCalibration_Button.Enabled = true;
                    }

                    if (GlobalFunctions.OSVersionMajorCheck(6))
                    {
                        view.CustomOnBoardCalibration_Button.Enabled = true;
                    }
                }
            }
            
            // Runs after the per-type setup, so these two buttons end up enabled for every
            // controller type. Visibility set by ZXYBC1_GUI_Setup is left as it is.
            view.RestoreFactoryDefault_Button.Enabled = true;
            view.ForceEqualize_Button.Enabled = true;

            // Soft keys are registered only when the global soft-key handler exists; otherwise the
            // buttons keep just their normal click behaviour.
            if(GlobalParameters.softKeys != null)
            {
                // The minus and plus soft keys match the Subtract/OemMinus and Add/Oemplus
                // handling in OnActuateKeyCode.
                GlobalParameters.softKeys.AddSoftKey(view.TouchesDecrease_Button, "-", "", Keys.OemMinus);
                GlobalParameters.softKeys.AddSoftKey(view.TouchesIncrease_Button, "+", "", Keys.Oemplus);
                GlobalParameters.softKeys.AddSoftKey(view.MouseMode_Button, "Mouse Mode", "", Keys.M);
                GlobalParameters.softKeys.AddSoftKey(view.PointClickMode_Button, "Point Click Mode", "", Keys.P);
                GlobalParameters.softKeys.AddSoftKey(view.CustomOnBoardCalibration_Button, "Custom OnBoard Calibration", "Custom &OnBoard Calibration", Keys.O);
                GlobalParameters.softKeys.AddSoftKey(view.WindowsCalibration_Button, "Custom Windows Calibration", "Custom &Windows Calibration", Keys.W);
                GlobalParameters.softKeys.AddSoftKey(view.RestoreFactoryDefault_Button, "Restore Factory Defaults", "", Keys.R);
                GlobalParameters.softKeys.AddSoftKey(view.ForceEqualize_Button, "Force Equalization", "", Keys.F);
                GlobalParameters.softKeys.AddSoftKey(view.LoadConfiguration_Button, "Load Configuration", "", Keys.L);
                GlobalParameters.softKeys.AddSoftKey(view.SaveConfiguration_Button, "Save Configuration", "", Keys.S);
            }
        }

        /// <summary>
        /// Used for controller types with no specific layout. It turns off threshold editing, hides
        /// both mode controls and disables save/load; the remaining controls keep their current
        /// state.
        /// </summary>
        private void Default_GUI_Setup(TouchController _touchController)
        {
            view.TouchesDecrease_Button.Enabled = false;
            view.TouchesIncrease_Button.Enabled = false;
            view.Touches_TrackBar.Enabled = false;

            view.MouseMode_Button.Visible = false;
            view.MouseMode_Button.Enabled = false;
            view.MouseMode_CheckBox.Visible = false;
            view.MouseMode_CheckBox.Enabled = false;
            
            view.PointClickMode_Button.Visible = false;
            view.PointClickMode_Button.Enabled = false;
            view.PointClickMode_CheckBox.Visible = false;
            view.PointClickMode_CheckBox.Enabled = false;

            view.SaveConfiguration_Button.Enabled = false;
            view.LoadConfiguration_Button.Enabled = false;
        }

        /// <summary>
        /// Single-touch layout with a touches range of 1 to 2 and the point-click controls shown.
        /// </summary>
        private void ZXY100_GUI_Setup(TouchController _touchController)
        {
            view.ButtonOptions_GroupBox.Enabled = false;
            view.ButtonOptions_GroupBox.Visible = false;

            view.TouchesDecrease_Button.Enabled = true;
            view.TouchesIncrease_Button.Enabled = true;
            
            view.Touches_TrackBar.Minimum = 1;
            view.Touches_TrackBar.Maximum = 2;
            view.Touches_TrackBar.Enabled = true;

            // Mouse mode controls are shown only on a USB port when isElvezaHidEtsDevice() is not
            // true. Otherwise this method leaves them untouched.
            if((_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB) && (_touchController.commsPort.isElvezaHidEtsDevice() != true))
            {
                view.MouseMode_Button.Visible = true;
                view.MouseMode_Button.Enabled = true;
                view.MouseMode_CheckBox.Visible = true;
                view.MouseMode_CheckBox.Enabled = true;
            }
            
            view.PointClickMode_Button.Visible = true;
            view.PointClickMode_Button.Enabled = true;
            view.PointClickMode_CheckBox.Visible = true;
            view.PointClickMode_CheckBox.Enabled = true;

            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
            
            view.SingleTouchController_Panel.Enabled = true;
            view.SingleTouchController_Panel.Visible = true;

            view.TrackBar_Panel.Enabled = true;
            view.TrackBar_Panel.Visible = true;
        }

        /// <summary>
        /// Same as the ZXY100 layout, except the mouse mode controls are always shown whatever the
        /// port.
        /// </summary>
        private void ZXY110_GUI_Setup(TouchController _touchController)
        {
            view.ButtonOptions_GroupBox.Enabled = false;
            view.ButtonOptions_GroupBox.Visible = false;

            view.TouchesDecrease_Button.Enabled = true;
            view.TouchesIncrease_Button.Enabled = true;
            
            view.Touches_TrackBar.Minimum = 1;
            view.Touches_TrackBar.Maximum = 2;
            view.Touches_TrackBar.Enabled = true;

            view.MouseMode_Button.Visible = true;
            view.MouseMode_Button.Enabled = true;
            view.MouseMode_CheckBox.Visible = true;
            view.MouseMode_CheckBox.Enabled = true;
            
            view.PointClickMode_Button.Visible = true;
            view.PointClickMode_Button.Enabled = true;
            view.PointClickMode_CheckBox.Visible = true;
            view.PointClickMode_CheckBox.Enabled = true;
            
            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
            
            view.SingleTouchController_Panel.Enabled = true;
            view.SingleTouchController_Panel.Visible = true;

            view.TrackBar_Panel.Enabled = true;
            view.TrackBar_Panel.Visible = true;
        }

        /// <summary>
        /// ZXY150, ZXY200 and ZXY300 share the ZXY500 layout; only the track bar maximum differs
        /// inside it.
        /// </summary>
        private void ZXY150_GUI_Setup(TouchController _touchController)
        {
            ZXY500_GUI_Setup(_touchController);
        }

        private void ZXY200_GUI_Setup(TouchController _touchController)
        {
            ZXY500_GUI_Setup(_touchController);
        }

        private void ZXY300_GUI_Setup(TouchController _touchController)
        {
            ZXY500_GUI_Setup(_touchController);
        }

        /// <summary>
        /// Multi-touch layout: hides the single-touch panel and both mode controls, keeps
        /// save/load, and sets the touches range from 1 up to a limit chosen by type.
        /// </summary>
        private void ZXY500_GUI_Setup(TouchController _touchController)
        {
            view.ButtonOptions_GroupBox.Enabled = false;
            view.ButtonOptions_GroupBox.Visible = false;

            view.TouchesDecrease_Button.Enabled = true;
            view.TouchesIncrease_Button.Enabled = true;
            
            view.Touches_TrackBar.Minimum = 1;

            // Only a real ZXY500 takes its maximum from the hardware version string: 100 when the
            // string contains "-OFF-256-", otherwise 80. The types that delegate here use
            // multiTouchController.maxAllowedTouches instead.
            if(_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                if(_touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID).Contains("-OFF-256-"))
                {
                    view.Touches_TrackBar.Maximum = 100;
                }
                else
                {
                    view.Touches_TrackBar.Maximum = 80;
                }
            }
            else
            {
                view.Touches_TrackBar.Maximum = _touchController.multiTouchController.maxAllowedTouches;
            }

            view.Touches_TrackBar.Enabled = true;
            
            view.MouseMode_Button.Visible = false;
            view.MouseMode_Button.Enabled = false;
            view.MouseMode_CheckBox.Visible = false;
            view.MouseMode_CheckBox.Enabled = false;
            
            view.PointClickMode_Button.Visible = false;
            view.PointClickMode_Button.Enabled = false;
            view.PointClickMode_CheckBox.Visible = false;
            view.PointClickMode_CheckBox.Enabled = false;
            
            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
            
            view.SingleTouchController_Panel.Enabled = false;
            view.SingleTouchController_Panel.Visible = false;

            view.TrackBar_Panel.Enabled = true;
            view.TrackBar_Panel.Visible = true;
        }
        
        /// <summary>
        /// Button-controller layout: shows button options, and hides touch options, custom
        /// calibration, the track bar and force equalization.
        /// </summary>
        private void ZXYBC1_GUI_Setup(TouchController _touchController)
        {
            view.ButtonOptions_GroupBox.Enabled = true;
            view.ButtonOptions_GroupBox.Visible = true;

            view.TouchOptions_GroupBox.Enabled = false;
            view.TouchOptions_GroupBox.Visible = false;

            view.CustomCalibration_GroupBox.Enabled = false;
            view.CustomCalibration_GroupBox.Visible = false;

            view.Touches_TrackBar.Enabled = false;
            view.Touches_TrackBar.Visible = false;
            
            view.TrackBar_Panel.Enabled = false;
            view.TrackBar_Panel.Visible = false;

            view.ForceEqualize_Button.Enabled = false;
            view.ForceEqualize_Button.Visible = false;

            view.RestoreFactoryDefault_Button.Enabled = true;
            view.RestoreFactoryDefault_Button.Visible = true;

            view.SaveConfiguration_Button.Enabled = true;
            view.SaveConfiguration_Button.Visible = true;

            view.LoadConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Visible = true;

            // The combo boxes are filled and loaded only when the port is in APP mode. In any
            // other mode they stay empty and numButtons stays at its earlier value.
            if (_touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                SetupButtonOptions(_touchController);
            }
        }

        /// <summary>
        /// Refreshes the tab from the device. For touch controllers it blocks while polling for the
        /// touches config parameter, then redraws the threshold graphics and the Windows
        /// calibration button. For ZXYBC1 it reloads the button character selection and returns
        /// without touching the calibration button.
        /// </summary>
        public void UpdateGUI(CommsDataContainer _dataContainer)
        {
            // Counts polling attempts; the limit of 30 with 100 ms sleeps gives about three
            // seconds before giving up.
            int ClearWaitRxMessagesCounter = 0;

            if(GlobalParameters.controller.GetTouchController().touchControllerType != TouchController.TouchControllerType.ZXYBC1)
            {
                // Cleared so the loop always makes at least one fresh read instead of reusing a
                // value left from an earlier call.
                _dataContainer.configParam = null;

                // Stops as soon as a non-null value arrives. For example, a ZXY500 answering on
                // the second attempt leaves the loop after about 200 ms.
                while ((_dataContainer.configParam == null) && (ClearWaitRxMessagesCounter < 30))
                {
                    // ZXY100/110 read parameter 0 and the multi-touch types read parameter 8. Any
                    // other type matches no case, so configParam stays null, the loop runs all 30
                    // passes and the track bar is left unchanged.
                    switch (GlobalParameters.controller.GetTouchController().touchControllerType)
                    {
                        case TouchController.TouchControllerType.ZXY100:
                            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(0);
                            break;
                        case TouchController.TouchControllerType.ZXY110:
                            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(0);
                            break;
                        case TouchController.TouchControllerType.ZXY150:
                        case TouchController.TouchControllerType.ZXY200:
                        case TouchController.TouchControllerType.ZXY300:
                        case TouchController.TouchControllerType.ZXY500:
                            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(8);
                            break;
                    }

                    System.Threading.Thread.Sleep(100);
                    ClearWaitRxMessagesCounter++;
                }
                
                if (_dataContainer.configParam != null)
                {
                    // Sets the track bar to the value read from the device through the shared
                    // helper.
                    GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.Touches_TrackBar, _dataContainer.configParam.Value);
                }
                
                // Goes through the presenter registered in MVPContainer rather than this instance,
                // and runs even when no value was read.
                MVPContainer.ControllerOptions_Presenter.OnUpdateThresholdGraphics(GlobalParameters.controller.GetTouchController());
            }
            else
            {
                LoadButtonOptions(GlobalParameters.controller.GetTouchController());
                return;
            }

            UpdateWindowsCalibrationButton(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Maps keyboard minus/plus to the decrease/increase buttons, but only while the matching
        /// button is enabled. It returns true when a click was performed; otherwise it returns the
        /// incoming _keyPressed unchanged. For example, Keys.Add with the increase button disabled
        /// and _keyPressed false returns false.
        /// </summary>
        public bool OnActuateKeyCode(KeyEventArgs _e, bool _keyPressed)
        {
            switch(_e.KeyCode)
            {
            case Keys.Subtract:
            case Keys.OemMinus:
                if(view.TouchesDecrease_Button.Enabled == true)
                {
                    _keyPressed = true;
                    view.TouchesDecrease_Button.PerformClick();
                }
                break;
            case Keys.Add:
            case Keys.Oemplus:
                if(view.TouchesIncrease_Button.Enabled == true)
                {
                    _keyPressed = true;
                    view.TouchesIncrease_Button.PerformClick();
                }
                break;
            }

            return _keyPressed;
        }

        /// <summary>
        /// Forwards the auto-scroll choice from the form's resize handling to the view.
        /// </summary>
        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }

        /// <summary>
        /// Disables save/load and sets pausePolling and no_GetFields for the length of the model
        /// call, then restores all four once LaunchSaveConfig returns. The model chooses the file
        /// itself.
        /// </summary>
        public void OnSaveConfiguration(TouchController _touchController)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Save Configuration");

            view.SaveConfiguration_Button.Enabled = false;
            view.LoadConfiguration_Button.Enabled = false;
            GlobalParameters.pausePolling = true;
            GlobalParameters.no_GetFields = true;

            model.LaunchSaveConfig(_touchController, RunMode.Standard);

            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
            GlobalParameters.pausePolling = false;
            GlobalParameters.no_GetFields = false;
        }

        /// <summary>
        /// Same sequence as the other save overload, but passes an explicit file name and run mode
        /// to the model.
        /// </summary>
        public void OnSaveConfiguration(TouchController _touchController, string _saveFileName, RunMode _runMode = RunMode.Standard)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Save Configuration");

            view.SaveConfiguration_Button.Enabled = false;
            view.LoadConfiguration_Button.Enabled = false;
            GlobalParameters.pausePolling = true;
            GlobalParameters.no_GetFields = true;

            model.LaunchSaveConfig(_touchController, _saveFileName, _runMode);

            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
            GlobalParameters.pausePolling = false;
            GlobalParameters.no_GetFields = false;
        }

        /// <summary>
        /// Same guard pattern as saving, except the polling flags are set before the buttons are
        /// disabled and cleared before they are enabled again.
        /// </summary>
        public void OnLoadConfiguration(TouchController _touchController)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Load Configuration");

            // Stop the polling thread to setup for restore - it will be (re)started at the end of the restore process
            GlobalParameters.pausePolling = true;
            GlobalParameters.no_GetFields = true;

            view.SaveConfiguration_Button.Enabled = false;
            view.LoadConfiguration_Button.Enabled = false;
                        
            model.LaunchLoadConfig(_touchController, RunMode.Standard);

            GlobalParameters.pausePolling = false;
            GlobalParameters.no_GetFields = false;
            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
        }
        
        /// <summary>
        /// Load with an explicit file and run mode; the flag and button handling matches the
        /// parameterless overload.
        /// </summary>
        public void OnLoadConfiguration(TouchController _touchController, string _fileToLoad, RunMode _runMode = RunMode.Standard)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Load Configuration");

            // Stop the polling thread to setup for restore - it will be (re)started at the end of the restore process
            GlobalParameters.pausePolling = true;
            GlobalParameters.no_GetFields = true;

            view.SaveConfiguration_Button.Enabled = false;
            view.LoadConfiguration_Button.Enabled = false;
                        
            model.LaunchLoadConfig(_touchController, _fileToLoad, _runMode);

            GlobalParameters.pausePolling = false;
            GlobalParameters.no_GetFields = false;
            view.SaveConfiguration_Button.Enabled = true;
            view.LoadConfiguration_Button.Enabled = true;
        }

        /// <summary>
        /// Disables the install wizard's buttons, if that wizard presenter exists, during on-board
        /// calibration. The calibration runs on the controller from GlobalParameters, while
        /// _touchController is only passed to the wizard.
        /// </summary>
        public void OnCustomOnBoardCalibration(TouchController _touchController)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Custom OnBoard Calibration");

            if(MVPContainer.InstallWizard_Presenter != null)
            {
                MVPContainer.InstallWizard_Presenter.EnableButtons(false, _touchController);
            }
            
            GlobalParameters.controller.Calibration.controllerCalibration(GlobalParameters.controller.GetTouchController(),
                                                CalibrationType.ON_BOARD, true);

            if(MVPContainer.InstallWizard_Presenter != null)
            {
                MVPContainer.InstallWizard_Presenter.EnableButtons(true, _touchController);
            }
        }

        /// <summary>
        /// Windows calibration needs exactly one connected controller. The user is asked to retry
        /// until at most one remains, or may cancel.
        /// </summary>
        public void OnCustomWindowsCalibration(TouchController _touchController)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Custom Windows Calibration");

            // Stays None when one or no controller is connected at the first check, so calibration
            // goes ahead without any prompt.
            DialogResult changeControllers_Result = DialogResult.None;
            // Each Retry waits 500 ms and counts the connected controllers again. For example, two
            // controllers, then Retry after one is unplugged, ends the loop with the result Retry
            // and calibration proceeds.
            while(CommsUtils.createListOfConnectedTouchControllers(false).Count > 1)
            {
                changeControllers_Result = MessageBox.Show("Windows Calibration does not support multiple controllers, " +
                    "please disconnect any additional touch controllers and retry.", "Warning!", MessageBoxButtons.RetryCancel);

                if (changeControllers_Result == DialogResult.Cancel)
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(500);
                }
            }

            // Only Cancel skips calibration; both None and Retry fall through.
            if (changeControllers_Result != DialogResult.Cancel)
            {
                if (MVPContainer.InstallWizard_Presenter != null)
                {
                    MVPContainer.InstallWizard_Presenter.EnableButtons(false, _touchController);
                }

                // Like the on-board case, this uses the controller from GlobalParameters rather
                // than the _touchController argument.
                GlobalParameters.controller.Calibration.controllerCalibration(GlobalParameters.controller.GetTouchController(),
                                                    CalibrationType.WINDOWS_CUSTOM, true);

                if (MVPContainer.InstallWizard_Presenter != null)
                {
                    MVPContainer.InstallWizard_Presenter.EnableButtons(true, _touchController);
                }
            }
        }

        /// <summary>
        /// Starts with the button and admin message hidden and disabled, and keeps them that way
        /// for non-USB ports, ZXY500 and the primary video wall controller. In every other case the
        /// button is visible, and whether it is enabled depends on the checks below.
        /// </summary>
        public void UpdateWindowsCalibrationButton(TouchController _touchController)
        {
            view.WindowsCalibration_Button.Enabled = false;
            view.WindowsCalibration_Button.Visible = false;
            view.AdminMessage_Visible = false;

            if (_touchController.commsPort.commsPortType != CommsPort.CommsPortType.USB)
            {
                return;
            }

            if(_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                return;
            }

            if (MVPContainer.MultiSensor_Presenter.IsPrimaryVideoWallsController(_touchController))
            {
                return;
            }

            // Enabled only when the major version check with 6 passes, the process has
            // administrator rights and mouse mode is unchecked. A failed OS or administrator check
            // shows the admin message with the button disabled.
            if (GlobalFunctions.OSVersionMajorCheck(6))
            {
                if (GlobalFunctions.AdministratorCheck() == true)
                {
                    if (view.MouseMode_CheckBox.Checked == false)
                    {
                        view.WindowsCalibration_Button.Enabled = true;
                        view.WindowsCalibration_Button.Visible = true;
                    }
                    else
                    {
                        view.WindowsCalibration_Button.Enabled = false;
                        view.WindowsCalibration_Button.Visible = true;
                    }
                    view.AdminMessage_Visible = false;
                }
                else
                {
                    view.WindowsCalibration_Button.Enabled = false;
                    view.WindowsCalibration_Button.Visible = true;
                    view.AdminMessage_Visible = true;
                }
            }
            else
            {
                view.WindowsCalibration_Button.Enabled = false;
                view.WindowsCalibration_Button.Visible = true;
                view.AdminMessage_Visible = true;
            }
        }

        /// <summary>
        /// Passing _forceResult skips the confirmation dialog; only an OK result, whether given or
        /// chosen, restores the defaults.
        /// </summary>
        public void OnRestoreFactoryDefaults(TouchController _touchController, DialogResult _forceResult = DialogResult.None)
        {
            DialogResult result = _forceResult;
            if (result == DialogResult.None)
            {
                result = MessageBox.Show("Restore Controller to Factory Settings?", "Factory Settings",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            }

            if (result == DialogResult.OK)
            {
                ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Restore Defaults");

                // Polling and field reads are paused for the whole restore and resumed after
                // RestoreFactorySettings returns.
                GlobalParameters.pausePolling = true;
                GlobalParameters.no_GetFields = true;

                // Only disable form if not called from automated save config
                if(GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.DisableForm();
                    GlobalParameters.mainForm.SetCursor(Cursors.WaitCursor);
                }

                _touchController.RestoreFactorySettings();

                // Only enable form if not called from automated save config
                if(GlobalParameters.mainForm != null)
                {
                    GlobalParameters.mainForm.SetCursor(Cursors.Default);
                    GlobalParameters.mainForm.EnableForm();
                }

                GlobalParameters.pausePolling = false;
                GlobalParameters.no_GetFields = false;
            }
        }

        /// <summary>
        /// Logs and asks the controller to equalize straight away, with no confirmation or polling
        /// pause.
        /// </summary>
        public void OnForceEqualize(TouchController _touchController)
        {
            ElroNia.tsLog(ElroNia.LogLevel.Standard, "ManualSetup-->ControllerOptions-->Force Equalization");

            _touchController.ForceEqualization();
        }

        /// <summary>
        /// Shows the device's mouse mode in the check box. Mouse mode forces the touches track bar
        /// to 1. When _updateTouchesGUI is true, threshold editing is enabled only while mouse mode
        /// is off.
        /// </summary>
        public void UpdateMouseModeGUI(bool _mode, bool _updateTouchesGUI)
        {
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.MouseMode_CheckBox, _mode);

            if (_mode == true)
            {
                GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.Touches_TrackBar, 1);
            }

            if(_updateTouchesGUI == true)
            {
                view.Touches_TrackBar.Enabled = !_mode;
                view.TouchesIncrease_Button.Enabled = !_mode;
                view.TouchesDecrease_Button.Enabled = !_mode;
            }
        }

        /// <summary>
        /// Shows the device's point-click state in its check box through the same helper as mouse
        /// mode.
        /// </summary>
        public void UpdatePointClickGUI(bool _value)
        {
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.PointClickMode_CheckBox, _value);
        }
        
        /// <summary>
        /// Acts only while the check box is enabled and only for ZXY100/110. Checked switches the
        /// device to HID_MOUSE and unchecked to SINGLE_TOUCH, and GlobalParameters.mouseMode
        /// mirrors the new value either way.
        /// </summary>
        public void OnMouseModeChanged(TouchController _touchController, bool _isChecked)
        {
            if (view.MouseMode_CheckBox.Enabled)
            {
                switch (_touchController.touchControllerType)
                {
                case TouchController.TouchControllerType.ZXY100:
                case TouchController.TouchControllerType.ZXY110:
                    if (_isChecked == true)
                    {
                        _touchController.SetDeviceMode( TouchController.DeviceMode.HID_MOUSE);
                        GlobalParameters.mouseMode = _isChecked;
                    }
                    else
                    {
                        _touchController.SetDeviceMode(TouchController.DeviceMode.SINGLE_TOUCH);
                        GlobalParameters.mouseMode = _isChecked;
                    }
                    break;
                }
            }
        }
        
        /// <summary>
        /// Same gating as mouse mode: for ZXY100/110 it sends the new point-click state to the
        /// device and records it in GlobalParameters.pointClickMode.
        /// </summary>
        public void OnPointClickModeChanged(TouchController _touchController, bool _isChecked)
        {
            if (view.PointClickMode_CheckBox.Enabled)
            {
                switch (_touchController.touchControllerType)
                {
                case TouchController.TouchControllerType.ZXY100:
                case TouchController.TouchControllerType.ZXY110:
                    _touchController.SetPointClickMode(_isChecked);
                    GlobalParameters.pointClickMode = _isChecked;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Turns the threshold helper's controls back on after DisableThresholdGUI.
        /// </summary>
        public void EnableThresholdGUI()
        {
            touchesThreshold.EnableGUI();
        }
        
        public void DisableThresholdGUI()
        {
            touchesThreshold.DisableGUI();
        }

        /// <summary>
        /// Values outside the track bar's current Minimum..Maximum are ignored, since a WinForms
        /// TrackBar throws on an out-of-range Value. For example, 5 with a range of 1 to 2 leaves
        /// the bar unchanged. The graphics are redrawn in either case.
        /// </summary>
        public void UpdateTrackBarValue(TouchController _touchController, int _value)
        {
            if (_value >= view.Touches_TrackBar.Minimum && _value <= view.Touches_TrackBar.Maximum)
            {
                view.Touches_TrackBar.Value = _value;
            }

            OnUpdateThresholdGraphics(_touchController);
        }

        /// <summary>
        /// The increase, decrease, direction-key, graphics and confirm handlers below all forward
        /// to the Touches helper with the given controller.
        /// </summary>
        public void OnIncreaseThreshold(TouchController _touchController)
        {
            touchesThreshold.OnIncreaseThreshold(_touchController);
        }

        public void OnDecreaseThreshold(TouchController _touchController)
        {
            touchesThreshold.OnDecreaseThreshold(_touchController);
        }

        public void OnThresholdDirectionInput(TouchController _touchController, KeyEventArgs _e)
        {
            touchesThreshold.OnDirectionInput(_touchController, _e);
        }

        public void OnUpdateThresholdGraphics(TouchController _touchController)
        {
            touchesThreshold.OnUpdateGraphics(_touchController);
        }

        public void OnConfirmThresholdChanges(TouchController _touchController)
        {
            touchesThreshold.OnConfirmChanges(_touchController);
        }

        /// <summary>
        /// Applies a selection from any button combo box to all four and writes the chosen
        /// character to config parameter 16. The guard flag is held while the boxes are set, so
        /// their own change events return early.
        /// </summary>
        public void OnSetButtonCharacter(int _index)
        {
            if(disableButtonOptionEvents== true)
            {
                return;
            }

            disableButtonOptionEvents = true;
            // All four boxes get the same index, but each box's list starts one table entry later
            // than the box before it. Index 2 therefore shows table entries 2, 3, 4 and 5 on
            // buttons 0 to 3.
            SetButtonCharacterInComboBox(view.Button0Character_ComboBox, 0, _index);
            SetButtonCharacterInComboBox(view.Button1Character_ComboBox, 1, _index);
            SetButtonCharacterInComboBox(view.Button2Character_ComboBox, 2, _index);
            SetButtonCharacterInComboBox(view.Button3Character_ComboBox, 3, _index);
            disableButtonOptionEvents = false;

            // Only the first button's character is written; an index of -1 or past the table end
            // writes nothing.
            if (IsIndexValid(_index) == true)
            {
                ushort byteCharacter = availableCharacterTable[_index].byteCharacter;
                GlobalParameters.controller.GetTouchController().SetConfigParam(16, byteCharacter);
            }
        }
        
        #region BUTTON CONTROLLER OPTIONS

        /// <summary>
        /// Reads the button count from status value 7, enables that many combo boxes from Button0
        /// up, and fills each box with a window of the character table. Counts other than 1 to 4
        /// disable every box. It then loads the current selection from the device.
        /// </summary>
        private void SetupButtonOptions(TouchController _touchController)
        {
            disableButtonOptionEvents = true;
            numButtons = _touchController.GetStatusValue(7).Value;
            
            switch(numButtons)
            {
            case 1:
                view.Button0Character_ComboBox.Enabled = true;
                view.Button1Character_ComboBox.Enabled = false;
                view.Button2Character_ComboBox.Enabled = false;
                view.Button3Character_ComboBox.Enabled = false;
                break;
            case 2:
                view.Button0Character_ComboBox.Enabled = true;
                view.Button1Character_ComboBox.Enabled = true;
                view.Button2Character_ComboBox.Enabled = false;
                view.Button3Character_ComboBox.Enabled = false;
                break;
            case 3:
                view.Button0Character_ComboBox.Enabled = true;
                view.Button1Character_ComboBox.Enabled = true;
                view.Button2Character_ComboBox.Enabled = true;
                view.Button3Character_ComboBox.Enabled = false;
                break;
            case 4:
                view.Button0Character_ComboBox.Enabled = true;
                view.Button1Character_ComboBox.Enabled = true;
                view.Button2Character_ComboBox.Enabled = true;
                view.Button3Character_ComboBox.Enabled = true;
                break;
            default:
                view.Button0Character_ComboBox.Enabled = false;
                view.Button1Character_ComboBox.Enabled = false;
                view.Button2Character_ComboBox.Enabled = false;
                view.Button3Character_ComboBox.Enabled = false;
                break;
            }

            // Button b receives table indexes from b up to max minus (numButtons minus b), and
            // Button3 takes every index from 3 on. With max 10 and numButtons 4, the boxes hold
            // indexes 0-6, 1-7, 2-8 and 3-9, so item k of box b is table entry k+b.
            int index = 0;
            int max = availableCharacterTable.Count;

            foreach(HID_Keyboard_Table.HIDCharacter character in availableCharacterTable)
            {
                if(index <= (max - numButtons))
                {
                    view.Button0Character_ComboBox.Items.Add(character.strCharacter);
                }
                if((index >= 1) && (index <= (max - (numButtons - 1))))
                {
                    view.Button1Character_ComboBox.Items.Add(character.strCharacter);
                }
                if((index >= 2) && (index <= (max - (numButtons - 2))))
                {
                    view.Button2Character_ComboBox.Items.Add(character.strCharacter);
                }
                if(index >= 3)
                {
                    view.Button3Character_ComboBox.Items.Add(character.strCharacter);
                }

                index++;
            }

            LoadButtonOptions(_touchController);
            disableButtonOptionEvents = false;
        }

        /// <summary>
        /// Reads config parameter 16, finds its position in the character table and applies that
        /// index to all four boxes while the guard flag is held, so no write-back happens.
        /// </summary>
        private void LoadButtonOptions(TouchController _touchController)
        {
            disableButtonOptionEvents = true;
            ushort readByteCharacter = _touchController.GetConfigParam(16).Value;
            // Keeps only the low 8 bits of the parameter; for example 0x0104 becomes 0x04 before
            // the table lookup.
            byte byteCharacter = (byte)readByteCharacter;
            int index = -1;

            try
            {
                // FindIndex gives -1 when no available character matches, which the combo boxes
                // show as "Custom".
                index = availableCharacterTable.FindIndex(item => item.byteCharacter == byteCharacter);
            }
            catch(Exception exep)
            {
                ElroNia.tsLog(ElroNia.LogLevel.Error, exep.Message);
            }

            SetButtonCharacterInComboBox(view.Button0Character_ComboBox, 0, index);
            SetButtonCharacterInComboBox(view.Button1Character_ComboBox, 1, index);
            SetButtonCharacterInComboBox(view.Button2Character_ComboBox, 2, index);
            SetButtonCharacterInComboBox(view.Button3Character_ComboBox, 3, index);
            disableButtonOptionEvents = false;
        }

        /// <summary>
        /// Buttons at or beyond numButtons show "Not Available". Available buttons select the index
        /// when it fits both the table and this box's item list, and show "Custom" otherwise.
        /// </summary>
        private void SetButtonCharacterInComboBox(ComboBox _control, int _buttonId, int _index)
        {
            bool characterValid = IsCharacterValid(_control, _index);

            if (IsButtonAvailable(_buttonId) == true)
            {
                if(characterValid == true)
                {
                    _control.SelectedIndex = _index;
                }
                else
                {
                    _control.Text = "Custom";
                }
            }
            else
            {
                _control.Text = "Not Available";
            }
        }

        /// <summary>
        /// Checks the index against the character table only; used before reading a byteCharacter
        /// to write to the controller.
        /// </summary>
        private bool IsIndexValid(int _index)
        {
            if((_index >= 0) && (_index < availableCharacterTable.Count))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Also checks the box's own item count, because later boxes can hold fewer items. With 2
        /// buttons and 10 characters, Button1 holds 9 items, so index 9 selects nothing and it
        /// shows "Custom".
        /// </summary>
        private bool IsCharacterValid(ComboBox _control, int _index)
        {
            if((_index >= 0) && (_index < availableCharacterTable.Count) && (_index < _control.Items.Count))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for ids 0 to numButtons-1; with numButtons 0, before SetupButtonOptions has run, no
        /// button is available.
        /// </summary>
        private bool IsButtonAvailable(int _buttonId)
        {
            if (_buttonId <= numButtons - 1)
            {
                return true;
            }

            return false;
        }
            
        #endregion
    }
}
