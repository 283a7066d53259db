/*
 * Reads touch reports from a serial touch controller, decodes them into a shared dictionary of
 * active contacts, and can send configuration messages back. Connect starts a background thread
 * and opens the port. The port's DataReceived event appends raw bytes to frameBuffer, and the
 * thread drains whole messages from it every 10 ms under commsThreadLock, using the decoder chosen
 * by stringSerialControllerType. Decoded positions are scaled from the controller's 4096-unit
 * range to the size set through ClientWidth and ClientHeight, and Program.SerialTouchTest is told
 * when a contact is pressed or lifted. A timestamped log is buffered in memory and appended to the
 * log file about once a second.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.IO.Ports;

namespace MTScratchPad
{
    public static class CommsWorker
    {
        // log
        private static string logFileName = "CyvaVia.log";
        /// <summary>
        /// Buffered log text; it stays null until the first tsLog call, which creates it and
        /// deletes any previous log file.
        /// </summary>
        private static StringBuilder sb = null;
        /// <summary>
        /// Time of the last flush; tsLog flushes once a second or more has passed since then.
        /// </summary>
        private static DateTime fileWriteTime = DateTime.Now;
        /// <summary>
        /// Serialises sb and the file writes between the calling thread and the comms thread, which
        /// both log.
        /// </summary>
        private static readonly object logLock = new object();

        // serial
        public static string stringSerialComPort = "";
        /// <summary>
        /// Selects the decoder in CommsThread_SERIAL; only "ZXY100" and "ZXY500" are handled, and
        /// any other value makes the comms thread throw.
        /// </summary>
        public static string stringSerialControllerType = "";
        /// <summary>
        /// Read only when Connect creates the port, so a change takes effect on the next connect.
        /// </summary>
        public static int intSerialBaudRate = 115200;
        private static SerialPort serialPort = null;
        const byte CHAR_STX = 0x02;
        const byte CHAR_ETX = 0x03;
        const byte SLAVE_BROADCAST = 104;//0x68;
        /// <summary>
        /// Whole ZXY500 message as held in frameBuffer: STX, 68 packet bytes, ETX. The comms thread
        /// waits until this many bytes are buffered before decoding.
        /// </summary>
        const byte ZXY500_SERIAL_TOUCH_DATA_MESSAGE_LENGTH = 70; //don't count the STX and ETX bytes
        /// <summary>
        /// The first packet byte must equal this length for the packet to be accepted.
        /// </summary>
        const byte ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH = ZXY500_SERIAL_TOUCH_DATA_MESSAGE_LENGTH - 2;
        const byte ZXY500_REPORT_ID = 1;
        const byte ZXY100_TOUCH_DATA_MESSAGE_REPORT_CODE = 0x3f;
        /// <summary>
        /// A ZXY100 message is STX, 11 packet bytes, ETX.
        /// </summary>
        const byte ZXY100_SERIAL_TOUCH_DATA_MESSAGE_LENGTH = 13; //don't count the STX and ETX bytes
        const byte ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH = ZXY100_SERIAL_TOUCH_DATA_MESSAGE_LENGTH - 2;
        /// <summary>
        /// Compared against the low two bits of a ZXY500 record's flag byte; any other value is
        /// treated as lifted.
        /// </summary>
        const byte TOUCH_FLAG_TOUCHED = 0x03;
        const byte TOUCH_FLAG_LIFT_OFF = 0x00;
        /// <summary>
        /// Compared against the low three bits of the ZXY100 flag byte; any other value is treated
        /// as lifted.
        /// </summary>
        const byte ZXY100_TOUCH_FLAG_TOUCHED = 0x07;
        const byte ZXY100_TOUCH_FLAG_LIFT_OFF = 0x04;

        // usb
        public static CommsProtocol.ProductId connectedPid = CommsProtocol.ProductId.NULL;

        private static Thread commsThread;
        /// <summary>
        /// Polled by CommsThread_SERIAL on each loop; setting it ends the thread after the current
        /// sleep and decoding pass.
        /// </summary>
        private static bool bAbortCommsThread = false;
        /// <summary>
        /// Guards frameBuffer between the DataReceived handler and the comms thread; the decoders
        /// change TouchDictionary only while the comms thread holds it. It is public, so code
        /// outside the class can take the same lock.
        /// </summary>
        public static object commsThreadLock = new object();
        /// <summary>
        /// Active contacts keyed by contact ID: an entry is added on the first touched report for
        /// an ID and removed on its lift-off report.
        /// </summary>
        public static Dictionary<byte, TouchReport> TouchDictionary = new Dictionary<byte, TouchReport>();

        /// <summary>
        /// Counts packets that passed every check; ZXY500 packets reporting zero touches are not
        /// counted.
        /// </summary>
        public static uint ui32NumTouchPackets = 0;

        /// <summary>
        /// Controller coordinates span 0..4096; xScale and yScale map them onto the client size.
        /// </summary>
        private const float NUM_VIRTUAL_PIXELS_X = 4096.0f;
        private const float NUM_VIRTUAL_PIXELS_Y = 4096.0f;

        private static float xScale = 1.0f;
        private static float yScale = 1.0f;

        public enum CommsType {UNKNOWN, USB, SERIAL};
        public static CommsType eCommsType = CommsType.UNKNOWN;

        /// <summary>
        /// Setting the width stores the ratio, e.g. 1024 gives xScale 0.25, so a raw X of 2048 is
        /// reported as 512. Reading returns xScale * 4096, which is the last width set, or 4096 if
        /// none was.
        /// </summary>
        public static float ClientWidth
        {
            get
            {
                return (xScale * NUM_VIRTUAL_PIXELS_X);
            }
            set
            {
                xScale = value / NUM_VIRTUAL_PIXELS_X;
            }
        }

        /// <summary>
        /// Works like ClientWidth, for the Y axis.
        /// </summary>
        public static float ClientHeight
        {
            get
            {
                return (yScale * NUM_VIRTUAL_PIXELS_Y);
            }
            set
            {
                yScale = value / NUM_VIRTUAL_PIXELS_Y;
            }
        }
        /// <summary>
        /// When true, each decoded touch carries two more pressure bytes after its position, and
        /// ZXY500 packets hold at most 7 touches instead of 10.
        /// </summary>
        public static bool bPressureSensingEnabled = false;


        /// <summary>
        /// Starts the comms thread before opening the port. If creating or opening the port throws,
        /// the thread is told to stop and the exception is passed to the caller; otherwise it
        /// returns true.
        /// </summary>
        public static bool Connect()
        {
            tsLog("Connect()");

            // start the comms thread
            tsLog("DEBUG: Start commsThread ...");
            bAbortCommsThread = false;
            commsThread = new Thread(CommsThread_SERIAL);
            commsThread.Start();
            tsLog("DEBUG: Waiting for commsThread to start ...");
            while (!commsThread.IsAlive) { Thread.Sleep(10); }
            tsLog("DEBUG: Done");

            // serial
            try
            {
                serialPort = new SerialPort(stringSerialComPort, intSerialBaudRate, Parity.None, 8, StopBits.One);
                serialPort.Open();
            }
            catch
            {
                bAbortCommsThread = true;
                throw;
            }
            // DataReceived is raised on a secondary thread, so readSerialPort shares frameBuffer
            // with the comms thread only through commsThreadLock.
            serialPort.DataReceived += new SerialDataReceivedEventHandler(DataReceivedHandler);

            tsLog("DEBUG: Waiting for serialPort to open ...");
            while (!serialPort.IsOpen) { Thread.Sleep(10); }
            tsLog("DEBUG: Done");


            tsLog("Connected to SERIAL controller");
            // vSendMessage writes only when this is SERIAL, so messages sent before a successful
            // Connect are built but not sent.
            eCommsType = CommsType.SERIAL;

            bool ret = true;
            // flushLog needs sb to exist; the tsLog calls above have created it.
            flushLog();
            return ret;
        }


        /// <summary>
        /// Stops the comms thread and waits for it to exit before closing the port, so no decoding
        /// runs against a closed port. numBadPackets is the count of rejected messages since start.
        /// </summary>
        public static void Disconnect()
        {
            tsLog("Disconnect(), numBadPackets=" + numBadPackets);
            flushLog();

            bAbortCommsThread = true;
            if (commsThread != null)
            {
                while(commsThread.IsAlive)
                {
                    Thread.Sleep(20);
                }
                commsThread = null;
            }

            if (serialPort != null)
            {
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
        }

        /// <summary>
        /// Sends a SET_CONFIG_PARAM message of three bytes: the parameter ID, then the value low
        /// byte first. For example, 0x1234 becomes [Id, 0x34, 0x12].
        /// </summary>
        public static void vSetConfigParam(CommsProtocol.ConfigParam Id, ushort value)
        {
            byte[] msgData = new byte[3];
            msgData[0] = (byte)Id;
            msgData[1] = (byte)((value >> 0) & 0xFF);
            msgData[2] = (byte)((value >> 8) & 0xFF);

            vSendMessage(CommsProtocol.MessageCode.SET_CONFIG_PARAM, msgData);
        }

        /// <summary>
        /// Builds a ProtocolPacketTX from the code and the data bytes in order; null data sends the
        /// code alone. Only the serial transport writes the frame.
        /// </summary>
        public static void vSendMessage(CommsProtocol.MessageCode msgCode, byte[] msgData)
        {
            // create a packet using the message code
            ProtocolPacketTX packet = new ProtocolPacketTX(msgCode);

            // add message data to the packet
            if (msgData != null)
            {
                foreach (byte msgByte in msgData)
                {
                    packet.AddByte(msgByte);
                }
            }
            // finalize it (adds crc, start and end flags
            packet.FinalizePacket();

            // send the packet over the active communication method
            if (eCommsType == CommsType.SERIAL)
            {
                serialPort.Write(packet.FrameBuffer, 0, (int)packet.frameLength);
            }
        }

        /// <summary>
        /// CRC-16 over the first Size bytes, using polynomial 0x1021, a zero initial value and most
        /// significant bit first. If Size is not smaller than the buffer length, the result is 0.
        /// Callers pass Length - 2 so the two received CRC bytes are left out.
        /// </summary>
        static ushort ui16GetCRC(ref byte[] buffer, byte Size)
        {
            ushort crc = 0;
            if (Size < buffer.Length)
            {
                for (byte index = 0; index < Size; index++)
                {
                    crc ^= (ushort)((buffer[index]) << 8);
                    for (byte index2 = 0; index2 < 8; index2++)
                    {
                        if ((crc & (ushort)1 << 15) != 0)
                        {
                            crc = (ushort)((crc << 1) ^ 0x1021);
                        }
                        else
                        {
                            crc <<= 1;
                        }
                    }
                }
            }
            return crc;
        }
        /// <summary>
        /// Raw received bytes in arrival order; readSerialPort appends to it and the decoders
        /// consume from the front, both under commsThreadLock.
        /// </summary>
        static List<byte> frameBuffer = new List<byte>();

        /// <summary>
        /// Counts rejected messages, including each non-STX byte skipped while resynchronising.
        /// </summary>
        static int numBadPackets = 0;

        /// <summary>
        /// Removes and returns the oldest buffered byte, or 0 when the buffer is empty.
        /// </summary>
        private static byte getByteFromFrameBuffer()
        {
            byte returnVal = 0;

            if (frameBuffer.Count > 0)
            {
                returnVal = frameBuffer[0];
                frameBuffer.RemoveAt(0);
            }

            return returnVal;
        }

        private static void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            readSerialPort();
        }

        /// <summary>
        /// Copies every byte currently available into frameBuffer; the port read happens outside
        /// the lock, so the lock is held only for the append.
        /// </summary>
        private static void readSerialPort()
        {
            if (serialPort.IsOpen)
            {
                int bytesWaitingToBeRead = serialPort.BytesToRead;
                if (bytesWaitingToBeRead > 0)
                {
                    byte[] buffer = new byte[bytesWaitingToBeRead];
                    serialPort.Read(buffer, 0, bytesWaitingToBeRead);
                    lock (commsThreadLock)
                    {
                        for (int i = 0; i < bytesWaitingToBeRead; i++)
                        {
                            frameBuffer.Add(buffer[i]);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Every 10 ms, decodes as many complete messages as are buffered. Each decoder call
        /// consumes either one non-STX byte or a full message, so the inner loop always ends.
        /// </summary>
        private static void CommsThread_SERIAL()
        {
            tsLog("START CommsThread_SERIAL");

            while (!bAbortCommsThread)
            {
                Thread.Sleep(10);
                lock (commsThreadLock)
                {
                    switch (stringSerialControllerType)
                    {
                        case "ZXY100":
                            while (frameBuffer.Count >= ZXY100_SERIAL_TOUCH_DATA_MESSAGE_LENGTH) { ExtractTouches_SERIAL_ZXY100(); }
                            break;
                        case "ZXY500":
                            while (frameBuffer.Count >= ZXY500_SERIAL_TOUCH_DATA_MESSAGE_LENGTH) { ExtractTouches_SERIAL_ZXY500(); }
                            break;
                        default:
                            // Thrown on the comms thread, so it does not reach Connect's caller.
                            throw new Exception("SERIAL comms not configured correctly");
                    }
                }
            }

            tsLog("END CommsThread_SERIAL");
            flushLog();
        }


        /// <summary>
        /// Decodes one ZXY100 message from the front of frameBuffer and returns true if it was
        /// rejected. A non-STX first byte is dropped on its own, so the next call tries to sync at
        /// the following byte. After an STX, the full 13 bytes are consumed whatever their content.
        /// </summary>
        private static bool ExtractTouches_SERIAL_ZXY100()
        {
            string syncFault = "";

            byte stx = getByteFromFrameBuffer();

            if (stx == CHAR_STX)
            {
                // Packet layout: [0] length 11, [1] broadcast address 104, [2] report code 0x3f,
                // [3] flags, [4..5] X and [6..7] Y (low byte first), [8] contact ID, [9..10] CRC.
                const byte ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH = (ZXY100_SERIAL_TOUCH_DATA_MESSAGE_LENGTH - 2); //2 bytes less than the overall message (subtract SOT and EOT)
                byte[] pBuffer = new byte[ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH];

                for (int index = 0; index < ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH; index++)
                {
                    pBuffer[index] = getByteFromFrameBuffer();
                }

                byte etx = getByteFromFrameBuffer();

                if (etx != CHAR_ETX)
                {
                    syncFault = "ETX";
                }

                // Each failed check overwrites syncFault, so the log names only the last check
                // that failed.
                if (pBuffer[0] != ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH)
                {
                    syncFault = "pB[0]=" + pBuffer[0] + " rather than " + ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH;
                }

                if (pBuffer[1] != SLAVE_BROADCAST)
                {
                    syncFault = "pB[1]=" + pBuffer[1] + " rather than " + SLAVE_BROADCAST;
                }

                if (pBuffer[2] != ZXY100_TOUCH_DATA_MESSAGE_REPORT_CODE)
                {
                    syncFault = "pB[2]=" + pBuffer[2] + " rather than " + ZXY100_TOUCH_DATA_MESSAGE_REPORT_CODE;
                }

                // The CRC is stored low byte first in the last two packet bytes.
                UInt16 receivedCrc = (UInt16)((pBuffer[ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH - 1] * 0x100) + pBuffer[ZXY100_SERIAL_TOUCH_DATA_PACKET_LENGTH - 2]);
                UInt16 calcCrc = ui16GetCRC(ref pBuffer, (byte)(pBuffer.Length - 2));
                if (receivedCrc != calcCrc)
                {
                    syncFault = "receivedCrc=" + receivedCrc + ", calcCrc=" + calcCrc;
                }

                if (syncFault == "")
                {
                    ui32NumTouchPackets++;

                    byte contactID;
                    bool touched;
                    ushort xPos, yPos;
                    ushort pressure = 0;
                    byte index = 3;//we've already verified that the first 3 bytes are correct so we can safely advance the read pointer to 3

                    if ((pBuffer[index++] & 0x07) == ZXY100_TOUCH_FLAG_TOUCHED)
                    {
                        touched = true;
                    }
                    else
                    {
                        touched = false;
                    }
                    
                    ushort xPosLow = pBuffer[index++];
                    ushort xPosHigh = pBuffer[index++];
                    // Example: low 0x00 and high 0x08 give 2048, which with xScale 0.5 becomes
                    // 1024.
                    xPos = (ushort)((xPosHigh * 0x100) + xPosLow);
                    xPos = (ushort)((float)xPos * xScale);

                    ushort yPosLow = pBuffer[index++];
                    ushort yPosHigh = pBuffer[index++];
                    yPos = (ushort)((yPosHigh * 0x100) + yPosLow);
                    yPos = (ushort)((float)yPos * yScale);

                    contactID = pBuffer[index++];

                    if (CommsWorker.bPressureSensingEnabled)
                    {
                        ushort pressureLow = pBuffer[index++];
                        ushort pressureHigh = pBuffer[index++];
                        pressure = (ushort)((pressureHigh * 0x100) + pressureLow);
                    }

                    // A known contact is updated and, on lift-off, removed and reported. An
                    // unknown contact is added only if touched, so a lift-off for an unknown ID is
                    // ignored.
                    if (TouchDictionary.ContainsKey(contactID))
                    {
                        // Update this touch
                        TouchDictionary[contactID].Update(touched, xPos, yPos, pressure);
                        if (touched == false)
                        {
                            // remove the TouchReport
                            TouchDictionary.Remove(contactID);

                            // handle touch removed
                            if (Program.SerialTouchTest != null)
                                Program.SerialTouchTest.OnTouchRemoved(contactID);
                        }
                    }
                    else
                    {
                        // new contact: only a touch adds it
                        if (touched == true)
                        {
                            // Add this TouchReport
                            TouchDictionary.Add(contactID, new TouchReport(contactID, touched, xPos, yPos, pressure));
                            if (Program.SerialTouchTest != null)
                                Program.SerialTouchTest.OnTouchPressed(contactID);
                        }
                    }
                }
            }
            else
            {
                syncFault = "STX, byte1=" + (stx);
            }

            bool retBad = false;
            if (syncFault != "")
            {
                retBad = true;
                tsLog("~~~~syncFault, " + syncFault);
                numBadPackets++;
            }
            return retBad;
        }



        /// <summary>
        /// Decodes one ZXY500 message, which can hold several touches. It returns true if the
        /// message was rejected and false if it was accepted or held no touches. Sync handling is
        /// the same as for ZXY100.
        /// </summary>
        private static bool ExtractTouches_SERIAL_ZXY500()
        {
            string syncFault = "";
            byte maxTouches = 10;

            if (bPressureSensingEnabled)
                maxTouches = 7;

            byte stx = getByteFromFrameBuffer();

            if (stx == CHAR_STX)
            {
                // Packet layout: [0] length 68, [1] 104, [2] report ID 1, touch records from [3],
                // [63] touch count, [64..65] scan time, [66..67] CRC. Each record is flags,
                // contact ID, X and Y (two bytes each, low first), plus two pressure bytes when
                // enabled. That makes 6 or 8 bytes per record, so 10 records fill [3..62] and 7
                // fill [3..58].
                const byte ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH = (ZXY500_SERIAL_TOUCH_DATA_MESSAGE_LENGTH - 2); //2 bytes less than the overall message (subtract SOT and EOT)
                byte[] pBuffer = new byte[ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH];

                for (int index = 0; index < ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH; index++)
                {
                    pBuffer[index] = getByteFromFrameBuffer();
                }

                byte etx = getByteFromFrameBuffer();

                if (etx != CHAR_ETX)
                {
                    syncFault = "ETX";
                }

                if (pBuffer[0] != ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH)
                {
                    syncFault = "pB[0]=" + pBuffer[0] + " rather than " + ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH;
                }

                if (pBuffer[1] != SLAVE_BROADCAST)
                {
                    syncFault = "pB[1]=" + pBuffer[1] + " rather than " + SLAVE_BROADCAST;
                }

                if (pBuffer[2] != ZXY500_REPORT_ID)
                {
                    syncFault = "pB[2]=" + pBuffer[2] + " rather than " + ZXY500_REPORT_ID;
                }

                UInt16 receivedCrc = (UInt16)((pBuffer[ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH - 1] * 0x100) + pBuffer[ZXY500_SERIAL_TOUCH_DATA_PACKET_LENGTH - 2]);
                UInt16 calcCrc = ui16GetCRC(ref pBuffer, (byte)(pBuffer.Length - 2));
                if (receivedCrc != calcCrc)
                {
                    syncFault = "receivedCrc=" + receivedCrc + ", calcCrc=" + calcCrc;
                }

                byte numTouches = pBuffer[63];
                // A larger count would read records beyond the touch area, so it is clamped and
                // the raw packet is logged in hex.
                if (numTouches > maxTouches)
                {
                    numTouches = maxTouches;
                    string s = "";
                    foreach (byte b in pBuffer)
                    {
                        s += b.ToString("X2") + "  ";
                    }
                    tsLog(s);
                }

                // An empty packet is logged and returns false before the sync checks are acted on,
                // so it is counted neither as good nor as bad.
                if (numTouches == 0)
                {
                    string s = "";
                    foreach (byte b in pBuffer)
                    {
                        s += b.ToString("X2") + "  ";
                    }
                    tsLog(s);
                    return false;
                }

                if (syncFault == "")
                {
                    ui32NumTouchPackets++;

                    byte contactID;
                    bool touched;
                    ushort xPos, yPos;
                    ushort pressure = 0;
                    ushort scanTimeLow = pBuffer[64];
                    ushort scanTimeHigh = pBuffer[65];
                    byte index = 3;//we've already verified that the first 3 bytes are correct so we can safely advance the read pointer to 3

                    // index moves forward 6 bytes per record, or 8 with pressure; for example, the
                    // second record starts at 9, or at 11 with pressure.
                    for (int i = 0; i < numTouches; i++)
                    {
                        if ((pBuffer[index++] & 0x03) == TOUCH_FLAG_TOUCHED)
                        {
                            touched = true;
                        }
                        else
                        {
                            touched = false;
                        }
                        contactID = pBuffer[index++];

                        ushort xPosLow = pBuffer[index++];
                        ushort xPosHigh = pBuffer[index++];
                        xPos = (ushort)((xPosHigh * 0x100) + xPosLow);
                        xPos = (ushort)((float)xPos * xScale);

                        ushort yPosLow = pBuffer[index++];
                        ushort yPosHigh = pBuffer[index++];
                        yPos = (ushort)((yPosHigh * 0x100) + yPosLow);
                        yPos = (ushort)((float)yPos * yScale);

                        if (CommsWorker.bPressureSensingEnabled)
                        {
                            ushort pressureLow = pBuffer[index++];
                            ushort pressureHigh = pBuffer[index++];
                            pressure = (ushort)((pressureHigh * 0x100) + pressureLow);
                        }

                        if (TouchDictionary.ContainsKey(contactID))
                        {
                            // Update this touch
                            TouchDictionary[contactID].Update(touched, xPos, yPos, pressure);
                            if (touched == false)
                            {
                                // remove the TouchReport
                                TouchDictionary.Remove(contactID);

                                // handle touch removed
                                if (Program.SerialTouchTest != null)
                                    Program.SerialTouchTest.OnTouchRemoved(contactID);
                            }
                        }
                        else
                        {
                            // new contact: only a touch adds it
                            if (touched == true)
                            {
                                // Add this TouchReport
                                TouchDictionary.Add(contactID, new TouchReport(contactID, touched, xPos, yPos, pressure));
                                if (Program.SerialTouchTest != null)
                                    Program.SerialTouchTest.OnTouchPressed(contactID);
                            }
                        }
                    }
                }
            }
            else
            {
                syncFault = "STX, byte1=" + (stx);
            }

            bool retBad = false;
            if (syncFault != "")
            {
                retBad = true;
                tsLog("~~~~syncFault, " + syncFault);
                numBadPackets++;
            }
            return retBad;
        }

        /// <summary>
        /// Appends the buffered text to the log file and empties the buffer; sb must already exist,
        /// which tsLog ensures.
        /// </summary>
        static void flushLog()
        {
            lock (logLock)
            {
                File.AppendAllText(logFileName, sb.ToString());
                sb.Clear();
                fileWriteTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Adds a timestamped line such as 14_05_09-123, a tab, then the text. The first call
        /// starts a fresh log by deleting the old file and writing START; the lock is re-entrant,
        /// so the nested tsLog and flushLog calls do not block. Lines containing DEBUG are dropped.
        /// </summary>
        static void tsLog(string s)
        {
            lock (logLock)
            {
                if (sb == null)
                {
                    sb = new StringBuilder();
                    File.Delete(logFileName);
                    tsLog("START");
                    flushLog();
                }

                if (s.Contains("DEBUG")) return;
                sb.AppendLine(DateTime.Now.ToString("HH_mm_ss-fff") + "\t" + s);
                if ((DateTime.Now - fileWriteTime).TotalMilliseconds >= 1000)
                {
                    flushLog();
                }
            }
        }
    }
}
