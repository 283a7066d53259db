/*
 * Shows a small fixed-size dialog whose progress bar, title and instruction label are set from
 * outside through the view interface. Its Cancel button passes the click straight to the presenter
 * that was assigned to it, so the presenter must be set before the user can click.
 */
using System;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
    public class ConfigurationProgressView : Form, I_ConfigurationProgressView
    {
        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private Button button_Cancel;
        private ProgressBar progressBar_LoadSaveConfiguration;
        private Label label_Instruction;

        #endregion

        #region Public Properties
        public ConfigurationProgressPresenter Presenter { get; set; }

        public Form ConfigurationProgress_Form { get => this; }

        public ProgressBar ConfigurationProgress_ProgressBar
        {
            get => progressBar_LoadSaveConfiguration;
        }

        public Button Cancel_Button { get => button_Cancel; }

        /// <summary>
        /// Setting a value outside the bar's Minimum and Maximum (0 to 100 by default, since
        /// neither is changed here) makes ProgressBar throw ArgumentOutOfRangeException.
        /// </summary>
        public int ConfigurationProgress_Value
        {
            get
            {
                return progressBar_LoadSaveConfiguration.Value;
            }
            set
            {
                progressBar_LoadSaveConfiguration.Value = value;
            }
        }

        /// <summary>
        /// Writes to the window title, so the caption names the action while the label holds the
        /// instruction.
        /// </summary>
        public string Action_Text
        {
            set
            {
                this.Text = value;
            }
        }

        public string Instruction_Text
        {
            set
            {
                label_Instruction.Text = value;
            }
        }

        #endregion

        #region Constructors

        public ConfigurationProgressView()
        {
            InitializeComponent();
        }

        #endregion

        #region User Event Handlers

        private void button_loadSaveFormCancel_Click(object sender, EventArgs e)
        {
            this.Presenter.OnCancel();
        }

        #endregion

        #region System Event Handlers

        private void LoadSaveForm_Load(object sender, EventArgs e)
        {
            // Centres again on Load because StartPosition CenterParent only applies when the
            // dialog is opened with ShowDialog, not Show.
            CenterToParent();
        }

        #endregion

        #region Designer Code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AcceptButton is the Cancel button, so pressing Enter also cancels. The label reads
        /// "Saving Settings..." until Instruction_Text replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationProgressView));
            this.progressBar_LoadSaveConfiguration = new ProgressBar();
            this.button_Cancel = new Button();
            this.label_Instruction = new Label();
            this.SuspendLayout();
            // 
            // progressBar_LoadSaveConfiguration
            // 
            this.progressBar_LoadSaveConfiguration.Location = new System.Drawing.Point(12, 27);
            this.progressBar_LoadSaveConfiguration.Name = "progressBar_LoadSaveConfiguration";
            this.progressBar_LoadSaveConfiguration.Size = new System.Drawing.Size(323, 23);
            this.progressBar_LoadSaveConfiguration.TabIndex = 0;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(341, 27);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(81, 23);
            this.button_Cancel.TabIndex = 1;
            this.button_Cancel.Text = "&Cancel";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new EventHandler(this.button_loadSaveFormCancel_Click);
            // 
            // label_Instruction
            // 
            this.label_Instruction.AutoSize = true;
            this.label_Instruction.Location = new System.Drawing.Point(9, 7);
            this.label_Instruction.Name = "label_Instruction";
            this.label_Instruction.Size = new System.Drawing.Size(90, 13);
            this.label_Instruction.TabIndex = 2;
            this.label_Instruction.Text = "Saving Settings...";
            // 
            // ConfigurationProgressView
            // 
            this.AcceptButton = this.button_Cancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 60);
            this.Controls.Add(this.label_Instruction);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.progressBar_LoadSaveConfiguration);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationProgressView";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.LoadSaveForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
