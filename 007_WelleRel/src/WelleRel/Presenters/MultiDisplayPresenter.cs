/*
 * Drives the multi-display tab. It adds the tab and loads the display and controller lists,
 * enables buttons by administrator rights and connection type, and runs three ways of binding
 * touch controllers to displays. Windows setup clears bindings and runs the system MultiDigiMon
 * tool, then reloads. Manual setup creates a DisplayBindingPresenter and its view on demand, shows
 * it modally or drives it silently, then resets the controllers and drops both objects. Display
 * identification shows forms from the model and polls until the model reports it is done or the
 * time runs out. The view and presenter are created together and set to null together.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel.Presenters
{
	public class MultiDisplayPresenter
	{
		/* STRUCTS */
		public struct DisplayBindingInfo
		{
			/// <summary>
			/// Filled from the text of a control named "ControllerNameLabel" on an identification
			/// form.
			/// </summary>
			public string ControllerKeyString;
			/// <summary>
			/// Filled from the text of a control named "ScreenNameLabel" on the same form.
			/// </summary>
			public string DisplayKeyString;
		}

		/* VARIABLES */
		private readonly Views.I_MultiDisplayView view;
		private readonly Models.I_MultiDisplayModel model;
		private Views.DisplayBindingView displayBinding_View;
		private DisplayBindingPresenter displayBinding_Presenter;

		/* GETTERS */
		public DisplayBindingPresenter DisplayBinding_Presenter
		{ get { return displayBinding_Presenter; } }

		/* CONSTRUCTORS */
		public MultiDisplayPresenter(Views.I_MultiDisplayView _view, Models.I_MultiDisplayModel _model)
		{
			view = _view;
			model = _model;
			view.Presenter = this;

			// Copied once at construction; InitialiseGUI reads it from the model afterwards.
			model.EnableMultiDisplay = GlobalParameters.enableMultiDisplay;
		}

		/* METHODS */
		public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, Controller _controller)
		{
			// For a ZXYBC1 controller nothing is set up: no tab, no lists and no soft keys.
			if (_controller != null && _controller.GetTouchController().touchControllerType == TouchController.TouchControllerType.ZXYBC1)
			{ return; }

			// Setup runs before the bindings are read from the registry, and both happen even when
			// multi-display is off.
			MultiDisplaySetup.Setup();
			RalviLix.UpdateControllerDisplayBindingFromRegistry();

			if (model.EnableMultiDisplay)
			{
				_tabControl.TabPages.Add(_tabPage);
				MultiDisplaySetup.refreshDisplayList();

				// Refresh the list of controllers
				MultiDisplaySetup.controllerList.Clear();

				if (_controller != null && _controller.NewControllerList != null)
				{
					foreach (string connectedController in _controller.NewControllerList)
					{
						/* make the list items all the same length */
						string tempString = connectedController;
						// Pads each entry with spaces after its last ']'; entries without ']' are
						// added unchanged.
						int searchResult = tempString.LastIndexOf(']');
						if (searchResult != -1)
						{ tempString = tempString.Insert(searchResult + 1, "                           "); }

						MultiDisplaySetup.controllerList.Add(tempString);
					}
				}
			}

			// Add buttons to the softKey hook
			if (GlobalParameters.softKeys != null)
			{
				// Registers each button under its key, W, M and V, only when a soft-key handler
				// exists.
				GlobalParameters.softKeys.AddSoftKey(view.WindowsSetup_Button, "Windows Setup", "", Keys.W);
				GlobalParameters.softKeys.AddSoftKey(view.ManualSetup_Button, "Manual Setup", "", Keys.M);
				GlobalParameters.softKeys.AddSoftKey(view.Verify_Button, "Verify", "", Keys.V);
			}
		}

		public void OnResizeEnd(bool _autoScroll)
		{ view.PageAutoScroll = _autoScroll; }

		public void OnTabSelected(TouchController _touchController)
		{
			// Check for administrator access
			bool administrator = GlobalFunctions.AdministratorCheck();

			// Initialise buttons
			view.ManualSetup_Button.Enabled = false;
			// Both buttons start disabled and are enabled below only for an administrator on a USB
			// comms port; a null controller or port leaves them off.
			view.WindowsSetup_Button.Enabled = false;

			// Display access errors
			if (!administrator)
			{
				view.WelcomeMsgColour = System.Drawing.Color.Red;
				view.WelcomeMsg	= "Administrator access is required to run this feature.\nPlease restart this application using \"Run as administrator\".";
			}

			/* Activate appropriate buttons */
			if (_touchController != null)
			{
				if (_touchController.commsPort != null)
				{
					view.WindowsSetup_Button.Enabled = (administrator && (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB));
					view.ManualSetup_Button.Enabled = (administrator && (_touchController.commsPort.commsPortType == CommsPort.CommsPortType.USB));
				}
			}

			// Verify button should always be enabled
			view.Verify_Button.Enabled = true;
		}

		public void OnWindowsDisplaySetup()
		{
			// Remove display binding information
			if (CommonFunctions.UserHasAdminRights())
			{
				// Bindings and calibration are cleared only with admin rights, and before the tool
				// starts.
				RalviLix.RemoveAllCalibrationData();
				RalviLix.RemoveAllControllerDisplayBindings();
			}

			string processName = "";
			string workingDirectory = "";

			// On 64-bit Windows the Sysnative alias is used, which Windows provides so a 32-bit
			// process can reach the native system folder; otherwise the System folder path is
			// used.
			if (OSInfo.Bits.Contains("64-bit"))
			{ workingDirectory = @"C:\Windows\Sysnative"; processName = workingDirectory+"\\MultiDigiMon.exe"; }
			else
			{ workingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System); processName = workingDirectory+"\\MultiDigiMon.exe"; }

			if (!File.Exists(processName))
			{
				MessageBox.Show("Unable to find file \""+processName+"\" to launch display<==>controller assignment.");
				return;
			}

			try
			{
				ProcessStartInfo startInf = new ProcessStartInfo(processName);
				startInf.Arguments = "-touch";
				startInf.WorkingDirectory = workingDirectory;

				// The finally block turns the wait cursor off even if starting or waiting throws.
				// The outer catch only writes to the console, so the sleep and reload below still
				// run.
				GlobalParameters.mainForm.UseWaitCursor(true);
				try
				{
					// Blocks until the tool exits.
					using (Process process = Process.Start(startInf))
					{ process.WaitForExit(); }
				}
				finally
				{ GlobalParameters.mainForm.UseWaitCursor(false); }

			}
			catch (Exception ex)
			{ Console.WriteLine("I FOUND YOU " + ex.Message); }

			System.Threading.Thread.Sleep(1000);

			// Reloads the bindings and refreshes the main tab so it shows what the tool changed.
			RalviLix.UpdateControllerDisplayBindingFromRegistry();
			GlobalParameters.mainForm.OnMainTabChanged(this, new EventArgs());
		}

		/// <summary>
		/// Silent mode picks display _displayIndex in the combo box for _controllerIndex and saves
		/// with OK, skipping both prompts. Index 0 is the blank item. If either index is out of
		/// range the save is skipped, but the controller reset below still runs. Standard mode
		/// shows the dialog and continues only if the user saved.
		/// </summary>
		public void OnMultiDisplaySetup(RunMode _runMode = RunMode.Standard, int _controllerIndex = 0, int _displayIndex = 0)
		{
			// Created lazily at the main form's location, with the current controller's details so
			// its label is highlighted.
			if (DisplayBinding_Presenter == null)
			{ InitialiseDisplayBindingForm(GlobalParameters.mainForm.GetLocation(), GlobalParameters.controller.GetTouchController().DeviceDetails); }

			if (_runMode == RunMode.Silent)
			{
				if (DisplayBinding_Presenter.HasBindingsChanged(true))
				{
					if ((MultiDisplaySetup.displayListControl.Length > _controllerIndex && MultiDisplaySetup.displayListControl[_controllerIndex].Items.Count > _displayIndex))
					{
						MultiDisplaySetup.displayListControl[_controllerIndex].SelectedIndex = _displayIndex;
						DisplayBinding_Presenter.OnSaveBindings(DialogResult.OK);
					}
				}
				else
				{ return; }
			}
			else
			{
				this.ShowDisplayBindingDialog();
				if (DisplayBinding_Presenter.HasBindingsChanged())
				{ MessageBox.Show("Registry edits complete.\n\nPress \"OK\" to reset all USB touchscreen controllers and activate the assignment.\nIf the assignment is not recognised, restart the PC.", "Touchscreen Assignment", MessageBoxButtons.OK); }
				else
				{ return; }
			}

			// Wisptis caching can cause the assignment to fail, if the executable is about to be re-opened, kill wisptis.
			if (GlobalFunctions.OSVersionMajorCheck(6) && GlobalFunctions.OSVersionMinorCheck(1))
			{ CommonFunctions.killAllProcesses("wisptis"); }

			// The connected list is rebuilt before all USB controllers are reset and the main form
			// exits with a reset.
			CommsUtils.createListOfConnectedTouchControllers(false);
			CommsUtils.ResetAllUSBControllers();
			if (GlobalParameters.mainForm != null)
			{ GlobalParameters.mainForm.ExitForm(ExitType.ResetAllControllers, "Force Device-Display Binding", false); }

			// Runs after the reset, passing the run mode so the view is disposed only in standard
			// mode.
			DestroyDisplayBindingDialog(_runMode);
		}

		/// <summary>
		/// Returns null if identification is already running. The timeout is in seconds: each poll
		/// sleeps 200 ms, so the default 60 allows 300 polls.
		/// </summary>
		public MultiDisplayPresenter.DisplayBindingInfo[] OnIdentifyDisplay(float _timeout = 60)
		{
			if (model.IdentifyDisplaysVisible) { return null; }
			model.IdentifyDisplaysVisible = true;

			int _timer = 0;
			DisplayBindingInfo[] info;
			
			Form[] displayIdentificationForm = model.GenerateDisplayIdentificationForms();
			
			// Lets the new forms paint before their controls are read.
			Application.DoEvents();

			info = new DisplayBindingInfo[displayIdentificationForm.Length];

			for (int i = 0; i < displayIdentificationForm.Length; i++)
			{
				displayIdentificationForm[i].KeyPress += new KeyPressEventHandler(model.SelsaRex_Screen_Ident_key);

				// Gather controller name and display name information for the binding saved event handler
				foreach (Control control in displayIdentificationForm[i].Controls)
				{
					if (control.Name == "ControllerNameLabel")
					{ info[i].ControllerKeyString = control.Text; }
				    if (control.Name == "ScreenNameLabel")
					{ info[i].DisplayKeyString = control.Text; }
				}
			}

			// Reset before polling; the loop ends once the model sets it.
			model.ScreenIdentDone = false;

			// Wait for bind to complete or timeout
			while (!model.ScreenIdentDone && _timer++ < (_timeout * 5))
			{
				System.Threading.Thread.Sleep(200);
				Application.DoEvents();
			}

			for (int i = 0; i < displayIdentificationForm.Length; i++)
			{
				// Both handlers are detached before each form closes.
				displayIdentificationForm[i].MouseClick -= new MouseEventHandler(model.SelsaRex_Screen_Ident_mouse);
				displayIdentificationForm[i].KeyPress -= new KeyPressEventHandler(model.SelsaRex_Screen_Ident_key);
				displayIdentificationForm[i].Close();
			}

			model.IdentifyDisplaysVisible = false;

			// Entries whose form lacks the named labels keep null strings.
			return info;
		}

		public void InitialiseDisplayBindingForm(System.Drawing.Point _point, String _string)
		{
			displayBinding_View = new Views.DisplayBindingView();
			displayBinding_Presenter = new DisplayBindingPresenter(displayBinding_View, _point, _string);

			if (GlobalParameters.mainForm != null)
			{ DisplayBinding_Presenter.SetWindowIcon(GlobalParameters.mainForm.zyIcon); }
		}

		public void ShowDisplayBindingDialog()
		{
			// ShowDialog blocks until the form closes, so the caller checks for changes only after
			// the user is done.
			if (!displayBinding_Presenter.isShown)
			{
				displayBinding_Presenter.isShown = true;

				/* dialog appears on top */
				displayBinding_View.ShowDialog();
			}
		}

		/// <summary>
		/// In standard mode the view is disposed; in both modes the references are dropped, so the
		/// next manual setup builds a new form.
		/// </summary>
		public void DestroyDisplayBindingDialog(RunMode _runMode = RunMode.Standard)
		{
			/* CLOSING!!! */
			if (_runMode == RunMode.Standard)
			{ displayBinding_View.Dispose(); }

			displayBinding_View = null;
			displayBinding_Presenter = null;
		}
	}
}
