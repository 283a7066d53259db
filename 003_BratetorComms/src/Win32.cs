/*
 * Declares Win32 constants, structures and P/Invoke signatures from user32.dll and kernel32.dll.
 * The device-change codes and RegisterDeviceNotification/UnregisterDeviceNotification cover
 * watching device arrival and removal. CreateFile, ReadFile, WriteFile, CancelIo, CreateEvent,
 * WaitForSingleObject and CloseHandle cover opening a device path, moving bytes through it,
 * waiting on an event and releasing handles. Every member is static or a plain data type, so
 * nothing here holds state between calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Bratetor.Comms
{
	#region User32

	/// <summary>
	/// Groups the device-change event codes with the registration calls that produce the
	/// notifications carrying them.
	/// </summary>
	public class Win32User32
	{
		/// <summary>
		/// These are the Windows device-change event codes, compared against the event value of a
		/// device-change message; for example DBT_DEVICEARRIVAL (32768) and
		/// DBT_DEVICEREMOVECOMPLETE (32772) mark arrival and completed removal.
		/// </summary>
		public const Int32 DBT_CONFIGCHANGECANCELED = 25;
		public const Int32 DBT_CONFIGCHANGED = 24;
		public const Int32 DBT_CUSTOMEVENT = 32774;
		public const Int32 DBT_DEVICEARRIVAL = 32768;
		public const Int32 DBT_DEVICEQUERYREMOVE = 32769;
		public const Int32 DBT_DEVICEQUERYREMOVEFAILED = 32770;
		public const Int32 DBT_DEVICEREMOVECOMPLETE = 32772;
		public const Int32 DBT_DEVICEREMOVEPENDING = 32771;
		public const Int32 DBT_DEVICETYPESPECIFIC = 32773;
		public const Int32 DBT_DEVNODES_CHANGED = 7;
		public const Int32 DBT_QUERYCHANGECONFIG = 23;
		public const Int32 DBT_USERDEFINED = 65535;
		/// <summary>
		/// Device type value written into the notification filter header to ask for
		/// device-interface notifications.
		/// </summary>
		public const Int32 DBT_DEVTYP_DEVICEINTERFACE = 5;

		/// <summary>
		/// The returned handle is zero on failure, with the error readable through
		/// Marshal.GetLastWin32Error because SetLastError is set; a non-zero handle must later be
		/// passed to UnregisterDeviceNotification.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, Int32 Flags);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern Boolean UnregisterDeviceNotification(IntPtr Handle);
	}
	#endregion User32

	#region Kernel32

	public class Win32Kernel32
	{
		/// <summary>
		/// The class identifiers are held as strings without braces, so a caller needing a Guid has
		/// to parse them.
		/// </summary>
		public class GuidType
		{
			public static String CDROM = "4D36E965-E325-11CE-BFC1-08002BE10318";
			public static String DiskDrive = "4D36E967-E325-11CE-BFC1-08002BE10318";
			public static String Display = "4D36E968-E325-11CE-BFC1-08002BE10318";
			public static String FDC = "4D36E969-E325-11CE-BFC1-08002BE10318";
			public static String FloppyDisk = "4D36E980-E325-11CE-BFC1-08002BE10318";
			public static String HDC = "4D36E96A-E325-11CE-BFC1-08002BE10318";
			public static String HIDClass = "745A17A0-74D3-11D0-B6FE-00A0C90F57DA";
			public static String HIDCollection = "4D1E55B2-F16F-11CF-88CB-001111000030";
			public static String FireWire = "6BDD1FC1-810F-11D0-BEC7-08002BE2092F";
			public static String Image = "6BDD1FC6-810F-11D0-BEC7-08002BE2092F";
			public static String Keyboard = "4D36E96B-E325-11CE-BFC1-08002BE10318";
			public static String Modem = "4D36E96D-E325-11CE-BFC1-08002BE10318";
			public static String Mouse = "4D36E96F-E325-11CE-BFC1-08002BE10318";
			public static String Media = "4D36E96C-E325-11CE-BFC1-08002BE10318";
			public static String Net = "4D36E972-E325-11CE-BFC1-08002BE10318";
			public static String Ports = "4D36E978-E325-11CE-BFC1-08002BE10318";
			public static String SCSIAdapter = "4D36E97B-E325-11CE-BFC1-08002BE10318";
			public static String System = "4D36E97D-E325-11CE-BFC1-08002BE10318";
			public static String USB = "36FC9E60-C465-11CF-8056-444553540000";
		}
        
		/// <summary>
		/// Windows requires nLength to be set to the marshalled size of this structure before it is
		/// passed by reference.
		/// </summary>
		public struct SECURITY_ATTRIBUTES
		{
			public Int32 nLength;
			public IntPtr lpSecurityDescriptor;
			public Int32 bInheritHandle;
		}

		/// <summary>
		/// Field order and widths follow the native OVERLAPPED layout; hEvent carries the event
		/// handle that signals completion of an overlapped read.
		/// </summary>
		public struct OVERLAPPED
		{
			public IntPtr Internal;
			public IntPtr InternalHigh;
			public Int32 Offset;
			public Int32 OffsetHigh;
			public Int32 hEvent;
		}

		[DllImport("kernel32.dll")]
		public static extern Int32 CancelIo(Int32 hFile);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern Int32 CreateEvent(ref SECURITY_ATTRIBUTES SecurityAttributes, Int32 bManualReset, Int32 bInitialState, String lpName);

		/// <summary>
		/// Passing the first element of a byte array by ref hands the native side that element's
		/// address, so the array must hold at least nNumberOfBytesToRead bytes from that element
		/// on.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern Int32 ReadFile(Int32 hFile, ref Byte lpBuffer, Int32 nNumberOfBytesToRead, ref Int32 lpNumOfBytesRead, ref OVERLAPPED lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern Int32 WaitForSingleObject(Int32 hHandle, Int32 dwMilliseconds);

		/// <summary>
		/// lpOverlapped is an Int32 here, so passing 0 gives a plain synchronous write.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern Boolean WriteFile(Int32 hFile, ref Byte lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumOfBytesWritten, Int32 lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern Boolean CloseHandle(Int32 hObject);

		/// <summary>
		/// Returns the handle as an Int32; the handle parameters of the other kernel32 calls here
		/// use the same type, so the value can be passed straight to them.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern Int32 CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, ref SECURITY_ATTRIBUTES lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, UInt32 hTemplateFile);
	} 
	#endregion Kernel32
}
