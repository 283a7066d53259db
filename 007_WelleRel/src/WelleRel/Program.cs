using System;
using System.Windows.Forms;
using Bratetor.SolriTro;

using WelleRel.Presenters;
using WelleRel.Models;

namespace WelleRel
{
    public enum CalibrationType
    {
        NULL,
        ON_BOARD,
        WINDOWS_STANDARD,
        WINDOWS_CUSTOM
    }

	public enum ExitType
	{
		TerminalDefault = -1,
		Normal = 0,
		Unknown = 1,
		DeviceDisconnection = 3,
		SingleInstanceOnly = 4,
		DeviceNotFound = 5,
		MissingDevArgument = 6,
		ResetAllControllers = 7,
		ResetThisController = 8,
		Gen_Exception = 100,
		IT_Exception = 102,
		BS_Exception = 103,
		TT_Exception = 104,
		FWUpdateError = 200,
		FWUpdateSuccess = 201
	};

    public enum TabPages
    {
        None,
        MultiDisplay,
        MultiSensor,
        InstallWizard,
        ManualSetup,
        FirmwareUpdate,
        About,
        ControllerOptions,
        Sensitivity,
        AxisOptions,
        PalmRejection,
        PressureSensing,
        ActiveArea,
        TestSensor,
        ButtonLighting
    }

    public enum RunMode
    {
        Standard,
        Silent
    }

    public enum ApplicationMode
    {
        CLI,
        GUI
    }

    public enum ThresholdControlSelection
    {
        GLASS_THICKNESS,
        TOUCH_THRESHOLD,
        LOWER_TOUCH_THRESHOLD,
    }

    public struct CommsDetails
    {
        public bool adjustCommandLine;      // Used for CLI to set the command line chars / colors
        public bool enableMultiDisp;        // Used for H9 Product to enable the multi display feature
        public bool trappedMode;            // Mainly used in silent mode for CLI to optimise comms when traveling between express / standard
                                            // SetMultiConfig messages that are "trapped" in a loop mean the application will not create processes outside that loop
        public string type;                 // Used to describe where the comms paramter is coming from, i.e [args], [settings], [explicit]
        public string cmd;                  // Used in silent mode and normal mode
        public string deviceDetails;        // Used in silent mode and normal mode
        public int baudRate;                // Used only in silent mode
        public ExitType exitCode;           // Used by CLI to indicate how a switching condition resulted, converted to background errorlevel for batch processing / exception handling
    }

    public struct CommsDataContainer
    {
        public TouchController.ConfigParam configParam;
        public UInt16 readValue;
        public bool result;
    }

    public static class MVPContainer
    {
        // Indicator Bar
        public static UserControl IndicatorBar_View;
        public static IndicatorBarPresenter IndicatorBar_Presenter;

        // Multi Display - Screens / Controller Multi Port Selection
        public static MultiDisplayModel MultiDisplay_Model;
        public static UserControl MultiDisplay_View;
        public static MultiDisplayPresenter MultiDisplay_Presenter;

        public static UserControl MultiSensor_View;
        public static MultiSensorPresenter MultiSensor_Presenter;

        // Install Wizard
        public static InstallWizardModel InstallWizard_Model;
        public static UserControl InstallWizard_View;
        public static InstallWizardPresenter InstallWizard_Presenter;

        // Firmware Update
        public static UserControl FirmwareUpdate_View;
        public static FirmwareUpdatePresenter FirmwareUpdate_Presenter;
        
        // Controller Options
        public static ControllerOptionsModel ControllerOptions_Model;
        public static UserControl ControllerOptions_View;
        public static ControllerOptionsPresenter ControllerOptions_Presenter;

        public static UserControl Sensitivity_View;
        public static SensitivityPresenter Sensitivity_Presenter;

        public static UserControl AxisOptions_View;
        public static AxisOptionsPresenter AxisOptions_Presenter;

        public static UserControl PalmRejection_View;
        public static PalmRejectionPresenter PalmRejection_Presenter;

        public static UserControl ActiveArea_View;
        public static ActiveAreaPresenter ActiveArea_Presenter;

        public static UserControl PressureSensing_View;
        public static PressureSensingPresenter PressureSensing_Presenter;

        public static UserControl TestSensor_View;
        public static TestSensorPresenter TestSensor_Presenter;

        public static UserControl ButtonLighting_View;
        public static ButtonLightingPresenter ButtonLighting_Presenter;

        public static UserControl AboutPage_View;
        public static AboutPagePresenter AboutPage_Presenter;
    }
}

namespace WelleRel.Models
{
    public struct IndicatorValues
    {
        public bool readCurrentSignalLevel;
        public bool readPalmRejectWeight;
        public bool readPressureSignalLevel;
        public bool readFrequency;
    }
}
