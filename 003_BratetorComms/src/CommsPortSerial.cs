/*
 * Opens a COM port at 115200 baud with 8 data bits, no parity and one stop bit, and moves bytes
 * between it and the base class's packet handling. OpenPort creates serialPort and PortLock, and
 * every other member except ClosePort reads serialPort without a null check, so OpenPort has to
 * succeed first. Received bytes arrive on the SerialPort DataReceived event and go to the
 * application or bootloader parser according to commsPortMode. The two send workers write raw
 * bytes only while the port is open.
 */
using System;
using System.IO.Ports;
using System.Timers;

namespace Bratetor.Comms
{
	class CommsPortSerial : CommsPort
	{
		protected const int baudRate = 115200;

		protected SerialPort serialPort;

		public CommsPortSerial()
		{
			commsPortType = CommsPortType.SERIAL;
			bWaitingForResponse = false;
		}

		protected void tsLog(string s)
		{
		}

		public override bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails)
		{
			bool result = false;
			string newComPortName = "";

			// The port name is everything from the first "com", matched in any case, to the end of
			// the string. For example "serial:com3" gives "com3", which is then looked up as
			// "COM3". Any text after the port name makes the lookup below fail.
			int comLoc = newDeviceDetails.ToLower().IndexOf("com");

			if (comLoc == -1)
			{
				//Comm Port not defined
				return false;
			}

			newComPortName = newDeviceDetails.Remove(0, comLoc);

			string[] ports = SerialPort.GetPortNames();

			bool comportOk = false;
			foreach (string port in ports)
			{
				if (port == newComPortName.ToUpper()) // this is case sensitive so convert all correctly
				{
					// Found it
					comportOk = true;
					break;
				}
			}

			if (comportOk)
			{
				// PortLock is created only once the port name exists on the system. ClosePort
				// treats a null PortLock as "never opened".
				PortLock = new object();

				serialPort = new SerialPort(newComPortName, baudRate, Parity.None, 8, StopBits.One);

				result = true;

				// Failures such as a busy port or denied access are caught here, and OpenPort
				// returns false.
				try
				{
					if (!serialPort.IsOpen)
					{
						serialPort.Open();
					}
				}
				catch (ArgumentException)
				{
					result = false;
				}
				catch (Exception)
				{
					result = false;
				}

				if (result)
				{
					// The handler is attached only after a successful Open, so a failed open
					// leaves no handler behind.
					serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
				}
			}

			return result;
		}

		public override void ClosePort()
		{
			if (PortLock == null) { return; }

			lock (PortLock)
			{
				if (serialPort.IsOpen)
				{
					// The mode is set to UNKNOWN before closing, so bytes that are still being
					// delivered match neither parser case.
					commsPortMode = CommsPortMode.UNKNOWN;
					serialPort.Close();
				}
			}
		}

		private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// No PortLock here: SendApplicationPacket holds it while it waits for this reply.
			// ClosePort may close the port between the check and the read, so a read on a closed port ends quietly.
			if (serialPort.IsOpen)
			{
				byte[] RxData;
				try
				{
					// BytesToRead is read once. A zero count skips the read, and the bytes are
					// then dropped.
					RxData = new byte[serialPort.BytesToRead];

					if (RxData.Length > 0)
					{
						serialPort.Read(RxData, 0, RxData.Length);
					}
				}
				catch (InvalidOperationException) { return; }
				catch (System.IO.IOException) { return; }

				if (RxData.Length > 0)
				{
					// Any mode other than APP or BL, including UNKNOWN, discards the bytes it
					// receives.
					switch (commsPortMode)
					{
						case CommsPortMode.APP:
							ExtractProtocolData(RxData);
							break;
						case CommsPortMode.BL:
							ExtractBootloaderData(RxData);
							break;
					}
				}
			}
		}

		protected override bool SendApplicationPacketWorker(ProtocolPacketTX Packet)
		{
			bool result = false;

			if (serialPort.IsOpen)
			{
				// Only the first frameLength bytes of RawPacketBuffer are sent.
				serialPort.Write(Packet.RawPacketBuffer, 0, (int)Packet.frameLength);

				result = true;
			}
			else
			{
				result = false;
			}

			return result;
		}

		public override string GetCommsSerialNumber()
		{
			// A serial link reports no serial number. GetVersionsInfo asks for one only on "vid_"
			// device strings.
			return "NA";
		}

		protected override bool SendBootloaderPacketWorker(byte[] data)
		{
			bool result = false;

			if (serialPort.IsOpen)
			{
				serialPort.Write(data, 0, data.Length);

				result = true;
			}
			else
			{
				result = false;
			}

			return result;
		}
	}
}
