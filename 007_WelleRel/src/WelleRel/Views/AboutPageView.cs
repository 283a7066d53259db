/*
 * A Windows Forms user control lays out the About page as a white header panel docked at the top
 * and a light grey body that fills the rest. It hands the labels holding changeable text to a
 * presenter, and until those labels are set the designer texts such as "Unknown" stay on screen.
 * Clicks on either link go straight to Presenter, so Presenter must be assigned before the page
 * can be used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Models;
using WelleRel.Presenters;
using WelleRel.Properties;

namespace WelleRel.Views
{
    public class AboutPageView : UserControl, I_AboutPageView
    {
        #region designer fields

        private IContainer components;
        private PictureBox pictureBox_About_BratetorLogo;
        private Label label_About_TM;
        private Label label_About_SelsaRex;
        private Label label_About_WindowsEdition;
        private Label label_About_Copyright;
        private Panel panel_AboutTop;
        private Label label_About_ContactDetails;
        private Panel panel_AboutBottom;
        private Label label_About_SupportedControllers;
        private Label label_About_SupportedControllers_Show;
        private Label label_About_SelsaRexVersion;
        private Label label_About_SelsaRexVersion_Show;
        private LinkLabel link_label_email;
        private LinkLabel link_label_support;
        private Label label_About_Contact;
        private Label label_FaxNumber;
        private Label label_TelephoneNumber;

        #endregion

        #region public getters/setters

        public WelleRel.Presenters.AboutPagePresenter Presenter { get; set; }

        /// <summary>
        /// Each getter returns the control itself, not its text, so the caller can change Text or
        /// link settings directly.
        /// </summary>
        public Label SelsaRexVersion_Label { get { return label_About_SelsaRexVersion_Show; } }
        public Label SupportedControllers_Label { get { return label_About_SupportedControllers_Show; } }
        public Label Copyright_Label { get { return label_About_Copyright; } }
        public Label Address_Label { get { return label_About_ContactDetails; } }
        public Label Telephone_Label { get { return label_TelephoneNumber; } }
        public Label Fax_Label { get { return label_FaxNumber; } }
        public LinkLabel Support_LinkLabel { get { return link_label_support; } }
        public LinkLabel Email_LinkLabel { get { return link_label_email; } }

        #endregion

        #region constructor

        public AboutPageView()
        {
            InitializeComponent();
        }

        #endregion

        #region private event handlers

        /// <summary>
        /// Presenter is not checked for null, so clicking either link while it is unset throws.
        /// </summary>
        private void link_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Presenter.OnSupportLink_Clicked();
        }

        private void link_label_email_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Presenter.OnEmailLink_Clicked();
        }

        #endregion

        #region designer

        /// <summary>
        /// Managed components are released only when disposing is true. The base call always runs
        /// so that the child controls are disposed too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout stays suspended while the controls are built. The body panel is added first so
        /// that its Fill docking takes only the space the top panel leaves. AutoScaleMode None
        /// keeps the fixed pixel positions unscaled.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_About_TM = new Label();
            this.label_About_SelsaRex = new Label();
            this.label_About_WindowsEdition = new Label();
            this.label_About_Copyright = new Label();
            this.panel_AboutTop = new Panel();
            this.pictureBox_About_BratetorLogo = new PictureBox();
            this.label_About_ContactDetails = new Label();
            this.panel_AboutBottom = new Panel();
            this.label_FaxNumber = new Label();
            this.label_TelephoneNumber = new Label();
            this.label_About_Contact = new Label();
            this.link_label_email = new LinkLabel();
            this.link_label_support = new LinkLabel();
            this.label_About_SelsaRexVersion_Show = new Label();
            this.label_About_SelsaRexVersion = new Label();
            this.label_About_SupportedControllers_Show = new Label();
            this.label_About_SupportedControllers = new Label();
            this.panel_AboutTop.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox_About_BratetorLogo)).BeginInit();
            this.panel_AboutBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_About_TM
            // 
            this.label_About_TM.AutoSize = true;
            this.label_About_TM.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_TM.Location = new Point(684, 15);
            this.label_About_TM.Name = "label_About_TM";
            this.label_About_TM.Size = new Size(27, 17);
            this.label_About_TM.TabIndex = 17;
            this.label_About_TM.Text = "TM";
            // 
            // label_About_SelsaRex
            // 
            this.label_About_SelsaRex.AutoSize = true;
            this.label_About_SelsaRex.BackColor = Color.Transparent;
            this.label_About_SelsaRex.Font = new Font("Segoe UI", 20.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRex.Location = new Point(574, 18);
            this.label_About_SelsaRex.Margin = new Padding(3, 0, 0, 0);
            this.label_About_SelsaRex.Name = "label_About_SelsaRex";
            this.label_About_SelsaRex.Size = new Size(123, 37);
            this.label_About_SelsaRex.TabIndex = 15;
            this.label_About_SelsaRex.Text = "SelsaRex";
            this.label_About_SelsaRex.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label_About_WindowsEdition
            // 
            this.label_About_WindowsEdition.AutoSize = true;
            this.label_About_WindowsEdition.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_WindowsEdition.Location = new Point(585, 57);
            this.label_About_WindowsEdition.Name = "label_About_WindowsEdition";
            this.label_About_WindowsEdition.Size = new Size(105, 17);
            this.label_About_WindowsEdition.TabIndex = 16;
            this.label_About_WindowsEdition.Text = "Windows Edition";
            this.label_About_WindowsEdition.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_About_Copyright
            // 
            this.label_About_Copyright.AutoSize = true;
            this.label_About_Copyright.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_Copyright.Location = new Point(35, 357);
            this.label_About_Copyright.Name = "label_About_Copyright";
            this.label_About_Copyright.Size = new Size(420, 17);
            this.label_About_Copyright.TabIndex = 30;
            this.label_About_Copyright.Text = "Copyright (c) 2013 - 2022 Bratetor Displays Limited. All rights reserved.";
            // 
            // panel_AboutTop
            // 
            this.panel_AboutTop.AutoSize = true;
            this.panel_AboutTop.BackColor = Color.White;
            this.panel_AboutTop.Controls.Add(this.label_About_TM);
            this.panel_AboutTop.Controls.Add(this.pictureBox_About_BratetorLogo);
            this.panel_AboutTop.Controls.Add(this.label_About_SelsaRex);
            this.panel_AboutTop.Controls.Add(this.label_About_WindowsEdition);
            this.panel_AboutTop.Dock = DockStyle.Top;
            this.panel_AboutTop.Location = new Point(0, 0);
            this.panel_AboutTop.Name = "panel_AboutTop";
            this.panel_AboutTop.Size = new Size(776, 89);
            this.panel_AboutTop.TabIndex = 0;
            // 
            // pictureBox_About_BratetorLogo
            // 
            this.pictureBox_About_BratetorLogo.Image = Resources.Bratetor_Master_Logo_Black;
            this.pictureBox_About_BratetorLogo.InitialImage = Resources.Bratetor_Master_Logo_Black;
            this.pictureBox_About_BratetorLogo.Location = new Point(22, 9);
            this.pictureBox_About_BratetorLogo.Name = "pictureBox_About_BratetorLogo";
            this.pictureBox_About_BratetorLogo.Size = new Size(277, 77);
            this.pictureBox_About_BratetorLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox_About_BratetorLogo.TabIndex = 0;
            this.pictureBox_About_BratetorLogo.TabStop = false;
            // 
            // label_About_ContactDetails
            // 
            this.label_About_ContactDetails.AutoSize = true;
            this.label_About_ContactDetails.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_ContactDetails.Location = new Point(35, 45);
            this.label_About_ContactDetails.Name = "label_About_ContactDetails";
            this.label_About_ContactDetails.Size = new Size(152, 102);
            this.label_About_ContactDetails.TabIndex = 28;
            this.label_About_ContactDetails.Text = "Bratetor Displays Limited\r\n1 Example Road\r\nSampletown\r\nExampleshire\r\nAB1 2CD\r\nUnited Kingdom";
            // 
            // panel_AboutBottom
            // 
            this.panel_AboutBottom.AutoSize = true;
            this.panel_AboutBottom.BackColor = Color.WhiteSmoke;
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
            this.panel_AboutBottom.Dock = DockStyle.Fill;
            this.panel_AboutBottom.Location = new Point(0, 89);
            this.panel_AboutBottom.Margin = new Padding(0);
            this.panel_AboutBottom.Name = "panel_AboutBottom";
            this.panel_AboutBottom.Size = new Size(776, 400);
            this.panel_AboutBottom.TabIndex = 0;
            // 
            // label_FaxNumber
            // 
            this.label_FaxNumber.AutoSize = true;
            this.label_FaxNumber.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_FaxNumber.Location = new Point(35, 181);
            this.label_FaxNumber.Name = "label_FaxNumber";
            this.label_FaxNumber.Size = new Size(154, 17);
            this.label_FaxNumber.TabIndex = 33;
            this.label_FaxNumber.Text = "Fax: +44(0) 100 000 0002";
            // 
            // label_TelephoneNumber
            // 
            this.label_TelephoneNumber.AutoSize = true;
            this.label_TelephoneNumber.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_TelephoneNumber.Location = new Point(35, 164);
            this.label_TelephoneNumber.Name = "label_TelephoneNumber";
            this.label_TelephoneNumber.Size = new Size(151, 17);
            this.label_TelephoneNumber.TabIndex = 32;
            this.label_TelephoneNumber.Text = "Tel: +44(0) 100 000 0001";
            // 
            // label_About_Contact
            // 
            this.label_About_Contact.AutoSize = true;
            this.label_About_Contact.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_Contact.Location = new Point(34, 21);
            this.label_About_Contact.Name = "label_About_Contact";
            this.label_About_Contact.Size = new Size(130, 21);
            this.label_About_Contact.TabIndex = 31;
            this.label_About_Contact.Text = "Contact Details:\r\n";
            this.label_About_Contact.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // link_label_email
            // 
            this.link_label_email.AutoSize = true;
            this.link_label_email.Location = new Point(35, 253);
            this.link_label_email.Name = "link_label_email";
            this.link_label_email.Size = new Size(119, 13);
            this.link_label_email.TabIndex = 1;
            this.link_label_email.TabStop = true;
            this.link_label_email.Text = "support@vendor.example";
            this.link_label_email.LinkClicked += new LinkLabelLinkClickedEventHandler(this.link_label_email_LinkClicked);
            // 
            // link_label_support
            // 
            this.link_label_support.AutoSize = true;
            this.link_label_support.Location = new Point(35, 223);
            this.link_label_support.Name = "link_label_support";
            this.link_label_support.Size = new Size(149, 13);
            this.link_label_support.TabIndex = 0;
            this.link_label_support.TabStop = true;
            this.link_label_support.Text = "http://vendor.example/support/";
            this.link_label_support.LinkClicked += new LinkLabelLinkClickedEventHandler(this.link_label_support_LinkClicked);
            // 
            // label_About_SelsaRexVersion_Show
            // 
            this.label_About_SelsaRexVersion_Show.AutoSize = true;
            this.label_About_SelsaRexVersion_Show.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRexVersion_Show.Location = new Point(520, 45);
            this.label_About_SelsaRexVersion_Show.Name = "label_About_SelsaRexVersion_Show";
            this.label_About_SelsaRexVersion_Show.Size = new Size(114, 17);
            this.label_About_SelsaRexVersion_Show.TabIndex = 25;
            this.label_About_SelsaRexVersion_Show.Text = "Unmarked version";
            this.label_About_SelsaRexVersion_Show.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_About_SelsaRexVersion
            // 
            this.label_About_SelsaRexVersion.AutoSize = true;
            this.label_About_SelsaRexVersion.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SelsaRexVersion.Location = new Point(515, 21);
            this.label_About_SelsaRexVersion.Name = "label_About_SelsaRexVersion";
            this.label_About_SelsaRexVersion.Size = new Size(145, 21);
            this.label_About_SelsaRexVersion.TabIndex = 18;
            this.label_About_SelsaRexVersion.Text = "SelsaRex Version:";
            this.label_About_SelsaRexVersion.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers_Show
            // 
            this.label_About_SupportedControllers_Show.AutoSize = true;
            this.label_About_SupportedControllers_Show.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SupportedControllers_Show.Location = new Point(265, 45);
            this.label_About_SupportedControllers_Show.Name = "label_About_SupportedControllers_Show";
            this.label_About_SupportedControllers_Show.Size = new Size(61, 17);
            this.label_About_SupportedControllers_Show.TabIndex = 14;
            this.label_About_SupportedControllers_Show.Text = "Unknown";
            this.label_About_SupportedControllers_Show.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers
            // 
            this.label_About_SupportedControllers.AutoSize = true;
            this.label_About_SupportedControllers.Font = new Font("Segoe UI", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label_About_SupportedControllers.Location = new Point(260, 21);
            this.label_About_SupportedControllers.Name = "label_About_SupportedControllers";
            this.label_About_SupportedControllers.Size = new Size(182, 21);
            this.label_About_SupportedControllers.TabIndex = 15;
            this.label_About_SupportedControllers.Text = "Supported Controllers:";
            this.label_About_SupportedControllers.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // AboutPageView
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.panel_AboutBottom);
            this.Controls.Add(this.panel_AboutTop);
            this.Name = "AboutPageView";
            this.Size = new Size(776, 489);
            this.panel_AboutTop.ResumeLayout(false);
            this.panel_AboutTop.PerformLayout();
            ((ISupportInitialize)(this.pictureBox_About_BratetorLogo)).EndInit();
            this.panel_AboutBottom.ResumeLayout(false);
            this.panel_AboutBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
