/*
 * Builds a fixed 776 by 490 page with a header message and a scrolling area holding three buttons:
 * Windows setup, manual setup and verify. The buttons start disabled and are exposed as
 * properties, so whoever holds the page must enable them. Each click is forwarded to Presenter,
 * which must be set before any enabled button is pressed. The header text and its colour can be
 * replaced through write-only properties, and page scrolling can be switched on or off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Presenters;
using WelleRel.Properties;

namespace WelleRel.Views
{
    public class MultiDisplayView : UserControl, I_MultiDisplayView
    {
        private IContainer components;
        private Label label_Arrow;
        private Label label_MultiDisplay_OR_Text;
        private Label label_MultiDisplay_Step1_Instruction_ManualSetup;
        private Label label_MultiDisplay_Step2_Instruction;
        private Label label_MultiDisplay_Step1_Instruction_WindowsSetup;
        private Label label_MultiDisplay_Step2_Text;
        private Label label_MultiDisplay_Step1_Text;
        private Button button_WindowsDisplaySetup;
        private Button button_MultiDisplay_Verify;
        private Button button_MultiDisplay_ManualSetup;
        private Label label_MultiDisplay_Welcome;
        private Panel panel_header;
        private Panel panel_Controls;

        public MultiDisplayPresenter Presenter { get; set; }

        /// <summary>
        /// Reads and writes the page's own AutoScroll only; the inner controls panel is set to
        /// scroll by itself in InitializeComponent, whatever this property holds.
        /// </summary>
        public bool PageAutoScroll
        {
            get
            {
                return this.AutoScroll;
            }
            set
            {
                this.AutoScroll = value;
            }
        }

        public string WelcomeMsg
        {
            set
            {
                this.label_MultiDisplay_Welcome.Text = value;
            }
        }

        public Color WelcomeMsgColour
        {
            set
            {
                this.label_MultiDisplay_Welcome.ForeColor = value;
            }
        }

        /// <summary>
        /// Nothing in this class enables these buttons, so a caller must enable each one through
        /// these getters before it can be clicked.
        /// </summary>
        public Button ManualSetup_Button
        {
            get { return this.button_MultiDisplay_ManualSetup; }
        }
        public Button WindowsSetup_Button
        {
            get { return this.button_WindowsDisplaySetup; }
        }
        public Button Verify_Button
        {
            get { return this.button_MultiDisplay_Verify; }
        }

        public MultiDisplayView()
        {
            this.InitializeComponent();
        }

        private void button_WindowsDisplaySetup_Click(object sender, EventArgs e)
        {
            Presenter.OnWindowsDisplaySetup();
        }

        private void button_MultiDisplay_ManualSetup_Click(object sender, EventArgs e)
        {
            // Manual setup is always requested with RunMode.Standard and both numeric arguments
            // set to zero.
            Presenter.OnMultiDisplaySetup(RunMode.Standard, 0, 0);
        }

        private void button_MultiDisplay_Verify_Click(object sender, EventArgs e)
        {
            // Verify always sends the fixed value 60.0f; nothing on the page lets the user change
            // it.
            Presenter.OnIdentifyDisplay(60.0f);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(MultiDisplayView));
            this.label_Arrow = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_OR_Text = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Instruction_ManualSetup = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_Step2_Instruction = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_Step2_Text = new global::System.Windows.Forms.Label();
            this.label_MultiDisplay_Step1_Text = new global::System.Windows.Forms.Label();
            this.button_WindowsDisplaySetup = new global::System.Windows.Forms.Button();
            this.button_MultiDisplay_Verify = new global::System.Windows.Forms.Button();
            this.button_MultiDisplay_ManualSetup = new global::System.Windows.Forms.Button();
            this.label_MultiDisplay_Welcome = new global::System.Windows.Forms.Label();
            this.panel_header = new global::System.Windows.Forms.Panel();
            this.panel_Controls = new Panel();
            this.panel_header.SuspendLayout();
            this.panel_Controls.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_Arrow
            // 
            this.label_Arrow.Image = global::WelleRel.Properties.Resources.prog_arrow;
            this.label_Arrow.ImageAlign = global::System.Drawing.ContentAlignment.BottomCenter;
            this.label_Arrow.Location = new System.Drawing.Point(620, -22);
            this.label_Arrow.Name = "label_Arrow";
            this.label_Arrow.Size = new System.Drawing.Size(60, 297);
            this.label_Arrow.TabIndex = 106;
            // 
            // label_MultiDisplay_OR_Text
            // 
            this.label_MultiDisplay_OR_Text.AutoSize = true;
            this.label_MultiDisplay_OR_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_OR_Text.Location = new System.Drawing.Point(150, 158);
            this.label_MultiDisplay_OR_Text.Name = "label_MultiDisplay_OR_Text";
            this.label_MultiDisplay_OR_Text.Size = new System.Drawing.Size(32, 21);
            this.label_MultiDisplay_OR_Text.TabIndex = 105;
            this.label_MultiDisplay_OR_Text.Text = "OR";
            // 
            // label_MultiDisplay_Step1_Instruction_ManualSetup
            // 
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Location = new System.Drawing.Point(188, 179);
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Name = "label_MultiDisplay_Step1_Instruction_ManualSetup";
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Size = new System.Drawing.Size(263, 51);
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.TabIndex = 104;
            this.label_MultiDisplay_Step1_Instruction_ManualSetup.Text = "Advanced Users can press the \"Manual Setup\" button.";
            // 
            // label_MultiDisplay_Step2_Instruction
            // 
            this.label_MultiDisplay_Step2_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step2_Instruction.Location = new System.Drawing.Point(188, 248);
            this.label_MultiDisplay_Step2_Instruction.Name = "label_MultiDisplay_Step2_Instruction";
            this.label_MultiDisplay_Step2_Instruction.Size = new System.Drawing.Size(263, 51);
            this.label_MultiDisplay_Step2_Instruction.TabIndex = 103;
            this.label_MultiDisplay_Step2_Instruction.Text = "Press the \"Verify\" button to review the current assignment.";
            // 
            // label_MultiDisplay_Step1_Instruction_WindowsSetup
            // 
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Location = new System.Drawing.Point(188, 41);
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Name = "label_MultiDisplay_Step1_Instruction_WindowsSetup";
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Size = new System.Drawing.Size(263, 120);
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.TabIndex = 102;
            this.label_MultiDisplay_Step1_Instruction_WindowsSetup.Text = resources.GetString("label_MultiDisplay_Step1_Instruction_WindowsSetup.Text");
            // 
            // label_MultiDisplay_Step2_Text
            // 
            this.label_MultiDisplay_Step2_Text.AutoSize = true;
            this.label_MultiDisplay_Step2_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step2_Text.Location = new System.Drawing.Point(125, 248);
            this.label_MultiDisplay_Step2_Text.Name = "label_MultiDisplay_Step2_Text";
            this.label_MultiDisplay_Step2_Text.Size = new System.Drawing.Size(57, 21);
            this.label_MultiDisplay_Step2_Text.TabIndex = 101;
            this.label_MultiDisplay_Step2_Text.Text = "Step 2";
            // 
            // label_MultiDisplay_Step1_Text
            // 
            this.label_MultiDisplay_Step1_Text.AutoSize = true;
            this.label_MultiDisplay_Step1_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Step1_Text.Location = new System.Drawing.Point(125, 41);
            this.label_MultiDisplay_Step1_Text.Name = "label_MultiDisplay_Step1_Text";
            this.label_MultiDisplay_Step1_Text.Size = new System.Drawing.Size(57, 21);
            this.label_MultiDisplay_Step1_Text.TabIndex = 100;
            this.label_MultiDisplay_Step1_Text.Text = "Step 1";
            // 
            // button_WindowsDisplaySetup
            // 
            this.button_WindowsDisplaySetup.Enabled = false;
            this.button_WindowsDisplaySetup.Location = new System.Drawing.Point(457, 41);
            this.button_WindowsDisplaySetup.Name = "button_WindowsDisplaySetup";
            this.button_WindowsDisplaySetup.Size = new System.Drawing.Size(157, 51);
            this.button_WindowsDisplaySetup.TabIndex = 96;
            this.button_WindowsDisplaySetup.Text = "Windows Setup";
            this.button_WindowsDisplaySetup.UseVisualStyleBackColor = true;
            this.button_WindowsDisplaySetup.Click += new System.EventHandler(this.button_WindowsDisplaySetup_Click);
            // 
            // button_MultiDisplay_Verify
            // 
            this.button_MultiDisplay_Verify.Enabled = false;
            this.button_MultiDisplay_Verify.Location = new System.Drawing.Point(457, 248);
            this.button_MultiDisplay_Verify.Name = "button_MultiDisplay_Verify";
            this.button_MultiDisplay_Verify.Size = new System.Drawing.Size(157, 51);
            this.button_MultiDisplay_Verify.TabIndex = 99;
            this.button_MultiDisplay_Verify.Text = "Verify";
            this.button_MultiDisplay_Verify.UseVisualStyleBackColor = true;
            this.button_MultiDisplay_Verify.Click += new System.EventHandler(this.button_MultiDisplay_Verify_Click);
            // 
            // button_MultiDisplay_ManualSetup
            // 
            this.button_MultiDisplay_ManualSetup.Enabled = false;
            this.button_MultiDisplay_ManualSetup.Location = new System.Drawing.Point(457, 179);
            this.button_MultiDisplay_ManualSetup.Name = "button_MultiDisplay_ManualSetup";
            this.button_MultiDisplay_ManualSetup.Size = new System.Drawing.Size(157, 51);
            this.button_MultiDisplay_ManualSetup.TabIndex = 98;
            this.button_MultiDisplay_ManualSetup.Text = "Manual Setup";
            this.button_MultiDisplay_ManualSetup.UseVisualStyleBackColor = true;
            this.button_MultiDisplay_ManualSetup.Click += new System.EventHandler(this.button_MultiDisplay_ManualSetup_Click);
            // 
            // label_MultiDisplay_Welcome
            // 
            this.label_MultiDisplay_Welcome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_MultiDisplay_Welcome.ForeColor = System.Drawing.Color.Black;
            this.label_MultiDisplay_Welcome.Location = new System.Drawing.Point(93, 13);
            this.label_MultiDisplay_Welcome.Name = "label_MultiDisplay_Welcome";
            this.label_MultiDisplay_Welcome.Size = new System.Drawing.Size(588, 74);
            this.label_MultiDisplay_Welcome.TabIndex = 97;
            this.label_MultiDisplay_Welcome.Text = "Assign Displays to the Attached Touch Controllers";
            this.label_MultiDisplay_Welcome.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel_header
            // 
            this.panel_header.Controls.Add(this.label_MultiDisplay_Welcome);
            this.panel_header.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_header.Location = new System.Drawing.Point(0, 0);
            this.panel_header.Name = "panel_header";
            this.panel_header.Size = new System.Drawing.Size(776, 100);
            this.panel_header.TabIndex = 107;
            // 
            // panel_Controls
            // 
            panel_Controls.AutoScroll = true;
            panel_Controls.Controls.Add(this.label_MultiDisplay_Step1_Instruction_WindowsSetup);
            panel_Controls.Controls.Add(this.label_MultiDisplay_Step1_Instruction_ManualSetup);
            panel_Controls.Controls.Add(this.label_Arrow);

            panel_Controls.Controls.Add(this.label_MultiDisplay_Step1_Text);
            panel_Controls.Controls.Add(this.label_MultiDisplay_OR_Text);
            panel_Controls.Controls.Add(this.button_WindowsDisplaySetup);
            panel_Controls.Controls.Add(this.label_MultiDisplay_Step2_Instruction);
            panel_Controls.Controls.Add(this.button_MultiDisplay_ManualSetup);
            panel_Controls.Controls.Add(this.button_MultiDisplay_Verify);
            panel_Controls.Controls.Add(this.label_MultiDisplay_Step2_Text);
            panel_Controls.Dock = DockStyle.Fill;
            panel_Controls.Location = new System.Drawing.Point(0, 100);
            panel_Controls.Name = "panel_Controls";
            panel_Controls.Size = new System.Drawing.Size(776, 390);
            panel_Controls.TabIndex = 108;


            // MultiDisplayView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(panel_Controls);
            this.Controls.Add(this.panel_header);
            this.MaximumSize = new System.Drawing.Size(776, 490);
            this.MinimumSize = new System.Drawing.Size(776, 490);
            this.Name = "MultiDisplayView";
            this.Size = new System.Drawing.Size(776, 490);
            this.panel_header.ResumeLayout(false);
            this.panel_Controls.ResumeLayout(false);
            this.panel_Controls.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
