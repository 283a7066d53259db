using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Bratetor.Comms
{
	internal class Win32USBDeviceChangeNotifier : System.Windows.Forms.Form
	{
		private Win32HIDDevice	Device;
		private IntPtr	DeviceNotificationHandle = IntPtr.Zero;
		public static Thread deviceChangeListenerThread;

		private Win32USBDeviceChangeNotifier(Win32HIDDevice Sender, Guid HidGuid)
		{
			Device = Sender;
			
			DEV_BROADCAST_DEVICEINTERFACE DeviceBroadcastHeader = new DEV_BROADCAST_DEVICEINTERFACE();
			int Size;
			IntPtr DevBroadcastHeaderPtr;
		
			////
			//request notifications
			////

			//set the device type - must be for a device interface
			//get this structure's size
			Size = Marshal.SizeOf(DeviceBroadcastHeader);
			DeviceBroadcastHeader.dbcc_size = Size;

			//magic number, says we're magic. supplied by MSDN
			DeviceBroadcastHeader.dbcc_devicetype = Win32User32.DBT_DEVTYP_DEVICEINTERFACE;

			//set the reserved field to zero
			DeviceBroadcastHeader.dbcc_reserved = 0;

			//copy the HID List GUID to the Broadcast header's DeviceClass GUID
			DeviceBroadcastHeader.dbcc_classguid = HidGuid;
			
			//copy the broadcast struct to the same location in memory (converts it from managed to unmanaged BTW)
			DevBroadcastHeaderPtr = Marshal.AllocHGlobal(Size);
			Marshal.StructureToPtr(DeviceBroadcastHeader, DevBroadcastHeaderPtr, true);

			//register a notification (the magic). arguments are this window HWND, a ref to the buffer, and a constant specifying this HWND only
			DeviceNotificationHandle = Win32User32.RegisterDeviceNotification(this.Handle, DevBroadcastHeaderPtr, DEVICE_NOTIFY_WINDOW_HANDLE);
			Marshal.FreeHGlobal(DevBroadcastHeaderPtr);
		}

		public static void CreateAndStart(Win32HIDDevice Sender, Guid HidGuid)
		{
			deviceChangeListenerThread = new Thread(delegate()
			{
				Application.Run(new Win32USBDeviceChangeNotifier(Sender, HidGuid));
			});
			deviceChangeListenerThread.Start();
		}

		protected override void OnHandleDestroyed(EventArgs e)
		{
			if (DeviceNotificationHandle != IntPtr.Zero)
			{
				Win32User32.UnregisterDeviceNotification(DeviceNotificationHandle);
				DeviceNotificationHandle = IntPtr.Zero;
			}
			base.OnHandleDestroyed(e);
		}

		protected override void SetVisibleCore(bool value)
		{
			// Ensures that the window is never visible////
			value = false;

			base.SetVisibleCore(value);
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class DEV_BROADCAST_DEVICEINTERFACE
		{
			public int    dbcc_size;
			public int    dbcc_devicetype;
			public int    dbcc_reserved;
			public Guid   dbcc_classguid;
			private short dbcc_name;
		}
		
		public const int    DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;
    
		public const uint   WM_DEVICECHANGE = 0x0219;
		public const uint	WM_CLOSE = 0x0010;

		protected override void WndProc(ref Message m)
		{
			switch ((uint)m.Msg)
			{
				case WM_DEVICECHANGE:
					this.Device.OnDeviceChange(m);
					break;
			}
			
			base.WndProc(ref m);
		}
	}
}
