namespace ZXY200_Config_Tool
{
    partial class ZXY200ConfigForm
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

        private System.Windows.Forms.Button AddButton(string name, string text, int y, System.EventHandler click)
        {
            System.Windows.Forms.Button button = new System.Windows.Forms.Button();
            button.Name = name;
            button.Text = text;
            button.Location = new System.Drawing.Point(24, y);
            button.Size = new System.Drawing.Size(200, 30);
            button.Click += click;
            this.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer_Main = new System.Windows.Forms.Timer(this.components);
            this.label_Status = new System.Windows.Forms.Label();
            this.pictureBox_Logo = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // buttons
            // 
            this.button_GuidedSetup = AddButton("button_GuidedSetup", "&Guided Setup", 80, this.button_GuidedSetup_Click);
            this.button_InstallWizard = AddButton("button_InstallWizard", "&Install Wizard", 120, this.button_InstallWizard_Click);
            this.button_TestSensor = AddButton("button_TestSensor", "&Test Sensor", 160, this.button_TestSensor_Click);
            this.button_SaveSettings = AddButton("button_SaveSettings", "&Save Settings...", 200, this.button_SaveSettings_Click);
            this.button_LoadSettings = AddButton("button_LoadSettings", "&Load Settings...", 240, this.button_LoadSettings_Click);
            // 
            // timer_Main
            // 
            this.timer_Main.Interval = 100;
            this.timer_Main.Enabled = true;
            this.timer_Main.Tick += new System.EventHandler(this.timer_Main_Tick);
            // 
            // label_Status
            // 
            this.label_Status.Location = new System.Drawing.Point(24, 290);
            this.label_Status.Name = "label_Status";
            this.label_Status.Size = new System.Drawing.Size(420, 40);
            // 
            // pictureBox_Logo
            // 
            this.pictureBox_Logo.Image = global::ZXY200_Config_Tool.Properties.Resources.zyLogo;
            this.pictureBox_Logo.Location = new System.Drawing.Point(24, 16);
            this.pictureBox_Logo.Name = "pictureBox_Logo";
            this.pictureBox_Logo.Size = new System.Drawing.Size(200, 50);
            this.pictureBox_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // ZXY200ConfigForm
            // 
            this.ClientSize = new System.Drawing.Size(470, 340);
            this.Controls.Add(this.label_Status);
            this.Controls.Add(this.pictureBox_Logo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ZXY200ConfigForm";
            this.Text = "ZXY200 Config Tool";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ZXY200ConfigForm_FormClosed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timer_Main;
        private System.Windows.Forms.Label label_Status;
        private System.Windows.Forms.PictureBox pictureBox_Logo;
        private System.Windows.Forms.Button button_GuidedSetup;
        private System.Windows.Forms.Button button_InstallWizard;
        private System.Windows.Forms.Button button_TestSensor;
        private System.Windows.Forms.Button button_SaveSettings;
        private System.Windows.Forms.Button button_LoadSettings;
    }
}
