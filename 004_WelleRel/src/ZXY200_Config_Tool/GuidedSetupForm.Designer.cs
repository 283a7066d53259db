namespace ZXY200_Config_Tool
{
    partial class GuidedSetupForm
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
            this.panel_GuidedSetup = new System.Windows.Forms.Panel();
            this.label_ExitMessages = new System.Windows.Forms.Label();
            this.label_UserMessages = new System.Windows.Forms.Label();
            this.label_HiddenMessages = new System.Windows.Forms.Label();
            this.timer_ExitStateMachineTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_GuidedSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_GuidedSetup
            // 
            this.panel_GuidedSetup.BackColor = System.Drawing.Color.Transparent;
            this.panel_GuidedSetup.Controls.Add(this.label_ExitMessages);
            this.panel_GuidedSetup.Controls.Add(this.label_UserMessages);
            this.panel_GuidedSetup.Location = new System.Drawing.Point(190, 8);
            this.panel_GuidedSetup.Name = "panel_GuidedSetup";
            this.panel_GuidedSetup.Padding = new System.Windows.Forms.Padding(20);
            this.panel_GuidedSetup.Size = new System.Drawing.Size(600, 300);
            this.panel_GuidedSetup.TabIndex = 0;
            // 
            // label_ExitMessages
            // 
            this.label_ExitMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_ExitMessages.ForeColor = System.Drawing.Color.Blue;
            this.label_ExitMessages.Location = new System.Drawing.Point(200, 270);
            this.label_ExitMessages.Name = "label_ExitMessages";
            this.label_ExitMessages.Size = new System.Drawing.Size(200, 20);
            this.label_ExitMessages.TabIndex = 2;
            this.label_ExitMessages.Text = "Press \"ESC\" key to exit";
            this.label_ExitMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_ExitMessages.Visible = false;
            // 
            // label_UserMessages
            // 
            this.label_UserMessages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_UserMessages.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_UserMessages.Location = new System.Drawing.Point(100, 0);
            this.label_UserMessages.Name = "label_UserMessages";
            this.label_UserMessages.Size = new System.Drawing.Size(400, 200);
            this.label_UserMessages.TabIndex = 0;
            this.label_UserMessages.Text = "label1";
            this.label_UserMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label_HiddenMessages
            // 
            this.label_HiddenMessages.AutoSize = true;
            this.label_HiddenMessages.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_HiddenMessages.ForeColor = System.Drawing.Color.Red;
            this.label_HiddenMessages.Location = new System.Drawing.Point(190, 308);
            this.label_HiddenMessages.Name = "label_HiddenMessages";
            this.label_HiddenMessages.Size = new System.Drawing.Size(280, 31);
            this.label_HiddenMessages.TabIndex = 1;
            this.label_HiddenMessages.Text = "<Hidden Messages>";
            this.label_HiddenMessages.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_HiddenMessages.Visible = false;
            // 
            // GuidedSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this.panel_GuidedSetup);
            this.Controls.Add(this.label_HiddenMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GuidedSetupForm";
            this.Text = "GuidedSetup";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GuidedSetupForm_KeyDown);
            this.panel_GuidedSetup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel_GuidedSetup;
        private System.Windows.Forms.Label label_UserMessages;
        private System.Windows.Forms.Label label_HiddenMessages;
        private System.Windows.Forms.Label label_ExitMessages;
        private System.Windows.Forms.Timer timer_ExitStateMachineTimer;
    }
}
