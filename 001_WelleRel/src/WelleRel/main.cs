/*
 * Declares shared application types: run and application modes, calibration types, threshold
 * control choices and process exit codes. It also declares a struct of connection settings and
 * exit code, and a struct that pairs a configuration parameter with its read value and comms
 * result.
 */
using System.Windows.Forms;

using Bratetor.SolriTro;

namespace WelleRel
{
    public enum RunMode
    {
        Standard,
        Silent
    }

    public enum CalibrationType
    {
        NULL,
        ON_BOARD,
        WINDOWS_STANDARD,
        WINDOWS_CUSTOM
    }

    public enum ThresholdControlSelection
    {
        GLASS_THICKNESS,
        TOUCH_THRESHOLD,
        LOWER_TOUCH_THRESHOLD
    }

    public enum ApplicationMode
    {
        CLI,
        GUI
    }

    /// <summary>
    /// Exit codes are given explicit values: exceptions from 100 upward, firmware update outcomes
    /// at 200 and 201, and TerminalDefault at -1.
    /// </summary>
    public enum ExitType
    {
        TerminalDefault     = -1,
        Normal              = 0,
        Unknown             = 1,
        DeviceDisconnection = 3,
        SingleInstanceOnly  = 4,
        DeviceNotFound      = 5,
        MissingDevArgument  = 6,
        ResetAllControllers = 7,
        ResetThisController = 8,
        Gen_Exception       = 100,
        IT_Exception        = 102,
        BS_Exception        = 103,
        TT_Exception        = 104,
        FWUpdateError       = 200,
        FWUpdateSuccess     = 201
    }

    /// <summary>
    /// Structure for holding the SelsaRex settings and options arguments.
    /// </summary>
    public struct CommsDetails
    {
        /// <summary>
        /// A value type, so assigning it copies every field. A new instance has false flags, null
        /// strings, a baud rate of 0 and exitCode Normal.
        /// </summary>
        public bool         adjustCommandLine;
        public bool         enableMultiDisp;
        public bool         trappedMode;
        public string       type;
        public string       cmd;
        public string       deviceDetails;
        public int          baudRate;
        public ExitType     exitCode;
    };

    #region data container
    /// <summary>
    /// Container holding a configuration param, its read value and the comms result.
    /// </summary>
    public struct CommsDataContainer
    {
        /// <summary>
        /// A value type whose readValue starts at 0 and result at false until they are set.
        /// </summary>
        public TouchController.ConfigParam  configParam;
        public ushort                       readValue;
        public bool                         result;
    };
    #endregion
}
