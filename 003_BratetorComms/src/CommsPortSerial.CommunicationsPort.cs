using System;
using System.IO.Ports;
using System.Threading;

namespace Bratetor.Comms
{
	/// <summary>
	/// A ZXY100 on a serial port (115200 8N1): framed application packets, or the bootloader's raw
	/// bytes. Received bytes are read by the comms thread.
	/// </summary>
	class CommsPortSerial : CommunicationsPort
	{
		protected const int baudRate = 115200;

		protected SerialPort serialPort;

		private string portName;

		public CommsPortSerial(string newPortName)
		{
			portName = newPortName;
			CurrentMode = CommsPortMode.Disconnected;
			CommsPortType = CommsType.Serial;
			ProductId = 0x0005;
		}

		/// <summary>
		/// Opens the port and pings the application, then the bootloader.
		/// </summary>
		public override CommsPortMode Connect()
		{
			serialPort = new SerialPort(portName, baudRate, Parity.None, 8, StopBits.One);

			try
			{
				if (!serialPort.IsOpen)
				{
					serialPort.Open();
				}
			}
			catch (Exception)
			{
				return CurrentMode = CommsPortMode.Disconnected;
			}

			TerminateCommsThreads = false;
			commsThread = new Thread(CommsThread);
			commsThread.Name = "thread_RxMessages (Serial)";
			commsThread.IsBackground = true;
			commsThread.Start();

			CurrentMode = CommsPortMode.Application;
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCmd.PING);
			packetTX.FinalizePacket();
			SendProtocolPacket(packetTX);

			if (!ResponseOK)
			{
				CurrentMode = CommsPortMode.Bootloader;
				if (SendBootloaderPacket(new byte[] { BootLoader.Command.PING }) == 0)
					CurrentMode = CommsPortMode.Disconnected;
			}

			ConnectionStatus = (CurrentMode == CommsPortMode.Disconnected) ? CommsPortConnectionStatus.Disconnected : CommsPortConnectionStatus.Connected;
			return CurrentMode;
		}

		public override bool Disconnect()
		{
			TerminateCommsThreads = true;

			lock (PortLock)
			{
				if (serialPort != null && serialPort.IsOpen)
				{
					serialPort.Close();
				}
			}
			CurrentMode = CommsPortMode.Disconnected;
			ConnectionStatus = CommsPortConnectionStatus.Disconnected;
			return true;
		}

		/// <summary>
		/// On serial the same port carries both modes; only the controller has to be told.
		/// </summary>
		public override bool SetCurrentMode(CommsPortMode Mode)
		{
			if (Mode == CommsPortMode.Bootloader && CurrentMode == CommsPortMode.Application)
			{
				ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCmd.START_BOOTLOADER_FROM_APPLICATION);
				packetTX.FinalizePacket();
				SendProtocolPacketWithoutWaiting(packetTX);
				Thread.Sleep(1000);
			}
			else if (Mode == CommsPortMode.Application && CurrentMode == CommsPortMode.Bootloader)
			{
				SendBootloaderPacketWorker(new byte[] { BootLoader.Command.REBOOT });
				Thread.Sleep(3000);
			}
			CurrentMode = Mode;
			return true;
		}

		protected override void CommsThread()
		{
			while (!TerminateCommsThreads && serialPort.IsOpen)
			{
				try
				{
					var RxData = new byte[serialPort.BytesToRead];

					if (RxData.Length > 0)
					{
						serialPort.Read(RxData, 0, RxData.Length);

						switch (CurrentMode)
						{
							case CommsPortMode.Application:
								ExtractProtocolData(RxData);
								break;
							case CommsPortMode.Bootloader:
								ExtractBootloaderData(RxData);
								break;
						}
					}
				}
				catch (SemaphoreFullException)
				{
					// a reply that came after its sender stopped waiting
				}
				catch (Exception)
				{
					break;
				}

				Thread.Sleep(5);
			}
		}

		protected override bool SendProtocolPacketWorker(ProtocolPacketTX Packet)
		{
			bool result = false;

			if (serialPort.IsOpen)
			{
				serialPort.Write(Packet.RawPacketBuffer, 0, (int)Packet.frameLength);

				result = true;
			}
			else
			{
				result = false;
			}

			return result;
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
