/*
 * Fills the labels of an about-page view and then adds its tab page to a tab control. The
 * constructor binds the presenter and the view to each other, so the view can pass link clicks
 * back to the two click handlers. InitialiseGUI builds the version text from the library's inline
 * version string plus operating system details. It also builds the supported-controller list from
 * a table, and the active customization can replace that list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WelleRel.Views;
using Bratetor.SolriTro;

namespace WelleRel.Presenters
{
    public class AboutPagePresenter
    {
        private readonly I_AboutPageView view;
        private readonly string copyrightString = "Copyright © 2013 - {0} Bratetor Displays Limited. All rights reserved.";
        /// <summary>
        /// Maps each controller name to whether it is shown; only entries set to true appear in the
        /// supported list.
        /// </summary>
        readonly Dictionary<string, bool> CompatibleControllers = new Dictionary<string, bool>
        {
            {"ZXY100-U-OFF-32-[A|B|C]", true},
            {"ZXY100-U-OFF-64-[A|B|C]", true},
            {"ZXY100-U-OFF-128-[A|B|C]", true},
            {"ZXY110-U-OFF-32-A", true},
            {"ZXY110-U-OFF-64-A", true},
            {"ZXY150-U-OFF-64-A", true},
            {"ZXY200-U-OFF-128-[A|B]", true},
            {"ZXY300-U-OFF-256-A", true},
            {"ZXY500-U-OFF-64-A", true},
            {"ZXY500-U-OFF-128-A", true},
            {"ZXY500-U-OFF-256-[A|B]", true},
            {"ZXY500-U-OFF-384-A", false},
            {"ZXYBC1-U-OFF-50-[A|B]", false}
        };
        /// <summary>
        /// Registers itself on the view so that the view's events can call back into this
        /// presenter.
        /// </summary>
        public AboutPagePresenter(I_AboutPageView _view)
        {
            view = _view;
            view.Presenter = this;
        }

        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage)
        {
            // Renames the app and library markers, then the next two lines put a line break before
            // and after each "***" marker.
            string selsaRexVersion = BuildData_SelsaRex.InLineVersion().Replace("App:", "SelsaRex").Replace(" Library: ", "_");

            selsaRexVersion = selsaRexVersion.Replace(" ***", "\r\n ***");
            selsaRexVersion = selsaRexVersion.Replace("*** ", "***\r\n");
            // This customization shows one fixed controller, and the list built below is then not
            // applied.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
                setSupportedControllerString("ZXY200-U-OFF-128-B (PID 0x" + ((UInt16)0x18).ToString("X4") + ")");

            string allCompatible = "";
            string previousCompatible = "";
            // Joins the enabled names with line breaks and adds a blank line when the model prefix
            // before the first '-' changes, except before ZXY200 and ZXY300. For example,
            // ZXY100-U-OFF-128-[A|B|C] is followed by ZXY110-U-OFF-32-A; the prefixes differ, so a
            // blank line separates them.
            foreach (string thisCompatible in CompatibleControllers.Keys)
            {
                if (CompatibleControllers[thisCompatible])
                {
                    if (allCompatible != "")
                    {
                        allCompatible += "\r\n";
                        if ((thisCompatible.Split('-')[0] != previousCompatible) &&
                            (thisCompatible.Split('-')[0] != "ZXY200") &&
                            (thisCompatible.Split('-')[0] != "ZXY300"))
                        {
                            allCompatible += "\r\n";
                        }
                    }
                    allCompatible += thisCompatible;
                }
                // Updated for disabled entries too, so a skipped entry still counts as the
                // previous prefix.
                previousCompatible = thisCompatible.Split('-')[0];
            }
            if (Customizations.thisCustomization != Customizations.CustomizationOptions.EDGE_X_ZXY200)
                setSupportedControllerString(allCompatible);

            // Must run before the appends, because the OS parts are added to this label's text;
            // each part is added only when it is non-empty.
            SetVersionString(selsaRexVersion);
            AppendVersionString("\n");
            if (OSInfo.Name != String.Empty) AppendVersionString(OSInfo.Name);
            if (OSInfo.Edition != String.Empty) AppendVersionString(OSInfo.Edition);
            if (OSInfo.Bits != String.Empty) AppendVersionString(" " + OSInfo.Bits);
            if (OSInfo.ServicePack != String.Empty) AppendVersionString("\nSP: " + OSInfo.ServicePack);
            if (OSInfo.Version != null) AppendVersionString("\n(" + OSInfo.Version + ") ");

            view.Copyright_Label.Text = string.Format(copyrightString, "2024");
            // Runs after the list above has been set, so this text replaces it.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS)
            {
                setSupportedControllerString("ZXY100-U-OFF-[32|64|128]-[A|B|C]\nETC");
            }
            // Added last, after all labels are filled.
            _tabControl.TabPages.Add(_tabPage);
        }

        public void SetVersionString(string _version)
        {
            view.SelsaRexVersion_Label.Text = _version;
        }
        public void AppendVersionString(string _string)
        {
            view.SelsaRexVersion_Label.Text += _string;
        }
        public void SetVersionColour(Color _versionColour) {
            view.SelsaRexVersion_Label.ForeColor = _versionColour;
        }
        public void setSupportedControllerString(string _supportedControllers)
        {
            view.SupportedControllers_Label.Text = _supportedControllers;
        }

        public void OnSupportLink_Clicked()
        {
            // Marked visited before the launch, so the link shows as visited even when starting it
            // fails.
            view.Support_LinkLabel.LinkVisited = true;
            try { Process.Start("http://www.displays.example/support/"); }
            catch (System.ComponentModel.Win32Exception ex) { MessageBox.Show(ex.Message, "Support"); }   // no browser / mail client: the link fails, the program stays
        }
        public void OnEmailLink_Clicked()
        {
            view.Email_LinkLabel.LinkVisited = true;
            try { Process.Start("mailto:support@displays.example"); }
            catch (System.ComponentModel.Win32Exception ex) { MessageBox.Show(ex.Message, "Support"); }   // no browser / mail client: the link fails, the program stays
        }
    }
}
