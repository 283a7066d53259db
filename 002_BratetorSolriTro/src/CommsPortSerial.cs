/*
 * Opens a Windows serial port named inside a device description string and reads incoming bytes on
 * the SerialPort DataReceived event. Each chunk goes to the base class's bootloader parser or
 * application parser, chosen by commsPortMode. Outgoing bootloader buffers and finalized
 * application packets are written straight to the port. OpenPort must succeed before any send,
 * because the send workers use serialPort. OpenPort and ClosePort share the static PortLock held
 * by the base class, and each successful name match in OpenPort replaces it with a new object.
 */
using System.Collections.Concurrent;
using System;
using System.Windows.Forms;
using System.IO.Ports;

namespace Bratetor.SolriTro
{
    internal class CommsPortSerial : CommsPort
    {

        // NOTE: when using a port converter, the port number is not fixed
        // and varies with the slot you plug into, so the
        // number cannot be hard-coded.

        protected SerialPort serialPort;
        /// <summary>
        /// OpenPort uses this rate with no parity, 8 data bits and one stop bit; the int
        /// constructor overrides it and has to be used before OpenPort.
        /// </summary>
        protected int baudRate = 115200;

        public CommsPortSerial()
        {
            commsPortType = CommsPortType.SERIAL;
        }

        public CommsPortSerial(int newBaudRate) : this()
        {
            baudRate = newBaudRate;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails)
        {
            bool bOpened = false;
            // The search for "com" is case-sensitive and keeps everything from it to the end. "usb
            // com4" gives "com4", which upper-cases to "COM4" and can match a system port name.
            // "USB Serial (com4)" gives "com4)", which matches no name such as COM4, so the method
            // returns false.
            string comPort = "";

            // search for a string that represents 'com'
            int nextWordLocation = newDeviceDetails.IndexOf("com");

            // Not Found .. so return.
            if (nextWordLocation == -1)
            {
                return false;
            }
            else
            {
                // Remainder of string starts at the index of the string "com"
                comPort = newDeviceDetails.Remove(0, nextWordLocation);
            }


            String[] PortNames = System.IO.Ports.SerialPort.GetPortNames();
            bool found = false;
            foreach (String s in PortNames)
            {
                if (s == comPort.ToUpper())
                {
                   found = true;
                    break;
                }
            }
            if (found == true)
            {
                //
                //technically this should never be used as the serial port is no longer used through this code.
                //
                PortLock = new object();

                // The port is built with the substring as found, not the upper-cased form used for
                // the match.
                serialPort = new SerialPort(comPort, baudRate, Parity.None, 8, StopBits.One);

                // bOpened starts true and is cleared by any exception from Open, so the receive
                // handler is attached only to a port that actually opened.
                bOpened = true;
                try
                {
                    if (serialPort.IsOpen == false)
                    {
                        serialPort.Open();
                    }
                }
                catch (ArgumentException)
                {
                    bOpened = false;
                }
                catch (System.Exception)
                {
                    bOpened = false;
                }
                if (bOpened == true)
                {
                    serialPort.DataReceived += new
                    SerialDataReceivedEventHandler(serialPort_DataReceived);
                }
            }
            return bOpened;
        }

        public override void ClosePort()
        {
            // PortLock stays null until OpenPort has matched a port name, so closing before that
            // does nothing. Setting the mode to UNKNOWN before closing makes any DataReceived call
            // still running drop its bytes instead of parsing them.
            if (PortLock != null)
            {
                lock (PortLock)
                {
                    if (serialPort.IsOpen == true)
                    {
                        commsPortMode = CommsPortMode.UNKNOWN;
                        // A new delegate instance removes the earlier subscription, because
                        // delegates compare equal by target and method.
                        serialPort.DataReceived -= new
                        SerialDataReceivedEventHandler(serialPort_DataReceived);
                        serialPort.Close();
                    }
                }
            }
            return;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool FlushQueues()
        {
            return false;
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // SerialPort raises this event on a secondary thread. BytesToRead and Read can both
            // throw if ClosePort closes the port in the meantime, and in that case the bytes are
            // abandoned.
            if (serialPort.IsOpen)
            {
                // Create a new byte array for this interrupt
                byte[] currentRx;
                try { currentRx = new byte[serialPort.BytesToRead]; }
                catch (InvalidOperationException) { return; }

                if (currentRx.Length > 0)
                {
                    // Read the raw data from the Comm Port Buffer (ClosePort may have closed the port meanwhile)
                    try { serialPort.Read(currentRx, 0, currentRx.Length); }
                    catch (InvalidOperationException) { return; }
                    catch (System.IO.IOException) { return; }

                    // While the mode is still UNKNOWN, the bytes are read and discarded.
                    switch (commsPortMode)
                    {
                        case CommsPortMode.BL:
                            ExtractBootloaderProtocolData(currentRx);
                            break;

                        case CommsPortMode.APP:
                            ExtractApplicationProtocolData(currentRx);
                            break;

                        case CommsPortMode.UNKNOWN:
                            break;
                    }
                }

                currentRx = null;
            }
        }

        protected override bool SendApplicationPacketWorker(ProtocolPacketTX Packet)
        {
            bool bSent = false;

            // Only frameLength bytes of RawPacketBuffer are written; any exception from Write
            // reaches the caller.
            if (serialPort.IsOpen)
            {
                serialPort.Write(Packet.RawPacketBuffer, 0, (int)Packet.frameLength);
                bSent = true;
            }
            else
            {
                bSent = false;
            }

            return bSent;
        }

        public override string GetCommsSerialNumber()
        {
            return "NA";
        }

        protected override bool SendBootloaderPacketWorker(byte[] data)
        {
            bool bSent = false;

            if (serialPort.IsOpen)
            {
                serialPort.Write(data, 0, data.Length);
                bSent = true;
            }
            else
            {
                bSent = false;
            }

            return bSent;
        }
    }
}
