/*
 * Button lighting view: pick a button and a lighting mode, then apply. Each mode has its own group
 * of settings: static, reactive, fade and rainbow. Colour wheels choose colours, track bars set
 * brightness and panels display the chosen colours.
 */
using System.Windows.Forms;
using Cyotek.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public interface I_ButtonLightingView
    {
        #region Interface
        ButtonLightingPresenter Presenter { set; }

        ComboBox ButtonSelection_ComboBox { get; }
        ComboBox LightingMode_ComboBox { get; }
        Button ApplySettings_Button { get; }

        GroupBox StaticSettings_GroupBox { get; }
        ColorWheel Static_ColourWheel { get; }
        TrackBar StaticBrightness_TrackBar { get; }
        Panel StaticSelectedColour_Display { get; }

        /// <summary>
        /// Reactive settings handle pressed and released separately, each with a state combo box,
        /// colour and fade display panels and a set button, sharing one colour wheel and one
        /// brightness bar.
        /// </summary>
        GroupBox ReactiveSettings_GroupBox { get; }
        ColorWheel Reactive_ColourWheel { get; }
        TrackBar ReactiveBrightness_TrackBar { get; }
        ComboBox ReactivePressedState_ComboBox { get; }
        ComboBox ReactiveReleasedState_ComboBox { get; }
        Panel ReactivePressedColour_Display { get; }
        Panel ReactiveReleasedColour_Display { get; }
        Panel ReactivePressedFade_Display { get; }
        Panel ReactiveReleasedFade_Display { get; }
        Button ReactiveSetPressed_Button { get; }
        Button ReactiveSetReleased_Button { get; }

        /// <summary>
        /// Fade settings add a speed choice to the usual colour wheel, brightness bar and preview
        /// panel.
        /// </summary>
        GroupBox FadeSettings_GroupBox { get; }
        ComboBox FadeSpeed_ComboBox { get; }
        ColorWheel Fade_ColourWheel { get; }
        TrackBar FadeBrightness_TrackBar { get; }
        Panel FadeSelectedColour_Display { get; }

        /// <summary>
        /// Rainbow settings have only a speed and a choice between standard and inverted direction.
        /// </summary>
        GroupBox RainbowSettings_GroupBox { get; }
        ComboBox RainbowSpeed_ComboBox { get; }
        RadioButton RainbowStandard_RadioButton { get; }
        RadioButton RainbowInverted_RadioButton { get; }
        #endregion
    }
}
