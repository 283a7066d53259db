/*
 * Hosts the palm-rejection page as a passive view: it exposes the threshold slider, the signal
 * meter, the labels and the step buttons to `PalmRejectionPresenter`, and routes user input back
 * to it. Threshold edits go through `Presenter.palmRejectionThreshold` together with the current
 * touch controller. Moving the slider only refreshes the display, while releasing the mouse or a
 * key commits the change. `Presenter` must be assigned before any of these controls can raise
 * events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Presenters;
using WelleRel.CarSim_Network;


namespace WelleRel.Views
{
    public class PalmRejectionView : UserControl, I_PalmRejectionView
    {
        private IContainer components;
        private Button button_SuggestedSettings_PalmRejectionThreshold;
        private Label label_PalmRejectionThreshold_Instruction;
        private Label label_PalmRejectionThreshold;
        private ProgressBar progressBar_SignalLevel_PalmRejectionThreshold;
        private Button button_Increase_PalmRejectionThreshold;
        private Button button_Decrease_PalmRejectionThreshold;
        private Label label_SignalLevel_PalmRejection;
        private TrackBar trackBar_PalmRejectionThreshold;

        /************************************************************
         PalmRejection Page Set-Up
         ************************************************************/
        public PalmRejectionPresenter Presenter { get; set; }
        /// <summary>
        /// Unlike the multi-sensor page, this property can also be read back.
        /// </summary>
        public bool PageAutoScroll
        {
            get { return AutoScroll; }

            set { AutoScroll = value; ; }
        }
        /// <summary>
        /// Returns the label containing the current touch threshold to the presenter
        /// </summary>
        public Label PalmRejection_Label { get { return label_PalmRejectionThreshold; } }
        /// <summary>
        /// Returns the label containing the current signal level of the touch to the presenter
        /// </summary>
        public Label PalmRejectionSignal_Label { get { return label_SignalLevel_PalmRejection; } }
        /// <summary>
        /// Returns the trackbar containing the current threshold setting for palmrejection to the presenter
        /// </summary>
        public TrackBar PalmRejection_TrackBar { get { return trackBar_PalmRejectionThreshold; } }
        /// <summary>
        /// Returns the progress bar representing the current signal level to the presenter 
        /// </summary>
        public ProgressBar PalmRejectionSignal_ProgressBar { get { return progressBar_SignalLevel_PalmRejectionThreshold; } }
        /// <summary>
        /// Returns the button containing the functionality for increasing the threshold setting to the presenter 
        /// </summary>
        public Button ThresholdIncrease_Button { get { return button_Increase_PalmRejectionThreshold; } }
        /// <summary>
        /// Returns the button containing the functionality for decreasing the threshold setting to the presenter 
        /// </summary>
        public Button ThresholdDecrease_Button { get { return button_Decrease_PalmRejectionThreshold; } }
        /// <summary>
        /// Returns the button containing launching suggested settings to the presenter 
        /// </summary>
        public Button Suggested_Button { get { return button_SuggestedSettings_PalmRejectionThreshold; } }
        public PalmRejectionView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each button click asks the presenter's threshold object for one step, using the touch
        /// controller current at click time.
        /// </summary>
        private void button_Increase_PalmRejectionThreshold_Click(object sender, EventArgs e)
        {
            Presenter.palmRejectionThreshold.OnIncreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        private void button_Decrease_PalmRejectionThreshold_Click(object sender, EventArgs e)
        {
            Presenter.palmRejectionThreshold.OnDecreaseThreshold(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Receives the whole controller object rather than just its touch controller.
        /// </summary>
        private void button_SuggestedSettings_PalmRejectionThreshold_Click(object sender, EventArgs e)
        {
            Presenter.OnLaunchSuggestedSettings(GlobalParameters.controller);
        }

        /// <summary>
        /// `Scroll` fires repeatedly while dragging and on arrow-key moves, so this only updates
        /// the preview and writes nothing.
        /// </summary>
        private void trackBar_PalmRejectionThreshold_Scroll(object sender, EventArgs e)
        {
            Presenter.palmRejectionThreshold.OnUpdateGraphics(GlobalParameters.controller.GetTouchController());
        }
        /// <summary>
        /// Commits once when the mouse is released, so a long drag produces a single confirmation
        /// instead of one per step.
        /// </summary>
        private void trackBar_PalmRejectionThreshold_MouseUp(object sender, MouseEventArgs e)
        {
            Presenter.palmRejectionThreshold.OnConfirmChanges(GlobalParameters.controller.GetTouchController());
        }

        /// <summary>
        /// Keyboard moves are committed here, and the key args are passed so the presenter can see
        /// which key was released.
        /// </summary>
        private void trackBar_PalmRejectionThreshold_KeyUp(object sender, KeyEventArgs e)
        {
            Presenter.palmRejectionThreshold.OnDirectionInput(GlobalParameters.controller.GetTouchController(), e);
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
        /// The slider and the progress bar both run from 0 to 500, so the threshold and the live
        /// signal share one scale. The slider starts at 12 and moves 10 per arrow key. The slider
        /// and both step buttons start disabled. The suggested-settings button starts hidden and
        /// disabled. The instruction text is loaded from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PalmRejectionView));
            this.button_SuggestedSettings_PalmRejectionThreshold = new Button();
            this.label_PalmRejectionThreshold_Instruction = new Label();
            this.label_PalmRejectionThreshold = new Label();
            this.progressBar_SignalLevel_PalmRejectionThreshold = new ProgressBar();
            this.button_Increase_PalmRejectionThreshold = new Button();
            this.button_Decrease_PalmRejectionThreshold = new Button();
            this.label_SignalLevel_PalmRejection = new Label();
            this.trackBar_PalmRejectionThreshold = new TrackBar();
            ((ISupportInitialize)(this.trackBar_PalmRejectionThreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // button_SuggestedSettings_PalmRejectionThreshold
            // 
            this.button_SuggestedSettings_PalmRejectionThreshold.Enabled = false;
            this.button_SuggestedSettings_PalmRejectionThreshold.Font = new Font("Segoe UI", 10.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_SuggestedSettings_PalmRejectionThreshold.Location = new Point(632, 362);
            this.button_SuggestedSettings_PalmRejectionThreshold.Name = "button_SuggestedSettings_PalmRejectionThreshold";
            this.button_SuggestedSettings_PalmRejectionThreshold.Size = new Size(90, 50);
            this.button_SuggestedSettings_PalmRejectionThreshold.TabIndex = 46;
            this.button_SuggestedSettings_PalmRejectionThreshold.Text = "Suggested Settings";
            this.button_SuggestedSettings_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_SuggestedSettings_PalmRejectionThreshold.Visible = false;
            this.button_SuggestedSettings_PalmRejectionThreshold.Click += new EventHandler(this.button_SuggestedSettings_PalmRejectionThreshold_Click);
            // 
            // label_PalmRejectionThreshold_Instruction
            // 
            this.label_PalmRejectionThreshold_Instruction.AutoSize = true;
            this.label_PalmRejectionThreshold_Instruction.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_PalmRejectionThreshold_Instruction.Location = new Point(159, 43);
            this.label_PalmRejectionThreshold_Instruction.Name = "label_PalmRejectionThreshold_Instruction";
            this.label_PalmRejectionThreshold_Instruction.Size = new Size(439, 102);
            this.label_PalmRejectionThreshold_Instruction.TabIndex = 50;
            this.label_PalmRejectionThreshold_Instruction.Text = resources.GetString("label_PalmRejectionThreshold_Instruction.Text");
            // 
            // label_PalmRejectionThreshold
            // 
            this.label_PalmRejectionThreshold.AutoSize = true;
            this.label_PalmRejectionThreshold.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_PalmRejectionThreshold.ForeColor = Color.Green;
            this.label_PalmRejectionThreshold.Location = new Point(288, 196);
            this.label_PalmRejectionThreshold.Name = "label_PalmRejectionThreshold";
            this.label_PalmRejectionThreshold.Size = new Size(184, 13);
            this.label_PalmRejectionThreshold.TabIndex = 47;
            this.label_PalmRejectionThreshold.Text = "Palm Rejection Threshold: XXX";
            this.label_PalmRejectionThreshold.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // progressBar_SignalLevel_PalmRejectionThreshold
            // 
            this.progressBar_SignalLevel_PalmRejectionThreshold.Location = new Point(205, 244);
            this.progressBar_SignalLevel_PalmRejectionThreshold.MarqueeAnimationSpeed = 1;
            this.progressBar_SignalLevel_PalmRejectionThreshold.Maximum = 500;
            this.progressBar_SignalLevel_PalmRejectionThreshold.Name = "progressBar_SignalLevel_PalmRejectionThreshold";
            this.progressBar_SignalLevel_PalmRejectionThreshold.Size = new Size(351, 20);
            this.progressBar_SignalLevel_PalmRejectionThreshold.Style = ProgressBarStyle.Continuous;
            this.progressBar_SignalLevel_PalmRejectionThreshold.TabIndex = 48;
            // 
            // button_Increase_PalmRejectionThreshold
            // 
            this.button_Increase_PalmRejectionThreshold.Enabled = false;
            this.button_Increase_PalmRejectionThreshold.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_Increase_PalmRejectionThreshold.Location = new Point(577, 215);
            this.button_Increase_PalmRejectionThreshold.Name = "button_Increase_PalmRejectionThreshold";
            this.button_Increase_PalmRejectionThreshold.Size = new Size(63, 63);
            this.button_Increase_PalmRejectionThreshold.TabIndex = 45;
            this.button_Increase_PalmRejectionThreshold.Text = "+";
            this.button_Increase_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_Increase_PalmRejectionThreshold.Click += new EventHandler(this.button_Increase_PalmRejectionThreshold_Click);
            // 
            // button_Decrease_PalmRejectionThreshold
            // 
            this.button_Decrease_PalmRejectionThreshold.Enabled = false;
            this.button_Decrease_PalmRejectionThreshold.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button_Decrease_PalmRejectionThreshold.Location = new Point(127, 215);
            this.button_Decrease_PalmRejectionThreshold.Name = "button_Decrease_PalmRejectionThreshold";
            this.button_Decrease_PalmRejectionThreshold.Size = new Size(63, 63);
            this.button_Decrease_PalmRejectionThreshold.TabIndex = 43;
            this.button_Decrease_PalmRejectionThreshold.Text = "-";
            this.button_Decrease_PalmRejectionThreshold.UseVisualStyleBackColor = true;
            this.button_Decrease_PalmRejectionThreshold.Click += new EventHandler(this.button_Decrease_PalmRejectionThreshold_Click);
            // 
            // label_SignalLevel_PalmRejection
            // 
            this.label_SignalLevel_PalmRejection.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.label_SignalLevel_PalmRejection.AutoSize = true;
            this.label_SignalLevel_PalmRejection.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_SignalLevel_PalmRejection.ForeColor = Color.Green;
            this.label_SignalLevel_PalmRejection.Location = new Point(327, 265);
            this.label_SignalLevel_PalmRejection.Name = "label_SignalLevel_PalmRejection";
            this.label_SignalLevel_PalmRejection.Size = new Size(106, 13);
            this.label_SignalLevel_PalmRejection.TabIndex = 49;
            this.label_SignalLevel_PalmRejection.Text = "Signal Level: 000";
            this.label_SignalLevel_PalmRejection.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // trackBar_PalmRejectionThreshold
            // 
            this.trackBar_PalmRejectionThreshold.BackColor = Color.White;
            this.trackBar_PalmRejectionThreshold.Enabled = false;
            this.trackBar_PalmRejectionThreshold.Location = new Point(194, 212);
            this.trackBar_PalmRejectionThreshold.Maximum = 500;
            this.trackBar_PalmRejectionThreshold.Name = "trackBar_PalmRejectionThreshold";
            this.trackBar_PalmRejectionThreshold.Size = new Size(372, 45);
            this.trackBar_PalmRejectionThreshold.SmallChange = 10;
            this.trackBar_PalmRejectionThreshold.TabIndex = 44;
            this.trackBar_PalmRejectionThreshold.TickFrequency = 10;
            this.trackBar_PalmRejectionThreshold.Value = 12;
            this.trackBar_PalmRejectionThreshold.Scroll += new EventHandler(this.trackBar_PalmRejectionThreshold_Scroll);
            this.trackBar_PalmRejectionThreshold.KeyUp += new KeyEventHandler(this.trackBar_PalmRejectionThreshold_KeyUp);
            this.trackBar_PalmRejectionThreshold.MouseUp += new MouseEventHandler(this.trackBar_PalmRejectionThreshold_MouseUp);
            // 
            // PalmRejectionView
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.button_SuggestedSettings_PalmRejectionThreshold);
            this.Controls.Add(this.label_PalmRejectionThreshold_Instruction);
            this.Controls.Add(this.label_PalmRejectionThreshold);
            this.Controls.Add(this.progressBar_SignalLevel_PalmRejectionThreshold);
            this.Controls.Add(this.button_Increase_PalmRejectionThreshold);
            this.Controls.Add(this.button_Decrease_PalmRejectionThreshold);
            this.Controls.Add(this.label_SignalLevel_PalmRejection);
            this.Controls.Add(this.trackBar_PalmRejectionThreshold);
            this.MaximumSize = new Size(762, 447);
            this.MinimumSize = new Size(762, 447);
            this.Name = "PalmRejectionView";
            this.Size = new Size(762, 447);
            ((ISupportInitialize)(this.trackBar_PalmRejectionThreshold)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
