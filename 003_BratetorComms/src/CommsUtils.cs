/*
 * Finds connected touch controllers and builds the text entries used to choose one of them. A
 * table of supported devices comes from the active customization; each row holds a vendor ID,
 * application and bootloader product IDs, and a controller type.
 * createListOfConnectedTouchControllers enumerates HID paths for every row and keeps the ones that
 * connect. It can add version, serial number and location fields and pad them into columns. The
 * result goes into connectedControllers, which ResetAllUSBControllers walks later and
 * ConnectBySerialNumber expects as input. Static helpers convert between HID device paths and the
 * bracketed device detail strings.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Globalization;     //In order to use the HEX string number style - NumberStyles.HexNumber
using System.IO.Ports;          //In order to use the parity and stop bit definition data
using Bratetor.Utils;

namespace Bratetor.Comms
{
	public class CommsUtils
	{
		/// <summary>
		/// While DebugWrite is false, tsLog prints nothing.
		/// </summary>
		readonly bool DebugWrite = false;
		protected void tsLog(string s)
		{
			if (DebugWrite)
			{
				DateTime timeNow = DateTime.Now;
				System.Console.WriteLine("\nCommsUtils.cs : {0:HH:mm:ss.fff}\t {1}", timeNow, s);
			}
		}

		/// <summary>
		/// A null value means the table has not been built. It is filled on first enumeration and
		/// set back to null when no flag is enabled.
		/// </summary>
		List<TouchControllerDetails> listOfTouchControllersToSupport = null;

		/// <summary>
		/// The same list object is returned to callers, so a later enumeration or clearList also
		/// changes the list a caller already holds.
		/// </summary>
		List<string> connectedControllers = new List<string>();

		/// <summary>
		/// This marker is appended to entries for controllers found in bootloader mode.
		/// getDevicePathFromDeviceDetails strips it again.
		/// </summary>
		public static string blMarker = "##bl##";
		public static string string_NOTHING_CONNECTED = "No controllers found";

		/// <summary>
		/// These are the prefix and suffix of a HID device path. getDeviceDetailsFromDevicePath
		/// removes them and getDevicePathFromDeviceDetails puts them back.
		/// </summary>
		private static string devicePath_Start = "\\\\?\\hid#";
		private static string devicePath_End = "#{4d1e55b2-f16f-11cf-88cb-001111000030}";


		/// <summary>
		/// Constructor
		/// </summary>
		public CommsUtils()
		{
		}

		public void clearList()
		{
			connectedControllers.Clear();
		}

		private void defineTouchControllerSupport()
		{
			bool Bratetor_ZXY100_Supported = false;
			bool BratetorAlternate_ZXY100_Supported = false;
			bool Bratetor_ZXY110_Supported = false;
			bool Bratetor_ZXY150_Supported = false;
			bool Bratetor_ZXY200_Supported = false;
			bool BratetorAlternate_ZXY200_Supported = false;
			bool Bratetor_ZXY300_Supported = false;
			bool Bratetor_ZXY500_Supported = false;
			bool T1_ZXY200_Supported = false;
			bool T1_ZXY300_Supported = false;
			bool OBVOTEC_ZXY100_Supported = false;
			bool ELVEZA_HID_ETS_Supported = false;

			// The Normal customization gets the default set plus BratetorAlternate_ZXY200. Any
			// other customization not listed gets the default set without it.
			switch (Customizations.thisCustomization)
			{
				case Customizations.CustomizationOptions.ElectrostaticUsb:
					BratetorAlternate_ZXY200_Supported = true;
					break;

				case Customizations.CustomizationOptions.ElvezaOnOff:
					Bratetor_ZXY100_Supported = true;
					ELVEZA_HID_ETS_Supported = true;
					break;

				case Customizations.CustomizationOptions.ZensavioUsb:
					OBVOTEC_ZXY100_Supported = true;
					break;

				case Customizations.CustomizationOptions.SynevelQuavilorOnOff:
					Bratetor_ZXY500_Supported = true;
					T1_ZXY200_Supported = true;
					break;

				default:
					if (Customizations.thisCustomization == Customizations.CustomizationOptions.Normal)
					{
						BratetorAlternate_ZXY200_Supported = true;
					}

					Bratetor_ZXY100_Supported = true;
					BratetorAlternate_ZXY100_Supported = true;
					Bratetor_ZXY110_Supported = true;
					Bratetor_ZXY150_Supported = true;
					Bratetor_ZXY200_Supported = true;
					Bratetor_ZXY300_Supported = true;
					Bratetor_ZXY500_Supported = true;
					break;
			}


			// None of the flag sets chosen above trips the conflict rules in the public overload.
			defineTouchControllerSupport(Bratetor_ZXY100_Supported, BratetorAlternate_ZXY100_Supported, Bratetor_ZXY110_Supported, Bratetor_ZXY150_Supported,
																	Bratetor_ZXY200_Supported, BratetorAlternate_ZXY200_Supported, Bratetor_ZXY300_Supported,
																	Bratetor_ZXY500_Supported, T1_ZXY200_Supported, T1_ZXY300_Supported, OBVOTEC_ZXY100_Supported, ELVEZA_HID_ETS_Supported);
		}

		public void defineTouchControllerSupport(bool Bratetor_ZXY100_Supported, bool BratetorAlternate_ZXY100_Supported,
																							bool Bratetor_ZXY110_Supported, bool Bratetor_ZXY150_Supported,
																							bool Bratetor_ZXY200_Supported, bool BratetorAlternate_ZXY200_Supported,
																							bool Bratetor_ZXY300_Supported, bool Bratetor_ZXY500_Supported,
																							bool T1_ZXY200_Supported, bool T1_ZXY300_Supported, bool OBVOTEC_ZXY100_Supported,
																							bool ELVEZA_HID_ETS_Supported)
		{
			#region Check the providled option selection is supported by the COMMS DLL
			//Check the providled option selection is supported by the COMMS DLL
			bool foundAConflictingSelection = false;

			// This first rule throws if any Bratetor flag other than ZXY500 is combined with the
			// OBVOTEC or T1 flags. The SynevelQuavilorOnOff set (ZXY500 with T1_ZXY200) therefore
			// passes.
			if (Bratetor_ZXY100_Supported ||
				BratetorAlternate_ZXY100_Supported ||
				Bratetor_ZXY110_Supported ||
				Bratetor_ZXY150_Supported ||
				Bratetor_ZXY200_Supported ||
				Bratetor_ZXY300_Supported)
			{
				if (OBVOTEC_ZXY100_Supported || T1_ZXY200_Supported || T1_ZXY300_Supported)
				{
					foundAConflictingSelection = true;
				}
			}

			// Plain Bratetor_ZXY100 is left out of this group, so it can be combined with
			// ELVEZA_HID_ETS, as ElvezaOnOff does.
			if (BratetorAlternate_ZXY100_Supported ||
				Bratetor_ZXY110_Supported ||
				Bratetor_ZXY150_Supported ||
				Bratetor_ZXY200_Supported ||
				Bratetor_ZXY300_Supported ||
				Bratetor_ZXY500_Supported)
			{
				if (ELVEZA_HID_ETS_Supported)
				{
					foundAConflictingSelection = true;
				}
			}

			// This rule fires only when the OBVOTEC flag, a T1 flag and the ELVEZA flag are all
			// set together.
			if (OBVOTEC_ZXY100_Supported)
			{
				if (T1_ZXY200_Supported || T1_ZXY300_Supported)
				{
					if (ELVEZA_HID_ETS_Supported)
					{
						foundAConflictingSelection = true;
					}
				}
			}

			if (foundAConflictingSelection)
			{
				throw new Exception("defineTouchControllerSupport: Unable to support the selected VID:PID combinations.");
			}
			#endregion

			// Rows are added in a fixed order, and enumeration follows that order. The ELVEZA flag
			// adds two rows. Each row is vendor ID, application product ID, bootloader product ID
			// and type.
			listOfTouchControllersToSupport = new List<TouchControllerDetails>();

			if (Bratetor_ZXY100_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0005, 0x000A, TouchController.TouchControllerType.ZXY100));
			}

			if (BratetorAlternate_ZXY100_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0008, 0x000A, TouchController.TouchControllerType.ZXY100));
			}

			if (Bratetor_ZXY110_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0009, 0x000D, TouchController.TouchControllerType.ZXY110));
			}

			if (Bratetor_ZXY150_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0014, 0x0015, TouchController.TouchControllerType.ZXY150));
			}

			if (Bratetor_ZXY200_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0006, 0x000B, TouchController.TouchControllerType.ZXY200));
			}

			if (BratetorAlternate_ZXY200_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0018, 0x000B, TouchController.TouchControllerType.ZXY200));
			}

			if (Bratetor_ZXY300_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x14C8, 0x0007, 0x000C, TouchController.TouchControllerType.ZXY300));
			}

			if (OBVOTEC_ZXY100_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x2ADE, 0x0000, 0x0001, TouchController.TouchControllerType.ZXY100));
			}

			if (ELVEZA_HID_ETS_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x2566, 0xD100, 0x0000, TouchController.TouchControllerType.ZXY100));
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x03F4, 0x1038, 0x0000, TouchController.TouchControllerType.ZXY100));
			}

			if (T1_ZXY200_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x292A, 0x001B, 0x001A, TouchController.TouchControllerType.ZXY200));
			}

			if (T1_ZXY300_Supported)
			{
				listOfTouchControllersToSupport.Add(new TouchControllerDetails(0x292A, 0x002B, 0x002A, TouchController.TouchControllerType.ZXY300));
			}

			if (listOfTouchControllersToSupport.Count == 0)
			{
				// Setting the table back to null makes the next enumeration rebuild it from the
				// customization. So an all-false call to this overload does not leave an empty
				// table.
				listOfTouchControllersToSupport = null;
			}
		}

		/// <summary>
		/// Loop through all touchscreens connected to the PC and capture their device details.
		/// The 'port' information is checked prior to use.
		/// </summary>
		public List<string> createListOfConnectedTouchControllers(bool bGetVersionsInfo)
		{
			if (listOfTouchControllersToSupport == null)
			{
				defineTouchControllerSupport();
			}

			List<string> rawDeviceDetals = new List<string>();

			List<string> appDevicePaths;
			List<string> blDevicePaths;

			List<string> allDevicePaths = new List<string>();

			for (int i = 0; i < listOfTouchControllersToSupport.Count; i++)
			{
				// Initialise all driver
				var allDevices = new Win32HIDDevice(listOfTouchControllersToSupport[i].usbVendorId, listOfTouchControllersToSupport[i].usbProductId_App, 0x04, "");
				appDevicePaths = allDevices.ListDevices();
				allDevices.DisconnectDevice();
				foreach (string appDevicePath in appDevicePaths)
				{
					allDevicePaths.Add(appDevicePath);
				}

				// Initialise all driver
				allDevices = new Win32HIDDevice(listOfTouchControllersToSupport[i].usbVendorId, listOfTouchControllersToSupport[i].usbProductId_Bl, -1, "");
				blDevicePaths = allDevices.ListDevices();
				allDevices.DisconnectDevice();
				foreach (string blDevicePath in blDevicePaths)
				{
					allDevicePaths.Add(blDevicePath);
				}

				// allDevicePaths is not cleared between rows, so earlier paths are visited again.
				// The Contains check keeps each "(path)" entry only once.
				foreach (string path in allDevicePaths)
				{
					// Parentheses are added because Connect and getDevicePathFromDeviceDetails
					// read the path from between "(" and ")".
					string rawDeviceDetail = "(" + path + ")";
					if (!rawDeviceDetals.Contains(rawDeviceDetail))
					{
						rawDeviceDetals.Add(rawDeviceDetail);
					}
				}
			}

			TouchController thisTouchController = null;

			connectedControllers.Clear();
			for (int i = 0; i < rawDeviceDetals.Count; i++)
			{
				string thisRawDeviceDetail = rawDeviceDetals[i];
				thisTouchController = null;
				// Connect leaves the controller null when it cannot be opened, so that path does
				// not appear in the list. Each controller that does connect is disconnected once
				// its entry is built.
				Connect(ref thisTouchController, thisRawDeviceDetail);

				if (thisTouchController != null)
				{
					string temp = thisRawDeviceDetail;
					if (bGetVersionsInfo)
					{
						temp = GetVersionsInfo(ref thisTouchController, thisRawDeviceDetail);
					}

					connectedControllers.Add(temp);
					thisTouchController.Disconnect();
				}
			}

			if (bGetVersionsInfo)
			{
				int indexMaxLocationForControllerName = 0;
				int indexMaxLocationForHardwareVersion = 0;
				int indexMaxLocationForFwVersion = 0;
				int indexMaxLocationForBlVersion = 0;
				int indexMaxLocationForSerialNumber = 0;
				int indexMaxLocationForLocation = 0;
				int indexMaxLocationForInterface = 0;

				// The calls are chained, each passing its result on. For example, the FW: column
				// must start at least 3 characters after the widest "ZXY" token that begins
				// furthest right. The final value from the "(vid_" call is not used afterwards.
				getMaxIndex(connectedControllers, "ZXY", ref indexMaxLocationForControllerName, ref indexMaxLocationForHardwareVersion);
				getMaxIndex(connectedControllers, "FW:", ref indexMaxLocationForHardwareVersion, ref indexMaxLocationForFwVersion);
				getMaxIndex(connectedControllers, "BLFW:", ref indexMaxLocationForFwVersion, ref indexMaxLocationForBlVersion);
				getMaxIndex(connectedControllers, "[sn=", ref indexMaxLocationForBlVersion, ref indexMaxLocationForSerialNumber);
				getMaxIndex(connectedControllers, "[loc=", ref indexMaxLocationForSerialNumber, ref indexMaxLocationForLocation);
				getMaxIndex(connectedControllers, "(vid_", ref indexMaxLocationForLocation, ref indexMaxLocationForInterface);

				for (int i = 0; i < connectedControllers.Count; i++)
				{
					string rawDeviceDetail = connectedControllers[i];

					// Each field is padded forward to its column start. A field that is missing
					// from an entry leaves that entry unchanged.
					rawDeviceDetail = getAlignedString(rawDeviceDetail, "FW:", indexMaxLocationForHardwareVersion);
					rawDeviceDetail = getAlignedString(rawDeviceDetail, "BLFW:", indexMaxLocationForFwVersion);
					rawDeviceDetail = getAlignedString(rawDeviceDetail, "[sn=", indexMaxLocationForBlVersion);
					rawDeviceDetail = getAlignedString(rawDeviceDetail, "[loc=", indexMaxLocationForSerialNumber);
					rawDeviceDetail = getAlignedString(rawDeviceDetail, "(vid_", indexMaxLocationForLocation);

					connectedControllers[i] = rawDeviceDetail;
				}
			}

			if (connectedControllers.Count == 0)
			{
				// An empty result becomes a single placeholder entry, so callers always get at
				// least one string.
				connectedControllers.Add(string_NOTHING_CONNECTED);
			}

			return connectedControllers;
		}

		private void getMaxIndex(List<string> allControllers, string searchSring, ref int maxStartIndexForThisString, ref int minStartIndexForNextString)
		{
			int maxStringLength = 0;
			// This scans the connectedControllers field. maxStartIndexForThisString only grows
			// from the value passed in. Worked example: "FW:1.0 " at 7 and "FW:12.34 " at 9 give a
			// maximum start of 9 and a widest token of 8, so the next column starts at 9+3+8=20.
			foreach (string stringToSearch in connectedControllers)
			{
				int foundAt = 0, foundAtNextSpace = 0;
				int thisStringLength = 0;

				foundAt = stringToSearch.IndexOf(searchSring);
				if (foundAt != -1)
				{
					if (foundAt > maxStartIndexForThisString)
					{
						maxStartIndexForThisString = foundAt;
					}

					foundAtNextSpace = stringToSearch.IndexOf(" ", foundAt);
					// A token with no space after it gives a negative length, which never replaces
					// the running maximum.
					thisStringLength = foundAtNextSpace - foundAt;

					if (maxStringLength < thisStringLength)
					{
						maxStringLength = thisStringLength;
					}
				}
			}

			minStartIndexForNextString = maxStartIndexForThisString + 3 + maxStringLength;
		}

		/// <summary>
		/// Insert dummy spaces into the input string at the start position of the browser list string
		/// </summary>
		/// <param name="origString"> input string</param>
		/// <param name="searchString"> string at which to add spaces, relative to the startIndex</param>
		/// <param name="startIndex"> startIndex from the beginning of the string</param>
		private string getAlignedString(string origString, string searchString, int startIndex)
		{
			string workingString = origString;

			if (workingString.Contains(searchString))
			{
				// One space is inserted before the first occurrence until that occurrence reaches
				// startIndex. For "ZXY100 FW:1" with startIndex 10, FW: is at 7, so three spaces
				// are inserted. A token already at or past startIndex is left alone.
				while (workingString.IndexOf(searchString) < startIndex)
				{
					workingString = workingString.Insert(workingString.IndexOf(searchString), " ");
				}
			}


			return workingString;
		}

		public string getSerialNumber(string deviceDetail)
		{
			string result = null;

			if (deviceDetail == null)
			{
				return null;
			}

			// The result is the text starting two characters after the last ")". For "(vid_x)
			// 1234" that is "1234". Math.Min turns a trailing ")" into "". With no ")", or with
			// ")" at index 0, the result is null.
			int indexof = deviceDetail.LastIndexOf(')');

			if (indexof > 0)
			{
				indexof = Math.Min(indexof + 2, deviceDetail.Length);
				result = deviceDetail.Substring(indexof);
			}

			return result;
		}

		public string stripBracketsFromDeviceDetails(string s)
		{
			string result = "";

			string lookFor = "(";
			// This returns the lower-cased text between the first "(" and the next ")". It returns
			// "" when either is missing or nothing lies between them.
			int foundAt = s.IndexOf(lookFor);
			if (foundAt != -1)
			{
				s = s.Substring(foundAt + lookFor.Length);

				lookFor = ")";
				int i = s.IndexOf(lookFor);
				if (i > 0)
				{
					result = s.Substring(0, i);
				}
			}

			return result.ToLower();
		}

		/// <summary>
		/// Access the PID on the touch controller, via the newDeviceDetails string
		/// initialise the TouchController via the relevant Application or Bootloader interface
		/// </summary>
		public TouchController Connect(ref TouchController touchController, string newDeviceDetails)
		{
			tsLog("START: Connect() ...");
			// The lookup creates the controller through the ref argument, or leaves it null for
			// unknown details. It connects in whatever mode that controller's port already has. On
			// failure both the port and the controller are set to null, and the return value
			// always matches the ref argument.
			TouchControllerDetails.getTouchControllerForDeviceDetails(ref touchController, newDeviceDetails);

			if (touchController != null)
			{
				touchController.DeviceDetails = newDeviceDetails;
				tsLog("tc.Connect() ...");
				if (!touchController.Connect(touchController.commsPort.commsPortMode))
				{
					touchController.commsPort = null;
					touchController = null;
				}
			}

			if (touchController == null)
			{
				tsLog("touchController is null");
			}
			else if (touchController.commsPort == null)
			{
				tsLog("touchController.commsPort is null");
			}

			tsLog("END: Connect() ...");
			return touchController;
		}

		public bool ConnectBySerialNumber(ref TouchController touchController, ref List<string> listOfAllControllers, int serialNum)
		{
			if (listOfAllControllers == null)
			{
				return false;
			}

			// The serial number is matched as a 24-digit zero-padded decimal substring anywhere in
			// an entry. For example 42 becomes "000000000000000000000042". The first matching
			// entry that connects wins.
			string searchSering = String.Format("{0:D24}", serialNum);

			foreach (string aController in listOfAllControllers)
			{
				if (aController.Contains(searchSering))
				{
					Connect(ref touchController, aController);
					if (touchController != null)
					{
						touchController.manageBaseFirmwareRelease();
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// This will only work with the USB port, and will reset any controllers connected in the APP mode  PLUS
		/// any controllers connected in RS232 mode irrelevant of whether they are in the APP of the bootloader
		/// </summary>
		public void ResetAllUSBControllers()
		{
			TouchController thisTouchController = null;

			// This walks the entries from the last enumeration, which may include version text and
			// the placeholder entry.
			for (int i = 0; i < connectedControllers.Count; i++)
			{
				thisTouchController = null;
				string thisRawDeviceDetail = connectedControllers[i];

				TouchControllerDetails.getTouchControllerForDeviceDetails(ref thisTouchController, thisRawDeviceDetail);

				if (thisTouchController != null)
				{
					thisTouchController.DeviceDetails = thisRawDeviceDetail;
					if (thisTouchController.Connect(thisTouchController.commsPort.commsPortMode))
					{
						thisTouchController.ResetController();
						thisTouchController.Disconnect();
					}
				}
			}
		}

		/// <summary>
		/// Report all the version details associated with the controller
		/// </summary>
		public string GetVersionsInfo(ref TouchController touchController, string deviceDetails)
		{
			tsLog("START: GetVersionsInfo");
			string result = "";

			string hwVersion = "UNKNOWN";
			string FwVersion = "UNKNOWN";
			string BlVersion = "UNKNOWN";

			// The application firmware version is requested only in APP mode; in BL mode it stays
			// "UNKNOWN". The hardware and bootloader versions are requested in both modes.
			if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
			{
				FwVersion = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
			}

			hwVersion = touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);
			BlVersion = touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID);

			// The result has the form "<hw> FW:<fw> BLFW:<bl>", optionally followed by [sn=...]
			// and [loc=...], then the device details. The column alignment code searches for these
			// same tokens.
			result = hwVersion + " FW:" + FwVersion + " BLFW:" + BlVersion;

			if (deviceDetails.Contains("vid_"))
			{
				string sn = touchController.GetCommsSerialNumber();

				// A serial number is appended only when it is known and longer than one character.
				if (sn != "UNKNOWN" && sn.Length > 1)
				{
					result = result + " [sn=" + sn + "]";
				}

				string thisLocationInformation = Bratetor.Utils.RalviLix.GetDeviceLocationInformation(deviceDetails);
				result = result + " [loc=" + thisLocationInformation + "]";
			}

			result = result + " " + deviceDetails;

			if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
			{
				result += blMarker;
			}

			tsLog("END: GetVersionsInfo");
			return result;
		}

		public static string getDeviceDetailsFromDevicePath(int vendorId, int productId, int collectionId, string devicePath)
		{
			string result = "";

			//Check the string starts as expected

			int foundAt = 0;
			// The prefix must sit at index 0 and the path must end with the suffix; otherwise the
			// result is "". What lies between them is returned. For example
			// "\\?\hid#vid_1a2b&pid_0005#x" followed by the suffix gives "vid_1a2b&pid_0005#x".
			foundAt = devicePath.IndexOf(devicePath_Start);

			if (foundAt != 0)
			{
				return "";
			}

			devicePath = devicePath.Remove(foundAt, devicePath_Start.Length);

			if (!devicePath.EndsWith(devicePath_End))
			{
				return "";
			}

			//Check the string ends as expected
			foundAt = devicePath.IndexOf(devicePath_End);
			if (foundAt == -1)
			{
				return "";
			}

			result = devicePath.Substring(0, foundAt);

			return result;
		}

		public static string getDevicePathFromDeviceDetails(int newCollection, string deviceDetails)
		{
			string result = "";

			// The bracket positions are taken before the marker is removed. After removal, the
			// last ")" must be the final character, or "" is returned.
			int startIndex = deviceDetails.IndexOf("(");
			int endIndex = deviceDetails.LastIndexOf(")");

			if (deviceDetails.EndsWith(blMarker))
			{
				deviceDetails = deviceDetails.Replace(blMarker, "");
			}

			if (startIndex > endIndex || endIndex < deviceDetails.Length - 1)
			{
				return result;
			}

			int subStringLength = endIndex - startIndex; ;

			deviceDetails = deviceDetails.Substring(startIndex + 1, subStringLength - 1);

			result = devicePath_Start + deviceDetails;


			//Find the item, remove it and replace it with the collection number.
			if (newCollection > -1)
			{
				string lookFor = "&col";
				int foundAt = result.IndexOf(lookFor);
				if (foundAt == -1)
				{
					return "";
				}

				//Sections to remove...
				string carveOut = result.Substring(foundAt, lookFor.Length + 2);
				string newValue = lookFor + newCollection.ToString("X2").ToLower();

				result = result.Replace(carveOut, newValue);

				result = result.Substring(0, result.Length - 4);

				newValue = (newCollection - 1).ToString("X4").ToLower();

				result += newValue;
			}

			result += devicePath_End;


			return result;
		}

		public static string getRegexForHidDevice(ushort VID, ushort PID, short CID)
		{
			// VID and PID are written as lower-case 4-digit hex. When CID is not -1, a "&col" part
			// with 2 hex digits is required, with any non-space characters allowed before it. For
			// example VID 0x1A2B, PID 5 and CID 4 give "...vid_1a2b&pid_0005\S*&col04\S+" followed
			// by the suffix.
			string result = @"\\" + @"?\\" + "hid" + @"#vid_" + VID.ToString("x4") + "&pid_" + PID.ToString("x4");

			if (CID != -1)
			{
				result = result + @"\S*";
				result = result + "&col" + CID.ToString("x2");
			}

			result = result + @"\S+";
			result = result + "{4d1e55b2-f16f-11cf-88cb-001111000030}";

			return result;
		}
	}
}
