using System;
using System.Collections.Generic;
using System.Threading;
using Win32HIDDevice = Bratetor.SolriTro.Win32HIDDevice;

namespace Bratetor.Comms
{
	/// <summary>
	/// A ZXY100 (or ZXY200) on USB HID: application frames go through feature report 5 of collection 4, raw
	/// data arrives as input report 6 on collection 5, and the bootloader (its own product id)
	/// uses feature report 0.
	/// </summary>
	class CommsPortUSB : CommunicationsPort
	{
		private const ushort VendorId = 0x14C8;
		internal ushort[] ApplicationProductIds = { 0x0005, 0x0008 };	// the ZXY100's; a ZXY200 sets its own
		internal ushort BootloaderProductId = 0x000A;

		protected Win32HIDDevice USBInterfaceApplication;
		protected Win32HIDDevice USBInterfaceRaw;
		protected Win32HIDDevice USBInterfaceBootloader;

		// Set by the touch and raw mode commands sent: in touch mode input report 6 carries touch reports.
		private bool TouchMode = false;

		public CommsPortUSB()
		{
			CurrentMode = CommsPortMode.Disconnected;
			CommsPortType = CommsType.USB;
		}

		/// <summary>
		/// Opens the first ZXY100 found, in application mode, or else its bootloader.
		/// </summary>
		public override CommsPortMode Connect()
		{
			if (!OpenPort(CommsPortMode.Application))
				OpenPort(CommsPortMode.Bootloader);

			return CurrentMode;
		}

		private bool OpenPort(CommsPortMode newCommsPortMode)
		{
			bool result = false;

			switch (newCommsPortMode)
			{
				case CommsPortMode.Application:
					foreach (ushort usbProductId in ApplicationProductIds)
					{
						List<string> found = new Win32HIDDevice(VendorId, usbProductId, 0x04, "").ListDevices();
						if (found.Count == 0)
							continue;

						string newDeviceDetails = "(" + found[0] + ")";
						USBInterfaceApplication = new Win32HIDDevice(VendorId, usbProductId, 0x04, newDeviceDetails);
						USBInterfaceRaw = new Win32HIDDevice(VendorId, usbProductId, 0x05, newDeviceDetails);

						result = USBInterfaceApplication.ConnectDevice();
						if (result)
						{
							result = USBInterfaceRaw.ConnectDevice();
							if (!result)
							{
								USBInterfaceApplication.DisconnectDevice();
								USBInterfaceApplication = null;
							}
						}
						if (result)
						{
							ProductId = (short)usbProductId;
							break;
						}
					}
					break;

				case CommsPortMode.Bootloader:
					{
						List<string> found = new Win32HIDDevice(VendorId, BootloaderProductId, -1, "").ListDevices();
						if (found.Count == 0)
							break;

						USBInterfaceBootloader = new Win32HIDDevice(VendorId, BootloaderProductId, "(" + found[0] + ")");
						result = USBInterfaceBootloader.ConnectDevice();
						if (result)
						{
							ProductId = (short)BootloaderProductId;
						}
					}
					break;
			}

			if (result)
			{
				CurrentMode = newCommsPortMode;
				ConnectionStatus = CommsPortConnectionStatus.Connected;
				CableStatus = CommsPortCableStatus.Attached;

				if (commsThread == null || !commsThread.IsAlive)
				{
					TerminateCommsThreads = false;
					commsThread = new Thread(CommsThread);
					commsThread.Name = "thread_RxMessages (USB)";
					commsThread.IsBackground = true;
					commsThread.Start();
				}
			}

			return result;
		}

		private void ClosePort()
		{
			lock (PortLock)
			{
				if (USBInterfaceApplication != null)
				{
					USBInterfaceApplication.DisconnectDevice();
					USBInterfaceApplication = null;
				}

				if (USBInterfaceRaw != null)
				{
					USBInterfaceRaw.DisconnectDevice();
					USBInterfaceRaw = null;
				}

				if (USBInterfaceBootloader != null)
				{
					USBInterfaceBootloader.DisconnectDevice();
					USBInterfaceBootloader = null;
				}
			}
			CurrentMode = CommsPortMode.Disconnected;
		}

		public override bool Disconnect()
		{
			TerminateCommsThreads = true;
			ClosePort();
			ConnectionStatus = CommsPortConnectionStatus.Disconnected;
			return true;
		}

		/// <summary>
		/// Switches between application and bootloader: the controller re-enumerates under the other
		/// product id, so the old device is closed and the new one is looked for.
		/// </summary>
		public override bool SetCurrentMode(CommsPortMode Mode)
		{
			if (Mode == CurrentMode)
				return true;

			if (Mode == CommsPortMode.Bootloader)
			{
				ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCmd.START_BOOTLOADER_FROM_APPLICATION);
				packetTX.FinalizePacket();
				SendProtocolPacketWithoutWaiting(packetTX);
			}
			else if (Mode == CommsPortMode.Application)
			{
				SendBootloaderPacketWorker(new byte[] { BootLoader.Command.REBOOT });
			}

			ClosePort();

			for (int i = 0; i < 50 && Mode != CommsPortMode.Disconnected; i++)
			{
				Thread.Sleep(200);
				if (OpenPort(Mode))
					return true;
			}
			return false;
		}

		protected override void CommsThread()
		{
			while (!TerminateCommsThreads)
			{
				byte[] RxData = null;

				try
				{
					switch (CurrentMode)
					{
						case CommsPortMode.Application:
							if (USBInterfaceApplication != null)
							{
								RxData = USBInterfaceApplication.ReadFeatureReport(0x05);

								if (RxData != null)
								{
									ExtractProtocolData(RxData);
								}
							}

							if (USBInterfaceRaw != null)
							{
								RxData = USBInterfaceRaw.ReadInputReport(0x06);

								if (RxData != null && TouchMode)
								{
									ExtractTouchPointData(RxData);
								}
								else if (RxData != null && RawPacketEventIsHandled())
								{
									RawDataPacketEventArgs Args = new RawDataPacketEventArgs();
									Args.DataBuffer = RxData;

									OnRawPacketEvent(Args);
								}
							}
							break;

						case CommsPortMode.Bootloader:
							if (USBInterfaceBootloader != null)
							{
								RxData = USBInterfaceBootloader.ReadFeatureReport(0x00);

								if (RxData != null)
								{
									// drop the report ID
									for (int i = 0; i < RxData.Length - 1; i++)
									{
										RxData[i] = RxData[i + 1];
									}

									ExtractBootloaderData(RxData);
								}
							}
							break;
					}
				}
				catch (SemaphoreFullException)
				{
					// a reply that came after its sender stopped waiting
				}

				Thread.Sleep(5);
			}
		}

		protected override bool SendProtocolPacketWorker(ProtocolPacketTX Packet)
		{
			if (USBInterfaceApplication == null) { return false; }

			if (Packet.msgCode == MsgCmd.SET_TOUCH_MODE || (Packet.msgCode == MsgCmd.SET_RAW_MODE && Packet.RawPacketBuffer[4] != 0))
				TouchMode = Packet.msgCode == MsgCmd.SET_TOUCH_MODE && Packet.RawPacketBuffer[4] != 0;

			return USBInterfaceApplication.WriteFeatureReport(Packet.RawPacketBuffer, 0x05);
		}

		protected override bool SendBootloaderPacketWorker(byte[] data)
		{
			byte[] Packet = new byte[64];

			for (int i = 0; i < data.Length; i++)
			{
				Packet[i] = data[i];
			}

			if (USBInterfaceBootloader == null) { return false; }

			return USBInterfaceBootloader.WriteFeatureReport(Packet, 0x00);
		}
	}
}
