/*
 * Lets form buttons act as keyboard shortcuts and switches each button's caption between normal
 * and alternate text while Alt is held. SoftKeysManager keeps an ordered list of SoftKey entries.
 * OnAltKeyDown shows the alternate captions and passes the key to the presenter for the current
 * tab. OnAltKeyUp restores the normal captions and clicks the first enabled button bound to the
 * released key. The keyPressed flag links the two handlers: key-down clears it, presenters may set
 * it, and key-up clicks a button only while it is still false.
 */
using Bratetor.SolriTro;
using System.Windows.Forms;
using System.Collections.Generic;
using WelleRel.Presenters;

namespace WelleRel
{
	public class SoftKey
	{
		public Keys softKeyKeyCode;
		public Button softKeyButton;
		public string normalText;
		public string altText;

		/// <summary>
		/// The button caption is set to the normal text as soon as the entry is built, so a new or
		/// replaced key never shows stale text.
		/// </summary>
		public SoftKey(Button _newSoftKeyButton, string _newNormalText, string _newAltText, Keys _newSoftKeyCode)
		{
			softKeyButton = _newSoftKeyButton;
			normalText = _newNormalText;
			altText = _newAltText;
			softKeyKeyCode = _newSoftKeyCode;

			softKeyButton.Text = normalText; // Set text to this new object
		}
	}

	public class SoftKeysManager
	{
		public List<SoftKey> SoftKeysContainer
		{
			get
			{
				return softKeysContainer;
			}
		}

		private List<SoftKey> softKeysContainer;

		// Triggers for Alt Hotkeys
		bool ShowAltKeys;
		MainFormPresenter MainForm;
		bool keyPressed;

		public SoftKeysManager(MainFormPresenter _mainForm)
		{
			MainForm = _mainForm;
			softKeysContainer = new List<SoftKey>();
			ShowAltKeys = false;
		}

		public void Initialise()
		{
			ShowHideSoftKeys(false);
		}

		public SoftKey GetSoftKey(int _index)
		{
			return softKeysContainer[_index];
		}

		public void AddSoftKey(Button _uiButton, string _normalText, string _altText, Keys _keybind)
		{
			softKeysContainer.Add(InstantiateSoftKey(_uiButton, _normalText, _altText, _keybind));
		}

		public void UpdateSoftKey(int _index, Button _uiButton, string _newNormalText, string _newAltText, Keys _newKeybind)
		{
			// An index outside the list throws from the indexer; this check only skips slots that
			// hold null.
			if (softKeysContainer[_index] != null)
			{
				softKeysContainer[_index] = InstantiateSoftKey(_uiButton, _newNormalText, _newAltText, _newKeybind);
			}
		}

		public void RemoveSoftKey(int _index)
		{
			if (softKeysContainer[_index] != null)
			{
				// RemoveAt shifts every later entry down by one, so indexes held by callers for
				// those keys change.
				softKeysContainer[_index] = null;
				softKeysContainer.RemoveAt(_index);
			}
		}

		public void ShowHideSoftKeys(bool _showAltKeys)
		{
			foreach (var item in softKeysContainer)
			{
				if (_showAltKeys)
				{
					// With no alternate text the normal caption gets a leading "&", which WinForms
					// draws as an underlined mnemonic, e.g. "Save" becomes "&Save".
					if (item.altText == "")
					{
						item.softKeyButton.Text = item.normalText; // Set text to this new object
						item.softKeyButton.Text = "&" + item.softKeyButton.Text;
					}
					else
					{
						item.softKeyButton.Text = item.altText; // Set text to this new object
					}
				}
				else
				{
					item.softKeyButton.Text = item.normalText; // Set text to this new object
				}
			}
			// Recording the state lets OnAltKeyDown skip redrawing the captions on repeated Alt
			// key-downs.
			ShowAltKeys = _showAltKeys;
		}

		private SoftKey InstantiateSoftKey(Button _uiButton, string _normalText, string _altText, Keys _keybind)
		{
			return new SoftKey( _uiButton, _normalText, _altText, _keybind );
		}

		/// <summary>
		/// Called on an Alt-Key-Up event
		/// </summary>
		/// <param name="_e">The Alt Key-Up event object</param>
		public void OnAltKeyUp(KeyEventArgs _e, TouchController _touchController)
		{
			// Keys.Menu is the Alt key itself, so releasing Alt undoes the alternate captions and
			// slider hints.
			if(_e.KeyCode == Keys.Menu && ShowAltKeys)
			{
				ShowHideSoftKeys(false);
				MVPContainer.Sensitivity_Presenter.ShowHideSliderHints(_touchController, false);
			}

			if(!keyPressed)
			{
				foreach (var item in softKeysContainer)
				{
					// Only the first enabled button bound to this key is clicked, and keyPressed
					// stops a second click before the next key-down.
					if (_e.KeyCode == item.softKeyKeyCode && item.softKeyButton.Enabled)
					{
						keyPressed = true;
						item.softKeyButton.PerformClick();
						break; // break from the loop once found!!
					}
				}
				ShowHideSoftKeys(false);
			}
			
		}

		/// <summary>
		/// Called on a pressed Alt-Key-Down (modifier) event
		/// </summary>
		/// <param name="_e">The Alt Key-Down event object</param>
		public void OnAltKeyDown(KeyEventArgs _e, TouchController _touchController)
		{
			keyPressed = false;
			if ((_e.Modifiers & Keys.Alt) == Keys.Alt)
			{
				// Suppressing the key press keeps Alt combinations from reaching the focused
				// control.
				_e.SuppressKeyPress = true;
				if (_e.KeyCode == Keys.F4)
				{
					MainForm.ExitForm(ExitType.Normal, null, false);
				}

				if (!ShowAltKeys)
				{
					ShowHideSoftKeys(true);
				}
			}

			if (ShowAltKeys)
			{
				// The current tab chooses the presenter; each presenter gets the keyPressed flag
				// and returns its new value.
				if (GlobalParameters.currentMainTab == TabPages.InstallWizard)
				{
					keyPressed = MVPContainer.InstallWizard_Presenter.OnActuateKeyCode(_e, keyPressed, _touchController);
				}

				else if (GlobalParameters.currentMainTab == TabPages.ManualSetup &&
						GlobalParameters.currentSettingsTab == TabPages.ControllerOptions)
				{
					keyPressed = MVPContainer.ControllerOptions_Presenter.OnActuateKeyCode(_e, keyPressed);
				}

				else if (GlobalParameters.currentMainTab == TabPages.ManualSetup &&
						GlobalParameters.currentSettingsTab == TabPages.Sensitivity)
				{
					MVPContainer.Sensitivity_Presenter.ShowHideSliderHints(_touchController, true);
					keyPressed = MVPContainer.Sensitivity_Presenter.OnActuateKeyCode(_e, keyPressed);
				}

				else if (GlobalParameters.currentMainTab == TabPages.ManualSetup &&
						GlobalParameters.currentSettingsTab == TabPages.PalmRejection)
				{
					keyPressed = MVPContainer.PalmRejection_Presenter.OnActuateKeyCode(_e, keyPressed);
				}

				else if (GlobalParameters.currentMainTab == TabPages.ManualSetup &&
						GlobalParameters.currentSettingsTab == TabPages.AxisOptions)
				{
					keyPressed = MVPContainer.AxisOptions_Presenter.OnActuateKeyCode(_e, keyPressed);
				}
			}
		}
	}
}
