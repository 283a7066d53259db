namespace WelleRel.Views
{
    partial class IntegrationTestsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel_Centre = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.finished_Label = new System.Windows.Forms.Label();
            this.exitStateMachineTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_Form = new System.Windows.Forms.Panel();
            this.integrationTestsTimer = new System.Windows.Forms.Timer(this.components);
            this.panel_Centre.SuspendLayout();
            this.panel_Form.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Centre
            // 
            this.panel_Centre.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Centre.Controls.Add(this.label1);
            this.panel_Centre.Controls.Add(this.finished_Label);
            this.panel_Centre.ForeColor = System.Drawing.Color.Blue;
            this.panel_Centre.Location = new System.Drawing.Point(29, 13);
            this.panel_Centre.Margin = new System.Windows.Forms.Padding(4);
            this.panel_Centre.Name = "panel_Centre";
            this.panel_Centre.Size = new System.Drawing.Size(933, 578);
            this.panel_Centre.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(122, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(687, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Integration Tests in progress...  *DO NOT TOUCH THE SENSOR*";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // finished_Label
            // 
            this.finished_Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.finished_Label.Location = new System.Drawing.Point(132, 553);
            this.finished_Label.Name = "finished_Label";
            this.finished_Label.Size = new System.Drawing.Size(667, 25);
            this.finished_Label.TabIndex = 103;
            this.finished_Label.Text = "allDone";
            this.finished_Label.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panel_Form
            // 
            this.panel_Form.Controls.Add(this.panel_Centre);
            this.panel_Form.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Form.Location = new System.Drawing.Point(0, 0);
            this.panel_Form.Name = "panel_Form";
            this.panel_Form.Size = new System.Drawing.Size(1008, 729);
            this.panel_Form.TabIndex = 1;
            this.panel_Form.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel_Form_MouseClick);
            // 
            // integrationTestsTimer
            // 
            this.integrationTestsTimer.Interval = 200;
            this.integrationTestsTimer.Tick += new System.EventHandler(this.integrationTestsTimer_Tick);
            // 
            // IntegrationTestsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.Controls.Add(this.panel_Form);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "IntegrationTestsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SelsaRex - Integration Tests. Press ESC to exit.";
            this.Load += new System.EventHandler(this.IntegrationTestsForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IntegrationTestsForm_KeyDown);
            this.panel_Centre.ResumeLayout(false);
            this.panel_Form.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_Centre;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label finished_Label;
        private System.Windows.Forms.Timer exitStateMachineTimer;
        private System.Windows.Forms.Panel panel_Form;
        private System.Windows.Forms.Timer integrationTestsTimer;
    }
}
