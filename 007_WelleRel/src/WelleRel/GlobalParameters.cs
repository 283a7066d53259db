/*
 * Holds application-wide static state shared by the GUI and calibration code: the current
 * controller and managers, tab tracking, mode and polling flags, and fixed limits for sensitivity,
 * palm rejection and status bits. Calibration code sets pausePolling and no_GetFields together
 * while it runs and clears them afterwards.
 */
using Bratetor.SolriTro;
using WelleRel.Presenters;
using WelleRel.Views;

namespace WelleRel
{
    public static class GlobalParameters
    {
        public static Controller controller;
        public static SoftKeysManager softKeys;
        public static SignalManagement signalManagement;

        public static TabPages currentMainTab;
        public static TabPages previousMainTab;
        public static TabPages currentSettingsTab;
        public static TabPages previousSettingsTab;

        /// <summary>
        /// Matching is exact and case-sensitive: only "SERIAL" selects serial, and any other value,
        /// including null, selects USB.
        /// </summary>
        public static void SetCommsMode(string _commsType)
        {
            switch (_commsType)
            {
                case "USB": commsMode = Bratetor.SolriTro.CommsPort.CommsPortType.USB; break;
                case "SERIAL": commsMode = Bratetor.SolriTro.CommsPort.CommsPortType.SERIAL; break;
                default: commsMode = Bratetor.SolriTro.CommsPort.CommsPortType.USB; break;
            }
        }

        // ThresholdLevel 
        public static ThresholdControlSelection thresholdControlSelection = ThresholdControlSelection.TOUCH_THRESHOLD;

        // Main form
        public static MainFormPresenter mainForm = null;

        public static StartupView startup = null;

        public static bool disableChangesToGUI = false; //Under this flag, there will be no update to variables.

        // Polling
        public static bool pausePolling = false;
        /// <summary>
        /// Always set and cleared together with pausePolling by the calibration code.
        /// </summary>
        public static bool no_GetFields = false;

        public static bool forceFirmwareUpdate = false;

        public static bool exitTriggered = false;

        public static bool enableDPIAwareness = false;

        public static string controllerSupportMode = "standard-bc";

        // Application modes
        public static ApplicationMode appMode = ApplicationMode.GUI;

        // Communication mode
        public static Bratetor.SolriTro.CommsPort.CommsPortType commsMode = Bratetor.SolriTro.CommsPort.CommsPortType.USB;

        // SensitivityLimits
        public static readonly int ZXY100_SENSITIVITY_LIMIT_LOW = 10;
        /// <summary>
        /// Lower sensitivity bounds differ by controller family: 10 for ZXY100 and 25 for ZXY200.
        /// </summary>
        public static readonly int ZXY200_SENSITIVITY_LIMIT_LOW = 25;

        // Palm rejection limits
        public static readonly int ZXY110_PALM_REJECT_LIMIT_LOW = 10;
        /// <summary>
        /// Palm rejection ranges are 10 to 100 for ZXY110 and 50 to 500 for ZXY200.
        /// </summary>
        public static readonly int ZXY110_PALM_REJECT_LIMIT_HIGH = 100;
        public static readonly int ZXY200_PALM_REJECT_LIMIT_LOW = 50;
        public static readonly int ZXY200_PALM_REJECT_LIMIT_HIGH = 500;

        // Status bit fields
        public static readonly int STATUS_PALM_REJECT_BIT = 1;
        /// <summary>
        /// Each status flag is a distinct power of two (1, 2, 4, 8, 16), so flags can be combined
        /// and tested with bitwise AND.
        /// </summary>
        public static readonly int STATUS_INACTIVE_BIT = 2;
        public static readonly int STATUS_FIRST_TOUCH_MODE_BIT = 4;
        public static readonly int STATUS_INHIBIT_BIT = 8;
        public static readonly int STATUS_TOUCH_ACTIVE_BIT = 16; //180 Controller only

        // Other
        public static bool enablePressureSensing = false;
        /// <summary>
        /// When true, customWindowsCalibration uses plain percentage margins and ignores the
        /// controller's suggested points.
        /// </summary>
        public static bool enableOldCalibration = false;
        public static bool enableMultiDisplay = false;

        public static bool mouseMode = false;
        public static bool pointClickMode = false;
    }
}
