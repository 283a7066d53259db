/*
 * Hosts the controls for setting up a device's button lighting and passes every user action to a
 * presenter without interpreting it. Each event handler reads the raw value of its control and
 * calls one presenter method: a combo box index, an HSL colour from a colour wheel, a trackbar
 * position or a fixed direction flag. The read-only properties hand the same controls back out, so
 * code outside the view can read or change them. The four mode panels fill the same area below the
 * top mode bar, so which one is seen depends on their Visible flags. Presenter must be assigned
 * before the user touches any control, because every handler calls through it directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using WelleRel.Presenters;
using System.Windows.Forms;
using WelleRel.Properties;

namespace WelleRel.Views
{
    /// <summary>
    /// The control is fixed at 762 by 447 pixels with automatic scaling turned off, so the
    /// hard-coded positions set in InitializeComponent are used exactly as given.
    /// </summary>
    public class ButtonLightingView : UserControl, I_ButtonLightingView
    {
        #region Properties

        /// <summary>
        /// Gets or sets the presenter.
        /// </summary>
        public ButtonLightingPresenter Presenter { get; set; }

        #region Buttons

        /// <summary>
        /// Gets the button selection combo box.
        /// </summary>
        public System.Windows.Forms.ComboBox ButtonSelection_ComboBox
        {
            // The button picker starts disabled, hidden and out of the tab order, and no handler
            // in this class listens to it. Its items Button_0 to Button_3 give indexes 0 to 3 to
            // whatever code reads it through this property.
            get { return comboBox_ButtonSelection; }
        }

        /// <summary>
        /// Gets the lighting mode selection combo box.
        /// </summary>
        public System.Windows.Forms.ComboBox LightingMode_ComboBox
        {
            // Item order fixes the index sent to OnLightingModeChanged: Off is 0, Static 1,
            // Reactive 2, Rainbow 3 and Fade 4. The list is drop-down only, so typed text cannot
            // produce another value.
            get { return comboBox_LightingMode; }
        }

        /// <summary>
        /// Gets the apply settings button.
        /// </summary>
        public System.Windows.Forms.Button ApplySettings_Button
        {
            // Apply is wired to the only handler here that sends no control value of its own.
            get { return button_ApplySettings; }
        }
        #endregion

        #region STATIC Buttons

        /// <summary>
        /// Gets the static mode settings group box.
        /// </summary>
        public System.Windows.Forms.GroupBox StaticSettings_GroupBox
        {
            // Unlike the other three mode panels, the static panel starts both hidden and
            // disabled, so it appears only once something outside this class turns it on.
            get { return groupBox_StaticSettings; }
        }

        /// <summary>
        /// Gets the static mode's colour wheel.
        /// </summary>
        public Cyotek.Windows.Forms.ColorWheel Static_ColourWheel
        {
            // Each colour wheel starts on white at full alpha.
            get { return colorWheel_Static; }
        }

        /// <summary>
        /// Gets the static mode's brightness trackbar.
        /// </summary>
        public System.Windows.Forms.TrackBar StaticBrightness_TrackBar
        {
            // The three brightness trackbars keep the TrackBar default range of 0 to 10, start at
            // the midpoint 5 and move by 2 on page steps.
            get { return trackBar_StaticLightness; }
        }

        /// <summary>
        /// Gets the static mode's current colour display.
        /// </summary>
        public System.Windows.Forms.Panel StaticSelectedColour_Display
        {
            // The static, fade and reactive colour display panels start with designer colours, and
            // nothing in this class repaints them when a wheel changes.
            get { return panel_StaticSelectedColour; }
        }

        #endregion

        #region Reactive Buttons

        /// <summary>
        /// Gets the reactive mode settings group box.
        /// </summary>
        public System.Windows.Forms.GroupBox ReactiveSettings_GroupBox
        {
            get { return groupBox_ReactiveSettings; }
        }

        /// <summary>
        /// Gets the reactive mode's colour wheel.
        /// </summary>
        public Cyotek.Windows.Forms.ColorWheel Reactive_ColourWheel
        {
            get { return colorWheel_Reactive; }
        }

        /// <summary>
        /// Gets the reactive mode's brightness trackbar.
        /// </summary>
        public System.Windows.Forms.TrackBar ReactiveBrightness_TrackBar
        {
            get { return trackBar_ReactiveLightness; }
        }

        /// <summary>
        /// Gets the reactive mode's pressed state.
        /// </summary>
        public System.Windows.Forms.ComboBox ReactivePressedState_ComboBox
        {
            // The pressed and released state lists hold Static, Rainbow and Fade, so they send 0,
            // 1 or 2. These do not line up with the mode list: Rainbow is 1 here but 3 there.
            get { return comboBox_ReactivePressedState; }
        }
        /// <summary>
        /// Gets the reactive mode's released state.
        /// </summary>
        public System.Windows.Forms.ComboBox ReactiveReleasedState_ComboBox
        {
            get { return comboBox_ReactiveReleasedState; }
        }

        /// <summary>
        /// Gets the reactive pressed colour display.
        /// </summary>
        public System.Windows.Forms.Panel ReactivePressedColour_Display
        {
            // The pressed and released swatches are 100 by 100 pixels, may grow to 200, and each
            // one hosts a single fade overlay panel.
            get { return panel_ReactivePressed; }
        }

        /// <summary>
        /// Gets the reactive released colour display.
        /// </summary>
        public System.Windows.Forms.Panel ReactiveReleasedColour_Display
        {
            get { return panel_ReactiveReleased; }
        }

        /// <summary>
        /// Gets the reactive pressed colour fade panel.
        /// </summary>
        public System.Windows.Forms.Panel ReactivePressedFade_Display
        {
            // Both fade overlays are children of their swatches and cover the lower 60 of the 100
            // pixels with the stretched Shade image; both start hidden and disabled.
            get { return panel_PressedFadeShadow; }
        }

        /// <summary>
        /// Gets the reactive released colour fade panel.
        /// </summary>
        public System.Windows.Forms.Panel ReactiveReleasedFade_Display
        {
            get { return panel_ReleasedFadeShadow; }
        }

        /// <summary>
        /// Gets the set pressed settings button.
        /// </summary>
        public System.Windows.Forms.Button ReactiveSetPressed_Button
        {
            // The pressed and released Set Colour buttons each copy the shared reactive wheel's
            // colour at click time, so the user must pick a colour first.
            get { return button_ReactivePressed; }
        }

        /// <summary>
        /// Gets the set release colour button.
        /// </summary>
        public System.Windows.Forms.Button ReactiveSetReleased_Button
        {
            get { return button_ReactiveReleased; }
        }

        #endregion

        #region FADE Buttons

        /// <summary>
        /// Gets the fade mode settings group box.
        /// </summary>
        public System.Windows.Forms.GroupBox FadeSettings_GroupBox
        {
            get { return groupBox_FadeSettings; }
        }

        /// <summary>
        /// Gets the fade speed combobox.
        /// </summary>
        public System.Windows.Forms.ComboBox FadeSpeed_ComboBox
        {
            // The fade and rainbow speed lists share the order Fast, Standard, Slow, so both send
            // 0 for fast and 2 for slow.
            get { return comboBox_FadeSpeed; }
        }
        /// <summary>
        /// Gets the fade mode's colour wheel.
        /// </summary>
        public Cyotek.Windows.Forms.ColorWheel Fade_ColourWheel
        {
            get { return colorWheel_Fade; }
        }

        /// <summary>
        /// Gets the fade mode's brightness trackbar.
        /// </summary>
        public System.Windows.Forms.TrackBar FadeBrightness_TrackBar
        {
            get { return trackBar_FadeLightness; }
        }
        /// <summary>
        /// Gets the fade mode's current colour display.
        /// </summary>
        public System.Windows.Forms.Panel FadeSelectedColour_Display
        {
            get { return panel_FadeSelectedColour; }
        }
        #endregion

        #region Rainbow Buttons

        /// <summary>
        /// Gets the rainbow mode settings group box.
        /// </summary>
        public System.Windows.Forms.GroupBox RainbowSettings_GroupBox
        {
            get { return groupBox_RainbowSettings; }
        }

        /// <summary>
        /// Gets  the rainbow speed combobox.
        /// </summary>
        public System.Windows.Forms.ComboBox RainbowSpeed_ComboBox
        {
            get { return comboBox_RainbowSpeed; }
        }

        /// <summary>
        /// Gets the rainbow standard direction radio button.
        /// </summary>
        public System.Windows.Forms.RadioButton RainbowStandard_RadioButton
        {
            // Neither direction button is checked at start, so no direction reaches the presenter
            // until the user picks one.
            get { return radioButton_RainbowStandard; }
        }

        /// <summary>
        /// Gets the rainbow inverted direction radio button.
        /// </summary>
        public System.Windows.Forms.RadioButton RainbowInverted_RadioButton
        {
            get { return radioButton_RainbowInverted; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="T:WelleRel.Views.ButtonLightingView"/> class.
        /// </summary>
        public ButtonLightingView()
        {
            // InitializeComponent assigns every starting value before attaching the handlers, for
            // example the trackbar value of 5 and the white wheel colour. Because of this order,
            // building the view raises no handler and does not yet need a presenter.
            this.InitializeComponent();
        }

        #region Event Handelers

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_LightingMode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboBox_LightingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the item that is already selected does not raise SelectedIndexChanged, so
            // the presenter is told only about real changes of mode.
            this.Presenter.OnLightingModeChanged(this.comboBox_LightingMode.SelectedIndex);
        }

        /// <summary>
        /// Handles the Click event of the button_ApplySettings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void button_ApplySettings_Click(object sender, EventArgs e)
        {
            // No control value is passed; the presenter must already hold, or read through the
            // exposed controls, whatever it applies.
            this.Presenter.OnApplySettings();
        }

        /// <summary>
        /// Handles the ColorChanged event of the colorWheel_Static control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void colorWheel_Static_ColorChanged(object sender, EventArgs e)
        {
            // Sends the wheel's colour in HSL form rather than its RGB Color property.
            this.Presenter.OnStaticColourChanged(this.colorWheel_Static.HslColor);
        }

        /// <summary>
        /// Handles the Scroll event of the trackBar_StaticLightness control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void trackBar_StaticLightness_Scroll(object sender, EventArgs e)
        {
            // All three brightness trackbars call the same presenter method and pass their own
            // colour wheel. The wheel reference is therefore what tells the presenter which mode
            // the value 0 to 10 belongs to. Scroll is raised only by user movement, not when Value
            // is set in code.
            this.Presenter.OnSetLightness(this.colorWheel_Static, this.trackBar_StaticLightness.Value);
        }

        /// <summary>
        /// Handles the ColorChanged event of the colorWheel_Reactive control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void colorWheel_Reactive_ColorChanged(object sender, EventArgs e)
        {
            // Reports every change of the single reactive wheel. The pressed or released colour is
            // taken from this wheel only when one of the two Set Colour buttons is clicked.
            this.Presenter.OnReactiveColourChanged(this.colorWheel_Reactive.HslColor);
        }

        /// <summary>
        /// Handles the Click event of the button_ReactivePressed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void button_ReactivePressed_Click(object sender, EventArgs e)
        {
            // Reads the wheel at the moment of the click, so later wheel moves do not change the
            // pressed colour already sent.
            this.Presenter.OnSetPressedColour(this.colorWheel_Reactive.HslColor);
        }

        /// <summary>
        /// Handles the Click event of the button_ReactiveReleased control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void button_ReactiveReleased_Click(object sender, EventArgs e)
        {
            // Uses the same wheel as the pressed button, so clicking both without moving the wheel
            // sends the same colour for both states.
            this.Presenter.OnSetReleasedColour(this.colorWheel_Reactive.HslColor);
        }

        /// <summary>
        /// Handles the Scroll event of the trackBar_ReactiveValue control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void trackBar_ReactiveValue_Scroll(object sender, EventArgs e)
        {
            // Despite its name, this handler is attached to trackBar_ReactiveLightness in
            // InitializeComponent.
            this.Presenter.OnSetLightness(this.colorWheel_Reactive, this.trackBar_ReactiveLightness.Value);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_ReactivePressedState control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboBox_ReactivePressedState_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The pressed and released lists start with no selection, so until the user chooses,
            // no state is sent for either one.
            this.Presenter.OnSetPressedState(this.comboBox_ReactivePressedState.SelectedIndex);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_ReactiveReleasedState control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboBox_ReactiveReleasedState_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Presenter.OnSetReleasedState(this.comboBox_ReactiveReleasedState.SelectedIndex);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_RainbowSpeed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboBox_RainbowSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the speed is sent here; the direction comes separately from the two radio
            // buttons.
            this.Presenter.OnRainbowSpeedChanged(this.comboBox_RainbowSpeed.SelectedIndex);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButton_RainbowInverted control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void radioButton_RainbowInverted_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires on unchecking as well as checking, so a fixed true is sent only
            // when this button becomes checked. One switch of direction therefore gives the
            // presenter a single value.
            if (this.radioButton_RainbowInverted.Checked)
            {
                this.Presenter.OnRainbowDirectionChanged(true);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the radioButton_RainbowStandard control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void radioButton_RainbowStandard_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors the inverted handler with false, sending only when this button becomes
            // checked.
            if (this.radioButton_RainbowStandard.Checked)
            {
                this.Presenter.OnRainbowDirectionChanged(false);
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBox_FadeSpeed control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void comboBox_FadeSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fade speed uses the same 0 to 2 encoding as rainbow speed but reaches a separate
            // presenter method.
            this.Presenter.OnFadeSpeedChanged(this.comboBox_FadeSpeed.SelectedIndex);
        }

        /// <summary>
        /// Handles the ColorChanged event of the colorWheel_Fade control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void colorWheel_Fade_ColorChanged(object sender, EventArgs e)
        {
            this.Presenter.OnFadeColourChanged(this.colorWheel_Fade.HslColor);
        }

        /// <summary>
        /// Handles the Scroll event of the trackBar_FadeLightness control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void trackBar_FadeLightness_Scroll(object sender, EventArgs e)
        {
            // Passes the fade wheel so that the shared lightness method targets the fade colour.
            this.Presenter.OnSetLightness(this.colorWheel_Fade, this.trackBar_FadeLightness.Value);
        }
        #endregion

        #region Designer Code

        private IContainer components = null;

        /// <summary>
        /// Bar docked to the top, 75 pixels high, holding the mode list, the Apply button and the
        /// hidden button picker.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox_Mode;
        private System.Windows.Forms.Button button_ReactivePressed;
        /// <summary>
        /// The reactive, static, fade and rainbow group boxes all fill the space below the mode bar
        /// from the same origin, so they overlap on screen.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox_ReactiveSettings;
        private System.Windows.Forms.Label label_ReactivePressed;
        private System.Windows.Forms.Panel panel_ReactivePressed;
        private System.Windows.Forms.Button button_ReactiveReleased;
        private System.Windows.Forms.Panel panel_ReactiveReleased;
        private System.Windows.Forms.Label label_ReactiveReleased;
        private System.Windows.Forms.GroupBox groupBox_StaticSettings;

        private System.Windows.Forms.Label label_Mode;
        private System.Windows.Forms.ComboBox comboBox_LightingMode;
        private Cyotek.Windows.Forms.ColorWheel colorWheel_Reactive;
        private System.Windows.Forms.Label label_Colour;
        private System.Windows.Forms.Label label_SelectButton;
        private System.Windows.Forms.ComboBox comboBox_ButtonSelection;
        private System.Windows.Forms.Button button_ApplySettings;
        private System.Windows.Forms.Label label_StaticInstructions;
        private Cyotek.Windows.Forms.ColorWheel colorWheel_Static;
        private System.Windows.Forms.TrackBar trackBar_ReactiveLightness;
        private System.Windows.Forms.Label label_ReactiveValue;
        private System.Windows.Forms.Label label_StaticBrightness;
        private System.Windows.Forms.TrackBar trackBar_StaticLightness;
        private System.Windows.Forms.GroupBox groupBox_FadeSettings;
        /// <summary>
        /// The rainbow box is capped at 75 pixels high, so it covers only a strip of the shared
        /// space, unlike the 360-pixel colour boxes.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox_RainbowSettings;
        private System.Windows.Forms.RadioButton radioButton_RainbowInverted;
        private System.Windows.Forms.RadioButton radioButton_RainbowStandard;

        private System.Windows.Forms.Label label_RainbowSpeed;
        private System.Windows.Forms.ComboBox comboBox_RainbowSpeed;
        private System.Windows.Forms.Label label_FadeBrightness;
        private System.Windows.Forms.TrackBar trackBar_FadeLightness;
        private System.Windows.Forms.Label label_FadeSelect;
        private Cyotek.Windows.Forms.ColorWheel colorWheel_Fade;
        private System.Windows.Forms.ComboBox comboBox_FadeSpeed;
        private System.Windows.Forms.Label label_FadeSpeed;
        private System.Windows.Forms.Label label_RainbowDirection;
        private System.Windows.Forms.ComboBox comboBox_ReactivePressedState;
        private System.Windows.Forms.ComboBox comboBox_ReactiveReleasedState;

        private System.Windows.Forms.Panel panel_PressedFadeShadow;
        private System.Windows.Forms.Panel panel_ReleasedFadeShadow;
        private System.Windows.Forms.Panel panel_StaticSelectedColour;
        private System.Windows.Forms.Label label_StaticSelectedColour;
        private System.Windows.Forms.Panel panel_FadeSelectedColour;
        private System.Windows.Forms.Label label_FadeSelectedColour;
        /// <summary>
        /// Shade overlay on the fade swatch. Unlike the reactive overlays, it starts visible and
        /// enabled, and no property exposes it.
        /// </summary>
        private System.Windows.Forms.Panel panel_FadeSelectedColourShadow;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not from a finaliser;
            // base.Dispose then releases the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox_Mode = new System.Windows.Forms.GroupBox();
            this.button_ApplySettings = new System.Windows.Forms.Button();
            this.comboBox_LightingMode = new System.Windows.Forms.ComboBox();
            this.label_Mode = new System.Windows.Forms.Label();
            this.label_SelectButton = new System.Windows.Forms.Label();
            this.comboBox_ButtonSelection = new System.Windows.Forms.ComboBox();
            this.button_ReactivePressed = new System.Windows.Forms.Button();
            this.groupBox_ReactiveSettings = new System.Windows.Forms.GroupBox();
            this.comboBox_ReactiveReleasedState = new System.Windows.Forms.ComboBox();
            this.comboBox_ReactivePressedState = new System.Windows.Forms.ComboBox();
            this.label_ReactiveValue = new System.Windows.Forms.Label();
            this.trackBar_ReactiveLightness = new System.Windows.Forms.TrackBar();
            this.label_Colour = new System.Windows.Forms.Label();
            this.label_ReactiveReleased = new System.Windows.Forms.Label();
            this.colorWheel_Reactive = new Cyotek.Windows.Forms.ColorWheel();
            this.panel_ReactivePressed = new System.Windows.Forms.Panel();
            this.panel_PressedFadeShadow = new System.Windows.Forms.Panel();
            this.button_ReactiveReleased = new System.Windows.Forms.Button();
            this.label_ReactivePressed = new System.Windows.Forms.Label();
            this.panel_ReactiveReleased = new System.Windows.Forms.Panel();
            this.panel_ReleasedFadeShadow = new System.Windows.Forms.Panel();
            this.groupBox_StaticSettings = new System.Windows.Forms.GroupBox();
            this.panel_StaticSelectedColour = new System.Windows.Forms.Panel();
            this.label_StaticSelectedColour = new System.Windows.Forms.Label();
            this.label_StaticBrightness = new System.Windows.Forms.Label();
            this.trackBar_StaticLightness = new System.Windows.Forms.TrackBar();
            this.label_StaticInstructions = new System.Windows.Forms.Label();
            this.colorWheel_Static = new Cyotek.Windows.Forms.ColorWheel();
            this.groupBox_FadeSettings = new System.Windows.Forms.GroupBox();
            this.label_FadeSpeed = new System.Windows.Forms.Label();
            this.panel_FadeSelectedColour = new System.Windows.Forms.Panel();
            this.panel_FadeSelectedColourShadow = new System.Windows.Forms.Panel();
            this.label_FadeSelectedColour = new System.Windows.Forms.Label();
            this.comboBox_FadeSpeed = new System.Windows.Forms.ComboBox();
            this.label_FadeBrightness = new System.Windows.Forms.Label();
            this.trackBar_FadeLightness = new System.Windows.Forms.TrackBar();
            this.label_FadeSelect = new System.Windows.Forms.Label();
            this.colorWheel_Fade = new Cyotek.Windows.Forms.ColorWheel();
            this.groupBox_RainbowSettings = new System.Windows.Forms.GroupBox();
            this.radioButton_RainbowStandard = new System.Windows.Forms.RadioButton();
            this.radioButton_RainbowInverted = new System.Windows.Forms.RadioButton();
            this.label_RainbowDirection = new System.Windows.Forms.Label();
            this.comboBox_RainbowSpeed = new System.Windows.Forms.ComboBox();
            this.label_RainbowSpeed = new System.Windows.Forms.Label();
            this.groupBox_Mode.SuspendLayout();
            this.groupBox_ReactiveSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_ReactiveLightness)).BeginInit();
            this.panel_ReactivePressed.SuspendLayout();
            this.panel_ReactiveReleased.SuspendLayout();
            this.groupBox_StaticSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_StaticLightness)).BeginInit();
            this.groupBox_FadeSettings.SuspendLayout();
            this.panel_FadeSelectedColour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_FadeLightness)).BeginInit();
            this.groupBox_RainbowSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_Mode
            // 
            this.groupBox_Mode.Controls.Add(this.button_ApplySettings);
            this.groupBox_Mode.Controls.Add(this.comboBox_LightingMode);
            this.groupBox_Mode.Controls.Add(this.label_Mode);
            this.groupBox_Mode.Controls.Add(this.label_SelectButton);
            this.groupBox_Mode.Controls.Add(this.comboBox_ButtonSelection);
            this.groupBox_Mode.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox_Mode.Location = new System.Drawing.Point(0, 0);
            this.groupBox_Mode.MaximumSize = new System.Drawing.Size(750, 75);
            this.groupBox_Mode.Name = "groupBox_Mode";
            this.groupBox_Mode.Size = new System.Drawing.Size(750, 75);
            this.groupBox_Mode.TabIndex = 0;
            this.groupBox_Mode.TabStop = false;
            this.groupBox_Mode.Text = "Button Settings";
            // 
            // button_ApplySettings
            // 
            this.button_ApplySettings.Location = new System.Drawing.Point(472, 31);
            this.button_ApplySettings.MaximumSize = new System.Drawing.Size(95, 25);
            this.button_ApplySettings.MinimumSize = new System.Drawing.Size(95, 25);
            this.button_ApplySettings.Name = "button_ApplySettings";
            this.button_ApplySettings.Size = new System.Drawing.Size(95, 25);
            this.button_ApplySettings.TabIndex = 4;
            this.button_ApplySettings.Text = "Apply";
            this.button_ApplySettings.UseVisualStyleBackColor = true;
            this.button_ApplySettings.Click += new System.EventHandler(this.button_ApplySettings_Click);
            // 
            // comboBox_LightingMode
            // 
            this.comboBox_LightingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_LightingMode.FormattingEnabled = true;
            this.comboBox_LightingMode.Items.AddRange(new object[] {
            "Off",
            "Static",
            "Reactive",
            "Rainbow",
            "Fade"});
            this.comboBox_LightingMode.Location = new System.Drawing.Point(266, 31);
            this.comboBox_LightingMode.MaximumSize = new System.Drawing.Size(200, 0);
            this.comboBox_LightingMode.MinimumSize = new System.Drawing.Size(200, 0);
            this.comboBox_LightingMode.Name = "comboBox_LightingMode";
            this.comboBox_LightingMode.Size = new System.Drawing.Size(200, 21);
            this.comboBox_LightingMode.TabIndex = 0;
            this.comboBox_LightingMode.SelectedIndexChanged += new System.EventHandler(this.comboBox_LightingMode_SelectedIndexChanged);
            // 
            // label_Mode
            // 
            this.label_Mode.AutoSize = true;
            this.label_Mode.Location = new System.Drawing.Point(160, 31);
            this.label_Mode.MaximumSize = new System.Drawing.Size(100, 21);
            this.label_Mode.MinimumSize = new System.Drawing.Size(100, 21);
            this.label_Mode.Name = "label_Mode";
            this.label_Mode.Size = new System.Drawing.Size(100, 21);
            this.label_Mode.TabIndex = 1;
            this.label_Mode.Text = "Select a mode";
            this.label_Mode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_SelectButton
            // 
            this.label_SelectButton.AutoSize = true;
            this.label_SelectButton.Enabled = false;
            this.label_SelectButton.Location = new System.Drawing.Point(219, -6);
            this.label_SelectButton.MaximumSize = new System.Drawing.Size(100, 23);
            this.label_SelectButton.MinimumSize = new System.Drawing.Size(100, 23);
            this.label_SelectButton.Name = "label_SelectButton";
            this.label_SelectButton.Size = new System.Drawing.Size(100, 23);
            this.label_SelectButton.TabIndex = 3;
            this.label_SelectButton.Text = "Select a button";
            this.label_SelectButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SelectButton.Visible = false;
            // 
            // comboBox_ButtonSelection
            // 
            this.comboBox_ButtonSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ButtonSelection.Enabled = false;
            this.comboBox_ButtonSelection.FormattingEnabled = true;
            this.comboBox_ButtonSelection.Items.AddRange(new object[] {
            "Button_0",
            "Button_1",
            "Button_2",
            "Button_3"});
            this.comboBox_ButtonSelection.Location = new System.Drawing.Point(325, -4);
            this.comboBox_ButtonSelection.MaximumSize = new System.Drawing.Size(200, 0);
            this.comboBox_ButtonSelection.MinimumSize = new System.Drawing.Size(200, 0);
            this.comboBox_ButtonSelection.Name = "comboBox_ButtonSelection";
            this.comboBox_ButtonSelection.Size = new System.Drawing.Size(200, 21);
            this.comboBox_ButtonSelection.TabIndex = 2;
            this.comboBox_ButtonSelection.TabStop = false;
            this.comboBox_ButtonSelection.Visible = false;
            // 
            // button_ReactivePressed
            // 
            this.button_ReactivePressed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ReactivePressed.Location = new System.Drawing.Point(60, 228);
            this.button_ReactivePressed.MaximumSize = new System.Drawing.Size(100, 25);
            this.button_ReactivePressed.MinimumSize = new System.Drawing.Size(100, 25);
            this.button_ReactivePressed.Name = "button_ReactivePressed";
            this.button_ReactivePressed.Size = new System.Drawing.Size(100, 25);
            this.button_ReactivePressed.TabIndex = 1;
            this.button_ReactivePressed.Text = "Set Colour";
            this.button_ReactivePressed.UseVisualStyleBackColor = true;
            this.button_ReactivePressed.Click += new System.EventHandler(this.button_ReactivePressed_Click);
            // 
            // groupBox_ReactiveSettings
            // 
            this.groupBox_ReactiveSettings.Controls.Add(this.comboBox_ReactiveReleasedState);
            this.groupBox_ReactiveSettings.Controls.Add(this.comboBox_ReactivePressedState);
            this.groupBox_ReactiveSettings.Controls.Add(this.label_ReactiveValue);
            this.groupBox_ReactiveSettings.Controls.Add(this.trackBar_ReactiveLightness);
            this.groupBox_ReactiveSettings.Controls.Add(this.label_Colour);
            this.groupBox_ReactiveSettings.Controls.Add(this.label_ReactiveReleased);
            this.groupBox_ReactiveSettings.Controls.Add(this.colorWheel_Reactive);
            this.groupBox_ReactiveSettings.Controls.Add(this.panel_ReactivePressed);
            this.groupBox_ReactiveSettings.Controls.Add(this.button_ReactiveReleased);
            this.groupBox_ReactiveSettings.Controls.Add(this.label_ReactivePressed);
            this.groupBox_ReactiveSettings.Controls.Add(this.panel_ReactiveReleased);
            this.groupBox_ReactiveSettings.Controls.Add(this.button_ReactivePressed);
            this.groupBox_ReactiveSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_ReactiveSettings.Location = new System.Drawing.Point(0, 75);
            this.groupBox_ReactiveSettings.MaximumSize = new System.Drawing.Size(750, 360);
            this.groupBox_ReactiveSettings.Name = "groupBox_ReactiveSettings";
            this.groupBox_ReactiveSettings.Size = new System.Drawing.Size(750, 360);
            this.groupBox_ReactiveSettings.TabIndex = 2;
            this.groupBox_ReactiveSettings.TabStop = false;
            this.groupBox_ReactiveSettings.Text = "Reactive Settings";
            // 
            // comboBox_ReactiveReleasedState
            // 
            this.comboBox_ReactiveReleasedState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ReactiveReleasedState.FormattingEnabled = true;
            this.comboBox_ReactiveReleasedState.Items.AddRange(new object[] {
            "Static",
            "Rainbow",
            "Fade"});
            this.comboBox_ReactiveReleasedState.Location = new System.Drawing.Point(590, 95);
            this.comboBox_ReactiveReleasedState.MaximumSize = new System.Drawing.Size(100, 0);
            this.comboBox_ReactiveReleasedState.MinimumSize = new System.Drawing.Size(100, 0);
            this.comboBox_ReactiveReleasedState.Name = "comboBox_ReactiveReleasedState";
            this.comboBox_ReactiveReleasedState.Size = new System.Drawing.Size(100, 21);
            this.comboBox_ReactiveReleasedState.TabIndex = 11;
            this.comboBox_ReactiveReleasedState.SelectedIndexChanged += new System.EventHandler(this.comboBox_ReactiveReleasedState_SelectedIndexChanged);
            // 
            // comboBox_ReactivePressedState
            // 
            this.comboBox_ReactivePressedState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ReactivePressedState.FormattingEnabled = true;
            this.comboBox_ReactivePressedState.Items.AddRange(new object[] {
            "Static",
            "Rainbow",
            "Fade"});
            this.comboBox_ReactivePressedState.Location = new System.Drawing.Point(60, 95);
            this.comboBox_ReactivePressedState.MaximumSize = new System.Drawing.Size(100, 0);
            this.comboBox_ReactivePressedState.MinimumSize = new System.Drawing.Size(100, 0);
            this.comboBox_ReactivePressedState.Name = "comboBox_ReactivePressedState";
            this.comboBox_ReactivePressedState.Size = new System.Drawing.Size(100, 21);
            this.comboBox_ReactivePressedState.TabIndex = 10;
            this.comboBox_ReactivePressedState.SelectedIndexChanged += new System.EventHandler(this.comboBox_ReactivePressedState_SelectedIndexChanged);
            // 
            // label_ReactiveValue
            // 
            this.label_ReactiveValue.AutoSize = true;
            this.label_ReactiveValue.BackColor = System.Drawing.Color.Transparent;
            this.label_ReactiveValue.Location = new System.Drawing.Point(330, 290);
            this.label_ReactiveValue.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_ReactiveValue.Name = "label_ReactiveValue";
            this.label_ReactiveValue.Size = new System.Drawing.Size(100, 15);
            this.label_ReactiveValue.TabIndex = 9;
            this.label_ReactiveValue.Text = "Brightness";
            this.label_ReactiveValue.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBar_ReactiveLightness
            // 
            this.trackBar_ReactiveLightness.LargeChange = 2;
            this.trackBar_ReactiveLightness.Location = new System.Drawing.Point(275, 310);
            this.trackBar_ReactiveLightness.Name = "trackBar_ReactiveLightness";
            this.trackBar_ReactiveLightness.Size = new System.Drawing.Size(200, 45);
            this.trackBar_ReactiveLightness.TabIndex = 7;
            this.trackBar_ReactiveLightness.Value = 5;
            this.trackBar_ReactiveLightness.Scroll += new System.EventHandler(this.trackBar_ReactiveValue_Scroll);
            // 
            // label_Colour
            // 
            this.label_Colour.AutoSize = true;
            this.label_Colour.Location = new System.Drawing.Point(330, 25);
            this.label_Colour.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_Colour.Name = "label_Colour";
            this.label_Colour.Size = new System.Drawing.Size(100, 15);
            this.label_Colour.TabIndex = 5;
            this.label_Colour.Text = "Select a colour.";
            this.label_Colour.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_ReactiveReleased
            // 
            this.label_ReactiveReleased.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_ReactiveReleased.AutoSize = true;
            this.label_ReactiveReleased.Location = new System.Drawing.Point(565, 75);
            this.label_ReactiveReleased.Margin = new System.Windows.Forms.Padding(0);
            this.label_ReactiveReleased.MaximumSize = new System.Drawing.Size(150, 15);
            this.label_ReactiveReleased.MinimumSize = new System.Drawing.Size(150, 15);
            this.label_ReactiveReleased.Name = "label_ReactiveReleased";
            this.label_ReactiveReleased.Size = new System.Drawing.Size(150, 15);
            this.label_ReactiveReleased.TabIndex = 0;
            this.label_ReactiveReleased.Text = "Released Colour";
            this.label_ReactiveReleased.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // colorWheel_Reactive
            // 
            this.colorWheel_Reactive.Alpha = 1D;
            this.colorWheel_Reactive.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.colorWheel_Reactive.Location = new System.Drawing.Point(225, 40);
            this.colorWheel_Reactive.Name = "colorWheel_Reactive";
            this.colorWheel_Reactive.SecondarySelectionSize = 16;
            this.colorWheel_Reactive.SelectionSize = 20;
            this.colorWheel_Reactive.Size = new System.Drawing.Size(300, 250);
            this.colorWheel_Reactive.TabIndex = 3;
            this.colorWheel_Reactive.ColorChanged += new System.EventHandler(this.colorWheel_Reactive_ColorChanged);
            // 
            // panel_ReactivePressed
            // 
            this.panel_ReactivePressed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_ReactivePressed.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panel_ReactivePressed.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_ReactivePressed.Controls.Add(this.panel_PressedFadeShadow);
            this.panel_ReactivePressed.Location = new System.Drawing.Point(60, 124);
            this.panel_ReactivePressed.MaximumSize = new System.Drawing.Size(200, 200);
            this.panel_ReactivePressed.MinimumSize = new System.Drawing.Size(100, 100);
            this.panel_ReactivePressed.Name = "panel_ReactivePressed";
            this.panel_ReactivePressed.Padding = new System.Windows.Forms.Padding(3);
            this.panel_ReactivePressed.Size = new System.Drawing.Size(100, 100);
            this.panel_ReactivePressed.TabIndex = 3;
            // 
            // panel_PressedFadeShadow
            // 
            this.panel_PressedFadeShadow.BackColor = System.Drawing.Color.Transparent;
            this.panel_PressedFadeShadow.BackgroundImage = global::WelleRel.Properties.Resources.Shade;
            this.panel_PressedFadeShadow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_PressedFadeShadow.Enabled = false;
            this.panel_PressedFadeShadow.Location = new System.Drawing.Point(0, 40);
            this.panel_PressedFadeShadow.Margin = new System.Windows.Forms.Padding(0);
            this.panel_PressedFadeShadow.MaximumSize = new System.Drawing.Size(100, 60);
            this.panel_PressedFadeShadow.MinimumSize = new System.Drawing.Size(100, 60);
            this.panel_PressedFadeShadow.Name = "panel_PressedFadeShadow";
            this.panel_PressedFadeShadow.Size = new System.Drawing.Size(100, 60);
            this.panel_PressedFadeShadow.TabIndex = 0;
            this.panel_PressedFadeShadow.Visible = false;
            // 
            // button_ReactiveReleased
            // 
            this.button_ReactiveReleased.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button_ReactiveReleased.Location = new System.Drawing.Point(590, 228);
            this.button_ReactiveReleased.MaximumSize = new System.Drawing.Size(100, 25);
            this.button_ReactiveReleased.MinimumSize = new System.Drawing.Size(100, 25);
            this.button_ReactiveReleased.Name = "button_ReactiveReleased";
            this.button_ReactiveReleased.Size = new System.Drawing.Size(100, 25);
            this.button_ReactiveReleased.TabIndex = 2;
            this.button_ReactiveReleased.Text = "Set Colour";
            this.button_ReactiveReleased.UseVisualStyleBackColor = true;
            this.button_ReactiveReleased.Click += new System.EventHandler(this.button_ReactiveReleased_Click);
            // 
            // label_ReactivePressed
            // 
            this.label_ReactivePressed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_ReactivePressed.AutoSize = true;
            this.label_ReactivePressed.Location = new System.Drawing.Point(35, 75);
            this.label_ReactivePressed.Margin = new System.Windows.Forms.Padding(0);
            this.label_ReactivePressed.MaximumSize = new System.Drawing.Size(150, 15);
            this.label_ReactivePressed.MinimumSize = new System.Drawing.Size(150, 15);
            this.label_ReactivePressed.Name = "label_ReactivePressed";
            this.label_ReactivePressed.Size = new System.Drawing.Size(150, 15);
            this.label_ReactivePressed.TabIndex = 2;
            this.label_ReactivePressed.Text = "Pressed State";
            this.label_ReactivePressed.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel_ReactiveReleased
            // 
            this.panel_ReactiveReleased.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_ReactiveReleased.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.panel_ReactiveReleased.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_ReactiveReleased.Controls.Add(this.panel_ReleasedFadeShadow);
            this.panel_ReactiveReleased.Location = new System.Drawing.Point(590, 124);
            this.panel_ReactiveReleased.MaximumSize = new System.Drawing.Size(200, 200);
            this.panel_ReactiveReleased.MinimumSize = new System.Drawing.Size(100, 100);
            this.panel_ReactiveReleased.Name = "panel_ReactiveReleased";
            this.panel_ReactiveReleased.Size = new System.Drawing.Size(100, 100);
            this.panel_ReactiveReleased.TabIndex = 1;
            // 
            // panel_ReleasedFadeShadow
            // 
            this.panel_ReleasedFadeShadow.BackColor = System.Drawing.Color.Transparent;
            this.panel_ReleasedFadeShadow.BackgroundImage = global::WelleRel.Properties.Resources.Shade;
            this.panel_ReleasedFadeShadow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_ReleasedFadeShadow.Enabled = false;
            this.panel_ReleasedFadeShadow.Location = new System.Drawing.Point(0, 40);
            this.panel_ReleasedFadeShadow.Margin = new System.Windows.Forms.Padding(0);
            this.panel_ReleasedFadeShadow.MaximumSize = new System.Drawing.Size(100, 60);
            this.panel_ReleasedFadeShadow.MinimumSize = new System.Drawing.Size(100, 60);
            this.panel_ReleasedFadeShadow.Name = "panel_ReleasedFadeShadow";
            this.panel_ReleasedFadeShadow.Size = new System.Drawing.Size(100, 60);
            this.panel_ReleasedFadeShadow.TabIndex = 1;
            this.panel_ReleasedFadeShadow.Visible = false;
            // 
            // groupBox_StaticSettings
            // 
            this.groupBox_StaticSettings.Controls.Add(this.panel_StaticSelectedColour);
            this.groupBox_StaticSettings.Controls.Add(this.label_StaticSelectedColour);
            this.groupBox_StaticSettings.Controls.Add(this.label_StaticBrightness);
            this.groupBox_StaticSettings.Controls.Add(this.trackBar_StaticLightness);
            this.groupBox_StaticSettings.Controls.Add(this.label_StaticInstructions);
            this.groupBox_StaticSettings.Controls.Add(this.colorWheel_Static);
            this.groupBox_StaticSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_StaticSettings.Enabled = false;
            this.groupBox_StaticSettings.Location = new System.Drawing.Point(0, 75);
            this.groupBox_StaticSettings.MaximumSize = new System.Drawing.Size(750, 360);
            this.groupBox_StaticSettings.Name = "groupBox_StaticSettings";
            this.groupBox_StaticSettings.Size = new System.Drawing.Size(750, 360);
            this.groupBox_StaticSettings.TabIndex = 3;
            this.groupBox_StaticSettings.TabStop = false;
            this.groupBox_StaticSettings.Text = "Static Settings";
            this.groupBox_StaticSettings.Visible = false;
            // 
            // panel_StaticSelectedColour
            // 
            this.panel_StaticSelectedColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_StaticSelectedColour.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panel_StaticSelectedColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_StaticSelectedColour.Location = new System.Drawing.Point(60, 125);
            this.panel_StaticSelectedColour.MaximumSize = new System.Drawing.Size(200, 200);
            this.panel_StaticSelectedColour.MinimumSize = new System.Drawing.Size(100, 100);
            this.panel_StaticSelectedColour.Name = "panel_StaticSelectedColour";
            this.panel_StaticSelectedColour.Padding = new System.Windows.Forms.Padding(3);
            this.panel_StaticSelectedColour.Size = new System.Drawing.Size(100, 100);
            this.panel_StaticSelectedColour.TabIndex = 13;
            // 
            // label_StaticSelectedColour
            // 
            this.label_StaticSelectedColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_StaticSelectedColour.AutoSize = true;
            this.label_StaticSelectedColour.Location = new System.Drawing.Point(35, 105);
            this.label_StaticSelectedColour.Margin = new System.Windows.Forms.Padding(0);
            this.label_StaticSelectedColour.MaximumSize = new System.Drawing.Size(150, 15);
            this.label_StaticSelectedColour.MinimumSize = new System.Drawing.Size(150, 15);
            this.label_StaticSelectedColour.Name = "label_StaticSelectedColour";
            this.label_StaticSelectedColour.Size = new System.Drawing.Size(150, 15);
            this.label_StaticSelectedColour.TabIndex = 12;
            this.label_StaticSelectedColour.Text = "Selected Colour";
            this.label_StaticSelectedColour.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_StaticBrightness
            // 
            this.label_StaticBrightness.AutoSize = true;
            this.label_StaticBrightness.BackColor = System.Drawing.Color.Transparent;
            this.label_StaticBrightness.Location = new System.Drawing.Point(330, 290);
            this.label_StaticBrightness.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_StaticBrightness.Name = "label_StaticBrightness";
            this.label_StaticBrightness.Size = new System.Drawing.Size(100, 15);
            this.label_StaticBrightness.TabIndex = 11;
            this.label_StaticBrightness.Text = "Brightness";
            this.label_StaticBrightness.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBar_StaticLightness
            // 
            this.trackBar_StaticLightness.LargeChange = 2;
            this.trackBar_StaticLightness.Location = new System.Drawing.Point(275, 310);
            this.trackBar_StaticLightness.Name = "trackBar_StaticLightness";
            this.trackBar_StaticLightness.Size = new System.Drawing.Size(200, 45);
            this.trackBar_StaticLightness.TabIndex = 10;
            this.trackBar_StaticLightness.Value = 5;
            this.trackBar_StaticLightness.Scroll += new System.EventHandler(this.trackBar_StaticLightness_Scroll);
            // 
            // label_StaticInstructions
            // 
            this.label_StaticInstructions.AutoSize = true;
            this.label_StaticInstructions.Location = new System.Drawing.Point(330, 25);
            this.label_StaticInstructions.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_StaticInstructions.Name = "label_StaticInstructions";
            this.label_StaticInstructions.Size = new System.Drawing.Size(100, 15);
            this.label_StaticInstructions.TabIndex = 8;
            this.label_StaticInstructions.Text = "Select a colour.";
            this.label_StaticInstructions.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // colorWheel_Static
            // 
            this.colorWheel_Static.Alpha = 1D;
            this.colorWheel_Static.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.colorWheel_Static.Location = new System.Drawing.Point(225, 40);
            this.colorWheel_Static.Name = "colorWheel_Static";
            this.colorWheel_Static.SecondarySelectionSize = 16;
            this.colorWheel_Static.SelectionSize = 20;
            this.colorWheel_Static.Size = new System.Drawing.Size(300, 250);
            this.colorWheel_Static.TabIndex = 6;
            this.colorWheel_Static.ColorChanged += new System.EventHandler(this.colorWheel_Static_ColorChanged);
            // 
            // groupBox_FadeSettings
            // 
            this.groupBox_FadeSettings.Controls.Add(this.label_FadeSpeed);
            this.groupBox_FadeSettings.Controls.Add(this.panel_FadeSelectedColour);
            this.groupBox_FadeSettings.Controls.Add(this.label_FadeSelectedColour);
            this.groupBox_FadeSettings.Controls.Add(this.comboBox_FadeSpeed);
            this.groupBox_FadeSettings.Controls.Add(this.label_FadeBrightness);
            this.groupBox_FadeSettings.Controls.Add(this.trackBar_FadeLightness);
            this.groupBox_FadeSettings.Controls.Add(this.label_FadeSelect);
            this.groupBox_FadeSettings.Controls.Add(this.colorWheel_Fade);
            this.groupBox_FadeSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_FadeSettings.Location = new System.Drawing.Point(0, 75);
            this.groupBox_FadeSettings.MaximumSize = new System.Drawing.Size(750, 360);
            this.groupBox_FadeSettings.MinimumSize = new System.Drawing.Size(750, 360);
            this.groupBox_FadeSettings.Name = "groupBox_FadeSettings";
            this.groupBox_FadeSettings.Size = new System.Drawing.Size(750, 360);
            this.groupBox_FadeSettings.TabIndex = 4;
            this.groupBox_FadeSettings.TabStop = false;
            this.groupBox_FadeSettings.Text = "Fade Settings";
            // 
            // label_FadeSpeed
            // 
            this.label_FadeSpeed.AutoSize = true;
            this.label_FadeSpeed.Location = new System.Drawing.Point(595, 135);
            this.label_FadeSpeed.Name = "label_FadeSpeed";
            this.label_FadeSpeed.Size = new System.Drawing.Size(65, 13);
            this.label_FadeSpeed.TabIndex = 14;
            this.label_FadeSpeed.Text = "Fade Speed";
            // 
            // panel_FadeSelectedColour
            // 
            this.panel_FadeSelectedColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_FadeSelectedColour.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.panel_FadeSelectedColour.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_FadeSelectedColour.Controls.Add(this.panel_FadeSelectedColourShadow);
            this.panel_FadeSelectedColour.Location = new System.Drawing.Point(60, 125);
            this.panel_FadeSelectedColour.MaximumSize = new System.Drawing.Size(200, 200);
            this.panel_FadeSelectedColour.MinimumSize = new System.Drawing.Size(100, 100);
            this.panel_FadeSelectedColour.Name = "panel_FadeSelectedColour";
            this.panel_FadeSelectedColour.Padding = new System.Windows.Forms.Padding(3);
            this.panel_FadeSelectedColour.Size = new System.Drawing.Size(100, 100);
            this.panel_FadeSelectedColour.TabIndex = 17;
            // 
            // panel_FadeSelectedColourShadow
            // 
            this.panel_FadeSelectedColourShadow.BackColor = System.Drawing.Color.Transparent;
            this.panel_FadeSelectedColourShadow.BackgroundImage = global::WelleRel.Properties.Resources.Shade;
            this.panel_FadeSelectedColourShadow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel_FadeSelectedColourShadow.Location = new System.Drawing.Point(-1, 39);
            this.panel_FadeSelectedColourShadow.Margin = new System.Windows.Forms.Padding(0);
            this.panel_FadeSelectedColourShadow.MaximumSize = new System.Drawing.Size(100, 60);
            this.panel_FadeSelectedColourShadow.MinimumSize = new System.Drawing.Size(100, 60);
            this.panel_FadeSelectedColourShadow.Name = "panel_FadeSelectedColourShadow";
            this.panel_FadeSelectedColourShadow.Size = new System.Drawing.Size(100, 60);
            this.panel_FadeSelectedColourShadow.TabIndex = 1;
            // 
            // label_FadeSelectedColour
            // 
            this.label_FadeSelectedColour.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_FadeSelectedColour.AutoSize = true;
            this.label_FadeSelectedColour.Location = new System.Drawing.Point(35, 105);
            this.label_FadeSelectedColour.Margin = new System.Windows.Forms.Padding(0);
            this.label_FadeSelectedColour.MaximumSize = new System.Drawing.Size(150, 15);
            this.label_FadeSelectedColour.MinimumSize = new System.Drawing.Size(150, 15);
            this.label_FadeSelectedColour.Name = "label_FadeSelectedColour";
            this.label_FadeSelectedColour.Size = new System.Drawing.Size(150, 15);
            this.label_FadeSelectedColour.TabIndex = 16;
            this.label_FadeSelectedColour.Text = "Selected Colour";
            this.label_FadeSelectedColour.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // comboBox_FadeSpeed
            // 
            this.comboBox_FadeSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_FadeSpeed.FormattingEnabled = true;
            this.comboBox_FadeSpeed.Items.AddRange(new object[] {
            "Fast",
            "Standard",
            "Slow"});
            this.comboBox_FadeSpeed.Location = new System.Drawing.Point(550, 155);
            this.comboBox_FadeSpeed.MinimumSize = new System.Drawing.Size(150, 0);
            this.comboBox_FadeSpeed.Name = "comboBox_FadeSpeed";
            this.comboBox_FadeSpeed.Size = new System.Drawing.Size(150, 21);
            this.comboBox_FadeSpeed.TabIndex = 15;
            this.comboBox_FadeSpeed.SelectedIndexChanged += new System.EventHandler(this.comboBox_FadeSpeed_SelectedIndexChanged);
            // 
            // label_FadeBrightness
            // 
            this.label_FadeBrightness.AutoSize = true;
            this.label_FadeBrightness.BackColor = System.Drawing.Color.Transparent;
            this.label_FadeBrightness.Location = new System.Drawing.Point(330, 290);
            this.label_FadeBrightness.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_FadeBrightness.Name = "label_FadeBrightness";
            this.label_FadeBrightness.Size = new System.Drawing.Size(100, 15);
            this.label_FadeBrightness.TabIndex = 13;
            this.label_FadeBrightness.Text = "Brightness";
            this.label_FadeBrightness.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBar_FadeLightness
            // 
            this.trackBar_FadeLightness.LargeChange = 2;
            this.trackBar_FadeLightness.Location = new System.Drawing.Point(275, 310);
            this.trackBar_FadeLightness.Name = "trackBar_FadeLightness";
            this.trackBar_FadeLightness.Size = new System.Drawing.Size(200, 45);
            this.trackBar_FadeLightness.TabIndex = 12;
            this.trackBar_FadeLightness.Value = 5;
            this.trackBar_FadeLightness.Scroll += new System.EventHandler(this.trackBar_FadeLightness_Scroll);
            // 
            // label_FadeSelect
            // 
            this.label_FadeSelect.AutoSize = true;
            this.label_FadeSelect.Location = new System.Drawing.Point(330, 25);
            this.label_FadeSelect.MinimumSize = new System.Drawing.Size(100, 15);
            this.label_FadeSelect.Name = "label_FadeSelect";
            this.label_FadeSelect.Size = new System.Drawing.Size(100, 15);
            this.label_FadeSelect.TabIndex = 11;
            this.label_FadeSelect.Text = "Select a colour.";
            this.label_FadeSelect.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // colorWheel_Fade
            // 
            this.colorWheel_Fade.Alpha = 1D;
            this.colorWheel_Fade.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.colorWheel_Fade.Location = new System.Drawing.Point(225, 40);
            this.colorWheel_Fade.Name = "colorWheel_Fade";
            this.colorWheel_Fade.SecondarySelectionSize = 16;
            this.colorWheel_Fade.SelectionSize = 20;
            this.colorWheel_Fade.Size = new System.Drawing.Size(300, 250);
            this.colorWheel_Fade.TabIndex = 10;
            this.colorWheel_Fade.ColorChanged += new System.EventHandler(this.colorWheel_Fade_ColorChanged);
            // 
            // groupBox_RainbowSettings
            // 
            this.groupBox_RainbowSettings.Controls.Add(this.radioButton_RainbowStandard);
            this.groupBox_RainbowSettings.Controls.Add(this.radioButton_RainbowInverted);
            this.groupBox_RainbowSettings.Controls.Add(this.label_RainbowDirection);
            this.groupBox_RainbowSettings.Controls.Add(this.comboBox_RainbowSpeed);
            this.groupBox_RainbowSettings.Controls.Add(this.label_RainbowSpeed);
            this.groupBox_RainbowSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_RainbowSettings.Location = new System.Drawing.Point(0, 75);
            this.groupBox_RainbowSettings.MaximumSize = new System.Drawing.Size(750, 75);
            this.groupBox_RainbowSettings.Name = "groupBox_RainbowSettings";
            this.groupBox_RainbowSettings.Size = new System.Drawing.Size(750, 75);
            this.groupBox_RainbowSettings.TabIndex = 5;
            this.groupBox_RainbowSettings.TabStop = false;
            this.groupBox_RainbowSettings.Text = "Rainbow Settings";
            // 
            // radioButton_RainbowStandard
            // 
            this.radioButton_RainbowStandard.AutoSize = true;
            this.radioButton_RainbowStandard.Location = new System.Drawing.Point(500, 28);
            this.radioButton_RainbowStandard.MaximumSize = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowStandard.MinimumSize = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowStandard.Name = "radioButton_RainbowStandard";
            this.radioButton_RainbowStandard.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.radioButton_RainbowStandard.Size = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowStandard.TabIndex = 0;
            this.radioButton_RainbowStandard.TabStop = true;
            this.radioButton_RainbowStandard.Text = "Standard";
            this.radioButton_RainbowStandard.UseVisualStyleBackColor = true;
            this.radioButton_RainbowStandard.CheckedChanged += new System.EventHandler(this.radioButton_RainbowStandard_CheckedChanged);
            // 
            // radioButton_RainbowInverted
            // 
            this.radioButton_RainbowInverted.AutoSize = true;
            this.radioButton_RainbowInverted.Location = new System.Drawing.Point(606, 28);
            this.radioButton_RainbowInverted.MaximumSize = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowInverted.MinimumSize = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowInverted.Name = "radioButton_RainbowInverted";
            this.radioButton_RainbowInverted.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.radioButton_RainbowInverted.Size = new System.Drawing.Size(100, 23);
            this.radioButton_RainbowInverted.TabIndex = 1;
            this.radioButton_RainbowInverted.TabStop = true;
            this.radioButton_RainbowInverted.Text = "Inverted";
            this.radioButton_RainbowInverted.UseVisualStyleBackColor = true;
            this.radioButton_RainbowInverted.CheckedChanged += new System.EventHandler(this.radioButton_RainbowInverted_CheckedChanged);
            // 
            // label_RainbowDirection
            // 
            this.label_RainbowDirection.AutoSize = true;
            this.label_RainbowDirection.Location = new System.Drawing.Point(374, 28);
            this.label_RainbowDirection.MaximumSize = new System.Drawing.Size(120, 23);
            this.label_RainbowDirection.MinimumSize = new System.Drawing.Size(120, 23);
            this.label_RainbowDirection.Name = "label_RainbowDirection";
            this.label_RainbowDirection.Size = new System.Drawing.Size(120, 23);
            this.label_RainbowDirection.TabIndex = 7;
            this.label_RainbowDirection.Text = "Rainbow Direction";
            this.label_RainbowDirection.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_RainbowSpeed
            // 
            this.comboBox_RainbowSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_RainbowSpeed.FormattingEnabled = true;
            this.comboBox_RainbowSpeed.Items.AddRange(new object[] {
            "Fast",
            "Standard",
            "Slow"});
            this.comboBox_RainbowSpeed.Location = new System.Drawing.Point(154, 30);
            this.comboBox_RainbowSpeed.MaximumSize = new System.Drawing.Size(200, 0);
            this.comboBox_RainbowSpeed.MinimumSize = new System.Drawing.Size(200, 0);
            this.comboBox_RainbowSpeed.Name = "comboBox_RainbowSpeed";
            this.comboBox_RainbowSpeed.Size = new System.Drawing.Size(200, 21);
            this.comboBox_RainbowSpeed.TabIndex = 6;
            this.comboBox_RainbowSpeed.SelectedIndexChanged += new System.EventHandler(this.comboBox_RainbowSpeed_SelectedIndexChanged);
            // 
            // label_RainbowSpeed
            // 
            this.label_RainbowSpeed.AutoSize = true;
            this.label_RainbowSpeed.Location = new System.Drawing.Point(48, 28);
            this.label_RainbowSpeed.MaximumSize = new System.Drawing.Size(100, 23);
            this.label_RainbowSpeed.MinimumSize = new System.Drawing.Size(100, 23);
            this.label_RainbowSpeed.Name = "label_RainbowSpeed";
            this.label_RainbowSpeed.Size = new System.Drawing.Size(100, 23);
            this.label_RainbowSpeed.TabIndex = 5;
            this.label_RainbowSpeed.Text = "Rainbow Speed";
            this.label_RainbowSpeed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ButtonLightingView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox_FadeSettings);
            this.Controls.Add(this.groupBox_StaticSettings);
            this.Controls.Add(this.groupBox_ReactiveSettings);
            this.Controls.Add(this.groupBox_RainbowSettings);
            this.Controls.Add(this.groupBox_Mode);
            this.MaximumSize = new System.Drawing.Size(762, 447);
            this.MinimumSize = new System.Drawing.Size(762, 447);
            this.Name = "ButtonLightingView";
            this.Size = new System.Drawing.Size(762, 447);
            this.groupBox_Mode.ResumeLayout(false);
            this.groupBox_Mode.PerformLayout();
            this.groupBox_ReactiveSettings.ResumeLayout(false);
            this.groupBox_ReactiveSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_ReactiveLightness)).EndInit();
            this.panel_ReactivePressed.ResumeLayout(false);
            this.panel_ReactiveReleased.ResumeLayout(false);
            this.groupBox_StaticSettings.ResumeLayout(false);
            this.groupBox_StaticSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_StaticLightness)).EndInit();
            this.groupBox_FadeSettings.ResumeLayout(false);
            this.groupBox_FadeSettings.PerformLayout();
            this.panel_FadeSelectedColour.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_FadeLightness)).EndInit();
            this.groupBox_RainbowSettings.ResumeLayout(false);
            this.groupBox_RainbowSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
