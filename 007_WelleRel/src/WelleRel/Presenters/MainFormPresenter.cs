#region Using directives.

using System;
using System.Drawing;
using System.Windows.Forms;

using Bratetor.SolriTro;
using static Bratetor.SolriTro.TouchController;
using Bratetor.SolriTro.ZXBS;
using static Bratetor.SolriTro.ZXY100;
using static Bratetor.SolriTro.ZXY150;
using static Bratetor.SolriTro.ZXYBC1;

using Views = WelleRel.Views;
using Models = WelleRel.Models;
using WelleRel.Views;

#endregion

namespace WelleRel.Presenters
{
	#region MainFormPresenter
	public class MainFormPresenter
	{
		#region Declarations.

		private readonly Views.I_MainFormView view;

		public Icon zyIcon;
		public ExitType ExitReason = ExitType.Unknown;

		#endregion

		#region Constructor
		/// <summary>Default Constructor</summary>
		public MainFormPresenter( Views.I_MainFormView _view )
		{
			view = _view;
			view.Presenter = this;

			InitialiseForm();
		}
		#endregion

		#region Initialisation
		/// <summary>Used to Initialise the _Form</summary>
		private void InitialiseForm()
		{
			ElroNia.tsLog( 2, "START _Form" );

			try
			{ ElroNia.LogHeader( "SelsaRex: " + BuildData_SelsaRex.InLineVersion() ); }
			catch ( Exception ) {}

			//Init Icon.
			zyIcon = view.MainForm.Icon;

			//Init Title.
			view.MainForm.Text = BuildData_SelsaRex.InLineVersion().Replace( "App:", "SelsaRex" ).Replace( " Library: ", "_" );

			//Initialise the display information.
			MultiDisplaySetup.Setup();

			//Update the controller display binding based on the cache'd registry data.
			RalviLix.UpdateControllerDisplayBindingFromRegistry();

			//Set User Interface colour if it's not RC.
			if ( BuildData_SelsaRex.buildStatus != BuildData_SelsaRex.BuildStatus.RC )
			{
				MVPContainer.AboutPage_Presenter.SetVersionColour( System.Drawing.Color.Red );
			}
		
			//Setup the images overlay - used when the firmware update screen is loading due to use of Invokes.

			view.LoadingOverlay_PictureBox.BringToFront();
			view.LoadingOverlay_PictureBox.Visible = true;

			//View Hidden by default.
			view.MainForm.Visible = false;

			//Hide the screenz.
			HideGUI();

			ElroNia.tsLog( 2, "END _Form" );
		}

		/// <summary>Used to Initialise the _Form on Load</summary>
		public void OnFormLoad()
		{
			GlobalParameters.softKeys.Initialise();

			view.MainForm.TopMost = true;
			view.MainForm.TopMost = false;

		}

		/// <summary>Used to Initialise the _Form on Shown</summary>
		public void OnFormShow()
		{
			ElroNia.tsLog( 2, "START _Form_Shown" );

			//Create the IndicatorBar class.
			MVPContainer.IndicatorBar_View = GlobalFunctions.SetupUserControl<Views.IndicatorBarView>( view.IndicatorBar_Panel, MVPContainer.IndicatorBar_View );
			MVPContainer.IndicatorBar_Presenter = new IndicatorBarPresenter( ( Views.IndicatorBarView ) MVPContainer.IndicatorBar_View );
			MVPContainer.IndicatorBar_Presenter.InitialiseIndicators();	//Request Indicator display update.
			
			//controller is disconnected lets look for anything connected to SelsaRex
			if ( ! GlobalParameters.controller.isConnected )
			{
				GlobalParameters.controller.SearchForNewDevices();
			}

			//Make the Form visible, unless the search found no controller and closed it
			if ( view.MainForm.IsDisposed ) return;
			view.MainForm.Visible = true;

			view.LoadingOverlay_PictureBox.SendToBack();    //Move the overlay from foreground display.
			view.LoadingOverlay_PictureBox.Visible = false; //Hide

			ElroNia.tsLog( 2, "END _Form_Shown" );
		}

		/// <summary>The form is just about to close.</summary>
		public void OnFormClosing()
		{
			//force disconnexion as quickly as possible
			GlobalParameters.controller.Disconnect( true );
		}

		/// <summary>The form closed.</summary>
		public void OnFormClosed()
		{
			if ( ExitReason == ExitType.Unknown )
			{
				//no exit reason specified so it must have been normal
				ExitReason = ExitType.Normal;
			}

			ElroNia.FlushAll( "Form_Closed" );
		}

		/// <summary>Used to Initialise the _Form on Resize_Begin</summary>
		public void OnFormResizeBegin()
		{
			//Stop the timer
			MVPContainer.IndicatorBar_Presenter.StopIndicatorTimer( true );	//Allow time for any current actions to complete.
		}

        /// <summary>Used to Initialise the _Form on Resize_End</summary>
        public void OnFormResizeEnd()
        {
            Size screenSize;            

            //Resize Form
            screenSize = Screen.FromControl( view.MainForm ).WorkingArea.Size;

            bool bScroll = false;

            //Check if display is smaller then 800x600
            if (screenSize.Width <= 800 || screenSize.Height <= 600)
            {
                //Maintain Full screen
                view.MainForm.MinimumSize = screenSize;
                view.MainForm.MaximumSize = screenSize;
                view.MainForm.Size = screenSize;
                //'Set Window to Maximized Mode to remove Frames and Title Bar. 
                //'Toggle the MaximizeBox property to ensure WindowState is set to MAXIMIZE.
                //'If Maximize box is already false you don't need to toggle this setting but 
                //'you must always set WindowState = MAXIMIZE.
                view.MainForm.MaximizeBox = true;
                view.MainForm.WindowState = FormWindowState.Maximized;
                view.MainForm.MaximizeBox = false;
                bScroll = true;
            }
            else
            {
                screenSize.Width = 800;
                screenSize.Height = 600;

                //Normalise the Size of the _Form
                view.MainForm.MinimumSize = screenSize;
                view.MainForm.MaximumSize = screenSize;
                view.MainForm.Size = screenSize;
                //Set Window back to Normal
                view.MainForm.MaximizeBox = true;
                view.MainForm.WindowState = FormWindowState.Normal;
                view.MainForm.MaximizeBox = false;
                bScroll = false;
            }

            //Turn on scrolling if necessary.
            view.ManualSetup_TabPage.AutoScroll = bScroll;

            //Update and resize Presenters.
            MVPContainer.FirmwareUpdate_Presenter.OnResizeEnd(bScroll);
            MVPContainer.InstallWizard_Presenter.OnResizeEnd(bScroll);
            MVPContainer.MultiDisplay_Presenter.OnResizeEnd(bScroll);
            MVPContainer.ControllerOptions_Presenter.OnResizeEnd(bScroll);
            MVPContainer.Sensitivity_Presenter.OnResizeEnd(bScroll);
            MVPContainer.PalmRejection_Presenter.OnResizeEnd(bScroll);
            MVPContainer.AxisOptions_Presenter.OnResizeEnd(bScroll);
            MVPContainer.ActiveArea_Presenter.OnResizeEnd(bScroll);
            MVPContainer.TestSensor_Presenter.OnResizeEnd(bScroll);

            //Resume the Indicator_Timer.
            MVPContainer.IndicatorBar_Presenter.ResumeIndicatorTimer();
        }

        #region SoftKey handling.
        /// <summary>Used to detect when the "Alt" Key is being pressed.</summary>
        public void OnKeyDown(object _sender, KeyEventArgs _e)
        {
            GlobalParameters.softKeys.OnAltKeyDown(_e, GlobalParameters.controller.GetTouchController());
        }

        /// <summary>Used to detect when the "Alt" Key is being pressed.</summary>
        public void OnKeyUp(object _sender, KeyEventArgs _e)
        {
            GlobalParameters.softKeys.OnAltKeyUp(_e, GlobalParameters.controller.GetTouchController());
        }
        #endregion

        #endregion

        #region Global GUI handling code.
        /// <summary>GUI initialisation entry point.</summary>
        public void InitialiseGUI(Controller _controller)
        {
            ElroNia.tsLog(2, "START:  SetupGUIForControllerType");

            //Because of repeated calls to this function the sheets must be cleared
            view.Main_TabControl.Visible = false;
            ClearTabGroups();

            //Initialise MultiDisplayTab
            MVPContainer.MultiDisplay_Model = new Models.MultiDisplayModel();
            MVPContainer.MultiDisplay_View = GlobalFunctions.SetupUserControl<Views.MultiDisplayView>(view.MultiDisplay_TabPage, MVPContainer.MultiDisplay_View);
            MVPContainer.MultiDisplay_Presenter = new MultiDisplayPresenter((Views.MultiDisplayView)MVPContainer.MultiDisplay_View, MVPContainer.MultiDisplay_Model);
            MVPContainer.MultiDisplay_Presenter.InitialiseGUI(view.Main_TabControl, view.MultiDisplay_TabPage, _controller);

            //Initialise MultiSensorTab
            MVPContainer.MultiSensor_View = GlobalFunctions.SetupUserControl<Views.MultiSensorView>(view.MultiSensor_TabPage, MVPContainer.MultiSensor_View);
            MVPContainer.MultiSensor_Presenter = new MultiSensorPresenter((Views.MultiSensorView)MVPContainer.MultiSensor_View);
            MVPContainer.MultiSensor_Presenter.InitialiseGUI(view.Main_TabControl, view.MultiSensor_TabPage, _controller.GetTouchController());

            //Initialise InstallWizardTab
            MVPContainer.InstallWizard_Model = new Models.InstallWizardModel();
            MVPContainer.InstallWizard_View = GlobalFunctions.SetupUserControl<Views.InstallWizardView>(view.InstallWizard_TabPage, MVPContainer.InstallWizard_View);
            MVPContainer.InstallWizard_Presenter = new InstallWizardPresenter((Views.InstallWizardView)MVPContainer.InstallWizard_View, MVPContainer.InstallWizard_Model);
            MVPContainer.InstallWizard_Presenter.InitialiseGUI(view.Main_TabControl, view.InstallWizard_TabPage, _controller.GetTouchController());

            view.Main_TabControl.TabPages.Add(view.ManualSetup_TabPage);

            //Initialise ControllerOptionsTab
            MVPContainer.ControllerOptions_Model = new Models.ControllerOptionsModel();
            MVPContainer.ControllerOptions_View = GlobalFunctions.SetupUserControl<Views.ControllerOptionsView>(view.ControllerOptions_TabPage, MVPContainer.ControllerOptions_View);
            MVPContainer.ControllerOptions_Presenter = new ControllerOptionsPresenter((Views.ControllerOptionsView)MVPContainer.ControllerOptions_View, MVPContainer.ControllerOptions_Model);
            MVPContainer.ControllerOptions_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.ControllerOptions_TabPage, _controller.GetTouchController());

            //Initialise SensitivityTab
            MVPContainer.Sensitivity_View = GlobalFunctions.SetupUserControl<Views.SensitivityView>(view.Sensitivity_TabPage, MVPContainer.Sensitivity_View);
            MVPContainer.Sensitivity_Presenter = new SensitivityPresenter((Views.SensitivityView)MVPContainer.Sensitivity_View);
            MVPContainer.Sensitivity_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.Sensitivity_TabPage, _controller.GetTouchController());

            //Initialise AxisOptionsTab
            MVPContainer.AxisOptions_View = GlobalFunctions.SetupUserControl<Views.AxisOptionsView>(view.AxisOptions_TabPage, MVPContainer.AxisOptions_View);
            MVPContainer.AxisOptions_Presenter = new AxisOptionsPresenter((Views.AxisOptionsView)MVPContainer.AxisOptions_View);
            MVPContainer.AxisOptions_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.AxisOptions_TabPage, _controller.GetTouchController());

            //Initialise PalmRejectionTab
            MVPContainer.PalmRejection_View = GlobalFunctions.SetupUserControl<Views.PalmRejectionView>(view.PalmRejection_TabPage, MVPContainer.PalmRejection_View);
            MVPContainer.PalmRejection_Presenter = new PalmRejectionPresenter((Views.PalmRejectionView)MVPContainer.PalmRejection_View);
            MVPContainer.PalmRejection_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.PalmRejection_TabPage, _controller.GetTouchController());

            //Initialise ActiveArea
            MVPContainer.ActiveArea_View = GlobalFunctions.SetupUserControl<Views.ActiveAreaView>(view.ActiveArea_TabPage, MVPContainer.ActiveArea_View);
            MVPContainer.ActiveArea_Presenter = new ActiveAreaPresenter((Views.ActiveAreaView)MVPContainer.ActiveArea_View);
            MVPContainer.ActiveArea_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.ActiveArea_TabPage, _controller.GetTouchController());

            //Initialise PressureSensing.
            MVPContainer.PressureSensing_View = GlobalFunctions.SetupUserControl<Views.PressureSensingView>(view.PressureSensing_TabPage, MVPContainer.PressureSensing_View);
            MVPContainer.PressureSensing_Presenter = new PressureSensingPresenter((Views.PressureSensingView)MVPContainer.PressureSensing_View);
            MVPContainer.PressureSensing_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.PressureSensing_TabPage, _controller.GetTouchController());

            //Initialise TestSensor
            MVPContainer.TestSensor_View = GlobalFunctions.SetupUserControl<Views.TestSensorView>(view.TestSensor_TabPage, MVPContainer.TestSensor_View);
            MVPContainer.TestSensor_Presenter = new TestSensorPresenter((Views.TestSensorView)MVPContainer.TestSensor_View);
            MVPContainer.TestSensor_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.TestSensor_TabPage, _controller.GetTouchController());

            //Initialise ButtonLightingBoards
            MVPContainer.ButtonLighting_View = GlobalFunctions.SetupUserControl<Views.ButtonLightingView>(view.ButtonLighting_TabPage, MVPContainer.ButtonLighting_View);
            MVPContainer.ButtonLighting_Presenter = new ButtonLightingPresenter((Views.ButtonLightingView)MVPContainer.ButtonLighting_View);
            MVPContainer.ButtonLighting_Presenter.InitialiseGUI(view.ManualSetup_TabControl, view.ButtonLighting_TabPage, _controller.GetTouchController());
            

            //Initialise FirmwareUpdateTab
            MVPContainer.FirmwareUpdate_View = GlobalFunctions.SetupUserControl<Views.FirmwareUpdateView>(view.FirmwareUpdate_TabPage, MVPContainer.FirmwareUpdate_View);
            MVPContainer.FirmwareUpdate_Presenter = new FirmwareUpdatePresenter((FirmwareUpdateView)MVPContainer.FirmwareUpdate_View);
            MVPContainer.FirmwareUpdate_Presenter.InitialiseGUI(view.Main_TabControl, view.FirmwareUpdate_TabPage);

            //Initialise AboutPageTab
            MVPContainer.AboutPage_View = GlobalFunctions.SetupUserControl<Views.AboutPageView>(view.About_TabPage, MVPContainer.AboutPage_View);
            MVPContainer.AboutPage_Presenter = new AboutPagePresenter((Views.AboutPageView)MVPContainer.AboutPage_View);
            MVPContainer.AboutPage_Presenter.InitialiseGUI(view.Main_TabControl, view.About_TabPage);

            //Initialise Touch Calibration
            _controller.Calibration.InitialiseGUI();              //Calibration must be the last tab initialised

            //Select the correct Main_TabPage.
            if ( GlobalParameters.forceFirmwareUpdate && view.Main_TabControl.Contains( view.FirmwareUpdate_TabPage ) )
            {
                //Select the Firmware Update tab.
                view.Main_TabControl.SelectedTab = view.FirmwareUpdate_TabPage;

                //Hide the images overlay
                view.LoadingOverlay_PictureBox.SendToBack();
                view.LoadingOverlay_PictureBox.Visible = false;
            }
            else if ( view.Main_TabControl.Contains( view.InstallWizard_TabPage ) )
            {
                //Check to see if we have a controller and this is the primary.
                if ( MVPContainer.MultiSensor_Presenter.IsPrimaryVideoWallsController( _controller.GetTouchController() ) )
                {
                    //Select the default Multi Sensor_TabPage.
                    view.Main_TabControl.SelectTab( view.MultiSensor_TabPage );
                }
                else
                {
                    //Select the default InstallWizard_TabPage.
                    view.Main_TabControl.SelectTab( view.InstallWizard_TabPage );
                }
            }
            else if ( view.Main_TabControl.TabCount > 0 )
            {
                //Select first tab page.
                view.Main_TabControl.SelectedIndex = 0;
            }

            // Show the tab control.
            view.Main_TabControl.Visible = true;

            //Close the startup form if it's up
            if ( GlobalParameters.startup != null )
            {
                GlobalParameters.startup.Close();
            }

            ElroNia.tsLog(2, "END:    SetupGUIForControllerType");
        }

        /// <summary>GUI entry point.</summary>
        public Boolean UpdateGUI()
        {
            CommsDataContainer dataContainer;
            dataContainer.configParam = null;	//Must initialise the ref in the struct.
            dataContainer.result = false;		//Must initialise the ref in the struct.
            dataContainer.readValue = 0;		//Must initialise the ref in the struct.

            //Get the controller class.
            if ( GlobalParameters.controller.GetTouchController() == null )
            {
                return false;
            }

            //Assume controller is OK.
            GlobalParameters.controller.GetTouchController().commsOK = true;

            switch ( GlobalParameters.controller.GetTouchController().touchControllerType )
            {
                case TouchController.TouchControllerType.UNKNOWN:
                    GlobalParameters.controller.GetTouchController().commsOK = false;
                    break;

                case TouchController.TouchControllerType.ZXY100:
                    dataContainer = ZXY100_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY110:
                    dataContainer = ZXY110_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY150:
                    dataContainer = ZXY150_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY200:
                    dataContainer = ZXY200_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY300:
                    dataContainer = ZXY300_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXY500:
                    dataContainer = ZXY500_GetData(dataContainer);
                    break;

                case TouchController.TouchControllerType.ZXYBC1:
                    dataContainer = ZXYBC1_GetData(dataContainer);
                    break;

                default:
                    break;
            }

            //Get common data from devices.
            dataContainer = MVPContainer.ActiveArea_Presenter.GetData(dataContainer);

			dataContainer = MVPContainer.PressureSensing_Presenter.UpdateGUI( dataContainer, GlobalParameters.controller.GetTouchController() );
			
			return (dataContainer.result);
        }

        /// <summary>GUI entry point.</summary>
        public void HideGUI()
        {
            //Because of repeated calls to this function the sheets must be cleared
            view.Main_TabControl.Visible = false;
            view.Main_TabControl.TabPages.Clear();
            view.ManualSetup_TabControl.TabPages.Clear();
            view.Main_TabControl.Visible = true;

            //Force a redraw for Linux.
            view.MainForm.Invalidate();
            System.Windows.Forms.Application.DoEvents();
        }

        #region Wrappers
        /// <summary>Wrapper for SetCursor.</summary>
        public void SetCursor(Cursor _cursor)
        {
            view.MainForm.Cursor = _cursor;
        }

        /// <summary>Wrapper for the View.UseWaitCursor.</summary>
        public void UseWaitCursor(Boolean _enabled)
        {
            view.MainForm.UseWaitCursor = _enabled;
        }

        /// <summary>Wrapper for the window handle to be used as the owner window.</summary>
        public IWin32Window GetWindow()
        {
            return view.MainForm;
        }

        /// <summary>Wrapper for the window handle to be used as the owner window.</summary>
        public Point GetLocation()
        {
            return view.MainForm.Location;
        }

        /// <summary>Wrapper for the window handle to be used as the owner window.</summary>
        public Size GetSize()
        {
            return view.MainForm.Size;
        }

        /// <summary>Wrapper for ShowForm.</summary>
        public void ShowForm()
        {
            view.MainForm.Show();
        }

        /// <summary>Wrapper for EnableForm.</summary>
        public void EnableForm()
        {
            view.MainForm.Enabled = true;
        }

        /// <summary>Wrapper for DisableForm.</summary>
        public void DisableForm()
        {
            view.MainForm.Enabled = false;
        }

        /// <summary>Wrapper for RedrawForm.</summary>
        public void RedrawForm() //Invalidate
        {
            view.MainForm.Invalidate();
        }

        /// <summary>Wrapper for RefreshForm.</summary>
        public void RefreshForm()
        {
            view.MainForm.Refresh();
        }

        /// <summary>Exit controller and close form.</summary>
        public void ExitForm(ExitType _errorCode, string _strErrorMessage, bool _forceClose = false)
        {
            GlobalParameters.controller.Disconnect(false);
            string xmessage = _strErrorMessage;
			
			if ( _errorCode != ExitType.Normal )
			{
				xmessage = "SelsaRex exit code = " + _errorCode.ToString() + " (" + ((int)_errorCode).ToString() + ")\r\n" + _strErrorMessage;
			}

            Console.WriteLine(_strErrorMessage);
            GlobalParameters.controller.Calibration.OnExitWaitForm(xmessage);
            this.ExitReason = _errorCode;

            if (_forceClose)
            {
                Environment.Exit((int)this.ExitReason);
            }
            else
            {
                view.CloseForm();
            }
        }
        #endregion

        #region Controller specific does GUI update code.

        private CommsDataContainer ZXY100_GetData(CommsDataContainer _dataContainer)
        {
            //Collect the Version Report
            GlobalParameters.controller.GetTouchController().zxy100.GetVersionsReport();
            if (GlobalParameters.controller.GetTouchController().zxy100.versionsReport == null)
            {
                GlobalParameters.controller.GetTouchController().commsOK = false;
                return _dataContainer;
            }
            else
            {
                //Collect the Basic Settings Report
                GlobalParameters.controller.GetTouchController().zxy100.GetBasicSettingsReport();
                if (GlobalParameters.controller.GetTouchController().zxy100.basicSettingsReport == null)
                {
                    GlobalParameters.controller.GetTouchController().commsOK = false;
                    return _dataContainer;
                }
                else
                {
                    //Collect the Sensitivity data NOT the GUI, do not do this as it will disconnect the controller.
                    _dataContainer = MVPContainer.Sensitivity_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);

                    //Collect the Advanced Settings Report
                    GlobalParameters.controller.GetTouchController().zxy100.GetAdvancedSettingsReport();
                    if (GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport == null)
                    {
                        GlobalParameters.controller.GetTouchController().commsOK = false;
                        return _dataContainer;
                    }
                    else
                    {
                        //Get the "MouseMode" and "Threshold" params.
                        _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(0);
                        if (GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.DeviceMode == DeviceMode.HID_MOUSE)
                        {
                            //Update the controller Options controls with "Always On" mode.
                            MVPContainer.ControllerOptions_Presenter.UpdateMouseModeGUI(true, true);
                        }
                        else
                        {
                            //Update the controller Options controls with "Threshold" mode.
                            MVPContainer.ControllerOptions_Presenter.UpdateMouseModeGUI(false, true);
                        }
                        //Update the controller options screen with the touch mode and threshold values.
                        MVPContainer.ControllerOptions_Presenter.UpdateTrackBarValue(GlobalParameters.controller.GetTouchController(), _dataContainer.configParam.Value);

                        //Update Calibration Button.
                        MVPContainer.ControllerOptions_Presenter.UpdateWindowsCalibrationButton(GlobalParameters.controller.GetTouchController());

                        //Update the "Point and Click" tick box.
                        MVPContainer.ControllerOptions_Presenter.UpdatePointClickGUI(GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.PointClickMode);

                        //Compensate for 180 degree mounting.
                        switch (GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.FlexPosition)
                        {
                            case FlexPosition.RIGHT: //Swap Left to Right
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.XAxisIsFlipped = !GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.XAxisIsFlipped;
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.YAxisIsFlipped = !GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.YAxisIsFlipped;
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.FlexPosition = FlexPosition.LEFT;
                                _dataContainer.result = true;
                                break;

                            case FlexPosition.BOTTOM: //Swap Top to Bottom
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.XAxisIsFlipped = !GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.XAxisIsFlipped;
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.YAxisIsFlipped = !GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.YAxisIsFlipped;
                                GlobalParameters.controller.GetTouchController().zxy100.advancedSettingsReport.FlexPosition = FlexPosition.TOP;
                                _dataContainer.result = true;
                                break;

                            case FlexPosition.LEFT: //No need to do anything to reports.
                            case FlexPosition.TOP: //No need to do anything to reports.
                            default:
                                break;
                        }
                    }
                }
            }

            //Collect the Orientation data    
            _dataContainer = MVPContainer.AxisOptions_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);
            return _dataContainer;
        }

        private CommsDataContainer ZXY110_GetData(CommsDataContainer _dataContainer)
        {
            //Collect the Main Settings Report          
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(0);
            if (_dataContainer.configParam.Value == 0)
            {
                MVPContainer.ControllerOptions_Presenter.UpdateMouseModeGUI(true, false);
                MVPContainer.ControllerOptions_Presenter.DisableThresholdGUI();
            }
            else
            {
                MVPContainer.ControllerOptions_Presenter.UpdateMouseModeGUI(false, false);
                MVPContainer.ControllerOptions_Presenter.EnableThresholdGUI();
            }
            MVPContainer.ControllerOptions_Presenter.UpdateTrackBarValue(GlobalParameters.controller.GetTouchController(), _dataContainer.configParam.Value);
            _dataContainer.configParam = GlobalParameters.controller.GetTouchController().GetConfigParam(14);
            MVPContainer.ControllerOptions_Presenter.UpdatePointClickGUI( System.Convert.ToBoolean(_dataContainer.configParam.Value) );

            //Collect the Sensitivity data NOT the GUI, do not do this as it will disconnect the controller.
            _dataContainer = MVPContainer.Sensitivity_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);

            //Collect the Orientation data    
            _dataContainer = MVPContainer.AxisOptions_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);

            //Collect the Palm Rejection Data
            _dataContainer = MVPContainer.PalmRejection_Presenter.UpdateGUI(_dataContainer, 44);

            return _dataContainer;
        }

        private CommsDataContainer ZXY150_GetData(CommsDataContainer _dataContainer)
        {
            return ZXY500_GetData(_dataContainer);
        }

        private CommsDataContainer ZXY200_GetData(CommsDataContainer _dataContainer)
        {
            return ZXY500_GetData(_dataContainer);
        }

        private CommsDataContainer ZXY300_GetData(CommsDataContainer _dataContainer)
        {
            return ZXY500_GetData(_dataContainer);
        }

        private CommsDataContainer ZXY500_GetData(CommsDataContainer _dataContainer)
        {
            //Collect the Multi Sensor Data
            MVPContainer.MultiSensor_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController());

            //Collect the Main Settings Report
            MVPContainer.ControllerOptions_Presenter.UpdateGUI(_dataContainer);

            //Collect the Sensitivity data NOT the GUI, do not do this as it will disconnect the controller.
            _dataContainer = MVPContainer.Sensitivity_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);

            //Collect the Orientation data    
            _dataContainer = MVPContainer.AxisOptions_Presenter.UpdateGUI(GlobalParameters.controller.GetTouchController(), _dataContainer);

            //Collect the Palm Rejection Data
            _dataContainer = MVPContainer.PalmRejection_Presenter.UpdateGUI(_dataContainer, 5);

            return _dataContainer;
        }

        private CommsDataContainer ZXYBC1_GetData(CommsDataContainer _dataContainer)
        {
            //Collect the Main Settings Report
            MVPContainer.ControllerOptions_Presenter.UpdateGUI(_dataContainer);

			//Collect the button lighting data.
			MVPContainer.ButtonLighting_Presenter.UpdateGUI();

            return _dataContainer;
        }
        #endregion

        #endregion

        #region TabControl handling code.
        /// <summary>Wrapper for accessing the Setup TabPages from outside the view.</summary>
        public void Set_Main_SelectedTabPage(TabPages _tabPage)
        {

            TabPage inputTab = this.GetTabPageFromEnum( _tabPage );

            //Check that the page is valid
            if ( inputTab != null )
            {
                //go to the tab now
                view.Main_TabControl.SelectedTab = inputTab;
            }
        }

        /// <summary>Wrapper for accessing the Sensor TabPages from outside the view.</summary>
        public void Set_ManualSetup_SelectedTabPage(TabPages _tabPage)
        {
            TabPage inputTab = this.GetTabPageFromEnum( _tabPage );

            //Check that the page is valid
            if ( inputTab != null )
            {
                //go to the tab now
                view.ManualSetup_TabControl.SelectedTab = inputTab;
            }
        }

        /// <summary>Used to find out when a _Form_Main_TabChangeEvent occurs.</summary>
        public void OnMainTabChanged(object sender, EventArgs e)
        {
            //Update the Previous tab setting Before changing the setting
            if (view.Main_TabControl != null)
            {
                if ( view.Main_TabControl.SelectedIndex >= 0 )
                {
                    GlobalParameters.previousMainTab = GlobalParameters.currentMainTab;
                    GlobalParameters.currentMainTab = this.GetEnumFromTabPage( view.Main_TabControl.TabPages[ view.Main_TabControl.SelectedIndex ] );
                }
            }

            //Update the Multi Display Presenter.
            if (GlobalParameters.currentMainTab == TabPages.MultiDisplay)
            {
                if (MVPContainer.MultiDisplay_Presenter != null)
                {
                    MVPContainer.MultiDisplay_Presenter.OnTabSelected(GlobalParameters.controller.GetTouchController()); 
                }
            }

            // keeps settings tab continuity.
            if (GlobalParameters.currentMainTab == TabPages.ManualSetup)
            {
                if ( GlobalParameters.currentSettingsTab == TabPages.None )
                {
                    GlobalParameters.currentSettingsTab = TabPages.ControllerOptions;
                }
            }

            //Notify the Firmware Update Presenter.
            if (GlobalParameters.currentMainTab == TabPages.FirmwareUpdate)
            {
                if (MVPContainer.FirmwareUpdate_Presenter != null)
                {
                    MVPContainer.FirmwareUpdate_Presenter.OnFirmwareUpdateTabSelected();
                }
            }
        }
		
		/// <summary>Used to detect when the "Alt" Key is being pressed.</summary>
		public void OnMainTab_KeyDown( object sender, KeyEventArgs e )
		{
			GlobalParameters.softKeys.OnAltKeyDown( e, GlobalParameters.controller.GetTouchController() );
		}
		
		/// <summary>Used to detect when the "Alt" Key is being pressed.</summary> 
		public void OnMainTab_KeyUp( object sender, KeyEventArgs e )
		{
			GlobalParameters.softKeys.OnAltKeyUp( e, GlobalParameters.controller.GetTouchController() );
		}
		
        /// <summary>Used to detect when the "Main" TabPages are about to change (e.g. new controller attached so SelsaRex should switch to install wizard).</summary>
        public void OnMainTab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if ( MVPContainer.FirmwareUpdate_Presenter != null )
            {
                if (GlobalParameters.forceFirmwareUpdate || GlobalParameters.disableChangesToGUI)
                {
                    if (e.TabPage != view.FirmwareUpdate_TabPage)
                    {
                        //Do not allow user to move tabs
                        e.Cancel = true;
                    }
                }
            }
        }
        
        /// <summary>Used to find out when a Settings_TabChangeEvent occurs.</summary>
        public void OnSettingsTabChanged(object sender, EventArgs e)
        {
            //Update the Previous tab setting Before changing the setting
            if (view.ManualSetup_TabControl != null)
            {
                if ( view.ManualSetup_TabControl.SelectedIndex >= 0 )
                {
                    GlobalParameters.previousSettingsTab = GlobalParameters.currentSettingsTab;
                    GlobalParameters.currentSettingsTab = this.GetEnumFromTabPage( view.ManualSetup_TabControl.TabPages[ view.ManualSetup_TabControl.SelectedIndex] );
                }
            }
        }
        #endregion

        #region Data access
        /// <summary>Used to get the live TabPage from the TabPages enum value.</summary>
        private TabPage GetTabPageFromEnum(TabPages _tabPage)
        {
            //Look through the Main TabPages looking for the correct page.
            foreach (TabPage tabPage in view.Main_TabControl.TabPages)
            {
                if ( this.GetEnumFromTabPage( tabPage ) == _tabPage ) { return tabPage; }
            }

            //Look through the Settings TabPages looking for the correct page.
            foreach (TabPage tabPage in view.ManualSetup_TabControl.TabPages)
            {
                if ( this.GetEnumFromTabPage( tabPage ) == _tabPage ) { return tabPage; }
            }

            return null;
        }

        /// <summary>Used to get the TabPages enum value from the TabPage.</summary>
        private TabPages GetEnumFromTabPage(TabPage _tabPage)
        {
            if ( _tabPage.Name.Contains( TabPages.MultiDisplay.ToString() ) ) { return TabPages.MultiDisplay; }
            if ( _tabPage.Name.Contains(TabPages.MultiSensor.ToString()) ) { return TabPages.MultiSensor; }
            if (_tabPage.Name.Contains(TabPages.InstallWizard.ToString())) { return TabPages.InstallWizard; }
            if ( _tabPage.Name.Contains( TabPages.ManualSetup.ToString() ) ) { return TabPages.ManualSetup; }
            if ( _tabPage.Name.Contains( TabPages.FirmwareUpdate.ToString() ) ) { return TabPages.FirmwareUpdate; }
            if ( _tabPage.Name.Contains( TabPages.About.ToString() ) ) { return TabPages.About; }
                
            if ( _tabPage.Name.Contains( TabPages.ControllerOptions.ToString() ) ) { return TabPages.ControllerOptions; }
            if ( _tabPage.Name.Contains( TabPages.Sensitivity.ToString() ) ) { return TabPages.Sensitivity; }
            if ( _tabPage.Name.Contains( TabPages.AxisOptions.ToString() ) ) { return TabPages.AxisOptions; }
            if ( _tabPage.Name.Contains( TabPages.PalmRejection.ToString() ) ) { return TabPages.PalmRejection; }
            if ( _tabPage.Name.Contains( TabPages.PressureSensing.ToString() ) ) { return TabPages.PressureSensing; }
            if (_tabPage.Name.Contains(TabPages.ActiveArea.ToString())) { return TabPages.ActiveArea; }
            if (_tabPage.Name.Contains(TabPages.TestSensor.ToString())) { return TabPages.TestSensor; }
            if (_tabPage.Name.Contains(TabPages.ButtonLighting.ToString())) { return TabPages.ButtonLighting; }

            return TabPages.None;
        }

        /// <summary>Use to help other classes clear their groups and avoid a SetupGUI loop.</summary>
        private void ClearTabGroups()
        {
            view.Main_TabControl.TabPages.Clear();
            view.ManualSetup_TabControl.TabPages.Clear();
        }
        #endregion
    }
    #endregion
}
