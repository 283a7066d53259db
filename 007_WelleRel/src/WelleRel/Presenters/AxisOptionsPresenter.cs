/*
 * Manages a tab page with checkboxes for inverting the X axis, inverting the Y axis and swapping X
 * and Y, matching each control to how the connected controller stores those settings.
 * InitialiseGUI adds the page unless the controller type or customization excludes it, enables or
 * disables the controls by type, and registers keyboard soft keys. UpdateGUI reads the three
 * settings into the checkboxes: from the advanced settings report on the ZXY100, from config
 * parameters 5, 6 and 7 on the ZXY110, and from parameters 2, 3 and 4 on the ZXY150, ZXY200,
 * ZXY300 and ZXY500. The change handlers write a checkbox back along the same split, and
 * OnActuateKeyCode turns key presses into button clicks.
 */
using System;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class AxisOptionsPresenter
    {
        // Initialise Private class instances
        private readonly I_AxisOptionsView view;

        // Constructor
        public AxisOptionsPresenter(I_AxisOptionsView _view)
        {
            view = _view;
            // The view keeps a back-reference so its event handlers can call these presenter
            // methods.
            view.Presenter = this;
        }

        //##############################################################################
        // Public Methods
        //##############################################################################

        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            // some controllers DO NOT support this page
            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
            {
                // There is no support flag here: any controller other than the ZXYBC1, outside the
                // EDGE_X_ZXY200 customization, gets the page.
                return;
            }

            // restricted customizations
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                return;
            }

            _tabControl.TabPages.Add(_tabPage);

            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                // On the ZXY100 every button and checkbox on the page is disabled, so the page
                // only displays the values loaded by OnUpdateGUI_ZXY100; all other types get them
                // enabled.
                view.SwapXYAxis_Button.Enabled = false;
                view.SwapXYAxis_CheckBox.Enabled = false;
                view.InvertXAxis_Button.Enabled = false;
                view.InvertXAxis_CheckBox.Enabled = false;
                view.InvertYAxis_Button.Enabled = false;
                view.InvertYAxis_CheckBox.Enabled = false;
            }
            else
            {
                view.SwapXYAxis_Button.Enabled = true;
                view.SwapXYAxis_CheckBox.Enabled = true;
                view.InvertXAxis_Button.Enabled = true;
                view.InvertXAxis_CheckBox.Enabled = true;
                view.InvertYAxis_Button.Enabled = true;
                view.InvertYAxis_CheckBox.Enabled = true;
            }

            if (GlobalParameters.softKeys != null)
            {
                // Soft keys are registered only when the shared softKeys container exists. X, Y
                // and S are bound to the invert and swap buttons, and the swap entry passes an
                // empty string where the other two pass an access-key label.
                GlobalParameters.softKeys.AddSoftKey(view.InvertXAxis_Button, "Invert X axis", "Invert &X axis", Keys.X);
                GlobalParameters.softKeys.AddSoftKey(view.InvertYAxis_Button, "Invert Y axis", "Invert &Y axis", Keys.Y);
                GlobalParameters.softKeys.AddSoftKey(view.SwapXYAxis_Button, "Swap X-Y axes", "", Keys.S);
            }
        }
        /// <summary>
        /// Configure the GUI controls to match the selected device
        /// </summary>
        /// <param name="_touchController">Selected touch controller</param>
        public CommsDataContainer UpdateGUI(TouchController _touchController, CommsDataContainer _dataContainer)
        {

            // Types not listed skip the switch, leaving the checkboxes and the container as they
            // were. For the parameter-based types, configParam holds the last parameter read, the
            // swap setting, on return.
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    OnUpdateGUI_ZXY100();
                    break;

                case TouchController.TouchControllerType.ZXY110:
                    OnUpdateGUI_ZXY110(_dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    OnUpdateGUI_ZXY500(_dataContainer);
                    break;
            }

            return _dataContainer;
        }

        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }

        //##############################################################################
        // Private Methods
        //##############################################################################

        private void OnUpdateGUI_ZXY100()
        {
            // The ZXY100 keeps these settings in its advanced settings report. Swap shows as
            // checked when the flex position is TOP, matching OnXYSwapChanged, which writes TOP
            // for checked and LEFT otherwise.
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertXAxis_CheckBox, GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.XAxisIsFlipped);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertYAxis_CheckBox, GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.YAxisIsFlipped);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.SwapXYAxis_CheckBox, (GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.FlexPosition == ZXY100.FlexPosition.TOP));
        }

        private void OnUpdateGUI_ZXY110(CommsDataContainer _dataContainer)
        {
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(5);
            // For a numeric value, Convert.ToBoolean gives true for anything non-zero, so a stored
            // 1 checks the box and 0 clears it.
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertXAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(6);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertYAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(7);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.SwapXYAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
        }

        private void OnUpdateGUI_ZXY500(CommsDataContainer _dataContainer)
        {
            // These are the same three settings as the ZXY110 branch, at IDs 2, 3 and 4 for these
            // types; OnXAxisChanged, OnYAxisChanged and OnXYSwapChanged write to the same IDs.
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(2);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertXAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(3);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.InvertYAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(4);
            GlobalFunctions.DisableCheckBoxControlAndUpdateValue(view.SwapXYAxis_CheckBox, Convert.ToBoolean(_dataContainer.configParam.Value));
        }

        public void OnXAxisChanged(TouchController _touchController)
        {
            // Convert.ToUInt16 maps the checkbox to 1 when checked and 0 when not, the same format
            // UpdateGUI reads back.
            ushort newVal = Convert.ToUInt16(view.InvertXAxis_CheckBox.Checked);

            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY110:
                    _touchController.SetConfigParam(5, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    _touchController.SetConfigParam(2, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY100:
                    // The ZXY100 sets both flips in one call, so the current Y checkbox is sent
                    // along with the changed X one; OnYAxisChanged does the same.
                    _touchController.zxy100.SetAxisFlips(view.InvertXAxis_CheckBox.Checked, view.InvertYAxis_CheckBox.Checked);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnXAxisChanged for the Y checkbox, using ID 6 on the ZXY110 and ID 3 on the
        /// other parameter-based types.
        /// </summary>
        public void OnYAxisChanged(TouchController _touchController)
        {
            ushort newVal = Convert.ToUInt16(view.InvertYAxis_CheckBox.Checked);

            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY110:
                    _touchController.SetConfigParam(6, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    _touchController.SetConfigParam(3, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY100:
                    _touchController.zxy100.SetAxisFlips(view.InvertXAxis_CheckBox.Checked, view.InvertYAxis_CheckBox.Checked);
                    break;

                default:
                    break;
            }
        }

        public void OnXYSwapChanged(TouchController _touchController)
        {
            ushort newVal = Convert.ToUInt16(view.SwapXYAxis_CheckBox.Checked);
            switch (_touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY110:
                    _touchController.SetConfigParam(7, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    _touchController.SetConfigParam(4, newVal);
                    break;

                case TouchController.TouchControllerType.ZXY100:
                    // On the ZXY100 the swap is stored as a flex position: 1 (checked) selects TOP
                    // and 0 selects LEFT.
                    switch (newVal)
                    {
                        case 1:
                            _touchController.zxy100.SetFlexPosition(ZXY100.FlexPosition.TOP);
                            break;

                        default:
                            _touchController.zxy100.SetFlexPosition(ZXY100.FlexPosition.LEFT);
                            break;
                    }
                    break;

                default:
                    break;
            }
        }

        public bool OnActuateKeyCode(KeyEventArgs _e, bool _keyPressed)
        {
            // S is handled directly and clicks the swap button only when it is enabled, so on a
            // ZXY100 the key does nothing. Any other key is checked against every registered soft
            // key, and each enabled match is clicked, so two soft keys with the same code would
            // both fire.
            if (_e.KeyCode == Keys.S)
            {
                if (view.SwapXYAxis_Button.Enabled)
                {
                    _keyPressed = true;
                    view.SwapXYAxis_Button.PerformClick();
                }
            }
            else
            {
                foreach (SoftKey softKey in GlobalParameters.softKeys.SoftKeysContainer)
                {
                    if (_e.KeyCode == softKey.softKeyKeyCode && softKey.softKeyButton.Enabled)
                    {
                        _keyPressed = true;
                        softKey.softKeyButton.PerformClick();
                    }
                }
            }

            // Returns true if a button was clicked; otherwise the incoming _keyPressed value is
            // passed back unchanged.
            return _keyPressed;
        }
    }
}
