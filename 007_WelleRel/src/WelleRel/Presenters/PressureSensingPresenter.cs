/*
 * Drives the pressure-sensing tab of the touch controller tool. It builds scaling and smoothing
 * slider helpers over the view's controls and adds the tab only for supported controllers. Each
 * UpdateGUI call reads config parameters 30 and 33 and the mapped smoothing and scaling parameters
 * back into the checkboxes and sliders. The checkbox handlers write 30 or 33 straight to the
 * controller reached through GlobalParameters, and a separate signal-level method feeds a progress
 * bar and label. The slider helpers exist only when GlobalParameters.enablePressureSensing is
 * true, and UpdateGUI, the only method that uses them, checks the same flag first.
 */
using System.Windows.Forms;
using WelleRel.Views;
using static Bratetor.SolriTro.TouchController;

namespace WelleRel.Presenters
{
    public class PressureSensingPresenter
    {
        /// <summary>
        ///  The associated Form view. Note that this is an interface, not a specific Form class, according to MVP conventions.
        /// </summary>
        private readonly I_PressureSensingView view;

        /// <summary>
        /// Slider helpers for the scaling and smoothing controls; both stay null when pressure
        /// sensing is disabled at construction, so any new caller must be guarded by the same flag
        /// that UpdateGUI checks.
        /// </summary>
        public PressureScaling pressureScaling;
        public PressureSmoothing pressureSmoothing;

        public PressureSensingPresenter(I_PressureSensingView _view)
        {
            view = _view;

            //set presenter reference in view so that View code can call Presentter methods
            view.Presenter = this;

            if (GlobalParameters.enablePressureSensing)
            {
                pressureScaling = new PressureScaling(view.PressureScaling_TrackBar, view.PressureScaling_Label, view.PressureScaling_Increase_Button, view.PressureScaling_Decrease_Button);
                pressureSmoothing = new PressureSmoothing(view.PressureSmoothing_TrackBar, view.PressureSmoothing_Label, view.PressureSmoothing_Increase_Button, view.PressureSmoothing_Decrease_Button);
            }
        }

        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, Bratetor.SolriTro.TouchController _touchController)
        {
            // ZXYBC1 controllers never get the tab, even if they report pressure support; any
            // other model gets it only when the controller supports pressure sensing and the
            // global flag is on.
            if (_touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXYBC1) return;

            if (_touchController.PressureSensing_isSupported && GlobalParameters.enablePressureSensing)
            {
                _tabControl.TabPages.Add(_tabPage);
            }
        }

        public CommsDataContainer UpdateGUI(CommsDataContainer _dataContainer, Bratetor.SolriTro.TouchController _touchController)
        {
            if (_touchController.PressureSensing_isSupported && GlobalParameters.enablePressureSensing)
            {
                // Becomes true if either parameter 30 (APP checkbox) or 33 (OS checkbox) reads 1,
                // and later enables or disables all six smoothing and scaling controls together;
                // e.g. 30 reads 0 and 33 reads 1 gives true, while both reading 0 locks both
                // sliders and their buttons.
                bool bRaiseControls = false;
                {
                    //--------------------------
                    _dataContainer.configParam = _touchController.GetConfigParam(30);
                    _dataContainer.readValue = _dataContainer.configParam.Value;
                    // Only an exact 1 counts as on; any other value read back unchecks the box.
                    if (_dataContainer.readValue == 1)
                    {
                        GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.PressureSensing_APP_CheckBox, true);
                        bRaiseControls = true;
                    }
                    else
                    {
                        GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.PressureSensing_APP_CheckBox, false);
                    }

                    //--------------------------
                    _dataContainer.configParam = _touchController.GetConfigParam(33);
                    _dataContainer.readValue = _dataContainer.configParam.Value;
                    if (_dataContainer.readValue == 1)
                    {
                        GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.PressureSensing_OS_CheckBox, true);
                        bRaiseControls = true;
                    }
                    else
                    {
                        GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.PressureSensing_OS_CheckBox, false);
                    }

                    //--------------------------
                    _dataContainer.configParam = _touchController.GetConfigParam(_touchController.GetConfigParamMapping(ConfigParamMap.CONFIG_PARAM_ID__PRESSURE_SMOOTHING));
                    _dataContainer.readValue = _dataContainer.configParam.Value;
                    // The device value is clamped into the track bar range before it is shown,
                    // because a TrackBar rejects a Value outside Minimum..Maximum; e.g. with a
                    // 0–10 bar a read of 25 becomes 10, and that clamped value stays in readValue
                    // in the container returned to the caller.
                    if (_dataContainer.readValue < pressureSmoothing.trackBar.Minimum) _dataContainer.readValue = (ushort)pressureSmoothing.trackBar.Minimum;
                    if (_dataContainer.readValue > pressureSmoothing.trackBar.Maximum) _dataContainer.readValue = (ushort)pressureSmoothing.trackBar.Maximum;
                    GlobalFunctions.DisableTrackBarControlAndUpdateValue(pressureSmoothing.trackBar, _dataContainer.readValue);
                    pressureSmoothing.OnUpdateGraphics(_touchController);

                    //--------------------------
                    _dataContainer.configParam = _touchController.GetConfigParam(_touchController.GetConfigParamMapping(ConfigParamMap.CONFIG_PARAM_ID__PRESSURE_SCALING));
                    _dataContainer.readValue = _dataContainer.configParam.Value;
                    // Same clamping as for smoothing, against the scaling slider's own range.
                    if (_dataContainer.readValue < pressureScaling.trackBar.Minimum) _dataContainer.readValue = (ushort)pressureScaling.trackBar.Minimum;
                    if (_dataContainer.readValue > pressureScaling.trackBar.Maximum) _dataContainer.readValue = (ushort)pressureScaling.trackBar.Maximum;
                    GlobalFunctions.DisableTrackBarControlAndUpdateValue(pressureScaling.trackBar, _dataContainer.readValue);
                    pressureScaling.OnUpdateGraphics(_touchController);

                    //--------------------------
                    view.PressureSmoothing_Decrease_Button.Enabled = bRaiseControls;
                    pressureSmoothing.trackBar.Enabled = bRaiseControls;
                    view.PressureSmoothing_Increase_Button.Enabled = bRaiseControls;

                    view.PressureScaling_Decrease_Button.Enabled = bRaiseControls;
                    pressureScaling.trackBar.Enabled = bRaiseControls;
                    view.PressureScaling_Increase_Button.Enabled = bRaiseControls;
                }
            }
            return _dataContainer;
        }

        /// <summary>
        /// Writes the OS checkbox state to parameter 33 as 1 or 0 through the global controller
        /// rather than a passed-in one; UpdateGUI reads the same parameter back on the next
        /// refresh.
        /// </summary>
        public void OnPressureSensing_OS()
        {
            if (view.PressureSensing_OS_CheckBox.Checked)
            {
                GlobalParameters.controller.GetTouchController().SetConfigParam(33, 1);
            }
            else
            {
                GlobalParameters.controller.GetTouchController().SetConfigParam(33, 0);
            }
        }

        /// <summary>
        /// Same pattern as OnPressureSensing_OS, for the APP checkbox and parameter 30.
        /// </summary>
        public void OnPressureSensing_APP()
        {
            if (view.PressureSensing_APP_CheckBox.Checked)
            {
                GlobalParameters.controller.GetTouchController().SetConfigParam(30, 1);
            }
            else
            {
                GlobalParameters.controller.GetTouchController().SetConfigParam(30, 0);
            }
        }
        /// <summary>
        /// Clamps the weight into the progress bar range first, so e.g. a weight of 150 on a 0–100
        /// bar is drawn and labelled as 100.
        /// </summary>
        public void OnUpdateSignalLevel(int _pressureSensingWeight)
        {
            if (_pressureSensingWeight > view.PressureSensingSignal_ProgressBar.Maximum)
                _pressureSensingWeight = view.PressureSensingSignal_ProgressBar.Maximum;
            if (_pressureSensingWeight < view.PressureSensingSignal_ProgressBar.Minimum)
                _pressureSensingWeight = view.PressureSensingSignal_ProgressBar.Minimum;

            //method of updating progress bar to avoid animation
            if (_pressureSensingWeight < view.PressureSensingSignal_ProgressBar.Maximum)
            {
                // Setting one above and then the target moves the bar backwards onto the value;
                // e.g. 40 on a 0–100 bar is set as 41 then 40.
                view.PressureSensingSignal_ProgressBar.Value = _pressureSensingWeight + 1;
                view.PressureSensingSignal_ProgressBar.Value = _pressureSensingWeight;
            }
            else
            {
                // At Maximum there is no room above, so it steps down one and back up instead:
                // 100, 99, 100.
                view.PressureSensingSignal_ProgressBar.Value = _pressureSensingWeight;
                view.PressureSensingSignal_ProgressBar.Value = _pressureSensingWeight - 1;
                view.PressureSensingSignal_ProgressBar.Value = _pressureSensingWeight;
            }
            // The label shows the clamped weight, not the raw argument.
            view.PressureSensingSignal_Label.Text = "Signal Level: " + _pressureSensingWeight.ToString();
        }
    }
}
