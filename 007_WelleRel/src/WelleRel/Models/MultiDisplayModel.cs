/*
 * Builds one borderless, full-size identification form for each screen, listing its device name,
 * size and rotation, desktop position, primary or secondary role, a long description from
 * MultiDisplaySetup.displayList, and the touch controllers RalviLix reports for that display.
 * Helper methods pass results through fields: SetDisplayNameStrings fills the name strings that
 * GetLongName and the controller lookup read later in the same pass, and the controller helpers
 * fill controllerName and controllerData just before each label is built. A key press or mouse
 * click on any form sets ScreenIdentDone.
 */
namespace WelleRel.Models
{
    using Models;
    using System;
    using System.Drawing;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Bratetor.SolriTro;

    public class MultiDisplayModel : I_MultiDisplayModel
    {
        #region Fields

        private bool enableMultiDisplay = true;
        /// <summary>
        /// Filled by SetDisplayNameStrings for the screen being processed, and reset to empty
        /// first, so a screen with no matching entry does not inherit the previous screen's
        /// strings.
        /// </summary>
        private string displayIDString = "";
        private string screenNameString = "";
        private string deviceNameString = "";
        /// <summary>
        /// Scratch results written by GetConnectedControllersName and
        /// GetConnectedControllersDetails and read straight after each call.
        /// </summary>
        private LabelDetailsContainer controllerName;
        private LabelDetailsContainer controllerData;
        /// <summary>
        /// Set by either identification handler; nothing in this class sets it back to false, so it
        /// stays true until cleared through ScreenIdentDone.
        /// </summary>
        private bool screenIdent_done;

        private bool bIdentifyDisplaysVisible;

        #endregion

        #region Properties

        public bool EnableMultiDisplay
        {
            get { return enableMultiDisplay; }
            set { enableMultiDisplay = value; }
        }
        public bool IdentifyDisplaysVisible
        {
            get { return bIdentifyDisplaysVisible; }
            set { bIdentifyDisplaysVisible = value; }
        }
        public bool ScreenIdentDone
        {
            get { return screenIdent_done; }
            set { screenIdent_done = value; }
        }

        #endregion

        #region Constructor

        public MultiDisplayModel()
        {

        }

        #endregion



        /// <summary>
        /// Carries a label's text and font from a helper back to the form-building loop.
        /// </summary>
        public struct LabelDetailsContainer
        {
            public string labelText;
            public System.Drawing.Font labelFont;
        }

        #region Public methods

        // Generate a list of Forms, one for each display that connects to a touchscreen controller
        public Form[] GenerateDisplayIdentificationForms()
        {
            // Sized to the screen count, with one form per screen whether or not a controller is
            // attached to it.
            Form[] forms = new Form[Screen.AllScreens.Length];
            int loop_counter = 0;

            foreach (Screen screen in Screen.AllScreens)
            {
                // Set the initial x/y position, sizes and config
                int xPos = 40, yPos = 40, yPosOffset = 20, yDisplacement = 60;
                int fontSize = 16;
                string trimmedDevName;

                forms[loop_counter] = new Form
                {
                    FormBorderStyle = FormBorderStyle.None,
                    WindowState = FormWindowState.Normal,
                    StartPosition = FormStartPosition.Manual,
                    Location = screen.Bounds.Location,
                    Size = screen.Bounds.Size
                };

                // Drops the first four characters of the device name, so a name of the form
                // \\.\DISPLAY1 becomes DISPLAY1; a name shorter than four characters would throw
                // here.
                trimmedDevName = screen.DeviceName.Substring(4);

                // Header label showing the device name of the display
                string headerTextLabel_text = string.Format("{1}", loop_counter + 1, trimmedDevName);
                var Header_TextLabel = InstantiateLabel("ScreenNameLabel", headerTextLabel_text, new Font("Segoe UI", 32, FontStyle.Bold),
                                                        xPos, yPos, ContentAlignment.TopLeft, Color.Black, true, true);

                // Must run before GetLongName and GetDisplayUniqueKey below, which read the
                // strings it sets for this screen.
                SetDisplayNameStrings(trimmedDevName);

                xPos += yPosOffset;
                yPos += yDisplacement;
                // From here, lines advance by 30 instead of the 60 used after the header.
                yDisplacement = 30;

                // Screen size
                ScreenOrientation os = DisplayDevices.GetScreenOrientation(screen.DeviceName);
                string sizeTextLabel_text = string.Format("Size: {0}x{1} Pixels - {2}", screen.Bounds.Width, screen.Bounds.Height, DisplayDevices.getRotationString(os));
                var ScreenSize_TextLabel = InstantiateLabel("ScreenSizeLabel", sizeTextLabel_text, new Font("Segoe UI", fontSize),
                                                            xPos, yPos, ContentAlignment.TopLeft, Color.Black, false, true);

                yPos += yDisplacement;

                // Bounds position of display
                string locationTextLabel_text = string.Format("Position on desktop: {0}, {1} ", screen.Bounds.Location.X, screen.Bounds.Location.Y);
                var ScreenLocation_TextLabel = InstantiateLabel("ScreenLocationLabel", locationTextLabel_text, new Font("Segoe UI", fontSize),
                                                                xPos, yPos, ContentAlignment.TopLeft, Color.Black, true, true);
                yPos += yDisplacement;

                // Primary or Secondary display
                string primaryDisplayTextLabel_text = GetPrimarySecondaryDisplayText(screen);
                var primaryDisplay_TextLabel = InstantiateLabel("PrimaryDisplayLabel", primaryDisplayTextLabel_text, new Font("Segoe UI", fontSize),
                                                                xPos, yPos, ContentAlignment.TopLeft, GetPrimarySecondaryDisplayColor(screen), true, true);
                yPos += yDisplacement;

                //The long string for the display
                var LongString_TextLabel = InstantiateLabel("LongNameLabel", GetLongName(), new Font("Segoe UI", fontSize - 4),
                                                            xPos, yPos, ContentAlignment.TopLeft, Color.Black, false, true);
                yPos += yDisplacement * 4;

                // Now get any controllers assigned to this particular display
                string controllerHeaderTextLabel_text = "Touchscreen Controllers assigned to this display:\n";
                var ControllerHeader_TextLabel = InstantiateLabel("ControllerHeaderLabel", controllerHeaderTextLabel_text, new Font("Segoe UI", 32, FontStyle.Bold),
                                                                  xPos - yPosOffset, yPos, ContentAlignment.TopLeft, Color.Black, true, true);
                yPos += yDisplacement * 2;

                // Go through the list of controllers assigned to this display
                int index = 0;
                // Controllers are fetched by increasing index until RalviLix returns null; each
                // one adds a bold name label, then a detail label indented 10 pixels, advancing y
                // by (30 * 2) / 3 = 20 and then 30.
                string _displayKey = DisplayDevices.GetDisplayUniqueKey(displayIDString);
                string _controllerString = RalviLix.GetControllerByDisplay(_displayKey, index);
                while (_controllerString != null)
                {
                    //Useful controller details string (Model, serial number)
                    GetConnectedControllersName(_controllerString, fontSize);
                    var Controller_TextLabel_name = InstantiateLabel("ControllerNameLabel", controllerName.labelText, controllerName.labelFont,
                                                                     xPos, yPos, ContentAlignment.TopLeft, Color.Black, true, true);
                    forms[loop_counter].Controls.Add(Controller_TextLabel_name);
                    yPos += (yDisplacement * 2) / 3;

                    // Other details..
                    GetConnectedControllersDetails(_controllerString, fontSize);
                    var Controller_TextLabel_details = InstantiateLabel("ControllerDataLabel", controllerData.labelText, controllerData.labelFont,
                                                                        xPos + 10, yPos, ContentAlignment.TopLeft, Color.Black, true, true);
                    forms[loop_counter].Controls.Add(Controller_TextLabel_details);
                    yPos += yDisplacement;

                    index++;
                    _controllerString = RalviLix.GetControllerByDisplay(_displayKey, index);
                }

                // If no bratetor touchscreens found, show a message saying so
                if (index == 0)
                {
                    string noControllerTextLabel_text = "No Bratetor touchscreen assigned";
                    var noController_TextLabel = InstantiateLabel("ControllerNameLabel", noControllerTextLabel_text, new Font("Segoe UI", fontSize - 4),
                                                                  xPos, yPos, ContentAlignment.TopLeft, Color.Black, true, true);
                    forms[loop_counter].Controls.Add(noController_TextLabel);
                }

                yPos += yDisplacement * 2;
                // The format string has no placeholders, so the text is used as written.
                string exitMessageLabel_text = string.Format("Press any key to exit...", new string[0] { });
                var ExitMessage_TextLabel = InstantiateLabel("ExitMessageLabel", exitMessageLabel_text, new Font("Segoe UI", fontSize),
                                                            xPos, yPos, ContentAlignment.TopLeft, Color.Red, true, true);

                forms[loop_counter].Controls.Add(Header_TextLabel);
                forms[loop_counter].Controls.Add(ScreenSize_TextLabel);
                forms[loop_counter].Controls.Add(ScreenLocation_TextLabel);
                forms[loop_counter].Controls.Add(primaryDisplay_TextLabel);
                forms[loop_counter].Controls.Add(LongString_TextLabel);
                forms[loop_counter].Controls.Add(ControllerHeader_TextLabel);
                forms[loop_counter].Controls.Add(ExitMessage_TextLabel);


                // Add any keyboard or mouse event handlers
                forms[loop_counter].KeyPress += new KeyPressEventHandler(SelsaRex_Screen_Ident_key);
                forms[loop_counter].MouseClick += new MouseEventHandler(SelsaRex_Screen_Ident_mouse);

                // Each form is shown without blocking as soon as it is built, so all screens
                // display their forms at once.
                forms[loop_counter].Visible = true;

                loop_counter++;
            }

            return forms;
        }

        public void SelsaRex_Screen_Ident_key(object sender, KeyPressEventArgs kpe)
        {
            // Marks the key as handled so the form does nothing further with the character.
            kpe.Handled = true;
            screenIdent_done = true;
        }
        public void SelsaRex_Screen_Ident_mouse(object sender, MouseEventArgs mea)
        {
            screenIdent_done = true;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds a short display name: text before the first '(' or '[' (if not at position 0),
        /// plus any "[sn=...]" segment. Example: "Name (a) [sn=123] x" is cut to "Name " and
        /// becomes "Name [sn=123]". Without a controller key it sets a warning line in regular
        /// weight.
        /// </summary>
        private void GetConnectedControllersName(String _touchDeviceNameString, int _fontSize)
        {
            controllerName = new LabelDetailsContainer();
            controllerName.labelText = "";
            controllerName.labelFont = new Font("Segoe UI", _fontSize - 4, FontStyle.Bold);
            int pos = -1;
            String subStr = "";

            if (RalviLix.GetControllerUniqueKey(_touchDeviceNameString) != null)
            {
                subStr = _touchDeviceNameString;
                if (subStr.Contains("("))
                {
                    pos = subStr.IndexOf('(');
                    if (pos > 0)
                    {
                        subStr = subStr.Substring(0, pos);
                    }
                }

                if (subStr.Contains("["))
                {
                    // The index comes from the full string, but it matches subStr because subStr
                    // is a prefix of it and still contains the bracket.
                    pos = _touchDeviceNameString.IndexOf('[');
                    if (pos > 0)
                    {
                        subStr = subStr.Substring(0, pos);
                    }
                }

                // Searches the original string, so the serial segment is kept even when it came
                // after a '(' that was already cut.
                String snString = _touchDeviceNameString;
                pos = snString.IndexOf("[sn=");
                if (pos > 0)
                {
                    snString = snString.Substring(pos);

                    pos = snString.IndexOf(']');
                    if (pos > 0)
                    {
                        snString = snString.Substring(0, pos + 1);
                        subStr = subStr + snString;
                    }
                }

                controllerName.labelText = subStr;
            }
            else
            {
                // No controller connected
                controllerName.labelFont = new Font("Segoe UI", _fontSize - 4);
                controllerName.labelText = "WARNING! A touchscreen controller is assigned to this display but is not connected";
            }
        }

        /// <summary>
        /// Strips one leading "20-" if present and prefixes "DeviceID=", so "20-ABC" becomes
        /// "DeviceID=ABC" and "XYZ" becomes "DeviceID=XYZ".
        /// </summary>
        private void GetConnectedControllersDetails(String _touchDeviceNameString, int _fontSize)
        {
            controllerData = new LabelDetailsContainer();
            controllerData.labelText = "";
            controllerData.labelFont = new Font("Segoe UI", _fontSize - 4);
            string shortString = _touchDeviceNameString;
            string stringToRemove = "20-";

            if (shortString.StartsWith(stringToRemove))
            {
                shortString = shortString.Substring(stringToRemove.Length);
            }

            shortString = "DeviceID=" + shortString;

            controllerData.labelText = shortString;
        }

        // Create and configure a standard label 
        private System.Windows.Forms.Label InstantiateLabel(string _labelID, string _labelText, System.Drawing.Font _labelFont,
                             int _xLoc, int _yLoc, ContentAlignment _labelAlignment, Color _fontColor, bool _useMnemonic = true, bool _labelAutoSize = true)
        {
            return new System.Windows.Forms.Label
            {
                Name = _labelID,
                AccessibleName = _labelID,
                AutoSize = _labelAutoSize,
                Font = _labelFont,
                ForeColor = _fontColor,
                Location = new System.Drawing.Point(_xLoc, _yLoc),
                Text = _labelText,
                TextAlign = _labelAlignment,
                UseMnemonic = _useMnemonic
            };
        }

        // Find out the particular internal names for each screen in the multi-display config, plus the EDID
        private void SetDisplayNameStrings(string _dispName)
        {
            int pos = -1;
            int pos2 = -1;
            screenNameString = "";
            deviceNameString = "";
            displayIDString = "";
            if (MultiDisplaySetup.displayList != null)
            {
                if (MultiDisplaySetup.displayList.Count > 0)
                {
                    foreach (String screenStr in MultiDisplaySetup.displayList)
                    {
                        // The negative lookahead stops DISPLAY1 from matching an entry for
                        // DISPLAY10. When several entries match, the last one checked wins.
                        if (Regex.IsMatch(screenStr, Regex.Escape(_dispName) + @"(?!\d)"))
                        {
                            // Brackets and commas become spaces so the text can be cut at the
                            // "DeviceName" and "DeviceID" markers.
                            string s = screenStr;
                            s = s.Replace('(', ' ');
                            s = s.Replace(')', ' ');
                            s = s.Replace(',', ' ');
                            pos2 = s.IndexOf("DeviceName");
                            pos = s.IndexOf("DeviceID");

                            // Split only when both markers exist with DeviceID after DeviceName:
                            // the text before DeviceName, the text from DeviceName up to DeviceID,
                            // and the rest from DeviceID on; otherwise all three stay empty.
                            if (pos > -1 && pos2 > -1)
                            {
                                if (pos > pos2)
                                {
                                    screenNameString = s.Substring(0, pos2);
                                    deviceNameString = s.Substring(pos2, pos - pos2);
                                    displayIDString = s.Substring(pos);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Return the long string description regarding which screen is primary or secondary
        private string GetPrimarySecondaryDisplayText(Screen _screen)
        {
            string displayString = "";
            if (_screen.Primary)
            {
                displayString = "Primary/main display";
            }
            else
            {
                displayString = "Secondary display";
            }

            return displayString;
        }

        // return color of label depending on if main or secondary display
        private Color GetPrimarySecondaryDisplayColor(Screen _screen)
        {
            // Primary is shown in red and any other display in blue; the initial black is always
            // replaced.
            Color labelColor = Color.Black;
            if (_screen.Primary)
            {
                labelColor = Color.Red;
            }
            else
            {
                labelColor = Color.Blue;
            }

            return labelColor;
        }

        // Get the long string representing the display details
        private string GetLongName()
        {
            // Relies on SetDisplayNameStrings having run for the same screen. Result: screen name,
            // newline, device name with Model and EDID appended when their lookups are not null,
            // then a newline and the display ID.
            string longName = "";
            string sEDID = DisplayDevices.getDisplayEDIDName(displayIDString);
            string modelName = DisplayDevices.GetDisplayName(displayIDString);

            longName = screenNameString + "\n" + deviceNameString;
            if (modelName != null)
            {
                longName = longName + " Model:\"" + modelName + "\"";
            }

            if (sEDID != null)
            {
                longName = longName + ", EDID:\"" + sEDID + "\"";
            }

            longName = longName + "\n" + displayIDString;

            return longName;
        }
        #endregion
    }
}
