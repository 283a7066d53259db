/*
 * Runs the palm rejection tab: a PalmRejection helper built from the view's track bar, progress
 * bar, labels and buttons does the threshold work, and this presenter routes controller data,
 * suggested settings and keys to it. The tab is added only for controllers and customizations not
 * excluded in InitialiseGUI. UpdateGUI reads one config parameter into the caller's data container
 * and refreshes the slider and signal graphics. Keyboard shortcuts act through the view's buttons
 * only while those buttons are enabled.
 */
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Models;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class PalmRejectionPresenter
    {
        /// <summary>
        /// Config parameter indices read to show the current sensitivity in the suggested-settings
        /// message.
        /// </summary>
        private const byte TOUCH_SENSITIVITY_CONFIG = 1;
        private const byte MOUSE_THRESHOLD_CONFIG = 2;

        private readonly I_PalmRejectionView view;

        /// <summary>
        /// Owns the view's palm rejection controls as passed in the constructor; InitialiseGUI and
        /// UpdateGUI delegate to it.
        /// </summary>
        public PalmRejection palmRejectionThreshold;
        public PalmRejectionSuggestedValuesReader suggestedValues;

        public PalmRejectionPresenter(I_PalmRejectionView _view)
        {
            view = _view;
            //let the view know that this is the presenter for the palm rejection tab.
            view.Presenter = this;

            //create the helper class for managing the suggested values
            suggestedValues = new PalmRejectionSuggestedValuesReader(PalmRejectionSuggestedValuesReader.SuggestedValueType.PalmRejection);

            //create the helper class for controlling the palm rejection threshold
            palmRejectionThreshold = new PalmRejection(view.PalmRejection_TrackBar, view.PalmRejectionSignal_ProgressBar, view.PalmRejection_Label, view.PalmRejectionSignal_Label, view.ThresholdIncrease_Button, view.ThresholdDecrease_Button, view.Suggested_Button);
        }

        /// <summary>
        /// Initialise the UI Tab Controls to the values read from the controller
        /// </summary>
        public void InitialiseGUI(System.Windows.Forms.TabControl tabControl, System.Windows.Forms.TabPage tabPage, TouchController touchController)
        {
            //not enabled for the ZXY100 and ZXYBC1 controllers
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                return;
            // Excluded controller types and the excluded customization return before the tab is
            // added, so the helper is not initialised and no soft keys are registered.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
                return;
            if (Bratetor.SolriTro.Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                //not applicable when one touch touch feature is required
                return;
            }

            // The tab is added before the helper reads the controller's values into its controls.
            tabControl.TabPages.Add(tabPage);
            palmRejectionThreshold.InitialiseGUI(touchController);

            //register the softbuttons for keyboard stimulation during automated testing
            if (GlobalParameters.softKeys != null)
            {
                // The buttons are registered with Keys.None and no mnemonic text.
                GlobalParameters.softKeys.AddSoftKey(view.ThresholdIncrease_Button, "+", "", Keys.None);
                GlobalParameters.softKeys.AddSoftKey(view.ThresholdDecrease_Button, "-", "", Keys.None);
                GlobalParameters.softKeys.AddSoftKey(view.Suggested_Button, "Suggested Settings", "", Keys.None);
            }
        }

        /// <summary>
        /// update the controls with the values read from the controller
        /// </summary>
        public CommsDataContainer UpdateGUI(CommsDataContainer dataContainer, byte parameter)
        {
            // The parameter index comes from the caller, and the container is filled and returned
            // so the caller can keep the config value and the value read.
            dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(parameter);
            dataContainer.readValue = dataContainer.configParam.Value;

            // Puts the value read onto the track bar through a shared helper.
            GlobalFunctions.DisableTrackBarControlAndUpdateValue(view.PalmRejection_TrackBar, dataContainer.readValue);

            palmRejectionThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());

            return dataContainer;
        }

        public void OnUpdatePalmRejectWeight()
        {//the threshold has been updated ...update the sensor weight too

            // Reads the current weight and writes it straight back through the helper, so the
            // display follows the slider before the controller is updated on release.
            TouchController.StatusValue palmRejectThreshold = palmRejectionThreshold.ReadPalmRejectWeight();

            //apply the palmReject threshold (weight LoW Bit) for display as the controller is not updated until the slider is released
            palmRejectionThreshold.SetPalmRejectWeight(palmRejectThreshold);
        }

        /// <summary>
        /// called when user clicks on the suggested settings button
        /// </summary>
        public void OnLaunchSuggestedSettings(Controller _controller)
        {
            string completeMessage = "The table below provides suggested settings for the Palm Rejection Threshold, based on the glass sensor size";
            ushort touchSensitivity = 0;
            // One controller type reports the mouse threshold labelled as coarse sensitivity, and
            // the four listed types report the touch threshold. Any other type gets only the
            // opening sentence and the note, with no table.
            switch (_controller.GetTouchController().touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY110:
                    {
                        touchSensitivity = _controller.GetTouchController().GetConfigParam(MOUSE_THRESHOLD_CONFIG).Value;
                        completeMessage += " and the current Coarse Sensitivity.\n\n";
                        completeMessage += "Current Coarse Sensitivity = (" + touchSensitivity.ToString() + ")\n\n";
                        completeMessage += suggestedValues.GetSuggestedValuesTable(_controller);
                    }
                    break;

                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                case TouchController.TouchControllerType.ZXYBC1:
                case TouchController.TouchControllerType.ZXY200:
                    {
                        touchSensitivity = _controller.GetTouchController().GetConfigParam(TOUCH_SENSITIVITY_CONFIG).Value;
                        completeMessage += " and the current touch threshold.\n\n";
                        completeMessage += "Current Touch Threshold = (" + touchSensitivity.ToString() + ")\n\n";
                        completeMessage += suggestedValues.GetSuggestedValuesTable(_controller);
                    }
                    break;
            }
            completeMessage += "\nNOTE:";
            completeMessage += "\nThese values are only a guide and may need to be optimised for your system.";
            // The advice about more than 10 touches is added only for the four types that use the
            // touch threshold.
            switch (_controller.GetTouchController().touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                case TouchController.TouchControllerType.ZXYBC1:
                case TouchController.TouchControllerType.ZXY200:
                    {
                        completeMessage += "\nIf the number of touches has been set to more than 10 we suggest that the Palm Rejection Threshold is 0.";
                    }
                    break;
            }

            System.Windows.Forms.MessageBox.Show(completeMessage, "Suggested Settings", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        public bool OnActuateKeyCode(System.Windows.Forms.KeyEventArgs e, bool _keyPressed)
        {
            // Minus keys press decrease, plus keys press increase, and S presses Suggested, each
            // only while that button is enabled.
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Subtract:
                case System.Windows.Forms.Keys.OemMinus:
                    if (view.ThresholdDecrease_Button.Enabled == true)
                    {//Decrement Palm Threshold button
                        _keyPressed = true;
                        view.ThresholdDecrease_Button.PerformClick();
                    }
                    break;
                case System.Windows.Forms.Keys.Add:
                case System.Windows.Forms.Keys.Oemplus:
                    if (view.ThresholdIncrease_Button.Enabled == true)
                    {//Increment Palm Threshold button
                        _keyPressed = true;
                        view.ThresholdIncrease_Button.PerformClick();
                    }
                    break;
                case System.Windows.Forms.Keys.S:
                    if (view.Suggested_Button.Enabled == true)
                    {//Suggested Settings button
                        _keyPressed = true;
                        view.Suggested_Button.PerformClick();
                    }
                    break;
            }
            // Returns true when a button was clicked; otherwise it returns the value passed in
            // unchanged.
            return _keyPressed;
        }

        /// <summary>
        /// set the page auto scroll state
        /// </summary>
        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }
    }
}
