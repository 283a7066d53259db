namespace WelleRel.Views
{
    partial class AboutPageView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox_About_BratetorLogo = new System.Windows.Forms.PictureBox();
            this.label_About_TM = new System.Windows.Forms.Label();
            this.label_About_SelsaRex = new System.Windows.Forms.Label();
            this.label_About_WindowsEdition = new System.Windows.Forms.Label();
            this.label_About_Copyright = new System.Windows.Forms.Label();
            this.panel_AboutTop = new System.Windows.Forms.Panel();
            this.label_About_ContactDetails = new System.Windows.Forms.Label();
            this.panel_AboutBottom = new System.Windows.Forms.Panel();
            this.label_FaxNumber = new System.Windows.Forms.Label();
            this.label_TelephoneNumber = new System.Windows.Forms.Label();
            this.label_About_Contact = new System.Windows.Forms.Label();
            this.link_label_email = new System.Windows.Forms.LinkLabel();
            this.link_label_support = new System.Windows.Forms.LinkLabel();
            this.label_About_SelsaRexVersion_Show = new System.Windows.Forms.Label();
            this.label_About_SelsaRexVersion = new System.Windows.Forms.Label();
            this.label_About_SupportedControllers_Show = new System.Windows.Forms.Label();
            this.label_About_SupportedControllers = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_About_BratetorLogo)).BeginInit();
            this.panel_AboutTop.SuspendLayout();
            this.panel_AboutBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox_About_BratetorLogo
            // 
            this.pictureBox_About_BratetorLogo.Image = global::DeviceSelector.Properties.Resources.Bratetor_Master_Logo_Black;
            this.pictureBox_About_BratetorLogo.InitialImage = global::DeviceSelector.Properties.Resources.Bratetor_Master_Logo_Black;
            this.pictureBox_About_BratetorLogo.Location = new System.Drawing.Point(22, 5);
            this.pictureBox_About_BratetorLogo.Name = "pictureBox_About_BratetorLogo";
            this.pictureBox_About_BratetorLogo.Size = new System.Drawing.Size(277, 77);
            this.pictureBox_About_BratetorLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox_About_BratetorLogo.TabIndex = 0;
            this.pictureBox_About_BratetorLogo.TabStop = false;
            // 
            // label_About_TM
            // 
            this.label_About_TM.AutoSize = true;
            this.label_About_TM.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_TM.Location = new System.Drawing.Point(684, 13);
            this.label_About_TM.Name = "label_About_TM";
            this.label_About_TM.Size = new System.Drawing.Size(27, 17);
            this.label_About_TM.TabIndex = 17;
            this.label_About_TM.Text = "TM";
            // 
            // label_About_SelsaRex
            // 
            this.label_About_SelsaRex.AutoSize = true;
            this.label_About_SelsaRex.BackColor = System.Drawing.Color.Transparent;
            this.label_About_SelsaRex.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRex.Location = new System.Drawing.Point(574, 16);
            this.label_About_SelsaRex.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label_About_SelsaRex.Name = "label_About_SelsaRex";
            this.label_About_SelsaRex.Size = new System.Drawing.Size(123, 37);
            this.label_About_SelsaRex.TabIndex = 15;
            this.label_About_SelsaRex.Text = "SelsaRex";
            this.label_About_SelsaRex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_About_WindowsEdition
            // 
            this.label_About_WindowsEdition.AutoSize = true;
            this.label_About_WindowsEdition.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_WindowsEdition.Location = new System.Drawing.Point(585, 55);
            this.label_About_WindowsEdition.Name = "label_About_WindowsEdition";
            this.label_About_WindowsEdition.Size = new System.Drawing.Size(105, 17);
            this.label_About_WindowsEdition.TabIndex = 16;
            this.label_About_WindowsEdition.Text = "Windows Edition";
            this.label_About_WindowsEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_Copyright
            // 
            this.label_About_Copyright.AutoSize = true;
            this.label_About_Copyright.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_Copyright.Location = new System.Drawing.Point(35, 357);
            this.label_About_Copyright.Name = "label_About_Copyright";
            this.label_About_Copyright.Size = new System.Drawing.Size(420, 17);
            this.label_About_Copyright.TabIndex = 30;
            this.label_About_Copyright.Text = "Copyright (c) 2013 - 2022 Bratetor Displays Limited. All rights reserved.";
            // 
            // panel_AboutTop
            // 
            this.panel_AboutTop.AutoSize = true;
            this.panel_AboutTop.BackColor = System.Drawing.Color.White;
            this.panel_AboutTop.Controls.Add(this.label_About_TM);
            this.panel_AboutTop.Controls.Add(this.pictureBox_About_BratetorLogo);
            this.panel_AboutTop.Controls.Add(this.label_About_SelsaRex);
            this.panel_AboutTop.Controls.Add(this.label_About_WindowsEdition);
            this.panel_AboutTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_AboutTop.Location = new System.Drawing.Point(0, 0);
            this.panel_AboutTop.Name = "panel_AboutTop";
            this.panel_AboutTop.Size = new System.Drawing.Size(776, 85);
            this.panel_AboutTop.TabIndex = 0;
            // 
            // label_About_ContactDetails
            // 
            this.label_About_ContactDetails.AutoSize = true;
            this.label_About_ContactDetails.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_ContactDetails.Location = new System.Drawing.Point(35, 45);
            this.label_About_ContactDetails.Name = "label_About_ContactDetails";
            this.label_About_ContactDetails.Size = new System.Drawing.Size(152, 102);
            this.label_About_ContactDetails.TabIndex = 28;
            this.label_About_ContactDetails.Text = "Bratetor Displays Limited\r\n1 Example Road\r\nExampletown\r\nExample County\r\nAB1 2" +
    "CD\r\nUnited Kingdom";
            // 
            // panel_AboutBottom
            // 
            this.panel_AboutBottom.AutoSize = true;
            this.panel_AboutBottom.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel_AboutBottom.Controls.Add(this.label_FaxNumber);
            this.panel_AboutBottom.Controls.Add(this.label_TelephoneNumber);
            this.panel_AboutBottom.Controls.Add(this.label_About_Contact);
            this.panel_AboutBottom.Controls.Add(this.link_label_email);
            this.panel_AboutBottom.Controls.Add(this.link_label_support);
            this.panel_AboutBottom.Controls.Add(this.label_About_SelsaRexVersion_Show);
            this.panel_AboutBottom.Controls.Add(this.label_About_SelsaRexVersion);
            this.panel_AboutBottom.Controls.Add(this.label_About_SupportedControllers_Show);
            this.panel_AboutBottom.Controls.Add(this.label_About_SupportedControllers);
            this.panel_AboutBottom.Controls.Add(this.label_About_Copyright);
            this.panel_AboutBottom.Controls.Add(this.label_About_ContactDetails);
            this.panel_AboutBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_AboutBottom.Location = new System.Drawing.Point(0, 85);
            this.panel_AboutBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panel_AboutBottom.Name = "panel_AboutBottom";
            this.panel_AboutBottom.Size = new System.Drawing.Size(776, 404);
            this.panel_AboutBottom.TabIndex = 0;
            // 
            // label_FaxNumber
            // 
            this.label_FaxNumber.AutoSize = true;
            this.label_FaxNumber.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_FaxNumber.Location = new System.Drawing.Point(35, 181);
            this.label_FaxNumber.Name = "label_FaxNumber";
            this.label_FaxNumber.Size = new System.Drawing.Size(154, 17);
            this.label_FaxNumber.TabIndex = 33;
            this.label_FaxNumber.Text = "Fax: +44(0) 1632 960 001";
            // 
            // label_TelephoneNumber
            // 
            this.label_TelephoneNumber.AutoSize = true;
            this.label_TelephoneNumber.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_TelephoneNumber.Location = new System.Drawing.Point(35, 164);
            this.label_TelephoneNumber.Name = "label_TelephoneNumber";
            this.label_TelephoneNumber.Size = new System.Drawing.Size(151, 17);
            this.label_TelephoneNumber.TabIndex = 32;
            this.label_TelephoneNumber.Text = "Tel: +44(0) 1632 960 000";
            // 
            // label_About_Contact
            // 
            this.label_About_Contact.AutoSize = true;
            this.label_About_Contact.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_Contact.Location = new System.Drawing.Point(34, 21);
            this.label_About_Contact.Name = "label_About_Contact";
            this.label_About_Contact.Size = new System.Drawing.Size(130, 21);
            this.label_About_Contact.TabIndex = 31;
            this.label_About_Contact.Text = "Contact Details:\r\n";
            this.label_About_Contact.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // link_label_email
            // 
            this.link_label_email.AutoSize = true;
            this.link_label_email.Location = new System.Drawing.Point(35, 253);
            this.link_label_email.Name = "link_label_email";
            this.link_label_email.Size = new System.Drawing.Size(119, 13);
            this.link_label_email.TabIndex = 0;
            this.link_label_email.TabStop = true;
            this.link_label_email.Text = "support@vendor.example";
            this.link_label_email.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_label_email_LinkClicked);
            // 
            // link_label_support
            // 
            this.link_label_support.AutoSize = true;
            this.link_label_support.Location = new System.Drawing.Point(35, 223);
            this.link_label_support.Name = "link_label_support";
            this.link_label_support.Size = new System.Drawing.Size(149, 13);
            this.link_label_support.TabIndex = 1;
            this.link_label_support.TabStop = true;
            this.link_label_support.Text = "http://vendor.example/support/";
            this.link_label_support.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_label_support_LinkClicked);
            // 
            // label_About_SelsaRexVersion_Show
            // 
            this.label_About_SelsaRexVersion_Show.AutoSize = true;
            this.label_About_SelsaRexVersion_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRexVersion_Show.Location = new System.Drawing.Point(520, 45);
            this.label_About_SelsaRexVersion_Show.Name = "label_About_SelsaRexVersion_Show";
            this.label_About_SelsaRexVersion_Show.Size = new System.Drawing.Size(114, 17);
            this.label_About_SelsaRexVersion_Show.TabIndex = 25;
            this.label_About_SelsaRexVersion_Show.Text = "Unmarked version";
            this.label_About_SelsaRexVersion_Show.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SelsaRexVersion
            // 
            this.label_About_SelsaRexVersion.AutoSize = true;
            this.label_About_SelsaRexVersion.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRexVersion.Location = new System.Drawing.Point(515, 21);
            this.label_About_SelsaRexVersion.Name = "label_About_SelsaRexVersion";
            this.label_About_SelsaRexVersion.Size = new System.Drawing.Size(145, 21);
            this.label_About_SelsaRexVersion.TabIndex = 18;
            this.label_About_SelsaRexVersion.Text = "SelsaRex Version:";
            this.label_About_SelsaRexVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers_Show
            // 
            this.label_About_SupportedControllers_Show.AutoSize = true;
            this.label_About_SupportedControllers_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SupportedControllers_Show.Location = new System.Drawing.Point(265, 45);
            this.label_About_SupportedControllers_Show.Name = "label_About_SupportedControllers_Show";
            this.label_About_SupportedControllers_Show.Size = new System.Drawing.Size(61, 17);
            this.label_About_SupportedControllers_Show.TabIndex = 14;
            this.label_About_SupportedControllers_Show.Text = "Unknown";
            this.label_About_SupportedControllers_Show.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers
            // 
            this.label_About_SupportedControllers.AutoSize = true;
            this.label_About_SupportedControllers.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SupportedControllers.Location = new System.Drawing.Point(260, 21);
            this.label_About_SupportedControllers.Name = "label_About_SupportedControllers";
            this.label_About_SupportedControllers.Size = new System.Drawing.Size(182, 21);
            this.label_About_SupportedControllers.TabIndex = 15;
            this.label_About_SupportedControllers.Text = "Supported Controllers:";
            this.label_About_SupportedControllers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AboutPageView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel_AboutBottom);
            this.Controls.Add(this.panel_AboutTop);
            this.Name = "AboutPageView";
            this.Size = new System.Drawing.Size(776, 489);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_About_BratetorLogo)).EndInit();
            this.panel_AboutTop.ResumeLayout(false);
            this.panel_AboutTop.PerformLayout();
            this.panel_AboutBottom.ResumeLayout(false);
            this.panel_AboutBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.PictureBox pictureBox_About_BratetorLogo;
        private System.Windows.Forms.Label label_About_TM;
        private System.Windows.Forms.Label label_About_SelsaRex;
        private System.Windows.Forms.Label label_About_WindowsEdition;
        private System.Windows.Forms.Label label_About_Copyright;
        private System.Windows.Forms.Panel panel_AboutTop;
        private System.Windows.Forms.Label label_About_ContactDetails;
        private System.Windows.Forms.Panel panel_AboutBottom;
        private System.Windows.Forms.Label label_About_SupportedControllers;
        private System.Windows.Forms.Label label_About_SupportedControllers_Show;
        private System.Windows.Forms.Label label_About_SelsaRexVersion;
        private System.Windows.Forms.Label label_About_SelsaRexVersion_Show;
        private System.Windows.Forms.LinkLabel link_label_email;
        private System.Windows.Forms.LinkLabel link_label_support;
        private System.Windows.Forms.Label label_About_Contact;
        private System.Windows.Forms.Label label_FaxNumber;
        private System.Windows.Forms.Label label_TelephoneNumber;
    }
}
