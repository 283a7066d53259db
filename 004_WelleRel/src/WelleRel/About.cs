/*
 * Builds a single "About" tab page once, in the static constructor: a white top panel docked to
 * the top holds the logo and title labels, and a light grey bottom panel fills the rest with
 * contact, version, supported-controller and link labels. Callers fetch the page through
 * GetTabPage and change the version label (set, append, colour) and the supported-controller text
 * through the static setters. Because any first use of the class runs the static constructor, the
 * labels exist before any setter writes to them. Clicking either link marks it visited and passes
 * an address to the shell through Process.Start.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Bratetor.SolriTro;

namespace WelleRel
{
    public static class About
    {
        #region Private fields

        /// <summary>
        /// The one tab page shared by every caller; the static constructor creates it and nothing
        /// replaces it afterwards.
        /// </summary>
        static TabPage tabPage = null;

        /// <summary>
        /// The top panel is docked to the top and the bottom panel fills whatever space is left
        /// (see the docking order at the end of the constructor).
        /// </summary>
        static Panel panel_AboutTop;
        static Panel panel_AboutBottom;

        static PictureBox pictureBox_About_BratetorLogo;
        static Label label_About_TM;
        static Label label_About_WindowsEdition;
        static Label label_About_SelsaRex;

        static Label label_About_Copyright;

        static Label label_About_ContactDetails_Show;

        /// <summary>
        /// The value label that SetVersionString, AppendVersionString and SetVersionColour write
        /// to; label_About_SelsaRexVersion below is only its bold heading.
        /// </summary>
        static Label label_SelsaRexVersion_About;

        static Label label_About_ContactDetails;
        static Label label_About_SelsaRexVersion;

        static Label label_About_SupportedControllers;
        static Label label_About_SupportedControllers_Show;

        static LinkLabel link_label_support;
        static LinkLabel link_label_email;

        /// <summary>
        /// X position of the middle column in the bottom panel. The supported-controllers heading
        /// sits at this x and its text sits 5 pixels further right, so changing this one value
        /// moves both together.
        /// </summary>
        static int centreColumnX = 260;
        #endregion

        /// <summary>
        /// Replaces the whole version text, including the "Unmarked version" placeholder set in the
        /// constructor.
        /// </summary>
        public static void SetVersionString(String s)
        {
            label_SelsaRexVersion_About.Text = s;
        }

        /// <summary>
        /// Adds to whatever the label already shows. If SetVersionString was never called, the text
        /// lands after the placeholder. Example: SetVersionString("1.2") followed by
        /// AppendVersionString(" beta") leaves "1.2 beta".
        /// </summary>
        public static void AppendVersionString(String s)
        {
            label_SelsaRexVersion_About.Text += s;
        }

        /// <summary>
        /// The colour stays until the next call; the text setters do not reset it.
        /// </summary>
        public static void SetVersionColour(Color c)
        {
            label_SelsaRexVersion_About.ForeColor = c;
        }

        /// <summary>
        /// Runs once, before the first access to any static member, so every field used by the
        /// public methods is assigned here.
        /// </summary>
        static About()
        {

            tabPage = new System.Windows.Forms.TabPage();
            panel_AboutTop = new Panel();
            panel_AboutBottom = new Panel();
            pictureBox_About_BratetorLogo = new System.Windows.Forms.PictureBox();
            link_label_support = new LinkLabel();
            // Layout is suspended on the tab page and both panels so that adding controls and
            // setting sizes does not relayout repeatedly; the matching ResumeLayout calls come at
            // the end of the constructor.
            tabPage.SuspendLayout();
            panel_AboutBottom.SuspendLayout();
            panel_AboutTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_About_BratetorLogo)).BeginInit();
            // 
            // pictureBox_About_BratetorLogo
            // 
            pictureBox_About_BratetorLogo.Image = WelleRel.Properties.Resources.Bratetor_Master_Logo_Black;
            pictureBox_About_BratetorLogo.Location = new System.Drawing.Point(22, 9);
            pictureBox_About_BratetorLogo.Name = "pictureBox_About_BratetorLogo";
            pictureBox_About_BratetorLogo.Size = new System.Drawing.Size(277, 77);
            // With AutoSize the picture box takes the size of its image, so the Size set just
            // above does not fix its final size.
            pictureBox_About_BratetorLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox_About_BratetorLogo.TabIndex = 0;
            pictureBox_About_BratetorLogo.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(pictureBox_About_BratetorLogo)).EndInit();
            // 
            // label_About_TM
            // 
            label_About_TM = new Label();
            label_About_TM.AutoSize = true;
            label_About_TM.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // Positions in the top panel are absolute pixel coordinates; the TM, edition and title
            // labels are placed by hand beside each other rather than by a layout container.
            label_About_TM.Location = new System.Drawing.Point(684, 28);
            label_About_TM.Name = "label_About_TM";
            label_About_TM.Size = new System.Drawing.Size(27, 17);
            label_About_TM.TabIndex = 17;
            label_About_TM.Text = "TM";
            // 
            // label_About_WindowsEdition
            // 
            label_About_WindowsEdition = new Label();
            label_About_WindowsEdition.AutoSize = true;
            label_About_WindowsEdition.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_WindowsEdition.Location = new System.Drawing.Point(585, 67);
            label_About_WindowsEdition.Name = "label_About_WindowsEdition";
            label_About_WindowsEdition.Size = new System.Drawing.Size(105, 17);
            label_About_WindowsEdition.TabIndex = 16;
            label_About_WindowsEdition.Text = "Windows Edition";
            label_About_WindowsEdition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SelsaRex
            // 
            label_About_SelsaRex = new Label();
            label_About_SelsaRex.AutoSize = true;
            label_About_SelsaRex.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SelsaRex.Location = new System.Drawing.Point(574, 28);
            label_About_SelsaRex.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            label_About_SelsaRex.Name = "label_About_SelsaRex";
            label_About_SelsaRex.Size = new System.Drawing.Size(123, 37);
            label_About_SelsaRex.TabIndex = 15;
            label_About_SelsaRex.Text = "SelsaRex";
            label_About_SelsaRex.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel_AboutTop
            // 
            panel_AboutTop.BackColor = System.Drawing.Color.White;
            // These four controls make up the 94-pixel-high top strip.
            panel_AboutTop.Controls.Add(label_About_TM);
            panel_AboutTop.Controls.Add(label_About_WindowsEdition);
            panel_AboutTop.Controls.Add(pictureBox_About_BratetorLogo);
            panel_AboutTop.Controls.Add(label_About_SelsaRex);
            panel_AboutTop.Dock = System.Windows.Forms.DockStyle.Top;
            panel_AboutTop.Location = new System.Drawing.Point(3, 3);
            panel_AboutTop.Name = "panel_AboutTop";
            panel_AboutTop.Size = new System.Drawing.Size(770, 94);

            panel_AboutBottom.TabStop = false;
            // 
            // label_About_Copyright
            // 
            label_About_Copyright = new Label();
            label_About_Copyright.AutoSize = true;
            label_About_Copyright.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_Copyright.Location = new System.Drawing.Point(35, 300);
            label_About_Copyright.Name = "label_About_Copyright";
            label_About_Copyright.Size = new System.Drawing.Size(379, 17);
            label_About_Copyright.TabIndex = 30;
            label_About_Copyright.Text = "Copyright (c) 2013 - 2022 Example Touch Co. All rights reserved.";
            // 
            // label_About_ContactDetails_Show
            // 
            label_About_ContactDetails_Show = new Label();
            label_About_ContactDetails_Show.AutoSize = true;
            label_About_ContactDetails_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_ContactDetails_Show.Location = new System.Drawing.Point(35, 45);
            label_About_ContactDetails_Show.Name = "label_About_ContactDetails_Show";
            label_About_ContactDetails_Show.Size = new System.Drawing.Size(203, 204);
            label_About_ContactDetails_Show.TabIndex = 28;
            // The \r\n breaks produce a multi-line block; AutoSize lets the label grow to fit the
            // lines.
            label_About_ContactDetails_Show.Text = "Example Touch Co.\r\n1 Sample Street\r\nSampletown\r\nSample County\r\nAB1 " +
    "2CD\r\nUnited Kingdom\r\n\r\nTel: +44(0) 100 000 0000\r\nFax: +44(0) 100 000 0001\r\n";

            // 
            // link_label_support
            // 
            link_label_support = new LinkLabel();
            link_label_support.Location = new System.Drawing.Point(35, 230);
            link_label_support.AutoSize = true;
            // Both link labels are wired to the static handlers at the end of the class; the
            // handlers do not read the link text.
            link_label_support.LinkClicked += link_label_support_LinkClicked;
            link_label_support.Text = "http://vendor.example/support/";
            // 
            // link_label_email
            // 
            link_label_email = new LinkLabel();
            link_label_email.Location = new System.Drawing.Point(35, 260);
            link_label_email.AutoSize = true;
            link_label_email.LinkClicked += email_label_support_LinkClicked;
            link_label_email.Text = "support@vendor.example";
            // 
            // label_SelsaRexVersion_About
            // 
            label_SelsaRexVersion_About = new Label();
            label_SelsaRexVersion_About.AutoSize = true;
            label_SelsaRexVersion_About.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_SelsaRexVersion_About.Location = new System.Drawing.Point(520, 45);
            label_SelsaRexVersion_About.Name = "label_SelsaRexVersion_About";
            label_SelsaRexVersion_About.Size = new System.Drawing.Size(105, 34);
            label_SelsaRexVersion_About.TabIndex = 25;
            // Placeholder shown until SetVersionString or AppendVersionString changes it.
            label_SelsaRexVersion_About.Text = "Unmarked version";
            label_SelsaRexVersion_About.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_ContactDetails
            // 
            label_About_ContactDetails = new Label();
            label_About_ContactDetails.AutoSize = true;
            label_About_ContactDetails.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_ContactDetails.Location = new System.Drawing.Point(30, 21);
            label_About_ContactDetails.Name = "label_About_ContactDetails";
            label_About_ContactDetails.Size = new System.Drawing.Size(130, 21);
            label_About_ContactDetails.TabIndex = 20;
            label_About_ContactDetails.Text = "Contact Details:";
            label_About_ContactDetails.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SelsaRexVersion
            // 
            label_About_SelsaRexVersion = new Label();
            label_About_SelsaRexVersion.AutoSize = true;
            label_About_SelsaRexVersion.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SelsaRexVersion.Location = new System.Drawing.Point(515, 21);
            label_About_SelsaRexVersion.Name = "label_About_SelsaRexVersion";
            label_About_SelsaRexVersion.Size = new System.Drawing.Size(145, 21);
            label_About_SelsaRexVersion.TabIndex = 18;
            label_About_SelsaRexVersion.Text = "SelsaRex Version:";
            label_About_SelsaRexVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers
            // 
            label_About_SupportedControllers = new Label();
            label_About_SupportedControllers.AutoSize = true;
            label_About_SupportedControllers.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // Uses the shared column x, so this heading and its text below stay aligned.
            label_About_SupportedControllers.Location = new System.Drawing.Point(centreColumnX, 21);
            label_About_SupportedControllers.Name = "label_About_SupportedControllers";
            label_About_SupportedControllers.Size = new System.Drawing.Size(182, 21);
            label_About_SupportedControllers.TabIndex = 15;
            label_About_SupportedControllers.Text = "Supported Controllers:";
            label_About_SupportedControllers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_About_SupportedControllers_Show
            // 
            label_About_SupportedControllers_Show = new Label();
            label_About_SupportedControllers_Show.AutoSize = true;
            label_About_SupportedControllers_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SupportedControllers_Show.Location = new System.Drawing.Point(centreColumnX + 5, 45);
            label_About_SupportedControllers_Show.Name = "label_About_SupportedControllers_Show";
            label_About_SupportedControllers_Show.Size = new System.Drawing.Size(160, 187);
            label_About_SupportedControllers_Show.TabIndex = 14;
            // Placeholder shown until setSupportedControllerString replaces it.
            label_About_SupportedControllers_Show.Text = "UnKnown";
            label_About_SupportedControllers_Show.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel_AboutBottom
            // 
            panel_AboutBottom.BackColor = System.Drawing.Color.WhiteSmoke;
            // Every label in the bottom area is a direct child of this panel, so their Locations
            // are relative to it, not to the tab page.
            panel_AboutBottom.Controls.Add(label_About_Copyright);
            panel_AboutBottom.Controls.Add(label_About_ContactDetails_Show);
            panel_AboutBottom.Controls.Add(label_SelsaRexVersion_About);
            panel_AboutBottom.Controls.Add(label_About_ContactDetails);
            panel_AboutBottom.Controls.Add(label_About_SelsaRexVersion);
            panel_AboutBottom.Controls.Add(label_About_SupportedControllers);
            panel_AboutBottom.Controls.Add(label_About_SupportedControllers_Show);
            panel_AboutBottom.Controls.Add(link_label_support);
            panel_AboutBottom.Controls.Add(link_label_email);
            panel_AboutBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            panel_AboutBottom.Location = new System.Drawing.Point(3, 97);
            panel_AboutBottom.Name = "panel_AboutBottom";
            // Height worked from the tab page: 442 minus 3 + 3 padding gives 436, and 436 minus
            // the 94-pixel top panel gives 342. This matches the Location y of 97 = 3 + 94.
            panel_AboutBottom.Size = new System.Drawing.Size(770, 342);
            panel_AboutBottom.TabStop = false;
            // 
            // tabPage
            // 
            tabPage.BackColor = System.Drawing.Color.Black;
            // The fill panel is added before the top panel. WinForms docks the children starting
            // from the last one added, so the top panel claims its strip first and the fill panel
            // takes the remainder. Swapping these two lines would let the fill panel take the
            // whole page.
            tabPage.Controls.Add(panel_AboutBottom);
            tabPage.Controls.Add(panel_AboutTop);
            tabPage.Location = new System.Drawing.Point(4, 30);
            tabPage.Name = "tabPage_About";
            // The 3-pixel padding is why both panels start at x = 3.
            tabPage.Padding = new System.Windows.Forms.Padding(3);
            tabPage.Size = new System.Drawing.Size(776, 442);
            tabPage.TabIndex = 4;
            tabPage.Text = "About";

            // ResumeLayout(false) followed by PerformLayout applies the deferred layout in a
            // single pass per panel.
            panel_AboutBottom.ResumeLayout(false);
            panel_AboutBottom.PerformLayout();
            panel_AboutTop.ResumeLayout(false);
            panel_AboutTop.PerformLayout();
            tabPage.ResumeLayout(false);
        }

        /// <summary>
        /// Returns the same instance on every call. A WinForms control can have only one parent, so
        /// adding it to a second container moves it there.
        /// </summary>
        public static TabPage GetTabPage()
        {
            return tabPage;
        }

        /// <summary>
        /// Replaces the "UnKnown" placeholder in the middle column; the AutoSize label grows to fit
        /// multi-line text.
        /// </summary>
        public static void setSupportedControllerString(String s)
        {
            label_About_SupportedControllers_Show.Text = s;
        }

        /// <summary>
        /// Marks the link visited so it is drawn in the visited colour, then opens the address
        /// through the shell.
        /// </summary>
        private static void link_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            link_label_support.LinkVisited = true;
            // The address is written here separately from the link's Text, so changing one does
            // not change the other.
            System.Diagnostics.Process.Start("http://vendor.example/support/");
        }

        private static void email_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Same pattern as the support link, but the mailto: scheme makes the shell open a mail
            // handler.
            link_label_email.LinkVisited = true;
            System.Diagnostics.Process.Start("mailto:support@vendor.example");
        }
    }
}
