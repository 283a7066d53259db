using System;
using System.Runtime.InteropServices;

/* Win32 API declarations used by Win32HIDDevice (hid.dll, setupapi.dll, kernel32.dll, user32.dll).
 * Win32Kernel32 and Win32User32 are the Bratetor.Comms ones (003 Win32.cs) with the constants
 * Win32HIDDevice uses. */
namespace Bratetor.SolriTro
{
	#region HID

	public class Win32HID
	{
		public const Int32 DBT_DEVICEARRIVAL = 0x8000;
		public const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;
		public const Int32 DBT_DEVTYP_DEVICEINTERFACE = 5;

		[StructLayout(LayoutKind.Sequential)]
		public struct HIDD_ATTRIBUTES
		{
			public Int32 Size;
			public UInt16 VendorID;
			public UInt16 ProductID;
			public UInt16 VersionNumber;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct HIDP_CAPS
		{
			public Int16 Usage;
			public Int16 UsagePage;
			public Int16 InputReportByteLength;
			public Int16 OutputReportByteLength;
			public Int16 FeatureReportByteLength;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			public Int16[] Reserved;
			public Int16 NumberLinkCollectionNodes;
			public Int16 NumberInputButtonCaps;
			public Int16 NumberInputValueCaps;
			public Int16 NumberInputDataIndices;
			public Int16 NumberOutputButtonCaps;
			public Int16 NumberOutputValueCaps;
			public Int16 NumberOutputDataIndices;
			public Int16 NumberFeatureButtonCaps;
			public Int16 NumberFeatureValueCaps;
			public Int16 NumberFeatureDataIndices;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class DEV_BROADCAST_HDR
		{
			public Int32 dbch_size;
			public Int32 dbch_devicetype;
			public Int32 dbch_reserved;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public class DEV_BROADCAST_DEVICEINTERFACE_1
		{
			public Int32 dbcc_size;
			public Int32 dbcc_devicetype;
			public Int32 dbcc_reserved;
			[MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 16)]
			public Byte[] dbcc_classguid;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
			public Char[] dbcc_name;
		}

		[DllImport("hid.dll", SetLastError = true)]
		public static extern void HidD_GetHidGuid(ref Guid HidGuid);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_GetAttributes(Int32 HidDeviceObject, ref HIDD_ATTRIBUTES Attributes);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_GetPreparsedData(Int32 HidDeviceObject, ref IntPtr PreparsedData);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_FreePreparsedData(ref IntPtr PreparsedData);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Int32 HidP_GetCaps(IntPtr PreparsedData, ref HIDP_CAPS Capabilities);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_FlushQueue(Int32 HidDeviceObject);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_SetFeature(Int32 HidDeviceObject, ref Byte lpReportBuffer, Int32 ReportBufferLength);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_GetFeature(Int32 HidDeviceObject, ref Byte lpReportBuffer, Int32 ReportBufferLength);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_SetNumInputBuffers(Int32 HidDeviceObject, Int32 NumberBuffers);

		[DllImport("hid.dll", SetLastError = true)]
		public static extern Boolean HidD_GetSerialNumberString(Int32 HidDeviceObject, IntPtr Buffer, UInt32 BufferLength);
	}
	#endregion HID

	#region SetupAPI

	public class Win32SetupAPI
	{
		public const Int32 DIGCF_PRESENT = 0x02;
		public const Int32 DIGCF_DEVICEINTERFACE = 0x10;
		public const Int32 DIGCF_INTERFACEDEVICE = DIGCF_DEVICEINTERFACE;

		[StructLayout(LayoutKind.Sequential)]
		public struct SP_DEVICE_INTERFACE_DATA
		{
			public Int32 cbSize;
			public Guid InterfaceClassGuid;
			public Int32 Flags;
			public IntPtr Reserved;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public struct SP_DEVICE_INTERFACE_DETAIL_DATA
		{
			public Int32 cbSize;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public String DevicePath;
		}

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, String Enumerator, Int32 hwndParent, Int32 Flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		public static extern Boolean SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, Int32 DeviceInfoData, ref Guid InterfaceClassGuid, Int32 MemberIndex, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern Boolean SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, Int32 DeviceInterfaceDetailDataSize, ref Int32 RequiredSize, IntPtr DeviceInfoData);

		[DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern Boolean SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA DeviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA DeviceInterfaceDetailData, Int32 DeviceInterfaceDetailDataSize, ref Int32 RequiredSize, IntPtr DeviceInfoData);

		[DllImport("setupapi.dll", SetLastError = true)]
		public static extern Int32 SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
	}
	#endregion SetupAPI

	#region User32

	public class Win32User32
	{
		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr NotificationFilter, Int32 Flags);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern Boolean UnregisterDeviceNotification(IntPtr Handle);
	}
	#endregion User32

	#region Kernel32

	public class Win32Kernel32
	{
		public const UInt32 GENERIC_READ = 0x80000000;
		public const UInt32 GENERIC_WRITE = 0x40000000;
		public const UInt32 FILE_SHARE_READ = 0x00000001;
		public const UInt32 FILE_SHARE_WRITE = 0x00000002;
		public const UInt32 OPEN_EXISTING = 3;
		public const UInt32 FILE_FLAG_OVERLAPPED = 0x40000000;
		public const Int32 INVALID_HANDLE_VALUE = -1;
		public const Int32 WAIT_OBJECT_0 = 0;
		public const Int32 WAIT_TIMEOUT = 0x102;

		public struct SECURITY_ATTRIBUTES
		{
			public Int32 nLength;
			public IntPtr lpSecurityDescriptor;
			public Int32 bInheritHandle;
		}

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

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern Int32 ReadFile(Int32 hFile, ref Byte lpBuffer, Int32 nNumberOfBytesToRead, ref Int32 lpNumOfBytesRead, ref OVERLAPPED lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern Int32 WaitForSingleObject(Int32 hHandle, Int32 dwMilliseconds);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern Boolean WriteFile(Int32 hFile, ref Byte lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumOfBytesWritten, Int32 lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern Boolean CloseHandle(Int32 hObject);

		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern Int32 CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, ref SECURITY_ATTRIBUTES lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, UInt32 hTemplateFile);
	}
	#endregion Kernel32
}
