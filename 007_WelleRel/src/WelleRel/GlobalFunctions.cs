/*
 * Static helpers for OS version and admin checks and for filling or updating WinForms controls.
 * Every check returns true when BypassChecks is set. Each update method disables the control while
 * it changes the value, then restores the control's earlier enabled state and focus.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelleRel
{
    public static class GlobalFunctions
    {
        public static bool BypassChecks = false;
        /// <summary>
        /// Compares only the major version, for example version 10.0 passes the default threshold
        /// of 6.
        /// </summary>
        public static bool OSVersionMajorCheck(int _OSVersionNumber = 6)
        {
            if (BypassChecks) { return true; }

            if (Bratetor.SolriTro.OSInfo.Version.Major >= _OSVersionNumber) { return true; }

            return false;
        }

        /// <summary>
        /// Compares the minor version on its own, whatever the major is; for example, 10.0 fails
        /// the default threshold of 1.
        /// </summary>
        public static bool OSVersionMinorCheck(int _OSVersionNumber = 1)
        {
            if (BypassChecks) { return true; }

            if (Bratetor.SolriTro.OSInfo.Version.Minor >= _OSVersionNumber) { return true; }

            return false;
        }

        public static bool AdministratorCheck()
        {
            if (BypassChecks) { return true; }

            return Bratetor.SolriTro.CommonFunctions.UserHasAdminRights();
        }

        /// <summary>
        /// Creates and docks a new T only when the given reference is null. The caller has to keep
        /// the returned control, because passing null again adds another instance to the tab page.
        /// </summary>
        public static UserControl SetupUserControl<T>(TabPage _tabPage, UserControl _userControl)
            where T : UserControl, new()
        {
            if (_userControl == null)
            {
                _userControl = new T();
                _userControl.Dock = DockStyle.Fill;
                _tabPage.Controls.Add(_userControl);
                _userControl.Show();
            }

            return _userControl;
        }

        /// <summary>
        /// Same as the tab-page version, but also clears the margin and padding so the control
        /// fills the panel exactly.
        /// </summary>
        public static UserControl SetupUserControl<T>(Panel _panel, UserControl _userControl)
            where T : UserControl, new()
        {
            if (_userControl == null)
            {
                _userControl = new T();
                _userControl.Dock = DockStyle.Fill;
                _userControl.Margin = Padding.Empty;
                _userControl.Padding = Padding.Empty;
                _panel.Controls.Add(_userControl);
                _userControl.Show();
            }

            return _userControl;
        }

        /// <summary>
        /// Pads the options in the caller's list with leading spaces. Without a delimiter they are
        /// right-aligned to the width of the control. With a delimiter, each option that contains
        /// it is shifted until the delimiter reaches the middle; for example, with a target length
        /// of 20 the middle is 10, so "ab:cd" gains 8 spaces. Options without the delimiter are
        /// left as they are.
        /// </summary>
        public static void DisableComboBoxAndAddValues(ComboBox _control, List<string> _legalOptions, string _defaultOption, string _delimiter)
        {
            // Pad option values to equal maximum length to avoid movement in GUI during value updates

            string sizingString = "";

            // the zero-width space ends the string, so renderers that trim trailing blanks (Mono) still measure the spaces
            while (System.Windows.Forms.TextRenderer.MeasureText(sizingString + "\u200B", _control.Font).Width < _control.ClientSize.Width)
            {
                // The loop stops once the spaces fill the client width, and their count becomes
                // the target length in characters.
                sizingString = " " + sizingString;
            }

            int iMaxOptionLength = sizingString.Length;

            if (_delimiter == "")
            {
                for (int i = 0; i < _legalOptions.Count; i++)
                {
                    while (_legalOptions[i].Length < iMaxOptionLength) { _legalOptions[i] = " " + _legalOptions[i]; }
                }
            }
            else
            {
                int iMiddleOfControl = iMaxOptionLength / 2;
                for (int i = 0; i < _legalOptions.Count; i++)
                {
                    while (_legalOptions[i].IndexOf(_delimiter) >= 0 &&
                        _legalOptions[i].IndexOf(_delimiter) < iMiddleOfControl) { _legalOptions[i] = " " + _legalOptions[i]; }
                }
            }

            // The default becomes the padded option that contains it; if several do, the last one
            // wins, and if none does, the text stays as given.
            foreach (string legalOption in _legalOptions)
            {
                if (legalOption.Contains(_defaultOption))
                {
                    _defaultOption = legalOption;
                }
            }

            bool focused = _control.Focused;
            bool enabled = _control.Enabled;
            _control.Enabled = false;

            foreach (string legalOption in _legalOptions)
            {
                // Existing items are not cleared, so each call appends to the list.
                _control.Items.Add(legalOption);
            }

            _control.Text = _defaultOption;
            _control.Enabled = enabled;

            if (focused) { _control.Focus(); }
        }

        public static void DisableNumericControlAndUpdateValue(NumericUpDown _control, ushort _newValue)
        {
            bool focused = _control.Focused;
            bool enabled = _control.Enabled;
            _control.Enabled = false;

            // Widening the range first keeps the Value assignment from throwing
            // ArgumentOutOfRangeException for a value outside Minimum and Maximum.
            if (_newValue < _control.Minimum) { _control.Minimum = _newValue; }
            if (_newValue > _control.Maximum) { _control.Maximum = _newValue; }

            _control.Value = _newValue;
            _control.Enabled = enabled;

            if (focused) { _control.Focus(); }
        }

        public static void DisableTrackBarControlAndUpdateValue(TrackBar _control, ushort _newValue)
        {
            bool focused = _control.Focused;
            bool enabled = _control.Enabled;
            _control.Enabled = false;

            // The same widening applies here, since TrackBar also rejects values outside its
            // range.
            if (_newValue < _control.Minimum) { _control.Minimum = _newValue; }
            if (_newValue > _control.Maximum) { _control.Maximum = _newValue; }

            _control.Value = _newValue;
            _control.Enabled = enabled;

            if (focused) { _control.Focus(); }
        }

        /// <summary>
        /// Updates the checked state with the same disable-and-restore pattern, without any range
        /// handling.
        /// </summary>
        public static void DisableCheckBoxControlAndUpdateValue(CheckBox _control, bool _newValue)
        {
            bool focused = _control.Focused;
            bool enabled = _control.Enabled;
            _control.Enabled = false;

            _control.Checked = _newValue;
            _control.Enabled = enabled;

            if (focused) { _control.Focus(); }
        }
    }
}
