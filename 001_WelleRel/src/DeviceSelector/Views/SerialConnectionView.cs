/*
 * A passive Windows Forms dialog for choosing a controller type, COM port and baud rate. It
 * exposes its controls as properties and hands every user event to the assigned presenter, with no
 * logic of its own. The presenter reads and changes the controls through these properties and
 * closes the dialog through CloseForm.
 */
using System;
using Bratetor.SolriTro;
using System.Windows.Forms;
using DeviceSelector.Presenters;

namespace DeviceSelector.Views
{
    public partial class SerialConnectionView : Form, I_SerialConnectionView
    {
        /// <summary>
        /// Must be set before the form is shown, because every event handler calls it without a
        /// null check; an unset presenter throws on the first user action.
        /// </summary>
        public SerialConnectionPresenter Presenter
        {
            get;
            set;
        }

        public ComboBox ControllerType_ComboBox
        {
            get { return comboBox_ControllerType; }
        }

        public ComboBox SerialPort_ComboBox
        {
            get { return comboBox_COMPort; }
        }

        public ComboBox BaudRate_ComboBox
        {
            get { return comboBox_BaudRate; }
        }

        public Button Connect_Button
        {
            get { return button_Connect; }
        }

        public Button Cancel_Button
        {
            get { return button_Cancel; }
        }

        public CheckBox AdvancedSettings_CheckBox
        {
            get { return checkBox_ShowAdvanced; }
        }

        public GroupBox AdvancedSettings_GroupBox
        {
            get { return groupBox_AdvancedSettings; }
        }

        public SerialConnectionView()
        {
            InitializeComponent();
        }

        private void button_Connect_Click(object sender, EventArgs e)
        {
            Presenter.OnConnect_Pressed();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            Presenter.OnCancel_Pressed();
        }

        private void checkBox_ShowAdvanced_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.OnShowAdvancedSettings_Changed();
        }

        /// <summary>
        /// SelectedIndexChanged also fires when the index is set from code, so the presenter can
        /// re-enter its own handlers when it changes the selection.
        /// </summary>
        private void comboBox_ControllerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Presenter.OnControllerType_Selected();
        }

        private void comboBox_COMPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            Presenter.OnSerialPort_Selected();
        }

        private void comboBox_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            Presenter.OnBaudRate_Selected();
        }

        /// <summary>
        /// Asks the presenter for the port list each time the list opens, so ports that appear
        /// after the form is shown can still be chosen.
        /// </summary>
        private void comboBox_COMPort_DropDown(object sender, EventArgs e)
        {            
            Presenter.DetectAvailablePorts();
        }

        public void CloseForm()
        {
            this.Close();
        }
    }
}
