/*
 * Builds a WinForms tab page that walks the user through assigning touch controllers to displays,
 * and handles its three buttons. A static constructor creates the controls once and wires the
 * Click handlers. It also disables Windows Setup and Manual Setup when the user lacks admin
 * rights. Callers fetch the finished page with GetTabPage. Windows Setup clears stored calibration
 * and bindings, runs MultiDigiMon.exe and reloads bindings from the registry. Manual Setup opens a
 * modal binding dialog. Verify shows a borderless info window on every screen listing its adapter
 * details and bound controllers. SetControllerList must be called first, or every bound controller
 * is reported as not connected.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WelleRel
{
	/// <summary>
	/// All state is static, so the process has one shared page and one set of controls. The static
	/// constructor fills the fields and the event handlers read them.
	/// </summary>
	public static class MultiDisplaySettings
	{
		/// <summary>
		/// This is the page handed out by GetTabPage. Its Location is also passed as the position
		/// argument to the Manual Setup presenter.
		/// </summary>
		static TabPage tabPage;
        /// <summary>
        /// Outside code sets this, and it is passed to the binding dialog's presenter. It is read
        /// on each Manual Setup click, so it can be assigned any time before the first click.
        /// </summary>
        public static Icon zyIcon;

		static Label label_Arrow;

		static Label label_MultiDisplay_Welcome;
		static Label label_MultiDisplay_OR_Text;
		static Label label_MultiDisplay_Step1_Text;
		static Label label_MultiDisplay_Step1_Instruction_ManualSetup;
		static Label label_MultiDisplay_Step1_Instruction_WindowsSetup;
		static Label label_MultiDisplay_Step2_Text;
		static Label label_MultiDisplay_Step2_Instruction;

		static Button button_WindowsDisplaySetup;
		static Button button_MultiDisplay_Verify;
		static Button button_MultiDisplay_ManualSetup;

        /// <summary>
        /// Non-null only while the Manual Setup dialog exists. The click handler checks the view to
        /// avoid opening a second dialog.
        /// </summary>
        static WelleRel.Views.DisplayBindingView displayBinding_View;
        static WelleRel.Presenters.DisplayBindingPresenter displayBinding_Presenter;

        /// <summary>
        /// This holds the caller's list object from SetControllerList, not a copy. It stays null
        /// until that call, and getControllerDetailsByKey searches it by substring.
        /// </summary>
        static List<string> ControllerList;

        /// <summary>
        /// Runs once, before the first use of any member of the class. The admin check and the
        /// button states it sets therefore reflect the rights at that moment and are never
        /// rechecked. Layout is suspended while the controls are configured and resumed with false,
        /// which skips an immediate layout pass.
        /// </summary>
        static MultiDisplaySettings()
		{
			tabPage = new TabPage();
            tabPage.SuspendLayout();

			label_Arrow = new Label();
			label_Arrow.ImageAlign = ContentAlignment.BottomCenter;
			label_Arrow.Location = new System.Drawing.Point(594, 50);
			label_Arrow.Name = "label_Arrow";
			label_Arrow.Size = new System.Drawing.Size(60, 297);
			label_Arrow.TabIndex = 95;

			label_MultiDisplay_OR_Text = new Label();
			label_MultiDisplay_OR_Text.AutoSize = true;
			label_MultiDisplay_OR_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_OR_Text.Location = new System.Drawing.Point(118, 227);
			label_MultiDisplay_OR_Text.Name = "label_MultiDisplay_OR_Text";
			label_MultiDisplay_OR_Text.Size = new System.Drawing.Size(32, 21);
			label_MultiDisplay_OR_Text.TabIndex = 94;
			label_MultiDisplay_OR_Text.Text = "OR";

			label_MultiDisplay_Step1_Instruction_ManualSetup = new Label();
			label_MultiDisplay_Step1_Instruction_ManualSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Step1_Instruction_ManualSetup.Location = new System.Drawing.Point(148, 248);
			label_MultiDisplay_Step1_Instruction_ManualSetup.Name = "label_MultiDisplay_Step1_Instruction_ManualSetup";
			label_MultiDisplay_Step1_Instruction_ManualSetup.Size = new System.Drawing.Size(263, 51);
			label_MultiDisplay_Step1_Instruction_ManualSetup.TabIndex = 93;
			label_MultiDisplay_Step1_Instruction_ManualSetup.Text = "Advanced Users can press the \"Manual Setup\" button.";

			label_MultiDisplay_Step2_Instruction = new Label();
			label_MultiDisplay_Step2_Instruction.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Step2_Instruction.Location = new System.Drawing.Point(148, 317);
			label_MultiDisplay_Step2_Instruction.Name = "label_MultiDisplay_Step2_Instruction";
			label_MultiDisplay_Step2_Instruction.Size = new System.Drawing.Size(263, 51);
			label_MultiDisplay_Step2_Instruction.TabIndex = 92;
			label_MultiDisplay_Step2_Instruction.Text = "Press the \"Verify\" button to review the current assignment.";

			label_MultiDisplay_Step1_Instruction_WindowsSetup = new Label();
			label_MultiDisplay_Step1_Instruction_WindowsSetup.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Step1_Instruction_WindowsSetup.Location = new System.Drawing.Point(148, 110);
			label_MultiDisplay_Step1_Instruction_WindowsSetup.Name = "label_MultiDisplay_Step1_Instruction_WindowsSetup";
			label_MultiDisplay_Step1_Instruction_WindowsSetup.Size = new System.Drawing.Size(263, 189);
			label_MultiDisplay_Step1_Instruction_WindowsSetup.TabIndex = 91;
			label_MultiDisplay_Step1_Instruction_WindowsSetup.Text = "Press the \"Windows Setup\" button.Touch each display to create the correct assignment. In some cases, the display needs to be touched more than once.If no touches are detected, the touch sensitivity may need to be changed.";

			label_MultiDisplay_Step2_Text = new Label();
			label_MultiDisplay_Step2_Text.AutoSize = true;
			label_MultiDisplay_Step2_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Step2_Text.Location = new System.Drawing.Point(81, 317);
			label_MultiDisplay_Step2_Text.Name = "label_MultiDisplay_Step2_Text";
			label_MultiDisplay_Step2_Text.Size = new System.Drawing.Size(57, 21);
			label_MultiDisplay_Step2_Text.TabIndex = 90;
			label_MultiDisplay_Step2_Text.Text = "Step 2";

			label_MultiDisplay_Step1_Text = new Label();
			label_MultiDisplay_Step1_Text.AutoSize = true;
			label_MultiDisplay_Step1_Text.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Step1_Text.Location = new System.Drawing.Point(81, 110);
			label_MultiDisplay_Step1_Text.Name = "label_MultiDisplay_Step1_Text";
			label_MultiDisplay_Step1_Text.Size = new System.Drawing.Size(57, 21);
			label_MultiDisplay_Step1_Text.TabIndex = 89;
			label_MultiDisplay_Step1_Text.Text = "Step 1";

			button_WindowsDisplaySetup = new Button();
			button_WindowsDisplaySetup.Enabled = true;
			button_WindowsDisplaySetup.Location = new System.Drawing.Point(417, 110);
			button_WindowsDisplaySetup.Name = "button_WindowsDisplaySetup";
			button_WindowsDisplaySetup.Size = new System.Drawing.Size(157, 51);
			button_WindowsDisplaySetup.TabIndex = 77;
			button_WindowsDisplaySetup.Text = "&Windows Setup";
			button_WindowsDisplaySetup.UseVisualStyleBackColor = true;
			button_WindowsDisplaySetup.Click += new System.EventHandler(button_WindowsDisplaySetup_Click);

			button_MultiDisplay_Verify = new Button();
			button_MultiDisplay_Verify.Enabled = true;
			button_MultiDisplay_Verify.Location = new System.Drawing.Point(417, 317);
			button_MultiDisplay_Verify.Name = "button_MultiDisplay_Verify";
			button_MultiDisplay_Verify.Size = new System.Drawing.Size(157, 51);
			button_MultiDisplay_Verify.TabIndex = 88;
			button_MultiDisplay_Verify.Text = "&Verify";
			button_MultiDisplay_Verify.UseVisualStyleBackColor = true;
			button_MultiDisplay_Verify.Click += new System.EventHandler(button_MultiDisplay_IdentifyDisplay_Click);

			button_MultiDisplay_ManualSetup = new Button();
			button_MultiDisplay_ManualSetup.Enabled = true;
			button_MultiDisplay_ManualSetup.Location = new System.Drawing.Point(417, 248);
			button_MultiDisplay_ManualSetup.Name = "button_MultiDisplay_ManualSetup";
			button_MultiDisplay_ManualSetup.Size = new System.Drawing.Size(157, 51);
			button_MultiDisplay_ManualSetup.TabIndex = 82;
			button_MultiDisplay_ManualSetup.Text = "&Manual Setup";
			button_MultiDisplay_ManualSetup.UseVisualStyleBackColor = true;
			button_MultiDisplay_ManualSetup.Click += new System.EventHandler(button_MultiDisplay_ManualSetup_Click);

			label_MultiDisplay_Welcome = new Label();
			label_MultiDisplay_Welcome.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			label_MultiDisplay_Welcome.ForeColor = System.Drawing.Color.Black;
			label_MultiDisplay_Welcome.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			label_MultiDisplay_Welcome.Location = new System.Drawing.Point(67, 43);
			label_MultiDisplay_Welcome.Name = "label_MultiDisplay_Welcome";
			label_MultiDisplay_Welcome.Size = new System.Drawing.Size(588, 64);
			label_MultiDisplay_Welcome.TabIndex = 78;
			label_MultiDisplay_Welcome.Text = "To assign each display to a touch controller...\r\n\r\n\r\n";
			label_MultiDisplay_Welcome.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            
            // Verify stays enabled here, so a user without admin rights can still open the
            // identify windows, while both setup buttons are greyed out.
            if (!Bratetor.SolriTro.CommonFunctions.UserHasAdminRights())
			{
				// Disable critical parts of MultiDisplay feature
				label_MultiDisplay_Welcome.ForeColor = System.Drawing.Color.Red;
				label_MultiDisplay_Welcome.Text = "Administrator access is required to run this feature.\nPlease restart this application using \"Run as administrator\".";
				button_WindowsDisplaySetup.Enabled = false;
				button_MultiDisplay_Verify.Enabled = true;
				button_MultiDisplay_ManualSetup.Enabled = false;
			}

			// The first control added is topmost in z-order. label_Arrow spans x 594-654, y
			// 50-347, and the Welcome label spans x 67-655, y 43-107, so the arrow is drawn over
			// the Welcome label where they overlap.
			tabPage.Controls.Add(label_Arrow);
			tabPage.Controls.Add(label_MultiDisplay_OR_Text);
			tabPage.Controls.Add(label_MultiDisplay_Step1_Instruction_ManualSetup);
			tabPage.Controls.Add(label_MultiDisplay_Step2_Instruction);
			tabPage.Controls.Add(label_MultiDisplay_Step1_Instruction_WindowsSetup);
			tabPage.Controls.Add(label_MultiDisplay_Step2_Text);
			tabPage.Controls.Add(label_MultiDisplay_Step1_Text);
			tabPage.Controls.Add(button_WindowsDisplaySetup);
			tabPage.Controls.Add(button_MultiDisplay_Verify);
			tabPage.Controls.Add(button_MultiDisplay_ManualSetup);
			tabPage.Controls.Add(label_MultiDisplay_Welcome);

			// With Dock set to Fill, the Location and Size below are only starting values. The
			// page takes the client size of whatever TabControl hosts it.
			tabPage.Dock = DockStyle.Fill;
			tabPage.Location = new Point(0, 0);
			tabPage.Name = "panel_MultiDisplayWizard";
			tabPage.Size = new Size(776, 442);
			tabPage.TabIndex = 0;
			tabPage.Text = "Multi-Display";
			tabPage.UseVisualStyleBackColor = true;
            tabPage.ResumeLayout(false);
		}

		/// <summary>
		/// Returns the same instance on every call, and the first call triggers the static
		/// constructor that builds it. A control has one parent, so adding the page to a second
		/// TabControl moves it instead of copying it.
		/// </summary>
		public static TabPage GetTabPage()
		{
			return tabPage;
		}

		/// <summary>
		/// Clears the stored calibration and bindings, runs MultiDigiMon.exe with -touch and blocks
		/// until it exits. After a one-second pause it reloads the internal binding list from the
		/// registry. Every failure path also reloads that list before returning.
		/// </summary>
		static void button_WindowsDisplaySetup_Click(object sender, EventArgs e)
		{
			// Reset the Registry
			if (Bratetor.SolriTro.CommonFunctions.UserHasAdminRights())
			{
				Bratetor.Utils.RalviLix.RemoveAllCalibrationData();
				Bratetor.Utils.RalviLix.RemoveAllControllerDisplayBindings();
            }

            // Call MultiDigiMon.exe
            String executableFullpath = "";
            String executableDir = "";

            // Chooses the folder holding the 64-bit system copy of the tool. On 64-bit Windows a
            // 32-bit process (IntPtr.Size 4) has System32 redirected to SysWOW64, so it uses the
            // Sysnative alias in the Windows folder. A 64-bit process (IntPtr.Size 8) uses
            // System32 directly.
            if (Bratetor.SolriTro.OSInfo.Bits.Contains("64-bit"))
            {
                if (IntPtr.Size == 8)
                    executableDir = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                else
                    executableDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Environment.GetFolderPath(Environment.SpecialFolder.System)), "Sysnative");
                executableFullpath = executableDir + "\\MultiDigiMon.exe";
            }
            else
            {
                // A 32-bit OS has no redirection, so the System folder is used as is.
                executableDir = System.Environment.GetFolderPath(Environment.SpecialFolder.System);
                executableFullpath = executableDir + "\\MultiDigiMon.exe";
            }

            // Ensure we have MultiDigiMon.exe
            if (!System.IO.File.Exists(executableFullpath))
			{
				// The registry entries may already be gone at this point. Without the reload, the
				// internal list would keep showing the old bindings.
				MessageBox.Show("Unable to find file \"" + executableFullpath + "\" to launch display<==>controller assignment.");
				Bratetor.Utils.RalviLix.UpdateControllerDisplayBindingFromRegistry();   // the bindings were cleared above
				return;
			}

			try
			{
				// The working directory is the same folder the path was built from.
				System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(executableFullpath);
				info.Arguments = "-touch";
				info.WorkingDirectory = executableDir;

				// Launch process then wait for user to assign each display
				using (System.Diagnostics.Process P = System.Diagnostics.Process.Start(info))
				{
					// Process.Start can return null without throwing when it starts no new
					// process. That case and a thrown exception both end with a message and a
					// reload.
					if (P == null)
					{
						MessageBox.Show("Unable to launch \"" + executableFullpath + "\" for display<==>controller assignment.");
						Bratetor.Utils.RalviLix.UpdateControllerDisplayBindingFromRegistry();   // the bindings were cleared above
						return;
					}
					// This blocks the UI thread until the tool exits, so the tab page neither
					// repaints nor responds during the assignment.
					P.WaitForExit();
				}
			}
			catch (Exception exception)
			{
				System.Console.WriteLine(exception.Message);
				MessageBox.Show("Unable to launch \"" + executableFullpath + "\" for display<==>controller assignment.\n" + exception.Message);
				Bratetor.Utils.RalviLix.UpdateControllerDisplayBindingFromRegistry();   // the bindings were cleared above
				return;
			}

            // Wait an extra second to let the registry settle
            System.Threading.Thread.Sleep(1000);

            // Now update the internal binding list
            Bratetor.Utils.RalviLix.UpdateControllerDisplayBindingFromRegistry();
		}

        // get list of controlers from the global value
        public static void SetControllerList(List<String> listOfControllerStrings)
        {
            // Later changes the caller makes to this same list are seen by the lookups. Passing
            // null makes every lookup return null.
            ControllerList = listOfControllerStrings;
        }

        /// <summary>
        /// Guards against re-entry. The Verify handler pumps messages with Application.DoEvents, so
        /// a second Verify click could otherwise start another set of windows while the first set
        /// is still shown.
        /// </summary>
        static bool bIdentifyDisplaysVisible;
		/// <summary>
		/// Builds one borderless form per screen, covering its bounds. Each form shows the name,
		/// size and orientation, desktop position, primary flag, adapter details and bound
		/// controllers. All forms are shown modelessly, then the method polls for about a minute
		/// until a key or click arrives, and closes them all.
		/// </summary>
		static void button_MultiDisplay_IdentifyDisplay_Click(object sender, EventArgs e)
		{
            if (bIdentifyDisplaysVisible)
                return;

            bIdentifyDisplaysVisible = true;

            // One slot per screen. The index advances at the end of each pass, so the slots fill
            // in AllScreens order.
            Form[] management_OSD_Form = new Form[Screen.AllScreens.Length];
			// index of the display whose 'Marking' window is being built
			int displayToSeeScreenPositionInfo = 0;

                        // For every display in the list....
			foreach (Screen s in Screen.AllScreens)
			{
				// This layout cursor is reset for each screen. The name label sits at (40,40). The
				// cursor then moves to x 60, y 100 and the step drops to 30, so the size,
				// position, primary and adapter lines land at y 100, 130, 160 and 190.
				int x_Col1 = 40, y_Col1 = 40;
				int x_increment = 20;
				int y_increment = 60;
				int smallText = 16;

                // Screen.DeviceName has the form \\.\DISPLAY1, so dropping the first four
                // characters leaves DISPLAY1. That text is the window heading and the key searched
                // for in displayList.
                String deviceName_best = s.DeviceName.Substring(4);
                // Setup the OSD window to enumerate the display
                management_OSD_Form[displayToSeeScreenPositionInfo] = new Form();
				management_OSD_Form[displayToSeeScreenPositionInfo].FormBorderStyle = FormBorderStyle.None;
				management_OSD_Form[displayToSeeScreenPositionInfo].WindowState = FormWindowState.Normal;
				management_OSD_Form[displayToSeeScreenPositionInfo].StartPosition = FormStartPosition.Manual;
				// With no border and bounds equal to the screen, the form covers that whole
				// screen.
				management_OSD_Form[displayToSeeScreenPositionInfo].Location = s.Bounds.Location;
                management_OSD_Form[displayToSeeScreenPositionInfo].Size = s.Bounds.Size;

				Label enum_Number = new Label();
				enum_Number.AutoSize = true;
				enum_Number.Font = new Font("Segoe UI", 32, FontStyle.Bold);
				enum_Number.Location = new System.Drawing.Point(x_Col1, y_Col1);
				enum_Number.Text = string.Format("{1}", displayToSeeScreenPositionInfo + 1, deviceName_best);
				enum_Number.TextAlign = ContentAlignment.TopLeft;

				x_Col1 += x_increment;
				y_Col1 += y_increment;
				y_increment = 30;

				Label label_screenDimension = new Label();
				label_screenDimension.AutoSize = true;
				label_screenDimension.Font = new Font("Segoe UI", smallText);
				label_screenDimension.Location = new System.Drawing.Point(x_Col1, y_Col1);

                ScreenOrientation screenOrientation = Bratetor.SolriTro.DisplayDevices.GetScreenOrientation(s.DeviceName);
				label_screenDimension.Text = String.Format("Size: {0}x{1} Pixels - {2}",
				                                           s.Bounds.Width, s.Bounds.Height,
				                                           Bratetor.SolriTro.DisplayDevices.getRotationString(screenOrientation));

				y_Col1 += y_increment;

				Label label_DesktopPosition = new Label();
				label_DesktopPosition.AutoSize = true;
				label_DesktopPosition.Font = new Font("Segoe UI", smallText);
				label_DesktopPosition.Location = new System.Drawing.Point(x_Col1, y_Col1);
				label_DesktopPosition.Text = string.Format("Position on desktop: {0}, {1} ", s.Bounds.Location.X, s.Bounds.Location.Y);

				y_Col1 += y_increment;

				Label label_primaryDisplay = new Label();
				label_primaryDisplay.AutoSize = true;
				label_primaryDisplay.Font = new Font("Segoe UI", smallText);
				label_primaryDisplay.Location = new System.Drawing.Point(x_Col1, y_Col1);
				label_primaryDisplay.Text = "";
				if (s.Primary)
				{
					label_primaryDisplay.Text = "Primary/main display";
					label_primaryDisplay.ForeColor = Color.Red;
				}
				else
				{
					label_primaryDisplay.Text = "Secondary display";
					label_primaryDisplay.ForeColor = Color.Blue;
				}
				y_Col1 += y_increment;

                // Generate the 'guid' strings and put them into the OSD fields
                String deviceID = "";

                Label label_list_of_ad_adapters = new Label();
                label_list_of_ad_adapters.AutoSize = true;
                // With UseMnemonic off, an '&' in a device string is shown as is rather than
                // treated as an access-key marker and hidden.
                label_list_of_ad_adapters.UseMnemonic = false;
                label_list_of_ad_adapters.Font = new Font("Segoe UI", smallText - 4);
                label_list_of_ad_adapters.Location = new System.Drawing.Point(x_Col1, y_Col1);
                label_list_of_ad_adapters.Text = "";

				string manufacturer = "";
				string details = "";
				// In each displayList entry containing the screen name, brackets and commas become
				// spaces, and the text is split at the words DeviceName and DeviceID. Text before
				// DeviceName becomes manufacturer, and text from DeviceName up to DeviceID becomes
				// details. The rest, including the word DeviceID itself, becomes deviceID. When
				// several entries qualify, the last one wins.
				if (Bratetor.SolriTro.MultiDisplaySetup.displayList != null && Bratetor.SolriTro.MultiDisplaySetup.displayList.Count > 0)
				{
					int indexOfDeviceName = -1;
					int indexOfDeviceID = -1;

					foreach (var d in Bratetor.SolriTro.MultiDisplaySetup.displayList)
					{
                        if (d.Contains(deviceName_best))
                        {
                            String dd = d;

                            dd = dd.Replace('(', ' ');
                            dd = dd.Replace(')', ' ');
                            dd = dd.Replace(',', ' ');

                            indexOfDeviceName = dd.IndexOf("DeviceName");
                            indexOfDeviceID = dd.IndexOf("DeviceID");

                            // Requiring DeviceID after DeviceName keeps the second Substring
                            // length positive.
                            if (indexOfDeviceID > -1 && indexOfDeviceName > -1 && indexOfDeviceID > indexOfDeviceName)
                            {
                                manufacturer = dd.Substring(0, indexOfDeviceName);
                                details = dd.Substring(indexOfDeviceName, indexOfDeviceID - indexOfDeviceName);
                                deviceID = dd.Substring(indexOfDeviceID);
                            }
                        }
                    }
				}

                // Attempt to access the EDID and full name of this display (if it exists)
                string displayEDIDName = Bratetor.SolriTro.DisplayDevices.getDisplayEDIDName(deviceID);            
                // These lookups take the parsed deviceID string. A null result simply leaves the
                // Model or EDID part out of the label text.
                String fullDisplayName = Bratetor.SolriTro.DisplayDevices.GetDisplayName(deviceID);

                // Add on base display details for quick identification
                label_list_of_ad_adapters.Text = manufacturer + "\n";
                label_list_of_ad_adapters.Text += details;
                if (fullDisplayName != null)
                    label_list_of_ad_adapters.Text += " Model:\"" + fullDisplayName + "\"";
                if (displayEDIDName != null)
                    label_list_of_ad_adapters.Text += ", EDID:\"" + displayEDIDName + "\"";
                label_list_of_ad_adapters.Text += "\n" + deviceID;

                // Skips four 30-pixel rows because the adapter label spans several lines. From y
                // 190 the report heading lands at y 310, shifted back to x 40 to line up with the
                // name label.
                y_Col1 += y_increment*4;

				Label label_populateReport = new Label();
				label_populateReport.AutoSize = true;
				label_populateReport.Font = new Font("Segoe UI", 32, FontStyle.Bold);
				label_populateReport.Location = new System.Drawing.Point(x_Col1- x_increment, y_Col1);
				label_populateReport.Text = "Touchscreen Controllers assigned to this display:\n";
				// Controller rows then start 60 pixels lower, at y 370.
				y_Col1 += y_increment*2;

                int controllerNum = 0;

                // Bound controllers are fetched by index from 0 upward. The loop stops at the
                // first null, so afterwards controllerNum holds the count of controllers listed.
                String displayUniqueKey = Bratetor.SolriTro.DisplayDevices.GetDisplayUniqueKey(deviceID);
                String controllerName = Bratetor.Utils.RalviLix.GetControllerByDisplay(displayUniqueKey, controllerNum);

                while (controllerName != null)
                {
                    System.Windows.Forms.Label Label1 = new System.Windows.Forms.Label();
                    System.Windows.Forms.Label Label2 = new System.Windows.Forms.Label();
                    int pos = -1;

					Label1.AutoSize = true;
					Label1.UseMnemonic = false;
					Label1.Font = new Font("Segoe UI", smallText - 4, FontStyle.Bold);
					Label1.Location = new System.Drawing.Point(x_Col1, y_Col1);
					// Each controller uses two rows. The description goes at the cursor, and the
					// device id goes 20 pixels lower (30*2/3 in integer arithmetic), indented by
					// 10. The next controller starts 30 pixels after that, e.g. y 370/390, then
					// 420/440.
					y_Col1 += y_increment * 2 / 3;

					Label2.AutoSize = true;
					Label2.UseMnemonic = false;
					Label2.Font = new Font("Segoe UI", smallText - 4);
					Label2.Location = new System.Drawing.Point(x_Col1 + 10, y_Col1);
					y_Col1 += y_increment;

                    // Use key to find Controller description
                    String controllerkey = null;
                    String deviceFromControllerkey = null;

                    // A controller with no unique key, or whose key matches no ControllerList
                    // entry, gets the warning text instead of a description.
                    controllerkey = Bratetor.Utils.RalviLix.GetControllerUniqueKey(controllerName);
                    if (controllerkey != null)
                    {
                        deviceFromControllerkey = MultiDisplaySettings.getControllerDetailsByKey(controllerkey);
                    }

                    if (deviceFromControllerkey != null)
                    {
                        String regkeyDevice = deviceFromControllerkey;

                        // Keeps the text before the first '(' or '[' and appends any '[sn=...]'
                        // block. For example, "Touch X (USB) [sn=123]" is cut to "Touch X " and
                        // then becomes "Touch X [sn=123]". A bracket at index 0 causes no cut,
                        // because pos must be above 0.
                        if (regkeyDevice.Contains("("))
                        {
                            pos = regkeyDevice.IndexOf('(');
                            if (pos > 0)
                            {
                                regkeyDevice = regkeyDevice.Substring(0, pos);
                            }
                        }

                        if (regkeyDevice.Contains("["))
                        {
                            pos = deviceFromControllerkey.IndexOf('[');
                            if (pos > 0)
                            {
                                regkeyDevice = regkeyDevice.Substring(0, pos);
                            }
                        }

                        string serialnbr = deviceFromControllerkey;
                        pos = serialnbr.IndexOf("[sn=");

                        if (pos > 0)
                        {
                            serialnbr = serialnbr.Substring(pos);
                            pos = serialnbr.IndexOf(']');

                            if (pos > 0)
                            {
                                serialnbr = serialnbr.Substring(0, pos + 1);
                                regkeyDevice += serialnbr;
                            }
                        }

                        Label1.Text = regkeyDevice;
                    }
                    else
                    {
						// Regular weight sets the warning apart from the bold controller
						// descriptions.
						Label1.Font = new Font("Segoe UI", smallText - 4);
						Label1.Text = "WARNING! A touchscreen controller is assigned to this display but is not connected";
					}

                    management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(Label1);

					// A leading "20-" is removed before display, so "20-ABC" is shown as
					// DeviceID=ABC. Names without that prefix are shown whole.
					String screen = controllerName;
					String search = "20-";
					if (screen.StartsWith(search))
						screen = screen.Substring(search.Length);

					screen = "DeviceID=" + screen;
					Label2.Text = screen;
                    management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(Label2);

                    controllerNum++;
                    controllerName = Bratetor.Utils.RalviLix.GetControllerByDisplay(displayUniqueKey, controllerNum);
                }

                // With no bound controllers, a single placeholder line goes where the first
                // controller row would have been.
                if (controllerNum == 0)
				{
					Label dummyLabel = new Label();
					dummyLabel.Font = new Font("Segoe UI", smallText - 4);
					dummyLabel.AutoSize = true;
					dummyLabel.Text = "No Bratetor touchscreen assigned";
					dummyLabel.Location = new System.Drawing.Point(x_Col1, y_Col1);
					management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(dummyLabel);
				}

				// The exit hint goes two rows (60 pixels) below the last row used.
				y_Col1 += y_increment*2;

				Label label_finish = new Label();
				label_finish.AutoSize = false;
				label_finish.Text = string.Format("Press any key to exit...");
				label_finish.Font = new Font("Segoe UI", smallText);
				label_finish.ForeColor = Color.Red;
				label_finish.AutoSize = true;
				label_finish.Location = new System.Drawing.Point(x_Col1, y_Col1);

				// Now add all our labels to the OSD screen
				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(enum_Number);
				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_screenDimension);
				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_DesktopPosition);

				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_primaryDisplay);
				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_list_of_ad_adapters);

                management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_populateReport);
				management_OSD_Form[displayToSeeScreenPositionInfo].Controls.Add(label_finish);

                // Allow either a click or keypress to close down the OSD screen
				management_OSD_Form[displayToSeeScreenPositionInfo].KeyPress += SelsaRex_Screen_Ident_key;
				management_OSD_Form[displayToSeeScreenPositionInfo].MouseClick += SelsaRex_Screen_Ident_mouse;

				// Now show the form
				management_OSD_Form[displayToSeeScreenPositionInfo].Visible = true;
				displayToSeeScreenPositionInfo++;
			} // end of 'foreach' 

			// Run through the messageloop until keypress or timeout
			Application.DoEvents();

			// Allow time for user to read details
			int timeout = 0;
			// The flag is static and would still be true from the previous run, so it must be
			// reset before polling.
			screenIdent_done = false;
			// Post-increment runs the loop for timeout 0 through 299, i.e. 300 sleeps of 200 ms,
			// about 60 seconds plus DoEvents time. The DoEvents on each pass is what lets the key
			// and click handlers run and set the flag.
			while (screenIdent_done == false && timeout++ < 300)
			{
                // 300 N,200mS = 1 minute or until keypress
                System.Threading.Thread.Sleep(200);
				Application.DoEvents();
			}

            // Finally we close down all our OSD windows
			foreach (Form osdForm in management_OSD_Form)
			{
                // Every window is closed here, whether the wait ended by input or by timeout.
                osdForm.MouseClick -= SelsaRex_Screen_Ident_mouse;
                osdForm.KeyPress -= SelsaRex_Screen_Ident_key;

                osdForm.Close();
            }
            // Clearing the guard last allows the next Verify click only after all windows are
            // gone.
            bIdentifyDisplaysVisible = false;
        }

        // 'SelsaRex_Screen_Ident_key' is called when a key press is seen
        static bool screenIdent_done;
        /// <summary>
        /// Marking the key handled stops the form from processing it any further.
        /// </summary>
        static void SelsaRex_Screen_Ident_key(object o, KeyPressEventArgs kpe)
        {
            // Prevent unhandled keys from being received by default handlers
            kpe.Handled = true;
            screenIdent_done = true;
        }

        // 'SelsaRex_Screen_Ident_mouse' is called when a mouse click is seen
        static void SelsaRex_Screen_Ident_mouse(object o, MouseEventArgs mea)
        {
            screenIdent_done = true;
        }

        // 'getControllerDetailsByKey' returns the first controller description containing the key
        public static String getControllerDetailsByKey(String key)
        {
            // Check and quit if list is null
            if (ControllerList == null)
            {
                return null;
            }

            // List is not null so check it
            foreach (String controller in ControllerList)
            {
                // Matching is by substring, so a key found in several entries returns the first
                // one in list order.
                if (controller.Contains(key))
                {
                    return controller;
                }
            }

            return null;
        }

        /// <summary>
        /// Opens the display-binding dialog modally. If the presenter reports changed bindings, the
        /// user is told, wisptis is stopped on Windows 7, the connected controller list is rebuilt
        /// and all USB touch controllers are reset. The view is then disposed so the dialog can be
        /// opened again.
        /// </summary>
        static void button_MultiDisplay_ManualSetup_Click(object sender, EventArgs e)
        {
            if (displayBinding_View != null)
                return;

            // Define which touch controllers are supported
            Bratetor.SolriTro.CommsUtils.defineTouchControllerSupport(DeviceSelectorParameters.controllerSupportMode);

            displayBinding_View = new WelleRel.Views.DisplayBindingView();

            // The presenter gets the tab page's Location, relative to its parent, and the item
            // selected in ProgramDeviceSelector's controller list box. The cast gives null when
            // nothing is selected.
            displayBinding_Presenter = new WelleRel.Presenters.DisplayBindingPresenter(displayBinding_View, tabPage.Location, (string)ProgramDeviceSelector.DeviceSelector.ControllerList_ListBox.SelectedItem);
            displayBinding_Presenter.SetWindowIcon(zyIcon);
            // ShowDialog blocks until the dialog closes, so the change check below sees the final
            // edits.
            displayBinding_View.ShowDialog();

            // Only changed bindings lead to the rebuild and reset. Otherwise nothing outside the
            // dialog is touched.
            if (displayBinding_Presenter.HasBindingsChanged(false))
            {
                MessageBox.Show("Registry edits complete.\n\nPress \"OK\" to reset all USB touchscreen controllers and activate the assignment.\nIf the assignment is not recognised, restart the PC.", "Touchscreen Assignment", MessageBoxButtons.OK);
                
				// Stop wisptis on Windows 7
            	if (GlobalFunctions.OSVersionMajorCheck(6) && GlobalFunctions.OSVersionMinorCheck(1))
					Bratetor.SolriTro.CommonFunctions.killAllProcesses("wisptis");
				
                // The connected controller list is rebuilt first, then every USB controller is
                // reset so the new registry assignment can take effect, as the message box tells
                // the user.
                Bratetor.SolriTro.CommsUtils.createListOfConnectedTouchControllers(false);
                Bratetor.SolriTro.CommsUtils.ResetAllUSBControllers();
            }

            // This runs whether or not bindings changed. Setting the view back to null reopens the
            // guard at the top of the method.
            displayBinding_View.Dispose();
            displayBinding_View = null;
		}
	}
}
