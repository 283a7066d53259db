/*
 * The Controller Options page of Manual Setup: maximum touches, mouse and point-and-click modes,
 * calibration, restore defaults, force equalisation, save/load of .zys files and the button
 * characters of button controllers. Each handler forwards to the presenter with the touch
 * controller GlobalParameters holds at that moment; values, enabling and visibility are left to
 * the presenter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public class ControllerOptionsView : UserControl, I_ControllerOptionsView
    {
        private readonly Panel panel_TrackBar = new Panel { Location = new Point(10, 25), Size = new Size(460, 60) };
        private readonly Panel panel_SingleTouchController = new Panel { Location = new Point(10, 90), Size = new Size(460, 70) };
        private readonly TrackBar trackBar_Touches = new TrackBar { Location = new Point(40, 5), Size = new Size(300, 45), Minimum = 1, Maximum = 10, Value = 1 };
        private readonly Label label_Touches = new Label { Location = new Point(390, 15), AutoSize = true, Text = "1" };
        private readonly Button button_TouchesDecrease = new Button { Location = new Point(5, 5), Size = new Size(30, 30), Text = "-" };
        private readonly Button button_TouchesIncrease = new Button { Location = new Point(345, 5), Size = new Size(30, 30), Text = "+" };
        private readonly CheckBox checkBox_MouseMode = new CheckBox { Location = new Point(200, 8), AutoSize = true, Text = "Always On" };
        private readonly CheckBox checkBox_PointClickMode = new CheckBox { Location = new Point(200, 38), AutoSize = true, Text = "Enabled" };
        private readonly Button button_MouseMode = new Button { Location = new Point(5, 5), Size = new Size(185, 25), Text = "Mouse Mode" };
        private readonly Button button_PointClickMode = new Button { Location = new Point(5, 35), Size = new Size(185, 25), Text = "Point Click Mode" };
        private readonly GroupBox groupBox_TouchOptions = new GroupBox { Location = new Point(10, 10), Size = new Size(480, 170), Text = "Touch Options" };
        private readonly GroupBox groupBox_CustomCalibration = new GroupBox { Location = new Point(10, 190), Size = new Size(480, 60), Text = "Custom Calibration" };
        private readonly GroupBox groupBox_ButtonOptions = new GroupBox { Location = new Point(500, 10), Size = new Size(260, 170), Text = "Button Options", Visible = false };
        private readonly Button button_CustomOnBoardCalibration = new Button { Location = new Point(10, 22), Size = new Size(220, 28), Text = "Custom OnBoard Calibration" };
        private readonly Button button_WindowsCalibration = new Button { Location = new Point(245, 22), Size = new Size(220, 28), Text = "Custom Windows Calibration" };
        private readonly Button button_RestoreFactoryDefault = new Button { Location = new Point(10, 260), Size = new Size(230, 28), Text = "Restore Factory Defaults" };
        private readonly Button button_ForceEqualize = new Button { Location = new Point(255, 260), Size = new Size(230, 28), Text = "Force Equalization" };
        private readonly Button button_SaveConfiguration = new Button { Location = new Point(10, 295), Size = new Size(230, 28), Text = "Save Configuration" };
        private readonly Button button_LoadConfiguration = new Button { Location = new Point(255, 295), Size = new Size(230, 28), Text = "Load Configuration" };
        private readonly Label label_AdminMessage = new Label { Location = new Point(10, 330), AutoSize = true, ForeColor = Color.Red, Visible = false,
            Text = "Administrator rights are needed to change the Windows calibration" };
        private readonly ComboBox[] comboBox_ButtonCharacter = new ComboBox[4];

        public ControllerOptionsView()
        {
            panel_TrackBar.Controls.AddRange(new Control[] { button_TouchesDecrease, trackBar_Touches, button_TouchesIncrease, label_Touches });
            panel_SingleTouchController.Controls.AddRange(new Control[] { button_MouseMode, checkBox_MouseMode, button_PointClickMode, checkBox_PointClickMode });
            groupBox_TouchOptions.Controls.AddRange(new Control[] { panel_TrackBar, panel_SingleTouchController });
            groupBox_CustomCalibration.Controls.AddRange(new Control[] { button_CustomOnBoardCalibration, button_WindowsCalibration });
            for (int i = 0; i < comboBox_ButtonCharacter.Length; i++)
            {
                groupBox_ButtonOptions.Controls.Add(new Label { Location = new Point(10, 28 + 35 * i), AutoSize = true, Text = "Button " + i });
                comboBox_ButtonCharacter[i] = new ComboBox { Location = new Point(80, 25 + 35 * i), Size = new Size(160, 24), DropDownStyle = ComboBoxStyle.DropDownList };
                comboBox_ButtonCharacter[i].SelectedIndexChanged += (s, e) => Presenter.OnSetButtonCharacter(((ComboBox)s).SelectedIndex);
                groupBox_ButtonOptions.Controls.Add(comboBox_ButtonCharacter[i]);
            }
            Controls.AddRange(new Control[] { groupBox_TouchOptions, groupBox_CustomCalibration, groupBox_ButtonOptions,
                button_RestoreFactoryDefault, button_ForceEqualize, button_SaveConfiguration, button_LoadConfiguration, label_AdminMessage });

            button_TouchesIncrease.Click += (s, e) => Presenter.OnIncreaseThreshold(GlobalParameters.controller.GetTouchController());
            button_TouchesDecrease.Click += (s, e) => Presenter.OnDecreaseThreshold(GlobalParameters.controller.GetTouchController());
            trackBar_Touches.Scroll += (s, e) => Presenter.OnUpdateThresholdGraphics(GlobalParameters.controller.GetTouchController());
            trackBar_Touches.MouseUp += (s, e) => Presenter.OnConfirmThresholdChanges(GlobalParameters.controller.GetTouchController());
            trackBar_Touches.KeyUp += (s, e) => Presenter.OnThresholdDirectionInput(GlobalParameters.controller.GetTouchController(), e);
            button_MouseMode.Click += (s, e) => checkBox_MouseMode.Checked = !checkBox_MouseMode.Checked;
            button_PointClickMode.Click += (s, e) => checkBox_PointClickMode.Checked = !checkBox_PointClickMode.Checked;
            checkBox_MouseMode.CheckedChanged += (s, e) => Presenter.OnMouseModeChanged(GlobalParameters.controller.GetTouchController(), checkBox_MouseMode.Checked);
            checkBox_PointClickMode.CheckedChanged += (s, e) => Presenter.OnPointClickModeChanged(GlobalParameters.controller.GetTouchController(), checkBox_PointClickMode.Checked);
            button_CustomOnBoardCalibration.Click += (s, e) => Presenter.OnCustomOnBoardCalibration(GlobalParameters.controller.GetTouchController());
            button_WindowsCalibration.Click += (s, e) => Presenter.OnCustomWindowsCalibration(GlobalParameters.controller.GetTouchController());
            button_RestoreFactoryDefault.Click += (s, e) => Presenter.OnRestoreFactoryDefaults(GlobalParameters.controller.GetTouchController());
            button_ForceEqualize.Click += (s, e) => Presenter.OnForceEqualize(GlobalParameters.controller.GetTouchController());
            button_SaveConfiguration.Click += (s, e) => Presenter.OnSaveConfiguration(GlobalParameters.controller.GetTouchController());
            button_LoadConfiguration.Click += (s, e) => Presenter.OnLoadConfiguration(GlobalParameters.controller.GetTouchController());
        }

        public ControllerOptionsPresenter Presenter { get; set; }
        public bool PageAutoScroll { get { return AutoScroll; } set { AutoScroll = value; } }
        public bool AdminMessage_Visible { get { return label_AdminMessage.Visible; } set { label_AdminMessage.Visible = value; } }

        public Panel TrackBar_Panel => panel_TrackBar;
        public Panel SingleTouchController_Panel => panel_SingleTouchController;
        public TrackBar Touches_TrackBar => trackBar_Touches;
        public Label Touches_Label => label_Touches;
        public GroupBox TouchOptions_GroupBox => groupBox_TouchOptions;
        public GroupBox CustomCalibration_GroupBox => groupBox_CustomCalibration;
        public GroupBox ButtonOptions_GroupBox => groupBox_ButtonOptions;
        public CheckBox MouseMode_CheckBox => checkBox_MouseMode;
        public CheckBox PointClickMode_CheckBox => checkBox_PointClickMode;
        public ComboBox Button0Character_ComboBox => comboBox_ButtonCharacter[0];
        public ComboBox Button1Character_ComboBox => comboBox_ButtonCharacter[1];
        public ComboBox Button2Character_ComboBox => comboBox_ButtonCharacter[2];
        public ComboBox Button3Character_ComboBox => comboBox_ButtonCharacter[3];
        public Button TouchesIncrease_Button => button_TouchesIncrease;
        public Button TouchesDecrease_Button => button_TouchesDecrease;
        public Button MouseMode_Button => button_MouseMode;
        public Button PointClickMode_Button => button_PointClickMode;
        public Button CustomOnBoardCalibration_Button => button_CustomOnBoardCalibration;
        public Button WindowsCalibration_Button => button_WindowsCalibration;
        public Button RestoreFactoryDefault_Button => button_RestoreFactoryDefault;
        public Button ForceEqualize_Button => button_ForceEqualize;
        public Button SaveConfiguration_Button => button_SaveConfiguration;
        public Button LoadConfiguration_Button => button_LoadConfiguration;
    }
}
