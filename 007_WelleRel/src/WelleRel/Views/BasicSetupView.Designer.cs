namespace WelleRel.Views
{
    partial class BasicSetupView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicSetupView));
            this.label_UserMessage = new System.Windows.Forms.Label();
            this.label_Guidance = new System.Windows.Forms.Label();
            this.timer_ExitStateMachine = new System.Windows.Forms.Timer(this.components);
            this.timer_BasicSetup = new System.Windows.Forms.Timer(this.components);
            this.panel_BasicSetupForm = new System.Windows.Forms.Panel();
            this.panel_BasicSetupForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_UserMessage
            // 
            this.label_UserMessage.AutoSize = true;
            this.label_UserMessage.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_UserMessage.ForeColor = System.Drawing.Color.Red;
            this.label_UserMessage.Location = new System.Drawing.Point(400, 160);
            this.label_UserMessage.Name = "label_UserMessage";
            this.label_UserMessage.Size = new System.Drawing.Size(109, 17);
            this.label_UserMessage.TabIndex = 1;
            this.label_UserMessage.Text = "<User message>";
            this.label_UserMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_UserMessage.Visible = false;
            this.label_UserMessage.TextChanged += new System.EventHandler(this.label_UserMessage_TextChanged);
            // 
            // label_Guidance
            // 
            this.label_Guidance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_Guidance.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_Guidance.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Guidance.Location = new System.Drawing.Point(200, 10);
            this.label_Guidance.Name = "label_Guidance";
            this.label_Guidance.Size = new System.Drawing.Size(400, 150);
            this.label_Guidance.TabIndex = 0;
            this.label_Guidance.Text = "label1";
            this.label_Guidance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_Guidance.TextChanged += new System.EventHandler(this.label_Guidance_TextChanged);
            // 
            // panel_BasicSetupForm
            // 
            this.panel_BasicSetupForm.Controls.Add(this.label_UserMessage);
            this.panel_BasicSetupForm.Controls.Add(this.label_Guidance);
            this.panel_BasicSetupForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_BasicSetupForm.Location = new System.Drawing.Point(0, 0);
            this.panel_BasicSetupForm.Name = "panel_BasicSetupForm";
            this.panel_BasicSetupForm.Size = new System.Drawing.Size(800, 600);
            this.panel_BasicSetupForm.TabIndex = 1;
            this.panel_BasicSetupForm.SizeChanged += new System.EventHandler(this.panel_Form_SizeChanged);
            this.panel_BasicSetupForm.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Form_MouseClick);
            // 
            // BasicSetupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.panel_BasicSetupForm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BasicSetupView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SelsaRex - Basic Setup";
            this.Load += new System.EventHandler(this.BasicSetupForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BasicSetupForm_KeyDown);
            this.panel_BasicSetupForm.ResumeLayout(false);
            this.panel_BasicSetupForm.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        public WelleRel.Presenters.BasicSetupPresenter Presenter { get; set; }
        public System.Windows.Forms.Form BasicSetup_Form { get { return (this); } }
        public System.Windows.Forms.FormWindowState BasicSetupForm_WindowState { set { this.WindowState = value; } }
        public System.Drawing.Point BasicSetupForm_Location { set { this.Location = value; } }
        public System.Windows.Forms.Panel BasicSetup_Panel { get { return (panel_BasicSetupForm); } }
        public System.Windows.Forms.Label Guidance_Label { get { return label_Guidance; } }
        public System.Windows.Forms.Label UserMessage_Label { get { return label_UserMessage; } }
        public System.Windows.Forms.Timer BasicSetup_Timer { get { return timer_BasicSetup; } }
        public System.Windows.Forms.Timer ExitStateMachine_Timer { get { return timer_ExitStateMachine; } }
        private System.Windows.Forms.Label label_Guidance;
        private System.Windows.Forms.Label label_UserMessage;
        private System.Windows.Forms.Timer timer_ExitStateMachine;
        private System.Windows.Forms.Timer timer_BasicSetup;
        private System.Windows.Forms.Panel panel_BasicSetupForm;
    }
}
