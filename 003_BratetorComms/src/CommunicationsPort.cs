/*
 * Base class for a controller link that rebuilds received packets, checks them and hands them out
 * through events. It also makes each request wait for its reply. Subclasses supply the connection,
 * the receive thread and the send workers. Received bytes reach ExtractProtocolData or
 * ExtractBootloaderData, which verify a CRC-16 and raise XYPacket, RawPacket, ProtocolPacket or
 * BootloaderPacket. Senders hold PortLock and use the TransmitLock semaphore as a handshake: they
 * take it, send, then block on it a second time until a receive path releases it or a timeout runs
 * out. The parser state and packet buffer persist between calls, so one packet may arrive split
 * across several byte arrays.
 */
namespace Bratetor.Comms
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Bratetor.Comms;
    using Win32Kernel32 = Bratetor.SolriTro.Win32Kernel32;

    public abstract class CommunicationsPort
    {
        /// <summary>
        /// Holds the packet being reassembled: index 0 is the length byte, followed by type,
        /// command, message data and the two CRC bytes. The buffer is 0x800 bytes, but a byte-sized
        /// length keeps each packet within 255.
        /// </summary>
        protected byte[] aui8LocalPacketBuffer = new byte[SIZE_LOCAL_PACKET_BUFFER];
        private const byte CHAR_ETX = 3;
        private const byte CHAR_STX = 2;
        protected CommsState CurrentCommsState;
        public CommsPortMode CurrentMode;
        protected const short SIZE_LOCAL_PACKET_BUFFER = 0x800;
        public CommsPortCableStatus CableStatus;
        protected int hConnEvent;
        protected Thread commsThread;
        public CommsPortConnectionStatus ConnectionStatus;
        public CommsType CommsPortType;
        public short ProductId;
        public string uniqueCPU_Id = "";                // the controller's unique processor ID, from its versions report
        public delegate void BootloaderPacketEvent(object sender, byte[] Data);
        protected string BootloaderResponseString = "";
        protected object PortLock = new object();
        protected bool TerminateCommsThreads;
        /// <summary>
        /// Initial count 1, maximum 1. A sender takes it, sends, then waits on it again. A receive
        /// path's Release lets that second wait return, and the sender's own Release then restores
        /// the count to 1.
        /// </summary>
        protected Semaphore TransmitLock = new Semaphore(1, 1);

        /// <summary>
        /// States of the receive parser in ExtractProtocolData. WaitingForSTX is the default and is
        /// also where every finished, rejected or failed packet returns.
        /// </summary>
        protected enum COMMS_STREAM_STATE
        {
            WaitingForSTX,
            ReadingPacketLength,
            WaitingForETX
        }

        protected enum CommPortEventData
        {
            PORT_CLOSE = 0x100,
            PORT_OPEN = 0x101
        }

        public enum CommsPortCableStatus
        {
            Unknown,
            Detached,
            Attached
        }

        public enum CommsPortConnectionStatus
        {
            Unknown,
            Connected,
            Disconnected
        }

        public enum CommsPortMode
        {
            Disconnected,
            Bootloader,
            Application
        }

        protected enum CommsState
        {
            XY,
            RAW,
            PROTOCOL
        }

        public enum CommsType
        {
            USB,
            Serial
        }

        /// <summary>
        /// Packet being filled; it is replaced on each STX and is null until the first STX arrives.
        /// </summary>
        private ProtocolPacketRX RxPacket;

        /// <summary>
        /// Total packet length as sent, counting the length byte itself and the two CRC bytes but
        /// not STX or ETX.
        /// </summary>
        protected byte ui8PacketLength;

        protected ushort ui16LocalPacketBufferStoreIndex;

        protected ushort ui16LocalPacketBufferReadIndex;

        protected COMMS_STREAM_STATE StreamState;

        /// <summary>
        /// Cleared by each sender before transmitting and set by a receive path when an accepted
        /// reply arrives.
        /// </summary>
        protected bool ResponseOK;

        protected byte BootloaderResponseCode;

        protected byte BootloaderResponseData;

        /// <summary>
        /// Milliseconds between the two latest XY, raw or protocol events, as measured by
        /// RunResponseTimer.
        /// </summary>
        public uint ResponseTimer;

        private Stopwatch ResponseStopwatch = new Stopwatch();

        protected CommunicationsPort()
        {
        }

        public abstract CommsPortMode Connect();

        protected abstract void CommsThread();
        /// <summary>
        /// Sets TerminateCommsThreads and closes the connection event handle when one is open; it
        /// does not wait for commsThread to finish.
        /// </summary>
        public void Dispose()
        {
            this.TerminateCommsThreads = true;
            if (this.hConnEvent != 0)
            {
                Win32Kernel32.CloseHandle(this.hConnEvent);
            }
        }

        public byte GetBootloaderResponseCode()
        {
            return BootloaderResponseCode;
        }

        public byte GetBootloaderResponseData()
        {
            return BootloaderResponseData;
        }

        public string GetBootloaderResponseString()
        {
            return this.BootloaderResponseString;
        }

        public abstract bool Disconnect();
        /// <summary>
        /// Raises BootloaderPacket with the raw bytes first, then takes data[0] as the response
        /// code, so data needs at least one byte and two for code 79. Codes 1 to 8, 79 and 170 are
        /// accepted. For code 79, data[1] becomes the response data and the following bytes up to a
        /// 0 become the string: {79, 5, 'A', 'B', 0, 'C'} gives data 5 and "AB". An accepted code
        /// sets ResponseOK and wakes the waiting sender.
        /// </summary>
        protected void ExtractBootloaderData(byte[] data)
        {
            if (this.BootloaderPacketIsHandled())
            {
                this.OnBootloaderPacketEvent(data);
            }
            this.BootloaderResponseCode = data[0];
            switch (this.BootloaderResponseCode)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 170:
                case 79:
                    if (this.BootloaderResponseCode == 79)
                    {
                        this.BootloaderResponseString = "";
                        this.BootloaderResponseData = data[1];
                        for (int i = 2; i < data.Length; i++)
                        {
                            if (data[i] == 0)
                            {
                                break;
                            }
                            this.BootloaderResponseString = this.BootloaderResponseString + ((char)data[i]);
                        }
                    }
                    this.ResponseOK = true;
                    try
                    {
                        this.TransmitLock.Release();
                    }
                    catch (SemaphoreFullException)
                    {
                    }
                    // Returning here keeps the failure line below for unlisted codes only; those
                    // leave TransmitLock unreleased, so a waiting SendBootloaderPacket is not
                    // woken early.
                    return;
            }
            this.ResponseOK = false;
        }

        /// <summary>
        /// Byte-by-byte state machine that finds STX (2), reads the length byte, and collects bytes
        /// until the buffer holds that many. It then expects ETX (3) and checks the CRC. A verified
        /// packet is sent by command to touch decoding, to RawPacket, or to ProtocolPacket, and
        /// only the last case releases a waiting sender.
        /// </summary>
        protected void ExtractProtocolData(byte[] data)
        {
            // Counts the length byte, which both the 5-byte minimum and the message data length
            // include.
            int numFrameBytes = 1;
            byte readBuffer;

            foreach (var t in data)
            {
                switch (this.StreamState)
                {
                    case COMMS_STREAM_STATE.WaitingForSTX:
                        // Any byte before STX is discarded.
                        if (t == 2)
                        {
                            this.FlushPacketBuffer();
                            this.StreamState = COMMS_STREAM_STATE.ReadingPacketLength;
                            this.RxPacket = new ProtocolPacketRX();
                        }
                        break;

                    case COMMS_STREAM_STATE.ReadingPacketLength:
                        readBuffer = t;
                        this.ui8PacketLength = readBuffer;
                        this.AddDataToLocalPacketBuffer(readBuffer);
                        this.StreamState = COMMS_STREAM_STATE.WaitingForETX;
                        break;

                    case COMMS_STREAM_STATE.WaitingForETX:
                        readBuffer = t;
                        // The store index already includes the length byte, so bytes are taken
                        // until the buffer holds ui8PacketLength of them. The next byte is the one
                        // tested as ETX.
                        if (this.ui16LocalPacketBufferStoreIndex < this.ui8PacketLength)
                        {
                            this.AddDataToLocalPacketBuffer(readBuffer);
                        }
                        else
                        {
                            // A missing ETX or a length below 5 drops the packet silently, without
                            // raising any event.
                            if (readBuffer == 3 && this.ui8PacketLength >= PacketStructure.SIZE_PACKET_DATA + numFrameBytes)
                            {
                                // The CRC covers the length byte, type, command and data. For
                                // length 11 that is buffer indices 0 to 8, and the CRC sits at 9
                                // and 10.
                                ushort calculatedCRC = this.GetCRC(ref this.aui8LocalPacketBuffer, (byte)(this.ui8PacketLength - 2));
                                ushort packetCRC = 0;
                                if (this.ui8PacketLength > 1)
                                {
                                    // The CRC is stored low byte first.
                                    packetCRC = (ushort)((this.aui8LocalPacketBuffer[this.ui8PacketLength - 1] << 8) | this.aui8LocalPacketBuffer[this.ui8PacketLength - 2]);
                                }
                                if (calculatedCRC == packetCRC)
                                {
                                    this.RxPacket.CRCPassed = true;
                                    this.RxPacket.Type = (PacketType)this.aui8LocalPacketBuffer[1];
                                    this.RxPacket.Command = (MsgRpt)this.aui8LocalPacketBuffer[2];
                                    // Length minus the length byte, type, command and two CRC
                                    // bytes; a length of 11 gives 6 data bytes starting at index
                                    // 3.
                                    this.RxPacket.MessageDataLength = (byte)((this.ui8PacketLength - 4) - numFrameBytes);
                                    for (int j = 0; j < this.RxPacket.MessageDataLength; j++)
                                    {
                                        this.RxPacket.AddToMessageBuffer(this.aui8LocalPacketBuffer[3 + j]);
                                    }
                                    this.StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                                    switch (this.RxPacket.Command)
                                    {
                                        case MsgRpt.TouchData:
                                        case MsgRpt.SingleTouchData:
                                
                                            // Touch reports are decoded from the first six bytes
                                            // read with GetByte, whatever MessageDataLength is.
                                            byte[] bytes = new byte[6];


                                            for (int i = 0; i < bytes.Length; i++)
                                            {
                                                bytes[i] = RxPacket.GetByte();
                                            }

                                            this.ExtractTouchPointData(bytes);

                                            break;

                                        case MsgRpt.RawData:
                                        case MsgRpt.SingleRawData:
                                        case MsgRpt.ScannedData:
                                        case MsgRpt.TestData:
                                        case MsgRpt.MaxMeanStandDevData:
                                            {
                                                // These reports go only to RawPacket. They touch
                                                // neither ResponseOK nor TransmitLock, so they never
                                                // end a sender's wait.
                                                byte[] bytes2 = new byte[(int)this.RxPacket.MessageDataLength];
                                                int j = 0;
                                                for (j = 0; j < bytes2.Length; j++)
                                                {
                                                    bytes2[j] = this.RxPacket.GetByte();
                                                }
                                                if (this.RawPacketEventIsHandled())
                                                {
                                                    RawDataPacketEventArgs e = new RawDataPacketEventArgs();
                                                    e.DataBuffer = bytes2;
                                                    this.OnRawPacketEvent(e);
                                                }

                                                break;
                                            }
                                        default:

                                            if (this.ProtocolPacketEventIsHandled())
                                            {
                                                this.OnProtocolPacketEvent(this.RxPacket);

                                            }

                                            // A NotAcknowledge reply still releases the sender but
                                            // leaves ResponseOK false.
                                            if (this.RxPacket.Command != MsgRpt.NotAcknowledge)
                                            {
                                                this.ResponseOK = true;
                                            }
                                            // This release wakes a sender blocked in its second
                                            // WaitOne. A full-semaphore exception is swallowed,
                                            // as in the bootloader path.
                                            try
                                            {
                                                this.TransmitLock.Release();
                                            }
                                            catch (SemaphoreFullException)
                                            {
                                            }
                                            break;
                                    }

                                }
                                else
                                {
                                    // A CRC failure is still passed to ProtocolPacket listeners,
                                    // with CRCPassed false, but it wakes no waiting sender.
                                    this.RxPacket.CRCPassed = false;
                                    if (this.ProtocolPacketEventIsHandled())
                                    {
                                        this.OnProtocolPacketEvent(this.RxPacket);
                                    }
                                    this.StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                                }
                            }
                            else
                            {
                                this.StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                            }
                        }
                        break;

                    default :
                        this.StreamState = COMMS_STREAM_STATE.WaitingForSTX;
                        break;

                }
                
            }
        }


        /// <summary>
        /// Clears the whole 2048-byte buffer so no byte of an earlier packet remains.
        /// </summary>
        private void FlushPacketBuffer()
        {
            this.ui16LocalPacketBufferStoreIndex = 0;
            this.ui16LocalPacketBufferReadIndex = 0;
            for (int i = 0; i < SIZE_LOCAL_PACKET_BUFFER; i++)
            {
                this.aui8LocalPacketBuffer[i] = 0;
            }
        }

        /// <summary>
        /// Once past the last slot, the index is held at 2047, so further bytes overwrite the final
        /// slot instead of throwing.
        /// </summary>
        private void AddDataToLocalPacketBuffer(byte data)
        {
            this.aui8LocalPacketBuffer[this.ui16LocalPacketBufferStoreIndex] = data;
            this.ui16LocalPacketBufferStoreIndex = (ushort)(this.ui16LocalPacketBufferStoreIndex + 1);
            if (this.ui16LocalPacketBufferStoreIndex == SIZE_LOCAL_PACKET_BUFFER)
            {
                this.ui16LocalPacketBufferStoreIndex = Convert.ToUInt16((int)(SIZE_LOCAL_PACKET_BUFFER - 1));
            }
        }

        /// <summary>
        /// Decodes six bytes per ProductId, with coordinates little-endian. For product 5, X comes
        /// from bytes 1 and 2, so 0x34, 0x12 gives 0x1234. Touched needs the low three bits of byte
        /// 0, and the ghost value is byte 0 shifted right by 3. Product 6 uses bytes 2 to 5 for X
        /// and Y, byte 1 for the contact ID, and the low two bits for touched.
        /// </summary>
        protected void ExtractTouchPointData(byte[] data)
        {
            XYEventArgs e = new XYEventArgs();
            switch (this.ProductId)
            {
                case 0x0005:
                    e.TouchPoint.ContactID = data[5];
                    if ((data[0] & 0x07) == 0x07)
                    {
                        e.TouchPoint.IsTouched = true;
                    }
                    else
                    {
                        e.TouchPoint.IsTouched = false;
                    }
                    e.TouchPoint.IsGhost = (byte)(data[0] >> 3);
                    e.TouchPoint.X = (ushort)((data[2] << 8) | data[1]);
                    e.TouchPoint.Y = (ushort)((data[4] << 8) | data[3]);
                    break;

                case 0x0006:
                    e.TouchPoint.ContactID = data[1];
                    if ((data[0] & 0x03) == 0x03)
                    {
                        e.TouchPoint.IsTouched = true;
                    }
                    else
                    {
                        e.TouchPoint.IsTouched = false;
                    }
                    e.TouchPoint.IsGhost = 0;
                    e.TouchPoint.X = (ushort)((data[3] << 8) | data[2]);
                    e.TouchPoint.Y = (ushort)((data[5] << 8) | data[4]);
                    break;
            }

            // Any other ProductId leaves TouchPoint at its defaults, but the event is still
            // raised.
            if (this.XYPacketEventIsHandled())
            {
                this.OnXYPacketEvent(e);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException unless the packet is saved. Otherwise sends it under
        /// PortLock, waits up to 2000 ms for a reply, and returns the worker's result rather than
        /// ResponseOK.
        /// </summary>
        public bool SendProtocolPacket(ProtocolPacketTX Packet)
        {
            bool sent = false;
            if (Packet.IsSaved)
            {
                // Up to six attempts, repeated only while the worker reports a failed send; a
                // missing or refused reply causes no retry.
                for (int i = 0; i < 6 && !sent; i++)
                {
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(this.PortLock, ref lockTaken);

                        this.TransmitLock.WaitOne();
                        this.ResponseOK = false;
                        sent = this.SendProtocolPacketWorker(Packet);
                        // Returns when a receive path releases the semaphore or after 2000 ms; the
                        // Release that follows brings the count back to 1 either way.
                        this.TransmitLock.WaitOne(2000);
                        this.TransmitLock.Release();
                    }
                    finally
                    {
                        if (lockTaken) Monitor.Exit(this.PortLock);
                    }
                }

                return(sent);
            }
            throw new InvalidOperationException("The current packet has not been finalized. Call the Finalize() function to calculate the CRC and prepare the packet for transmission.");
        }

        /// <summary>
        /// Same handshake with a 5000 ms wait. Returns the bootloader response code when ResponseOK
        /// was set, otherwise 0.
        /// </summary>
        public byte SendBootloaderPacket(byte[] Data)
        {
            bool lockTaken = false;
            bool success;
            try
            {
                Monitor.Enter(this.PortLock, ref lockTaken);

                this.TransmitLock.WaitOne();
                this.ResponseOK = false;
              
                this.SendBootloaderPacketWorker(Data);
                this.TransmitLock.WaitOne(5000);
                this.TransmitLock.Release();

                success = this.ResponseOK;                
            }
            finally
            {
                if (lockTaken) Monitor.Exit(this.PortLock);
            }

            if (success)
            {
                return this.BootloaderResponseCode;
            }
            
            return 0;
        }

        /// <summary>
        /// Takes neither PortLock nor TransmitLock, so it waits for no reply and may interleave
        /// with a locked exchange. Throws UnauthorizedAccessException if the packet is not saved.
        /// </summary>
        internal bool SendProtocolPacketWithoutWaiting(ProtocolPacketTX Packet)
        {
            if (Packet.IsSaved)
            {
                return this.SendProtocolPacketWorker(Packet);
            }
            throw new UnauthorizedAccessException("The current packet has not been finalized. Call the SAVE function to calculate the CRC and prepare the packet for transmission.");
        }

        protected abstract bool SendProtocolPacketWorker(ProtocolPacketTX Packet);
        protected abstract bool SendBootloaderPacketWorker(byte[] Buffer);
        public abstract bool SetCurrentMode(CommsPortMode Mode);
        /// <summary>
        /// CRC-16 with polynomial 0x1021, initial value 0, MSB first, and no reflection or final
        /// XOR (the XMODEM variant), over the first Size bytes.
        /// </summary>
        private ushort GetCRC(ref byte[] buffer, byte Size)
        {
            ushort result = 0;
            // Returns 0 when Size is not below buffer.Length; with the 2048-byte buffer and a
            // byte-sized Size, this cannot happen in ExtractProtocolData.
            if (Size < buffer.Length)
            {
                byte i = 0;
                while (i < Size)
                {
                    result ^= (ushort)(buffer[i] << 8);
                    for (byte j = 0; j < 8; j = (byte)(j + 1))
                    {
                        if ((result & 0x8000) != 0)
                        {
                            result = (ushort)((result << 1) ^ 0x1021);
                        }
                        else
                        {
                            result = (ushort)(result << 1);
                        }
                    }
                    i = (byte)(i + 1);
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the milliseconds since the previous call in ResponseTimer and restarts timing;
        /// the first call stores 0.
        /// </summary>
        private void RunResponseTimer()
        {
            this.ResponseStopwatch.Stop();
            this.ResponseTimer = (uint)this.ResponseStopwatch.ElapsedMilliseconds;
            this.ResponseStopwatch.Reset();
            this.ResponseStopwatch.Start();
        }

        public event XYPacketEvent XYPacket;
        protected bool XYPacketEventIsHandled()
        {
            if (this.XYPacket != null)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnXYPacketEvent(XYEventArgs e)
        {
            this.RunResponseTimer();
            EventExtensions.Raise(this.XYPacket, this, e);
        }

        public event RawPacketEvent RawPacket;
        protected bool RawPacketEventIsHandled()
        {
            if (this.RawPacket != null)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnRawPacketEvent(RawDataPacketEventArgs e)
        {
            this.RunResponseTimer();
            EventExtensions.Raise(this.RawPacket, this, e);
        }

        public event ProtocolPacketEvent ProtocolPacket;
        protected bool ProtocolPacketEventIsHandled()
        {
            if (this.ProtocolPacket != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Invokes the delegate directly, so callers check ProtocolPacketEventIsHandled first.
        /// </summary>
        protected virtual void OnProtocolPacketEvent(ProtocolPacketRX e)
        {
            this.RunResponseTimer();
            this.ProtocolPacket(this, e);
        }
        public event BootloaderPacketEvent BootloaderPacket;
        protected bool BootloaderPacketIsHandled()
        {
            if (this.BootloaderPacket != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called only after BootloaderPacketIsHandled. Unlike the protocol, XY and raw raisers, it
        /// leaves ResponseTimer unchanged.
        /// </summary>
        protected virtual void OnBootloaderPacketEvent(byte[] Data)
        {
            this.BootloaderPacket(this, Data);
        }

        public event PortAttachedEvent PortAttached;
        protected bool PortAttachedEventIsHandled()
        {
            if (this.PortAttached != null)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnPortAttachedEvent()
        {
            EventExtensions.Raise(this.PortAttached, this, null);
        }

        public event PortDetachedEvent PortDetached;
        protected bool PortDetachedEventIsHandled()
        {
            if (this.PortDetached != null)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnPortDetachedEvent()
        {
            EventExtensions.Raise(this.PortDetached, this, null);
        }

        /// <summary>
        /// SIZE_PACKET_DATA plus the length byte gives the 5-byte minimum checked in
        /// ExtractProtocolData: a packet with type, command and CRC but no message data.
        /// </summary>
        protected struct PacketStructure
        {
            public const byte SIZE_PACKET_DATA = 4;
            public const byte SIZE_MSGCODE_DATA = 1;
            public const byte SIZE_CRC_DATA = 2;
        }

        public delegate void PortAttachedEvent(object sender, EventArgs e);

        public delegate void PortDetachedEvent(object sender, EventArgs e);

        public delegate void ProtocolPacketEvent(object sender, ProtocolPacketRX e);

        public delegate void RawPacketEvent(object sender, RawDataPacketEventArgs e);

        public delegate void XYPacketEvent(object sender, XYEventArgs e);
    }
}
