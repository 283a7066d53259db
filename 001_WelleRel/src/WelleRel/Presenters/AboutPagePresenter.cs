using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using WelleRel.Views;

namespace WelleRel.Presenters
{
    /// <summary>
    /// This manages the About view tab which gives the user information about the application.
    /// </summary>
    public class AboutPagePresenter
    {
        #region Attributes

        /// <summary>
        /// The associated view to this presenter.
        /// </summary>
        private readonly I_AboutPageView view;

        /// <summary>
        /// Copyright string - has a placeholder {0} for the date.
        /// </summary>
        private readonly string copyrightString = "Copyright © 2013 - {0} Bratetor Displays Limited. All rights reserved.";

        /// <summary>
        /// List of controllers that SelsaRex can be used with - bool = compatbile or not
        /// </summary>
        private readonly Dictionary<string, bool> CompatibleControllers = new Dictionary<string, bool>

        {
            // Single Expansion Boards
            {"ZXY100-U-OFF-32-[A|B|C]", true},
            {"ZXY100-U-OFF-64-[A|B|C]", true},
            {"ZXY100-U-OFF-128-[A|B|C]", true},

            // Single Expansion Boards (Limited)
            {"ZXY110-U-OFF-32-A", true},
            {"ZXY110-U-OFF-64-A", true},

            // Single Expansion Boards (Z Goes To 150)
            {"ZXY150-U-OFF-64-A", true},

            // Dual Expansion Boards
            {"ZXY200-U-OFF-128-[A|B]", true},

            // Quad Expansion Boards
            {"ZXY300-U-OFF-256-A", true},

            // Quad Expansion Boards (Limited)
            {"ZXY500-U-OFF-64-A", true},
            {"ZXY500-U-OFF-128-A", true},

            // Quad Expansion Boards (Z Goes To 11)
            {"ZXY500-U-OFF-256-[A|B]", true},
            {"ZXY500-U-OFF-384-A", false},

            // Board Card Expansion Board (Legacy)
            {"ZXYBC1-U-OFF-50-[A|B]", false},
        };
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor method that presenter objects have to inherit.
        /// </summary>
        /// <param name="_view">The attribute to be associated with this Presenter.</param>
        public AboutPagePresenter(I_AboutPageView _view)
        {
            view = _view;
            // Without this back-reference the view's link handlers would have no presenter to
            // call.
            view.Presenter = this;
        }
        #endregion

        #region User Events Functions

        /// <summary>
        /// Updates the version borad information and switches to it
        /// </summary>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage)
        {
            // Renames the prefixes, so an input such as "App: 1.2 Library: 3.4" becomes "SelsaRex
            // 1.2_3.4".
            string versionString = BuildData_SelsaRex.InLineVersion().Replace("App:", "SelsaRex").Replace(" Library: ", "_");
            // Each "***" marker ends up on its own line: "a *** b" first becomes "a\r\n *** b" and
            // then "a\r\n ***\r\nb".
            versionString = versionString.Replace(" ***", "\r\n ***") // Windows version is now different, so change where we put the line break
                                         .Replace("*** ", "***\r\n");


            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                setSupportedControllerString("ZXY200-U-OFF-128-B (PID 0x" + ((ushort)0x0018).ToString("X4") + ")");// Highlight single supported one
            }

            // Update the supported controllers
            string str = "";
            // Holds the text before the first hyphen of the previous key. It is updated for every
            // key, listed or not.
            string prefix = "";
            // The blank-line grouping depends on the order in which Keys yields the entries.
            foreach (string Key in CompatibleControllers.Keys)
            {
                // Only entries marked true are shown; false entries are skipped but still move
                // prefix on.
                if (CompatibleControllers[Key])
                {
                    // The first listed key gets no leading break, so the list never starts with an
                    // empty line.
                    if (str != "")
                    {
                        str += "\r\n";
                        // A change of model family adds a blank line, but ZXY200 and ZXY300 stay
                        // directly below the previous line. For example, ZXY150 after ZXY110 gets
                        // a blank line, ZXY200 after ZXY150 does not, and ZXY500 after ZXY300
                        // does.
                        if ((Key.Split('-')[0] != prefix) && (Key.Split('-')[0] != "ZXY200") && (Key.Split('-')[0] != "ZXY300"))
                            str += "\r\n";
                    }

                    str += Key;
                }
                prefix = Key.Split('-')[0];
            }

            // Replaces whatever text the label held with the list just built (EDGE_X keeps its single entry).
            if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200)
                setSupportedControllerString(str);

            // Windows Data
            SetVersionString(versionString);
            // Separates the version text from the operating system lines that follow.
            AppendVersionString("\n");

            // Each operating system field is added only when it is non-empty. Name and Edition are
            // joined with no separator, and Bits is given a leading space.
            if (OSInfo.Name != "")
            {
                AppendVersionString(OSInfo.Name);
            }

            if (OSInfo.Edition != "")
            {
                AppendVersionString(OSInfo.Edition);
            }

            if (OSInfo.Bits != "")
            {
                AppendVersionString(" "+OSInfo.Bits);
            }

            if (OSInfo.ServicePack != "")
            {
                AppendVersionString("\nSP: "+ OSInfo.ServicePack);
            }

            // Version is checked for null instead of an empty string because it is formatted with
            // ToString.
            if (OSInfo.Version != null)
            {
                AppendVersionString("\n("+OSInfo.Version?.ToString()+") ");
            }
            


            // Update the copyright date.
            view.Copyright_Label.Text = string.Format(copyrightString, "2024");


            // This runs after the list is built, so for this customization the single pattern
            // replaces the dictionary list.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS)
            {
                setSupportedControllerString("ZXY100-U-OFF-[32|64|128]-[A|B|C]\nETC");
            }

            // The page is added last so that it first appears with all labels already filled in.
            _tabControl.TabPages.Add(_tabPage);
            
        }



        /// <summary>
        /// Updates the version string shown at the bottom.
        /// </summary>
        /// <param name="_version">The version string to show in the view</param>
        public void SetVersionString(string _version)
        {
            view.SelsaRexVersion_Label.Text = _version;
        }

        /// <summary>
        /// Appends the passed string to any existing version
        /// </summary>
        /// <param name="_string">The text to append to the version shown in the view</param>
        public void AppendVersionString(string _string)
        {
            // Concatenates onto the current text, so each call without a prior SetVersionString
            // keeps growing the label.
            view.SelsaRexVersion_Label.Text += _string;
        }

        /// <summary>
        /// Change the colour of the version string
        /// </summary>
        /// <param name="_versionColour">The colour to change the version string to.</param>
        public void SetVersionColour(Color _versionColour)
        {
            view.SelsaRexVersion_Label.ForeColor = _versionColour;
        }

        /// <summary>
        /// Sets the list of supported controllers.
        /// </summary>
        /// <param name="_supportedControllers">The list of supported controllers to show in the view.</param>
        public void setSupportedControllerString(string _supportedControllers)
        {
            view.SupportedControllers_Label.Text = _supportedControllers;
        }

        /// <summary>
        /// Called when the user clicks on the support link.
        /// Opens the URL in the default browser window.
        /// </summary>
        public void OnSupportLink_Clicked()
        {
            // Switches the link to its visited colour before the page is opened.
            view.Support_LinkLabel.LinkVisited = true;
            // Process.Start with a URL passes it to the shell, which opens the default browser; with none the link fails, the program stays.
            try { Process.Start(@"http://vendor.example/support/"); }
            catch (System.ComponentModel.Win32Exception ex) { MessageBox.Show(ex.Message, "Support"); }
        }


        /// <summary>
        /// Called when the user clicks on the email link.
        /// Opens the default email client.
        /// </summary>
        public void OnEmailLink_Clicked()
        {
            view.Email_LinkLabel.LinkVisited = true;
            // The mailto scheme is handled by the shell, which opens the default e-mail client; with none the link fails, the program stays.
            try { Process.Start(@"mailto:support@vendor.example"); }
            catch (System.ComponentModel.Win32Exception ex) { MessageBox.Show(ex.Message, "Support"); }
        }
        #endregion
    }
}
