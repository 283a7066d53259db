/*
 * Presents a fixed-size page of four numbered step rows, each with a heading, an instruction and a
 * button, plus a top strip holding an integration guide button. The view holds no logic of its
 * own: each click fetches the current touch controller from GlobalParameters and hands it to the
 * assigned presenter, which runs that step. The presenter drives the page back through the exposed
 * text, color and visibility setters and the raw panel and button references.
 */
using System;
using System.Windows.Forms;

using WelleRel.Presenters;

namespace WelleRel.Views
{
    public class InstallWizardView : UserControl, I_InstallWizardView
    {
        #region Variables
        /// <summary>
        /// Set from outside after construction. No handler checks it for null, so a click before it
        /// is assigned throws NullReferenceException.
        /// </summary>
        public InstallWizardPresenter Presenter { get; set; }
        #endregion

        #region Auto-Generated Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Controls
        private System.Windows.Forms.Button button_InstallWizard_IntegrationGuide;
        private System.Windows.Forms.Panel panel_IT_Document;
        private System.Windows.Forms.Panel panel_InstallWizard;
        /// <summary>
        /// Hidden at start and placed at the same point as the step 3 instruction, (169, 213), so
        /// it shows in the area that instruction uses. Step3_AdminMessage_Visible turns it on or
        /// off.
        /// </summary>
        private System.Windows.Forms.Label label_InstallWizard_Step3_RunAsAdmin_Message;
        private System.Windows.Forms.Label label_InstallWizard_Step4_Instruction;
        private System.Windows.Forms.Label label_InstallWizard_Step4_Text;
        private System.Windows.Forms.Label label_InstallWizard_Step3_Instruction;
        private System.Windows.Forms.Label label_InstallWizard_Step2_Instruction;
        private System.Windows.Forms.Label label_InstallWizard_Step1_Instruction;
        private System.Windows.Forms.Label label_InstallWizard_Step3_Text;
        private System.Windows.Forms.Label label_InstallWizard_Step2_Text;
        private System.Windows.Forms.Label label_InstallWizard_Step1_Text;
        /// <summary>
        /// All four step buttons start disabled, and nothing in this class enables them, so whoever
        /// holds the exposed button references must turn them on. The ampersand in the first
        /// button's text makes Alt+1 its access key.
        /// </summary>
        private System.Windows.Forms.Button button_InstallWizard_IntegrationTests;
        private System.Windows.Forms.Button button_InstallWizard_BasicSetup;
        private System.Windows.Forms.Button button_InstallWizard_Calibrate;
        private System.Windows.Forms.Button button_InstallWizard_TouchTest;
        private System.Windows.Forms.Label label_InstallWizard_Welcome;
        private System.Windows.Forms.Label label_InstallWizard_Arrow;
        #endregion

        /// <summary>
        /// Forwards to the control's own AutoScroll. The page is pinned at 776 by 490, with the top
        /// strip 96 high and the step panel filling the remaining 394.
        /// </summary>
        public bool PageAutoScroll { get { return this.AutoScroll; } set { this.AutoScroll = value; } }
        /// <summary>
        /// These write-only setters let the presenter restyle the welcome and step 3 texts without
        /// reaching the labels directly.
        /// </summary>
        public string Welcome_Message { set { label_InstallWizard_Welcome.Text = value; } }
        public System.Drawing.Color Welcome_ForeColor { set { label_InstallWizard_Welcome.ForeColor = value; } }
        public string Step3_Message { set { label_InstallWizard_Step3_Instruction.Text = value; } }
        public System.Drawing.Color Step3_ForeColor { set { label_InstallWizard_Step3_Instruction.ForeColor = value; } }
        public bool Step3_AdminMessage_Visible { get { return label_InstallWizard_Step3_RunAsAdmin_Message.Visible; } set { label_InstallWizard_Step3_RunAsAdmin_Message.Visible = value; } }

        /// <summary>
        /// These return the live controls, so callers can change state such as Enabled or Visible
        /// on the page itself.
        /// </summary>
        public System.Windows.Forms.Panel InstallWizard_Panel { get { return panel_InstallWizard; } }
        public System.Windows.Forms.Panel IntegrationGuide_Panel { get { return panel_IT_Document; } }
        public System.Windows.Forms.Button IntegrationGuide_Button { get { return button_InstallWizard_IntegrationGuide; } }
        public System.Windows.Forms.Button IntegrationTests_Button { get { return button_InstallWizard_IntegrationTests; } }
        public System.Windows.Forms.Button BasicSetup_Button { get { return button_InstallWizard_BasicSetup; } }
        public System.Windows.Forms.Button Calibrate_Button { get { return button_InstallWizard_Calibrate; } }
        public System.Windows.Forms.Button TouchTest_Button { get { return button_InstallWizard_TouchTest; } }

        #region Design
        public InstallWizardView()
        {
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.button_InstallWizard_IntegrationGuide = new System.Windows.Forms.Button();
            this.panel_IT_Document = new System.Windows.Forms.Panel();
            this.panel_InstallWizard = new System.Windows.Forms.Panel();
            this.label_InstallWizard_Step3_RunAsAdmin_Message = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step4_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step4_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step3_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step2_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step1_Instruction = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step3_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step2_Text = new System.Windows.Forms.Label();
            this.label_InstallWizard_Step1_Text = new System.Windows.Forms.Label();
            this.button_InstallWizard_IntegrationTests = new System.Windows.Forms.Button();
            this.button_InstallWizard_BasicSetup = new System.Windows.Forms.Button();
            this.button_InstallWizard_Calibrate = new System.Windows.Forms.Button();
            this.button_InstallWizard_TouchTest = new System.Windows.Forms.Button();
            this.label_InstallWizard_Welcome = new System.Windows.Forms.Label();
            this.label_InstallWizard_Arrow = new System.Windows.Forms.Label();
            this.panel_IT_Document.SuspendLayout();
            this.panel_InstallWizard.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_InstallWizard_IntegrationGuide
            // 
            this.button_InstallWizard_IntegrationGuide.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_InstallWizard_IntegrationGuide.Location = new System.Drawing.Point(438, 24);
            this.button_InstallWizard_IntegrationGuide.Name = "Button_IT_Guide";
            this.button_InstallWizard_IntegrationGuide.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_IntegrationGuide.TabIndex = 80;
            this.button_InstallWizard_IntegrationGuide.Text = "Integration Guide";
            this.button_InstallWizard_IntegrationGuide.UseVisualStyleBackColor = true;
            this.button_InstallWizard_IntegrationGuide.Click += new System.EventHandler(this.Button_IT_Guide_Click);
            // 
            // panel_IT_Document
            // 
            this.panel_IT_Document.BackColor = System.Drawing.Color.White;
            this.panel_IT_Document.Controls.Add(this.button_InstallWizard_IntegrationGuide);
            this.panel_IT_Document.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_IT_Document.Location = new System.Drawing.Point(0, 0);
            this.panel_IT_Document.MaximumSize = new System.Drawing.Size(776, 96);
            this.panel_IT_Document.MinimumSize = new System.Drawing.Size(776, 96);
            this.panel_IT_Document.Name = "panel_IT_Document";
            this.panel_IT_Document.Size = new System.Drawing.Size(776, 96);
            this.panel_IT_Document.TabIndex = 83;
            // 
            // panel_InstallWizard
            // 
            this.panel_InstallWizard.BackColor = System.Drawing.Color.White;
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_RunAsAdmin_Message);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step4_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step4_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step2_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step1_Instruction);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step3_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step2_Text);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Step1_Text);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_IntegrationTests);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_BasicSetup);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_Calibrate);
            this.panel_InstallWizard.Controls.Add(this.button_InstallWizard_TouchTest);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Welcome);
            this.panel_InstallWizard.Controls.Add(this.label_InstallWizard_Arrow);
            this.panel_InstallWizard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_InstallWizard.Location = new System.Drawing.Point(0, 96);
            this.panel_InstallWizard.Name = "panel_InstallWizard";
            this.panel_InstallWizard.Size = new System.Drawing.Size(776, 394);
            this.panel_InstallWizard.TabIndex = 84;
            // 
            // label_InstallWizard_Step3_RunAsAdmin_Message
            // 
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_RunAsAdmin_Message.ForeColor = System.Drawing.Color.Red;
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Location = new System.Drawing.Point(169, 213);
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Name = "label_InstallWizard_Step3_RunAsAdmin_Message";
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Size = new System.Drawing.Size(263, 69);
            this.label_InstallWizard_Step3_RunAsAdmin_Message.TabIndex = 79;
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Text = "Administrator access is required to use this feature. Close the application then right-click on SelsaRex.exe and select \"Run as administrator\".\r\n";
            this.label_InstallWizard_Step3_RunAsAdmin_Message.Visible = false;
            // 
            // label_InstallWizard_Step4_Instruction
            // 
            this.label_InstallWizard_Step4_Instruction.AutoSize = true;
            this.label_InstallWizard_Step4_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step4_Instruction.Location = new System.Drawing.Point(169, 282);
            this.label_InstallWizard_Step4_Instruction.Name = "label_InstallWizard_Step4_Instruction";
            this.label_InstallWizard_Step4_Instruction.Size = new System.Drawing.Size(241, 34);
            this.label_InstallWizard_Step4_Instruction.TabIndex = 78;
            this.label_InstallWizard_Step4_Instruction.Text = "Run Touch Test to verify the sensor and \r\ncontroller performance.";
            // 
            // label_InstallWizard_Step4_Text
            // 
            this.label_InstallWizard_Step4_Text.AutoSize = true;
            this.label_InstallWizard_Step4_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step4_Text.Location = new System.Drawing.Point(102, 282);
            this.label_InstallWizard_Step4_Text.Name = "label_InstallWizard_Step4_Text";
            this.label_InstallWizard_Step4_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step4_Text.TabIndex = 4;
            this.label_InstallWizard_Step4_Text.Text = "Step 4";
            // 
            // label_InstallWizard_Step3_Instruction
            // 
            this.label_InstallWizard_Step3_Instruction.AutoSize = true;
            this.label_InstallWizard_Step3_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_Instruction.Location = new System.Drawing.Point(169, 213);
            this.label_InstallWizard_Step3_Instruction.Name = "label_InstallWizard_Step3_Instruction";
            this.label_InstallWizard_Step3_Instruction.Size = new System.Drawing.Size(234, 51);
            this.label_InstallWizard_Step3_Instruction.TabIndex = 76;
            this.label_InstallWizard_Step3_Instruction.Text = "Run Calibrate and follow the onscreen \r\ninstructions to calibrate the sensor to \r\nthe display.";
            // 
            // label_InstallWizard_Step2_Instruction
            // 
            this.label_InstallWizard_Step2_Instruction.AutoSize = true;
            this.label_InstallWizard_Step2_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step2_Instruction.Location = new System.Drawing.Point(169, 144);
            this.label_InstallWizard_Step2_Instruction.Name = "label_InstallWizard_Step2_Instruction";
            this.label_InstallWizard_Step2_Instruction.Size = new System.Drawing.Size(248, 51);
            this.label_InstallWizard_Step2_Instruction.TabIndex = 75;
            this.label_InstallWizard_Step2_Instruction.Text = "Run Basic Setup and follow the onscreen \r\ninstructions to configure sensitivity \r\nand sensor orientation.\r\n";
            // 
            // label_InstallWizard_Step1_Instruction
            // 
            this.label_InstallWizard_Step1_Instruction.AutoSize = true;
            this.label_InstallWizard_Step1_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step1_Instruction.Location = new System.Drawing.Point(169, 75);
            this.label_InstallWizard_Step1_Instruction.Name = "label_InstallWizard_Step1_Instruction";
            this.label_InstallWizard_Step1_Instruction.Size = new System.Drawing.Size(207, 34);
            this.label_InstallWizard_Step1_Instruction.TabIndex = 74;
            this.label_InstallWizard_Step1_Instruction.Text = "Run Integration Tests to verify the \r\nsensor and controller integration.";
            // 
            // label_InstallWizard_Step3_Text
            // 
            this.label_InstallWizard_Step3_Text.AutoSize = true;
            this.label_InstallWizard_Step3_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step3_Text.Location = new System.Drawing.Point(102, 213);
            this.label_InstallWizard_Step3_Text.Name = "label_InstallWizard_Step3_Text";
            this.label_InstallWizard_Step3_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step3_Text.TabIndex = 3;
            this.label_InstallWizard_Step3_Text.Text = "Step 3";
            // 
            // label_InstallWizard_Step2_Text
            // 
            this.label_InstallWizard_Step2_Text.AutoSize = true;
            this.label_InstallWizard_Step2_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step2_Text.Location = new System.Drawing.Point(102, 144);
            this.label_InstallWizard_Step2_Text.Name = "label_InstallWizard_Step2_Text";
            this.label_InstallWizard_Step2_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step2_Text.TabIndex = 1;
            this.label_InstallWizard_Step2_Text.Text = "Step 2";
            // 
            // label_InstallWizard_Step1_Text
            // 
            this.label_InstallWizard_Step1_Text.AutoSize = true;
            this.label_InstallWizard_Step1_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Step1_Text.Location = new System.Drawing.Point(102, 75);
            this.label_InstallWizard_Step1_Text.Name = "label_InstallWizard_Step1_Text";
            this.label_InstallWizard_Step1_Text.Size = new System.Drawing.Size(57, 21);
            this.label_InstallWizard_Step1_Text.TabIndex = 0;
            this.label_InstallWizard_Step1_Text.Text = "Step 1";
            // 
            // button_InstallWizard_IntegrationTests
            // 
            this.button_InstallWizard_IntegrationTests.Enabled = false;
            this.button_InstallWizard_IntegrationTests.Location = new System.Drawing.Point(438, 75);
            this.button_InstallWizard_IntegrationTests.Name = "button_InstallWizard_IntegrationTests";
            this.button_InstallWizard_IntegrationTests.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_IntegrationTests.TabIndex = 0;
            this.button_InstallWizard_IntegrationTests.Text = "&1. Integration Tests";
            this.button_InstallWizard_IntegrationTests.UseVisualStyleBackColor = true;
            this.button_InstallWizard_IntegrationTests.Click += new System.EventHandler(this.button_InstallWizard_IntegrationTests_Click);
            // 
            // button_InstallWizard_BasicSetup
            // 
            this.button_InstallWizard_BasicSetup.Enabled = false;
            this.button_InstallWizard_BasicSetup.Location = new System.Drawing.Point(438, 144);
            this.button_InstallWizard_BasicSetup.Name = "button_InstallWizard_BasicSetup";
            this.button_InstallWizard_BasicSetup.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_BasicSetup.TabIndex = 1;
            this.button_InstallWizard_BasicSetup.Text = "2. Basic Setup";
            this.button_InstallWizard_BasicSetup.UseVisualStyleBackColor = true;
            this.button_InstallWizard_BasicSetup.Click += new System.EventHandler(this.button_InstallWizard_BasicSetup_Click);
            // 
            // button_InstallWizard_Calibrate
            // 
            this.button_InstallWizard_Calibrate.Enabled = false;
            this.button_InstallWizard_Calibrate.Location = new System.Drawing.Point(438, 213);
            this.button_InstallWizard_Calibrate.Name = "button_InstallWizard_Calibrate";
            this.button_InstallWizard_Calibrate.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_Calibrate.TabIndex = 2;
            this.button_InstallWizard_Calibrate.Text = "3. Calibrate";
            this.button_InstallWizard_Calibrate.UseVisualStyleBackColor = true;
            this.button_InstallWizard_Calibrate.Click += new System.EventHandler(this.button_InstallWizard_Calibrate_Click);
            // 
            // button_InstallWizard_TouchTest
            // 
            this.button_InstallWizard_TouchTest.Enabled = false;
            this.button_InstallWizard_TouchTest.Location = new System.Drawing.Point(438, 282);
            this.button_InstallWizard_TouchTest.Name = "button_InstallWizard_TouchTest";
            this.button_InstallWizard_TouchTest.Size = new System.Drawing.Size(157, 46);
            this.button_InstallWizard_TouchTest.TabIndex = 3;
            this.button_InstallWizard_TouchTest.Text = "4. Touch Test";
            this.button_InstallWizard_TouchTest.UseVisualStyleBackColor = true;
            this.button_InstallWizard_TouchTest.Click += new System.EventHandler(this.button_InstallWizard_TouchTest_Click);
            // 
            // label_InstallWizard_Welcome
            // 
            this.label_InstallWizard_Welcome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_InstallWizard_Welcome.ForeColor = System.Drawing.Color.Black;
            this.label_InstallWizard_Welcome.Location = new System.Drawing.Point(87, 33);
            this.label_InstallWizard_Welcome.Name = "label_InstallWizard_Welcome";
            this.label_InstallWizard_Welcome.Size = new System.Drawing.Size(588, 39);
            this.label_InstallWizard_Welcome.TabIndex = 0;
            this.label_InstallWizard_Welcome.Text = "Follow the steps below to configure the sensor and controller";
            this.label_InstallWizard_Welcome.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_InstallWizard_Arrow
            // 
            this.label_InstallWizard_Arrow.Image = global::WelleRel.Properties.Resources.prog_arrow;
            this.label_InstallWizard_Arrow.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.label_InstallWizard_Arrow.Location = new System.Drawing.Point(615, 15);
            this.label_InstallWizard_Arrow.Name = "label_InstallWizard_Arrow";
            this.label_InstallWizard_Arrow.Size = new System.Drawing.Size(60, 297);
            this.label_InstallWizard_Arrow.TabIndex = 70;
            // 
            // InstallWizardView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel_InstallWizard);
            this.Controls.Add(this.panel_IT_Document);
            this.MaximumSize = new System.Drawing.Size(776, 490);
            this.MinimumSize = new System.Drawing.Size(776, 490);
            this.Name = "InstallWizardView";
            this.Size = new System.Drawing.Size(776, 490);
            this.panel_IT_Document.ResumeLayout(false);
            this.panel_InstallWizard.ResumeLayout(false);
            this.panel_InstallWizard.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        #endregion

        #region Event Handlers

        private void Button_IT_Guide_Click(object sender, EventArgs e)
        {
            Presenter.Start_InstallWizard_IntegrationGuide();
        }

        private void button_InstallWizard_IntegrationTests_Click(object sender, EventArgs e)
        {
            // The controller is fetched anew on each click, so every step runs against whatever
            // GlobalParameters.controller reports at that moment. Integration tests and the touch
            // test both pass RunMode.Standard.
            Presenter.Start_InstallWizard_IntegrationTests(GlobalParameters.controller.GetTouchController(), RunMode.Standard);
        }

        private void button_InstallWizard_BasicSetup_Click(object sender, EventArgs e)
        {
            // Basic setup and calibration take only the controller, with no run mode.
            Presenter.Start_InstallWizard_BasicSetup(GlobalParameters.controller.GetTouchController());
        }
        private void button_InstallWizard_Calibrate_Click(object sender, EventArgs e)
        {
            Presenter.Start_InstallWizard_Calibrate(GlobalParameters.controller.GetTouchController());
        }

        private void button_InstallWizard_TouchTest_Click(object sender, EventArgs e)
        {
            Presenter.Start_InstallWizard_TouchTest(GlobalParameters.controller.GetTouchController(), RunMode.Standard);
        }

        #endregion
    }
}
