using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelleRel
{
	public static class DisplayDevices
	{
		#region EnumDisplayDevices
		private const int EDD_GET_DEVICE_INTERFACE_NAME = 0x00000001;

		private struct DISPLAY_DEVICE
		{
			[MarshalAs(UnmanagedType.U4)]
			public int cb;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DeviceName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceString;
			[MarshalAs(UnmanagedType.U4)]
			public DisplayDeviceStateFlags StateFlags;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceID;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string DeviceKey;
		}

		[Flags()]
		enum DisplayDeviceStateFlags : int
		{
			/// <summary>The device is part of the desktop.</summary>
			AttachedToDesktop = 0x1,
			MultiDriver = 0x2,
			/// <summary>The device is the primary desktop device.</summary>
			PrimaryDevice = 0x4,
			/// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
			MirroringDriver = 0x8,
			/// <summary>The device is VGA compatible.</summary>
			VGACompatible = 0x10,
			/// <summary>The device is removable; it cannot be the primary display.</summary>
			Removable = 0x20,
			/// <summary>The device has more display modes than its output devices support.</summary>
			ModesPruned = 0x8000000,
			Remote = 0x4000000,
			Disconnect = 0x2000000
		}

		[DllImport("user32.dll")]
		private static extern Boolean EnumDisplayDevices(string lpDevice, uint iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, uint dwFlags);
		
		public static List<string> GetListOfDisplayDevices()
		{
			List<string> listResult = new List<string>();
			uint deviceNum = 0;
			bool bNoMore = false;
			DISPLAY_DEVICE d;

			while (!bNoMore)
			{
				bNoMore = true;

				d = new DISPLAY_DEVICE();
				d.cb = Marshal.SizeOf(d);
				bool primDevice = false;
				if (EnumDisplayDevices(null, deviceNum, ref d, 0))
				{
					bNoMore = false;
					if (d.StateFlags.HasFlag(DisplayDeviceStateFlags.AttachedToDesktop))
					{
						if (d.StateFlags.HasFlag(DisplayDeviceStateFlags.PrimaryDevice))
						{
							primDevice = true;
						}
						
						d.cb = Marshal.SizeOf(d);
						if (EnumDisplayDevices(d.DeviceName, 0, ref d, EDD_GET_DEVICE_INTERFACE_NAME))
						{
							bNoMore = false;
							string deviceDetails = d.DeviceString +" (DeviceName="+ d.DeviceName +", DeviceID="+ d.DeviceID +")";
							if (primDevice)
							{
								listResult.Insert(0,(deviceDetails));
								//Device is the primary device                                
							}
							else
							{
								listResult.Add(deviceDetails);
							}
						}
					}
					d.cb = Marshal.SizeOf(d);
				}
				deviceNum++;
			}
			return listResult;
		}
		#endregion


		#region DisplaySettings
		/// <summary>This function is used to return a more readable orientation string.</summary>
		public static string getRotationString(ScreenOrientation so)
		{
			StringBuilder out_text = new StringBuilder();
			switch (so)
			{
				case ScreenOrientation.Angle0:
				case ScreenOrientation.Angle180:
					out_text.Append("Landscape");
					break;
				case ScreenOrientation.Angle90:
				case ScreenOrientation.Angle270:
					out_text.Append("Portrait");
					break;
				default:
					out_text.Append("Orientation Unknown");
					break;
			}
			switch (so)
			{
				case ScreenOrientation.Angle180:
				case ScreenOrientation.Angle270:
					out_text.Append(" (flipped)");
					break;
			}
			return out_text.ToString();
		}	
		#endregion
		
	}
}
