/*
 * Runs the sensor test page: InitialiseGUI decides whether the tab page is added and whether its
 * button is enabled, and OnTestSensor reads the controller's inversion flags and opens a modal
 * raw-data window on the monitor that holds the main window. While the window is built, polling
 * and field reads are paused through global flags and the button is disabled. These are restored
 * in OnTestSensor after InitialiseLargeRawDataForm returns, which happens only once any dialog has
 * closed, because ShowDialog blocks. RawData_View is set only while a dialog is open; afterwards
 * it is disposed and cleared, and raw data mode is switched off.
 */
using System.Windows.Forms;

using Bratetor.SolriTro;

using WelleRel.Views;

namespace WelleRel.Presenters
{
    public class TestSensorPresenter
    {
        private readonly I_TestSensorView view;

        // Pointer to each form
        private RawDataView RawData_View;

        // Pointer to each presenter
        RawDataPresenter RawData_Presenter;

        public TestSensorPresenter(I_TestSensorView _view)
        {
            this.view = _view;
            this.view.Presenter = this;
        }


        /// <summary>
        /// All Initialise GUI Setup
        /// </summary>
        public void InitialiseGUI(TabControl _tabControl, TabPage _tabPage, TouchController _touchController)
        {
            // Turn TabPage On Or Off
            if(_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
            {
                // ZXYBC1 controllers get no test page; the tab is never added and the button is
                // left untouched.
                return;
            }
            else if(_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500 && _touchController.commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
            {
                // A ZXY500 reached over a serial port also gets no test page.
                return;
            }

            _tabControl.TabPages.Add(_tabPage);

            if (Customizations.thisCustomization != Bratetor.SolriTro.Customizations.CustomizationOptions.EDGE_X_ZXY200)
            {
                // The button is disabled for the primary video-wall controller; under the
                // EDGE_X_ZXY200 customization its Enabled state is not changed here at all.
                if (MVPContainer.MultiSensor_Presenter.IsPrimaryVideoWallsController(_touchController) == false)
                {
                    view.TestSensor_Button.Enabled = true;
                }
                else
                {
                    view.TestSensor_Button.Enabled = false;
                }
            }

            if(GlobalParameters.softKeys!=null)
            {
                GlobalParameters.softKeys.AddSoftKey(view.TestSensor_Button, "Test Sensor", "", Keys.T);
            }
        }

        /// <summary>
        /// Event Handler to Large Raw Data Form
        /// </summary>
        /// <param name="_autoClose"></param>
        public void OnTestSensor(bool _autoClose = false)
        {
            //Captured User Activity
            ElroNia.tsLog(ElroNia.MonitorLevel.ConfigLevel, "Manual Setup-->Test Sensor");

            if (MVPContainer.IndicatorBar_Presenter != null)
            {
                MVPContainer.IndicatorBar_Presenter.DisableIndicators();
            }

            GlobalParameters.pausePolling = true;
            GlobalParameters.no_GetFields = true;

            // The raw-data form goes on the monitor showing the main window, so SetScreen can
            // maximise it there.
            Screen thisScreen = Screen.FromHandle(GlobalParameters.mainForm.GetWindow().Handle);

            view.TestSensor_Button.Enabled = false;

            // Default all X/Y/SwapXY to be false
            bool tempInvertX = false, tempInvertY = false, tempSwapXY = false;


            // Inversion flags are read only for the multi-touch types and only while connected;
            // otherwise all three stay false. A config value of 1 means on, and any other value
            // off.
            if (GlobalParameters.controller.isConnected)
            {
                switch (GlobalParameters.controller.GetTouchController().touchControllerType)
                {
                    case TouchController.TouchControllerType.ZXY150:
                    case TouchController.TouchControllerType.ZXY200:
                    case TouchController.TouchControllerType.ZXY300:
                    case TouchController.TouchControllerType.ZXY500:
                        tempInvertX = GlobalParameters.controller.GetTouchController().GetConfigParam((int)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__INVERT_X).Value == 1;
                        tempInvertY = GlobalParameters.controller.GetTouchController().GetConfigParam((int)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__INVERT_Y).Value == 1;
                        tempSwapXY = GlobalParameters.controller.GetTouchController().GetConfigParam((int)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__SWAP_XY).Value == 1;
                        break;
                }
            }

            // This call blocks until the raw-data dialog closes, so the restoring lines below run
            // only after the test ends.
            InitialiseLargeRawDataForm(thisScreen, tempInvertX, tempInvertY, tempSwapXY, _autoClose);


            GlobalParameters.pausePolling = false;
            GlobalParameters.no_GetFields = false;

            view.TestSensor_Button.Enabled = true;
        }

        public void CloseTestSensor()
        {
            // Valid only while a dialog is open; RawData_View is null before the first test and
            // after each one.
            RawData_View.Close();
        }

        /// <summary>
        /// Event Handler to Handle Auto Scroll after resize event
        /// </summary>
        /// <param name="_bAutoScroll"></param>
        public void OnResizeEnd(bool _bAutoScroll)
        {
            view.PageAutoScroll = _bAutoScroll;
        }


        /// <summary>
        /// Display Large Raw Data On Selected Monitor With Auto Resize As Per Monitor Resolution
        /// </summary>
        public void InitialiseLargeRawDataForm(Screen _thisScreen, bool _invertX, bool _invertY, bool _swapXY, bool _autoClose)
        {
            // ZXY100 and ZXY110 always get false flags because they draw wire levels rather than
            // cells. Any other type creates no form, so RawData_View stays null and no dialog is
            // shown.
            switch (GlobalParameters.controller.GetTouchController().touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                case TouchController.TouchControllerType.ZXY110:
                    // If these controllers are being used then leave all XY/SwapXY setup to false
                    CreateLargeRawDataForm(_thisScreen, false, false, false, _autoClose);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    // Provide correct parameters for these controllers
                    CreateLargeRawDataForm(_thisScreen, _invertX, _invertY, _swapXY, _autoClose);
                    break;
            }

            if (RawData_View != null)
            {
                // The main window owns the dialog, so the dialog stays modal to it. After it
                // closes, the view is disposed and raw data mode is switched off, even if the
                // form's own closing handler already did so.
                RawData_View.ShowDialog(GlobalParameters.mainForm.GetWindow());
                RawData_View.Dispose();
                RawData_View = null;

                if (GlobalParameters.controller.GetTouchController() != null)
                {
                    GlobalParameters.controller.GetTouchController().SetRawDataMode(false);
                }
            }
        }

        private void CreateLargeRawDataForm(Screen _thisScreen, bool _invertX, bool _invertY, bool _swapXY, bool _autoClose)
        {
            // A new view and presenter are made for every test. The constructor only links them
            // and stores the controller and flags; the displays are built and raw data mode is
            // enabled when the form loads.
            RawData_View = new RawDataView();
            RawData_Presenter = new RawDataPresenter(RawData_View, GlobalParameters.controller.GetTouchController(), _invertX, _invertY, _swapXY, _autoClose);
            RawData_Presenter.SetScreen(_thisScreen);
        }
    }
}
