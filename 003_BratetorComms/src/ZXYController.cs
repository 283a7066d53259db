using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Drawing;
using System.IO;
using Bratetor.Utils;

namespace Bratetor.Comms
{
    // **********************************************************************************************
    // ZXYController Class
    // **********************************************************************************************
    public abstract class ZXYController
    { 
        #region Constants
        
        // Physical constraints
        protected const byte WIRES_X = 16;
        protected const byte WIRES_Y = 16;
        /// <summary>
        /// This is the total wire count: 16 + 16 = 32.
        /// </summary>
        protected const byte WIRES_T = WIRES_X + WIRES_Y;

        // Glass thickness constants
        protected const Byte GLASS_THIN = 1;
        protected const Byte GLASS_MEDIUM = 2;
        protected const Byte GLASS_THICK = 3;
        protected const Byte GLASS_EXTRATHICK = 4;

        // Glass thickness value constants
        protected const byte GLASS_THICKNESS_MIN = 1;
        protected const byte GLASS_THICKNESS_DEFAULT = 2;
        protected const byte GLASS_THICKNESS_MAX = 4;

        // For bootloader comms
        protected const int BootloaderBlockSize = 64;            // Megaram is divisible by 64

        // Number of touch points tracked
        protected const byte NUM_TOUCH_POINTS = 4;

        #endregion

        #region Internal Structs

        protected struct CalMessageStructure
        {
            public const byte  SIZE_CAL_OFFSET_DATA                 = 1;    // Each reading is sent as a single byte
            public const byte  SIZE_SINGLE_CAL_DATA_BLOCK           = 32;   // Send 32 readings per block
            public const ushort SIZE_DATA_BLOCK                     = 1024;
            public const byte  MAX_CAL_DATA_OFFSET_VALUE            = 32;   // This is the most Extra Thick and Wide Margin can be from the point we're calibrating. Hard coded : (float)(POINT_EXTRA_THICK_WIDE_MARGIN / 10); = 3.2
        };

        #endregion

        #region Internal Enumerators

        internal const byte NUM_NOISE_ALGOS = 8;                                  // Was 5 6 = new violent noises detection   - From Firmware Rev 303
        internal const byte NUM_ERROR_LOGS = 10;

        #endregion

        // Comms port
        private CommunicationsPort commsPort;

        #region Public Enumerators

        public enum ControllerDeviceMode { HID_Mouse, SingleTouch, MultiTouch }

        public enum RawDataType { Standard, Scanned, TestData, MaxMeanStandardDev, RawData_16BitToggle, Frequency_Auto_Scan }

        /// <summary>
        /// Standby starts at 1, so the following values run 2 to 6 and 0 is not a defined state.
        /// </summary>
        public enum PowerState { Standby = 1 , StopLow, StopHigh, SleepWFI, SleepWFE, Normal }

        /// <summary>
        /// Values start at 1, so 0 is not a defined position.
        /// </summary>
        public enum FlexiPosition { FromTheLeft = 1, FromTheTop, FromTheRight, FromTheBottom };

        /// <summary>Status (read-only) parameters of the multi-touch controllers (ZXY200) read by their install checks.</summary>
        public enum StatusParameterID
        {
            NoiseLevel = 0, ActiveTipCountLast100ms = 2, TouchNoisyCells = 3, NoiseThreshold = 4, TouchThreshold = 5,
            RawFramesPerSecond = 6, TouchActiveCells = 7, ConnectedWireXFirst = 8, ConnectedWireXLast = 9,
            ConnectedWireYFirst = 10, ConnectedWireYLast = 11, StatusOrSincePrevious = 13, StatusAndSincePrevious = 14,
            StandbyMetricMax = 225, FirstTouchOnMetricOverThreshold = 228, MeasureMaxDelta = 243, FirstTouchOffMetricMax = 249
        }

        /// <summary>Flash (config) parameters of the multi-touch controllers (ZXY200).</summary>
        public enum FlashParameterID { FirstTouchMode = 9, FirstTouchOffThreshold = 237, FirstTouchOnThreshold = 238 }

        /// <summary>
        /// The numeric enum values are the glass thickness constants above, within
        /// GLASS_THICKNESS_MIN (1) to GLASS_THICKNESS_MAX (4).
        /// </summary>
        public enum GlassType { Thin = GLASS_THIN, Medium = GLASS_MEDIUM, Thick = GLASS_THICK, ExtraThick = GLASS_EXTRATHICK };

        #endregion

        #region General

        // Allow the user to force regular NACK's as opposed to exceptions
        internal bool ThrowNackException = true;

        // Calibration - We now store calibration data for each touch point
        internal CalibrationData[] IndividualCalibrationData;
        internal CalibrationData GlobalCalibrationData = new CalibrationData();
        public bool UseCalibration = true;

        // Power State
        public PowerState PowerLevel = PowerState.Normal;

        // Structures
        public ControllerBasicSettings BasicSettings = new ControllerBasicSettings();
        public ControllerAdvancedSettings AdvancedSettings = new ControllerAdvancedSettings();
        public ControllerVersionInfo VersionInfo = new ControllerVersionInfo();
        internal ControllerSystemReport SystemReport = new ControllerSystemReport();
        public FlashParameter flashParam = new FlashParameter();
        public StatusParameter readOnlyParam = new StatusParameter();
        internal CalibrationCoefficients calibrationCoefficients = new CalibrationCoefficients();
        public ControllerDeviceMode DeviceMode = ControllerDeviceMode.SingleTouch;

        #endregion

        #region Protected Members

        #region Methods

        internal abstract bool ProtocolCustomPacketParse(ProtocolPacketRX e);

        public abstract byte Echo(byte Char);

        public abstract bool ForceEqualization();

        public abstract byte[] GetEEPROMData(ushort BytesToRead);

        public abstract bool GetSingleTouchData();

        public abstract bool GetSingleRawData();

        internal abstract bool ResetAsic();

        public abstract bool SetAutoEqualization(bool Enabled);

        public abstract bool SetAverageFrames(byte AverageFrames);

        public abstract bool SetAxisFlips(bool XFlipped, bool YFlipped);

        public abstract bool SetEEPROMData(byte[] Data);

        public abstract bool SetDeviceMode(ControllerDeviceMode newDeviceMode);

        public abstract bool SetDeltaMode(bool Enabled);

        public abstract bool SetFrameAveragingSamples (bool UseCustomAveraging, byte NumSamples);

        public abstract int Ping();

        internal abstract bool PingWithBadCRC();

        public abstract bool ResetController();

        public abstract bool RestoreFactorySettings();

        #endregion

        #endregion

        #region Internal Protocol Packet Creation Methods
    
        #region SendCommand - These methods are prototypes only. The child classes must override them

        internal abstract bool SendCommandWithByte(MsgCmd msgCmd, byte ui8Data);

        internal abstract bool SendCommandWith2Bytes(MsgCmd msgCmd, byte ui8Data1, byte ui8Data2);

        internal abstract bool SendCommandWithShort(MsgCmd msgCmd, UInt16 ui16Data);

        internal abstract bool SendCommandWith2Shorts(MsgCmd msgCmd, UInt16 ui16Data1, UInt16 ui16Data2);

        #endregion

        #endregion

        /// <summary>
        /// Handles streaming of scanned surface data. Enabled/disabled depending on the mode.
        /// </summary>
        /// <param name="Enabled"></param>
        /// <returns></returns>
        internal abstract bool SetScannedMode(bool Enabled);
        public abstract bool SetPointClickMode(bool Enabled);
        public abstract bool SetRawMode(bool Enabled);
        public abstract bool SetMaxMeanStandardDevMode(bool Enabled);
        public abstract bool SetRawData_16BitToggleMode(bool Enabled);
        public abstract bool SetDigitalResistor(byte Steps);
        public abstract bool SetFrequency_Auto_ScanMode(bool Enabled);
        internal abstract bool SetTestMode(bool Enabled);
        public abstract bool SetFlashParam(Byte Id, UInt16 newValue);
        public abstract FlashParameter GetFlashParam(byte Id);
        public abstract StatusParameter GetReadOnlyParam(byte Id);
        public StatusParameter GetStatusParam(byte Id) { return GetReadOnlyParam(Id); }
        /// <summary>While flash write is disabled, SetFlashParam changes only RAM; ForceFlashWrite stores what RAM holds.</summary>
        public bool DisableFlashWrite() { return SendFlashWriteCommand(MsgCmd.DISABLE_FLASH_WRITE); }
        public bool EnableFlashWrite() { return SendFlashWriteCommand(MsgCmd.ENABLE_FLASH_WRITE); }
        public bool ForceFlashWrite() { return SendFlashWriteCommand(MsgCmd.FORCE_FLASH_WRITE); }
        private bool SendFlashWriteCommand(MsgCmd msgCmd)
        {
            ProtocolPacketTX packetTx = new ProtocolPacketTX(msgCmd);
            packetTx.FinalizePacket();
            return CommsPort.SendProtocolPacket(packetTx);
        }
        public abstract bool SetGlassThickness(GlassType Thickness);
        public abstract bool SetHeartBeatEnabled(bool Enabled);
        public abstract bool SetLowPowerMode(PowerState PowerLevel);
        public abstract bool SetMinTouchTime(byte MilliSeconds);
        public abstract bool SetMaxTouchTime(byte Seconds);
        public abstract bool SetNoiseFilterMask(byte ui8Data);

        public abstract bool SetWireActive(byte ui8WireIndex, bool enabled);

        public abstract bool IsWireActive(byte ui8WireIndex);

        public abstract bool SetResolution(Size Resolution);
        public abstract bool SetResolution_X(UInt16 ui16Data);
        public abstract bool SetResolution_Y(UInt16 ui16Data);

        /// <summary>
        /// Set the Flexi's position, this affects the transformation matrix applied to the controllers raw output so coords are relative to how the user has mounted the touch.
        /// </summary>
        /// <param name="Posistion"></param>
        /// <returns></returns>
        public abstract bool SetFlexiPosition(FlexiPosition Posistion);

        public abstract bool SetControllerID(uint Serial);
        public abstract bool SetStabilisationFactor(byte StabFactor);
        internal abstract bool SetSubSensorOut(byte SubSensor);
        public abstract bool SetTouchThresholds(byte Lower, byte Upper);
        public abstract bool SetTransmitTimerPeriod(byte Milliseconds);
        public abstract bool SetXYDataMode(bool Enable);
        internal abstract bool SetOutputPredictions(bool Enable);
        internal abstract bool StandbyAsic();
        internal abstract bool StartBadCrcTimer();
        internal abstract bool StartFixedRawDataTimer();
        #region Bootloader

        /// <summary>
        /// Reboot into bootloader so firmware can be uploaded.
        /// </summary>
        public abstract void StartBootloaderFromApplication();

        #endregion

        #region MSP430

        internal abstract bool UpdateASICRegisters(byte ASIC, UInt16 ui16Register);

		internal abstract bool SendDebugData(byte ui8Data1, byte ui8Data2, byte ui8Data3, byte ui8Data4);

        #endregion

        #region Device Calibration Methods

        /// <summary>
        /// Set calibration coefficients for the specified contactID.
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public abstract bool SetCalibrationCoefficients(int contactID);

        /// <summary>
        /// Get calibration coefficients for the specified contactID
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public abstract CalibrationCoefficients GetCalibrationCoefficients(int contactID);

        #endregion

        #region Parsed Data Types
        public class RawData
        {
            public UInt16[] XWires { get; set; }
            public UInt16[] YWires { get; set; }

            public UInt16 FPS { get; set; } // this is different since it is read from flash (using a method or seperate property), pending support from the fw

            // XY Report
            internal byte Touch0IsTouched { get; set; }
            internal byte Touch1IsTouched { get; set; }
            internal UInt16 Touch0TouchTimer { get; set; }      // from previous frame

            // Raw Data AutoScan Report
            internal byte Touch0WireIndexX { get; set; }
            internal byte Touch0WireIndexY { get; set; }

            internal UInt16 Touch0AveragedPointX { get; set; }
            internal UInt16 Touch0AveragedPointY { get; set; }
            internal UInt16 Touch1AveragedPointX { get; set; }
            internal UInt16 Touch1AveragedPointY { get; set; }

            internal byte Touch0PressureX { get; set; }
            internal byte Touch0PressureY { get; set; }

            internal byte NumPixelPairs { get; set; }
            internal byte NumRealTouches { get; set; }
        }

        public class RawDataBuffer
        {
            public byte[] DataBuffer { get; set; }
        }

        public class MaxMeanStandardDevData
        {
            public UInt16 MaxX { get; set; }
            public UInt16 MaxY { get; set; }
            public float MeanValue { get; set; }
            public float StandardDevValue { get; set; }
            public UInt16 NumberOfActiveWire { get; set; }
            public UInt16 FramePerSecond { get; set; }
            public UInt16 GlassThickness { get; set; }
            public UInt16 TimePerFrame { get; set; }
        }

        public class FrequencyAutoScanData
        {
            public UInt16 MaxX { get; set; }
            public UInt16 MaxY { get; set; }
            public float MeanValue { get; set; }
            public float StandardDevValue { get; set; }

            public float FrequencyFromFirmware { get; set; }
            public byte DigitalResistorSetting { get; set; }

        }

        public class RawData_16BitToggle
        {
            public UInt16[] XWires { get; set; }
            public UInt16[] YWires { get; set; }
        }

        public class SurfaceRawData
        {
            public UInt16[,] SurfaceData { get; set; }
            public UInt16 FramesPerSecond { get; set; }
            internal UInt16 DebugVal { get; set; }  // used to send debug data in the struct
        }

        public class ScannedData
        {
            public bool IsTouched { get; set; }
            public UInt16 msTimer { get; set; }
            public UInt16 X { get; set; }
            public UInt16 Y { get; set; }
            public UInt16[] XWires { get; set; }
            public UInt16[] YWires { get; set; }
        }

        public class TouchPoint
        {
            public byte ContactID { get; set; }
            public UInt16 X { get; set; }
            public UInt16 Y { get; set; }
            public bool FirstTouch { get; set; }
            public bool IsTouched { get; set; }
            public byte PressureX { get; set; }
            public byte PressureY { get; set; }
            public byte IsGhost { get; set; }
        }

        internal class ErrorLog
        {
            public string Filename { get; set; }
            public UInt16 ui16LineNumber { get; set; }
        }

        internal class ControllerSystemReport
        {
            public UInt32 UpTime { get; set; }
            public UInt16 FlashWrites { get; set; }
            public UInt16[] aNoiseCounters { get; set; }        //  Array for each algorithm stores the number of times each algo has been triggered - From Firmware Rev300
            public UInt16 SpareRamCommsTx { get; set; }
            public UInt16 SpareRamCommsRx { get; set; }
            public UInt16 SpareStackSize { get; set; }
            public byte ConfigOptionsByte { get; set; }
            public UInt16 FPS { get; set; }
            public UInt16 ui16NumNoiseRecoveryEvents { get; set; }      // From Firmware Rev 300
            public UInt16 ui16NumEqualizations { get; set; }            // From Firmware Rev 300
            public ErrorLog[] aErrorLog { get; set; }                   // From Firmware Rev 300

            public override string ToString()
            {
                string s = System.Environment.NewLine + "Versions Report:";
                s += System.Environment.NewLine + "Up Time: " + UpTime.ToString();
                s += System.Environment.NewLine + "Flash Writes: " + FlashWrites.ToString();
                s += System.Environment.NewLine + "Spare TX Buffer: " + SpareRamCommsTx.ToString();
                s += System.Environment.NewLine + "Spare RX Buffer: " + SpareRamCommsRx.ToString();
                s += System.Environment.NewLine + "Spare CPU Stack: " + SpareStackSize.ToString();
                s += System.Environment.NewLine + "Config Byte: 0x" + ConfigOptionsByte.ToString("X2");
                s += System.Environment.NewLine + "Noise Recovery Events: " + ui16NumNoiseRecoveryEvents.ToString();

                return s;
            }
        }

        public class FlashParameter
        {
            public Byte Id { get; set; }
            public UInt16 Value { get; set; }
        }

        public class StatusParameter
        {
            public Byte Id { get; set; }
            public UInt16 Value { get; set; }
        }

        public class ControllerBasicSettings
        {
            public GlassType GlassThickness { get; set; }
            public Byte LowerThreshold { get; set; }
            public Byte UpperThreshold { get; set; }
            public bool TouchModeEnabled;

            public override string ToString()
            {
                string s = System.Environment.NewLine + "ZXY100 Basic Settings:";
                s += System.Environment.NewLine + "Glass Thickness: " + GlassThickness.ToString();
                s += System.Environment.NewLine + "Upper Threshold: " + UpperThreshold.ToString();
                s += System.Environment.NewLine + "Lower Threshold: " + LowerThreshold.ToString();
                return s;
            }
        }

        public class ControllerAdvancedSettings
        {
            public Size Resolution { get; set; }
            public FlexiPosition FlexiPosition { get; set; }
            public UInt32 SerialNumber;
            public bool XAxisIsFlipped{ get; set; }
            public bool YAxisIsFlipped{ get; set; }
            public bool SwapXY { get; set; }
            public byte AveragingLevel { get; set; }
            public byte StabilisationFactor { get; set; }
            public bool AutoEqualizationEnabled { get; set; }
            public Byte MinTouchTime { get; set; }
            public Byte MaxTouchTime{ get; set; }
            public bool HeartBeatEnabled{ get; set; }
            public Byte TransmitionRate { get; set; }
            public ControllerDeviceMode DeviceMode; 
            public bool DeltaMode { get; set; }
            public bool PointClickMode{ get; set; }
            public bool FrameAveragingState { get; set; }
            public byte NoiseFilterMask { get; set; }
            public bool PressureTrackingState { get; set; }
            public byte PressureTrackingMargin {get; set;}
            public byte PressureTrackingHistorySize {get; set;}
            public byte FrameAveragingSamples { get; set; }

            public override string ToString()
            {
                string s = System.Environment.NewLine + "ZXY100 Advanced Settings:";
                s += System.Environment.NewLine + "Resolution: " + Resolution.Width.ToString() + " pixels X " + Resolution.Height.ToString() + " pixels";
                s += System.Environment.NewLine + "FlexiPosition: " + FlexiPosition.ToString();
                s += System.Environment.NewLine + "XFlipped: " + XAxisIsFlipped.ToString();
                s += System.Environment.NewLine + "YFlipped: " + YAxisIsFlipped.ToString();
                s += System.Environment.NewLine + "Pixel Averaging: " + AveragingLevel.ToString() + " frame(s).";
                // The factor is shown divided by 100. For example, 25 prints as 0.25.
                s += System.Environment.NewLine + "Pixel Stabilisation: " + (float)(StabilisationFactor / 100.0f) + " % of screen size.";
                s += System.Environment.NewLine + "Auto Equalization: " + AutoEqualizationEnabled.ToString();
                s += System.Environment.NewLine + "Min Touch Time: " + MinTouchTime.ToString() + " ms";
                s += System.Environment.NewLine + "Max Touch Time: " + MaxTouchTime.ToString() + " s";
                s += System.Environment.NewLine + "USB Heartbeat: " + HeartBeatEnabled.ToString();
                s += System.Environment.NewLine + "Transmit Rate: " + TransmitionRate.ToString() + " ms";
                s += System.Environment.NewLine + "Serial Number: " + SerialNumber.ToString();
                s += System.Environment.NewLine + "Delta Mode: " + DeltaMode.ToString();
                s += System.Environment.NewLine + "Point and Click Mode: " + PointClickMode.ToString();
                s += System.Environment.NewLine + "Device Mode: " + DeviceMode.ToString();
                s += System.Environment.NewLine + "Frame Averaging State: " + FrameAveragingState.ToString();
                s += System.Environment.NewLine + "Frame Averaging Samples: " + FrameAveragingSamples.ToString() + " frame(s).";
                s += System.Environment.NewLine + "Noise Filter Mask: 0x" + NoiseFilterMask.ToString("X2");
                s += System.Environment.NewLine + "Pressure Tracking: " + PressureTrackingState.ToString();
                s += System.Environment.NewLine + "Pressure Tracking Margin: " + PressureTrackingMargin.ToString();
                s += System.Environment.NewLine + "Pressure Tracking History Size: " + PressureTrackingHistorySize.ToString();
                return s;
            }
        }

        public class ControllerVersionInfo
        {
            public float Hardware { get; set; }
            public float Firmware { get; set; }
            public float Bootloader { get; set; }
            public string UniqueProcessorID { get; set; }
            public enum ControllerCommsType { SERIAL = 1, USB = 2 }
            public ControllerCommsType CommsType{ get; set; }
            public byte NumberOfWiresX { get; set; }
            public byte NumberOfWiresY { get; set; }

            public override String ToString()
            {
                string s = System.Environment.NewLine + "ZXY100 Version Information: ";
                s += System.Environment.NewLine + "Hardware: ZXY" + Hardware.ToString();
                s += System.Environment.NewLine + "Firmware: " + Firmware.ToString();
                s += System.Environment.NewLine + "Bootloader: " + Bootloader.ToString();
                s += System.Environment.NewLine + "Processor Unique ID: " + UniqueProcessorID;

                switch (CommsType)
                {
                    case ControllerCommsType.USB:
                        s += System.Environment.NewLine + "Comms Type: USB";
                        break;
                    case ControllerCommsType.SERIAL:
                        s += System.Environment.NewLine + "Comms Type: SERIAL";
                        break;
                }

                s += System.Environment.NewLine + "X Wires: " + NumberOfWiresX.ToString();
                s += System.Environment.NewLine + "Y Wires: " + NumberOfWiresY.ToString();

                return s;
            }
        }

        /// <summary>
        /// y = mx + c coefficients determined during calibration procedure.
        /// </summary>
        public class CalibrationCoefficients
        {
            public Byte SubSensorId { get; set; }
            public float m1 { get; set; }
            public float c1 { get; set; }
            public float m2 { get; set; }
            public float c2 { get; set; }
            public float m3 { get; set; }
            public float c3 { get; set; }
            public float m4 { get; set; }
            public float c4 { get; set; }
        }

        #endregion

        #region --------------------------------------------PUBLIC SECTION--------------------------------------------
        #region Construction & Initialisation
        protected ZXYController()
        {
        }
        #endregion
        #region Public Variables

        /// <summary>
        /// The entries start as null until a touch report for that ContactID has been stored.
        /// </summary>
        public TouchPoint[] TouchPoints = new TouchPoint[NUM_TOUCH_POINTS];

        public float LibraryVersion;
        public string versionStringId;
        public bool activeWireStatus;
        public RawDataType RawDataMode;

        #endregion

        #region Public Methods
        /// <summary>
        /// The communications port used to talk to the controller.
        /// </summary>
        public CommunicationsPort CommsPort
        {
            get { return commsPort; }
            // Each assignment adds a BootloaderPacket subscription to the new port. Nothing here
            // removes one from a port that was set earlier.
            set
            {
                commsPort = value;
                if (commsPort != null)
                    commsPort.BootloaderPacket += new CommunicationsPort.BootloaderPacketEvent(commsPort_BootloaderPacket);
            }
        }

        /// <summary>
        /// Attempts to make a connection to the controller.
        /// </summary>
        /// <returns></returns>
        public CommunicationsPort.CommsPortMode Connect()
        {
            // A missing port is reported as Disconnected rather than as an exception. Disconnect
            // and the status properties below have no such guard.
            if (CommsPort == null)
                return CommunicationsPort.CommsPortMode.Disconnected;

            return CommsPort.Connect();
        }

        /// <summary>
        /// Disconnect from the controller.
        /// </summary>
        /// <returns></returns>
        public bool Disconnect()
        {
            return CommsPort.Disconnect();
        }

        /// <summary>
        /// Response time for the last packet send/receive.
        /// </summary>
        public UInt32 ResponseTime
        {
            get { return CommsPort.ResponseTimer; }
        }

        /// <summary>
        /// Cable connection status.
        /// </summary>
        public CommunicationsPort.CommsPortCableStatus CableStatus
        {
            get { return CommsPort.CableStatus; }
        }

        /// <summary>
        /// Communications connection status.
        /// </summary>
        public CommunicationsPort.CommsPortConnectionStatus CommunicationsStatus
        {
            get { return CommsPort.ConnectionStatus; }
        }

        /// <summary>
        /// Uses Individual Touch Point Calibration. This gets enabled if individual calibration is found and gets picked up by the Comms port, it should not be enabled manually.
        /// </summary>
        public bool UseIndividualCalibration
        {
            get { return useIndividualCalibration; }
            set { 
                useIndividualCalibration = value;
                // The four-entry array is allocated only the first time this is enabled. Disabling
                // and re-enabling it keeps the existing calibration data.
                if (useIndividualCalibration && IndividualCalibrationData == null)
                {
                    IndividualCalibrationData = new CalibrationData[NUM_TOUCH_POINTS];
                    IndividualCalibrationData[0] = new CalibrationData();
                    IndividualCalibrationData[1] = new CalibrationData();
                    IndividualCalibrationData[2] = new CalibrationData();
                    IndividualCalibrationData[3] = new CalibrationData();
                }
            }
        }

        /// <summary>
        /// Clear the calibration data for the specfied touch.
        /// This will immediately trigger the calibration to be re-calculated on the next touch update.
        /// </summary>
        /// <param name="contactID"></param>
        public void ClearIndividualCalibration(int contactID)
        {
            // This needs UseIndividualCalibration to have been enabled once, so that the array
            // exists, and contactID must be 0 to 3.
            IndividualCalibrationData[contactID] = new CalibrationData();
        }

        /// <summary>
        /// Clear the calibration data for the controller.
        /// This will immediately trigger the global calibration to be re-calculated on the next touch update.
        /// </summary>
        /// <param name="contactID"></param>
        public void ClearGlobalCalibration(int contactID)
        {
            // contactID is not used; the single global calibration is always replaced.
            GlobalCalibrationData = new CalibrationData();
        }

        #endregion

        #endregion

        #region --------------------------------------------PRIVATE SECTION--------------------------------------------

        #region Private Variables

        private bool useIndividualCalibration = false;

        #endregion

        #region Private Methods
        #region Get Specific Event Handler State

        #region Cable Attached/Detached from CommsPort

        protected bool CableDetachedEventIsHandled()
        {
            return (CableDetached != null);
        }
        protected bool CableAttachedEventIsHandled()
        {
            return (CableAttached != null);
        }

        #endregion

        #region Ack/Nack,XYData,Raw, Surface, MaxMeanStandardDev, FrequencyAutoScan, RawData_16BitToggle, CRCError, Bootloader, Scanned, Test

        protected bool ACKEventIsHandled()
        {
            return (ACKorNAK != null);
        }

        protected bool NewXYDataIsHandled()
        {
            return (XYDataFrame != null);
        }

        protected bool NewRawDataIsHandled()
        {
            return (RawDataFrame != null);
        }

        protected bool NewRawDataBufferIsHandled()
        {
            return (RawDataBufferEvent != null);
        }

        protected bool NewNewMaxMeanStandardDevDataIsHandled()
        {
            return (MaxMeanStandardDevDataFrame != null);
        }

        protected bool NewRawData_16BitToggleDataIsHandled()
        {
            return (RawData_16BitToggleDataFrame != null);
        }

        protected bool NewFrequencyAutoScanDataIsHandled()
        {
            return (FrequencyAutoScanDataFrame != null);
        }

        protected bool NewCRCFailureEventIsHandled()
        {
            return (CRCFailure != null);
        }

        protected bool BootloaderProgressIsHandled()
        {
            return (BootloaderProgress != null);
        }

        protected bool NewScannedDataIsHandled()
        {
            return (ScannedDataFrame != null);
        }

        protected bool NewTestDataIsHandled()
        {
            return (TestDataFrame != null);
        }

        #endregion

        #endregion

        private void commsPort_BootloaderPacket(object sender, byte[] Data)
        {
            // Only the bootloader version response is handled here
            if (Data[0] != 0x05)
                return;

            // A fresh object replaces VersionInfo rather than updating it, so a caller still
            // holding the previous instance keeps the old values.
            VersionInfo = new ControllerVersionInfo();
            // Bytes 1 to 4 are read as a single-precision float in the machine's byte order, so
            // Data must hold at least 17 bytes for the loop below.
            VersionInfo.Bootloader = BitConverter.ToSingle(Data, 1);

            // The processor unique ID follows the bootloader version as 12 bytes
            VersionInfo.UniqueProcessorID = "";
            // Twelve bytes (indices 5 to 16) become 24 upper-case hex characters, two per byte.
            // For example, 0x0A becomes "0A".
            for (int index = 5; index <= 16; index++)
                VersionInfo.UniqueProcessorID += Data[index].ToString("X2");
        }
        #endregion

        #endregion

        #region Method Overrides
        protected void commsPort_ProtocolPacket(object sender, ProtocolPacketRX e)
        {
            // Packets that fail their CRC are dropped after the CRCFailure event. They never reach
            // ACK handling or the child parser.
            if (e.CRCPassed == false)
            {
                if (NewCRCFailureEventIsHandled())
                    OnNewCRCFailureEvent(new CRCFailureEventArgs());
                return;
            }

            switch (e.Command)
            {
                case MsgRpt.Acknowledge:
                    if (ACKEventIsHandled())
                        OnACKEvent(new AcknowledgeEventArgs(true, (MsgCmd)e.GetByte()));
                    break;
                case MsgRpt.NotAcknowledge:
                    if (ACKEventIsHandled())
                        OnACKEvent(new AcknowledgeEventArgs(false, (MsgCmd)e.GetByte()));
                    // A NAK is always reported through ACKorNAK first. Whether this returns or
                    // breaks, nothing further runs for the packet.
                    if (ThrowNackException == true)
                        return;
                    break;
                default:
                    // Pass the packet onto any children
                    if (false == ProtocolCustomPacketParse(e))
                    {
                        // Calibration Data contains its own message
                        if (e.Command == MsgRpt.CalibrationData)
                        {
                            if (ACKEventIsHandled())
                                OnACKEvent(new AcknowledgeEventArgs(true, (MsgCmd)e.GetByte()));
                        }
                        else
                            throw new Exception("COMMS ERROR: NO HANDLER FOR RECEIVED PACKET. \"" + e.Command.ToString() + "\"");
                    }
                    break;
            }
        }

        protected void commsPort_XYPacket(object sender, XYEventArgs e)
        {
            // FirstTouch is set only on a transition from not touched to touched for the same
            // ContactID. A release report keeps the FirstTouch value it arrived with.
            if (TouchPoints[e.TouchPoint.ContactID]?.IsTouched != true && e.TouchPoint.IsTouched == true)
                e.TouchPoint.FirstTouch = true;
            else if (TouchPoints[e.TouchPoint.ContactID]?.IsTouched == true)
                e.TouchPoint.FirstTouch = false;

            // ContactID indexes TouchPoints directly, so it must be below NUM_TOUCH_POINTS (4).
            // The stored report becomes the previous state for the next comparison.
            TouchPoints[e.TouchPoint.ContactID] = e.TouchPoint;

            if (NewXYDataIsHandled())
                OnNewXYData(e);
        }
        #endregion

        #region --------------------------------------------OVERRIDE METHODS--------------------------------------------
        #region Public Methods (Applies to ZXY160 and ZXY100)
        /// <summary>
        /// Requests the version info from the selected controller into the appropriate structure.
        /// </summary>
        public ControllerVersionInfo GetVersionInfo()
        {
            // Whatever VersionInfo holds after the send is returned. VersionInfo is cleared first,
            // so the result stays null unless a reply handler assigns it during the send.
            ControllerVersionInfo Version = null;

            VersionInfo = null; // so that its NULL if there is no answer

            Byte[] packet = new Byte[1];

            switch (commsPort.CurrentMode)
            {
                case CommunicationsPort.CommsPortMode.Application:

                    ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.GET_VERSIONS);
                    packetTx.FinalizePacket();

                    if (commsPort.SendProtocolPacket(packetTx) == true)
                        Version = (ControllerVersionInfo)VersionInfo;
                    break;

                case CommunicationsPort.CommsPortMode.Bootloader:
                    // 0x05 is the same command byte that commsPort_BootloaderPacket accepts as the
                    // version reply.
                    packet[0] = 0x05;
                    if (commsPort.SendBootloaderPacket(packet) > 0)
                        Version = (ControllerVersionInfo)VersionInfo;
                    break;
            }

            return Version;
        }

        public virtual ControllerBasicSettings GetBasicSettings()
        {
            ControllerBasicSettings Settings;

            // This resends until a reply has set a nonzero LowerThreshold, for up to 5 s; an
            // unresponsive controller gives null.
            DateTime giveUp = DateTime.Now.AddSeconds(5);
            do
            {
                if (DateTime.Now > giveUp) return null;
                Settings = null;        // so that its NULL if there is no answer

                ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.GET_BASIC_SETTINGS);
                packetTx.FinalizePacket();

                if (commsPort.SendProtocolPacket(packetTx) == true)
                    Settings = BasicSettings;
            } // LowerThreshold will never be 0 if the fw is correctly setting the read structure.
            while (Settings == null || Settings.LowerThreshold == 0);

            return Settings;
        }

        public virtual ControllerAdvancedSettings GetAdvancedSettings()
        {
             ControllerAdvancedSettings Settings;

             // This resends until Resolution.Height is nonzero, which guards against returning
             // settings before the reply has been parsed into AdvancedSettings, for up to 5 s; an
             // unresponsive controller gives null.
             DateTime giveUp = DateTime.Now.AddSeconds(5);
             do
             {
                if (DateTime.Now > giveUp) return null;
                Settings = null;        // so that its NULL if there is no answer

                ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.GET_ADVANCED_SETTINGS);
                packetTx.FinalizePacket();

                if (commsPort.SendProtocolPacket(packetTx) == true)
                    Settings = (ControllerAdvancedSettings)AdvancedSettings;
             }// Resolution will never be 0,0 if the fw is correctly setting the read structure.
             while (Settings == null || Settings.Resolution.Height == 0);   // fixes a bug where the data hasn't been parsed correctly yet

            return Settings;
        }

        internal ControllerSystemReport GetSystemReport()
        {
            ControllerSystemReport Report;

            // This repeats until UpTime is nonzero, for up to 5 s; an unresponsive controller gives null.
            DateTime giveUp = DateTime.Now.AddSeconds(5);
            do
            {
                if (DateTime.Now > giveUp) return null;
                Report = null;        // so that its NULL if there is no answer

                ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.GET_SYSTEM_REPORT);
                packetTx.FinalizePacket();

                if (commsPort.SendProtocolPacket(packetTx) == true)
                {
                    Report = (ControllerSystemReport)SystemReport;
                }
            }
            while (Report == null || Report.UpTime == 0);

            return Report;
        }

        public void ResetSystemReport()
        {
            ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.RESET_SYSTEM_REPORT);
            packetTx.FinalizePacket();

            commsPort.SendProtocolPacket(packetTx);
        }

        /// <summary>
        /// Requests the controller to send the specified version string.
        /// </summary>
        public String GetVersionStringId(Byte Id)
        {
            Byte[] packet;

            String VersionString = null;

            switch (commsPort.CurrentMode)
            {
                case CommunicationsPort.CommsPortMode.Application:
                    ProtocolPacketTX packetTx = new ProtocolPacketTX(MsgCmd.GET_VERSION_STRING_ID);
                    packetTx.AddByte(Id);
                    packetTx.FinalizePacket();

                    // versionStringId is cleared before sending, so an empty result means the
                    // reply did not fill it in.
                    versionStringId = "";

                    if (CommsPort.SendProtocolPacket(packetTx) == true)
                        VersionString = versionStringId;
                    break;

                case CommunicationsPort.CommsPortMode.Bootloader:
                    packet = new Byte[2];

                    packet[0] = 0x4F;
                    packet[1] = Id;

                    versionStringId = "";
                    // The bootloader reply is accepted only if it echoes command 0x4F and the
                    // requested Id. A mismatched reply leaves the result null.
                    if (commsPort.SendBootloaderPacket(packet) > 0 && commsPort.GetBootloaderResponseCode() == 0x4F && commsPort.GetBootloaderResponseData() == Id)
                    {
                        versionStringId = commsPort.GetBootloaderResponseString();
                        VersionString = versionStringId;
                    }
                    break;
            }

            return VersionString;
        }

        #endregion

        #region Dispose
        /// <summary>
        /// Only the comms port is disposed. Event subscriptions and the calibration data stay on
        /// this object.
        /// </summary>
        public void Dispose()
        {
            // Disconnect the controller
            commsPort.Dispose();
        }

        #endregion

    #endregion

        #region Firmware File Upload
#region Public Methods

        /// <summary>
        /// Upload new firmware to the controller. Passed in file must be a .zyf file.
        /// </summary>
        /// <param name="filename"></param>
        public void UploadNewFirmware(String filename)
        {
            // The file name is passed through the Filename field, so starting a second upload
            // before the first thread has read it replaces the file the first upload uses.
            Thread firmwareUploadThread = new System.Threading.Thread(FirmwareUploadWorker);
            Filename = filename;            // pass this as a global so the thread can read it.
            firmwareUploadThread.Name = "uploadNewFirmware";
            // With no BootloaderProgress handler to report to, the upload runs on this thread, so
            // that a missing or invalid file is thrown to the caller.
            if (BootloaderProgressIsHandled())
                firmwareUploadThread.Start();
            else
                FirmwareUploadWorker();
        }

#endregion

#region Private Methods

        /// <summary>
        /// Reads the 16-bit PINFO value that sits just before the CRC. The stream is rewound
        /// afterwards so the upload can start from byte 0.
        /// </summary>
        private ushort ExtractPInfo(FileStream fs)
        {
            ushort pInfo = 0;
            byte[] data = new byte[2];

            // where to find PINFO is a fixed offset from the END of the file.
            fs.Seek(fs.Length - 4, SeekOrigin.Begin);
            fs.Read(data, 0, 2);
            // The bytes are little-endian. For example, 0x00, 0x80 give 0x8000.
            pInfo = (ushort)((data[1] << 8) | data[0]);     // return value mush be the bottom 16 bits of ui32FlashSize
            fs.Seek(0, SeekOrigin.Begin);     // reset the stream position

            return pInfo;
        }

        /// <summary>
        /// Checks a .zyf image laid out as [firmware body][PINFO, 2 bytes][CRC, 2 bytes], with both
        /// trailing fields little-endian. The CRC covers only the body, and the stream is left at
        /// position 0 for the caller.
        /// </summary>
        private Boolean ValidCRC(FileStream fs)
        {
            // This is CRC-16 with polynomial 0x1021 and initial value 0, processed MSB first (the
            // XMODEM form). Changing the seed or the bit order would reject every file built for
            // this check.
            ushort crc = 0x0000;
            byte bitmask;
            byte[] data = new byte[2];

            // read the binary into our CRC Buffer
            while (fs.Position < (fs.Length - 4))
            {
                // read one byte at a time through the fileStream
                fs.Read(data, 0, 1);

                // perform CRC
                crc ^= (ushort)(data[0] << 8);
                for (bitmask = 0; bitmask < 8; bitmask++)
                {
                    if ((crc & 0x8000) != 0)
                        crc = (ushort)((crc << 1) ^ 0x1021);
                    else
                        crc <<= 1;
                }
            }

            // After the loop the position is Length - 4. Skipping two bytes passes over PINFO and
            // lands on the stored CRC.
            fs.Seek(2, SeekOrigin.Current);     // CRC is last two bytes

            fs.Read(data, 0, 2);
            // The stored CRC is little-endian. For example, bytes 0x34, 0x12 give 0x1234.
            ushort crcInFile = (ushort)((data[1] << 8) | data[0]);

            fs.Seek(0, SeekOrigin.Begin);     // reset the stream position

            // validate CRC
            if (crcInFile == crc)
                return true;
            
            // we failed the CRC check
            return false;
        }

#endregion

#region Private Variables

        private String Filename = "";

#endregion

#region Thread Methods
        
        /// <summary>
        /// UploadNewFirmware runs this on its own thread when BootloaderProgress is handled, so
        /// the handlers run off the UI thread. Windows Forms handlers must marshal to their own thread
        /// before touching controls. The same event-args object is reused and updated for every
        /// progress report.
        /// </summary>
        public void FirmwareUploadWorker()
        {
            BootloaderProgressEventArgs e = new BootloaderProgressEventArgs();
            
            if (File.Exists(Filename) == false)
            {
                e.Message = "ZYF file could not be found.";

                if (BootloaderProgressIsHandled())
                    OnBootloaderProgress(e);
                else
                    throw new Exception("ZYF file not found.");

                return;
            }

            e.Message = "Reading ZYF file ...";
            if (BootloaderProgressIsHandled())
                OnBootloaderProgress(e);
            
            // read ZYF into byte array
            FileStream fs = new FileStream(Filename, FileMode.Open);

            // Firstly, we need to check this file is valid by performing
            // a CRC check on its contents
            if (ValidCRC(fs) == true)
            {
                // read PINFO from ZYF file into int
                ushort pinfo = ExtractPInfo(fs);

                e.Message = "ZYF file is valid. Searching for Bootloader ...";
                if (BootloaderProgressIsHandled())
                    OnBootloaderProgress(e);

                // The controller is switched into the bootloader before the erase packet is sent;
                // the erase packet is only understood there.
                commsPort.SetCurrentMode(CommunicationsPort.CommsPortMode.Bootloader);
                e.ControllerMode = commsPort.CurrentMode;

                e.Message = "Bootloader found. Starting download ...";
                if (BootloaderProgressIsHandled())
                    OnBootloaderProgress(e);

                // first packet tells controller to erase flash and prepare for new firmware
                byte[] packet = new byte[1 + 4 + 2];
                packet[0] = 0x01;

                // next we need to add the length of the file in to the packet
                Buffer.BlockCopy(BitConverter.GetBytes((uint)(fs.Length - 4)), 0, packet, 1, 4);

                // lastly, we need to add the PInfo into the packet
                Buffer.BlockCopy(BitConverter.GetBytes(pinfo), 0, packet, 5, 2);

                // now we can attempt to tell the bootloader to erase its FLASH and prepare itself for the incoming binary
                if (commsPort.SendBootloaderPacket(packet) == 0xAA)
                {
                    // Blocks are always BootloaderBlockSize (64) bytes, and the same buffer is
                    // reused for every block.
                    packet = new byte[BootloaderBlockSize];
                    // start sending firmware file in blocks
                    byte responseCode = 2; //default case

                    while (fs.Position <= (fs.Length - 4))
                    {
                        // read block from file
                        fs.Read(packet, 0, BootloaderBlockSize);

                        // send block
                        responseCode = commsPort.SendBootloaderPacket(packet);

                        // we should get 2 (CONTINUE) back if all is ok. Any other value and we need to abort.
                        if (responseCode != 2) { break; }

                        // update progress
                        e.PercentComplete = (int)((100.0f / (fs.Length - 2)) * fs.Position);
                        e.Message = "Sending data ... " + fs.Position.ToString() + " / " + (fs.Length - 4).ToString() + " bytes";
                        if (BootloaderProgressIsHandled())
                            OnBootloaderProgress(e);
                        // This 50 ms pause between blocks paces the transfer; shortening it
                        // changes the timing the bootloader sees.
                        Thread.Sleep(50);
                    }

                    if (responseCode == 3)
                    {
                        // Progress is held at 99 until the switch back to application mode has
                        // been given time to complete.
                        e.PercentComplete = 99;
                        e.Message = "Programming Successful: Rebooting Bootloader ...";
                        if (BootloaderProgressIsHandled())
                            OnBootloaderProgress(e);

                        //send packet to instruct bootloader to start application with new firmware - if we don't do this, the user must cycle power or
                        //physically disconnect/reconnect the USB cable.
                        commsPort.SetCurrentMode(CommunicationsPort.CommsPortMode.Application);

                        // we want to delay for a while to give the USB stack a chance to attach the controller again
                        // empirical evidence suggests this needs to be around 1.5s
                        Thread.Sleep(2000);

                        e.PercentComplete = 100;
                        e.Message = "Programming Successful.";
                        e.ControllerMode = commsPort.CurrentMode;
                        if (BootloaderProgressIsHandled())
                            OnBootloaderProgress(e);
                    }
                    else
                    {
                        // error
                        string s = "Status: Programming error: ";

                        // Reply codes 4 to 7 have known meanings. Anything else, including an
                        // unexpected 2 after the file runs out, is reported as unknown.
                        switch (responseCode)
                        {
                            case 4: s += "FLASH write?"; break;
                            case 5: s += "Comms error."; break;
                            case 6: s += "Controller detected PINFO error."; break;
                            case 7: s += "Timeout."; break;
                            default: s += "Unknown error."; break;
                        }

                        e.PercentComplete = 100;
                        e.Message = s;
                        if (BootloaderProgressIsHandled())
                            OnBootloaderProgress(e);
                    }
                }
                // we couldn't talk to bootloader
                else
                {
                    // Progress is reported as 100 on every ending, failures included, so a handler
                    // must check the message text or ControllerMode rather than the percentage.
                    e.PercentComplete = 100;
                    e.Message = "Programming Failed. Please disconnect/reconnect your controller and start again.";
                    e.ControllerMode = commsPort.CurrentMode;
                    
                    if (BootloaderProgressIsHandled())
                        OnBootloaderProgress(e);
                }

                fs.Close();
            }
            else
            {
                fs.Close();

                e.PercentComplete = 100;
                e.Message = "ZYF file has failed the CRC check. Either it is not in correct format or it has become corrupted.";
                if (BootloaderProgressIsHandled())
                    OnBootloaderProgress(e);
                else
                    throw new Exception("ZYF file is not valid.");
            }
        }

#endregion

#endregion

        #region Events

        #region Controller Publically Accessible Events

        // Events
        public delegate void CableDetachedEvent(object sender, EventArgs e);
        public event CableDetachedEvent CableDetached;
        protected virtual void OnCableDetachedEvent(EventArgs e)
        {
            // Raise is an extension from Bratetor.Utils. The IsHandled checks are used before
            // these calls, so nothing is raised when there are no subscribers.
            CableDetached.Raise(this, e);
        }

        public delegate void CableAttachedEvent(object sender, EventArgs e);
        public event CableAttachedEvent CableAttached;
        protected virtual void OnCableAttachedEvent(EventArgs e)
        {
            CableAttached.Raise(this, e);
        }

        public delegate void ACKEvent(object sender, AcknowledgeEventArgs e);
        public event ACKEvent ACKorNAK;
        protected virtual void OnACKEvent(AcknowledgeEventArgs e)
        {
            ACKorNAK.Raise(this, e);
        }

        public delegate void NewXYData(object sender, XYEventArgs e);
        public event NewXYData XYDataFrame;
        protected virtual void OnNewXYData(XYEventArgs e)
        {
            XYDataFrame.Raise(this, e);
        }

        public delegate void NewRawData(object sender, RawDataEventArgs e);
        public event NewRawData RawDataFrame;
        protected virtual void OnNewRawData(RawDataEventArgs e)
        {
            RawDataFrame.Raise(this, e);
        }

        public delegate void NewRawDataBuffer(object sender, RawDataBufferEventArgs e);
        public event NewRawDataBuffer RawDataBufferEvent;
        protected virtual void OnNewRawDataBuffer(RawDataBufferEventArgs e)
        {
            RawDataBufferEvent.Raise(this, e);
        }

        public delegate void NewMaxMeanStandardDevData(object sender, MaxMeanStandardDevDataEventArgs e);
        public event NewMaxMeanStandardDevData MaxMeanStandardDevDataFrame;
        protected virtual void OnNewNewMaxMeanStandardDevData(MaxMeanStandardDevDataEventArgs e)
        {
            MaxMeanStandardDevDataFrame.Raise(this, e);
        }

        public delegate void NewRawData_16BitToggle(object sender, RawData_16BitToggleDataEventArgs e);
        public event NewRawData_16BitToggle RawData_16BitToggleDataFrame;
        protected virtual void OnNewRawData_16BitToggleData(RawData_16BitToggleDataEventArgs e)
        {
            RawData_16BitToggleDataFrame.Raise(this, e);
        }

        public delegate void NewFrequencyAutoScanData(object sender, FrequencyAutoScanDataEventArgs e);
        public event NewFrequencyAutoScanData FrequencyAutoScanDataFrame;
        protected virtual void OnNewFrequencyAutoScanData(FrequencyAutoScanDataEventArgs e)
        {
            FrequencyAutoScanDataFrame.Raise(this, e);
        }

        public delegate void NewCRCFailureEvent(object sender, CRCFailureEventArgs e);
        public event NewCRCFailureEvent CRCFailure;
        protected virtual void OnNewCRCFailureEvent(CRCFailureEventArgs e)
        {
            CRCFailure.Raise(this, e);
        }

        public delegate void NewBootloaderProgressMessage(object sender, BootloaderProgressEventArgs e);
        public event NewBootloaderProgressMessage BootloaderProgress;
        protected virtual void OnBootloaderProgress(BootloaderProgressEventArgs e)
        {
            BootloaderProgress.Raise(this, e);
        }

        #endregion

        #region Controller Private Events

        // Private Event that is pertinent because no Calibration is sent at present (could remember it, but isn't necessary)
        public delegate void NewScannedData(object sender, RawDataEventArgs e);
        internal event NewScannedData ScannedDataFrame;
        protected virtual void OnNewScannedData(RawDataEventArgs e)
        {
            // Unlike the public events, these call the delegate directly after a null check rather
            // than through Raise.
            if (ScannedDataFrame != null) ScannedDataFrame(this, e);
        }

        internal delegate void NewTestData(object sender, TestDataEventArgs e);
        internal event NewTestData TestDataFrame;
        protected virtual void OnNewTestData(TestDataEventArgs e)
        {
            if (TestDataFrame != null) TestDataFrame(this, e);
        }
        #endregion

        #endregion
    }
}
