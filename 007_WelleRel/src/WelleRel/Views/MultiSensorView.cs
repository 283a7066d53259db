/*
 * Hosts the multi-sensor layout page as a passive view: it builds the controls, hands each one to
 * the presenter through read-only properties, and forwards every user event to `Presenter`. The
 * combo-box change, the Apply click and the two preview panels' Paint events all call into
 * `Presenter`. `Presenter` must therefore be assigned before the control is shown or populated.
 * Apply also reads the current touch controller from the shared `GlobalParameters` at click time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Presenters;
using WelleRel.CarSim_Network;


namespace WelleRel.Views
{
    public class MultiSensorView : UserControl, I_MultiSensorView
    {
        private IContainer components;
        private Panel panel_MultiSensor_Portrait;
        private Button button_MultiSensor_Apply;
        private Panel panel_MultiSensor_Landscape;
        private ComboBox comboBox_MultiSensor_Options;
        private Label label_MultiSensor_Instruction;
        private Panel TopPanel;
        private Panel MainPanel;
        private Panel panel_InactivePanelControls;
        private NumericUpDown numericUpDown_InactivePanels;
        private Label label_InactivePanels;
        private Panel panel_SensorLayoutOptions;

        /************************************************************
         MultiSensor Page Set-Up
         ************************************************************/
        public MultiSensorPresenter Presenter { get; set; }
        /// <summary>
        /// Write-only, so the presenter can switch page scrolling on or off but cannot read it
        /// back.
        /// </summary>
        public bool PageAutoScroll
        {
            set { AutoScroll = value; }
        }
        /// <summary>
        /// `ClientSize` excludes borders, so this can be narrower than the fixed 776-pixel outer
        /// width.
        /// </summary>
        public int PageWidth { get { return ClientSize.Width; } }

        /// <summary>
        /// Returns the combo_box containing multisensor layout options to the presenter 
        /// </summary>
        public ComboBox MultiSensorOptions_ComboBox { get { return comboBox_MultiSensor_Options; } }
        /// <summary>
        /// Returns the apply button to the presenter 
        /// </summary>
        public Button Apply_Button { get { return button_MultiSensor_Apply; } }
        /// <summary>
        /// Returns the panel representing a sensor in portrait mode to the presenter 
        /// </summary>
        public Panel Portrait_Panel { get { return panel_MultiSensor_Portrait; } }
        /// <summary>
        /// Returns the panel representing a sensor in landscape to the presenter 
        /// </summary>
        public Panel Landscape_Panel { get { return panel_MultiSensor_Landscape; } }
        /// <summary>
        /// Returns the panel containing all the layout options to the presenter
        /// </summary>
        public Panel SensorLayoutOptions_Panel { get { return panel_SensorLayoutOptions; } }
        /// <summary>
        /// Returns the panel containing all the inactive sensor options to the presenter
        /// </summary>
        public Panel InactiveSensors_Panel { get { return panel_InactivePanelControls; } }
        /// <summary>
        /// Returns the instructions label to the presenter 
        /// </summary>
        public Label Instructions_Label { get { return label_MultiSensor_Instruction; } }
        /// <summary>
        /// Returns the numeric up/down containing number of inactive sensors to the presenter 
        /// </summary>
        public NumericUpDown InactivePanels_NumericUpDown { get { return numericUpDown_InactivePanels; } }
        /// <summary>
        /// Returns the inactive panels label to the presenter 
        /// </summary>
        public Label InactivePanels_Label { get { return label_InactivePanels; } }
        public MultiSensorView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// `SelectedValueChanged` also fires when items or the selection are set from code, so
        /// `Presenter` must already be set before the presenter fills this combo box.
        /// </summary>
        private void comboBox_MultiSensor_Options_SelectedValueChanged(object sender, EventArgs e)
        {
            Presenter.OnMultiSensorOptionsChanged();
        }

        /// <summary>
        /// The touch controller is fetched fresh on every click, so the layout goes to whichever
        /// controller `GlobalParameters` holds at that moment.
        /// </summary>
        private void button_MultiSensor_Apply_Click(object sender, EventArgs e)
        {
            Presenter.OnMultiSensorApply(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Passes the original sender and args through, so the presenter draws with `e.Graphics` on
        /// this specific panel.
        /// </summary>
        private void panel_MultiSensor_Landscape_Paint(object sender, PaintEventArgs e)
        {
            Presenter.MultiSensor_Landscape_Paint(sender, e);
        }

        private void panel_MultiSensor_Portrait_Paint(object sender, PaintEventArgs e)
        {
            Presenter.MultiSensor_Portrait_Paint(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is applied to the last-added control first, which is why `TopPanel` is added
        /// after `MainPanel`. `TopPanel` claims the top 85 pixels and `MainPanel` fills the
        /// remaining 490 − 85 = 405. Inside `TopPanel`, the inactive-panels group docks right at
        /// 189 wide, and the layout options fill 776 − 189 = 587. The inactive count ranges from 0
        /// to 32. Apply starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_MultiSensor_Portrait = new Panel();
            this.button_MultiSensor_Apply = new Button();
            this.panel_MultiSensor_Landscape = new Panel();
            this.comboBox_MultiSensor_Options = new ComboBox();
            this.label_MultiSensor_Instruction = new Label();
            this.TopPanel = new Panel();
            this.panel_SensorLayoutOptions = new Panel();
            this.panel_InactivePanelControls = new Panel();
            this.numericUpDown_InactivePanels = new NumericUpDown();
            this.label_InactivePanels = new Label();
            this.MainPanel = new Panel();
            this.TopPanel.SuspendLayout();
            this.panel_SensorLayoutOptions.SuspendLayout();
            this.panel_InactivePanelControls.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDown_InactivePanels)).BeginInit();
            this.MainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_MultiSensor_Portrait
            // 
            this.panel_MultiSensor_Portrait.BackColor = Color.LightGray;
            this.panel_MultiSensor_Portrait.Location = new Point(396, 22);
            this.panel_MultiSensor_Portrait.Name = "panel_MultiSensor_Portrait";
            this.panel_MultiSensor_Portrait.Size = new Size(360, 360);
            this.panel_MultiSensor_Portrait.TabIndex = 9;
            this.panel_MultiSensor_Portrait.Paint += new PaintEventHandler(this.panel_MultiSensor_Portrait_Paint);
            // 
            // button_MultiSensor_Apply
            // 
            this.button_MultiSensor_Apply.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.button_MultiSensor_Apply.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.button_MultiSensor_Apply.Enabled = false;
            this.button_MultiSensor_Apply.Location = new Point(396, 40);
            this.button_MultiSensor_Apply.Name = "button_MultiSensor_Apply";
            this.button_MultiSensor_Apply.Size = new Size(100, 31);
            this.button_MultiSensor_Apply.TabIndex = 7;
            this.button_MultiSensor_Apply.Text = "Apply";
            this.button_MultiSensor_Apply.UseVisualStyleBackColor = true;
            this.button_MultiSensor_Apply.Click += new EventHandler(this.button_MultiSensor_Apply_Click);
            // 
            // panel_MultiSensor_Landscape
            // 
            this.panel_MultiSensor_Landscape.BackColor = Color.LightGray;
            this.panel_MultiSensor_Landscape.Location = new Point(18, 22);
            this.panel_MultiSensor_Landscape.Name = "panel_MultiSensor_Landscape";
            this.panel_MultiSensor_Landscape.Size = new Size(360, 360);
            this.panel_MultiSensor_Landscape.TabIndex = 8;
            this.panel_MultiSensor_Landscape.Paint += new PaintEventHandler(this.panel_MultiSensor_Landscape_Paint);
            // 
            // comboBox_MultiSensor_Options
            // 
            this.comboBox_MultiSensor_Options.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.comboBox_MultiSensor_Options.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_MultiSensor_Options.Font = new Font("Courier New", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboBox_MultiSensor_Options.FormattingEnabled = true;
            this.comboBox_MultiSensor_Options.Location = new Point(98, 40);
            this.comboBox_MultiSensor_Options.Name = "comboBox_MultiSensor_Options";
            this.comboBox_MultiSensor_Options.Size = new Size(280, 31);
            this.comboBox_MultiSensor_Options.TabIndex = 6;
            this.comboBox_MultiSensor_Options.SelectedValueChanged += new EventHandler(this.comboBox_MultiSensor_Options_SelectedValueChanged);
            // 
            // label_MultiSensor_Instruction
            // 
            this.label_MultiSensor_Instruction.Dock = DockStyle.Top;
            this.label_MultiSensor_Instruction.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiSensor_Instruction.Location = new Point(0, 0);
            this.label_MultiSensor_Instruction.Name = "label_MultiSensor_Instruction";
            this.label_MultiSensor_Instruction.Size = new Size(587, 41);
            this.label_MultiSensor_Instruction.TabIndex = 5;
            this.label_MultiSensor_Instruction.Text = "Select your multi-sensor layout from the drop-down list and press Apply";
            this.label_MultiSensor_Instruction.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.panel_SensorLayoutOptions);
            this.TopPanel.Controls.Add(this.panel_InactivePanelControls);
            this.TopPanel.Dock = DockStyle.Top;
            this.TopPanel.Location = new Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new Size(776, 85);
            this.TopPanel.TabIndex = 10;
            // 
            // panel_SensorLayoutOptions
            // 
            this.panel_SensorLayoutOptions.Controls.Add(this.comboBox_MultiSensor_Options);
            this.panel_SensorLayoutOptions.Controls.Add(this.label_MultiSensor_Instruction);
            this.panel_SensorLayoutOptions.Controls.Add(this.button_MultiSensor_Apply);
            this.panel_SensorLayoutOptions.Dock = DockStyle.Fill;
            this.panel_SensorLayoutOptions.Location = new Point(0, 0);
            this.panel_SensorLayoutOptions.Name = "panel_SensorLayoutOptions";
            this.panel_SensorLayoutOptions.Size = new Size(587, 85);
            this.panel_SensorLayoutOptions.TabIndex = 11;
            // 
            // panel_InactivePanelControls
            // 
            this.panel_InactivePanelControls.Controls.Add(this.numericUpDown_InactivePanels);
            this.panel_InactivePanelControls.Controls.Add(this.label_InactivePanels);
            this.panel_InactivePanelControls.Dock = DockStyle.Right;
            this.panel_InactivePanelControls.Location = new Point(587, 0);
            this.panel_InactivePanelControls.Name = "panel_InactivePanelControls";
            this.panel_InactivePanelControls.Size = new Size(189, 85);
            this.panel_InactivePanelControls.TabIndex = 10;
            // 
            // numericUpDown_InactivePanels
            // 
            this.numericUpDown_InactivePanels.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.numericUpDown_InactivePanels.Location = new Point(49, 40);
            this.numericUpDown_InactivePanels.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numericUpDown_InactivePanels.MaximumSize = new Size(90, 0);
            this.numericUpDown_InactivePanels.MinimumSize = new Size(50, 0);
            this.numericUpDown_InactivePanels.Name = "numericUpDown_InactivePanels";
            this.numericUpDown_InactivePanels.Size = new Size(90, 20);
            this.numericUpDown_InactivePanels.TabIndex = 10;
            // 
            // label_InactivePanels
            // 
            this.label_InactivePanels.BackColor = Color.Transparent;
            this.label_InactivePanels.Dock = DockStyle.Top;
            this.label_InactivePanels.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_InactivePanels.Location = new Point(0, 0);
            this.label_InactivePanels.Name = "label_InactivePanels";
            this.label_InactivePanels.Size = new Size(189, 41);
            this.label_InactivePanels.TabIndex = 11;
            this.label_InactivePanels.Text = "Inactive Panels";
            this.label_InactivePanels.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.panel_MultiSensor_Landscape);
            this.MainPanel.Controls.Add(this.panel_MultiSensor_Portrait);
            this.MainPanel.Dock = DockStyle.Fill;
            this.MainPanel.Location = new Point(0, 85);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new Size(776, 405);
            this.MainPanel.TabIndex = 11;
            // 
            // MultiSensorView
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.TopPanel);
            this.MaximumSize = new Size(776, 490);
            this.MinimumSize = new Size(776, 490);
            this.Name = "MultiSensorView";
            this.Size = new Size(776, 490);
            this.TopPanel.ResumeLayout(false);
            this.panel_SensorLayoutOptions.ResumeLayout(false);
            this.panel_InactivePanelControls.ResumeLayout(false);
            ((ISupportInitialize)(this.numericUpDown_InactivePanels)).EndInit();
            this.MainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
