/*
 * Builds a dialog that lists each compatible touch controller with a drop-down of displays, and
 * writes the chosen controller-to-display pairs through RalviLix when the user saves. The
 * constructor places the view, measures the text height and builds the list. BuildDisplayList
 * filters the controllers, then gives each one a group box holding a display combo box and a
 * controller label. Those controls live in the static arrays of MultiDisplaySetup, indexed by
 * controller, and two dictionaries map the shown display and controller text back to their raw
 * reference strings. OnSaveBindings reads those arrays and dictionaries, so the list must be built
 * before it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel.Presenters
{
	public class DisplayBindingPresenter
	{
		/* VARIABLES */
		private readonly Views.I_DisplayBindingView view;

		/// <summary>
		/// Set to true by ShowDisplayBindingDialog before the modal show and cleared by OnExit;
		/// while true, ShowDisplayBindingDialog will not show the dialog again.
		/// </summary>
		public bool isShown;
		/// <summary>
		/// Key is the text shown in a combo box, value is the display reference from its first
		/// double backslash onward; OnSaveBindings uses it to turn the selected text back into a
		/// device ID. On a duplicate key the first entry is kept.
		/// </summary>
		private Dictionary<string, string> DisplayReferences = new Dictionary<string, string>();
		/// <summary>
		/// Key is the label text made by GetControllerName, value is the full controller string;
		/// OnSaveBindings needs it to find the device path for each label.
		/// </summary>
		private Dictionary<string, string> ControllerReferences = new Dictionary<string, string>();
		private GroupBox[] ControllerBindingGroups;
		private Font localFont = new Font("Segoe UI", 10);
		/// <summary>
		/// Used only as sample text to measure the height of one line in localFont.
		/// </summary>
		private string localString = "AQjly0123456789!£$%^&*()@";
		private bool disableButtons;
		private bool bindingHasChanged;
		private string currentControllerKey;
		private int stringHeight;
		private int stringPadding = 25;

		/* CONSTRUCTORS */
		public DisplayBindingPresenter(Views.I_DisplayBindingView _view, Point p, string s)
		{
			view = _view;
			view.Presenter = this;

			InitialiseGUI(p, s);
		}

		/* METHODS */
		public void InitialiseGUI(Point _point, string _string)
		{
			/* Initialise GUI */
			view.DisplayBinding_Location = new Point(_point.X + 10, _point.Y + 10);

			// Line height plus 25 of padding; a measured height of 19 gives 44.
			stringHeight = TextRenderer.MeasureText(localString, localFont).Height + stringPadding;

			// Left null when no string is given, in which case GenerateControllerLabel highlights
			// no label.
			if (_string != null)
			{ currentControllerKey = RalviLix.GetControllerUniqueKey(_string); }

			view.DisplayBinding_KeyUp = new KeyEventHandler(OnKeyUp);

			// Runs last because building the entries reads stringHeight and currentControllerKey,
			// both set above.
			BuildDisplayList();
		}

		public void SetWindowIcon(Icon _icon)
		{ view.DisplayBinding_Icon = _icon; }
		

		/// <summary>
		/// Passing true always reports a change, which the silent caller uses. Otherwise the result
		/// is true only after this instance has saved with OK.
		/// </summary>
		public bool HasBindingsChanged(bool _forceChange = false)
		{
			if (_forceChange)
			{ return true; }
			else
			{ return bindingHasChanged; }
		}

		public void OnKeyUp(object sender, KeyEventArgs e)
		{ if (e.KeyCode == Keys.Escape) { view.CloseForm(); } }


		/// <summary>
		/// With DialogResult.None the user is asked to confirm; a caller passing OK skips the
		/// prompt. Any result other than OK leaves everything unchanged.
		/// </summary>
		public void OnSaveBindings(DialogResult _result = DialogResult.None)
		{
			/* Verify screen selection */
			if (disableButtons) { return; }
			// Saving needs at least one combo box with a selection; the unused null slots at the
			// end of the array are skipped. The blank first item, at index 0, still counts as a
			// selection.
			bool bValidSelection = false;
			for (int i = 0; i < MultiDisplaySetup.displayListControl.Length; ++i)
			{
				if (MultiDisplaySetup.displayListControl[i] != null && MultiDisplaySetup.displayListControl[i].SelectedIndex != -1)
				{
					bValidSelection = true;
					break;
				}
			}
			if (!bValidSelection)
			{
				MessageBox.Show("Invalid selection. Press \"Cancel\" to close without making changes.");
				return;
			}

			if (_result == DialogResult.None)
			{
				_result = MessageBox.Show("Press \"OK\" to modify the registry settings at\nHKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Wisp\\Pen\\\n\nAlso, the calibration data for the controllers will be reset", "Touchscreen Assignment", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
			}

			if (_result == DialogResult.OK)
			{
				bindingHasChanged = true;
				// All bindings are cleared first, so a controller left on the blank item ends with
				// no binding at all.
				RalviLix.RemoveAllControllerDisplayBindings();

				/* Save the TouchController -> Monitor bindings */
				for (int _controller = 0; _controller < MultiDisplaySetup.numControllers; ++_controller)
				{
					// The label text must be a key of ControllerReferences, because the full
					// controller string is needed to get the device path.
					string devicePath = CommsUtils.getDevicePathFromDeviceDetails(1, ControllerReferences[MultiDisplaySetup.controllerLabel[_controller].Text]);

					// The key written for each controller is "20-" followed by its device path.
					string registryKey = "20-";
					registryKey += devicePath;

					// The blank item yields "", so no binding is written for that controller.
					string displayStr = MultiDisplaySetup.displayListControl[_controller].Text;
					if (displayStr != "")
					{
						// Selected text to stored reference to device ID; an empty ID skips that
						// controller.
						string tempDisplayStr = DisplayDevices.GetDeviceIDFromDeviceStr(DisplayReferences[displayStr]);
						if (tempDisplayStr.Length > 0)
						{ RalviLix.SetDisplayForController(registryKey, tempDisplayStr); }
					}
				}

				RalviLix.RemoveAllCalibrationData();

				/* Inconvenience user while Windows appreciates that something has changed */
				view.Enabled = false;
				System.Threading.Thread.Sleep(1000);
				view.Enabled = true;

				// Reloads bindings from the registry so the in-memory state matches what was just
				// written, then closes the dialog.
				RalviLix.UpdateControllerDisplayBindingFromRegistry();
				view.CloseForm();
			}
		}

		public void OnExit(object sender, EventArgs e)
		{
			// Clearing the flag lets ShowDisplayBindingDialog show the form again.
			isShown = false;
			view.CloseForm();
		}

		/// <summary>
		/// Once set, OnSaveBindings returns at once; nothing in this class clears it.
		/// </summary>
		public void Disable()
		{ disableButtons = true; }

		/* DISPLAY BINDING METHODS */
		private void BuildDisplayList()
		{
			/* Reset */
			view.DisplayBinding_Panel.Controls.Clear();
			DisplayReferences.Clear();
			ControllerReferences.Clear();

			// numControllers is static and shared, so it is recounted from zero on every rebuild.
			MultiDisplaySetup.numControllers = 0;
			List<string> validControllers = new List<string>();
			foreach (string s in GetCompatibleControllerList())
			{
				// Only entries containing both "vid_" and "pid_" are counted and listed.
				if (s.Contains("vid_") && s.Contains("pid_"))
				{ ++MultiDisplaySetup.numControllers; validControllers.Add(s); }
			}

			// The arrays hold four slots more than there are controllers, and the extra slots stay
			// null; with 2 controllers each array has length 6 and slots 2 to 5 are null.
			MultiDisplaySetup.controllerLabel = new Label[MultiDisplaySetup.numControllers + 4];
			MultiDisplaySetup.displayListControl = new ComboBox[MultiDisplaySetup.numControllers + 4];
			ControllerBindingGroups = new GroupBox[MultiDisplaySetup.numControllers + 4];

			/* Create display bindings for all compatible controllers */
			bool bUserHasAdminRights = GlobalFunctions.AdministratorCheck();
			// Passed as the starting display index. If no display matches, AssignDisplayOptions
			// returns -1 unchanged, and the combo box is left without a selection.
			int controllerIndex = -1;
			int locationY = 10;
			int margin = 50;

			// The margin rises from 50 to 75 once there are more than four controllers.
			if (MultiDisplaySetup.numControllers > 4)
			{ margin += 25; }

			for (int i = 0; i < MultiDisplaySetup.numControllers; i++)
			{
				string currentDisplayStr = null;
				string controllerKey = RalviLix.GetControllerUniqueKey(validControllers[i].ToString());

				// With no unique key the current display stays null, so nothing is preselected.
				if (controllerKey != null)
				{
					currentDisplayStr = RalviLix.GetDisplayByController(controllerKey);
				}

				string controllerName = validControllers[i].ToString();
				string controllerStr = GetControllerName(controllerName);
				// When two controllers produce the same label text, only the first is stored, and
				// both labels resolve to that controller string.
				if (!ControllerReferences.ContainsKey(controllerStr))
				{ ControllerReferences.Add(GetControllerName(controllerName), controllerName); }

				/* Allocate groupbox */
				GenerateDisplayBindingEntry(i, controllerStr, bUserHasAdminRights, this.localFont, new Point(25, locationY), margin, stringHeight, currentDisplayStr, controllerIndex);

				// The Point is passed by value, so the Y position only advances here, by the combo
				// box height plus 50.
				locationY += MultiDisplaySetup.displayListControl[i].Size.Height + 50;
			}
		}

		private string GetDisplayName(string _screenReference, string _screenResolution)
		{
			// Drops the first four characters and splits on backslashes: segment 0 is the name,
			// and the ID is whatever follows the first '#' in segment 4. The reference needs at
			// least five segments, with a '#' in the fifth.
			string[] displaySplit = _screenReference.Substring(4,_screenReference.Length - 4).Split('\\');
			string displayName = displaySplit[0];
			string displayID = displaySplit[4].Split('#')[1];

			return "Display: " + displayName + " | Display ID: " + displayID + " | Display Resolution: " + _screenResolution;
		}

		private string GetControllerName(string _controllerReference)
		{
			// The name is the text before the first space.
			string controllerName = _controllerReference.Split(' ')[0];

			if (_controllerReference.Contains("sn="))
			{
				// After the first '[', ']' is turned into a space and the text after '=' is kept:
				// "ABC [sn=123]" gives "sn=123 " and then "123 ".
				string controllerSN = _controllerReference.Split('[')[1];
				controllerSN = controllerSN.Replace(']', ' ');
				controllerSN = controllerSN.Split('=')[1];
				return "Controller: " + controllerName + " | Serial Number: " + controllerSN;
			}
			else
			{
				// Without a serial number, the text from the first '[' through the last ']' is
				// kept: "ABC [COM3]" gives "[COM3]".
				int startIndex = _controllerReference.IndexOf("[");
				int length = _controllerReference.LastIndexOf("]")+1 - startIndex;
				string controllerPort = _controllerReference.Substring(startIndex, length);
				return "Controller: " + controllerName + " | Connection Info: " + controllerPort;
			}
		}

		private List<string> GetCompatibleControllerList()
		{
			List<string> controllerList = MultiDisplaySetup.getControllerList();
			List<string> list = new List<string>();

			foreach (string controllerString in controllerList)
			{
				// Controllers whose string contains this model text are left out of the list.
				if (!controllerString.Contains("ZXYBC1-U-OFF-50-A"))
				{ list.Add(controllerString); }
			}
			return list;
		}

		/// <summary>
		/// Fills the combo box with every display and returns the index to select. Displays come
		/// after the blank item, so display i sits at index i + 1, and a later match overrides an
		/// earlier one: a match on display 0 returns 1. If nothing matches, the passed index is
		/// returned unchanged.
		/// </summary>
		private int AssignDisplayOptions(ComboBox _displayControl, string _currentDisplayStr, int _currentDisplay)
		{
			for (int i = 0; i < MultiDisplaySetup.displayList.Count; i++)
			{
				string displayReference = MultiDisplaySetup.displayList[i].ToString();
				string deviceName = DisplayDevices.GetDeviceNameFromDisplayDeviceStr(displayReference);
				string deviceResolution = "";
				Screen deviceScreen = DisplayDevices.GetScreenByDeviceName(deviceName);

				if (deviceScreen != null)
				{ deviceResolution = deviceScreen.Bounds.Width.ToString() + "x" + deviceScreen.Bounds.Height.ToString(); }

				// Keeps the reference from its first double backslash onward; GetDisplayName and
				// DisplayReferences both use this substring.
				string displayReferenceSubstr = displayReference.Substring(displayReference.IndexOf(@"\\"));
				string displayStr = GetDisplayName(displayReferenceSubstr, deviceResolution);
				if (!DisplayReferences.ContainsKey(displayStr))
				{ DisplayReferences.Add(displayStr, displayReferenceSubstr); }

				_displayControl.Items.Add(displayStr);

				if (_currentDisplayStr != null)
				{
					// A plain substring test, so the binding read from the registry only has to
					// appear somewhere in the reference.
					if (displayReference.Contains(_currentDisplayStr))
					{ _currentDisplay = i + 1; }
				}
			}

			return _currentDisplay;
		}
		
		/// <summary>
		/// Creates the group, adds it to the panel, then fills it with the combo box and the label,
		/// storing each in the shared arrays at _index. Point is a value type, so the Y updates
		/// made here do not reach the caller.
		/// </summary>
		private void GenerateDisplayBindingEntry(int _index, string _controllerName, bool _bUserHasAdminRights, Font _localFont, Point _newLocation, int _margin, int _stringHeight, string _currentDisplayStr, int _currentDisplay)
		{
			/* Allocate Groupbox */
			ControllerBindingGroups[_index] = GenerateDisplayBindingGroup(_index);
			view.DisplayBinding_Panel.Controls.Add(ControllerBindingGroups[_index]);

			/* Allocate monitor comboBox */
			MultiDisplaySetup.displayListControl[_index] = GenerateDisplayListComboBox(_bUserHasAdminRights, _localFont, _newLocation, _margin, _stringHeight, _currentDisplayStr, _currentDisplay);
			ControllerBindingGroups[_index].Controls.Add(MultiDisplaySetup.displayListControl[_index]);

			/* Update Point location */
			_newLocation.Y = _newLocation.Y + (MultiDisplaySetup.displayListControl[_index].Size.Height + 20);

			/* Allocate controller label */
			MultiDisplaySetup.controllerLabel[_index] = GenerateControllerLabel(_controllerName, _bUserHasAdminRights, _localFont, _newLocation, _margin, _stringHeight);
			ControllerBindingGroups[_index].Controls.Add(MultiDisplaySetup.controllerLabel[_index]);

			/* Update Point location */
			_newLocation.Y += MultiDisplaySetup.controllerLabel[_index].Height;
		}
		
		private GroupBox GenerateDisplayBindingGroup(int _index)
		{
			// The title counts down: with 3 controllers, index 0 is "Controller 3" and index 2 is
			// "Controller 1".
			return new GroupBox()
			{
				Text = "Controller " + (MultiDisplaySetup.numControllers - _index).ToString() + " Binding",
				Dock = DockStyle.Top,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				AutoSize = true,
				Padding = new Padding(20, 10, 20, 10)
			};
		}

		private ComboBox GenerateDisplayListComboBox(bool _bUserHasAdminRights, Font _localFont, Point _newLocation, int _margin, int _stringHeight, string _currentDisplayStr, int _currentDisplay)
		{
			// The blank first item stands for "no display" and is what OnSaveBindings sees as
			// empty text. The box is only usable with admin rights.
			ComboBox _displayControl = new ComboBox()
			{
				DropDownStyle = ComboBoxStyle.DropDownList,
				Items = { "" },
				Enabled = _bUserHasAdminRights,
				Font = _localFont,
				Dock = DockStyle.Top
			};
			// Add key events to the current combobox, so user can use "Esc" to close form as expected
			_displayControl.KeyUp += new KeyEventHandler(OnKeyUp);

			int currentDisplay = AssignDisplayOptions(_displayControl, _currentDisplayStr, _currentDisplay);
			// A result of -1 leaves the box without a selection.
			if (currentDisplay >= 0)
			{ _displayControl.SelectedIndex = currentDisplay; }
			
			return _displayControl;
		}

		private Label GenerateControllerLabel(string _controllerName, bool _bUserHasAdminRights, Font _localFont, Point _newLocation, int _margin, int _stringHeight)
		{
			Label _controllerLabel = new Label()
			{
				AutoSize = false,
				BorderStyle = BorderStyle.None,
				Enabled = _bUserHasAdminRights,
				Font = _localFont,
				UseMnemonic = false,		// This stops "&" displaying an underscore
				Text = _controllerName,
				Dock = DockStyle.Top,
				TextAlign = ContentAlignment.TopCenter
			};
			
			// If this controller is being interfaced through SelsaRex, highlight it
			if (currentControllerKey != null)
			{
				// A substring match against the label text, so any label containing the key is
				// highlighted.
				if (_controllerLabel.Text.Contains(currentControllerKey))
				{
					_controllerLabel.BackColor = SystemColors.Highlight;
					_controllerLabel.ForeColor = SystemColors.HighlightText;
				}
			}

			return _controllerLabel;
		}
	}
}
