/*
 * Drives the sensitivity tab. The constructor builds three slider helpers (glass thickness, touch
 * threshold, lower touch threshold) over the view's controls. InitialiseGUI adds the tab,
 * initialises the helpers, creates the suggested-values readers and registers soft keys. UpdateGUI
 * then picks a per-model refresh: ZXY100 reads a basic-settings report, ZXY110 reads config
 * parameters 2, 4 and 3, and ZXY150/200/300/500 read only parameter 1 for the touch threshold.
 * OnActuateKeyCode uses GlobalParameters.thresholdControlSelection to route plus and minus keys to
 * the selected slider's buttons, and the signal-level method keeps its progress bar on the touch
 * threshold range.
 */
using System.Windows.Forms;
using WelleRel.Views;
using static Bratetor.SolriTro.TouchController;

namespace WelleRel.Presenters
{
    public class SensitivityPresenter
    {
        /// <summary>
        ///  The associated Form view. Note that this is an interface, not a specific Form class, according to MVP conventions.
        /// </summary>
        private readonly I_SensitivityView view;

        /// <summary>
        /// Built in the constructor, so they exist before InitialiseGUI, but their own
        /// InitialiseGUI is called only for models other than ZXYBC1.
        /// </summary>
        public GlassThickness glassThicknessThreshold;
        public TouchThreshold touchThreshold;
        public LowerTouchThreshold lowerTouchThreshold;

        /// <summary>
        /// Created only in InitialiseGUI, after its early return for ZXYBC1, so they are null until
        /// then and OnLaunchSuggestedSettings relies on InitialiseGUI having run first.
        /// </summary>
        public SensitivitySuggestedValuesReader glassThicknessThreshold_SuggestedValues;
        public SensitivitySuggestedValuesReader touchThreshold_SuggestedValues;
        public SensitivitySuggestedValuesReader lowerTouchThreshold_SuggestedValues;

        public SensitivityPresenter(I_SensitivityView _view)
        {
            view = _view;

            //set presenter reference in view so that View code can call Presentter methods
            view.Presenter = this;

            glassThicknessThreshold = new GlassThickness(view.GlassThickness_TrackBar, view.GlassThickness_Label, view.GlassThicknessIncrease_Button, view.GlassThicknessDecrease_Button);
            touchThreshold = new TouchThreshold(view.TouchThreshold_TrackBar, view.SignalLevel_ProgressBar, view.TouchThreshold_Label, view.SignalLevel_Label, view.TouchThresholdIncrease_Button, view.TouchThresholdDecrease_Button, view.Suggested_Button);
            lowerTouchThreshold = new LowerTouchThreshold(view.LowerTouchThreshold_TrackBar, view.LowerTouchThreshold_Label, view.LowerTouchThresholdIncrease_Button, view.LowerTouchThresholdDecrease_Button);
        }

        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, Bratetor.SolriTro.TouchController _touchController)
        {
            // ZXYBC1 gets no tab, no helper initialisation and no suggested-value readers; every
            // other model always gets the tab, with no support check.
            if (_touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXYBC1) return;

            _tabControl.TabPages.Add(_tabPage);
            glassThicknessThreshold.InitialiseGUI(_touchController);
            touchThreshold.InitialiseGUI(_touchController);
            lowerTouchThreshold.InitialiseGUI(_touchController);

            glassThicknessThreshold_SuggestedValues = new SensitivitySuggestedValuesReader(SensitivitySuggestedValuesReader.SuggestedValueType.CoarseSensitivity);
            touchThreshold_SuggestedValues = new SensitivitySuggestedValuesReader(SensitivitySuggestedValuesReader.SuggestedValueType.ActivationThreshold);
            lowerTouchThreshold_SuggestedValues = new SensitivitySuggestedValuesReader(SensitivitySuggestedValuesReader.SuggestedValueType.DeactivationThreshold);

            //Callback Method for softkeys
            if (GlobalParameters.softKeys != null)
            {
                // Soft keys are registered only for the touch-threshold minus and plus buttons and
                // the suggested-settings button; the glass-thickness and lower-threshold buttons
                // get none. The whole step is skipped when there is no soft-key object.
                GlobalParameters.softKeys.AddSoftKey(view.TouchThresholdDecrease_Button, "-", "", Keys.None);
                GlobalParameters.softKeys.AddSoftKey(view.TouchThresholdIncrease_Button, "+", "", Keys.None);
                GlobalParameters.softKeys.AddSoftKey(view.Suggested_Button, "Suggested Settings", "", Keys.None);
            }
        }

        public CommsDataContainer UpdateGUI(Bratetor.SolriTro.TouchController _touchController, CommsDataContainer _dataContainer)
        {
            // Models not listed here, such as ZXYBC1, get no refresh, and the container is
            // returned as received.
            switch (_touchController.touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    OnUpdateGUI_ZXY100();
                    break;
                case TouchControllerType.ZXY110:
                    OnUpdateGUI_ZXY110(_dataContainer);
                    break;
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    OnUpdateGUI_ZXY500(_dataContainer);
                    break;
            }
            return _dataContainer;
        }

        /// <summary>
        /// ZXY100 values come from the zxy100.basicSettingsReport fields rather than from
        /// GetConfigParam, so they are only as current as that report, and no container is
        /// involved.
        /// </summary>
        private void OnUpdateGUI_ZXY100()
        {
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.GlassThickness_TrackBar,
                GlobalParameters.controller.GetTouchController().zxy100.basicSettingsReport.GlassThickness);
            glassThicknessThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());

            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.TouchThreshold_TrackBar,
                GlobalParameters.controller.GetTouchController().zxy100.basicSettingsReport.UpperThreshold);
            touchThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());

            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.LowerTouchThreshold_TrackBar,
                GlobalParameters.controller.GetTouchController().zxy100.basicSettingsReport.LowerThreshold);
            lowerTouchThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
        }
        private void OnUpdateGUI_ZXY110(CommsDataContainer _dataContainer)
        {
            // Parameter 2 feeds the glass thickness slider, 4 the touch threshold and 3 the lower
            // threshold; the last one read, parameter 3, is what is left in the container.
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(2);
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.GlassThickness_TrackBar, _dataContainer.configParam.Value);
            glassThicknessThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());

            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(4);
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.TouchThreshold_TrackBar, _dataContainer.configParam.Value);
            touchThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());

            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(3);
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.LowerTouchThreshold_TrackBar, _dataContainer.configParam.Value);
            lowerTouchThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
        }

        private void OnUpdateGUI_ZXY500(CommsDataContainer _dataContainer)
        {
            // Only the touch threshold is refreshed for these models, from parameter 1, and it is
            // clamped into the track bar range first; e.g. a 0–255 bar given 300 shows 255. The
            // other two sliders keep their current values.
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(1);
            _dataContainer.readValue = _dataContainer.configParam.Value;
            if (_dataContainer.readValue < view.TouchThreshold_TrackBar.Minimum) _dataContainer.readValue = (ushort)view.TouchThreshold_TrackBar.Minimum;
            if (_dataContainer.readValue > view.TouchThreshold_TrackBar.Maximum) _dataContainer.readValue = (ushort)view.TouchThreshold_TrackBar.Maximum;
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.TouchThreshold_TrackBar, _dataContainer.readValue);
            touchThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
        }

        public void OnLaunchSuggestedSettings(Controller _controller)
        {
            // For a model not listed below, str stays empty and the message box shows only the
            // note.
            string str = "";
            switch (_controller.GetTouchController().touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    str = "The table below provides suggested settings for Coarse Sensitivity and Activation Threshold based on the glass sensor size and thickness";
                    str += "\n\nCoarse Sensitivity\n\n";
                    // Each table comes from the reader built for the matching slider: ZXY100 shows
                    // two tables, ZXY110 three, and the later models only the touch threshold
                    // table.
                    str += glassThicknessThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    str += "\n\nActivation Threshold\n\n";
                    str += touchThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    break;
                case TouchControllerType.ZXY110:
                    str = "The table below provides suggested settings for Coarse Sensitivity, Activation Threshold, and Deactivation Threshold based on the glass sensor size and thickness";
                    str += "\n\nCoarse Sensitivity\n\n";
                    str += glassThicknessThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    str += "\n\nActivation Threshold\n\n";
                    str += touchThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    str += "\n\nDeactivation Threshold\n\n";
                    str += lowerTouchThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    break;
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    str = "The table below provides suggested settings for Touch Threshold based on the glass sensor size and thickness";
                    str += "\n\nTouch Threshold\n\n";
                    str += touchThreshold_SuggestedValues.GetSuggestedValuesTable(_controller);
                    break;
            }
            str += "\nNOTE:";
            str += "\nThese values are only a guide and may need to be optimised for your system";
            MessageBox.Show(str, "Suggested Settings", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void OnUpdateSignalLevel(int _signalLevel)
        {
            var yPos = _signalLevel;

            if (view.TouchThreshold_TrackBar != null && view.SignalLevel_ProgressBar != null)
            {
                // Each call first resets the bar range to the track bar range, so a range widened
                // by an earlier out-of-range level is undone once the level is back inside it.
                view.SignalLevel_ProgressBar.Maximum = view.TouchThreshold_TrackBar.Maximum;
                view.SignalLevel_ProgressBar.Minimum = view.TouchThreshold_TrackBar.Minimum;
            }

            // An out-of-range level widens the bar instead of being clamped: with a 0–255 track
            // bar, a level of 300 sets Maximum to 300, so the bar shows full and the label reads
            // 300.
            if (yPos > view.SignalLevel_ProgressBar.Maximum)
                view.SignalLevel_ProgressBar.Maximum = yPos;
            if (yPos < view.SignalLevel_ProgressBar.Minimum)
                view.SignalLevel_ProgressBar.Minimum = yPos;

            //method of updating progress bar to avoid animation
            if (yPos < view.SignalLevel_ProgressBar.Maximum)
            {
                // Stepping down from one above lands on the value; e.g. 120 on a 0–255 bar is set
                // as 121 then 120.
                view.SignalLevel_ProgressBar.Value = yPos + 1;
                view.SignalLevel_ProgressBar.Value = yPos;
            }
            else
            {
                // At Maximum there is no room above, so it goes down one and back: for 300 that is
                // 300, 299, 300.
                view.SignalLevel_ProgressBar.Value = yPos;
                view.SignalLevel_ProgressBar.Value = yPos - 1;
                view.SignalLevel_ProgressBar.Value = yPos;
            }

            view.SignalLevel_Label.Text = "Signal Level: " + _signalLevel.ToString() + "    ";

            // Invalidate marks both controls for repaint so the new value and text are redrawn.
            view.SignalLevel_ProgressBar.Invalidate();
            view.SignalLevel_Label.Invalidate();
        }

        public void ShowHideSliderHints(Bratetor.SolriTro.TouchController _touchController, bool _show)
        {
            // Only ZXY100 labels change; for other models or a null controller the labels keep
            // their current text. With hints on, each label gets an &1, &2 or &3 prefix, and by
            // default a WinForms label treats the ampersand as marking the next character as its
            // mnemonic, matching the D1, D2 and D3 keys in OnActuateKeyCode.
            if (_touchController != null && _touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
            {
                if (_show)
                {
                    view.GlassThickness_Label.Text = "&1 - Coarse Sensitivity: " + view.GlassThickness_TrackBar.Value.ToString();
                    view.TouchThreshold_Label.Text = "&2 - Activation Threshold: " + view.TouchThreshold_TrackBar.Value.ToString();
                    view.LowerTouchThreshold_Label.Text = "&3 - Deactivation Threshold: " + view.LowerTouchThreshold_TrackBar.Value.ToString();
                }
                else
                {
                    view.GlassThickness_Label.Text = "Coarse Sensitivity: " + view.GlassThickness_TrackBar.Value.ToString();
                    view.TouchThreshold_Label.Text = "Activation Threshold: " + view.TouchThreshold_TrackBar.Value.ToString();
                    view.LowerTouchThreshold_Label.Text = "Deactivation Threshold: " + view.LowerTouchThreshold_TrackBar.Value.ToString();
                }
            }
        }

        /// <summary>
        /// Returns true when a button click is performed here, and otherwise returns the incoming
        /// _keyPressed unchanged; selecting a slider with a digit or letter key never sets it.
        /// </summary>
        public bool OnActuateKeyCode(KeyEventArgs e, bool _keyPressed)
        {
            switch (e.KeyCode)
            {
                // Digit and letter keys pick the slider: 1 or C selects glass thickness, 2 or T
                // the touch threshold, and 3 or L the lower threshold. Soft keys are hidden before
                // the focus and selection change and shown again afterwards, so they reappear with
                // the new selection already stored.
                case Keys.D2:
                case Keys.T:
                    GlobalParameters.softKeys.ShowHideSoftKeys(false);
                    view.TouchThreshold_TrackBar.Focus();
                    GlobalParameters.thresholdControlSelection = ThresholdControlSelection.TOUCH_THRESHOLD;
                    GlobalParameters.softKeys.ShowHideSoftKeys(true);
                    break;
                case Keys.D3:
                case Keys.L:
                    GlobalParameters.softKeys.ShowHideSoftKeys(false);
                    view.LowerTouchThreshold_TrackBar.Focus();
                    GlobalParameters.thresholdControlSelection = ThresholdControlSelection.LOWER_TOUCH_THRESHOLD;
                    GlobalParameters.softKeys.ShowHideSoftKeys(true);
                    break;
                case Keys.D1:
                case Keys.C:
                    GlobalParameters.softKeys.ShowHideSoftKeys(false);
                    view.GlassThickness_TrackBar.Focus();
                    GlobalParameters.thresholdControlSelection = ThresholdControlSelection.GLASS_THICKNESS;
                    GlobalParameters.softKeys.ShowHideSoftKeys(true);
                    break;

                case Keys.Subtract:
                case Keys.OemMinus:
                    // Minus acts on whichever slider was last selected, and only while its
                    // decrease button is enabled. PerformClick raises that button's Click event,
                    // the same path as a mouse click.
                    switch (GlobalParameters.thresholdControlSelection)
                    {
                        case ThresholdControlSelection.GLASS_THICKNESS:
                            if (view.GlassThicknessDecrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.GlassThicknessDecrease_Button.PerformClick();
                            }
                            break;
                        case ThresholdControlSelection.TOUCH_THRESHOLD:
                            if (view.TouchThresholdDecrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.TouchThresholdDecrease_Button.PerformClick();
                            }
                            break;
                        case ThresholdControlSelection.LOWER_TOUCH_THRESHOLD:
                            if (view.LowerTouchThresholdDecrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.LowerTouchThresholdDecrease_Button.PerformClick();
                            }
                            break;
                    }
                    break;

                case Keys.Add:
                case Keys.Oemplus:
                    // Plus mirrors minus, using the increase buttons of the selected slider.
                    switch (GlobalParameters.thresholdControlSelection)
                    {
                        case ThresholdControlSelection.GLASS_THICKNESS:
                            if (view.GlassThicknessIncrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.GlassThicknessIncrease_Button.PerformClick();
                            }
                            break;
                        case ThresholdControlSelection.TOUCH_THRESHOLD:
                            if (view.TouchThresholdIncrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.TouchThresholdIncrease_Button.PerformClick();
                            }
                            break;
                        case ThresholdControlSelection.LOWER_TOUCH_THRESHOLD:
                            if (view.LowerTouchThresholdIncrease_Button.Enabled)
                            {
                                _keyPressed = true;
                                view.LowerTouchThresholdIncrease_Button.PerformClick();
                            }
                            break;
                    }
                    break;
                // S opens the suggested settings through the button, and only while that button is
                // enabled.
                case Keys.S:
                    if (view.Suggested_Button.Enabled)
                    {
                        _keyPressed = true;
                        view.Suggested_Button.PerformClick();
                    }
                    break;
            }
            return _keyPressed;
        }

        public void OnResizeEnd(bool _bAutoScroll)
        {
            // Passes the flag straight to the view's PageAutoScroll property.
            view.PageAutoScroll = _bAutoScroll;
        }

    }
}
