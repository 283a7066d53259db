/*
 * Declares what the device selector window exposes to its presenter: the form and tab pages, the
 * controller list with its selected-device label, and buttons that open configuration, the test
 * tool, the virtual buttons designer and a serial connection. It also exposes the USB connection
 * pictures with their prompt label and a relaunch timer. The presenter is held through a
 * read-write property.
 */
using System.Windows.Forms;

namespace DeviceSelector
{
    namespace Views
    {
        public interface I_DeviceSelectorView
        {
            // properties
            Presenters.DeviceSelectorPresenter Presenter { get; set; }

            Form        DeviceSelector_Form             { get; }
            TabControl  Main_TabControl                 { get; }
            TabPage     About_TabPage                   { get; }
            TabPage     DeviceSelector_TabPage          { get; }

            Label       SelectedDeviceLabel             { get; }
            ListBox     ControllerList_ListBox          { get; }
            Button      Configure_Button                { get; }
            Button      TestTool_Button                 { get; }
            Button      VirtualButtonsDesigner_Button   { get; }
            Button      SerialConnection_Button         { get; }

            PictureBox  USBConnection_PictureBox        { get; }
            PictureBox  USBConnected_PictureBox         { get; }
            Label       ConnectControllerMessage_Label  { get; }

            Timer       ApplicationRelaunch_Timer       { get; }
        }
    }
}
