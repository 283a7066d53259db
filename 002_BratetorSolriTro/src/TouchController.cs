/*
 * Models one connected touch controller that talks to its device through a CommsPort. Connect
 * opens the port and subscribes this object's packet and removal handlers. Every incoming protocol
 * packet then passes through commsPort_ProtocolPacket, which counts ACKs and NAKs, raises the
 * ack/nak or CRC-failure event, and hands other packets to the subclass's ParseProtocolPacket.
 * Request methods such as GetItem reset shared fields (configParam, statusValue, the definitions),
 * send a command, and read those fields once the send returns. SetOptionBits raises feature flags
 * that gate several commands, and Disconnect drops the port, the handlers and every event
 * subscriber.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;


namespace Bratetor.SolriTro
{
    ////////////////////////////////////////////////////////////////////////////
    // TouchController
    //
    // A logical device consists of a TouchController and it's associated
    // CommsPort (the TouchController accesses the device via the CommsPort).
    // It's concrete sub types correspond to the specific product types.
    //
    // This representation assumes that each product will have only one
    // touch controller, which is the case for all current/planned products.
    //
    // Each TouchController is responsible for:
    // - providing a wrapper class of a CommsPort to send and receive application level commands.
    ////////////////////////////////////////////////////////////////////////////


    public abstract class TouchController
    {
        /// <summary>
        /// Most command methods use this port directly, so it must be assigned, and opened by
        /// Connect, before they are called. Disconnect sets it back to null, after which only the
        /// null-checking methods (FlushQueues, GetCommsSerialNumber, GetItem, the two
        /// ResetController variants, Disconnect and Dispose) can be called without a
        /// NullReferenceException.
        /// </summary>
        public CommsPort commsPort;
        /// <summary>
        /// Chooses which product-specific ID enum the mapping, calibration, processor-ID and
        /// device-mode methods consult. Disconnect resets it to UNKNOWN. Most of those methods
        /// throw when the type is not one of the cases their switch lists.
        /// </summary>
        public TouchControllerType touchControllerType = TouchControllerType.UNKNOWN;
        public ZXY100 zxy100;
        public ZXY110 zxy110;
        /// <summary>
        /// GetItem and GetAsicRegisterValue read this reference's touchControllerType to decide
        /// whether the ASIC register path is available, so it must be assigned before either is
        /// called.
        /// </summary>
        public MultiTouchController multiTouchController;
        /// <summary>
        /// Holds the registerValue that GetItem compares against the requested Id for READ_VIA_SPI
        /// requests.
        /// </summary>
        public ZXY500 zxy500;
        /// <summary>
        /// Evaluates to this same object when its concrete type is ZXYBC1 and to null for every
        /// other subclass; it stores nothing of its own.
        /// </summary>
        public ZXYBC1 zxybc1 => this as ZXYBC1;
        /// <summary>
        /// Records which streaming mode the Set*Mode methods last enabled successfully. Each of
        /// those methods puts it back to Off, so at most one mode is ever recorded.
        /// </summary>
        public RawDataState rawDataState = RawDataState.Off;
        public ushort NumberOfWiresX;
        public ushort NumberOfWiresY;
        public ushort LowerThreshold;
        public ushort UpperThreshold;
        /// <summary>
        /// clearVersionStringIds fills in the cached version strings held here, and
        /// GetExistingVersionStringId reads them.
        /// </summary>
        public VersionStringIds versionStringIds;
        public bool IntegrationTests_isSupported = false;
        public bool BasicSetup_isSupported = false;
        /// <summary>
        /// This flag and the flags that follow down to VideoWalls_isSupported are raised only by
        /// SetOptionBits, which never lowers them. OnBoardCalibration_isSupported gates
        /// SetTouchCalibration, DisableFlashWrite_isSupported gates the three flash-write commands,
        /// and VirtualButtons_isSupported and Touchpad_isSupported gate their Set methods.
        /// </summary>
        public bool OnBoardCalibration_isSupported = false;
        public bool DisableFlashWrite_isSupported = false;
        public bool ShowInactiveCells = false;
        public bool TouchActiveArea_isSupported = false;
        public bool FirstTouchModeOnPersist_isSupported = false;
        public bool PressureSensing_isSupported = false;
        public bool VirtualButtons_isSupported = false;
        public bool Touchpad_isSupported = false;
        public bool VideoWalls_isSupported = false;
        /// <summary>
        /// commsPort_ProtocolPacket increments these counters, ResetCommsStats zeroes them, and
        /// bWaitforAckOrNak polls them. The counters are the only link between a sent ping and its
        /// reply.
        /// </summary>
        internal uint ui32NumAcks = 0;
        internal uint ui32NumNaks = 0;
        public bool commsOK = true;
        public DeviceMode deviceMode = DeviceMode.UNKNOWN;
        public bool StatusValue_OptionBits_isSupported = true;


        /// <summary>
        /// Subscribers receive null EventArgs from the internal handlers that relay port removal.
        /// Disconnect clears every subscriber of this event and of all the other events declared
        /// here.
        /// </summary>
        public event TC_ApplicationDeviceAttachedEvent tc_applicationDeviceAttachedEvent;
        public delegate void TC_ApplicationDeviceAttachedEvent(object sender, EventArgs e);

        public event TC_ApplicationDeviceRemovedEvent tc_applicationDeviceRemovedEvent;
        public delegate void TC_ApplicationDeviceRemovedEvent(object sender, EventArgs e);

        public event TC_BootloaderDeviceAttachedEvent tc_bootloaderDeviceAttachedEvent;
        public delegate void TC_BootloaderDeviceAttachedEvent(object sender, EventArgs e);

        public event TC_BootloaderDeviceRemovedEvent tc_bootloaderDeviceRemovedEvent;
        public delegate void TC_BootloaderDeviceRemovedEvent(object sender, EventArgs e);

        /// <summary>
        /// Raised with a true acknowledgement for each ACK report and from the transmit-failure
        /// path. A NAK report only increments ui32NumNaks and does not raise this event.
        /// </summary>
        public event AckOrNakEvent ackOrNakEvent;
        public delegate void AckOrNakEvent(object sender, AcknowledgeEventArgs e);


        /// <summary>
        /// Members take their integer values from their position, with UNKNOWN as 0, so inserting a
        /// member anywhere but the end renumbers every later product.
        /// </summary>
        public enum TouchControllerType
        {
            UNKNOWN,
            ZXY100,
            ZXY110,
            ZXY150,
            ZXY200,
            ZXY300,
            ZXY500,
            ZXYBC1,
            ZXY310,
            ZXY320,
            ZXY400,
            ZXY200_H7_Back,
            ZXYTSTICK,
            ZXY800U,
            ZXY800A,
            ZXY800USB
        }

        /// <summary>
        /// These are names only. GetStatusValueMapping turns a member into its name string and
        /// looks that exact name up in the product's own StatusValueIds enum, so renaming a member
        /// here or there breaks the lookup.
        /// </summary>
        public enum StatusValueMap
        {
            NULL,
            STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS,
            STATUS_VALUE_ID__NUM_CONFIG_PARAM_IDS,
            STATUS_VALUE_ID__POWER_UP_TIMER_LOWER,
            STATUS_VALUE_ID__POWER_UP_TIMER_UPPER,
            STATUS_VALUE_ID__NUM_FLASH_WRITES,
            UNKNOWN
        }

        /// <summary>
        /// These names are resolved the same way by GetConfigParamMapping against each product's
        /// ConfigParamIds enum, so the spelling must match exactly.
        /// </summary>
        public enum ConfigParamMap
        {
            NULL,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_X,
            CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y,
            CONFIG_PARAM_ID__PRESSURE_SMOOTHING,
            CONFIG_PARAM_ID__PRESSURE_SCALING,
            UNKNOWN
        }

        /// <summary>
        /// GetDeviceMode casts a raw config value straight to this enum, so the order fixes the
        /// wire values: 0 is HID_MOUSE, 1 is SINGLE_TOUCH, 2 is MULTI_TOUCH and 3 is UNKNOWN.
        /// </summary>
        public enum DeviceMode
        {
            HID_MOUSE,
            SINGLE_TOUCH,
            MULTI_TOUCH,
            UNKNOWN
        }

        /// <summary>
        /// One id/value pair. The class keeps a single shared instance in configParam, and each
        /// GetItem request overwrites it.
        /// </summary>
        public class ConfigParam
        {
            // Phydget Id's are 1 byte
            public byte Id
            {
                get;
                set;
            }
            // Phydget values are 1 word
            public ushort Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Same layout as ConfigParam. The shared instance in statusValue is zeroed and refilled by
        /// each GetItem call.
        /// </summary>
        public class StatusValue
        {
            // Phydget Id's are 1 byte
            public byte Id
            {
                get;
                set;
            }
            // Phydget values are 1 word
            public ushort Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// GetItem returns the object held in these fields, not a copy, and zeroes their Id and
        /// Value before each request. A caller that needs a value after issuing another request
        /// must copy Value out first.
        /// </summary>
        public ConfigParam configParam = new ConfigParam();
        public StatusValue statusValue = new StatusValue();

        /// <summary>
        /// A plain container for a wire-by-wire sample, with one ushort per X wire and per Y wire,
        /// a frame rate and a touch flag. It is carried by the ZXY100 event args.
        /// </summary>
        public class ZXY100RawData
        {
            public ushort[] XWires
            {
                get;
                set;
            }
            public ushort[] YWires
            {
                get;
                set;
            }
            public ushort FPS
            {
                get;
                set;
            }
            public bool Touch0IsTouched
            {
                get;
                set;
            }
        }

        public event ZXY100ScannedDataEvent zxy100ScannedDataEvent;
        public delegate void ZXY100ScannedDataEvent(object sender, ZXY100RawDataEventArgs e);

        public event ZXY100RawDataEvent zxy100RawDataEvent;
        public delegate void ZXY100RawDataEvent(object sender, ZXY100RawDataEventArgs e);

        public event RawDataPacketEvent rawDataPacketEvent;
        public delegate void RawDataPacketEvent(object sender, RawDataPacketEventArgs e);
        /// <summary>
        /// Subclasses decode raw data packets here. Connect subscribes it to
        /// commsPort.rawPacketEvent for both port types, and Disconnect removes it.
        /// </summary>
        public abstract void commsPort_RawPacket(object sender, RawDataPacketEventArgs e);

        public event ScannedDataPacketEvent scannedDataPacketEvent;
        public delegate void ScannedDataPacketEvent(object sender, ScannedDataPacketEventArgs e);


        public event CRCFailureEvent crcFailureEvent;
        public delegate void CRCFailureEvent(object sender, CRCFailureEventArgs e);



        /// <summary>
        /// Each mask is a single bit tested with a bitwise AND. For example, a word of 0x0042
        /// contains 0x0040 and 0x0002, so SetOptionBits raises PressureSensing_isSupported and
        /// OnBoardCalibration_isSupported.
        /// </summary>
        public const ushort OPTION_BITS_ZXY200_TOUCH_ACTIVE_AREAS = 0x0001;
        public const ushort OPTION_BITS_ON_BOARD_CONTROLLER_CALIBRATION = 0x0002;
        public const ushort OPTION_BITS_SHOW_INACTIVE_CELLS = 0x0004;
        public const ushort OPTION_BITS_DISABLE_FLASH_WRITE = 0x0008;
        public const ushort OPTION_BITS_TOUCH_ACTIVE_AREA = 0x0010;
        public const ushort OPTION_BITS_FTM_ON_PERSIST = 0x0020;
        public const ushort OPTION_BIT_PRESSURE_SENSING = 0x0040;
        public const ushort OPTION_BIT_VIRTUAL_BUTTONS = 0x0080;
        public const ushort OPTION_BIT_TOUCHPAD = 0x0100;
        public const ushort OPTION_BIT_VIDEO_WALLS = 0x0200;


        public ZXY100SysReports zxy100SysReports;
        /// <summary>
        /// Peek sets this field to 0xffff before sending each request.
        /// </summary>
        public ushort ui16PeekResult;
        /// <summary>
        /// Echo returns this field once its send completes. The field starts at 255 and is not
        /// reset between calls.
        /// </summary>
        public byte ui8EchoByte = 255;


        /// <summary>
        /// Each Set*Mode method moves between Off and exactly one of these states. TestDataMode,
        /// for example, is set only by SetTestDataMode.
        /// </summary>
        public enum RawDataState
        {
            Off,
            RawDataMode,
            ScannedDataMode,
            TestDataMode,
            SilentTouchDataMode,
            DiagonalScannedDataMode,
            DiagonalShortsDataMode,
            UserRequestedFailsafeMode,
            RegionDataMode,
            UNKNOWN
        }


        /// <summary>
        /// The eight fields follow the order of eight consecutive config parameter IDs. The IDs
        /// start at the product's top-left target X ID: top-left target X and Y, top-left measured
        /// X and Y, then the same four for the bottom-right corner.
        /// </summary>
        internal struct CalibrationData
        {
            internal ushort TopLeft_Target_X;
            internal ushort TopLeft_Target_Y;
            internal ushort TopLeft_Measured_X;
            internal ushort TopLeft_Measured_Y;
            internal ushort BottomRight_Target_X;
            internal ushort BottomRight_Target_Y;
            internal ushort BottomRight_Measured_X;
            internal ushort BottomRight_Measured_Y;
        }
        /// <summary>
        /// Every field stays 0 until SaveTouchCalibrationData runs.
        /// RestoreSavedTouchCalibrationData sends whatever the struct holds at that moment.
        /// </summary>
        private CalibrationData savedCalibratonData;



        /// <summary>
        /// Incoming replies are expected to fill these fields. GetDisplayAreaDefinition and
        /// GetTouchpadDefinition null their field before requesting, so GetItem only accepts a
        /// definition that arrives after the request.
        /// </summary>
        public VirtualButtonDefinition virtualButtonDefinition;
        public TouchpadDefinition touchpadDefinition;
        public DisplayAreaDefinition displayAreaDefinition;

        

        //
        ////////////////////////////////////////



        ////////////////////////////////////////
        // Base Class Methods

        // Set this property before calling Connect()
        public string DeviceDetails
        {
            // Both accessors go straight to commsPort, so they throw while the port is null, for
            // example after Disconnect.
            get { return commsPort.deviceDetails; }
            set { commsPort.deviceDetails = value; }
        }
        /// <summary>
        /// Returns true when the port opened and, for serial, when a ping found the device. For
        /// USB, the requested mode picks the removal event to watch. A successful open with any
        /// mode other than APP or BL subscribes nothing and leaves commsPortMode UNKNOWN. For
        /// serial, the requested mode is ignored and the mode is found by probing.
        /// </summary>
        public bool Connect(CommsPort.CommsPortMode newCommsPortMode)
        {
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "START Connect() ...");

            bool cpResult = false;

            if (commsPort.commsPortType == CommsPort.CommsPortType.USB)
            {
                // The mode is cleared first so that a failed open leaves UNKNOWN. With UNKNOWN,
                // Disconnect later unsubscribes nothing.
                commsPort.commsPortMode = CommsPort.CommsPortMode.UNKNOWN;
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "OP()...");
                cpResult = commsPort.OpenPort(newCommsPortMode, DeviceDetails);
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "Done. result=" + cpResult.ToString());

                if ((cpResult == true) && (newCommsPortMode == CommsPort.CommsPortMode.APP))
                {
                    // The handlers are added only after a successful open. The matching removal in
                    // Disconnect is chosen by commsPortMode, so the mode must be recorded together
                    // with these subscriptions.
                    commsPort.cp_applicationDeviceRemovedEvent += new CommsPort.ApplicationDeviceRemovedEvent(commsPort_ApplicationDeviceRemoved);
                    commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);
                    commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                }
                else if ((cpResult == true) && (newCommsPortMode == CommsPort.CommsPortMode.BL))
                {
                    commsPort.cp_bootloaderDeviceRemovedEvent += new CommsPort.BootloaderDeviceRemovedEvent(commsPort_BootloaderDeviceRemoved);
                    commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);
                    commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                }
            }
            else if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
            {
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "OP()...");
                // The port opens in UNKNOWN mode because a serial link cannot tell which firmware
                // answers until a ping succeeds.
                cpResult = commsPort.OpenPort(CommsPort.CommsPortMode.UNKNOWN, DeviceDetails);
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "Done. result=" + cpResult.ToString());
                if (cpResult == true)
                {
                    // These subscriptions must come before the probe: PingApplication waits on the
                    // ACK counter, which only commsPort_ProtocolPacket increments.
                    commsPort.protocolPacketEvent += new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(commsPort_RawPacket);

                    // This is the deep end - we need to know, in what mode the controller is in (we only see this
                    // using other tools and are trying to make sense of it here ...)
                    {
                        // The probe tries up to 10 application pings. Each waits about 900 ms in
                        // sleeps, so an unresponsive device costs roughly 9 seconds here. After
                        // that come up to 3 bootloader pings with the port switched to BL.
                        cpResult = false;
                        int j = 0, maxTries = 10;
                        while ((cpResult == false) && (j < maxTries))
                        {
                            j++;
                            // Each application ping is sent with the port in APP mode.
                            commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "PA ..., numTries=" + j.ToString() + "/" + maxTries.ToString());
                            cpResult = PingApplication();
                        }
                        if (cpResult == false)
                        {
                            commsPort.commsPortMode = CommsPort.CommsPortMode.BL;
                            // Bootloader pings read a response code from the port rather than
                            // waiting on the ACK counters, so they do not depend on the protocol
                            // handler.
                            cpResult = PingBootloader(3);
                            if (cpResult == false)
                            {
                                // When both probes fail, the packet handlers are removed and the
                                // mode is set back to APP. The port itself is left open, and the
                                // method returns false.
                                commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                                commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);
                                commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
                            }
                        }
                    }
                }
            }
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "END Connect(), result=" + cpResult.ToString());
            return cpResult;
        }
        internal bool FlushQueues()
        {
            // Returns false without a port; otherwise returns whatever the port's own flush
            // reports.
            if (commsPort != null)
            {
                return commsPort.FlushQueues();
            }
            return false;
        }

        // Only valid once Connect() is succesful - otherwise it returns "UNKNOWN"
        public string GetCommsSerialNumber()
        {
            // This placeholder is returned unchanged whenever commsPort is null.
            string serialNumber = "UNKNOWN";

            if (commsPort != null)
            {
                serialNumber = commsPort.GetCommsSerialNumber();
            }

            return serialNumber;
        }
        // Frees the serial port for another program (the touch test) and takes it back afterwards.
        public void DisconnectCommsPort()
        {
            // Only the port is closed here. This object's handlers stay subscribed on commsPort,
            // and commsPort is kept, so ReconnectToCommsPort can reopen the same port.
            commsPort.ClosePort();
        }
        public bool ReconnectToCommsPort()
        {
            // Reopens in UNKNOWN mode and marks it APP on success. Unlike Connect, it neither
            // probes the device nor subscribes handlers.
            bool result = commsPort.OpenPort(CommsPort.CommsPortMode.UNKNOWN, DeviceDetails);
            if (result)
            {
                commsPort.commsPortMode = CommsPort.CommsPortMode.APP;
            }
            return result;
        }
        public void Disconnect()
        {
            // Undoes Connect. After this call the object has no port, an UNKNOWN type and no
            // subscribers, so a caller must assign a new commsPort, call Connect and resubscribe
            // before sending commands.
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "START, Disconnect()");

            if (commsPort != null)
            {
                if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    // Removing with a freshly created delegate works because delegates compare
                    // equal when their target and method match. In UNKNOWN mode neither branch
                    // runs, and no handler is removed.
                    commsPort.cp_applicationDeviceRemovedEvent -= new CommsPort.ApplicationDeviceRemovedEvent(commsPort_ApplicationDeviceRemoved);
                    commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);
                }
                else if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                {
                    commsPort.cp_bootloaderDeviceRemovedEvent -= new CommsPort.BootloaderDeviceRemovedEvent(commsPort_BootloaderDeviceRemoved);
                    commsPort.protocolPacketEvent -= new CommsPort.ProtocolPacketEvent(commsPort_ProtocolPacket);
                    commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(commsPort_RawPacket);
                }

                commsPort.ClosePort();
            }

            commsPort = null;
            touchControllerType = TouchControllerType.UNKNOWN;

            // Event fields can be assigned null only inside the declaring class. Nulling them here
            // drops every outside subscriber, including those that were not attached through
            // Connect.
            tc_applicationDeviceAttachedEvent = null;
            tc_applicationDeviceRemovedEvent = null;
            tc_bootloaderDeviceAttachedEvent = null;
            tc_bootloaderDeviceRemovedEvent = null;
            ackOrNakEvent = null;
            crcFailureEvent = null;
            rawDataPacketEvent = null;
            scannedDataPacketEvent = null;
            zxy100RawDataEvent = null;
            zxy100ScannedDataEvent = null;

            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "END, Disconnect()");
        }


        public ushort FPS
        {
            get;
            set;
        }

        public string versionStringId = "";
        public string UniqueProcessorID = "";

        /// <summary>
        /// A flag is raised for each mask bit present in the word, and flags already true stay
        /// true. For example, 0x0180 raises VirtualButtons_isSupported and Touchpad_isSupported.
        /// Bits with no matching test here, such as 0x0400, have no effect.
        /// </summary>
        public void SetOptionBits(ushort value)
        {
            // Only set bits that are present - NEVER clear bits
            // An individual test can clear a bit as per its test requirements

            if ((value & OPTION_BITS_ON_BOARD_CONTROLLER_CALIBRATION) > 0)
            {
                OnBoardCalibration_isSupported = true;
            }
            if ((value & OPTION_BITS_SHOW_INACTIVE_CELLS) > 0)
            {
                ShowInactiveCells = true;
            }
            if ((value & OPTION_BITS_DISABLE_FLASH_WRITE) > 0)
            {
                DisableFlashWrite_isSupported = true;
            }
            if ((value & OPTION_BITS_TOUCH_ACTIVE_AREA) > 0)
            {
                TouchActiveArea_isSupported = true;
            }
            if ((value & OPTION_BITS_FTM_ON_PERSIST) > 0)
            {
                FirstTouchModeOnPersist_isSupported = true;
            }
            if ((value & OPTION_BIT_PRESSURE_SENSING) > 0)
            {
                PressureSensing_isSupported = true;
            }
            if ((value & OPTION_BIT_VIRTUAL_BUTTONS) > 0)
            {
                VirtualButtons_isSupported = true;
            }
            if ((value & OPTION_BIT_TOUCHPAD) > 0)
            {
                Touchpad_isSupported = true;
            }
            if ((value & OPTION_BIT_VIDEO_WALLS) > 0)
            {
                VideoWalls_isSupported = true;
            }
        }
        /// <summary>
        /// These virtual helpers check for subscribers before raising, and subclasses can override
        /// them to add behaviour. The internal relay handlers always pass null as the EventArgs.
        /// </summary>
        protected virtual void tc_OnApplicationDeviceAttachedEvent(EventArgs e)
        {
            if (tc_applicationDeviceAttachedEvent != null)
                tc_applicationDeviceAttachedEvent.Raise(this, e);
        }
        protected virtual void tc_OnApplicationDeviceRemovedEvent(EventArgs e)
        {
            if (tc_applicationDeviceRemovedEvent != null)
                tc_applicationDeviceRemovedEvent.Raise(this, e);
        }
        protected virtual void tc_OnBootloaderDeviceAttachedEvent(EventArgs e)
        {
            if (tc_bootloaderDeviceAttachedEvent != null)
                tc_bootloaderDeviceAttachedEvent.Raise(this, e);
        }
        protected virtual void tc_OnBootloaderDeviceRemovedEvent(EventArgs e)
        {
            if (tc_bootloaderDeviceRemovedEvent != null)
                tc_bootloaderDeviceRemovedEvent.Raise(this, e);
        }
        /// <summary>
        /// Called both for ACK reports and for transmit failures, which are told apart by the flags
        /// in AcknowledgeEventArgs.
        /// </summary>
        protected virtual void OnAckOrNakEvent(AcknowledgeEventArgs e)
        {
            if (ackOrNakEvent != null)
                ackOrNakEvent.Raise(this, e);
        }

        protected virtual void OnZXY100ScannedDataEvent(ZXY100RawDataEventArgs e)
        {
            if (zxy100ScannedDataEvent != null)
                zxy100ScannedDataEvent.Raise(this, e);
        }
        protected virtual void OnZXY100RawDataEvent(ZXY100RawDataEventArgs e)
        {
            if (zxy100RawDataEvent != null)
                zxy100RawDataEvent.Raise(this, e);
        }
        protected virtual void OnRawDataPacketEvent(RawDataPacketEventArgs e)
        {
            if (rawDataPacketEvent != null)
                rawDataPacketEvent.Raise(this, e);
        }
        protected virtual void OnScannedDataPacketEvent(ScannedDataPacketEventArgs e)
        {
            if (scannedDataPacketEvent != null)
                scannedDataPacketEvent.Raise(this, e);
        }
        protected virtual void OnCRCFailureEvent(CRCFailureEventArgs e)
        {
            if (crcFailureEvent != null)
                crcFailureEvent.Raise(this, e);
        }
        /// <summary>
        /// Maps a generic status name to the product's byte ID. The member's name is parsed in the
        /// product enum and that member's value is returned. For example,
        /// STATUS_VALUE_ID__NUM_FLASH_WRITES on a ZXY200 yields the value of
        /// MultiTouchController.StatusValueIds.STATUS_VALUE_ID__NUM_FLASH_WRITES, truncated to a
        /// byte.
        /// </summary>
        public byte GetStatusValueMapping(StatusValueMap Id)
        {
            bool found = false;
            byte id = 0xff;

            // Enum.GetName returns null for a value with no member, which makes TryParse fail and
            // the method throw below.
            String targetString = Enum.GetName(typeof(StatusValueMap), Id);

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    {
                        ZXY100.StatusValueIds sid;
                        if (Enum.TryParse(targetString, out sid))
                        {
                            id = (byte)sid;
                            found = true;
                        }
                        break;
                    }
                case TouchControllerType.ZXY110:
                    {
                        ZXY110.StatusValueIds sid;
                        if (Enum.TryParse(targetString, out sid))
                        {
                            id = (byte)sid;
                            found = true;
                        }
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        MultiTouchController.StatusValueIds sid;
                        if (Enum.TryParse(targetString, out sid))
                        {
                            id = (byte)sid;
                            found = true;
                        }
                        break;
                    }
            }
            // Reached with found false when the product type has no case above (for example ZXYBC1
            // or UNKNOWN) or the product enum lacks the name. Both cases throw a plain Exception
            // instead of returning the 0xff placeholder.
            if (found == false)
            {
                throw new Exception();
            }
            return id;
        }
        /// <summary>
        /// Works like GetStatusValueMapping for configuration parameters. The ConfigParamMap name
        /// is parsed in the product's ConfigParamIds enum, and a missing name or an unlisted
        /// product type throws.
        /// </summary>
        public byte GetConfigParamMapping(ConfigParamMap Id)
        {
            bool found = false;
            byte id = 0xff;

            String targetString = Enum.GetName(typeof(ConfigParamMap), Id);

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    {
                        ZXY100.ConfigParamIds cid;
                        if (Enum.TryParse(targetString, out cid))
                        {
                            id = (byte)cid;
                            found = true;
                        }
                        break;
                    }
                case TouchControllerType.ZXY110:
                    {
                        ZXY110.ConfigParamIds cid;
                        if (Enum.TryParse(targetString, out cid))
                        {
                            id = (byte)cid;
                            found = true;
                        }
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        MultiTouchController.ConfigParamIds cid;
                        if (Enum.TryParse(targetString, out cid))
                        {
                            id = (byte)cid;
                            found = true;
                        }
                        break;
                    }
            }
            if (found == false)
            {
                throw new Exception();
            }
            return id;
        }


        //////////////////////////////////////
        // General

        public abstract void clearBaseFirmwareRelease();


        // Determines the ids for BL_VERSION_APP and BL_VERSION_BASE by examining the appropriate
        // controller attributes so that these can be seen as c_aProcessorBlVersions[] in header_version.h
        // BL_VERSION_APP := The General bootloader number of ZX_Firmware
        // BL_VERSION_BASE := The Base Firmware Release number of ZX_Firmware
        public abstract void manageBaseFirmwareRelease();
        public abstract void manageOptionBits();

        /// <summary>
        /// Called for every packet that was sent successfully, passed its CRC check and is neither
        /// an ACK nor a NAK. The caller ignores the bool result.
        /// </summary>
        protected abstract bool ParseProtocolPacket(ProtocolPacketRX e);

        public abstract string GetVersionStringId(VersionStringId Id);

        public abstract bool isTouched();

        /// <summary>
        /// Replaces only null strings with empty ones. Non-null values, including stale ones, are
        /// kept, so afterwards every field can be compared as a string without null checks.
        /// </summary>
        protected void clearVersionStringIds()
        {
            if (versionStringIds.appFw == null) { versionStringIds.appFw = ""; }
            if (versionStringIds.blFw == null) { versionStringIds.blFw = ""; }
            if (versionStringIds.hw == null) { versionStringIds.hw = ""; }
            if (versionStringIds.appFwCustomization == null) { versionStringIds.appFwCustomization = ""; }
            if (versionStringIds.processorType == null) { versionStringIds.processorType = ""; }
            if (versionStringIds.processorSn == null) { versionStringIds.processorSn = ""; }
        }

        /// <summary>
        /// Returns the cached string only when it holds real content, otherwise "UNKNOWN". Firmware
        /// and hardware fields count "" and "UNKNOWN" as empty, while the processor fields count ""
        /// and "00" as empty. For example, a processorSn of "00" yields "UNKNOWN", and an Id with
        /// no case also yields "UNKNOWN".
        /// </summary>
        protected string GetExistingVersionStringId(VersionStringId Id)
        {
            string versionString = "UNKNOWN";

            switch (Id)
            {
                case VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID:
                    {
                        if (
                                (versionStringIds.appFw != null) &&
                                (versionStringIds.appFw != "") &&
                                (versionStringIds.appFw != "UNKNOWN")
                            )
                        {
                            versionString = versionStringIds.appFw;
                        }
                        break;
                    }
                case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
                    {
                        if (
                                (versionStringIds.blFw != null) &&
                                (versionStringIds.blFw != "") &&
                                (versionStringIds.blFw != "UNKNOWN")
                            )
                        {
                            versionString = versionStringIds.blFw;
                        }
                        break;
                    }
                case VersionStringId.HARDWARE_VERSION_STRING_ID:
                    {
                        if (
                                (versionStringIds.hw != null) &&
                                (versionStringIds.hw != "") &&
                                (versionStringIds.hw != "UNKNOWN")
                           )
                        {
                            versionString = versionStringIds.hw;
                        }
                        break;
                    }
                case VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID:
                    {
                        if (
                                (versionStringIds.appFwCustomization != null) &&
                                (versionStringIds.appFwCustomization != "") &&
                                (versionStringIds.appFwCustomization != "UNKNOWN")
                          )
                        {
                            versionString = versionStringIds.appFwCustomization;
                        }
                        break;
                    }
                case VersionStringId.PROCESSOR_TYPE:
                    {
                        if (
                                versionStringIds.processorType != null &&
                                versionStringIds.processorType != "" &&
                                versionStringIds.processorType != "00"
                            )
                        {
                            versionString = versionStringIds.processorType;
                        }
                        break;
                    }
                case VersionStringId.PROCESSOR_SN:
                    {
                        if (
                            versionStringIds.processorSn != null &&
                            versionStringIds.processorSn != "" &&
                            versionStringIds.processorSn != "00"
                            )
                        {
                            versionString = versionStringIds.processorSn;
                        }
                        break;
                    }
            }
            return versionString;
        }

        //
        ////////////////////////////////////////


        #region Comms Port Methods

        private void commsPort__BootloaderDeviceAttached(object sender, EventArgs e)
        {
            tc_OnBootloaderDeviceAttachedEvent(null);
        }

        private void commsPort_ApplicationDeviceRemoved(object sender, EventArgs e)
        {
            // Relays the port's removal notice to this object's subscribers, with null EventArgs.
            // Connect subscribes it only for USB application mode.
            tc_OnApplicationDeviceRemovedEvent(null);
        }

        private void commsPort_BootloaderDeviceRemoved(object sender, EventArgs e)
        {
            // Connect subscribes this relay only for USB bootloader mode, and Disconnect removes
            // it when the mode is BL.
            tc_OnBootloaderDeviceRemovedEvent(null);
        }

        /// <summary>
        /// The order of checks matters. A transmit failure is reported first and ends processing,
        /// then a CRC failure ends it. Only intact packets reach the ACK/NAK counting or
        /// ParseProtocolPacket, so subclasses never see corrupt data.
        /// </summary>
        protected void commsPort_ProtocolPacket(object sender, ProtocolPacketRX e)
        {
            if (e.TxOk == false)
            {
                // On a transmit failure the first byte is read as the message code of the failed
                // command. It is reported as not acknowledged with the failure flag set.
                OnAckOrNakEvent(new AcknowledgeEventArgs(false, true, (MsgCode)e.GetByte()));
                return;
            }

            if (e.CRCPassed == false)
            {
                OnCRCFailureEvent(new CRCFailureEventArgs());
                return;
            }

            MsgCode msgCode = MsgCode.NULL;

            switch (e.Command)
            {
                case MsgRpt.ACK:
                    {
                        // The increment is what bWaitforAckOrNak sees. Without it, PingApplication
                        // would always time out and a serial Connect would fall through to the
                        // bootloader probe.
                        ui32NumAcks++;
                        msgCode = (MsgCode)e.GetByte();

                        ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_3, "CP_PP: ACKing " + msgCode.ToString());

                        OnAckOrNakEvent(new AcknowledgeEventArgs(true, false, msgCode));
                        break;
                    }
                case MsgRpt.NAK:
                    {
                        // A NAK only updates the count and the log. bWaitforAckOrNak treats any
                        // non-zero count as a finished, failed wait.
                        ui32NumNaks++;
                        msgCode = (MsgCode)e.GetByte();

                        ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_3, "CP_PP: NAKing " + msgCode.ToString());

                        break;
                    }
                default:
                    {
                        ParseProtocolPacket(e);
                        break;
                    }
            }
        }
        #endregion Comms Port Methods


        ////////////////////////////////////////////////////////////////////////////
        // PUBLIC Methods
        ////////////////////////////////////////////////////////////////////////////

        #region Public Methods

        public void Dispose()
        {
            // The port is disposed but not nulled or unsubscribed, so the object should not be
            // used for commands afterwards.
            if (commsPort != null)
            {
                commsPort.Dispose();
            }
        }

        private byte GetLSB(int value)
        {
            // Keeps the low 8 bits. For example, 0x1234 gives 0x34 here and 0x12 from GetMSB. Bits
            // above 16 are dropped, so -1 becomes 0xFF, 0xFF.
            return (byte)(value & 0xff);
        }

        private byte GetMSB(int value)
        {
            return (byte)((value >> 8) & 0xff);
        }
        private void ResetCommsStats()
        {
            // Must run before a send whose reply is awaited. Otherwise an ACK counted earlier
            // would satisfy bWaitforAckOrNak immediately.
            ui32NumAcks = 0;
            ui32NumNaks = 0;
        }

        /// <summary>
        /// Polls the counters every 100 ms. It returns true as soon as any ACK is counted and false
        /// on a NAK or timeout, with ACKs checked first. For timerExpiry_s = 1, the counter reaches
        /// 1000 after nine 100 ms sleeps, so the wait is about 900 ms over ten checks. A value of 0
        /// gives a single check.
        /// </summary>
        private bool bWaitforAckOrNak(int timerExpiry_s)
        {
            bool result = false;
            int ACKNAK_TIMEOUT = 1000 * timerExpiry_s;
            int timeoutCount = 0;
            int READ_DELAY_INTERVAL = 100;
            bool finished = false;

            while (finished == false)
            {
                if (ui32NumAcks >= 1)
                {
                    finished = true;
                    result = true;
                }
                else
                {
                    if (ui32NumNaks >= 1)
                    {
                        finished = true;
                    }
                    else
                    {
                        timeoutCount = timeoutCount + READ_DELAY_INTERVAL;
                        if (timeoutCount >= ACKNAK_TIMEOUT)
                        {
                            finished = true;
                        }
                        else
                        {
                            Thread.Sleep(READ_DELAY_INTERVAL);
                        }
                    }
                }
            }
            return result;
        }

        ////////////////////////////////////////
        // Basic Commands

        public byte Echo(byte e)
        {
            // The method sends and returns without waiting on the ACK counters. The result is
            // ui8EchoByte as it stands once the send call returns, which may still hold the value
            // from an earlier echo.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.ECHO);

            txPdu.AddByte(e);

            txPdu.FinalizePacket();

            commsPort.SendApplicationPacket_NoRetry(txPdu);

            return (this.ui8EchoByte);
        }

        /// <summary>
        /// Sends one PING without retry and reports whether an ACK arrived within about 900 ms. The
        /// counters are reset first, and the result depends on commsPort_ProtocolPacket being
        /// subscribed, as Connect arranges.
        /// </summary>
        public bool PingApplication()
        {
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "START, PA");
            bool result = false;

            ResetCommsStats();

            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.PING);

            txPdu.FinalizePacket();

            // Send one 
            commsPort.SendApplicationPacket_NoRetry(txPdu);

            txPdu = null;

            result = bWaitforAckOrNak(1);

            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "END, PA, result=" + result.ToString());
            return result;
        }

        /// <summary>
        /// Sends a one-byte bootloader PING up to maxTries times and succeeds when the port reports
        /// a PING response code. A maxTries of zero or less returns false without sending anything.
        /// </summary>
        public bool PingBootloader(int maxTries)
        {
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "START, PB");
            bool result = false;

            byte[] loadItem = new byte[1];

            loadItem[0] = (byte)BootloaderProtocol.Command.PING;

            int j = 0;
            while ((result == false) && (j < maxTries))
            {
                j++;
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "PB,  SBP(PING), numTries=" + j.ToString() + "/" + maxTries.ToString());
                commsPort.SendBootloaderPacket_NoRetry_LongWait(loadItem);
                if (commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.PING)
                {
                    result = true;
                }
            }

            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "END, PB, result=" + result.ToString());
            return result;
        }
        public bool ForceEqualization()
        {
            // A command with no payload. The result is only whether SendApplicationPacket reports
            // success.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.FORCE_EQUALIZATION);

            txPdu.FinalizePacket();

            return (commsPort.SendApplicationPacket(txPdu));
        }
        /// <summary>
        /// Returns false without sending when there is no port. Otherwise it sends the reset, then
        /// calls Disconnect whether or not the send succeeded, so the caller must reconnect
        /// afterwards.
        /// </summary>
        public bool ResetController()
        {
            if (commsPort != null)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.CONTROLLER_RESET);

                txPdu.FinalizePacket();

                bool result = commsPort.SendApplicationPacket(txPdu);

                Disconnect();
                return result;
            }
            return false;
        }
        public bool ResetController_OverrideNoSensor()
        {
            // Same flow as ResetController with a different message code. Disconnect also always
            // follows the send.
            if (commsPort != null)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.CONTROLLER_RESET_OVERRIDE_NO_SENSOR);

                txPdu.FinalizePacket();

                bool result = commsPort.SendApplicationPacket(txPdu);

                Disconnect();
                return result;
            }
            return false;
        }
        /// <summary>
        /// The send variant depends on the product type: ZXY110 uses the ten-second variant and
        /// every other type the two-second one. A successful send then blocks for another 500 ms
        /// before returning.
        /// </summary>
        public bool RestoreFactorySettings()
        {
            bool result = false;
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "START: RFS");
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.RESTORE_FACTORY_SETTINGS);

            txPdu.FinalizePacket();
            switch (touchControllerType)
            {
                case TouchControllerType.ZXY110:
                    {
                        result = commsPort.SendApplicationPacket_10sDelay(txPdu);
                        break;
                    }
                default:
                    {
                        result = commsPort.SendApplicationPacket_2sDelay(txPdu);
                        break;
                    }
            }

            if (result == true)
            {
                // Take a breath to allow the ALC 100 time to perform its ALC and become stable
                ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "Thread.Sleep(500) ...");
                Thread.Sleep(500);
            }
            
            ElroNia.tsLog(ElroNia.ZX_LOG | ElroNia.ZX_LOG_LEVEL_1, "END: RFS,result=" + result.ToString());

            return result;
        }

        public bool Peek(uint ui32PeekAddress)
        {
            // Every multi-touch type listed here throws NotImplementedException before anything is
            // sent. All other types send PEEK with the 32-bit address.
            switch (touchControllerType)
            {
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        throw new NotImplementedException();
                    }
            }
            this.ui16PeekResult = 0xffff;
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.PEEK);

            txPdu.AddLong(ui32PeekAddress);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }

        ////////////////////////////////////////
        // Diagnostic Commands

        public bool DisableFlashWrite()
        {
            // This method and the two flash-write commands after it send nothing and return false
            // while DisableFlashWrite_isSupported is false. SetOptionBits is the only place in
            // this class that raises that flag.
            bool result = false;

            if (DisableFlashWrite_isSupported == true)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.DISABLE_FLASH_WRITE);
                txPdu.FinalizePacket();
                result = commsPort.SendApplicationPacket(txPdu);
            }
            return result;
        }

        public bool EnableFlashWrite()
        {
            bool result = false;

            if (DisableFlashWrite_isSupported == true)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.ENABLE_FLASH_WRITE);
                txPdu.FinalizePacket();
                result = commsPort.SendApplicationPacket(txPdu);
            }
            return result;
        }

        public bool ForceFlashWrite()
        {
            bool result = false;

            if (DisableFlashWrite_isSupported == true)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.FORCE_FLASH_WRITE);
                txPdu.FinalizePacket();
                result = commsPort.SendApplicationPacket(txPdu);
            }
            return result;
        }

        /// <summary>
        /// The payload is 1 to enable and 0 to disable. The state becomes RawDataMode with
        /// interrupt receiving only when an enable request succeeds. A successful disable and a
        /// failed enable both end with state Off and receiving set to NULL.
        /// </summary>
        public bool SetRawDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_RAW_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));
            txPdu.FinalizePacket();
            rawDataState = RawDataState.Off;
            bool result = commsPort.SendApplicationPacket(txPdu);

            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.RawDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }
            return result;
        }

        /// <summary>
        /// Same pattern as SetRawDataMode, recording ScannedDataMode. Here the state is reset after
        /// the send rather than before, which gives the same final state once the method returns.
        /// </summary>
        public bool SetScannedDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_SCANNED_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();

            bool result = commsPort.SendApplicationPacket(txPdu);
            rawDataState = RawDataState.Off;
            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.ScannedDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return (result);
        }
        /// <summary>
        /// Same pattern, recording DiagonalScannedDataMode. It also switches the port's receive
        /// type, so enabling this mode replaces any mode set by the other Set*Mode methods.
        /// </summary>
        public bool SetDiagonalScannedDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_DIAGONAL_SCANNED_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();

            bool result = commsPort.SendApplicationPacket(txPdu);
            rawDataState = RawDataState.Off;
            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.DiagonalScannedDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return (result);
        }
        /// <summary>
        /// Same pattern, recording DiagonalShortsDataMode on a successful enable and Off otherwise.
        /// </summary>
        public bool SetDiagonalShortsDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_DIAGONAL_SHORTS_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();

            bool result = commsPort.SendApplicationPacket(txPdu);
            rawDataState = RawDataState.Off;
            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.DiagonalShortsDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return (result);
        }
        /// <summary>
        /// Same pattern as SetRawDataMode, with the state reset before the send, recording
        /// TestDataMode.
        /// </summary>
        public bool SetTestDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_TEST_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();
            rawDataState = RawDataState.Off;
            bool result = commsPort.SendApplicationPacket(txPdu);

            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.TestDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }
            return result;
        }

        /// <summary>
        /// Same pattern, recording RegionDataMode on a successful enable.
        /// </summary>
        public bool SetRegionDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_REGION_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();

            bool result = commsPort.SendApplicationPacket(txPdu);
            rawDataState = RawDataState.Off;
            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.RegionDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return (result);
        }

        /// <summary>
        /// Same pattern, recording SilentTouchDataMode on a successful enable.
        /// </summary>
        public bool SetSilentTouchDataMode(bool Enabled)
        {
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_SILENT_TOUCH_DATA_MODE);

            txPdu.AddByte(Convert.ToByte(Enabled));

            txPdu.FinalizePacket();

            bool result = commsPort.SendApplicationPacket(txPdu);
            rawDataState = RawDataState.Off;
            if (result == true && Enabled == true)
            {
                rawDataState = RawDataState.SilentTouchDataMode;
                // Enable the ALC to send raw data packets by setting the receive mode to interrupt
                commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            }
            else
            {
                // Disable the ALC from sending raw data packets by setting the receive mode to null
                commsPort.rxTransferType = CommsPort.RxTransferType.NULL;
            }

            return result;
        }


        /// <summary>
        /// Reads eight consecutive config parameters, starting at the product's top-left target X
        /// ID, into savedCalibratonData. For example, a start ID of 20 reads IDs 20 through 27. A
        /// product type outside the listed cases throws. Each read can take up to three tries with
        /// pauses.
        /// </summary>
        public void SaveTouchCalibrationData()
        {
            byte paidCounter = 0;

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    {
                        paidCounter = (byte)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X;
                        break;
                    }
                case TouchControllerType.ZXY110:
                    {
                        paidCounter = (byte)ZXY110.ConfigParamIds.CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X;
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        paidCounter = (byte)MultiTouchController.ConfigParamIds.CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X;
                        break;
                    }
                default:
                    {
                        throw new Exception();
                    }
            }
            // Value is copied straight away because the next GetConfigParam call zeroes and
            // refills the same shared object. A null return after three failed tries throws
            // NullReferenceException here.
            this.savedCalibratonData.TopLeft_Target_X = GetConfigParam(paidCounter).Value;
            this.savedCalibratonData.TopLeft_Target_Y = GetConfigParam((byte)((byte)paidCounter + 1)).Value;
            this.savedCalibratonData.TopLeft_Measured_X = GetConfigParam((byte)((byte)paidCounter + 2)).Value;
            this.savedCalibratonData.TopLeft_Measured_Y = GetConfigParam((byte)((byte)paidCounter + 3)).Value;
            this.savedCalibratonData.BottomRight_Target_X = GetConfigParam((byte)((byte)paidCounter + 4)).Value;
            this.savedCalibratonData.BottomRight_Target_Y = GetConfigParam((byte)((byte)paidCounter + 5)).Value;
            this.savedCalibratonData.BottomRight_Measured_X = GetConfigParam((byte)((byte)paidCounter + 6)).Value;
            this.savedCalibratonData.BottomRight_Measured_Y = GetConfigParam((byte)((byte)paidCounter + 7)).Value;

        }
        public bool RestoreSavedTouchCalibrationData()
        {
            // The saved ushorts become Point coordinates, and SetTouchCalibration splits them back
            // into bytes. If nothing was saved, all eight values sent are 0.
            Point topLeft_Target = new Point(this.savedCalibratonData.TopLeft_Target_X, this.savedCalibratonData.TopLeft_Target_Y);
            Point topLeft_Measured = new Point(this.savedCalibratonData.TopLeft_Measured_X, this.savedCalibratonData.TopLeft_Measured_Y);
            Point bottomRight_Target = new Point(this.savedCalibratonData.BottomRight_Target_X, this.savedCalibratonData.BottomRight_Target_Y);
            Point bottomRight_Measured = new Point(this.savedCalibratonData.BottomRight_Measured_X, this.savedCalibratonData.BottomRight_Measured_Y);
            return (SetTouchCalibration(topLeft_Target, topLeft_Measured, bottomRight_Target, bottomRight_Measured));
        }
        public bool ResetTouchCalibration()
        {
            {
                // Sends target equal to measured at both corners, (0,0) at top-left and (1,1) at
                // bottom-right. Like any calibration write, it is skipped and returns false while
                // OnBoardCalibration_isSupported is false.
                Point topLeft_Target = new Point(0, 0);
                Point topLeft_Measured = new Point(0, 0);
                Point bottomRight_Target = new Point(1, 1);
                Point bottomRight_Measured = new Point(1, 1);
                return (SetTouchCalibration(topLeft_Target, topLeft_Measured, bottomRight_Target, bottomRight_Measured));
            }
        }
        /// <summary>
        /// Payload is 16 bytes. Each coordinate goes low byte then high byte in this order:
        /// top-left target X, Y, top-left measured X, Y, bottom-right target X, Y, bottom-right
        /// measured X, Y. For example, a target X of 300 (0x012C) is sent as 0x2C, 0x01.
        /// </summary>
        public bool SetTouchCalibration(Point tl_Target, Point tl_Measured, Point br_Target, Point br_Measured)
        {
            bool result = false;

            if (OnBoardCalibration_isSupported == true)
            {
                ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_TOUCH_CALIBRATION_DATA);
                List<byte> cal = new List<byte>()
                { 
                    GetLSB(tl_Target.X), GetMSB(tl_Target.X),
                    GetLSB(tl_Target.Y), GetMSB(tl_Target.Y),
                    GetLSB(tl_Measured.X), GetMSB(tl_Measured.X),
                    GetLSB(tl_Measured.Y), GetMSB(tl_Measured.Y),
                    GetLSB(br_Target.X), GetMSB(br_Target.X),     
                    GetLSB(br_Target.Y), GetMSB(br_Target.Y),
                    GetLSB(br_Measured.X), GetMSB(br_Measured.X),  
                    GetLSB(br_Measured.Y), GetMSB(br_Measured.Y)
                }; 
                foreach (byte d in cal)
                {
                    txPdu.AddByte(d);
                }
                txPdu.FinalizePacket();
                result = commsPort.SendApplicationPacket(txPdu);
            }
            return result;
        }
        public bool SetConfigParam(int Id, ushort newValue)
        {
            // The cast to byte keeps only the low 8 bits, so an Id of 257 writes parameter 1.
            return SetConfigParam((byte)Id, newValue);
        }
        public bool SetConfigParam(byte Id, ushort newValue)
        {
            // Payload is the one-byte Id followed by the 16-bit value.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_CONFIG_PARAM_VALUE);

            txPdu.AddByte(Id);
            txPdu.AddShort(newValue);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }
        /// <summary>
        /// Sends a one-byte-Id request up to three times. The shared reply field that matches
        /// msgCode is zeroed before each send and inspected after a successful send. Config,
        /// status, register and button replies must echo the requested Id. Display area and
        /// touchpad replies only need to be non-null. After three misses the method returns null,
        /// also when commsPort is null.
        /// </summary>
        private object GetItem(byte Id, MsgCode msgCode)
        {
            object result = null;
            int numTries = 1, maxTries = 3;

            while(result == null)
            {
                // The first attempt logs at level 2. Retries log at level 1 with a WARNING prefix
                // so they stand out.
                string base_msg = "GetItem(" + Id.ToString() + "," + msgCode.ToString() + "), numTries=" + numTries.ToString() + "/" + maxTries.ToString();
                if(numTries > 1)
                {
                    base_msg = "WARNING: " + base_msg;
                    ElroNia.tsLog(ElroNia.ZX_LOG |  ElroNia.ZX_LOG_LEVEL_1, base_msg);
                }
                else
                {
                    ElroNia.tsLog(ElroNia.ZX_LOG |  ElroNia.ZX_LOG_LEVEL_2, base_msg);
                }
                ProtocolPacketTX txPdu = new ProtocolPacketTX(msgCode);

                txPdu.AddByte(Id);
                txPdu.FinalizePacket();

                if (commsPort != null)
                {
                    // Both shared records are zeroed so that a reply left over from an earlier
                    // request, with a different Id, cannot satisfy this one.
                    configParam.Id = 0;
                    configParam.Value = 0;
                    statusValue.Id = 0;
                    statusValue.Value = 0;
                    if (commsPort.SendApplicationPacket(txPdu) == true)
                    {
                        switch (msgCode)
                        {
                            case MsgCode.GET_CONFIG_PARAM_VALUE:
                                {
                                    if (configParam.Id == Id)
                                    {
                                        result = configParam;
                                    }
                                    break;
                                }
                            case MsgCode.GET_STATUS_VALUE:
                                {
                                    if (statusValue.Id == Id)
                                    {
                                        result = statusValue;
                                    }
                                    break;
                                }
                            case MsgCode.READ_VIA_SPI:
                                {
                                    // This branch reads multiTouchController, so it needs that
                                    // field assigned. Only a ZXY500 produces a result, taken from
                                    // zxy500.registerValue.
                                    if (multiTouchController.touchControllerType == TouchControllerType.ZXY500)
                                    {
                                        if (zxy500.registerValue.Id == Id)
                                        {
                                            result = zxy500.registerValue;
                                        }
                                    }
                                    break;
                                }
                            case MsgCode.GET_VIRTUAL_BUTTON_DEFINITION:
                                {
                                    if (virtualButtonDefinition != null)
                                    {
                                        if (virtualButtonDefinition.Id == Id)
                                        {
                                            result = virtualButtonDefinition;
                                        }
                                    }
                                    break;
                                }
                            // The reply is accepted without an Id check, so the caller must null
                            // displayAreaDefinition before the request, as
                            // GetDisplayAreaDefinition does.
                            case MsgCode.GET_DISPLAY_AREA_DEFINITION:
                                {
                                    if (displayAreaDefinition != null)
                                    {
                                        result = displayAreaDefinition;
                                    }
                                    break;
                                }
                            case MsgCode.MSGCODE_GET_TOUCHPAD_AREA_DEFINITION:
                                {
                                    if (touchpadDefinition != null)
                                    {
                                        result = touchpadDefinition;
                                    }
                                    break;
                                }
                        }
                    }
                }
                txPdu = null;
                // After a miss the counter is incremented before sleeping, so the pauses are 400
                // ms and then 600 ms. The third miss leaves the loop without sleeping.
                if (result == null)
                {
                    if (numTries == maxTries)
                    {
                        break; // from the while loop
                    }
                    numTries++;

                    Thread.Sleep(numTries * 200);
                }
            }
            return result;
        }
        public ConfigParam GetConfigParam(int Id)
        {
            // Casting to byte wraps IDs above 255, so 256 requests ID 0.
            return GetConfigParam((byte)Id);
        }
        public ConfigParam GetConfigParam(byte Id)
        {
            // Returns the shared configParam, or null once all three tries fail, so callers must
            // check for null before reading Value.
            return (ConfigParam)GetItem(Id, MsgCode.GET_CONFIG_PARAM_VALUE);
        }
        public StatusValue GetStatusValue(byte Id)
        {
            // Returns the shared statusValue, or null after three failed tries.
            return (StatusValue)GetItem(Id, MsgCode.GET_STATUS_VALUE);
        }
        public object GetAsicRegisterValue(byte Id)
        {
            object result = null;

            // Returns null without sending anything unless multiTouchController is a ZXY500.
            if (multiTouchController.touchControllerType == TouchControllerType.ZXY500)
            {
                result = GetItem(Id, MsgCode.READ_VIA_SPI);
            }
            return result;
        }
        /// <summary>
        /// Only ZXY100 and ZXY110 read config parameter 0. Every other type skips the request,
        /// because 255 marks "no parameter", and returns UNKNOWN. A read value of 2 gives
        /// MULTI_TOUCH, while values above 3 become DeviceMode values with no name.
        /// </summary>
        public DeviceMode GetDeviceMode()
        {
            DeviceMode result = DeviceMode.UNKNOWN;
            ConfigParam cp = null;
            byte cpId = 255;

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    {
                        cpId = 0;
                        break;
                    }
                case TouchControllerType.ZXY110:
                    {
                        cpId = 0;
                        break;
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        break;
                    }
            }
            if (cpId != 255)
            {
                cp = GetConfigParam(cpId);
                if (cp != null)
                {
                    result = (DeviceMode)cp.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// The base returns false without sending. Subclasses that support mode changes override
        /// it.
        /// </summary>
        public virtual bool SetDeviceMode(DeviceMode newMode)
        {
            return false;
        }

        /// <summary>
        /// Returns false in the base; subclasses override it where point-click mode exists.
        /// </summary>
        public virtual bool SetPointClickMode(bool newMode)
        {
            return false;
        }

        /// <summary>
        /// Payload is the Id byte, four 16-bit corner coordinates, then the modifier, the key code
        /// and four reserved bytes. Coordinates are cast to ushort, so -1 is sent as 65535. Nothing
        /// is sent while VirtualButtons_isSupported is false.
        /// </summary>
        public bool SetVirtualButtonDefinition(VirtualButtonDefinition buttonDef)
        {
            if (VirtualButtons_isSupported == false)
            {
                return false;
            }

            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.UPDATE_VIRTUAL_BUTTON_DEFINITION);

            txPdu.AddByte(buttonDef.Id);
            txPdu.AddShort((ushort)buttonDef.TopLeft.X);
            txPdu.AddShort((ushort)buttonDef.TopLeft.Y);
            txPdu.AddShort((ushort)buttonDef.BottomRight.X);
            txPdu.AddShort((ushort)buttonDef.BottomRight.Y);
            txPdu.AddByte(buttonDef.KeyModifier);
            txPdu.AddByte(buttonDef.KeyCode);
            txPdu.AddByte(buttonDef.Reserved0);
            txPdu.AddByte(buttonDef.Reserved1);
            txPdu.AddByte(buttonDef.Reserved2);
            txPdu.AddByte(buttonDef.Reserved3);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }

        public VirtualButtonDefinition GetVirtualButtonDefinition(byte Id)
        {
            // The reply is accepted only when its Id matches the requested one. Null is returned
            // after three tries.
            return (VirtualButtonDefinition)GetItem(Id, MsgCode.GET_VIRTUAL_BUTTON_DEFINITION);
        }
        public bool ClearVirtualButtonDefinition(byte Id)
        {
            // Sends only the one-byte Id, and no feature flag is checked first.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.CLEAR_VIRTUAL_BUTTON_DEFINITION);

            txPdu.AddByte(Id);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }

        public bool SetDisplayAreaDefinition(DisplayAreaDefinition touchpadDef)
        {
            // Sends the four corner coordinates as 16-bit values. Unlike SetTouchpadDefinition, it
            // checks no feature flag.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.SET_DISPLAY_AREA_DEFINITION);

            txPdu.AddShort((ushort)touchpadDef.TopLeft.X);
            txPdu.AddShort((ushort)touchpadDef.TopLeft.Y);
            txPdu.AddShort((ushort)touchpadDef.BottomRight.X);
            txPdu.AddShort((ushort)touchpadDef.BottomRight.Y);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }

        public DisplayAreaDefinition GetDisplayAreaDefinition()
        {
            // Nulling the field first means GetItem can only return a definition the reply sets.
            // Otherwise a previous result would be accepted at once.
            displayAreaDefinition = null;
            return (DisplayAreaDefinition)GetItem(0, MsgCode.GET_DISPLAY_AREA_DEFINITION);
        }
        public bool SetTouchpadDefinition(TouchpadDefinition touchpadDef)
        {
            if (Touchpad_isSupported == false)
            {
                return false;
            }

            // Payload is the four 16-bit corners followed by the left button's width and height as
            // single bytes. Nothing is sent while Touchpad_isSupported is false.
            ProtocolPacketTX txPdu = new ProtocolPacketTX(MsgCode.MSGCODE_SET_TOUCHPAD_AREA_DEFINITION);

            txPdu.AddShort((ushort)touchpadDef.TopLeft.X);
            txPdu.AddShort((ushort)touchpadDef.TopLeft.Y);
            txPdu.AddShort((ushort)touchpadDef.BottomRight.X);
            txPdu.AddShort((ushort)touchpadDef.BottomRight.Y);
            txPdu.AddByte(touchpadDef.LeftButtonWidth);
            txPdu.AddByte(touchpadDef.LeftButtonHeight);
            txPdu.FinalizePacket();

            return commsPort.SendApplicationPacket(txPdu);
        }
        public TouchpadDefinition GetTouchpadDefinition()
        {
            // Cleared for the same reason as in GetDisplayAreaDefinition: GetItem accepts any
            // non-null touchpad definition.
            touchpadDefinition = null;
            return (TouchpadDefinition)GetItem(0, MsgCode.MSGCODE_GET_TOUCHPAD_AREA_DEFINITION);
        }
		
        /// <summary>
        /// A ZXY100 returns an empty string without any request. A ZXY110 and any unlisted type
        /// throw "Bad type". The multi-touch types read every status ID from PROCESSOR_ID_0 to
        /// PROCESSOR_ID_5 inclusive, in numeric order, and build a hex string from them.
        /// </summary>
        public string GetProcessorId()
        {
            string serialNumber = "";
            bool success = true;

            byte startPid = 0, stopPid = 0;

            switch (touchControllerType)
            {
                case TouchControllerType.ZXY100:
                    {
                        success = false;
                        break;
                    }
                case TouchControllerType.ZXY110:
                    {
                        startPid = (byte)ZXY110.StatusValueIds.STATUS_VALUE_ID__PROCESSOR_ID_0;
                        stopPid = (byte)ZXY110.StatusValueIds.STATUS_VALUE_ID__PROCESSOR_ID_5;
                        throw new Exception("Bad type");
                    }
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:
                    {
                        startPid = (byte)MultiTouchController.StatusValueIds.STATUS_VALUE_ID__PROCESSOR_ID_0;
                        stopPid = (byte)MultiTouchController.StatusValueIds.STATUS_VALUE_ID__PROCESSOR_ID_5;
                        break;
                    }
                default:
                    {
                        throw new Exception("Bad type");
                    }

            }
            if (success)
            {
                for (byte i = startPid; i <= stopPid; i++)
                {
                    // Value is read straight away because the next GetStatusValue call overwrites
                    // the shared object. A null result after three failed tries throws
                    // NullReferenceException here.
                    ushort svAsWord = (ushort)((StatusValue)GetStatusValue(i)).Value;
                    // "X4" always gives four uppercase hex digits, so both substrings hold two
                    // characters. For example, 0x1234 becomes "1234" and is appended as "3412",
                    // and 0x000A becomes "000A" and is appended as "0A00".
                    string svAsHexString = svAsWord.ToString("X4");

                    // Load least significant bits first (big endian to little endian)
                    serialNumber += svAsHexString.Substring(2, 2);
                    serialNumber += svAsHexString.Substring(0, 2);
                }
            }
            return serialNumber;
        }

        #endregion Public Methods
    }
}
