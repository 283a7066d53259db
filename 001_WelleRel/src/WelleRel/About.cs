/*
 * Builds one "About" tab page, once per process, from a white top panel and a light grey bottom
 * panel filled with fixed labels, a picture and two link labels. The static constructor creates
 * and places every control before any member of the class is first used. Callers take the finished
 * page from GetTabPage and may overwrite the shown version text through SetVersionString, in
 * either order. Clicking either link marks it as visited and passes an address to the Windows
 * shell, which opens it with the default browser or mail program.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelleRel
{
    /// <summary>
    /// Static, so every caller gets the same controls; the one page can belong to only one parent
    /// control at a time.
    /// </summary>
    public static class About
    {
        #region Global

        /// <summary>
        /// The single page that every GetTabPage call returns; the constructor builds it and
        /// nothing replaces it afterwards.
        /// </summary>
        static TabPage tabPage;

        /// <summary>
        /// The top panel is docked to the top edge and the bottom panel fills what is left, so only
        /// the top panel's height is fixed.
        /// </summary>
        static Panel panel_AboutTop;
        static Panel panel_AboutBottom;

        #endregion

        #region Top Panel

        /// <summary>
        /// Heading area: the logo picture and the product title with its two smaller captions.
        /// </summary>
        static PictureBox pictureBox_About_BratetorLogo;
        static Label label_About_TM;
        static Label label_About_WindowsEdition;
        static Label label_About_SelsaRex;

        #endregion

        #region Bottom Panel

        /// <summary>
        /// Body area: section headings, the text blocks under them and the two clickable links.
        /// </summary>
        static Label label_About_Copyright;
        static Label label_About_ContactDetails_Show;
        static Label label_SelsaRexVersion_About;

        static Label label_About_ContactDetails;
        static Label label_About_SelsaRexVersion;
        static Label label_About_SupportedControllers;
        static Label label_About_SupportedControllers_Show;

        /// <summary>
        /// Kept as fields so the click handlers can mark the clicked link as visited.
        /// </summary>
        static LinkLabel link_label_support;
        static LinkLabel link_label_email;



        #endregion

        /// <summary>
        /// Replaces the whole version text shown under the version heading. The label sizes itself
        /// to the text, so a longer string widens it rather than being clipped. Calling this first
        /// runs the static constructor, so the label always exists by the time it is set.
        /// </summary>
        public static void SetVersionString(string s)
        {
            label_SelsaRexVersion_About.Text = s;
        }

        /// <summary>
        /// Runs once, before the first use of GetTabPage or SetVersionString, so the layout below
        /// is already complete when callers reach the page.
        /// </summary>
        static About()
        {
            #region Global

            tabPage = new TabPage();

            panel_AboutTop = new Panel();
            panel_AboutBottom = new Panel();
            
            #endregion

            #region Top Panel

            pictureBox_About_BratetorLogo = new PictureBox();
            // Suspends layout on the page and both panels so the many position and size changes
            // below do not each trigger a layout pass.
            tabPage.SuspendLayout();
            panel_AboutBottom.SuspendLayout();
            panel_AboutTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox_About_BratetorLogo)).BeginInit();      
            // The logo comes from the project's embedded resources, not from a file on disk.
            pictureBox_About_BratetorLogo.Image = DeviceSelector.Properties.Resources.Bratetor_Master_Logo_Black;
            pictureBox_About_BratetorLogo.Location = new System.Drawing.Point(22, 9);
            pictureBox_About_BratetorLogo.Name = "pictureBox_About_BratetorLogo";
            pictureBox_About_BratetorLogo.Size = new System.Drawing.Size(277, 77);
            // AutoSize mode resizes the picture box to the image's own dimensions, so the 277 by
            // 77 size set above only holds until the image is measured.
            pictureBox_About_BratetorLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            pictureBox_About_BratetorLogo.TabIndex = 0;
            pictureBox_About_BratetorLogo.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(pictureBox_About_BratetorLogo)).EndInit();


     
            label_About_TM = new Label();
            // With AutoSize on, the label measures its text and font and replaces the Size set a
            // few lines below; the same holds for every other fixed label here.
            label_About_TM.AutoSize = true;
            label_About_TM.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_TM.Location = new System.Drawing.Point(684, 28);
            label_About_TM.Name = "label_About_TM";
            label_About_TM.Size = new System.Drawing.Size(27, 17);
            label_About_TM.TabIndex = 17;
            label_About_TM.Text = "TM";

            label_About_WindowsEdition = new Label();
            label_About_WindowsEdition.AutoSize = true;
            label_About_WindowsEdition.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_WindowsEdition.Location = new System.Drawing.Point(585, 67);
            label_About_WindowsEdition.Name = "label_About_WindowsEdition";
            label_About_WindowsEdition.Size = new System.Drawing.Size(105, 17);
            label_About_WindowsEdition.TabIndex = 16;
            label_About_WindowsEdition.Text = "Windows Edition";
            label_About_WindowsEdition.TextAlign = ContentAlignment.MiddleLeft;

            label_About_SelsaRex = new Label();
            label_About_SelsaRex.AutoSize = true;
            label_About_SelsaRex.Font = new System.Drawing.Font("Segoe UI", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SelsaRex.Location = new System.Drawing.Point(574, 28);
            label_About_SelsaRex.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            label_About_SelsaRex.Name = "label_About_SelsaRex";
            label_About_SelsaRex.Size = new System.Drawing.Size(123, 37);
            label_About_SelsaRex.TabIndex = 15;
            label_About_SelsaRex.Text = "SelsaRex";
            label_About_SelsaRex.TextAlign = ContentAlignment.MiddleRight;

            // All four heading controls use absolute positions inside this panel, so moving one
            // does not shift the others.
            panel_AboutTop.BackColor = Color.White;
            panel_AboutTop.Controls.Add(label_About_TM);
            panel_AboutTop.Controls.Add(label_About_WindowsEdition);
            panel_AboutTop.Controls.Add(pictureBox_About_BratetorLogo);
            panel_AboutTop.Controls.Add(label_About_SelsaRex);
            // The 94-pixel height is all that matters once docked; the width follows the page.
            panel_AboutTop.Dock = DockStyle.Top;
            panel_AboutTop.Location = new Point(3, 3);
            panel_AboutTop.Name = "panel_AboutTop";
            panel_AboutTop.Size = new System.Drawing.Size(770, 94);
            panel_AboutBottom.TabStop = false;

            #endregion

            #region Bottom Panel
            label_About_Copyright = new Label();
            label_About_Copyright.AutoSize = true;
            label_About_Copyright.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_Copyright.Location = new System.Drawing.Point(39, 350);
            label_About_Copyright.Name = "label_About_Copyright";
            label_About_Copyright.Size = new System.Drawing.Size(379, 17);
            label_About_Copyright.TabIndex = 30;
            label_About_Copyright.Text = "Copyright (c) 2013 - 2022 Bratetor Displays Limited. All rights reserved.";

            label_About_ContactDetails_Show = new Label();
            label_About_ContactDetails_Show.AutoSize = true;
            label_About_ContactDetails_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_ContactDetails_Show.Location = new System.Drawing.Point(35, 45);
            label_About_ContactDetails_Show.Name = "label_About_ContactDetails_Show";
            label_About_ContactDetails_Show.Size = new System.Drawing.Size(203, 204);
            label_About_ContactDetails_Show.TabIndex = 28;
            label_About_ContactDetails_Show.Text = "Bratetor Displays Limited\r\n1 Example Road\r\nExampletown\r\nExample County\r\nEX1 2AB\r\nUnited Kingdom\r\n\r\nTel: +44(0) 100 000 0000" +
    "\r\nFax: +44(0) 100 000 0001\r\n";

            // No font is set, so the link takes its font from the bottom panel it is added to.
            link_label_support = new LinkLabel();
            link_label_support.Location = new Point(35, 230);
            link_label_support.AutoSize = true;
            // The text is display only; the handler opens its own copy of the address, so changing
            // this text alone changes nothing that opens.
            link_label_support.LinkClicked += new LinkLabelLinkClickedEventHandler(link_label_support_LinkClicked);
            link_label_support.Text = "http://vendor.example/support/";

            link_label_email = new LinkLabel();
            link_label_email.Location = new Point(35, 250);
            link_label_email.AutoSize = true;
            link_label_email.LinkClicked += new LinkLabelLinkClickedEventHandler(email_label_support_LinkClicked);
            link_label_email.Text = "support@vendor.example";

            // The default text stays until SetVersionString is called; nothing else in the class
            // changes it.
            label_SelsaRexVersion_About = new Label();
            label_SelsaRexVersion_About.AutoSize = true;
            label_SelsaRexVersion_About.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_SelsaRexVersion_About.Location = new System.Drawing.Point(520, 45);
            label_SelsaRexVersion_About.Name = "label_SelsaRexVersion_About";
            label_SelsaRexVersion_About.Size = new System.Drawing.Size(105, 34);
            label_SelsaRexVersion_About.TabIndex = 25;
            label_SelsaRexVersion_About.Text = "Unmarked version";
            label_SelsaRexVersion_About.TextAlign = ContentAlignment.MiddleLeft;

            label_About_ContactDetails = new Label();
            label_About_ContactDetails.AutoSize = true;
            label_About_ContactDetails.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_ContactDetails.Location = new System.Drawing.Point(30, 21);
            label_About_ContactDetails.Name = "label_About_ContactDetails";
            label_About_ContactDetails.Size = new System.Drawing.Size(130, 21);
            label_About_ContactDetails.TabIndex = 20;
            label_About_ContactDetails.Text = "Contact Details:";
            label_About_ContactDetails.TextAlign = ContentAlignment.MiddleLeft;

            label_About_SelsaRexVersion = new Label();
            label_About_SelsaRexVersion.AutoSize = true;
            label_About_SelsaRexVersion.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SelsaRexVersion.Location = new System.Drawing.Point(515, 21);
            label_About_SelsaRexVersion.Name = "label_About_SelsaRexVersion";
            label_About_SelsaRexVersion.Size = new System.Drawing.Size(145, 21);
            label_About_SelsaRexVersion.TabIndex = 18;
            label_About_SelsaRexVersion.Text = "SelsaRex Version:";
            label_About_SelsaRexVersion.TextAlign = ContentAlignment.MiddleLeft;

            label_About_SupportedControllers = new Label();
            label_About_SupportedControllers.AutoSize = true;
            label_About_SupportedControllers.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SupportedControllers.Location = new System.Drawing.Point(295, 21);
            label_About_SupportedControllers.Name = "label_About_SupportedControllers";
            label_About_SupportedControllers.Size = new System.Drawing.Size(182, 21);
            label_About_SupportedControllers.TabIndex = 15;
            label_About_SupportedControllers.Text = "Supported Controllers:";
            label_About_SupportedControllers.TextAlign = ContentAlignment.MiddleLeft;

            label_About_SupportedControllers_Show = new Label();
            label_About_SupportedControllers_Show.AutoSize = true;
            label_About_SupportedControllers_Show.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_About_SupportedControllers_Show.Location = new System.Drawing.Point(300, 45);
            label_About_SupportedControllers_Show.Name = "label_About_SupportedControllers_Show";
            label_About_SupportedControllers_Show.Size = new System.Drawing.Size(160, 187);
            label_About_SupportedControllers_Show.TabIndex = 14;
            // The list is static text with blank lines between model families; a model is added or
            // removed by editing this string, and the auto-sizing label grows with it.
            label_About_SupportedControllers_Show.Text = "ZXY100-U-OFF-32-[A|B|C]\r\n" +
                "ZXY100-U-OFF-64-[A|B|C]\r\n" +
                "ZXY100-U-OFF-128-[A|B|C]\r\n" +
                "\r\n" +
                "ZXY110-U-OFF-32-A\r\n" +
                "ZXY110-U-OFF-64-A\r\n" +
                "\r\n" +
                "ZXY150-U-OFF-64-A\r\n" +
                "\r\n" +
                "ZXY200-U-OFF-128-[A|B]\r\n" +
                "ZXY300-U-OFF-256-A\r\n" +
                "\r\n" +
                "ZXY500-U-OFF-64-A\r\n" +
                "ZXY500-U-OFF-128-A\r\n" +
                "ZXY500-U-OFF-256-[A|B]";
            label_About_SupportedControllers_Show.TextAlign = ContentAlignment.MiddleLeft;

            // These controls are placed by absolute coordinates from the panel's top-left corner,
            // not docked.
            panel_AboutBottom.BackColor = Color.WhiteSmoke;
            panel_AboutBottom.Controls.Add(label_About_Copyright);
            panel_AboutBottom.Controls.Add(label_About_ContactDetails_Show);
            panel_AboutBottom.Controls.Add(label_SelsaRexVersion_About);
            panel_AboutBottom.Controls.Add(label_About_ContactDetails);
            panel_AboutBottom.Controls.Add(label_About_SelsaRexVersion);
            panel_AboutBottom.Controls.Add(label_About_SupportedControllers);
            panel_AboutBottom.Controls.Add(label_About_SupportedControllers_Show);
            panel_AboutBottom.Controls.Add(link_label_support);
            panel_AboutBottom.Controls.Add(link_label_email);
            // Fill docking gives this panel whatever remains below the top panel. Its height is
            // 436 minus 94, which is 342.
            panel_AboutBottom.Dock = DockStyle.Fill;
            panel_AboutBottom.Location = new Point(3, 97);
            panel_AboutBottom.Name = "panel_AboutBottom";
            panel_AboutBottom.Size = new System.Drawing.Size(770, 342);
            panel_AboutBottom.TabStop = false;

            #endregion

            #region same stuff

            //Whole tabPage stuff

            tabPage.BackColor = Color.Black;
            // The fill panel is added before the top panel, so it sits in front and is docked
            // last. The top panel claims its strip first and the fill panel takes the rest.
            // Swapping these two Add calls would let the fill panel cover the whole page.
            tabPage.Controls.Add(panel_AboutBottom);
            tabPage.Controls.Add(panel_AboutTop);
            tabPage.Location = new System.Drawing.Point(4, 30);
            tabPage.Name = "tabPage_About";
            tabPage.Padding = new System.Windows.Forms.Padding(3);
            // The 3-pixel padding leaves a 770 by 436 client area, which matches the 770-wide
            // panels. It also leaves a thin black border from the page's back colour.
            tabPage.Size = new System.Drawing.Size(776, 442);
            tabPage.TabIndex = 4;
            tabPage.Text = "About";

            panel_AboutBottom.ResumeLayout(false);
            panel_AboutTop.ResumeLayout(false);
            // Resumes layout on the page without forcing an immediate pass; the docking is applied
            // when the page is next laid out, such as when it is shown.
            tabPage.ResumeLayout(false);
            #endregion
        }
        /// <summary>
        /// Returns the same instance on every call. Adding it to a second tab control moves it out
        /// of the first one.
        /// </summary>
        public static TabPage GetTabPage()
        {
            return tabPage;
        }

        /// <summary>
        /// Raised by the support link; the link's own text is not read, so the address below is
        /// what opens.
        /// </summary>
        private static void link_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Switches the link to its visited colour before opening the page, so the colour
            // changes even when the browser is slow to start.
            link_label_support.LinkVisited = true;

            // Navigate to a URL.
            System.Diagnostics.Process.Start("http://vendor.example/support/");
        }

        private static void email_label_support_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            link_label_email.LinkVisited = true;

            // The mailto: scheme makes the shell open a new message in the default mail program.
            // If no program handles the address, Process.Start throws, and nothing in this handler
            // catches it.
            System.Diagnostics.Process.Start("mailto:support@vendor.example");
        }
    }
}
