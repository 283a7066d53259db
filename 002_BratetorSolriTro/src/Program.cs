/*
 * Defines the abstract base for a device link, plus a helper that raises events on subscriber
 * threads. Subclasses open the transport and push received bytes into
 * ExtractBootloaderProtocolData or ExtractApplicationProtocolData. The application parser frames
 * STX/length/data/CRC/ETX packets, checks a CRC-16 and raises protocolPacketEvent; the bootloader
 * parser gathers a reply of fixed size in rxBuffer. Senders set bWaitingForResponse, call the
 * subclass worker, then poll every 20 ms until a parser clears the flag or the timeout passes. The
 * response flags, bootloader results and PortLock are static, so all CommsPort instances share one
 * set of response state.
 */
using System;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;

namespace Bratetor.SolriTro
{
    public abstract class CommsPort
    {
        public enum CommsPortType
        {
            UNKNOWN, USB, SERIAL
        }

        public CommsPortType commsPortType = CommsPortType.UNKNOWN;

        public enum CommsPortMode
        {
            UNKNOWN, BL, APP
        }

        /// <summary>
        /// Selects which parser the receive path feeds. SendApplicationPacket also stops retrying
        /// after a failed write once this is no longer APP.
        /// </summary>
        public CommsPortMode commsPortMode = CommsPortMode.UNKNOWN;

        public string deviceDetails = "";

        protected bool bAbortReceiveMessagesThread = false;

        // EventHandler delegate
        public delegate void ProtocolPacketEvent(object sender, ProtocolPacketRX e);
        // Event
        public event ProtocolPacketEvent protocolPacketEvent;

        public delegate void RawPacketEvent(object sender, RawDataPacketEventArgs e);
        public event RawPacketEvent rawPacketEvent;

        public delegate void HbrPacketEvent(object sender, HbrPacketEventArgs e);
        public event HbrPacketEvent hbrPacketEvent;

        public enum RxTransferType
        {
            NULL, INTERRUPT, CONTROL
        };

        /// <summary>
        /// Set to CONTROL while a send is in progress, then restored from previousRxTransferType.
        /// </summary>
        public RxTransferType rxTransferType = RxTransferType.NULL;

        private RxTransferType previousRxTransferType = RxTransferType.NULL;

        // EventHandler delegate
        public delegate void ApplicationDeviceAttachedEvent(object sender, EventArgs e);
        // Event
        public event ApplicationDeviceAttachedEvent cp_applicationDeviceAttachedEvent;

        // EventHandler delegate
        public delegate void ApplicationDeviceRemovedEvent(object sender, EventArgs e);
        // Event
        public event ApplicationDeviceRemovedEvent cp_applicationDeviceRemovedEvent;

        // EventHandler delegate
        public delegate void CP_BootloaderDeviceAttachedEvent(object sender, EventArgs e);
        // Event
        public event CP_BootloaderDeviceAttachedEvent cp_bootloaderDeviceAttachedEvent;

        // EventHandler delegate
        public delegate void BootloaderDeviceRemovedEvent(object sender, EventArgs e);
        // Event
        public event BootloaderDeviceRemovedEvent cp_bootloaderDeviceRemovedEvent;


        /// <summary>
        /// Replaced with a new object at each STX, then filled in when the packet completes.
        /// </summary>
        ProtocolPacketRX RxPacket;

        /// <summary>
        /// Static and shared by every instance. Both send methods return early while it is null,
        /// and SendBootloaderPacket_NoRetry locks on it while resetting state and writing.
        /// </summary>
        protected static object PortLock = null;

        // Buffer to store incoming data.
        const short SIZE_LOCAL_PACKET_BUFFER = 2048;

        // Packet parsing state machine.
        ushort ui16LocalPacketBufferStoreIndex = 0;
        byte ui8PacketLength = 0;
        /// <summary>
        /// Holds the current application packet, starting with its length byte.
        /// ui16LocalPacketBufferStoreIndex counts the stored bytes, including that length byte.
        /// </summary>
        byte[] aui8LocalPacketBuffer = new byte[SIZE_LOCAL_PACKET_BUFFER];

        const byte CHAR_STX = 0x02;
        const byte CHAR_ETX = 0x03;

        // Which state the port is currently in - the current decoding state, or if there's an error/disconnected.
        protected enum PortState
        {
            UNKNOWN, OPENING, OPENED, CLOSING, CLOSED
        };

        // State Machine.
        enum COMMS_STREAM_STATE
        {
            WaitingForSTX, ReadingPacketLength, WaitingForETX
        };

        /// <summary>
        /// Parser state persists between calls, so a packet split across several received chunks is
        /// reassembled.
        /// </summary>
        COMMS_STREAM_STATE StreamState = COMMS_STREAM_STATE.WaitingForSTX;

        // Rx-Buffer fields
        // MUST be greater than 2 in size
        const ushort SIZE_RX_BUFFER = 64;
        ushort rxBufferIndex = 0;
        /// <summary>
        /// Collects bootloader reply bytes across calls; any bytes past the 64th are dropped by
        /// AddByteToRxBuffer.
        /// </summary>
        byte[] rxBuffer = new byte[SIZE_RX_BUFFER];

        /// <summary>
        /// When true, a NAK reply counts as a successful response. When false, the parser logs a
        /// warning and sleeps 200 ms on the receiving thread.
        /// </summary>
        public bool bNakExpected = true;

        // Bootloader commands/responses
        static bool bWaitingForResponse = false;
        /// <summary>
        /// The parsers write these on the receiving thread, and the send methods poll them on the
        /// caller's thread. bWaitingForResponse is set before each write and cleared by a parser to
        /// end the wait early.
        /// </summary>
        static bool bResponseOK = false;
        /// <summary>
        /// Poll interval in milliseconds for both response wait loops.
        /// </summary>
        readonly int shortDelay = 20;

        static BootloaderProtocol.Response bootloaderResponseCode = BootloaderProtocol.Response.NULL;
        static byte bootloaderResponseData = 0;
        static string bootloaderResponseString = "";
        static float bootloaderVersionFloat = 0f;
        static string bootloaderProcessorIdString = "";

        public int numUsbFlickerFaults = 0;
        public double maxUsbFlickerFaultTime = 0;
        public double minUsbFlickerFaultTime = Double.MaxValue;

        const int TX_SEND_ATTEMPTS = 6;
        const int TX_DELAY_MS = 1000;
        const int SAP_LOG_LEVEL = 2;

        /// <returns>True if the communication port has been opened and is ready for data transactions.</returns>
        public abstract bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails);
        public abstract void ClosePort();
        public abstract bool FlushQueues();
        public abstract string GetCommsSerialNumber();
        protected abstract bool SendApplicationPacketWorker(ProtocolPacketTX Packet);
        protected abstract bool SendBootloaderPacketWorker(byte[] Buffer);
        /// <summary>
        /// Looks for two fixed vid_xxxx&amp;pid_xxxx substrings in deviceDetails, with each ID
        /// written as four lowercase hex digits by ToString("x4"). The match is case-sensitive, so
        /// deviceDetails must be lowercase to match.
        /// </summary>
        public bool isElvezaHidEtsDevice()
        {
            bool bElvezaDevice = false;
            if (deviceDetails.Contains("vid_" + (0x2566).ToString("x4") + "&pid_" + (0xd100).ToString("x4"))
            || deviceDetails.Contains("vid_" + (0x03f4).ToString("x4") + "&pid_" + (0x1038).ToString("x4"))
            )
                bElvezaDevice = true;

            return bElvezaDevice;
        }

        /// <summary>
        /// Only sets bAbortReceiveMessagesThread; it does not close the port.
        /// </summary>
        public void Dispose()
        {
            bAbortReceiveMessagesThread = true;
        }

        /// <summary>
        /// Computes a CRC-16 with polynomial 0x1021 and initial value 0, feeding each byte most
        /// significant bit first over buffer[0..Size-1]. If Size is not smaller than the buffer
        /// length, the loop is skipped and 0 is returned. The caller compares the result with the
        /// two CRC bytes that follow the covered range.
        /// </summary>
        private ushort GetCRC(ref byte[] buffer, byte Size)
        {
            ushort wCRC = 0;

            if (Size < buffer.Length)
            {
                for (byte i = 0; i < Size; i++)
                {
                    wCRC ^= (ushort)(buffer[i] << 8);

                    for (byte j = 0; j < 8; j++)
                    {
                        if ((wCRC & 0x8000) != 0)
                            wCRC = (ushort)((wCRC << 1) ^ 0x1021);
                        else
                            wCRC <<= 1;
                    }
                }
            }

            return (ushort)wCRC;
        }

        public BootloaderProtocol.Response GetBootloaderResponseCode()
        {
            return bootloaderResponseCode;
        }

        public byte GetBootloaderResponseData()
        {
            return bootloaderResponseData;
        }

        public string GetBootloaderResponse()
        {
            string theResponse = "";

            // Formats the code and data as two-digit hex; for example, code byte 0x1A with data
            // 0x05 gives "(0x1A,0x05)".
            theResponse = theResponse + "(0x" + ((byte)bootloaderResponseCode).ToString("X2") + ",0x" + bootloaderResponseData.ToString("X2") + ")";
            return theResponse;
        }

        public float GetBootloaderVersionFloat()
        {
            return bootloaderVersionFloat;
        }

        public string GetBootloaderProcessorIdString()
        {
            return bootloaderProcessorIdString;
        }

        public string GetBootloaderResponseString()
        {
            string theResponse = "";

            theResponse = theResponse + bootloaderResponseString;
            return theResponse;
        }

        private void AddByteToRxBuffer(byte data)
        {
            // Bytes beyond SIZE_RX_BUFFER are silently dropped, so a longer reply is truncated to
            // 64 bytes.
            if (rxBufferIndex < SIZE_RX_BUFFER)
                rxBuffer[rxBufferIndex++] = data;
        }

        private void FlushSingleByte()
        {
            // Shifts slots 1 to 62 down by one, dropping rxBuffer[0], then sets the index to 0, so
            // the next received bytes are written from slot 0 over the shifted data.
            for (ushort j = 0; j < (SIZE_RX_BUFFER - 2); j++)
                rxBuffer[j] = rxBuffer[j + 1];
            rxBufferIndex = 0;
        }

        private void FlushRxBuffer()
        {
            // Zeroes all 64 bytes and resets the index, ready for the next reply.
            for (ushort j = 0; j < SIZE_RX_BUFFER; j++)
                rxBuffer[j] = 0;
            rxBufferIndex = 0;
        }

        private int GetRxBufferSize()
        {
            return rxBufferIndex;
        }

        /// <summary>
        /// Called with each received chunk. Bytes build up in rxBuffer until there are enough for
        /// the code in rxBuffer[0], so one reply can span several calls. Once complete, it stores
        /// the results in the static fields, empties rxBuffer and clears bWaitingForResponse, which
        /// ends the wait in SendBootloaderPacket_NoRetry.
        /// </summary>
        protected void ExtractBootloaderProtocolData(byte[] data)
        {
            string msg;

            msg = "EBPD: ";
            for (int i = 0; i < data.Length; i++)
                msg += data[i].ToString("X2") + " ";
            ElroNia.tsLog(3, msg);

            bool bWaitingForMoreData = false;

            // Extract the data from the buffer
            for (int i = 0; i < data.Length; i++)
            {
                AddByteToRxBuffer(data[i]);
            }

            // The first buffered byte is read again on every call, even while a reply is still
            // incomplete.
            bootloaderResponseCode = (BootloaderProtocol.Response)rxBuffer[0];

            ElroNia.tsLog(3, "EBPD, blRespC=" + bootloaderResponseCode.ToString());

            switch (bootloaderResponseCode)
            {
                // these responses have 2 bytes - [0] response, [1] data
                case BootloaderProtocol.Response.PINFO_FILE_SIZE_FAILURE:
                case BootloaderProtocol.Response.BLOCK_WRITTEN:
                case BootloaderProtocol.Response.PROGRAMMING_COMPLETE:
                case BootloaderProtocol.Response.PING:
                case BootloaderProtocol.Response.CRC_FAIL:
                case BootloaderProtocol.Response.PROGRAMMING_FAILED:
                case BootloaderProtocol.Response.UNKNOWN_COMMS_FAILURE:
                case BootloaderProtocol.Response.RSP_XFER_HASH:
                case BootloaderProtocol.Response.RSP_XFER_RSA_SIGNATURE:
                case BootloaderProtocol.Response.RSP_XFER_APPLICATION_VERSION_STRING:
                case BootloaderProtocol.Response.ACK:
                    // Each required count includes the response code byte: 2 for code plus data,
                    // 10 for the integrity state, 17 for BL_VERSIONS (code, 4 float bytes, 12 id
                    // bytes) and 62 for the version string reply.
                    if (GetRxBufferSize() < 2)
                        bWaitingForMoreData = true;
                    break;

                case BootloaderProtocol.Response.INTEGRITY_TEST_STATE:
                    if (GetRxBufferSize() < 10)
                        bWaitingForMoreData = true;
                    break;

                case BootloaderProtocol.Response.BL_VERSIONS:
                    if (GetRxBufferSize() < 17)
                        bWaitingForMoreData = true;
                    break;

                // special rx buffer size
                case BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID:
                    if (GetRxBufferSize() < 62)
                        bWaitingForMoreData = true;
                    break;

                default:
                    // An unrecognised first byte is treated as noise: it is shifted out, and the
                    // call returns without clearing bWaitingForResponse.
                    ElroNia.tsLog(3, "EBPD, FlushSingleByte()...");
                    FlushSingleByte();
                    bWaitingForMoreData = true;
                    break;
            }

            if (bWaitingForMoreData)
            {
                ElroNia.tsLog(3, "END EBPD, bWaitingForMoreData = true");
                return;
            }

            switch (bootloaderResponseCode)
            {
                // these responses have 2 bytes - [0] response, [1] data
                case BootloaderProtocol.Response.PINFO_FILE_SIZE_FAILURE:
                case BootloaderProtocol.Response.BLOCK_WRITTEN:
                case BootloaderProtocol.Response.PROGRAMMING_COMPLETE:
                case BootloaderProtocol.Response.PING:
                case BootloaderProtocol.Response.BL_VERSIONS:
                case BootloaderProtocol.Response.CRC_FAIL:
                case BootloaderProtocol.Response.PROGRAMMING_FAILED:
                case BootloaderProtocol.Response.UNKNOWN_COMMS_FAILURE:
                case BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID:
                case BootloaderProtocol.Response.INTEGRITY_TEST_STATE:
                case BootloaderProtocol.Response.RSP_XFER_HASH:
                case BootloaderProtocol.Response.RSP_XFER_RSA_SIGNATURE:
                case BootloaderProtocol.Response.RSP_XFER_APPLICATION_VERSION_STRING:
                case BootloaderProtocol.Response.ACK:
                     // this is also the byte used to indicate start of a string (if this is a string response)
                    bootloaderResponseData = rxBuffer[1];
                    // The string runs from byte 2 up to the first zero or the end of the received
                    // bytes, so for two-byte replies it stays empty.
                    bootloaderResponseString = "";

                    // assign the value of the response string if not empty
                    for (int j = 2; j < GetRxBufferSize(); j++)
                    {
                        if (rxBuffer[j] == 0)
                            break;

                        bootloaderResponseString += ((char)rxBuffer[j]).ToString();
                    }

                    // BitConverter reads bytes 1 to 4 in the machine's byte order, so
                    // bootloaderResponseData also holds the float's first byte. Bytes 5 to 16
                    // become a 24-character hex id; for example, a first byte 0x01 makes it start
                    // with "01".
                    if (bootloaderResponseCode == BootloaderProtocol.Response.BL_VERSIONS)
                    {
                        // Bootloader version
                        bootloaderVersionFloat = BitConverter.ToSingle(rxBuffer, 1);

                        bootloaderProcessorIdString = rxBuffer[5].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[6].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[7].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[8].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[9].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[10].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[11].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[12].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[13].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[14].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[15].ToString("X2");
                        bootloaderProcessorIdString += rxBuffer[16].ToString("X2");
                    }

                    // Reached only for codes in the list above, because any other code has already
                    // returned early.
                    bResponseOK = true;

                    break;

                default:
                    bResponseOK = false;
                    break;
            }

            // Always true here, because incomplete replies returned earlier.
            if (!bWaitingForMoreData)
            {
                FlushRxBuffer();
            }

            bWaitingForResponse = false;

            ElroNia.tsLog(3, "END EBPD, bWFR=" + bWaitingForResponse.ToString() + ", bResponseOk=" + bResponseOK.ToString() + ", blRespC=" + bootloaderResponseCode.ToString());
        }

        // CRC Counters
        private int packetCountCrcOk = 0;
        /// <summary>
        /// Counts of application packets whose CRC matched or mismatched; they appear only in the
        /// bad-packet warning.
        /// </summary>
        private int packetCountCrcNok = 0;

        /// <summary>
        /// Runs a byte-at-a-time state machine that carries over between calls. STX starts a packet
        /// and the next byte is its length L; bytes are then stored until L bytes, including the
        /// length byte, are buffered, and the byte after that must be ETX. For L = 6 the buffer
        /// holds [0]=6, [1]=type, [2]=command, [3]=one data byte, [4]=CRC LSB and [5]=CRC MSB; the
        /// CRC covers [0..3], and MessageDataLength is 6 - 5 = 1.
        /// </summary>
        protected void ExtractApplicationProtocolData(byte[] data)
        {
            int i = 0;
            byte theData = 0;

            string msg = "EAPD: ";
            for (int j = 0; j < data.Length; j++)
                msg += data[j].ToString("X2") + " ";
            ElroNia.tsLog(3, msg);

            for (; i < data.Length; i++)
            {
                switch (StreamState)
                {
                    case COMMS_STREAM_STATE.WaitingForSTX:
                        // Bytes before STX are skipped. A fresh RxPacket is created for each
                        // packet, so handlers that keep the previous one are not affected.
                        if (data[i] == CHAR_STX)
                        {
                            FlushPacketBuffer();
                            StreamState = COMMS_STREAM_STATE.ReadingPacketLength;
                            RxPacket = new ProtocolPacketRX();
                        }
                        break;

                    case COMMS_STREAM_STATE.ReadingPacketLength:
                        ui8PacketLength = data[i];
                        AddDataToLocalPacketBuffer(ui8PacketLength);
                        StreamState = COMMS_STREAM_STATE.WaitingForETX;

                        break;

                    case COMMS_STREAM_STATE.WaitingForETX:
                        theData = data[i];

                        // Store the byte.
                        if (ui16LocalPacketBufferStoreIndex < ui8PacketLength)
                        {
                            AddDataToLocalPacketBuffer(theData);
                            break;
                        }

                        // Check for ETX - if we didn't find it where we expected it, abort and resume search.
                        if (theData != CHAR_ETX)
                        {
                            // A missing ETX drops the packet without raising an event and goes
                            // back to hunting for STX. If the packet's Type reads as
                            // SlaveResponse, the waiting sender is released at once with
                            // bResponseOK unchanged.
                            if (RxPacket.Type == PacketType.SlaveResponse)
                                bWaitingForResponse = false;

                            StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                            break;
                        }

                        // Check the CRC Value
                        // We should get CRC LSB, then CRC MSB.
                        ushort crcActual = GetCRC(ref aui8LocalPacketBuffer, (byte)(ui8PacketLength - 2));
                        // For L below 5 there is no room for the CRC after the header, so
                        // crcTransmitted keeps this fixed value, and the packet passes only if the
                        // computed CRC happens to equal it.
                        ushort crcTransmitted = 0x2020;

                        if (ui8PacketLength >= 5)
                        {
                            crcTransmitted = Convert.ToUInt16((aui8LocalPacketBuffer[ui8PacketLength - 1] << 8) | (aui8LocalPacketBuffer[ui8PacketLength - 2]));
                        }

                        if (crcActual == crcTransmitted)
                        {
                            // CRCs are good - extract data, fire off an event, and return to looking for the next packet.
                            packetCountCrcOk++;

                            RxPacket.CRCPassed = true;

                            RxPacket.Type = (PacketType)(aui8LocalPacketBuffer[1]);
                            RxPacket.Command = (MsgRpt)(aui8LocalPacketBuffer[2]);

                            // Removes the length byte, type, command and both CRC bytes from the
                            // count, leaving the data bytes that start at index 3.
                            RxPacket.MessageDataLength = (byte)(ui8PacketLength - 4 - 1); // 4: STX,Length,USB,CRCL; 1: CRCH

                            // Add any data to the message buffer as well.
                            for (int dataCount = 0; dataCount < RxPacket.MessageDataLength; dataCount++)
                            {
                                RxPacket.AddToMessageBuffer(aui8LocalPacketBuffer[3 + dataCount]); // more interested in the message part of the packet.
                            }

                            // We're finished with the buffer - look for the next STX.
                            StreamState = COMMS_STREAM_STATE.WaitingForSTX;

                            // Send the Event
                            OnProtocolPacketEvent(RxPacket);

                            // The event has already been raised synchronously on the receiving
                            // thread, so handlers run before bResponseOK is set and while the
                            // sender is still waiting.
                            if (RxPacket.Type == PacketType.SlaveResponse && RxPacket.Command != MsgRpt.NAK)
                            {
                                //when a response is received mark the response as good.
                                //this is time critical
                                bResponseOK = true;
                            }

                            // A NAK counts as success only when bNakExpected is true. Otherwise
                            // this thread sleeps 200 ms, which also delays parsing of the rest of
                            // the chunk.
                            if (RxPacket.Type == PacketType.SlaveResponse && RxPacket.Command == MsgRpt.NAK)
                            {
                                if (bNakExpected)
                                    bResponseOK = true;
                                else
                                {
                                    ElroNia.tsLog(1, "WARNING: EAPD, NAK received, Sleep(200) to recover ...");
                                    Thread.Sleep(200);
                                }
                            }
                        }
                        else
                        {
                            // CRCs are not the same - drop this packet, then fire off a packetFault event with the CRCs.
                            packetCountCrcNok++;

                            ElroNia.tsLog(1, "WARNING: EAPD, Bad Packet, " + packetCountCrcNok.ToString() + "/" + (packetCountCrcOk + packetCountCrcNok).ToString());

                            // Handlers receive bad-CRC packets too and must check CRCPassed; Type
                            // and Command are not filled in for these packets.
                            RxPacket.CRCPassed = false;
                            OnProtocolPacketEvent(RxPacket);

                            StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                        }

                        // Any complete packet whose Type reads as SlaveResponse ends the sender's
                        // wait, even if its CRC did not match; bResponseOK alone decides whether
                        // the exchange succeeded.
                        if (RxPacket.Type == PacketType.SlaveResponse)
                            bWaitingForResponse = false;

                        break;

                    default:
                        // error - shouldn't be in any other state
                        StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                        break;
                }
            }
        }

        private void FlushPacketBuffer()
        {
            // All 2048 bytes are zeroed at each STX, so bytes left from a longer earlier packet
            // are never read as part of this one.
            ui16LocalPacketBufferStoreIndex = 0;

            for (int i = 0; i < SIZE_LOCAL_PACKET_BUFFER; i++)
            {
                aui8LocalPacketBuffer[i] = 0x00;
            }
        }

        /// <summary>
        /// When the buffer is full, the index is pinned at 2047, so further bytes overwrite the
        /// last slot rather than run past the array. The byte-sized length keeps normal packets far
        /// below this limit.
        /// </summary>
        private void AddDataToLocalPacketBuffer(byte data)
        {
            aui8LocalPacketBuffer[ui16LocalPacketBufferStoreIndex] = data;

            ui16LocalPacketBufferStoreIndex++;

            if (ui16LocalPacketBufferStoreIndex == SIZE_LOCAL_PACKET_BUFFER)
                ui16LocalPacketBufferStoreIndex = Convert.ToUInt16((SIZE_LOCAL_PACKET_BUFFER - 1));
        }

        public bool SendApplicationPacket(ProtocolPacketTX Packet)
        {
            // The public wrappers only choose the number of tries and the wait per try: 6 × 1000
            // ms by default, variants with 2000 or 10000 ms, and single-try NoRetry forms that
            // also skip the recovery pause and the fault event.
            return SendApplicationPacket(Packet, 6, 1000);
        }

        public bool SendApplicationPacket_2sDelay(ProtocolPacketTX Packet)
        {
            return SendApplicationPacket(Packet, 6, 2000);
        }

        public bool SendApplicationPacket_10sDelay(ProtocolPacketTX Packet)
        {
            return SendApplicationPacket(Packet, 6, 10000);
        }

        public bool SendApplicationPacket_NoRetry(ProtocolPacketTX Packet)
        {
            return SendApplicationPacket(Packet, 1, 1000);
        }

        public bool SendApplicationPacket_NoRetry_2sDelay(ProtocolPacketTX Packet)
        {
            return SendApplicationPacket(Packet, 1, 2000);
        }

        public bool portIsOpen()
        {
            return (portState == PortState.OPENED) ? true : false;
        }

        public void  SendBootloaderPacket_NoRetry_VeryLongWait(byte[] buffer)
        {
            // The bootloader wrappers differ only in how long SendBootloaderPacket_NoRetry waits.
            // With 0 the wait loop never runs, and the call returns right after writing.
            SendBootloaderPacket_NoRetry(buffer, 6000); // 6 seconds for Nend, 3 for Climb
        }

        public void SendBootloaderPacket_NoRetry_LongWait(byte[] buffer)
        {
            SendBootloaderPacket_NoRetry(buffer, 3000);
        }

        public void SendBootloaderPacket_NoRetry_NoWait(byte[] buffer)
        {
            SendBootloaderPacket_NoRetry(buffer, 0);
        }

        /// <summary>
        /// commsRecovery is true while SendApplicationPacket pauses for COMMS_RECOVERY_TIME ms
        /// after a failed exchange; commsRecoveryTimer marks the start of that pause.
        /// </summary>
        bool commsRecovery = false;
        DateTime commsRecoveryTimer = DateTime.Now;
        public const int COMMS_RECOVERY_TIME = 932;

        protected PortState portState = PortState.UNKNOWN;

        /// <summary>
        /// Send a Packet to the Application Section of the Controller.
        /// </summary>
        /// <param name="Packet"></param>
        /// <param name="maxTries"></param>
        /// <param name="delayMs"></param>
        /// <returns></returns>
        private bool SendApplicationPacket(ProtocolPacketTX Packet, int maxTries, long delayMs)
        {
            ElroNia.tsLog(SAP_LOG_LEVEL, "START: SAP delayMs=" + delayMs.ToString());

            if (PortLock == null)
            {
                ElroNia.tsLog(1, "WARNING: SAP, PortLock=null");
                return false;
            }

            // Log Details.
            string SAP_Text_Details = "SAP, msgCode=" + Packet.msgCode.ToString();

            ElroNia.tsLog(SAP_LOG_LEVEL, SAP_Text_Details);

            // Cleared before the loop so that a result left from an earlier exchange is not taken
            // as this one's reply.
            bResponseOK = false;

            if (!Packet.IsSaved)
                throw new InvalidOperationException("The current packet has not been finalized. Call the Finalize() function to calculate the CRC and prepare the packet for transmission.");

            // The previous transfer type is saved here and restored after the loop, whether or not
            // any try succeeded.
            previousRxTransferType = rxTransferType;
            rxTransferType = RxTransferType.CONTROL;

            for (int j = 1; j <= maxTries; j++)
            {
                // set this flag here, will be cleared in ExtractApplicationProtocolData
                bWaitingForResponse = true;

                ElroNia.tsLog(SAP_LOG_LEVEL, "SAP, SAPW() ..., numTries=" + j.ToString() + "/" + maxTries.ToString());
                if (!SendApplicationPacketWorker(Packet))
                {
                    // After a failed write, the UI message queue is pumped and the full delayMs is
                    // waited. The next try follows only while the port is still OPENED and the
                    // mode is still APP.
                    Application.DoEvents();
                    ElroNia.tsLog(1, "WARNING: Failed to write to the commsPort, will sleep(" + delayMs.ToString() + ") ");
                    Thread.Sleep(Convert.ToInt32(delayMs));

                    // After a reset command the device may disconnect, so an extra 100 ms passes
                    // before portState is checked.
                    if (Packet.msgCode == MsgCode.CONTROLLER_RESET)
                    {
                        ElroNia.tsLog(1, "msgCode = CONTROLLER_RESET - wait another 100ms to see if device disconnects");
                        Thread.Sleep(100);
                    }

                    if (Packet.msgCode == MsgCode.CONTROLLER_RESET_OVERRIDE_NO_SENSOR)
                    {
                        ElroNia.tsLog(1, "msgCode = CONTROLLER_RESET_OVERRIDE_NO_SENSOR - wait another 100ms to see if device disconnects");
                        Thread.Sleep(100);
                    }

                    // if USB device disconnecs, break out of retry loop
                    if (portState != PortState.OPENED)
                    {
                        ElroNia.tsLog(1, "WARNING: SAP, break, portState=" + portState.ToString());
                        break;
                    }

                    // if USB device disconnecs, break out of retry loop
                    if (commsPortMode != CommsPortMode.APP)
                    {
                        ElroNia.tsLog(1, "WARNING: SAP, break, commsPortMode=" + commsPortMode.ToString());

                        break;
                    }

                    // try again
                    continue;
                }

                Stopwatch timer = new Stopwatch();
                timer.Start();

                // now wait for a response
                long elapsed = 0;
                // The loop also ends when a parser clears the flag for a NAK or a bad packet. In
                // that case bResponseOK stays false, and the next try sends the packet again.
                while (bWaitingForResponse && elapsed < delayMs)
                {
                    ElroNia.tsLog(SAP_LOG_LEVEL, "SAP, bWFR=" + bWaitingForResponse.ToString() + ", T=" + elapsed.ToString("D3") + "/" + delayMs.ToString("D3") + "ms");
                    Thread.Sleep(shortDelay);
                    elapsed = timer.ElapsedMilliseconds;
                }

                timer.Stop();
                timer = null;

                if (bResponseOK)
                {
                    string msg = "SAP, break, bResponseOK=" + bResponseOK.ToString();

                    if (j > 1)
                    {
                        msg = "WARNING: " + msg + ", numTries>1";
                        ElroNia.tsLog(1, msg);
                    }
                    else
                    {
                        ElroNia.tsLog(SAP_LOG_LEVEL, msg);
                    }

                    break;
                }
            }

            // Both flags are put back after the loop, so the next exchange starts from a known
            // state.
            bWaitingForResponse = false;
            rxTransferType = previousRxTransferType;

            // special processing for CONTROLLER_RESET, failures are OK, can't catch them before it resets the PIC
            // also, don't do this if we set maxTries to 1 (don't care about response)
            if (Packet.msgCode != MsgCode.CONTROLLER_RESET && Packet.msgCode != MsgCode.CONTROLLER_RESET_OVERRIDE_NO_SENSOR && maxTries > 1 && !bResponseOK)
            {
                // After a failed multi-try exchange that was not a reset command, the caller is
                // held until 932 ms have passed, checked against DateTime.Now in 30 ms sleeps,
                // before the failure is reported.
                commsRecovery = true; // block any messages from arriving
                commsRecoveryTimer = DateTime.Now;
                ElroNia.tsLog(1, "WARNING: SAP, commsRecovery=true");

                ElroNia.tsLog(1, "WARNING: SAP, Waiting for commsRecoveryTimer to expire ...");
                TimeSpan ts = DateTime.Now - commsRecoveryTimer;
                while (ts.TotalMilliseconds < COMMS_RECOVERY_TIME)
                {
                    Thread.Sleep(30);
                    ts = DateTime.Now - commsRecoveryTimer;
                }
                commsRecovery = false;
                ElroNia.tsLog(1, "WARNING: SAP, commsRecoveryTimer has expired");

                // inject a fault code
                ProtocolPacketRX protocolPacketRX = new ProtocolPacketRX();
                // Subscribers learn of the failure through a synthetic packet whose message buffer
                // holds only the msgCode byte and whose TxOk is false.
                protocolPacketRX.AddToMessageBuffer((byte)(MsgCode)Packet.msgCode);
                protocolPacketRX.TxOk = false;
                OnProtocolPacketEvent(protocolPacketRX);
            }

            ElroNia.tsLog(SAP_LOG_LEVEL, "END: SAP");

            return bResponseOK;
        }

        /// <summary>
        /// Send a Packet to the Bootloader Section of the Controller.
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="delayMs"></param>
        private void SendBootloaderPacket_NoRetry(byte[] buffer, long delayMs)
        {
            ElroNia.tsLog(3, "START: SBP");

             // Cleared before the null check, so callers see NULL even after the early return.
             bootloaderResponseCode = BootloaderProtocol.Response.NULL;

            if (PortLock == null)
            {
                ElroNia.tsLog(1, "WARNING: SBP, PortLock=null");
                return;
            }

            // The lock covers only the state reset and the write. The wait below runs unlocked, so
            // other users of PortLock such as ClosePort are not blocked during it.
            lock (PortLock)
            {
                // reset the flags/states
                bootloaderResponseCode = BootloaderProtocol.Response.NULL;
                bootloaderResponseData = 0;
                bootloaderVersionFloat = 0;
                bootloaderProcessorIdString = "";
                bootloaderResponseString = "";
                bResponseOK = false;

                // set this flag here, will be cleared in ExtractBootloaderProtocolData
                bWaitingForResponse = true;

                previousRxTransferType = rxTransferType;
                rxTransferType = RxTransferType.CONTROL;

                try
                {
                    string msg = "SBP, SBPW() ...";
                    foreach (byte b in buffer)
                    {
                        msg += " " + b.ToString("X2");
                    }
                    ElroNia.tsLog(3, msg);
                    SendBootloaderPacketWorker(buffer);
                    ElroNia.tsLog(3, "SBP, back from SBPW()");

                }
                catch (Exception ex)
                    {
                    // On a write failure the flags are restored and the exception is rethrown
                    // wrapped, so the wait below is skipped.
                    ElroNia.tsLog(1, "WARNING: SBPW Exception, e=" + ex.ToString());
                    bWaitingForResponse = false;
                    rxTransferType = previousRxTransferType;
                    throw new Exception("SBPW Exception", ex);
                }
            }

            // now wait for a response
            Stopwatch timer = new Stopwatch();
            timer.Start();

            long elapsed = 0;
            // Nothing is returned: callers read the results afterwards through
            // GetBootloaderResponseCode and the other getters, which keep their reset values if no
            // reply arrived in time.
            while (bWaitingForResponse && elapsed < delayMs)
            {
                Thread.Sleep(shortDelay);
                elapsed = timer.ElapsedMilliseconds;
            }

            timer.Stop();
            timer = null;

            bWaitingForResponse = false;
            rxTransferType = previousRxTransferType;

            ElroNia.tsLog(3, "END SBP, bFWR=" + bWaitingForResponse.ToString() + ", bResponseOK=" + bResponseOK.ToString() + ", blRespC=" + bootloaderResponseCode.ToString());
        }

        private struct PacketStructure
        {
            /// <summary>
            /// Size of the data area within each packet - this excludes the STX, Destination, Address,
            /// ETX, and two bytes of CRC.
            /// </summary>
            public const byte SIZE_PACKET_DATA = 0x04;    // 4
            public const byte SIZE_MSGCODE_DATA = 0x01;
            public const byte SIZE_CRC_DATA = 0x02;
        }

        // bootloaderDeviceAttachedEvent delegate:
        protected virtual void cp_OnBootloaderDeviceAttachedEvent()
        {
            // Device attach and removal events go through EventExtensions.Raise with null
            // EventArgs, so subscribers that are Windows Forms controls run on their own UI
            // thread.
            if (cp_bootloaderDeviceAttachedEvent != null)
            {
                EventExtensions.Raise(cp_bootloaderDeviceAttachedEvent, this, null);
            }
        }

        // applicationDeviceAttachedEvent delegate:
        protected virtual void cp_OnApplicationDeviceAttachedEvent()
        {
            if (cp_applicationDeviceAttachedEvent != null)
            {
                EventExtensions.Raise(cp_applicationDeviceAttachedEvent, this, null);
            }
        }

        // deviceRemovedEvent delegate:
        protected virtual void cp_OnApplicationDeviceRemovedEvent()
        {
            if (cp_applicationDeviceRemovedEvent != null)
            {
                EventExtensions.Raise(cp_applicationDeviceRemovedEvent, this, null);
            }
        }
        // bootloaderDeviceRemoved delegate:
        protected virtual void cp_OnBootloaderDeviceRemovedEvent()
        {
            if (cp_bootloaderDeviceRemovedEvent != null)
            {
                EventExtensions.Raise(cp_bootloaderDeviceRemovedEvent, this, null);
                }
         }

        // ProtocolPacketEvent delegate:
        protected virtual void OnProtocolPacketEvent(ProtocolPacketRX e)
        {
            // Unlike the other events, protocol packets are delivered by direct invocation.
            // Handlers therefore run on the thread that called the parser, and parsing waits until
            // they return.
            if (protocolPacketEvent != null)
                protocolPacketEvent(this, e);
        }

        // HbrPacketEvent delegate:
        protected virtual void OnHbrPacketEvent(HbrPacketEventArgs e)
        {
            if (hbrPacketEvent != null)
                EventExtensions.Raise(hbrPacketEvent, this, e);
        }

        // RawPacketEvent delegate:
        protected virtual void OnRawPacketEvent(RawDataPacketEventArgs e)
        {
            if (rawPacketEvent != null)
                EventExtensions.Raise(rawPacketEvent, this, e);
        }
    }

    /// <summary>
    /// Raises an event once for each subscriber. Targets that implement ISynchronizeInvoke, such as
    /// Windows Forms controls, get an asynchronous BeginInvoke whose failures are only logged.
    /// Other subscribers are called synchronously through DynamicInvoke, and a handler's exception
    /// is rethrown wrapped in a new Exception. The return value is the last subscriber's result: an
    /// IAsyncResult in the BeginInvoke case, or null when there are no subscribers.
    /// </summary>
    public static class EventExtensions
    {
        public static object Raise(this MulticastDelegate multicastDelegate, object sender, EventArgs e)
        {
            object retVal = null;
            // The local copy ensures the null check and the invocation list use the same delegate
            // reference.
            MulticastDelegate threadSafeMulticastDelegate = multicastDelegate;
            if (threadSafeMulticastDelegate != null)
            {
                foreach (Delegate d in threadSafeMulticastDelegate.GetInvocationList())
                {
                    var syncer = d.Target as System.ComponentModel.ISynchronizeInvoke;
                    if (syncer != null)
                    {
                        try
                        {
                            retVal = syncer.BeginInvoke(d, new object[] { sender, e });
                        }
                        catch (Exception ex)
                        {
                            ElroNia.tsLog(1, ex.ToString());
                        }
                    }
                    else
                    {
                        try
                        {
                            retVal = d.DynamicInvoke(sender, e);
                        }
                        catch (System.Reflection.TargetInvocationException ex)
                        {

                            throw new Exception("An error occured during an invocation", ex.InnerException);
                        }
                    }
                }
            }
            return retVal;
        }
    }
}
