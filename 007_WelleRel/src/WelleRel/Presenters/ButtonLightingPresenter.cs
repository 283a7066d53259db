/*
 * Connects a button-lighting view to the touch controller's button configuration. InitialiseGUI
 * reads the controller's config parameters into one ButtonSettingsContainer per button.
 * SetupButtonGUI classifies each button's pressed and released states and colours as a lighting
 * mode and fills that mode's group of controls. The view's On… handlers edit the selectedValues of
 * the button at selectedButton, and most then call CheckSettingsChanged, which enables Apply while
 * any container reports a change. OnApplySettings writes the changed buttons back with
 * SetConfigParam and then forces a flash write, with the GlobalParameters flags raised for the
 * whole sequence.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Bratetor.SolriTro;
using System.Drawing;
using WelleRel.Models;
using WelleRel.Views;
using System.Threading;
using Cyotek.Windows.Forms;
using WelleRel.Properties;

namespace WelleRel.Presenters
{
    /// <summary>
    /// InitialiseGUI has to fill connectedButtons before any other public method runs. For a
    /// controller that is not ZXYBC1 in APP mode the list stays empty, and every handler that
    /// indexes connectedButtons[selectedButton] would throw ArgumentOutOfRangeException.
    /// </summary>
    public class ButtonLightingPresenter
    {
        /// <summary>
        /// These values are the item indices of LightingMode_ComboBox. SetupButtonGUI writes
        /// (int)state into SelectedIndex and OnLightingModeChanged casts the index back, so their
        /// order has to match the combo box items.
        /// </summary>
        private enum ButtonState
        {
            None = 0,
            Static = 1,
            Reactive = 2,
            Rainbow = 3,
            Fade = 4
        }

        /// <summary>
        /// This is the per-edge mode stored in the Pressed_State and Released_State config values.
        /// It also serves directly as the SelectedIndex of the reactive pressed and released combo
        /// boxes.
        /// </summary>
        private enum LEDState
        {
            Static = 0,
            Rainbow = 1,
            Fade = 2
        }

        /// <summary>
        /// Item index shared by the rainbow and fade speed combo boxes. Each name maps to the
        /// RainbowSpeed or FadeSpeed member of the same name.
        /// </summary>
        private enum SpeedState
        {
            Fast = 0,
            Standard = 1,
            Slow = 2,
        }

        /// <summary>
        /// Raw Rainbow_Speed config values that have a combo entry. A stored value that matches
        /// none of them is displayed as "Custom".
        /// </summary>
        private enum RainbowSpeed
        {
            Fast = 3000,
            Standard = 6000,
            Slow = 9000,
        }

        /// <summary>
        /// Raw Fade_Speed config values. OnSetupFadeUI maps them to the literal indices 0, 1 and 2,
        /// which must stay in SpeedState order.
        /// </summary>
        private enum FadeSpeed
        {
            Fast = 1000,
            Standard = 2000,
            Slow = 3000,
        }

        /// <summary>
        /// Inverted takes the implicit value 1. On display, any stored value other than 0 is
        /// treated as inverted.
        /// </summary>
        private enum RainbowDirection
        {
            Standard = 0,
            Inverted
        }

        private readonly I_ButtonLightingView view;

        /// <summary>
        /// The position in this list is the button index that every handler uses. Each container
        /// holds loadedValues, matching what was last read from or written to the controller, and
        /// selectedValues, which the GUI edits.
        /// </summary>
        private List<ButtonSettingsContainer> connectedButtons = new List<ButtonSettingsContainer>();
        private int numButtons;
        /// <summary>
        /// Index into connectedButtons for the button being edited. InitialiseGUI sets it to 0 and
        /// OnButtonSelectionChanged changes it.
        /// </summary>
        private int selectedButton;


        /// <summary>
        /// Registers itself on the view so that the view's events can call back into this
        /// presenter.
        /// </summary>
        public ButtonLightingPresenter(I_ButtonLightingView _view)
        {
            view = _view;
            view.Presenter = this;
        }


        /// <summary>
        /// Adds the tab page, loads the settings and fills the controls only when the controller
        /// type and comms mode match. Otherwise it does nothing, and the tab never appears.
        /// </summary>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            //Check if the controller is a ZXYBC
            if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1 && _touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {

                _tabControl.TabPages.Add(_tabPage);

                //Get the number of buttons on the controller
                numButtons = _touchController.GetStatusValue(7).Value;

                //2021/02/21 - No way of registering number of buttons. Hard coded to 1 button with 1 config
                //Load the preferences for each button
                for (int i = 0; i < 1; i++)
                {
                    // Reads the button's current settings from the controller, and the container
                    // is built from them as its loaded values.
                    connectedButtons.Add(new ButtonSettingsContainer(GetButtonInformation(i, _touchController)));
                }

                //View the sensor information for the first one
                selectedButton = 0;
                // The controls are filled only after the list holds the button, because
                // SetupButtonGUI indexes connectedButtons.
                SetupButtonGUI(selectedButton);
            }
        }

        /// <summary>
        /// Rereads only loadedValues for the selected button from the current global controller and
        /// then redisplays it. Apply is disabled directly instead of through CheckSettingsChanged,
        /// and stays disabled until the next edit re-evaluates it.
        /// </summary>
        public void UpdateGUI()
        {
            connectedButtons[selectedButton].loadedValues = GetButtonInformation(selectedButton, GlobalParameters.controller.GetTouchController());
            SetupButtonGUI(selectedButton);

            view.ApplySettings_Button.Enabled = false;
        }

        private void SetupButtonGUI(int _buttonID)
        {
            //Update the GUI to match the config read in
            LEDState pressedState = (LEDState)connectedButtons[_buttonID].loadedValues.Pressed_State;
            LEDState releasedState = (LEDState)connectedButtons[_buttonID].loadedValues.Released_State;
            // The numeric states are cast to LEDState, so a stored value outside 0–2 becomes an
            // unnamed enum value, which GetLightingState then treats as Reactive.
            ButtonState state = GetLightingState(_buttonID, pressedState, releasedState);

            // The combo box is set from the derived mode, not from a stored mode value, because
            // the controller stores only per-edge states and colours.
            view.LightingMode_ComboBox.SelectedIndex = (int)state;


            //Update the subsection to update
            switch (state)
            {
                // None fills no subsection.
                case ButtonState.None:
                    break;
                case ButtonState.Static:
                    OnSetupStaticUI(_buttonID);
                    break;
                case ButtonState.Reactive:
                    OnSetupReactiveUI(_buttonID);
                    break;
                case ButtonState.Rainbow:
                    OnSetupRainbowUI(_buttonID);
                    break;
                case ButtonState.Fade:
                    OnSetupFadeUI(_buttonID);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Static mode keeps both edges the same colour, so only the pressed colour is shown. The
        /// brightness trackbar gets lightness × 10, so a lightness of 0.5 becomes 5.
        /// </summary>
        private void OnSetupStaticUI(int _buttonID)
        {
            view.StaticSelectedColour_Display.BackColor = connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL();
            view.StaticBrightness_TrackBar.Value = (int)(connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL().L * 10);
            view.StaticBrightness_TrackBar.Update();
        }

        private void OnSetupReactiveUI(int _buttonID)
        {
            // Brightness is reset to the fixed midpoint 5 and is not read from the config.
            view.ReactiveBrightness_TrackBar.Value = 5;
            view.ReactiveBrightness_TrackBar.Update();

            // The stored LEDState numbers are used directly as combo indices, for example Fade (2)
            // selects the third item.
            view.ReactivePressedState_ComboBox.SelectedIndex = connectedButtons[_buttonID].loadedValues.Pressed_State;
            view.ReactiveReleasedState_ComboBox.SelectedIndex = connectedButtons[_buttonID].loadedValues.Released_State;

            // Each edge keeps its own colour here, unlike the Static and Fade displays.
            view.ReactivePressedColour_Display.BackColor = connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL();
            view.ReactiveReleasedColour_Display.BackColor = connectedButtons[_buttonID].loadedValues.Released_Colour.GetHSL();
        }

        /// <summary>
        /// Finds the preset that matches the stored speed. For example, 6000 selects Standard
        /// (index 1), while 4500 matches none and the combo text is set to "Custom".
        /// </summary>
        private void OnSetupRainbowUI(int _buttonID)
        {
            int rainbow_speed = connectedButtons[_buttonID].loadedValues.Rainbow_Speed;
            if (rainbow_speed == (int)RainbowSpeed.Fast)
            {
                view.RainbowSpeed_ComboBox.SelectedIndex = (int)SpeedState.Fast;
            }
            else if (rainbow_speed == (int)RainbowSpeed.Standard)
            {
                view.RainbowSpeed_ComboBox.SelectedIndex = (int)SpeedState.Standard;
            }
            else if (rainbow_speed == (int)RainbowSpeed.Slow)
            {
                view.RainbowSpeed_ComboBox.SelectedIndex = (int)SpeedState.Slow;
            }
            else
            {
                view.RainbowSpeed_ComboBox.Text = "Custom";
            }

            //2021/04/23 - Update the rainbow direction value
            if (connectedButtons[_buttonID].loadedValues.Rainbow_Direction == (ushort)RainbowDirection.Standard)
            {
                view.RainbowStandard_RadioButton.Checked = true;
            }
            else
            {
                view.RainbowInverted_RadioButton.Checked = true;
            }
        }

        /// <summary>
        /// Same preset lookup as the rainbow speed, for example 1000 selects index 0 and 2500 shows
        /// "Custom". It then shows the single fade colour and its brightness.
        /// </summary>
        private void OnSetupFadeUI(int _buttonID)
        {
            int fade_speed = connectedButtons[_buttonID].loadedValues.Fade_Speed;
            if (fade_speed == (int)FadeSpeed.Fast)
            {
                view.FadeSpeed_ComboBox.SelectedIndex = 0;
            }
            else if (fade_speed == (int)FadeSpeed.Standard)
            {
                view.FadeSpeed_ComboBox.SelectedIndex = 1;
            }
            else if (fade_speed == (int)FadeSpeed.Slow)
            {
                view.FadeSpeed_ComboBox.SelectedIndex = 2;
            }
            else
            {
                view.FadeSpeed_ComboBox.Text = "Custom";
            }

            // Fade is only classified when both edge colours match, so showing the pressed colour
            // covers both.
            view.FadeSelectedColour_Display.BackColor = connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL();
            view.FadeBrightness_TrackBar.Value = (int)(connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL().L * 10);
            view.FadeBrightness_TrackBar.Update();
        }

        /// <summary>
        /// The flags are raised and DisableFlashWrite is called before the first SetConfigParam.
        /// The flags are lowered only after ForceFlashWrite and the waits, so they cover every
        /// parameter write and the flash flush.
        /// </summary>
        public void OnApplySettings()
        {
            GlobalParameters.no_GetFields = true;
            GlobalParameters.pausePolling = true;
            GlobalParameters.controller.GetTouchController().DisableFlashWrite();

            for (int i = 0; i < connectedButtons.Count; i++)
            {
                // Only buttons whose selected values differ from the loaded ones are written.
                if (connectedButtons[i].HasSettingsChanged())
                {
                    SetButtonInformation(i, GlobalParameters.controller.GetTouchController());
                    // Moves the selected values into loadedValues so that HasSettingsChanged
                    // compares against what was just sent.
                    connectedButtons[i].loadedValues = connectedButtons[i].selectedValues;

                    // Re-evaluated after each button, so Apply turns off once no button is left
                    // with pending changes.
                    CheckSettingsChanged();
                }
            }

            ////Wait for the configurations to be set
            GlobalParameters.controller.GetTouchController().ForceFlashWrite();
            // These sleeps block the UI thread. DoEvents between them processes the window
            // messages queued in the meantime.
            Thread.Sleep(500);
            Application.DoEvents();
            Thread.Sleep(100);

            GlobalParameters.no_GetFields = false;
            GlobalParameters.pausePolling = false;
        }

        /// <summary>
        /// No bounds check is made. _index must be below connectedButtons.Count, which is currently
        /// one.
        /// </summary>
        public void OnButtonSelectionChanged(int _index)
        {
            selectedButton = _index;
            SetupButtonGUI(_index);
        }

        /// <summary>
        /// Builds a fresh ButtonValues from the controller's config parameters. The config IDs do
        /// not depend on _buttonID, which only sets Button_ID. Each 0–255 hue is scaled to degrees
        /// and saturation and value to 0–1. For example, a raw hue of 128 gives 128/255×360 ≈
        /// 180.7°, and a raw saturation of 255 gives 1.0.
        /// </summary>
        private ButtonSettingsContainer.ButtonValues GetButtonInformation(int _buttonID, TouchController _touchController)
        {
            //Get all the preferences from the controller

            ButtonSettingsContainer.ButtonValues button = new ButtonSettingsContainer.ButtonValues();

            button.Button_ID = _buttonID;

            button.Pressed_State = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_STATE).Value;
            button.Pressed_Colour = new ColourConverter.ConvertableColour();
            button.Pressed_Colour.SetHSV((_touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_HUE).Value / 255f) * 360, _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_SATURATION).Value / 255f, _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_VALUE).Value / 255f);

            button.Released_State = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_STATE).Value;
            button.Released_Colour = new ColourConverter.ConvertableColour();
            button.Released_Colour.SetHSV((_touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_HUE).Value / 255f) * 360, _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_SATURATION).Value / 255f, _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_VALUE).Value / 255f);

            button.Lerp_Speed = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_LERP_SPEED).Value;
            button.Rainbow_Speed = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RAINBOW_SPEED).Value;
            button.Fade_Speed = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_FADE_SPEED).Value;
            button.Rainbow_Direction = _touchController.GetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RAINBOW_DIRECTION).Value; //Added 23/4/21
            return button;
        }

        /// <summary>
        /// Writes every parameter of selectedValues, changed or not, to the same fixed config IDs
        /// that GetButtonInformation reads. Colours are scaled back to 0–255 and the ushort cast
        /// truncates them, so a hue of 180° gives 180/360×255 = 127.5, which is written as 127.
        /// </summary>
        private void SetButtonInformation(int _buttonID, TouchController _touchController)
        {
            //Set all the preferences on the controller

            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_STATE + 0, connectedButtons[_buttonID].selectedValues.Pressed_State);
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_HUE + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Pressed_Colour.GetHSV().hue / 360f * 255f));
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_SATURATION + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Pressed_Colour.GetHSV().saturation * 255f));
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_PRESSED_VALUE + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Pressed_Colour.GetHSV().value * 255f));

            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_STATE + 0, connectedButtons[_buttonID].selectedValues.Released_State);
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_HUE + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Released_Colour.GetHSV().hue / 360f * 255f));
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_SATURATION + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Released_Colour.GetHSV().saturation * 255f));
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RELEASED_VALUE + 0, (ushort)(connectedButtons[_buttonID].selectedValues.Released_Colour.GetHSV().value * 255f));

            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_LERP_SPEED + 0, connectedButtons[_buttonID].selectedValues.Lerp_Speed);
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RAINBOW_SPEED + 0, connectedButtons[_buttonID].selectedValues.Rainbow_Speed);
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_FADE_SPEED + 0, connectedButtons[_buttonID].selectedValues.Fade_Speed);
            _touchController.SetConfigParam((ushort)ButtonController.ConfigParamIds.CONFIG_ID_RAINBOW_DIRECTION + 0, connectedButtons[_buttonID].selectedValues.Rainbow_Direction); //Added 23/4/21
        }

        /// <summary>
        /// Checks every button rather than stopping at the first change. An empty list leaves Apply
        /// disabled.
        /// </summary>
        private void CheckSettingsChanged()
        {
            bool settingsChanged = false;
            foreach (var button in connectedButtons)
            {
                if (button.HasSettingsChanged())
                {
                    settingsChanged = true;
                }
            }

            view.ApplySettings_Button.Enabled = settingsChanged;
        }

        /// <summary>
        /// Sets Enabled and Visible together so that a hidden control can never still take input.
        /// </summary>
        private void ShowControl(Control _control, bool _state)
        {
            _control.Enabled = _state;
            _control.Visible = _state;
        }

        /// <summary>
        /// Derives the GUI mode from the stored edge states and colours. Different states give
        /// Reactive. Both Static with different colours give Reactive, with matching colours of
        /// lightness 0 they give None, and otherwise Static. Both Rainbow give Rainbow whatever the
        /// colours. Both Fade give Fade if the colours match and Reactive if they do not. Any other
        /// matching state gives Reactive. For example, pressed Static red with released Static blue
        /// is shown as Reactive.
        /// </summary>
        private ButtonState GetLightingState(int _buttonID, LEDState _pressedState, LEDState _releasedState)
        {
            if (_pressedState == _releasedState)
            {
                switch (_pressedState)
                {
                    case LEDState.Static:
                        //Check if the colours don't match
                        if (!ColoursMatch(connectedButtons[_buttonID].loadedValues.Pressed_Colour, connectedButtons[_buttonID].loadedValues.Released_Colour))
                        {
                            return ButtonState.Reactive;
                        }
                        else
                        {
                            //Check if the colours are both 'off'. This is to differentaite from Off as we want to display it in static mode
                            if (connectedButtons[_buttonID].loadedValues.Pressed_Colour.GetHSL().L == 0 && connectedButtons[_buttonID].loadedValues.Released_Colour.GetHSL().L == 0)
                            {
                                return ButtonState.None;
                            }

                            return ButtonState.Static;
                        }
                    case LEDState.Rainbow:
                        return ButtonState.Rainbow;

                    case LEDState.Fade:
                        //Check if the colours don't match
                        if (!ColoursMatch(connectedButtons[_buttonID].loadedValues.Pressed_Colour, connectedButtons[_buttonID].loadedValues.Released_Colour))
                        {
                            return ButtonState.Reactive;
                        }
                        else
                        {
                            return ButtonState.Fade;
                        }
                    default:
                        return ButtonState.Reactive;
                }
            }
            else
            {
                return ButtonState.Reactive;
            }
        }

        /// <summary>
        /// Compares hue, saturation and value with exact float equality, so any difference, however
        /// small, counts as a mismatch. Colours loaded from the same raw bytes go through the same
        /// scaling and produce equal values.
        /// </summary>
        private bool ColoursMatch(ColourConverter.ConvertableColour _colour1, ColourConverter.ConvertableColour _colour2)
        {
            bool match = true;

            if (_colour1.GetHSV().hue != _colour2.GetHSV().hue)
            {
                match = false;
            }
            else if (_colour1.GetHSV().saturation != _colour2.GetHSV().saturation)
            {
                match = false;
            }
            else if (_colour1.GetHSV().value != _colour2.GetHSV().value)
            {
                match = false;
            }

            return match;
        }

        public void OnSetLightness(ColorWheel _colourWheel, float _value)
        {
            // The trackbar value is divided by 10 to give the wheel's 0–1 lightness, so 7 becomes
            // 0.7. The resulting colour is then passed to the handler for the current mode. None
            // and Rainbow have no colour to change.
            _colourWheel.Lightness = _value / 10;
            switch ((ButtonState)view.LightingMode_ComboBox.SelectedIndex)
            {
                case ButtonState.None:
                    break;
                case ButtonState.Static:
                    OnStaticColourChanged(_colourWheel.HslColor);
                    break;
                case ButtonState.Reactive:
                    OnReactiveColourChanged(_colourWheel.HslColor);
                    break;
                case ButtonState.Fade:
                    OnFadeColourChanged(_colourWheel.HslColor);
                    break;
                case ButtonState.Rainbow:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides all four settings groups first so that exactly one, or none, ends up visible. The
        /// chosen group is then refilled from loadedValues, and the colour it displays is copied
        /// into selectedValues. CheckSettingsChanged runs last.
        /// </summary>
        public void OnLightingModeChanged(int _index)
        {
            view.StaticSettings_GroupBox.Enabled = false;
            view.StaticSettings_GroupBox.Visible = false;

            view.ReactiveSettings_GroupBox.Enabled = false;
            view.ReactiveSettings_GroupBox.Visible = false;

            view.FadeSettings_GroupBox.Enabled = false;
            view.FadeSettings_GroupBox.Visible = false;

            view.RainbowSettings_GroupBox.Enabled = false;
            view.RainbowSettings_GroupBox.Visible = false;

            switch ((ButtonState)_index)
            {
                case ButtonState.None:
                    // None is stored as both edges Static with lightness 0. GetLightingState reads
                    // this back as None, because the colours match and both lightnesses are 0.
                    connectedButtons[selectedButton].selectedValues.Pressed_State = 0;
                    connectedButtons[selectedButton].selectedValues.Released_State = 0;
                    connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL(0, 0, 0);
                    connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL(0, 0, 0);
                    break;
                case ButtonState.Static:
                    view.StaticSettings_GroupBox.Enabled = true;
                    view.StaticSettings_GroupBox.Visible = true;
                    OnSetupStaticUI(selectedButton);

                    connectedButtons[selectedButton].selectedValues.Pressed_State = (ushort)LEDState.Static;
                    connectedButtons[selectedButton].selectedValues.Released_State = (ushort)LEDState.Static;
                    // The display was just refilled from the loaded pressed colour, so switching
                    // into Static resets the selected colour to the loaded one.
                    var static_col = (HslColor)view.StaticSelectedColour_Display.BackColor;
                    connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL((float)static_col.H, (float)static_col.S, (float)static_col.L);
                    connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL((float)static_col.H, (float)static_col.S, (float)static_col.L);
                    break;
                case ButtonState.Reactive:
                    view.ReactiveSettings_GroupBox.Enabled = true;
                    view.ReactiveSettings_GroupBox.Visible = true;
                    // Edge states are left unchanged in this case; only the colours are copied
                    // from the displays.
                    OnSetupReactiveUI(selectedButton);

                    var react_pressed_col = (HslColor)view.ReactivePressedColour_Display.BackColor;
                    var react_released_col = (HslColor)view.ReactiveReleasedColour_Display.BackColor;
                    connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL((float)react_pressed_col.H, (float)react_pressed_col.S, (float)react_pressed_col.L);
                    connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL((float)react_released_col.H, (float)react_released_col.S, (float)react_released_col.L);
                    break;
                case ButtonState.Fade:
                    view.FadeSettings_GroupBox.Enabled = true;
                    view.FadeSettings_GroupBox.Visible = true;
                    OnSetupFadeUI(selectedButton);

                    connectedButtons[selectedButton].selectedValues.Pressed_State = (ushort)LEDState.Fade;
                    connectedButtons[selectedButton].selectedValues.Released_State = (ushort)LEDState.Fade;
                    var fade_col = (HslColor)view.FadeSelectedColour_Display.BackColor;
                    connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL((float)fade_col.H, (float)fade_col.S, (float)fade_col.L);
                    connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL((float)fade_col.H, (float)fade_col.S, (float)fade_col.L);
                    break;
                case ButtonState.Rainbow:
                    view.RainbowSettings_GroupBox.Enabled = true;
                    view.RainbowSettings_GroupBox.Visible = true;
                    OnSetupRainbowUI(selectedButton);

                    // Only the states are set, so the colours keep their previous selected values.
                    connectedButtons[selectedButton].selectedValues.Pressed_State = (ushort)LEDState.Rainbow;
                    connectedButtons[selectedButton].selectedValues.Released_State = (ushort)LEDState.Rainbow;
                    break;
                default:
                    break;
            }

            CheckSettingsChanged();
        }

        /// <summary>
        /// Gives both edges the same colour so that the button is still classified as Static.
        /// Color.GetHue returns degrees from 0 to 360, and GetBrightness is the HSL lightness,
        /// which fits SetHSL's arguments.
        /// </summary>
        public void OnStaticColourChanged(Color _colour)
        {
            view.StaticSelectedColour_Display.BackColor = _colour;
            connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            CheckSettingsChanged();
        }

        public void OnReactiveColourChanged(Color _colour)
        {

        }

        /// <summary>
        /// Shows the pressed-edge controls that suit the chosen mode. Static shows the colour and
        /// its set button. Rainbow shows the rainbow image and hides the set button. Fade shows the
        /// colour, the set button and the fade display. An index outside these modes leaves the
        /// controls as they are but is still stored.
        /// </summary>
        public void OnSetPressedState(int _index)
        {
            switch ((LEDState)_index)
            {
                case LEDState.Static:
                    view.ReactivePressedColour_Display.BackgroundImage = null;
                    ShowControl(view.ReactivePressedColour_Display, true);
                    ShowControl(view.ReactiveSetPressed_Button, true);
                    ShowControl(view.ReactivePressedFade_Display, false);
                    break;
                case LEDState.Rainbow:
                    view.ReactivePressedColour_Display.BackgroundImage = Resources.RainbowSquare;
                    ShowControl(view.ReactivePressedColour_Display, true);
                    ShowControl(view.ReactiveSetPressed_Button, false);
                    ShowControl(view.ReactivePressedFade_Display, false);
                    break;
                case LEDState.Fade:
                    view.ReactivePressedColour_Display.BackgroundImage = null;
                    ShowControl(view.ReactivePressedColour_Display, true);
                    ShowControl(view.ReactiveSetPressed_Button, true);
                    ShowControl(view.ReactivePressedFade_Display, true);
                    break;
                default:
                    break;
            }

            connectedButtons[selectedButton].selectedValues.Pressed_State = (ushort)_index;

            CheckSettingsChanged();
        }

        /// <summary>
        /// Mirrors OnSetPressedState for the released edge.
        /// </summary>
        public void OnSetReleasedState(int _index)
        {
            switch ((LEDState)_index)
            {
                case LEDState.Static:
                    view.ReactiveReleasedColour_Display.BackgroundImage = null;
                    ShowControl(view.ReactiveReleasedColour_Display, true);
                    ShowControl(view.ReactiveSetReleased_Button, true);
                    ShowControl(view.ReactiveReleasedFade_Display, false);
                    break;
                case LEDState.Rainbow:
                    view.ReactiveReleasedColour_Display.BackgroundImage = Resources.RainbowSquare;
                    ShowControl(view.ReactiveReleasedColour_Display, true);
                    ShowControl(view.ReactiveSetReleased_Button, false);
                    ShowControl(view.ReactiveReleasedFade_Display, false);
                    break;
                case LEDState.Fade:
                    view.ReactiveReleasedColour_Display.BackgroundImage = null;
                    ShowControl(view.ReactiveReleasedColour_Display, true);
                    ShowControl(view.ReactiveSetReleased_Button, true);
                    ShowControl(view.ReactiveReleasedFade_Display, true);
                    break;
                default:
                    break;
            }

            connectedButtons[selectedButton].selectedValues.Released_State = (ushort)_index;

            CheckSettingsChanged();
        }

        /// <summary>
        /// Only the pressed colour changes. Once it differs from the released colour, the button
        /// loads back as Reactive.
        /// </summary>
        public void OnSetPressedColour(Color _colour)
        {
            view.ReactivePressedColour_Display.BackColor = _colour;
            connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            CheckSettingsChanged();
        }

        public void OnSetReleasedColour(Color _colour)
        {
            view.ReactiveReleasedColour_Display.BackColor = _colour;
            connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            CheckSettingsChanged();
        }

        /// <summary>
        /// Maps the combo index to the raw speed value, for example index 2 becomes 9000. Any other
        /// index leaves Rainbow_Speed unchanged.
        /// </summary>
        public void OnRainbowSpeedChanged(int _index)
        {
            switch ((SpeedState)_index)
            {
                case SpeedState.Fast:
                    connectedButtons[selectedButton].selectedValues.Rainbow_Speed = (int)RainbowSpeed.Fast;
                    break;
                case SpeedState.Standard:
                    connectedButtons[selectedButton].selectedValues.Rainbow_Speed = (int)RainbowSpeed.Standard;
                    break;
                case SpeedState.Slow:
                    connectedButtons[selectedButton].selectedValues.Rainbow_Speed = (int)RainbowSpeed.Slow;
                    break;
                default:
                    break;
            }
            CheckSettingsChanged();
        }

        /// <summary>
        /// false stores 0 (Standard) and true stores 1 (Inverted).
        /// </summary>
        public void OnRainbowDirectionChanged(bool _inverted)
        {
            if (_inverted == false)
            {
                connectedButtons[selectedButton].selectedValues.Rainbow_Direction = (int)RainbowDirection.Standard;
            }
            else
            {
                connectedButtons[selectedButton].selectedValues.Rainbow_Direction = (int)RainbowDirection.Inverted;
            }

            CheckSettingsChanged();
        }

        /// <summary>
        /// Both edges get the same colour so that the button is still classified as Fade rather
        /// than Reactive.
        /// </summary>
        public void OnFadeColourChanged(Color _colour)
        {
            view.FadeSelectedColour_Display.BackColor = _colour;
            connectedButtons[selectedButton].selectedValues.Pressed_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            connectedButtons[selectedButton].selectedValues.Released_Colour.SetHSL(_colour.GetHue(), _colour.GetSaturation(), _colour.GetBrightness());
            CheckSettingsChanged();
        }

        /// <summary>
        /// Maps the combo index to the raw fade speed, for example index 0 becomes 1000. Any other
        /// index leaves Fade_Speed unchanged.
        /// </summary>
        public void OnFadeSpeedChanged(int _index)
        {
            switch ((SpeedState)_index)
            {
                case SpeedState.Fast:
                    connectedButtons[selectedButton].selectedValues.Fade_Speed = (int)FadeSpeed.Fast;
                    break;
                case SpeedState.Standard:
                    connectedButtons[selectedButton].selectedValues.Fade_Speed = (int)FadeSpeed.Standard;
                    break;
                case SpeedState.Slow:
                    connectedButtons[selectedButton].selectedValues.Fade_Speed = (int)FadeSpeed.Slow;
                    break;
                default:
                    break;
            }
            CheckSettingsChanged();
        }
    }
}
