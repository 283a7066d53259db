/*
 * Declares the controls a serial connection dialog exposes to its presenter: combo boxes for
 * controller type, serial port and baud rate, an advanced settings check box with its group,
 * Connect and Cancel buttons, and CloseForm.
 */
using System.Windows.Forms;

namespace DeviceSelector
{
    namespace Views
    {
        public interface I_SerialConnectionView
        {
            // properties
            Presenters.SerialConnectionPresenter Presenter { get; set; }

            ComboBox    ControllerType_ComboBox     { get; }
            ComboBox    SerialPort_ComboBox         { get; }
            ComboBox    BaudRate_ComboBox           { get; }

            CheckBox    AdvancedSettings_CheckBox   { get; }
            GroupBox    AdvancedSettings_GroupBox   { get; }

            Button      Connect_Button              { get; }
            Button      Cancel_Button               { get; }

            // methods
            void CloseForm();
        }
    }
}
