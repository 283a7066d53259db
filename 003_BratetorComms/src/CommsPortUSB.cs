/*
 * Connects to a touch controller over USB HID and runs a polling thread that reads its reports.
 * OpenPort takes the hex VID and PID from the device string. In APP mode it connects an
 * application interface and a raw interface, and in BL mode a single bootloader interface; then it
 * starts receiveMessages_Worker. The worker chooses what to read from commsPortMode and
 * rxTransferType, passes the data to the base class parsers or raises raw packet events, and then
 * pauses. ClosePort stops the thread before it disconnects the interfaces under PortLock. Sends go
 * out as feature reports on the interface that matches the current mode.
 */
using System;
using System.Globalization;
using System.Threading;
using Bratetor.Utils;

namespace Bratetor.Comms
{
	class CommsPortUSB : CommsPort
	{
		protected Win32HIDDevice USBInterfaceApplication;
		protected Win32HIDDevice USBInterfaceRaw;
		protected Win32HIDDevice USBInterfaceBootloader;

		public CommsPortUSB()
		{
			commsPortMode = CommsPortMode.UNKNOWN;
			commsPortType = CommsPortType.USB;
			bWaitingForResponse = false;
		}

		protected void tsLog(string s)
		{
		}

		public override bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails)
		{
			tsLog("START of OpenPort");
			tsLog("  1) newCommsPortMode : " + newCommsPortMode);
			tsLog("  1) newDeviceDetails : " + newDeviceDetails);
			bool result = false;
			// The mode starts as UNKNOWN, so a failed open leaves it there. Only the attached
			// handlers set APP or BL.
			commsPortMode = CommsPortMode.UNKNOWN;

			string lookFor = "";
			int foundAt = 0;

			//Find the VID
			string newVid = "";
			ushort usbVendorId = 0;

			lookFor = "vid_";
			foundAt = newDeviceDetails.IndexOf(lookFor);
			if (foundAt == -1)
			{
				return false;
			}

			// The four characters after "vid_" are parsed as hex, so "...vid_1a2b&pid_0005..."
			// gives 0x1A2B. IndexOf is case-sensitive here, so the markers must be lower case.
			// Fewer than four characters after a marker makes Substring throw.
			newVid = newDeviceDetails.Substring(foundAt + lookFor.Length, 4);
			if (!ushort.TryParse(newVid, NumberStyles.HexNumber, null, out usbVendorId))
			{
				return false;
			}

			//Find the PID
			string newPid = "";
			ushort usbProductId = 0;

			lookFor = "pid_";
			foundAt = newDeviceDetails.IndexOf(lookFor);
			if (foundAt == -1)
			{
				return false;
			}

			newPid = newDeviceDetails.Substring(foundAt + lookFor.Length, 4);
			if (!ushort.TryParse(newPid, NumberStyles.HexNumber, null, out usbProductId))
			{
				return false;
			}

			switch (newCommsPortMode)
			{
				case CommsPortMode.APP:
					// APP mode needs two interfaces. The one built with 0x04 sends and receives
					// protocol feature reports (ID 0x05). The one built with 0x05 supplies input
					// reports (ID 0x06) for INTERRUPT reads.
					USBInterfaceApplication = new Win32HIDDevice(usbVendorId, usbProductId, 0x04, newDeviceDetails);
					USBInterfaceRaw = new Win32HIDDevice(usbVendorId, usbProductId, 0x05, newDeviceDetails);

					if (USBInterfaceApplication != null && USBInterfaceRaw != null)
					{
						result = USBInterfaceApplication.ConnectDevice();
						if (result)
						{
							result = USBInterfaceRaw.ConnectDevice();
							if (!result)
							{
								// If the raw interface fails, the application interface is
								// disconnected again, so a failed open leaves neither connected.
								USBInterfaceApplication.DisconnectDevice();
								USBInterfaceApplication = null;
							}
						}

						if (result)
						{
							// Removal of the application device later runs
							// USBInterface_ApplicationDeviceRemoved, which sets the mode to
							// UNKNOWN and calls ClosePort.
							USBInterfaceApplication.start_ListenerThread_WM_DEVICECHANGE();
							USBInterfaceApplication.DeviceRemoved += new Win32HIDDevice.DeviceRemovedHandler(USBInterface_ApplicationDeviceRemoved);

							// This is called directly, not raised by the device, to set APP mode
							// and notify listeners.
							USBInterface_ApplicationDeviceAttached(this, new EventArgs());
						}
					}

					break;

				case CommsPortMode.BL:

					USBInterfaceBootloader = new Win32HIDDevice(usbVendorId, usbProductId, newDeviceDetails);

					if (USBInterfaceBootloader != null)
					{
						tsLog("  result = USBInterfaceBootloader.ConnectDevice() ...");
						result = USBInterfaceBootloader.ConnectDevice();

						if (result)
						{
							USBInterface_BootloaderDeviceAttached(this, new EventArgs());
						}

						tsLog("  result : " + result);
					}

					break;
			}

			if (result)
			{
				// A fresh lock is created and the flags are reset before the thread starts,
				// because the worker reads bAbortReceiveMessagesThread and locks PortLock.
				PortLock = new object();
				bWaitingForResponse = false;
				bAbortReceiveMessagesThread = false;

				receiveMessages_Thread = new Thread(receiveMessages_Worker);
				receiveMessages_Thread.Name = "thread_RxMessages (USB)";
				receiveMessages_Thread.Start();
			}

			tsLog("  newVendorId : " + usbVendorId.ToString("x4"));
			tsLog("  newProductId : " + usbProductId.ToString("x4"));
			tsLog("END of OpenPort(" + newCommsPortMode + "), result is " + result);
			return result;
		}

		public override void ClosePort()
		{
			tsLog("CommsPortUSB.ClosePort(). PortLock is ");
			if (receiveMessages_Thread != null)
			{
				// The calling thread spins, setting the abort flag, until the worker finishes its
				// current pass and leaves its loop. Only after that are the interfaces
				// disconnected under it.
				while (receiveMessages_Thread.IsAlive)
				{
					bAbortReceiveMessagesThread = true;
				}
			}

			if (PortLock == null)
			{
				tsLog("null");
				return;
			}

			tsLog("not null");
			// Each interface is disconnected and set to null under the lock. The null checks let
			// ClosePort run more than once, for example from a removal handler.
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
		}

		protected void receiveMessages_Worker()
		{
			tsLog("START: receiveMessages_Worker");

			// Each pass reads at most one report for the current mode and then pauses according to
			// rxTransferType.
			while (!bAbortReceiveMessagesThread)
			{
				byte[] RxData = null;

				tsLog("rxTransferType=" + rxTransferType.ToString());

				switch (commsPortMode)
				{
					case CommsPortMode.APP:

						switch (rxTransferType)
						{
							// In INTERRUPT mode, raw input reports are passed on unchanged as a
							// RawPacketEvent and are not parsed.
							case RxTransferType.INTERRUPT:
								if (USBInterfaceRaw != null)
								{
									RxData = USBInterfaceRaw.ReadInputReport(0x06);

									if (RxData != null)
									{
										RawDataPacketEventArgs Args = new RawDataPacketEventArgs();
										Args.DataBuffer = RxData;

										OnRawPacketEvent(Args);
									}
								}

								break;

							case RxTransferType.CONTROL:
								if (USBInterfaceApplication != null)
								{
									RxData = USBInterfaceApplication.ReadFeatureReport(0x05);

									if (RxData != null)
									{
										ExtractProtocolData(RxData);
									}
								}
								break;
						}

						break;

					case CommsPortMode.BL:

						if (isElvezaHidEtsDevice())
						{
							if (USBInterfaceApplication != null)
							{
								// The lock is held only for the read, so the read cannot overlap
								// ClosePort's disconnect.
								lock (PortLock)
								{
									RxData = USBInterfaceApplication.ReadFeatureReport(0x05);
								}
								if (RxData != null)
								{
									tsLog("receiveMessages_Worker: Bl report received from HID_ETS");
									// Each byte moves left by one, which drops the first byte and
									// leaves the last one doubled. For example [05, A, B] becomes
									// [A, B, B].
									for (int i = 0; i < RxData.Length - 1; i++)
									{
										RxData[i] = RxData[i + 1];
									}

									ExtractBootloaderData(RxData);
								}
							}
						}
						else
						{
							if (USBInterfaceBootloader != null)
							{
								lock (PortLock)
								{
									RxData = USBInterfaceBootloader.ReadFeatureReport(0x00);
								}
								if (RxData != null)
								{
									tsLog("receiveMessages_Worker: Bl report received");
									for (int i = 0; i < RxData.Length - 1; i++)
									{
										RxData[i] = RxData[i + 1];
									}

									ExtractBootloaderData(RxData);
								}
							}
						}

						break;

				} //switch(commsPortMode)

				// CONTROL in APP mode waits 30 ms. INTERRUPT waits 10 ms only under the
				// ElvezaOnOff customization. Any other transfer type waits 100 ms in APP mode. BL
				// mode with CONTROL or INTERRUPT never waits here.
				switch (rxTransferType)
				{
					case RxTransferType.CONTROL:

						if (commsPortMode == CommsPortMode.APP)
						{
							Thread.Sleep(30);
						}

						break;

					case RxTransferType.INTERRUPT:

						if (Customizations.thisCustomization == Customizations.CustomizationOptions.ElvezaOnOff)
						{
							Thread.Sleep(10);
						}


						break;

					default:

						if (commsPortMode == CommsPortMode.APP)
						{
							Thread.Sleep(100);
						}

						break;
				}

			}

			tsLog("END: RxMsgLoop (i.e thread will die very soon)");
		}

		protected void USBInterface_ApplicationDeviceAttached(object sender, EventArgs e)
		{
			commsPortMode = CommsPortMode.APP;

			OnApplicationDeviceAttachedEvent();
		}

		protected void USBInterface_ApplicationDeviceRemoved(object sender, EventArgs e)
		{
			// The mode is cleared before listeners are told, and the port closes after that.
			commsPortMode = CommsPortMode.UNKNOWN;

			OnApplicationDeviceRemovedEvent();

			ClosePort();
		}

		private void USBInterface_BootloaderDeviceAttached(object sender, EventArgs e)
		{
			commsPortMode = CommsPortMode.BL;

			OnBootloaderDeviceAttachedEvent();
		}

		private void USBInterface_BootloaderDeviceRemoved(object sender, EventArgs e)
		{
			commsPortMode = CommsPortMode.UNKNOWN;

			OnBootloaderDeviceRemovedEvent();

			ClosePort();
		}

		protected override bool SendApplicationPacketWorker(ProtocolPacketTX Packet)
		{
			if (USBInterfaceApplication == null) { return false; }

			return USBInterfaceApplication.WriteFeatureReport(Packet.RawPacketBuffer, 0x05);
		}

		protected override bool SendBootloaderPacketWorker(byte[] data)
		{
			// The command is copied into a zero-padded 64-byte buffer, so a 10-byte command is
			// followed by 54 zeros. Data longer than 64 bytes makes the copy throw.
			byte[] Packet = new byte[64];

			for (int i = 0; i < data.Length; i++)
			{
				Packet[i] = data[i];
			}

			if (isElvezaHidEtsDevice())
			{
				//Elveza ETS requires the FW to perform the request to boot
				if (USBInterfaceApplication == null) { return false; }

				return USBInterfaceApplication.WriteFeatureReport(Packet, 0x05);
			}

			// Otherwise the bootloader interface is used, with report ID 0x00.
			if (USBInterfaceBootloader == null) { return false; }

			return USBInterfaceBootloader.WriteFeatureReport(Packet, 0x00);
		}

		public override string GetCommsSerialNumber()
		{
			string result = "UNKNOWN";

			// This stays "UNKNOWN" when there is no application interface, as in BL mode.
			// GetVersionsInfo leaves out the [sn=] field in that case.
			if (USBInterfaceApplication != null)
			{
				result = USBInterfaceApplication.USBSerialNumberString;
			}

			return result;
		}

	}
}
