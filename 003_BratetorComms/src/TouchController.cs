/*
 * Manages a touch controller link by opening a CommsPort over USB or serial and routing incoming
 * packets into ACK/NAK counters and public events. It wraps application-mode commands (ping,
 * reset, config and status queries, data-mode switches, calibration, flash-write control) and
 * drives a threaded firmware download through the bootloader. Subclasses supply raw-packet
 * handling, parsing of other protocol packets, version strings and option-bit handling, while the
 * base owns connection state, mode flags and the commsPort reference that nearly every method
 * uses. Connect must run before commands, because it subscribes the handlers that feed the
 * counters PingApplication waits on. For firmware, FirmwareUpdate_FileChecks runs first and sets
 * the static encoding style used to find code in the file; FirmwareUpdate then starts a supervisor
 * thread that retries a worker under a 30-second watchdog timer.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Text;
using System.Drawing;
using Bratetor.Comms.HID;
using Bratetor.Utils;
using System.Linq;

namespace Bratetor.Comms
{
    /// <summary>
    /// Connection and mode state lives in public fields that callers and subclasses read and write
    /// directly. The firmware-update thread, the watchdog timer callback and the packet event
    /// handlers all read or write these same fields.
    /// </summary>
    public abstract class TouchController
    {
        //
        // -----------------------------------------------------------------------------------------
        // Definitions
        // -----------------------------------------------------------------------------------------
        //
        private const bool DebugWrite = false;

        //
        // Enums
        //
        public enum DeviceMode : int
        {
            /// <summary>
            /// GetDeviceMode casts the controller's config value straight to this enum, so 0 to 3
            /// map to these names and any other number yields an unnamed enum value.
            /// </summary>
            HID_MOUSE = 0,
            SINGLE_TOUCH = 1,
            MULTI_TOUCH = 2,
            UNKNOWN = 3
        };

        /// <summary>
        /// FirmwareUpdate_FileChecks picks ZYF or ZYFS from the file extension and stores it in the
        /// static field fes. NULL is the initial value, and JumpToStartOfZYFData then treats the
        /// file like ZYF and starts at offset 0.
        /// </summary>
        private enum FirmwareEncodingStyle : int
        {
            NULL = 0,
            ZYF = 1,
            ZYFS = 2
        };

        /// <summary>
        /// Only one of these is held at a time in rawDataState. Each SetXxxDataMode call drops it
        /// to Off and sets its own value only when enabling succeeds.
        /// </summary>
        public enum RawDataState : int
        {
            Off = 0,
            RawDataMode = 1,
            ScannedDataMode = 2,
            TestDataMode = 3,
            SilentTouchDataMode = 4,
            UNKNOWN = 5
        };

        /// <summary>
        /// FirmwareUpdate_FileChecks requires the firmware file name to start with the matching
        /// model text for ZXY100 to ZXY300, and UNKNOWN skips that check. Peek, GetDeviceMode and
        /// RestoreFactorySettings also branch on this value.
        /// </summary>
        public enum TouchControllerType : int
        {
            UNKNOWN = 0,
            ZXY100 = 1,
            ZXY110 = 2,
            ZXY150 = 3,
            ZXY200 = 4,
            ZXY300 = 5
        };

        /// <summary>
        /// Bit flags read by SetOptionBits, where a set bit turns the matching _isSupported or
        /// ShowInactiveCells field on. Example: 10 is 8 | 2, so it enables
        /// DisableFlashWrite_isSupported and OnBoardCalibration_isSupported. The value 1 is not
        /// tested there.
        /// </summary>
        public const ushort OPTION_BITS_ZXY200_TOUCH_ACTIVE_AREAS = 1;
        public const ushort OPTION_BITS_ON_BOARD_CONTROLLER_CALIBRATION = 2;
        public const ushort OPTION_BITS_SHOW_INACTIVE_CELLS = 4;
        public const ushort OPTION_BITS_DISABLE_FLASH_WRITE = 8;
        public const ushort OPTION_BITS_TOUCH_ACTIVE_AREA = 16;
        public const ushort OPTION_BITS_FTM_ON_PERSIST = 32;


        //
        // ZyLog
        //
        private ZyLogFile logFile;

        //
        // Class ivars
        //

        public CommsPort commsPort;
        /// <summary>
        /// Disconnect resets this to UNKNOWN. While it is UNKNOWN, firmware file name checks are
        /// skipped and GetDeviceMode does not query the controller.
        /// </summary>
        public TouchControllerType touchControllerType;
        //attached TC devices
        public ZXY100 zxy100;
        public ZXY110 zxy110;
        public MultiTouchController multiTouchController;

        //Comms
        public bool commsOK = true;

        //Touch mode: Raw, Scanned, or Test (Scanned and Test is not allowed)
        public RawDataState rawDataState = RawDataState.Off;

        // HID Mode, SINGLE_TOUCH or MULTI_TOUCH
        public DeviceMode deviceMode = DeviceMode.UNKNOWN;

        // Config params
        public ConfigParam configParam = new ConfigParam();

        // Status values
        public StatusValue statusValue = new StatusValue();

        // Version String
        public string versionStringId = "";
        /// <summary>
        /// FirmwareUpdate_FileChecks reads blFw from here. When blFw is null, that method calls the
        /// subclass's GetVersionStringId and reads blFw again rather than using the returned
        /// string.
        /// </summary>
        public VersionStringIds versionStringIds;

        // Unique processor id
        public string UniqueProcessorID = "";

        public ushort NumberOfWiresX;
        public ushort NumberOfWiresY;

        public ushort LowerThreshold;
        public ushort UpperThreshold;

        // Backing store for some of the DeviceCapabilities bools.  This prevents friction if a monitor goes off line and comes back.
        public bool IntegrationTests_isSupported;
        public bool BasicSetup_isSupported;
        /// <summary>
        /// SetOptionBits only ever sets these flags to true, so after SetOptionBits(2) then
        /// SetOptionBits(8) both OnBoardCalibration_isSupported and DisableFlashWrite_isSupported
        /// are true. This one gates SetTouchCalibration, and so ResetTouchCalibration; while it is
        /// false they return false without sending.
        /// </summary>
        public bool OnBoardCalibration_isSupported;
        /// <summary>
        /// Gates DisableFlashWrite, EnableFlashWrite and ForceFlashWrite. While it is false, each
        /// returns false without sending anything.
        /// </summary>
        public bool DisableFlashWrite_isSupported;
        public bool ShowInactiveCells;
        public bool TouchActiveArea_isSupported;
        public bool FirstTouchModeOnPersist_isSupported;

        // if firmware doesnt support this "StatusValue", will flag and return a valid response
        public bool StatusValue_OptionBits_isSupported = true;

        /// <summary>
        /// commsPort_ProtocolPacket increments these for each ACK or NAK it receives.
        /// ResetCommsStats zeroes them before a send and bWaitforAckOrNak polls them, so the counts
        /// only mean something between those two calls.
        /// </summary>
        internal uint ui32NumAcks;
        internal uint ui32NumNaks;

        public ZXY100VersionData zxy100VersionData;
        public ZXY100SysReports zxy100SysReports;

        //
        // -----------------------------------------------------------------------------------------
        // Events
        // -----------------------------------------------------------------------------------------
        //
        public delegate void AckOrNakEvent(object sender, AcknowledgeEventArgs e);

        public delegate void ApplicationDeviceAttachedEvent(object sender, EventArgs e);

        public delegate void ApplicationDeviceRemovedEvent(object sender, EventArgs e);

        public delegate void BootloaderDeviceAttachedEvent(object sender, EventArgs e);

        public delegate void BootloaderDeviceRemovedEvent(object sender, EventArgs e);

        public delegate void BootloaderProgressEvent(object sender, BootloaderProgressEventArgs e);

        public delegate void CRCFailureEvent(object sender, CRCFailureEventArgs e);

        public delegate void RawDataPacketEvent(object sender, RawDataPacketEventArgs e);

        public delegate void ScannedDataPacketEvent(object sender, ScannedDataPacketEventArgs e);

        public delegate void ZXY100RawDataEvent(object sender, ZXY100RawDataEventArgs e);

        public delegate void ZXY100ScannedDataEvent(object sender, ZXY100RawDataEventArgs e);

        /// <summary>
        /// Connect subscribes this to commsPort.rawPacketEvent alongside commsPort_ProtocolPacket.
        /// Each subclass decides what a raw packet means.
        /// </summary>
        public abstract void commsPort_RawPacket(object sender, RawDataPacketEventArgs e);

        /// <summary>
        /// firmwareUpdate_Supervisor calls this after its retry loop ends, success or failure. It
        /// is not reached when the watchdog aborts the supervisor thread.
        /// </summary>
        public abstract void clearBaseFirmwareRelease();

        public abstract void manageBaseFirmwareRelease();

        public abstract void manageOptionBits();

        /// <summary>
        /// Receives every protocol packet that passed the TxOk and CRC checks and is neither an ACK
        /// nor a NAK.
        /// </summary>
        protected abstract Boolean ParseProtocolPacket(ProtocolPacketRX e);

        /// <summary>
        /// FirmwareUpdate_FileChecks calls this for the bootloader id and then reads
        /// versionStringIds.blFw instead of the returned string.
        /// </summary>
        public abstract string GetVersionStringId(VersionStringId Id);

        public abstract bool isTouched();  //ZIP-420 - Allow array auto-detect to work while idle

        //
        // -----------------------------------------------------------------------------------------
        // Logging
        // -----------------------------------------------------------------------------------------
        //
        ///<summary>Print Standard output, with a timestamp, if TouchMachineDebug = true</summary>
        protected void tsLog(string s)
        {
            // The log file is created on the first message, with console output off and
            // millisecond timestamps on. firmwareUpdate_Supervisor calls logFile.Clear() directly;
            // that works because FirmwareUpdate logs before it starts the thread.
            if (null == logFile)
            {
                logFile = new ZyLogFile();
                logFile.enableConsoleOutput(false);
                logFile.enableMilliSeconds(true);
                logFile.enableTimeStamps(true);
            }

            // Every line is prefixed with a tab, TC and a tab. Messages containing ERROR go to
            // logFile.WriteLine and also to Console.WriteLine, and those containing WARNING go to
            // logFile.WriteLine only. All others use logFile.AppendLine. The match is
            // case-sensitive and ERROR is tested first, so a message containing both words takes
            // the ERROR route.
            string timestampEndingWithTab = "\tTC\t";
            string msg = timestampEndingWithTab + s;

            // Exceptions to the rule
            if (s.Contains("ERROR"))
            {
                logFile.enableConsoleOutput(false);
                logFile.WriteLine(msg);

                logFile.enableConsoleOutput(false);
                Console.WriteLine(msg);

                return;
            }

            if (s.Contains("WARNING"))
            {
                logFile.enableConsoleOutput(false);
                logFile.WriteLine(msg);

                logFile.enableConsoleOutput(false);

                return;
            }

            // Normal route
            logFile.AppendLine(msg);
        }

        /// <summary>
        /// Reads and writes through to commsPort, so commsPort must be non-null. After Disconnect
        /// it is null, and either accessor throws NullReferenceException.
        /// </summary>
        public string DeviceDetails
        {
            get { return commsPort.deviceDetails; }
            set { commsPort.deviceDetails = value; }
        }

        //
        // -----------------------------------------------------------------------------------------
        // TouchController Utilities
        // -----------------------------------------------------------------------------------------
        //
        public bool Connect(CommsPort.CommsPortMode newCommsPortMode)
        {
            // USB and serial ports connect differently. A USB port is opened in the requested mode
            // and accepted on a successful open. A serial port is opened in UNKNOWN mode and then
            // probed, first as a bootloader and then as an application. Any other port type
            // returns false without opening anything.
            bool result = false;

            if (commsPort.commsPortType == CommsPort.CommsPortType.USB)
            {
                // Mode stays UNKNOWN while opening. If OpenPort fails, or the requested mode is
                // neither APP nor BL, the port ends up with no mode and no subscribed handlers.
                commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;

                tsLog("OP()...");
                result = commsPort.OpenPort(newCommsPortMode, this.DeviceDetails);

                tsLog("Done. result=" + result);
                if (result)
                {
                    // Handlers are added only after a successful open, and the mode is set last.
                    // Disconnect chooses which handlers to remove from commsPortMode, so the mode
                    // must match what was subscribed here.
                    if (newCommsPortMode == CommsPort.CommsPortMode.APP)
                    {
                        commsPort.applicationDeviceRemovedEvent += new CommsPort.ApplicationDeviceRemovedEvent(touchController_ApplicationDeviceRemoved);

                        commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                        commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);

                        commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                    }
                    else if (newCommsPortMode == CommsPort.CommsPortMode.BL)
                    {
                        commsPort.bootloaderDeviceRemovedEvent += new CommsPort.BootloaderDeviceRemovedEvent(touchController_BootloaderDeviceRemoved);

                        commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                        commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);

                        commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                    }
                }
            }
            else if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
            {
                // On serial only the two packet handlers are subscribed; no device-removed handler
                // is attached.
                result = commsPort.OpenPort(CommsPort.CommsPortMode.UNKNOWN, this.DeviceDetails);
                if (result)
                {
                    commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);

                    // Each probe's mode is set before the probe runs: BL before PingBootloader
                    // with two PING attempts, then APP before PingApplication, which waits up to
                    // one second for an ACK.
                    commsPort.commsPortMode = CommsPort.CommsPortMode.BL;

                    result = PingBootloader(2);

                    // We may be in application mode.  Send Ping.  If it responds, the result will be true.
                    if (!result)
                    {
                        commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                        result = PingApplication(); // e.comms.PingApplication() will set e.comms.commsPortMode

                        if (!result)
                        {
                            // Still not detected, so unassign delegates to stop TXs.  The app will run a retry loop with delays.
                            commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                            commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);

                            // With both probes failed, the handlers are removed but the port stays
                            // open in APP mode, and false is returned. The removals use new
                            // delegate instances; C# matches delegates by target and method, so
                            // these remove the ones added above.
                            commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                        }
                    }
                }
            }

            return result;
        }

        // If a device is already connected this will return the serial number, otherwise "UNKNOWN" will be returned.
        // If called before connect, it will be open but it won't be connected, so it will return "UNKNOWN".
        public string GetCommsSerialNumber()
        {
            // commsPort is null before a port is assigned and after Disconnect, and both cases
            // give UNKNOWN here instead of throwing.
            string result = "UNKNOWN";

            if (commsPort != null)
            {
                result = commsPort.GetCommsSerialNumber();
            }

            return result;
        }

        // Close connection, Remove Comms Port, and Set Comms Mode to UNKNOWN
        public void Disconnect()
        {
            // Teardown runs in a fixed order. It unsubscribes the handlers that match the current
            // mode, closes the port, drops the commsPort reference, resets the controller type,
            // and then clears all eleven public events of this class. Callers must re-subscribe to
            // those events after reconnecting.
            tsLog("START, Disconnect()");

            // Remove events
            if (commsPort != null)
            {
                // In BL mode the bootloader-removed handler is removed even for a serial port,
                // where Connect never added one. Removing a delegate that is not subscribed does
                // nothing in C#.
                if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    commsPort.applicationDeviceRemovedEvent -= new CommsPort.ApplicationDeviceRemovedEvent(touchController_ApplicationDeviceRemoved);

                    commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);
                }
                else if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                {
                    commsPort.bootloaderDeviceRemovedEvent -= new CommsPort.BootloaderDeviceRemovedEvent(touchController_BootloaderDeviceRemoved);

                    commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);
                }

                // Close the port
                commsPort.ClosePort();
            }

            // Remove Comms Port
            commsPort = null;
            // Once commsPort is null, methods that use it without a null check, such as
            // PingApplication or SetConfigParam, throw until a new port is assigned.
            touchControllerType = TouchControllerType.UNKNOWN;

            // Assigning null is allowed here because these are field-like events assigned inside
            // their declaring class. It drops every outside subscriber at once.
            applicationDeviceAttachedEvent = null;
            applicationDeviceRemovedEvent = null;

            bootloaderDeviceAttachedEvent = null;
            bootloaderDeviceRemovedEvent = null;

            bootloaderMessageEvent = null;

            ackOrNakEvent = null;
            crcFailureEvent = null;

            rawDataPacketEvent = null;
            scannedDataPacketEvent = null;
            zxy100RawDataEvent = null;
            zxy100ScannedDataEvent = null;

            tsLog("END, Disconnect()");

            return;
        }

        // frames per second used for HID processing    
        public ushort FPS { get; set; }

        // Set the device specific option bits
        public void SetOptionBits(ushort value)
        {
            	
	        // Each bit is tested with a mask, and a set bit turns a flag on. A clear bit never
	        // turns a flag off, so calls accumulate. Example: SetOptionBits(48) sets
	        // TouchActiveArea_isSupported (16) and FirstTouchModeOnPersist_isSupported (32) and
	        // leaves the others as they were.
	        if ( (value & OPTION_BITS_ON_BOARD_CONTROLLER_CALIBRATION) > 0 )
	            OnBoardCalibration_isSupported = true;
	    	if ( (value & OPTION_BITS_SHOW_INACTIVE_CELLS) > 0 )
	        	ShowInactiveCells = true;
	    	if ( (value & OPTION_BITS_DISABLE_FLASH_WRITE) > 0 )
	        	DisableFlashWrite_isSupported = true;
	    	if ( (value & OPTION_BITS_TOUCH_ACTIVE_AREA) > 0 )
	        	TouchActiveArea_isSupported = true;
    		if ( (value & OPTION_BITS_FTM_ON_PERSIST) > 0 )
	        	FirstTouchModeOnPersist_isSupported = true;
    }

        //
        // -----------------------------------------------------------------------------------------
        // Events
        // -----------------------------------------------------------------------------------------
        //
        public event ApplicationDeviceAttachedEvent applicationDeviceAttachedEvent;

        /// <summary>
        /// Each On...Event method raises its event through EventExtensions.Raise with this as the
        /// sender, and only when the event has a subscriber. They are virtual, so a subclass may
        /// override them.
        /// </summary>
        protected virtual void OnApplicationDeviceAttachedEvent(EventArgs e)
        {
            if (applicationDeviceAttachedEvent != null)
            {
                EventExtensions.Raise(applicationDeviceAttachedEvent, this, e);
            }
        }

        public event ApplicationDeviceRemovedEvent applicationDeviceRemovedEvent;

        protected virtual void OnApplicationDeviceRemovedEvent(EventArgs e)
        {
            if (applicationDeviceRemovedEvent != null)
            {
                EventExtensions.Raise(applicationDeviceRemovedEvent, this, e);
            }
        }

        public event BootloaderDeviceAttachedEvent bootloaderDeviceAttachedEvent;

        protected virtual void OnBootloaderDeviceAttachedEvent(EventArgs e)
        {
            if (bootloaderDeviceAttachedEvent != null)
            {
                EventExtensions.Raise(bootloaderDeviceAttachedEvent, this, e);
            }
        }

        public event BootloaderDeviceRemovedEvent bootloaderDeviceRemovedEvent;

        protected virtual void OnBootloaderDeviceRemovedEvent(EventArgs e)
        {
            if (bootloaderDeviceRemovedEvent != null)
            {
                EventExtensions.Raise(bootloaderDeviceRemovedEvent, this, e);
            }
        }

        public event AckOrNakEvent ackOrNakEvent;

        protected virtual void OnAckOrNakEvent(AcknowledgeEventArgs e)
        {
            if (ackOrNakEvent != null)
            {
                EventExtensions.Raise(ackOrNakEvent, this, e);
            }
        }

        public event ZXY100ScannedDataEvent zxy100ScannedDataEvent;

        protected virtual void OnZXY100ScannedDataEvent(ZXY100RawDataEventArgs e)
        {
            if (zxy100ScannedDataEvent != null)
            {
                EventExtensions.Raise(zxy100ScannedDataEvent, this, e);
            }
        }

        public event ZXY100RawDataEvent zxy100RawDataEvent;

        protected virtual void OnZXY100RawDataEvent(ZXY100RawDataEventArgs e)
        {
            if (zxy100RawDataEvent != null)
            {
                EventExtensions.Raise(zxy100RawDataEvent, this, e);
            }
        }

        public event RawDataPacketEvent rawDataPacketEvent;

        protected virtual void OnRawDataPacketEvent(RawDataPacketEventArgs e)
        {
            if (rawDataPacketEvent != null)
            {
                EventExtensions.Raise(rawDataPacketEvent, this, e);
            }
        }

        public event ScannedDataPacketEvent scannedDataPacketEvent;

        protected virtual void OnScannedDataPacketEvent(ScannedDataPacketEventArgs e)
        {
            if (scannedDataPacketEvent != null)
            {
                EventExtensions.Raise(scannedDataPacketEvent, this, e);
            }
        }

        public event CRCFailureEvent crcFailureEvent;

        protected virtual void OnCRCFailureEvent(CRCFailureEventArgs e)
        {
            if (crcFailureEvent != null)
            {
                EventExtensions.Raise(crcFailureEvent, this, e);
            }
        }

        public event BootloaderProgressEvent bootloaderMessageEvent;

        protected virtual void OnBootloaderProgressEvent(BootloaderProgressEventArgs e)
        {
            if (bootloaderMessageEvent != null)
            {
                EventExtensions.Raise(bootloaderMessageEvent, this, e);
            }
        }

        /// <summary>
        /// Forwards the port's removal notice to this class's own subscribers, passing null event
        /// args rather than the port's args.
        /// </summary>
        private void touchController_ApplicationDeviceRemoved(object sender, EventArgs e)
        {
            OnApplicationDeviceRemovedEvent(null);
        }

        private void touchController_BootloaderDeviceRemoved(object sender, EventArgs e)
        {
            OnBootloaderDeviceRemovedEvent(null);
        }

        /// <summary>
        /// Packets are filtered in order. A failed transmit is reported as an acknowledge whose
        /// second flag is true, using the packet's byte as the message code. A CRC failure raises
        /// crcFailureEvent. Only packets that pass both checks reach the switch: ACK and NAK bump
        /// the counters and raise ackOrNakEvent, and all others go to ParseProtocolPacket.
        /// </summary>
        protected void commsPort_ProtocolPacket(object sender, ProtocolPacketRX e)
        {
            if (!e.TxOk)
            {
                OnAckOrNakEvent(new AcknowledgeEventArgs(false, true, (MsgCode)e.GetByte()));
                return;
            }

            if (!e.CRCPassed)
            {
                OnCRCFailureEvent(new CRCFailureEventArgs());
                return;
            }

            MsgCode ackNakName = MsgCode.NULL;

            switch (e.Command)
            {
                // The counter is incremented before the event is raised, so a thread polling in
                // bWaitforAckOrNak can see the ACK before ackOrNakEvent subscribers have run.
                case MsgRpt.ACK:
                    ui32NumAcks++;
                    ackNakName = (MsgCode)e.GetByte();
                    tsLog("CP_PP: ACKing " + ackNakName);
                    OnAckOrNakEvent(new AcknowledgeEventArgs(true, false, ackNakName));
                    break;

                case MsgRpt.NAK:
                    ui32NumNaks++;
                    ackNakName = (MsgCode)e.GetByte();
                    tsLog("CP_PP: NAKing " + ackNakName);
                    OnAckOrNakEvent(new AcknowledgeEventArgs(false, false, ackNakName));
                    break;

                default:
                    ParseProtocolPacket(e);
                    break;
            }
        }

        //
        // -----------------------------------------------------------------------------------------
        // Class utilities
        // -----------------------------------------------------------------------------------------
        //

        private static string ExtractZYFSVersionString(FileStream fs)
        {
            // A ZYFS file starts with a four-byte version whose bytes are stored bit-inverted.
            // Each byte is flipped back with ~ and widened to a char. Example: a stored byte 0xCE
            // becomes 0x31.
            fs.Seek(0, SeekOrigin.Begin);
            byte[] version = new byte[4];
            fs.Read(version, 0, 4);

            char[] c = new char[4];
            for (int i = 0; i < version.Length; i++)
            {
                version[i] = (byte)~version[i];
                c[i] = (char)version[i];
            }

            String s = "";
            s = new string(c);

            return s;
        }

        private static byte[] ExtractApplicationVersionString(FileStream fs)
        {
            // Header offset 16 holds a four-byte offset to a ten-byte version record. BitConverter
            // reads it in host byte order, which is little-endian on common hardware. An offset of
            // 0 means there is no record, and null is returned.
            fs.Seek(16, SeekOrigin.Begin);

            byte[] offset = new byte[4];
            fs.Read(offset, 0, 4);
            uint ui32Offset = BitConverter.ToUInt32(offset, 0);

            byte[] versionData = null;

            if (ui32Offset != 0)
            {
                fs.Seek(ui32Offset, SeekOrigin.Begin);
                versionData = new byte[10];
                fs.Read(versionData, 0, 10);
            }

            return versionData;
        }

        // Extracts the MD5 Hash from the file in ZYF style
        private static byte[] ExtractHashBytes(FileStream fs)
        {
            // Header offset 4 holds the position where the 32 hash bytes start, and they are read
            // from there unchanged.
            fs.Seek(4, SeekOrigin.Begin);
            byte[] md5OffsetBytes = new byte[4];
            fs.Read(md5OffsetBytes, 0, 4);
            uint md5OffsetInt = BitConverter.ToUInt32(md5OffsetBytes, 0);

            fs.Seek(md5OffsetInt, SeekOrigin.Begin);
            byte[] md5Bytes = new byte[32];
            fs.Read(md5Bytes, 0, 32);

            return md5Bytes;
        }

        // Extracts the RSA Hash from the file in ZYF style
        // There are some starting index issues so it took some reverse engineering
        private static byte[] ExtractRsaBytes(FileStream fs, ushort startIndex)
        {
            // Header offset 8 holds a base offset, and the caller's startIndex is added to it
            // before 32 bytes are read. Example: a base of 0x400 with startIndex 4 reads from
            // 0x404.
            fs.Seek(8, SeekOrigin.Begin);
            byte[] rsaOffsetBytes = new byte[4];
            fs.Read(rsaOffsetBytes, 0, 4);
            uint rsaOffsetInt = BitConverter.ToUInt32(rsaOffsetBytes, 0);

            rsaOffsetInt += startIndex;

            fs.Seek(rsaOffsetInt, SeekOrigin.Begin);
            byte[] rsaBytes = new byte[32];
            fs.Read(rsaBytes, 0, 32);

            return rsaBytes;
        }

        // Should we continue filtering the data as we read it out?
        private static FirmwareEncodingStyle fes = FirmwareEncodingStyle.NULL;

        // Jump to the first byte of actual ZYF controller code
        private static void JumpToStartOfZYFData(FileStream fs)
        {
            // The four-byte header fields at 4, 8, 12 and 16 are read by the helpers above and
            // here; field 12 gives the start of code. For ZYF, and for NULL before any file check
            // has run, code starts at byte 0. fes is static and shared by every instance, so a
            // file check made for one controller changes how another reads its file.
            if (fes == FirmwareEncodingStyle.ZYFS)
            {
                fs.Seek(12, SeekOrigin.Begin);
                byte[] offset = new byte[4];
                fs.Read(offset, 0, 4);
                uint startPos = BitConverter.ToUInt32(offset, 0);

                fs.Seek(startPos, SeekOrigin.Begin);
            }
            else
            {
                fs.Seek(0, SeekOrigin.Begin);
            }
        }

        // Extracts the pInfo from the end of a binary file
        // When binary files are compiled they respond to wire pair mistakes or touch reversals which change array orientation
        // See ZIP-168 for more info
        private static ushort ExtractPInfo(FileStream fs)
        {
            // The file ends with a two-byte pInfo followed by a two-byte CRC, both little-endian,
            // so pInfo is the pair at Length - 4. Example: bytes 0x34 then 0x12 give 0x1234.
            ushort pInfo = 0;
            byte[] bytes = new byte[2];

            fs.Seek(fs.Length - 4, SeekOrigin.Begin);
            fs.Read(bytes, 0, 2);

            pInfo = (ushort)(bytes[1] << 8 | bytes[0]);

            // The stream is left at byte 0, not at the start of code. That is why
            // firmwareUpdate_Worker calls JumpToStartOfZYFData again before sending blocks.
            fs.Seek(0, SeekOrigin.Begin);

            return pInfo;
        }

        // Check the integrity of the .ZYF file CRC, which can indicate if it or the firmware itself has become corrupt
        public static bool ValidCRC(string filePath)
        {
            // Computes a CRC-16 with polynomial 4129 (0x1021), MSB first and starting from 0. It
            // covers each byte from the start of code up to, but not including, the trailing pInfo
            // and CRC, and then compares the result with the stored CRC. The start comes from
            // JumpToStartOfZYFData, so for a ZYFS file fes must already have been set by
            // FirmwareUpdate_FileChecks. A missing file makes the FileStream constructor throw.
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            ushort crc = 0;

            // Jump to the start CRC checking from
            JumpToStartOfZYFData(fs);

            // Read in each byte and run the CRC Algo till we reach the one before the end, last 4 are CRC and PInfo
            while (fs.Position < (fs.Length - 4))
            {
                byte[] b = new byte[2];
                fs.Read(b, 0, 1);
                // Each byte is XORed into the high half and then shifted out one bit at a time.
                // Example: from crc 0, the byte 0x01 gives 0x0100. Seven shifts reach 0x8000, and
                // the eighth drops bit 15 and XORs in 0x1021, leaving 0x1021.
                crc ^= (ushort)(b[0] << 8);
                for (int i = 0; i < 8; i++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = (ushort)((crc << 1) ^ 4129);
                    }
                    else
                    {
                        crc = (ushort)(crc << 1);
                    }
                }
            }
            // Read in the Real CRC & PInfo & Compare with calulated CRC, the CRC should be zero at the end of a clean file
            fs.Seek(2, SeekOrigin.Current);
            // The loop stops with the position at Length - 4. Skipping two bytes passes over
            // pInfo, so the next two bytes, read little-endian, are the stored CRC.
            byte[] bytes = new byte[2];
            fs.Read(bytes, 0, 2);
            ushort sRealCrc = (ushort)((bytes[1] << 8) | bytes[0]);

            fs.Close();
            fs.Dispose();

            if (sRealCrc == crc)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //
        // -----------------------------------------------------------------------------------------
        // USB COMMUNICATIONS
        // -----------------------------------------------------------------------------------------
        //

        //Release resources
        public void Dispose()
        {
            // Disposes the port only. It does not clear commsPort, unsubscribe handlers or reset
            // modes; Disconnect does those.
            if (commsPort != null)
            {
                commsPort.Dispose();
            }
        }

        //Make LSB from Int
        private byte GetLSB(int value)
        {
            // Returns the low byte of the value, and GetMSB returns bits 8 to 15. Example: 0x1234
            // gives 0x34 here and 0x12 from GetMSB. Bits above 16 are dropped, and -1 gives 0xFF
            // from both.
            byte lsb;
            lsb = (byte)(value & 0x00ff);

            return lsb;

        }

        //Make MSB from Int
        private byte GetMSB(int value)
        {
            byte msb;
            msb = (byte)((value >> 8) & 0x00FF);

            return msb;

        }

        // Check all the aspects of the file which indicate it is good and can be flashed onto the controller
        public string FirmwareUpdate_FileChecks(string fileName)
        {
            // Returns an empty string when every check passes, or otherwise the first failure as a
            // user-facing message. The checks run in order: name given, file exists, at least 2000
            // bytes, name prefix matches the controller model, extension is .ZYF or .ZYFS, CRC
            // valid, bootloader version known. The extension step also sets the static fes that
            // ValidCRC and the later download rely on, so this must run before FirmwareUpdate.
            if (null == fileName)
            {
                return "File selection problem";
            }

            if (false == File.Exists(fileName))
            {
                return "Selected file does not exist";
            }

            FileInfo fileInfo = new FileInfo(fileName);
            long lFileSize = fileInfo.Length;
            if (lFileSize < 2000)
            {
                return "Selected file is too small";
            }

            // Verify the firmware is correct for the attached device
            // Ignore details after underscore
            bool firmwareMismatch = false;
            // Only the file name is compared, not the directory, and StartsWith is case-sensitive.
            // Example: ZXY110_rel.zyf passes for a ZXY110 and fails for a ZXY100, while
            // zxy110_rel.zyf fails for both.
            String fmn = Path.GetFileName(fileName);

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    if (!fmn.StartsWith("ZXY100"))
                    {
                        firmwareMismatch = true;
                    }
                    break;
                case TouchControllerType.ZXY110:
                    if (!fmn.StartsWith("ZXY110"))
                    {
                        firmwareMismatch = true;
                    }
                    break;
                case TouchControllerType.ZXY150:
                    if (!fmn.StartsWith("ZXY150"))
                    {
                        firmwareMismatch = true;
                    }
                    break;

                case TouchControllerType.ZXY200:
                    if (!fmn.StartsWith("ZXY200"))
                    {
                        firmwareMismatch = true;
                    }
                    break;
                case TouchControllerType.ZXY300:
                    if (!fmn.StartsWith("ZXY300"))
                    {
                        firmwareMismatch = true;
                    }
                    break;
            }

            if (firmwareMismatch)
            {
                return "Selected file must start with '" + touchControllerType.ToString() + "'";
            }

            // Determine fileType
            if (fileName.ToUpper().EndsWith(".ZYF"))
            {
                // ToUpper makes the extension test ignore case, so app.zyfs and APP.ZYFS both
                // select ZYFS. A name ending in .ZYFS does not end in .ZYF, so the first branch
                // cannot catch it.
                fes = FirmwareEncodingStyle.ZYF;
            }
            else if (fileName.ToUpper().EndsWith(".ZYFS"))
            {
                fes = FirmwareEncodingStyle.ZYFS;
            }
            else
            {
                return "Selected file must be a .ZYF or .ZYFS file";
            }

            if (!ValidCRC(fileName))
            {
                return "Bad CRC";
            }

            // Ensure versionStringIds.blFw is populated
            if (versionStringIds.blFw == null)
            {
                // blFw is fetched and compared with UNKNOWN only when it is null. A non-null blFw
                // passes this step as it is.
                GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID);

                // Check BL version.  If we believe blFw is UNKNOWN, abort firmwareUpdate.
                if (versionStringIds.blFw == "UNKNOWN")
                {
                    return "Cannot run FirmwareUpdate when BL version is UNKNOWN";
                }
            }

            // Verify the firmwaare has authentic content
            if ((Customizations.CustomizationOptions.MasterBuildWithAuthenticationDisabled == Customizations.thisCustomization))
            {
                // Return to finish the checks
                return "";
            }

            return "";
        }

        //
        // -----------------------------------------------------------------------------------------
        // FIRMWARE UPDATE
        // -----------------------------------------------------------------------------------------
        //
        private String firmwareUpdateFilename = "";
        /// <summary>
        /// Set true before the supervisor thread starts. It is set false when the supervisor
        /// finishes or when the watchdog fires.
        /// </summary>
        public bool tc_firmwareUpdateInProgress = false;
        /// <summary>
        /// The supervisor thread; the watchdog handler checks IsAlive and aborts it on a timeout.
        /// </summary>
        private Thread firmwareUpdate_Thread;

        /// <summary>
        /// Created again at the start of every worker attempt with a 30-second interval. Each kick
        /// restarts the countdown, so any 30 s stretch without a kick ends the whole update, not
        /// just the current attempt.
        /// </summary>
        private System.Timers.Timer fwUpdateWatchdogTimer;

        /// <summary>
        /// One shared progress object is changed and raised again for every bootloader progress
        /// event. Subscribers receive the same instance each time, and any reference they keep
        /// shows later changes.
        /// </summary>
        private BootloaderProgressEventArgs Progress;

        // Spawn the Firmware Update Thread
        public void FirmwareUpdate(string filename)
        {
            // Logging first also creates logFile, which the supervisor clears on its new thread.
            // This method returns at once; outcomes arrive only through bootloaderMessageEvent and
            // tc_firmwareUpdateInProgress.
            tsLog("FU (" + filename + ")");

            this.tc_firmwareUpdateInProgress = true;
            this.firmwareUpdate_Thread = new Thread(firmwareUpdate_Supervisor);
            this.firmwareUpdate_Thread.Name = "zy firmwareUpdate_Supervisor_Thread";
            firmwareUpdateFilename = filename;

            this.firmwareUpdate_Thread.Start();
        }

        private void fwUpdateWatchdogTimer_Start()
        {
            // Each attempt gets a new timer and a new Elapsed subscription. Kick is what first
            // enables it.
            fwUpdateWatchdogTimer = new System.Timers.Timer();
            fwUpdateWatchdogTimer.Elapsed += new ElapsedEventHandler(fwUpdateWatchdogTimer_Elapsed);
            fwUpdateWatchdogTimer.Interval = 30000;

            fwUpdateWatchdogTimer_Kick();
        }

        private void fwUpdateWatchdogTimer_Stop()
        {
            fwUpdateWatchdogTimer.Enabled = false;
        }

        /// <summary>
        /// Disabling and then enabling a System.Timers.Timer restarts its interval from zero, which
        /// is how each kick pushes the 30 s deadline forward.
        /// </summary>
        private void fwUpdateWatchdogTimer_Kick()
        {
            fwUpdateWatchdogTimer.Enabled = false;
            fwUpdateWatchdogTimer.Enabled = true;
        }

        /// <summary>
        /// Runs on a timer thread. It reports the timeout, aborts the supervisor thread, and waits
        /// in 100 ms steps until that thread has ended. It then stops the timer and clears the
        /// in-progress flag itself, because the aborted supervisor never reaches its own final
        /// steps.
        /// </summary>
        private void fwUpdateWatchdogTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Progress.Message = "FUW: WARNING-109- Watchdog timing out ...";
            OnBootloaderProgressEvent(Progress);

            // fw update thread is still running => abort it
            if (this.firmwareUpdate_Thread.IsAlive)
            {
                this.firmwareUpdate_Thread.Abort();

                while (this.firmwareUpdate_Thread.IsAlive)
                {
                    Thread.Sleep(100);
                }
            }

            Progress.Message = "FUW: WARNING-109 - Watchdog timeout.";
            OnBootloaderProgressEvent(Progress);

            fwUpdateWatchdogTimer_Stop();

            this.tc_firmwareUpdateInProgress = false;
        }

        public void firmwareUpdate_Supervisor()
        {
            // Retries the worker until it returns true or 30 attempts have failed, pausing between
            // attempts. It then always calls clearBaseFirmwareRelease and clears the in-progress
            // flag.
            bool bDone = false;

            // Clear FU log file
            logFile.Clear();

            tsLog("START, FU_S");

            Progress = new BootloaderProgressEventArgs();

            const int ST_DEFAULT_NUM_TRIES = 1;

            int numTries = ST_DEFAULT_NUM_TRIES;
            const int MAX_TRIES = 30;

            while ((false == bDone) && (numTries <= MAX_TRIES))
            {
                tsLog("FU_S, numTries=" + numTries + "/" + MAX_TRIES);

                // Progress is reset at the start of every attempt, so a retry reports from 0% with
                // an empty message.
                Progress.PercentComplete = 0;
                Progress.Message = "";

                // Delegate the actual firmware update to another method, this method will re-call the firmware update worker if needed
                bDone = firmwareUpdate_Worker();

                // Evaluate result of bDone
                if (false == bDone)
                {
                    // At this stage everything has retried and had failure, give up and abort the firmware update thread
                    int sleep_s = 0;
                    if (MAX_TRIES == numTries)
                    {
                        Progress.PercentComplete = 100;
                        Progress.Message = "ERROR-100: FW update failed after " + numTries + " attempts.";
                        numTries++;
                    }
                    else
                    {
                        // Increment the retry counter
                        numTries++;

                        // numTries is incremented before the pause is chosen. Failing attempts 1
                        // to 8 give 5 s, attempts 9 to 18 give 10 s, and attempts 19 to 28 give 30
                        // s. After the 29th failure numTries is 30, no band matches, and the next
                        // attempt starts at once. The 30th failure instead reports ERROR-100 at
                        // 100% and raises numTries to 31, which ends the loop.
                        if (numTries < 10)
                        {
                            sleep_s = 5;
                        }
                        else if (numTries < 20)
                        {
                            sleep_s = 10;
                        }
                        else if (numTries < 30)
                        {
                            sleep_s = 30;
                        }

                        Progress.PercentComplete = 0;
                        Progress.Message = "WARNING-100: FW update failed.  Will try again in " + sleep_s.ToString("D2") + " seconds ...";
                    }

                    OnBootloaderProgressEvent(Progress);

                    Thread.Sleep(sleep_s * 1000);
                }
            }

            clearBaseFirmwareRelease();
            tc_firmwareUpdateInProgress = false;

            tsLog("END, FU_S");
        }

        private bool firmwareUpdate_Worker()
        {
            tsLog("FU_W: START");

            // bDone starts true, and each stage below runs only while it stays true. The first
            // stage that fails skips the rest, and the attempt returns false to the supervisor.
            bool bDone = true;

            // Start the fw Update watchdog timer
            fwUpdateWatchdogTimer_Start();

            // Check if device is in bootloader mode.
            if (null == commsPort)
            {
                // With no port the file is never opened. The attempt returns false, and the
                // supervisor pauses before retrying.
                tsLog("FU_W: commsPort=null");
                bDone = false;
            }

            //Init stream for firmware file access
            FileStream fileStream = null;

            if (bDone)
            {
                fwUpdateWatchdogTimer_Kick();

                Progress.PercentComplete = 0;
                Progress.Message = "Reading ZYF file ...";
                OnBootloaderProgressEvent(Progress);

                //Add header to file and send to the controller
                fileStream = new FileStream(firmwareUpdateFilename, FileMode.Open, FileAccess.Read);

                Progress.Message = "Searching for Bootloader ...";
                OnBootloaderProgressEvent(Progress);

                fwUpdateWatchdogTimer_Kick();

                // If it is a serial device, issue the 'Start BL' packet,
                // and a subsequent SBP_Ping, which should elicit a 'Pong' response,
                // which will cause commsPort to switch to commsPortModeBL.
                if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
                {
                    // Only serial controllers are switched into the bootloader here, using
                    // StartBootloader's send, wait and ping rounds. A USB controller must already
                    // be in BL mode, which the next stage checks.
                    bDone = StartBootloader();

                    if (!bDone)
                    {
                        bDone = false;
                        Progress.Message = "FU_W, WARNING-101 - Unable to start Bootloader";
                        Progress.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
                        this.OnBootloaderProgressEvent(Progress);

                        fwUpdateWatchdogTimer_Kick();
                    }
                }
            }

            if (bDone)
            {
                fwUpdateWatchdogTimer_Kick();

                // Whatever the port type, sending code requires BL mode. Otherwise the attempt
                // fails with WARNING-102 and reports the current mode.
                if (commsPort.commsPortMode != CommsPort.CommsPortMode.BL)
                {
                    bDone = false;
                    Progress.PercentComplete = 0;
                    Progress.Message = "FU_W, WARNING-102 - Controller is not in Bootloader mode, cpm=" + commsPort.commsPortMode.ToString();
                    Progress.commsPortMode = commsPort.commsPortMode;
                    this.OnBootloaderProgressEvent(Progress);

                    fwUpdateWatchdogTimer_Kick();
                }
            }

            // Set when the bootloader answers the start-of-data packet with BLOCK_WRITTEN, or when
            // a block goes unconfirmed for a second. It makes the loop send a one-byte zero buffer
            // instead of the next 64-byte block.
            bool bRetryCurrentBlock = false;

            if (bDone)
            {
                fwUpdateWatchdogTimer_Kick();

                // Update status
                Progress.commsPortMode = commsPort.commsPortMode;
                Progress.Message = "Bootloader found: Starting download ...";
                OnBootloaderProgressEvent(Progress);

                fwUpdateWatchdogTimer_Kick();

                // Start of each program block is 0x01 followed by 6 bytes
                byte[] dataBuffer = new byte[7];
                // The start-of-data packet is seven bytes: the command, the code size in bytes
                // 1-2, zeros in bytes 3-4, and pInfo in bytes 5-6. Each value is the first two
                // bytes of BitConverter output in host order. Example: a ZYF file of 10004 bytes
                // has a code size of 10000 (0x2710), sent as 0x10, 0x27 on a little-endian host.
                dataBuffer[0] = (byte)BootloaderProtocol.Command.START_OF_DATA;

                // determine how much data we are sending: code + pinf (ignore the crc + pinf appended at the end of file)
                JumpToStartOfZYFData(fileStream);

                //Get CodeSize from stream
                uint codeSize = (uint)(fileStream.Length - fileStream.Position - 4);

                //Abort if its to big, note should never get triggered
                if (codeSize > 65535)
                {
                    // Update status
                    Progress.Message = "FUW: CodeSize must be < 65536";
                    // Two bytes cannot carry more than 65535, so a larger size ends the attempt
                    // here. This path returns before the shared cleanup at the end, so it closes
                    // the file and stops the watchdog itself.
                    OnBootloaderProgressEvent(Progress);

                    fileStream.Close();
                    fwUpdateWatchdogTimer_Stop();
                    return false;
                }

                // prepare databuffer to hold that code size value
                System.Buffer.BlockCopy(BitConverter.GetBytes(codeSize), 0, dataBuffer, 1, 2);

                //Get PInfo, Init Slow and Overlap Array Settings
                ushort pInfo = ExtractPInfo(fileStream);       
                // pInfo goes in bytes 5-6. For a ZYFS file, codeSize was measured from the
                // header's code offset, so the header bytes are not counted.
                System.Buffer.BlockCopy(BitConverter.GetBytes(pInfo), 0, dataBuffer, 5, 2);

                //Send Bootloader Start Of Data Command w PINF info
                tsLog("FU_W: Calling SBP to send PINFO ...");

                BootloaderProtocol.Response blResponseCode = BootloaderProtocol.Response.NULL;

		        byte blResponseData = 0x00;

                // Sent once with no retry; the bootloader's answer is then read separately through
                // GetBootloaderResponseCode.
                commsPort.SendBootloaderPacket_NoRetry_LongWait(dataBuffer);

                blResponseCode = commsPort.GetBootloaderResponseCode();

                // ACK continues normally. BLOCK_WRITTEN keeps the attempt alive but, after a 3 s
                // pause, sets the flag for the one-byte push. Any other reply fails the attempt
                // after a 3 s pause.
                switch (blResponseCode)
                {
                    case BootloaderProtocol.Response.BLOCK_WRITTEN:
                        // Update status
                        Progress.PercentComplete = 0;
                        Progress.Message = "FU_W - WARNING-103 - Update failed - blRespC=" + blResponseCode.ToString();
                        Progress.commsPortMode = commsPort.commsPortMode;
                        this.OnBootloaderProgressEvent(Progress);

                        // BL (x110) after updating PINFO immediately enters the STALL that we are trying to recover from.  Therefore there is little value in kicking
                        // the watchdog here, we will go on a wild-goose chase as some (old) version of the Java desktop updates the PINFO for each firmware update.
                        // Instead, put a flag up that will cause a 1-byte buffer to be pushed into the BL.  This will have the BL resume as if the PINFO update
                        // never happened.
                        Thread.Sleep(3000);
                        // With this flag set, the first pass of the block loop sends the one-byte
                        // buffer and waits for a confirmation before any file data goes out.
                        bRetryCurrentBlock = true;
                        break;

                    case BootloaderProtocol.Response.ACK:
                        break;

                    default:
                        // Update status
                        Progress.PercentComplete = 0;
                        Progress.Message = "FU_W - WARNING-104 - Update failed - blRespC=" + blResponseCode.ToString();
                        Progress.commsPortMode = commsPort.commsPortMode;
                        this.OnBootloaderProgressEvent(Progress);

                        fwUpdateWatchdogTimer_Kick();
                        Thread.Sleep(3000);

                        // Failing here skips the whole block loop and returns false, so the
                        // supervisor restarts from the beginning, including the start-of-data
                        // packet.
                        bDone = false;
                        break;
                }

                ///////////////////////////////////////////////////////////////////////////////////////////////////
                if (bDone)
                {
                    // Init Block Counter
                    byte blockCounter = 0;

                    // Jump back to start of the code from the pinfo
                    JumpToStartOfZYFData(fileStream);

                    // code is in 64-byte blocks
                    int iRemainingCodeBytes = (int)codeSize;

                    // For reporting progress
                    byte[] progressHeaderBytes = new byte[1];
                    byte[] buffer = new byte[64];

                    // dBaseTime anchors the transfer-rate estimate. watchdogTime marks the last
                    // confirmed block and drives the one-second re-push rule below.
                    DateTime dBaseTime = DateTime.Now;
                    DateTime watchdogTime = DateTime.Now;

                    // cntr spaces out progress events to one every ten blocks. stallCntr counts
                    // one-byte pushes for the warning text and returns to 0 when a real block is
                    // sent.
                    int cntr = 0;
                    int stallCntr = 0;
                    
                    // Init var for measuring elapsed time, setting to high value
                    uint uiSecondsRemaining = 1000;

                    // Step each 64-byte block and proceed to download them to the controller
                    bool bProgrammingComplete = false;

                    // The loop ends only when the bootloader reports PROGRAMMING_COMPLETE or
                    // CRC_FAIL, or when commsPort becomes null. Reaching the end of the file does
                    // not stop it by itself.
                    while (bDone && !bProgrammingComplete)
                    {
                        if (null == commsPort)
                        {
                            bDone = false;
                            break;
                        }

                        // Iniial condition to push a 1-byte buffer to un-stall a BL that has just had a PINFO update
                        if (bRetryCurrentBlock)
                        {
                            // A retry neither re-sends file data nor moves the stream back. It
                            // pushes one zero byte and then waits for a reply exactly as for a
                            // block.
                            stallCntr++;
                            bRetryCurrentBlock = false;

                            // Send a 1-byte buffer
                            progressHeaderBytes = new byte[1];
                            progressHeaderBytes[0] = 0;
                            commsPort.SendBootloaderPacket_NoRetry_LongWait(progressHeaderBytes);

                            Progress.PercentComplete = 0;
                            Progress.Message = "FUW: WARNING-105 - Sending 1-byte buffer to try and fix BL STALL - " + stallCntr;
                            Progress.Message += ", expecting blockCounter to be 0x" + blockCounter.ToString("X2");
                            OnBootloaderProgressEvent(Progress);

                            fwUpdateWatchdogTimer_Kick();
                        }
                        else
                        {
                            stallCntr = 0;

                            // Read firmware file in 64 byte chunks
                            buffer = new byte[64];
                            // A new zeroed buffer is made for each block, so a short read near the
                            // end leaves the tail zero. 64 bytes are always sent.
                            fileStream.Read(buffer, 0, 64);

                            //Send this block of 64-bytes to BL
                            commsPort.SendBootloaderPacket_NoRetry_LongWait(buffer);

                            // Update file transfer progress shown onscreen
                            uint startingPosition = (uint)fileStream.Position;
                            // Progress uses the absolute stream position, so for a ZYFS file it
                            // includes the header bytes before the code. The rate is in seconds
                            // per byte, with elapsed time raised to at least 1 s. Example: after
                            // 20 s at position 8000 with a codeSize of 16000, speed is 0.0025, the
                            // estimate is 8000 × 0.0025 = 20 s, and the percentage is 50.
                            uint elapsedTime = (uint)((DateTime.Now - dBaseTime).TotalSeconds);

                            if (0 == elapsedTime)
                            {
                                elapsedTime = 1;
                            }

                            float speed = (float)elapsedTime / (float)startingPosition;
                            uint estimatedTimeRemaining = (uint)((iRemainingCodeBytes - startingPosition) * speed);

                            float percentage = (float)startingPosition;
                            percentage /= (float)(iRemainingCodeBytes);
                            percentage *= 100;

                            // Hide 100% since we dont have a way to verify if program actually worked
                            // e.g. Multi-erase, it doesnt actually say complete
                            int intPercent = (int)percentage;
                            // Progress is capped at 99% during the transfer. 100 is reported only
                            // after StartApplication succeeds.
                            if (100 == intPercent)
                            {
                                intPercent = 99;
                            }

                            // Update the progress event
                            Progress.PercentComplete = intPercent;

                            // Update the GUI
                            string s = "";
                            s = String.Format("Sending data: {0:D5} / {1:D5} bytes, Complete: {2:D2}%", startingPosition, iRemainingCodeBytes, intPercent);

                            // The time estimate appears only past 20%. uiSecondsRemaining only
                            // moves down from its starting value of 1000, so the displayed time
                            // never rises.
                            if (intPercent > 20)
                            {
                                // Update the global time estimate if shorter then what we have
                                if (estimatedTimeRemaining < uiSecondsRemaining)
                                {
                                    uiSecondsRemaining = estimatedTimeRemaining;
                                }

                                s += String.Format("\nTime remaining: {0:D2}s", uiSecondsRemaining);
                            }
                            Progress.Message = s;

                            // Reduce number of events since they add an overhead to the speed, which is used to estimate time remaining
                            if ((cntr++ % 10) == 0)
                            {
                                // cntr is read before it is incremented, so the first block and
                                // every tenth block after it raise an event and kick the watchdog.
                                // Confirmed blocks kick the watchdog too.
                                this.OnBootloaderProgressEvent(Progress);
                                fwUpdateWatchdogTimer_Kick();
                            }
                        }

                        // Wait for firmware to ACK and get ready for the next 64 block of code
                        bool bDone2 = false;
                        // Polls for the bootloader's answer to what was just sent. On the devices
                        // selected by the first check, and on serial ports, each poll waits 10 ms
                        // first; on other USB devices the polls run back to back.
                        while (false == bDone2)
                        {
                            if ((commsPort.isCrypteraHidEtsDevice()) || (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL))
                            {
                                // BugFix - SF1289350 - FWUpdate w/ FTDI issue
                                // add a small delay to GetBootloaderResponseCode()
                                // to prevent what appears to be a parallel processing issue
                                // FTDI returns 0x02 0x6e where 0x02 is block written but application thinks 0x6e is expected response i.e. command complete
                                Thread.Sleep(10);
                            }

                            // get response to see if block has been written
                            blResponseCode = commsPort.GetBootloaderResponseCode();
                            blResponseData = commsPort.GetBootloaderResponseData();

                            // PROGRAMMING_COMPLETE ends both loops with success. CRC_FAIL ends
                            // both with failure.
                            if (blResponseCode == BootloaderProtocol.Response.PROGRAMMING_COMPLETE)
                            {
                                tsLog("0x03 PROGRAMMING_COMPLETE");
                                bDone2 = true;
                                bProgrammingComplete = true;
                            }
                            else if (blResponseCode == BootloaderProtocol.Response.CRC_FAIL)
                            {
                                tsLog("0x06 CRC_FAIL");
                                bDone2 = true;
                                bDone = false;
                            }
                            // BL has got out of sync and echoes the block counter; treat it as a written block after a short hold-off
                            else if ((blResponseCode == BootloaderProtocol.Response.BLOCK_WRITTEN) || ((blockCounter > 0) && ((byte)blResponseCode == blockCounter)))
                            {
                                // A reply whose code byte equals the current non-zero blockCounter
                                // is accepted like BLOCK_WRITTEN, after a 30 ms pause. Example:
                                // after five confirmed blocks blockCounter is 5, so a reply byte
                                // of 5 confirms the sixth.
                                if ((blockCounter > 0) && ((byte)blResponseCode == blockCounter))
                                {
                                    tsLog("~~~~~~~~blRespC=" + blResponseCode + ", blRespD=" + blResponseData + ", blockCounter=" + blockCounter + " so sleep a little ...");
                                    Thread.Sleep(30);
                                    tsLog("~~~~~~~~Done.");
                                }

                                fwUpdateWatchdogTimer_Kick();
                                bDone2 = true;
                                bRetryCurrentBlock = false;

                                // A confirmed block restarts the one-second window used by the
                                // fallback branch below.
                                watchdogTime = DateTime.Now;

                                //Increment CodeBlock
                                if (blockCounter < 255)
                                {
                                    // blockCounter wraps from 255 to 0, as byte overflow would.
                                    // While it is 0, only BLOCK_WRITTEN confirms a block.
                                    blockCounter++;
                                }
                                else
                                {
                                    blockCounter = 0;
                                }
                            }
                            else
                            {
                                // update watchdog
                                Progress.Message = "FUW: WARNING-106 - Unexpected comms problem - blRespC=" + blResponseCode.ToString();
                                OnBootloaderProgressEvent(Progress);

                                // Any other reply raises WARNING-106 and polling continues. Once 1
                                // s has passed since the last confirmed block, or since the loop
                                // began, the wait ends and the one-byte push is armed. A push does
                                // not reset watchdogTime, so after that each unexpected reply arms
                                // another push at once.
                                TimeSpan blt = (DateTime.Now - watchdogTime);

                                // read resp.code is checked in ~10ns intervals.  so give it 1s to return something, after that we give up and re-write the block
                                if (blt.TotalMilliseconds >= 1000.0)
                                {
                                    bDone2 = true;
                                    bRetryCurrentBlock = true;
                                }
                            }
                        }
                    }

                    // On success the bootloader is told to reboot into the application. 100% is
                    // reported only if StartApplication confirms; otherwise the attempt fails with
                    // WARNING-107 and the supervisor repeats the whole download.
                    if (bDone == true)
                    {
                        // Update status
                        Progress.PercentComplete = 99;
                        Progress.Message = "Update Successful: Rebooting Bootloader ...";
                        OnBootloaderProgressEvent(Progress);

                        fwUpdateWatchdogTimer_Kick();

                        tsLog("FU_W, SA() ...");
                        bool bStartAppResult = StartApplication();

                        if (true == bStartAppResult)
                        {
                            Progress.PercentComplete = 100;
                            Progress.Message = "Update Successful.";
                        }
                        else
                        {
                            Progress.PercentComplete = 0;
                            Progress.Message = "FUW: WARNING-107 - SA Timeout";
                            bDone = false;
                        }

                        // Update status
                        Progress.commsPortMode = commsPort.commsPortMode;
                        this.OnBootloaderProgressEvent(Progress);
                        fwUpdateWatchdogTimer_Kick();

                        tsLog("FU_W, result=" + bDone);
                    }
                    else
                    {
                        // The code reported is the last response read; after a CRC_FAIL, it is
                        // that response.
                        string s = "FUW: WARNING-108 - Update failed - blRespC=" + blResponseCode.ToString();
                        Progress.Message = s;
                        this.OnBootloaderProgressEvent(Progress);
                        fwUpdateWatchdogTimer_Kick();
                    }
                }

            }

            // Close file 
            if (fileStream != null)
            {
                // Every path that opened the file closes it here, except the code-size abort,
                // which closes it itself.
                fileStream.Close();
                fileStream.Dispose();
            }

            // The watchdog stops at the end of every attempt, so the supervisor's pauses between
            // attempts are not timed.
            fwUpdateWatchdogTimer_Stop();

            tsLog("END, FU_W");

            return bDone;
        }

        //
        // For each tx to the app (e.g.  ping, ...), the caller should call ResetCommsStats(),
        // then send the packet, the check the value of xxxxNumAcks.
        //
        private void ResetCommsStats()
        {
            // Call this before the send whose reply bWaitforAckOrNak will wait for. Otherwise an
            // ACK counted earlier makes the wait succeed at once.
            this.ui32NumAcks = 0;
            this.ui32NumNaks = 0;
        }

        // Waits until an Ack or Nak is Received
        private bool bWaitforAckOrNak(int timerExpiry_s)
        {
            // Polls the counters every 100 ms until an ACK arrives (true), a NAK arrives (false)
            // or the time runs out (false). ACK is tested first, so if both counters are set the
            // result is true. Example: timerExpiry_s = 1 gives ten checks with nine 100 ms sleeps;
            // 0 gives one check and no sleep.
            bool result = false;
            int timerExpiry_ms = 1000 * timerExpiry_s;
            int interval = 0;
            int sleep_ms = 100;
            bool waiting = false;

            while (false == waiting)
            {
                if (this.ui32NumAcks >= 1)
                {
                    waiting = true;
                    result = true;
                }
                else if (this.ui32NumNaks >= 1)
                {
                    waiting = true;
                }
                else
                {
                    interval += sleep_ms;

                    if (interval >= timerExpiry_ms)
                    {
                        waiting = true;
                    }
                    else
                    {
                        Thread.Sleep(sleep_ms);
                    }
                }
            }

            return result;
        }

        // Send for example Start Bl command
        public bool PingApplication()
        {
            // Connect and StartApplication set commsPortMode to APP before calling this, and both
            // use its result as proof that the application is running.
            tsLog("START, PA");

            bool result = false;
            ResetCommsStats();

            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.PING);

            txPacket.FinalizePacket();

            // Sent once without retry. The result is whether an ACK arrives within 1 s; a NAK or
            // no reply gives false.
            commsPort.SendApplicationPacket_NoRetry(txPacket);
            txPacket = null;

            // New - Only wait for ACK as PING is immediate transaction and Friendly doesnt send a status command in response
            result = bWaitforAckOrNak(1);

            tsLog("END, PA, result=" + result);

            return result;
        }

        public bool PingBootloader(int maxTries)
        {
            // Sends a one-byte PING up to maxTries times and stops at the first PING response. A
            // maxTries of 0 or less sends nothing and returns false. Each try lasts as long as
            // SendBootloaderPacket_NoRetry_LongWait takes, so PingBootloader(10) can take ten of
            // those waits.
            tsLog("START, PB");

            bool result = false;

            byte[] txData = new byte[1];
            txData[0] = (byte)BootloaderProtocol.Command.PING;

            int numTries = 0;

            while ((false == result) && (numTries < maxTries))
            {
                numTries++;

                tsLog("PB,  SBP(PING), numTries: " + numTries + "/" + maxTries);

                commsPort.SendBootloaderPacket_NoRetry_LongWait(txData);

                if (commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.PING)
                {
                    result = true;
                }
            }

            tsLog("END, PB, result=" + result);

            return result;
        }

        public bool ForceEqualization()
        {
            // Returns only whether SendApplicationPacket reported success; no field of this class
            // changes. ResetController below works the same way.
            bool txStatus = false;

            ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.FORCE_EQUALIZATION);

            tx_p.FinalizePacket();

            txStatus = commsPort.SendApplicationPacket(tx_p);

            return ( txStatus );
        }

        public bool ResetController()
        {
            bool txStatus = false;

            ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.CONTROLLER_RESET);

            tx_p.FinalizePacket();

            txStatus = commsPort.SendApplicationPacket(tx_p);

            return ( txStatus );
        }

        public bool RestoreFactorySettings()
        {
	        bool result = false;
            tsLog("START, RFS");

            ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.RESTORE_FACTORY_SETTINGS);
            tx_p.FinalizePacket();

            // BugFix, SF1190471
            // Allow ample time for ZXY110 with HID devices to respond
	        if ( touchControllerType == TouchControllerType.ZXY110 ) 
            {
                // ZXY110 passes 3 and 10000 as the send's last two arguments, and every other type
                // passes 3 and 2000. The 500 ms sleep after the send runs whatever the result.
                result = commsPort.SendApplicationPacket(tx_p, 3, 10000);
            }
            else
            {
	                result = commsPort.SendApplicationPacket(tx_p, 3, 2000);
            }

            // BugFix, SF1181936 - Ensure that the port has gone when the bootloader is entered as opposed to the application
            Thread.Sleep(500);

            tsLog("END, RFS");

            return (result);
        }

        /// <summary>
        /// Peek sets this to 0xFFFF before sending a PEEK, and leaves it unchanged for the models
        /// it skips.
        /// </summary>
        public ushort ui16PeekResult;

        // result is in TouchController.ui16PeekResult
        // ACK received => success
        public bool Peek(uint ui32PeekAddress)
        {
            bool result = false;

            // ZXY150, ZXY200 and ZXY300 return false without sending anything. Other types,
            // including UNKNOWN, send PEEK with the four-byte address.
            switch ( touchControllerType )
            {
		 		case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200: 
                case TouchControllerType.ZXY300:
                    {
                        break;
                    }

                default:
                    {
                        ui16PeekResult = 0xFFFF;
                        ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.PEEK);
                        tx_p.AddLong(ui32PeekAddress);
                        tx_p.FinalizePacket();
                        result = commsPort.SendApplicationPacket(tx_p);
                        break;
                    }
            }

            return result;
        }

        // Disable flash write
        public bool DisableFlashWrite()
        {
            bool result = false;

            // DisableFlashWrite_isSupported is set by option bit 8. Without it, these three
            // flash-write methods send nothing and return false.
            if (DisableFlashWrite_isSupported)
            {
                ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.DISABLE_FLASH_WRITE);
                tx_p.FinalizePacket();
                result = commsPort.SendApplicationPacket(tx_p);
            }

            return (result);
        }

        // Enable flash write
        public bool EnableFlashWrite()
        {
            bool result = false;

            if (DisableFlashWrite_isSupported)
            {
                ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.ENABLE_FLASH_WRITE);
                tx_p.FinalizePacket();
                result = commsPort.SendApplicationPacket(tx_p);
            }

            return (result);
        }

        // Force flash write
        public bool ForceFlashWrite()
        {
            bool result = false;

            if (DisableFlashWrite_isSupported)
            {
                ProtocolPacketTX tx_p = new ProtocolPacketTX(MsgCode.FORCE_FLASH_WRITE);
                tx_p.FinalizePacket();
                result = commsPort.SendApplicationPacket(tx_p);
            }

            return (result);
        }


        // Send for example Start Bl command
        public void StartBootloaderFromApplication()
        {
            // The send's result is ignored and commsPortMode is not changed. StartBootloader is
            // the variant that confirms the switch on serial ports.
            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.START_BOOTLOADER_FROM_APPLICATION);

            txPacket.FinalizePacket();

            commsPort.SendApplicationPacket(txPacket);
        }

        // transfer type is INTERRUPT if mode is set to raw data
        public Boolean SetRawDataMode(Boolean Enabled)
        {
            // The four data-mode setters follow one pattern. rawDataState drops to Off, and only a
            // successful send that enables the mode sets rawDataState and switches commsPort to
            // INTERRUPT transfers. Disabling, or a failed send, sets the transfer type to NULL and
            // leaves the state Off. Example: SetTestDataMode(true) failing leaves Off, even if raw
            // mode was on before.
            bool result = false;

            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_RAW_MODE);
            txPacket.AddByte(Convert.ToByte(Enabled));
            txPacket.FinalizePacket();

            this.rawDataState = RawDataState.Off;
            result = commsPort.SendApplicationPacket(txPacket);

            // Update commsPort.rxTransferType
            if ((true == result) && (false != Enabled))
            {
                this.rawDataState = RawDataState.RawDataMode;
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return result;
        }

        // transfer type is INTERRUPT if mode is set to scanned data
        public Boolean SetScannedDataMode(Boolean Enabled)
        {
            bool result = false;

            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_SCANNED_DATA_MODE);
            txPacket.AddByte(Convert.ToByte(Enabled));
            txPacket.FinalizePacket();

            result = commsPort.SendApplicationPacket(txPacket);
            // Here the state is set to Off after the send rather than before it, with the same end
            // result.
            this.rawDataState = RawDataState.Off;

            // Update commsPort.rxTransferType
            if ((true == result) && (false != Enabled))
            {
                this.rawDataState = RawDataState.ScannedDataMode;
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return result;
        }

        // transfer type is INTERRUPT if mode is set to test data
        public Boolean SetTestDataMode(Boolean Enabled)
        {
            bool result = false;

            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_TEST_DATA_MODE);
            txPacket.AddByte(Convert.ToByte(Enabled));
            txPacket.FinalizePacket();

            this.rawDataState = RawDataState.Off;
            result = commsPort.SendApplicationPacket(txPacket);

            // Update commsPort.rxTransferType
            if ((true == result) && (false != Enabled))
            {
                this.rawDataState = RawDataState.TestDataMode;
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return result;
        }

        // transfer type is INTERRUPT if mode is set to Silent Touch Data Mode
        public Boolean SetSilentTouchDataMode(Boolean Enabled)
        {
            bool result = false;

            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_SILENT_TOUCH_DATA_MODE);
            txPacket.AddByte(Convert.ToByte(Enabled));
            txPacket.FinalizePacket();

            result = commsPort.SendApplicationPacket(txPacket);
            this.rawDataState = RawDataState.Off;

            // Update commsPort.rxTransferType
            if ((true == result) && (false != Enabled))
            {
                this.rawDataState = RawDataState.SilentTouchDataMode;
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return result;
        }

        // reset back to defaults
        public bool ResetTouchCalibration()
        {
            // Target equals measured at (0,0) and at (1,1). Because it goes through
            // SetTouchCalibration, it also needs OnBoardCalibration_isSupported.
            Point Point1 = new Point(0, 0);
            Point Point2 = new Point(1, 1);

            return SetTouchCalibration(Point1, Point1, Point2, Point2);
        }

        // used for ZXY110 on-board calibration
        public bool SetTouchCalibration(Point tl_Target, Point tl_Measured, Point br_Target, Point br_Measured)
        {
            bool result = false;

            if (OnBoardCalibration_isSupported)
            {
                // Sixteen bytes are packed in this order: top-left target, top-left measured,
                // bottom-right target, bottom-right measured. Each point is X then Y, and each
                // coordinate is low byte then high byte. Example: X = 1000 packs as 0xE8, 0x03.
                // Coordinates outside 0 to 65535 lose their upper bits.
                ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_TOUCH_CALIBRATION_DATA);

                // Pack the cal data
                foreach (byte b in new List<byte> { GetLSB(tl_Target.X), GetMSB(tl_Target.X),
                                           GetLSB(tl_Target.Y), GetMSB(tl_Target.Y),

                                           GetLSB(tl_Measured.X), GetMSB(tl_Measured.X),
                                           GetLSB(tl_Measured.Y), GetMSB(tl_Measured.Y),

                                           GetLSB(br_Target.X), GetMSB(br_Target.X),
                                           GetLSB(br_Target.Y), GetMSB(br_Target.Y),

                                           GetLSB(br_Measured.X), GetMSB(br_Measured.X),
                                           GetLSB(br_Measured.Y), GetMSB(br_Measured.Y)})
                {
                    txPacket.AddByte(b);
                }

                txPacket.FinalizePacket();

                result = commsPort.SendApplicationPacket(txPacket);
            }

            return result;
        }

        public bool SetConfigParam(byte Id, UInt16 newValue)
        {
            // The id byte goes first, then the 16-bit value through AddShort. The return is only
            // whether the send succeeded, and configParam is not touched.
            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.SET_CONFIG_PARAM_VALUE);
            txPacket.AddByte(Id);

            txPacket.AddShort(newValue);

            txPacket.FinalizePacket();

            return commsPort.SendApplicationPacket(txPacket);
        }

        // Requests and awaits result of value from active controller
        private Object GetItem(byte Id, MsgCode msgCode)
        {
            // Sends a GET request for Id up to three times. It returns the configParam or
            // statusValue field when that field's Id matches after a successful send, and null
            // otherwise. The returned object is the field itself, so the next GetItem resets its
            // Id and Value to 0 and the caller's reference sees that change.
            Object result = null;

            int numTries = 1;
            int maxTries = 3; // Sent 2009-07-21

            while (null == result)
            {
                string s = "GI, numTries=" + numTries + "/" + maxTries;
                if (1 != numTries)
                {
                    s = "WARNING: " + s;
                }
                tsLog(s);

                ProtocolPacketTX txPacket = new ProtocolPacketTX(msgCode);

                txPacket.AddByte(Id);

                txPacket.FinalizePacket();

                if (commsPort != null)
                {
                    // Clear event state
                    this.configParam.Id = 0;
                    this.configParam.Value = 0;
                    this.statusValue.Id = 0;
                    this.statusValue.Value = 0;

                    if (commsPort.SendApplicationPacket(txPacket) != false)
                    {
                        // Retrieved
                        switch (msgCode)
                        {
                            case MsgCode.GET_CONFIG_PARAM_VALUE:
                                // Only GET_CONFIG_PARAM_VALUE and GET_STATUS_VALUE are handled.
                                // Any other msgCode yields null after three tries.
                                if (this.configParam.Id == Id)
                                {
                                    result = this.configParam;
                                }
                                break;

                            case MsgCode.GET_STATUS_VALUE:
                                if (this.statusValue.Id == Id)
                                {
                                    result = this.statusValue;
                                }
                                break;
                        }
                    }
                }

                if (null == result)
                {
                    if (numTries == maxTries)
                    {
                        break;
                    }
                    else
                    {
                        numTries++;
                        // Pauses grow with the try number: 400 ms before the second try and 600 ms
                        // before the third. After the third failure the loop breaks and returns
                        // null. A null commsPort counts as a failed try.
                        int sleep = numTries * 200;

                        tsLog("WARNING: GI, result=null, Sleep(" + sleep + ") ...");
                        Thread.Sleep(sleep);
                    }
                }
            }

            return result;
        }

        public ConfigParam GetConfigParam(byte Id)
        {
            // Null means no matching reply came after three tries. A non-null result is the shared
            // configParam field, so copy its Value before the next query.
            ConfigParam result = (ConfigParam)GetItem(Id, MsgCode.GET_CONFIG_PARAM_VALUE);

            return result;
        }

        public StatusValue GetStatusValue(byte Id)
        {
            StatusValue result = (StatusValue)GetItem(Id, MsgCode.GET_STATUS_VALUE);

            return result;
        }

        public DeviceMode GetDeviceMode()
        {
            DeviceMode result = DeviceMode.UNKNOWN;
            ConfigParam cp = null;

            // 0xFF means this model has no device-mode id. Only ZXY100 and ZXY110 use config id 0;
            // ZXY150, ZXY200, ZXY300 and UNKNOWN return UNKNOWN without sending anything. A null
            // reply also gives UNKNOWN.
            byte deviceModeId = 0xFF;
            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100: 
                    deviceModeId = 0;
                    break;
                
                case TouchControllerType.ZXY110:
                    deviceModeId = 0;
                    break;

                case TouchControllerType.ZXY150:
                    break;

                case TouchControllerType.ZXY200:
                    break;

                case TouchControllerType.ZXY300:
                    break;
            }

            if (deviceModeId != 0xFF)
            {
                cp = GetConfigParam(deviceModeId);
                if (null != cp)
                {
                    result = (DeviceMode)cp.Value;
                }
            }
	   
            return result;
        }

        // Describes which (TouchController/ZXYZYZXY/subclass) has the valid (implementation) of (setDeviceMode)
        public virtual Boolean SetDeviceMode(DeviceMode newMode)
        {

            // The base version changes nothing and returns false; a subclass may override it.
            // SetPointClickMode below does the same.
            return false;
        }

        // Describes which (TouchController/ZXYZYZXY/subclass) has the valid (implementation) of (setPointClickMode)
        public virtual Boolean SetPointClickMode(bool newMode)
        {

            return false;
        }


        public bool StartBootloader()
        {
            // Returns true when the port is in BL mode or the switch was requested. Already in BL:
            // true at once. USB in APP: sends START_BOOTLOADER_FROM_APPLICATION once and returns
            // true without waiting or changing commsPortMode. Serial in APP: repeats a send, a 1 s
            // wait and PingBootloader(10) until a ping answers. UNKNOWN mode, or any other port
            // type, throws.
            tsLog("START, SB");

            bool result = false;

            switch (commsPort.commsPortType)
            {
                case CommsPort.CommsPortType.USB:
                case CommsPort.CommsPortType.SERIAL:

                    switch (commsPort.commsPortMode)
                    {
                        case CommsPort.CommsPortMode.BL:
                            result = true;
                            break;

                        case CommsPort.CommsPortMode.APP:
                            if (false == result)
                            {
                                if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                                {
                                    if (commsPort.commsPortType == CommsPort.CommsPortType.USB)
                                    {
                                        ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.START_BOOTLOADER_FROM_APPLICATION);

                                        txPacket.FinalizePacket();

                                        commsPort.SendApplicationPacket_NoRetry(txPacket);
                                        result = true;
                                    }
                                    else if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
                                    {
                                        // numTries is incremented first and the loop tests <=
                                        // maxTries, so up to 11 rounds run, the last logged as
                                        // 11/10. A round can take 1 s plus ten ping waits. The
                                        // watchdog is kicked around each ping batch so the 30 s
                                        // update timer does not fire meanwhile.
                                        byte numTries = 0;
                                        byte maxTries = 10; // Initial Setting

                                        while (numTries <= maxTries)
                                        {
                                            numTries++;

                                            CommsPort.CommsPortMode localCommsPortMode = commsPort.commsPortMode;

                                            tsLog("SB, In app mode, sending 'Start Bl' ..., numTries: " + numTries + "/" + maxTries);
                                            ProtocolPacketTX txPacket = new ProtocolPacketTX(MsgCode.START_BOOTLOADER_FROM_APPLICATION);

                                            txPacket.FinalizePacket();

                                            commsPort.SendApplicationPacket_NoRetry(txPacket);
                                            // The mode is switched to BL before pinging and
                                            // restored from localCommsPortMode if the ping fails.
                                            // On success the port stays in BL, which the worker's
                                            // next stage requires.
                                            commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                                            Thread.Sleep(1000);
                                            fwUpdateWatchdogTimer_Kick();

                                            // We may be in application mode.  Send Ping.  If it responds, the result will be true.
                                            result = PingBootloader(10);
                                            
                                            fwUpdateWatchdogTimer_Kick();
                                            if (result)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                commsPort.commsPortMode = localCommsPortMode;
                                            }
                                        }
                                    }

                                }
                            }
                            break;

                        default:
                            throw new Exception("tc.StartBL(): commsPort.commsPortMode=" + commsPort.commsPortMode.ToString());

                    }
                    break;

                default:
                    throw new Exception("tc.StartBL(): commsPort.commsPortType=" + commsPort.commsPortType.ToString());
            }


            tsLog("END, SB, result=" + result);

            return result;
        }

        // Sends commands, wait timeout, was happening before app end restarted
        private bool StartApplication()
        {
            // Reboots the bootloader into the application. USB: sends a 64-byte REBOOT packet,
            // closes the port and returns true without checking. Serial: runs up to three rounds
            // of REBOOT followed by PingApplication, returning true at the first ACKed ping and
            // false after three misses. A null commsPort, or any other port type, returns false.
            tsLog("START, SA");

            bool result = false;
            bool doneProcessing = false;

            int retryCount = 0;


            if (commsPort == null)
            {
                return false;
            }

            switch (commsPort.commsPortType)
            {
                case CommsPort.CommsPortType.USB:
                    commsPort.commsPortMode = CommsPort.CommsPortMode.BL;

                    byte[] txData = new byte[64];

                    txData[0] = (byte)BootloaderProtocol.Command.REBOOT;

                    tsLog("SA: SBP_LW(REBOOT) ...");

                    // Send reboot command, STALL can occur here
                    commsPort.SendBootloaderPacket_NoRetry_LongWait(txData);
                    // The port is closed but commsPort keeps its reference, so the worker can
                    // still read commsPortMode, which stays BL, for its final progress report.
                    commsPort.ClosePort();

                    result = true;
                    break;

                case CommsPort.CommsPortType.SERIAL:
                    while (!doneProcessing)
                    {
                        txData = new byte[64];

                        txData[0] = (byte)BootloaderProtocol.Command.REBOOT;

                        tsLog("SA: SBP_LW(REBOOT) ...");

                        // Each round sets BL before REBOOT and APP before the ping, so a failed
                        // round starts the next one from BL again.
                        commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                        commsPort.SendBootloaderPacket_NoRetry_LongWait(txData);

                        // We may now be in application mode.  Check if com port is set in BL, if so it will have been reset
                        // So issue ping to progress, if no ping, loop and restart
                        if (commsPort != null)
                        {
                            // We may now be in application mode.  Send Ping.  If it responds, the result will be true.
                            tsLog("SA: PA() ...");
                            commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                            result = PingApplication(); // e.comms.PingApplication() will set e.comms.commsPortMode
                            if (result)
                            {
                                // break leaves the while loop directly, so on success the retry
                                // counting below is skipped.
                                break;
                            }
                        }

                        if (result == true)
                        {
                            doneProcessing = true;
                        }

                        retryCount++;

                        // Three rounds without an ACKed ping give false.
                        if (retryCount == 3)
                        {
                            result = false;
                            doneProcessing = true;
                        }
                    }
                    break;

                default:
                    break;
            }

            tsLog("END, SA, result=" + result);

            return result;
        }

        /// <summary>
        /// An id/value pair. GetItem zeroes both before a request and compares Id with the
        /// requested id afterwards.
        /// </summary>
        public class ConfigParam
        {
            public byte Id { get; set; }

            public UInt16 Value { get; set; }
        }

        /// <summary>
        /// Same shape as ConfigParam, used by GetItem for GET_STATUS_VALUE requests.
        /// </summary>
        public class StatusValue
        {
            public byte Id { get; set; }

            public UInt16 Value { get; set; }
        }

        /////////////////////////////// ZXY100 //////////////////////////////////
        /// <summary>
        /// Raw data by ZXY100
        /// </summary>
        public class ZXY100RawData
        {
            /// <summary>
            /// Arrays of 16-bit values for the X and Y wires, plus a frame rate and a touch flag.
            /// </summary>
            public UInt16[] XWires { get; set; }
            public UInt16[] YWires { get; set; }
            public UInt16 FPS { get; set; }
            public Boolean Touch0IsTouched { get; set; }
        }

        // Version info for ZXY100
        public class ZXY100VersionData
        {
            public float Hardware { get; set; }
            public float Firmware { get; set; }
            public float Bootloader { get; set; }   // Uses 0.91, 0.92 protocol
            public int NumberOfWiresX { get; set; }
            public int NumberOfWiresY { get; set; }
        }
    }
}
