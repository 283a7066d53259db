/*
 * Wraps one Win32 HID device. It lists HID interfaces through SetupAPI, opens the one whose path
 * matches, and reads and writes input, output and feature reports on it. GetDevicePathName fills
 * the shared globalDeviceInterfaceDetailData for one enumeration index. ListDevices, ConnectDevice
 * and the two serial-number lookups call it in a loop with a rising index. ConnectDevice must
 * succeed before the report calls, because they size their buffers from Capabilities, which is
 * filled only after a handle opens. OnDeviceChange turns matching arrival and removal broadcasts
 * into the DeviceAttached and DeviceRemoved events.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System.Runtime.InteropServices;                                                                      // DllImport
using Microsoft.Win32.SafeHandles;                                                                        // SafeFileHandle
using System.ComponentModel;                                                                               // Win32Exception
using System.Threading;                                                                                    // WaitForSingleObject

using System.Windows.Forms;
using Bratetor.Utils;

namespace Bratetor.Comms
{
	/// <summary>
	/// Each instance is bound to one VID, PID and optional collection index, and keeps at most one
	/// open handle in deviceHandle.
	/// </summary>
	public class Win32HIDDevice
    {
        /// <summary>
        /// Fixed at false, so tsLog writes nothing.
        /// </summary>
        private static readonly bool DebugWrite = false;

        public UInt16 VID;
        public UInt16 PID;
        /// <summary>
        /// The collection index. -1, set by the three-argument constructor, matches on VID and PID
        /// only; any other value adds "&amp;COLnn" to the match in MatchesConnectedDevice.
        /// </summary>
        public Int16 CID;

        /// <summary>
        /// The HID interface class GUID from HidD_GetHidGuid. It is used to enumerate devices and
        /// is passed to the change notifier.
        /// </summary>
        private Guid hidGuid;

        /// <summary>
        /// Filled by HidD_GetPreparsedData in GetDeviceCapabilities and freed by CloseDevice.
        /// </summary>
        private IntPtr preparsedData;

        /// <summary>
        /// Set by ConnectDevice. ReadInputReport, WriteFeatureReport, ReadFeatureReport and
        /// DisconnectDevice check it; WriteOutputReport does not.
        /// </summary>
        private bool DeviceConnected = false;

        /// <summary>
        /// Overwritten by every GetDevicePathName call, so callers must read its DevicePath
        /// straight after a true return.
        /// </summary>
        internal Win32SetupAPI.SP_DEVICE_INTERFACE_DETAIL_DATA globalDeviceInterfaceDetailData;

        /// <summary>
        /// Its report lengths include the leading report-ID byte and size every report buffer in
        /// this class.
        /// </summary>
        internal Win32HID.HIDP_CAPS Capabilities;

        internal Win32HID.HIDD_ATTRIBUTES DeviceAttributes;

        /// <summary>
        /// -1 means the open failed; this field holds the last handle opened, including the ones
        /// the serial lookups open and then close.
        /// </summary>
        private Int32 deviceHandle;

        /// <summary>
        /// Used as the overlapped read event in ReadInputReport; each GetDeviceHandle call replaces
        /// it with a new event.
        /// </summary>
        private Int32 eventObject;

        private String deviceDetails = "";						// Save so can call GetUSBSerialNumberString independently of ConnectDevice ..

        /// <summary>
        /// Set only by ConnectDevice. It reads "UNKNOWN" until a serial is read, and also when the
        /// device replies "?".
        /// </summary>
        private String usbSerialNumberString = "UNKNOWN";

        #region CustomMethods
        /// <summary>
        /// When enabled, writes the time with milliseconds and the message to the console.
        /// </summary>
        private static void tsLog(String s)
        {
            if (DebugWrite)
            {
                DateTime dt = DateTime.Now;
                Console.WriteLine("Win32HIDDevice.cs : {0:HH:mm:ss.fff}\t{1}", dt, s);
            }

        }

        /// <summary>
        /// Leaves VID, PID and CID at zero. That is the only state in which
        /// GetDeviceInstanceIdString and GetUSBSerialNumberString search; any other instance gets
        /// an empty string from them.
        /// </summary>
        public Win32HIDDevice()
        {
            //Placeholder constructor - Used to get HIDGUID only
            hidGuid = new Guid();

            Win32HID.HidD_GetHidGuid(ref hidGuid);
        }
        public Win32HIDDevice(UInt16 newVendorID, UInt16 newProductID, Int16 newCollection, String newDeviceDetails)
        {
			VID = newVendorID;

            PID = newProductID;
            
            CID = newCollection;

            deviceDetails = newDeviceDetails;
            
			hidGuid = new Guid();

            Win32HID.HidD_GetHidGuid(ref hidGuid);
        }

        /// <summary>
        /// Builds an instance with no collection index: CID is set to -1.
        /// </summary>
        public Win32HIDDevice(UInt16 newVendorID, UInt16 newProductID, String newDeviceDetails)
        {
            VID = newVendorID;

            PID = newProductID;

            CID = -1;

            deviceDetails = newDeviceDetails;

            hidGuid = new Guid();

            Win32HID.HidD_GetHidGuid(ref hidGuid);
        }

        public String USBSerialNumberString
        {
            get { return usbSerialNumberString; }
        }

        #region HID_DEVICE

        /// <summary>
        /// Frees only the preparsed data; the handle is closed separately by CloseDeviceHandle.
        /// </summary>
        private Boolean CloseDevice()
        {
            return Win32HID.HidD_FreePreparsedData(ref preparsedData);
        }


        /// <summary>
        /// Writes an output report to the connected HID device by issuing a control request over the OUT endpoint. 
        /// </summary>
        /// <param name="OutputData">The byte array to send, with the first byte equal to the leading report ID.</param>
        /// <returns>
        /// true if the report was written successfully, false otherwise
        /// </returns>
        public Boolean WriteOutputReport(Byte[] OutputData, Byte ReportID)
        {
            Boolean isWritten = false;
            Int32 bytesWritten = 0;

            // ... prepend the array with the report ID

            Byte[] myOutputData = new Byte[Capabilities.OutputReportByteLength];
            // The report ID comes from the ReportID argument, and OutputData is copied from its
            // index 0 into bytes 1 onward. With a 65-byte report, OutputData must hold at least 64
            // bytes or BlockCopy throws ArgumentException; any bytes beyond 64 are not sent.
            myOutputData[0] = ReportID;
            System.Buffer.BlockCopy(OutputData, 0, myOutputData, 1, myOutputData.Length - 1);

            // use WriteFile() for speed ....
            isWritten = Win32Kernel32.WriteFile (deviceHandle, ref myOutputData[0], myOutputData.Length, ref bytesWritten, 0);
            // A failed WriteFile raises Win32Exception with the last Win32 error, so the method
            // either returns true or throws.
            if (!isWritten)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return isWritten;
        }

        /// <summary>
        /// Issues an overlapped ReadFile and waits at most 25 ms on eventObject. It returns the
        /// report without its ID byte. It returns null when not connected, on timeout or failure,
        /// when the ID byte differs, or when every data byte is zero.
        /// </summary>
        public Byte[] ReadInputReport(Byte ReportID)
        {
            if (DeviceConnected)
            {
                Win32Kernel32.OVERLAPPED HIDOverlapped = new Win32Kernel32.OVERLAPPED();
                
                Byte[] DataReceived = new Byte[Capabilities.InputReportByteLength];
                // One byte shorter than the report: an InputReportByteLength of 65 returns the 64
                // bytes DataReceived[1..64].
                Byte[] DataToReturn = new Byte[Capabilities.InputReportByteLength - 1];

                Int32 BytesRead = 0;

                //Set up the overlapped structure.
                HIDOverlapped.Offset = 0;
                HIDOverlapped.OffsetHigh = 0;
                HIDOverlapped.hEvent = eventObject;

                DataReceived[0] = ReportID;

                Int32 result = Win32Kernel32.ReadFile(deviceHandle, ref DataReceived[0], Capabilities.InputReportByteLength, ref BytesRead, ref HIDOverlapped);
                // WAIT_OBJECT_0 is the only wait result that can return data.
                result = Win32Kernel32.WaitForSingleObject(eventObject, 25);
                switch (result)
                {
                    //  0                           0x00000000
                    case Win32Kernel32.WAIT_OBJECT_0:
                        // A report that starts with another report ID is dropped, not kept for a
                        // later call.
                        if (DataReceived[0] == ReportID)
                        {
                            // The flag becomes true on the first nonzero data byte, so a report is
                            // returned only if at least one data byte is nonzero.
                            Boolean dataReadIsAllZeros = false;
                            // Got read data, which is not all zeros ... 
                            for (Int32 i = 0; i < (Capabilities.InputReportByteLength - 1); i++)
                            {
                                DataToReturn[i] = DataReceived[i + 1];
                                if (DataToReturn[i] != 0)
                                {
                                    dataReadIsAllZeros = true;
                                }
                            }
                            if (dataReadIsAllZeros)
                            {
                                return (DataToReturn);
                            }
                        }
                        // Fail if ReportIDs did not match, or if clean all zeroes .....
                        return null;

                    // 0x102
                    case Win32Kernel32.WAIT_TIMEOUT:            //258:
                        // Cancels the read still pending on this handle before returning null.
                        Win32Kernel32.CancelIo(deviceHandle);
                        // Fail as reading of data timed-out ...
                        return null;

                    //0xFFFFFFFF
                    default: //  -1
                        // Any other wait result, such as WAIT_FAILED, is handled like a timeout.
                        Win32Kernel32.CancelIo(deviceHandle);
                        // Fail as reading of data failed ...
                        return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same layout as WriteOutputReport, but sized by FeatureReportByteLength and sent
        /// with HidD_SetFeature, so ReportData needs at least FeatureReportByteLength - 1 bytes. It
        /// returns false when not connected or when the call fails, rather than throwing.
        /// </summary>
        public Boolean WriteFeatureReport(Byte[] ReportData, Byte ReportID)
        {
            if (DeviceConnected)
            {
                Byte[] report = new Byte[Capabilities.FeatureReportByteLength];

                report[0] = ReportID;
                System.Buffer.BlockCopy(ReportData, 0, report, 1, Capabilities.FeatureReportByteLength - 1);

                Boolean isWritten = Win32HID.HidD_SetFeature(deviceHandle, ref report[0], Capabilities.FeatureReportByteLength);
                return isWritten;
            }

            return false;
        }

        /// <summary>
        /// Returns the whole buffer with the report ID still at index 0, unlike ReadInputReport,
        /// which strips it.
        /// </summary>
        public Byte[] ReadFeatureReport(Byte ReportID)
        {
            if (DeviceConnected)
            {
                Byte[] report = new Byte[Capabilities.FeatureReportByteLength];

                report[0] = ReportID;
                Boolean isRead = Win32HID.HidD_GetFeature(deviceHandle, ref report[0], Capabilities.FeatureReportByteLength);
                if (isRead)
                {
                    Boolean dataReadIsAllZeros = false;
                    // The scan starts at byte 0, the report ID. So a nonzero ID still in place
                    // after a successful call is enough to return the buffer, and only an all-zero
                    // buffer gives null.
                    foreach (Byte b in report)
                    {
                        if (b != 0)
                        {
                            dataReadIsAllZeros = true;
                            break;
                        }
                    }

                    if (dataReadIsAllZeros)
                    {
                        return report;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Must run after a handle is open; it replaces preparsedData and Capabilities, which the
        /// report methods use for buffer sizes.
        /// </summary>
        private void GetDeviceCapabilities()
        {
            tsLog("GetDeviceCapabilities: START");

            preparsedData = new IntPtr();

            Win32HID.HidD_GetPreparsedData(deviceHandle, ref preparsedData);

            Capabilities = new Win32HID.HIDP_CAPS();

            Win32HID.HidP_GetCaps(preparsedData, ref Capabilities);

            tsLog("GetDeviceCapabilities: END");
        }

        /// <summary>
        /// Attempts to locate a HID-class device. Only devices configured with matching vendor and product IDs are detected.
        /// </summary>
        /// <returns>Found device results.</returns>
        public string GetDeviceInstanceIdString(string usbSerialNumber)
        {
            // Walks every HID interface whose path contains deviceDetails, opens each one and
            // reads its serial string. It stops at the first serial equal to usbSerialNumber and
            // returns that device path, or "UNKNOWN" if none match.
            tsLog("GetDeviceInstanceIdString: START");

            if ( (VID != 0) || (PID != 0) || (CID != 0) )
            {
                return "";
            }

            // MUST find and test all current CommsPorts and USB260 controllers which match the serialStr.... 
            String new_deviceInstanceIdString = "UNKNOWN";
            String new_usbSerialNumberString = "UNKNOWN";
            Int32 nDev = 0;
            Boolean found = false;

            // GetDevicePathName runs before found is tested, so one more enumeration happens after
            // a match and overwrites globalDeviceInterfaceDetailData. That is why the matched path
            // is copied inside the loop.
            while ((GetDevicePathName(nDev++)) && (found == false))
            {
                if (globalDeviceInterfaceDetailData.DevicePath.Contains(deviceDetails))
                {
                    deviceHandle = GetDeviceHandle();
                    if (deviceHandle != -1)
                    {
                        tsLog("GetDeviceInstanceIdString: GetDeviceCapabilities() ...");
                        GetDeviceCapabilities();

                        // 126 bytes are allocated and the same size is passed as the buffer length
                        // to HidD_GetSerialNumberString.
                        IntPtr ptrToSN = Marshal.AllocHGlobal(126);
                        if (Win32HID.HidD_GetSerialNumberString(deviceHandle, ptrToSN, 126u))
                        {
                            new_usbSerialNumberString = Marshal.PtrToStringAuto(ptrToSN);

                            // A "?" reply is stored as "UNKNOWN", so a request for "UNKNOWN" also
                            // matches such a device.
                            if (new_usbSerialNumberString == "?")
                            {
                                new_usbSerialNumberString = "UNKNOWN";
                            }

                            if (new_usbSerialNumberString == usbSerialNumber)
                            {
                                found = true;
                                new_deviceInstanceIdString = globalDeviceInterfaceDetailData.DevicePath;
                            }
                        }
                    }
                    // Each candidate's handle is closed before the next is tried; this lookup
                    // never leaves the device open.
                    CloseDeviceHandle(deviceHandle);
                }
            }

            tsLog("GetDeviceInstanceIdString: END");

            return new_deviceInstanceIdString;
        }

        /// <summary>
        /// Attempts to locate a HID-class device. Only devices configured with matching vendor and product IDs are detected.
        /// </summary>
        /// <returns>Found device results.</returns>
        public string GetUSBSerialNumberString(string deviceInstanceId)
        {
            // Stops at the first path containing deviceInstanceId, even if opening it or reading
            // its serial then fails. It returns that serial, or "UNKNOWN" when nothing is read;
            // the usbSerialNumberString field is not changed.
            tsLog("GetUSBSerialNumberString: START");

            if ( (VID != 0) || (PID != 0) || (CID != 0) )
            {
                return "";
            }


            // MUST find and test all current CommsPorts and USB260 controllers which match the serialStr.... 
            String new_usbSerialNumberString = "UNKNOWN";

            Int32 devNum = 0;
            Boolean found = false;
            while ((GetDevicePathName(devNum++)) && (found == false))
            {
                tsLog("globalDeviceInterfaceDetailData.DevicePath=" + globalDeviceInterfaceDetailData.DevicePath);
                if (globalDeviceInterfaceDetailData.DevicePath.Contains(deviceInstanceId))
                {
                    found = true;
                    deviceHandle = GetDeviceHandle();
                    if (deviceHandle != -1)
                    {
                        tsLog("GetUSBSerialNumberString: GetDeviceCapabilities() ...");
                        GetDeviceCapabilities();

                        IntPtr ptrToSN = Marshal.AllocHGlobal(126);
                        if (Win32HID.HidD_GetSerialNumberString(deviceHandle, ptrToSN, 126u))
                        {
                            new_usbSerialNumberString = Marshal.PtrToStringAuto(ptrToSN);
                            
                            if (new_usbSerialNumberString == "?")
                            {
                                new_usbSerialNumberString = "UNKNOWN";
                            }
                        }
                    }
                    CloseDeviceHandle(deviceHandle);
                }
            }

            tsLog("GetUSBSerialNumberString: END");

            return new_usbSerialNumberString;
        }

        /// <summary>
        /// Passes this instance and the HID class GUID to the notifier; DisconnectDevice calls the
        /// stop counterpart below.
        /// </summary>
        public void start_ListenerThread_WM_DEVICECHANGE()
        {
            // USB Port monitor ....
            Win32USBDeviceChangeNotifier.CreateAndStart(this, hidGuid);
        }

        /// <summary>
        /// Only clears the notifier's static thread reference, and does nothing when it is already
        /// null.
        /// </summary>
        public void stop_ListenerThread_WM_DEVICECHANGE()
        {
            if (Win32USBDeviceChangeNotifier.deviceChangeListenerThread != null)
            {
                Win32USBDeviceChangeNotifier.deviceChangeListenerThread = null;
            }
        }

        /// <summary>
        /// Attempts to locate a HID-class device. Only devices configured with matching vendor and product IDs are detected.
        /// </summary>
        /// <returns>Found device results.</returns>
        public Boolean ConnectDevice()
        {
            // Enumerates interfaces until one path equals the path CommsUtils builds from CID and
            // deviceDetails. It opens that device, reads its attributes, capabilities and serial,
            // and leaves the handle open for the report methods.
            tsLog("ConnectDevice: START");

            String new_usbSerialNumberString = "UNKNOWN";

            Int32 devNum = 0;
            DeviceConnected = false;
            // As in the lookups above, one more enumeration follows a match; the handle is already
            // open by then, so only globalDeviceInterfaceDetailData changes.
            while ((GetDevicePathName(devNum++)) && (DeviceConnected == false))
            {
                String deviceRegEx = CommsUtils.getDevicePathFromDeviceDetails(CID, deviceDetails);

                // Both branches compare against the same exact path; CID only affects how
                // getDevicePathFromDeviceDetails builds it.
                if (CID == -1)
                {
                    // Serial Number passed as part of deviceDetails, must match 'exactly' .....

                    if (globalDeviceInterfaceDetailData.DevicePath == deviceRegEx)
                    {
                        DeviceConnected = true;
                    }
                }
                else
                {
                    if (globalDeviceInterfaceDetailData.DevicePath == deviceRegEx)
                    {
                        DeviceConnected = true;
                    }
                }

                if (DeviceConnected == true)
                {
                    deviceHandle = GetDeviceHandle();
                    if (deviceHandle == -1)
                    {
                        CloseDeviceHandle(deviceHandle);
                    }
                    else
                    {
                        // Only query Attributes after GetDeviceHandle() .......
                        DeviceAttributes = new Win32HID.HIDD_ATTRIBUTES();
                        // HidD_GetAttributes requires Size to be set to the struct size before the
                        // call.
                        DeviceAttributes.Size = Marshal.SizeOf(DeviceAttributes);
                        tsLog("ConnectDevice: GetAttributes() ...");

                        if (Win32HID.HidD_GetAttributes(deviceHandle, ref DeviceAttributes))
                        {
                            // Device present ......
                            tsLog("ConnectDevice: GetDeviceCapabilities() ...");
                            // Capabilities is filled only when the attributes were read, and the
                            // report methods depend on it for buffer sizes.
                            GetDeviceCapabilities();

                            IntPtr ptrToSN = Marshal.AllocHGlobal(126);
                            tsLog("ConnectDevice: HidD_GetSerialNumberString() ...");
                            if (Win32HID.HidD_GetSerialNumberString(deviceHandle, ptrToSN, 126u))
                            {
                                new_usbSerialNumberString = Marshal.PtrToStringAuto(ptrToSN);

                                if (new_usbSerialNumberString == "?")
                                {
                                    new_usbSerialNumberString = "UNKNOWN";
                                }
                            }
                            // Stores "UNKNOWN" when no serial string could be read.
                            usbSerialNumberString = new_usbSerialNumberString;

                            tsLog("usbSerialNumberString='" + usbSerialNumberString + "'");
                        }

                        // Leave the HID device open .....
                    }
                }
            }

            tsLog("ConnectDevice: END");
            return DeviceConnected;
        }

        /// <summary>
        /// Any attempted requests will fail.
        /// </summary>
        public void DisconnectDevice()
        {
            // Stops the change listener first. If connected, it then frees the preparsed data
            // before closing the handle, and clears DeviceConnected so later reads and feature
            // calls return null or false.
            tsLog("DisconnectDevice");
            stop_ListenerThread_WM_DEVICECHANGE();

            if (DeviceConnected)
            {
                CloseDevice();
                CloseDeviceHandle(deviceHandle);
                DeviceConnected = false;
            }

        }

        /// <summary>
        /// Attempts to locate a HID-class device. Only devices configured with matching vendor and product IDs are detected.
        /// </summary>
        /// <returns>
        /// List of located devices as a List of Strings, which can then be parsed to determine what features the device may have and
        /// to construct relevant devices from that information.
        /// </returns>
        public List<String> ListDevices()
        {
            // Builds a regex from VID, PID and CID and, for each enumerated path that matches it,
            // adds the details string CommsUtils derives from that path. Devices are not opened,
            // and no match gives an empty list.
            tsLog("ListDevices: START");

            List<String> results = new List<String>();

            Int32 devNum = 0;
            // Enumeration stops at the first index for which GetDevicePathName returns false.
            while (GetDevicePathName(devNum++))
            {
                String regex = CommsUtils.getRegexForHidDevice(VID, PID, CID);
                if (Regex.IsMatch(globalDeviceInterfaceDetailData.DevicePath, regex))
                {
                    results.Add(CommsUtils.getDeviceDetailsFromDevicePath(VID, PID, CID, globalDeviceInterfaceDetailData.DevicePath));
                }
            }

            tsLog("ListDevices: END");

            return results;
        }

        /// <summary>
        /// Builds a fresh set of the HID interfaces now present on every call, so a rising index
        /// walks the current device list; the set is destroyed before returning.
        /// </summary>
        private Boolean GetDevicePathName(Int32 MemberIndex)
        {
            tsLog("GetDevicePathName: START, DeviceIndex=" + MemberIndex);
            Boolean success = false;

            IntPtr hardwareDeviceInfo = Win32SetupAPI.SetupDiGetClassDevs(ref hidGuid, null, 0, Win32SetupAPI.DIGCF_PRESENT | Win32SetupAPI.DIGCF_DEVICEINTERFACE);

            Win32SetupAPI.SP_DEVICE_INTERFACE_DATA globalDeviceInterfaceData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DATA();

            /*
                Structure initialization:
                The caller of this function must set cbSize to 
                sizeof(SP_DEVICE_INTERFACE_DATA).
             */
            globalDeviceInterfaceData.cbSize = Marshal.SizeOf(globalDeviceInterfaceData);

            // An index past the last interface fails here, which skips both detail calls and
            // returns false.
            if (Win32SetupAPI.SetupDiEnumDeviceInterfaces(hardwareDeviceInfo, 0, ref hidGuid, MemberIndex, ref globalDeviceInterfaceData))
            {
                Int32 buffersize = 0;

                /*
                    First call is to get the required size of the globalDeviceInterfaceDetailData struct,
                    so null is passed for the 4th & 5th parameters [IntPtr.Zero, 0]
                */
                Win32SetupAPI.SetupDiGetDeviceInterfaceDetail(hardwareDeviceInfo, ref globalDeviceInterfaceData, IntPtr.Zero, 0, ref buffersize, IntPtr.Zero);

                /*
                    10. Allocate memory for the hardware device detail structure.
                */
                globalDeviceInterfaceDetailData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DETAIL_DATA();
                // SetupAPI checks cbSize against the fixed header of
                // SP_DEVICE_INTERFACE_DETAIL_DATA, which depends on pointer size. IntPtr.Size
                // gives the pointer size of the running process: 8 selects 8, and anything else
                // selects 5.
                if (IntPtr.Size == 8)       // for 64 bit operating systems
                {
                    globalDeviceInterfaceDetailData.cbSize = 8;
                }
                else        // for 32 bit systems
                {
                    globalDeviceInterfaceDetailData.cbSize = 5;
                }

                /*
                    11. Retrieve the hardware device details.

                    Second call, passing address of globalDeviceInterfaceDetailData & buffersize in place of the 
                    4th & 5th parameters (previously passed as IntPtr.Zero, 0).
                */
                success = Win32SetupAPI.SetupDiGetDeviceInterfaceDetail(hardwareDeviceInfo, ref globalDeviceInterfaceData, ref globalDeviceInterfaceDetailData, buffersize, ref buffersize, IntPtr.Zero);
            }

            /*
                13. Free the memory reserved for hardwareDeviceInfo by SetupDiClassDevs.
            */

            Win32SetupAPI.SetupDiDestroyDeviceInfoList(hardwareDeviceInfo);

            tsLog("GetDevicePathName: END, result=" + success);
            return success;
        }

        /// <summary>
        /// Creates a new eventObject and opens the current DevicePath for reading and writing, with
        /// shared read/write access and overlapped I/O; it returns -1 when the open fails.
        /// </summary>
        private Int32 GetDeviceHandle()
        {
            tsLog("GetDeviceHandle");

            Int32 h;

            Win32Kernel32.SECURITY_ATTRIBUTES security_attributes = new Win32Kernel32.SECURITY_ATTRIBUTES();
            security_attributes.lpSecurityDescriptor = IntPtr.Zero;
            security_attributes.bInheritHandle = Convert.ToInt32(true);
            security_attributes.nLength = Marshal.SizeOf(security_attributes);

            // Auto-reset event (manual reset false), created in the signalled state.
            eventObject = Win32Kernel32.CreateEvent(ref security_attributes, Convert.ToInt32(false), Convert.ToInt32(true), "");

            h = Win32Kernel32.CreateFile(globalDeviceInterfaceDetailData.DevicePath,
                                         (Win32Kernel32.GENERIC_READ | Win32Kernel32.GENERIC_WRITE),
                                         Win32Kernel32.FILE_SHARE_READ | Win32Kernel32.FILE_SHARE_WRITE,
                                         ref security_attributes,
                                         Win32Kernel32.OPEN_EXISTING,
                                         Win32Kernel32.FILE_FLAG_OVERLAPPED,
                                         0);

            if (h != -1)
            {
                // Asks the HID driver to buffer up to 512 input reports for this handle, only
                // after a successful open.
                Win32HID.HidD_SetNumInputBuffers(h, 512);
            }

            return h;
        }

        private void CloseDeviceHandle(Int32 deviceHandle)
        {
            Win32Kernel32.CloseHandle(deviceHandle);
        }


        #endregion USB_HID_DEVICE

        /*
         * The following functions are Listeners for messages sent to the subclassed window. This class sends only one type of
         * message - WM_DEVICECHANGE - so these can be somewhat generic.
         */
        private DeviceAttachedHandler deviceAttachedEvent;
        private DeviceRemovedHandler deviceRemovedEvent;
        public delegate void DeviceAttachedHandler(Win32HIDDevice sender, EventArgs e);
        public delegate void DeviceRemovedHandler(Win32HIDDevice sender, EventArgs e);
        /// <summary>
        /// Add and remove swap the delegate with Interlocked.CompareExchange and retry when another
        /// thread changed it in between, so concurrent subscribe or unsubscribe calls are not lost.
        /// </summary>
        public event DeviceAttachedHandler DeviceAttached
        {
            add
            {
                DeviceAttachedHandler current = deviceAttachedEvent;
                DeviceAttachedHandler previous;
                do
                {
                    previous = current;
                    DeviceAttachedHandler updated = previous + value;
                    current = System.Threading.Interlocked.CompareExchange(ref deviceAttachedEvent, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                DeviceAttachedHandler current = deviceAttachedEvent;
                DeviceAttachedHandler previous;
                do
                {
                    previous = current;
                    DeviceAttachedHandler updated = previous - value;
                    current = System.Threading.Interlocked.CompareExchange(ref deviceAttachedEvent, updated, previous);
                }
                while (current != previous);
            }
        }
        public event DeviceRemovedHandler DeviceRemoved
        {
            add
            {
                DeviceRemovedHandler current = deviceRemovedEvent;
                DeviceRemovedHandler previous;
                do
                {
                    previous = current;
                    DeviceRemovedHandler updated = previous + value;
                    current = System.Threading.Interlocked.CompareExchange(ref deviceRemovedEvent, updated, previous);
                }
                while (current != previous);
            }
            remove
            {
                DeviceRemovedHandler current = deviceRemovedEvent;
                DeviceRemovedHandler previous;
                do
                {
                    previous = current;
                    DeviceRemovedHandler updated = previous - value;
                    current = System.Threading.Interlocked.CompareExchange(ref deviceRemovedEvent, updated, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Copies the broadcast header behind LParam; only device-interface broadcasts are
        /// examined, and any other kind returns false.
        /// </summary>
        private bool MatchesConnectedDevice(ref Message m)
        {
            tsLog("MatchesConnectedDevice");

            Int32 stringsize;

            Win32HID.DEV_BROADCAST_DEVICEINTERFACE_1 devBroadcastDeviceInterface = new Win32HID.DEV_BROADCAST_DEVICEINTERFACE_1();
            Win32HID.DEV_BROADCAST_HDR devBroadcastHeader = new Win32HID.DEV_BROADCAST_HDR();

            Marshal.PtrToStructure(m.LParam, devBroadcastHeader);

            if (devBroadcastHeader.dbch_devicetype == Win32HID.DBT_DEVTYP_DEVICEINTERFACE)
            {
                // Derives the character count for dbcc_name from the header size: a dbch_size of
                // 100 gives (100 - 32) / 2 + 7 = 41 characters.
                stringsize = Convert.ToInt32((devBroadcastHeader.dbch_size - 32) / 2 + 7);

                devBroadcastDeviceInterface.dbcc_name = new Char[stringsize];
                Marshal.PtrToStructure(m.LParam, devBroadcastDeviceInterface);

                String deviceNameString = new String(devBroadcastDeviceInterface.dbcc_name, 0, stringsize);
                
                if (CID != -1)
                {
                    // With a collection, the upper-cased name must contain, for VID 0x14C8, PID
                    // 0x0006 and CID 4, "VID_14C8&PID_0006&COL04"; D2 pads the index to two
                    // digits.
                    if (deviceNameString.ToUpper().Contains("VID_" + VID.ToString("x4").ToUpper() + "&PID_" + PID.ToString("x4").ToUpper() + "&COL" + CID.ToString("D2")))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Without a collection, any interface with this VID and PID matches, whatever
                    // its collection.
                    if (deviceNameString.ToUpper().Contains("VID_" + VID.ToString("x4").ToUpper() + "&PID_" + PID.ToString("x4").ToUpper()))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                        
                }
            }

            return false;
        } // MatchesConnectedDevice

        /// <summary>
        /// Raises DeviceAttached on an arrival and DeviceRemoved on a completed removal, only when
        /// the broadcast names this device; other WParam codes are ignored.
        /// </summary>
        internal void OnDeviceChange(Message m)
        {
            IntPtr ptr;
            ptr = m.WParam;

            if (ptr.ToInt32() == Win32HID.DBT_DEVICEARRIVAL)
            {
                if (MatchesConnectedDevice(ref m))
                {
                    if (deviceAttachedEvent != null)
                    {
                        deviceAttachedEvent(this, new EventArgs());
                    }
                }
            }

            if (m.WParam.ToInt32() == Win32HID.DBT_DEVICEREMOVECOMPLETE)
            {
                if (MatchesConnectedDevice(ref m))
                {
                    if (deviceRemovedEvent != null)
                    {
                        deviceRemovedEvent(this, new EventArgs());
                    }
                }
            }
        }// OnDeviceChange

        /// <summary>
        /// VID and PID print in decimal, so 0x14C8 shows as 5320, followed by the HID GUID.
        /// </summary>
        public override String ToString()
        {
            return VID + " " + PID + " " + hidGuid;
        }
        #endregion CustomMethods

    }

}
