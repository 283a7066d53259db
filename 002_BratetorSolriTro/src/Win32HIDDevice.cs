using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Bratetor.SolriTro;

/* this class contains all USB HID communication services and is reusbable for any
 * standard USB-HID device */
namespace Bratetor.SolriTro
{
    public class Win32HIDDevice
    {
        #region "Data members"

        private String deviceDetails = "";
        public ushort VID;
        public ushort PID;
        public short CID;
        private bool DevicePathFound;
        internal Win32SetupAPI.SP_DEVICE_INTERFACE_DETAIL_DATA globalDeviceInterfaceDetailData;
        private bool DeviceConnected;
        internal Win32HID.HIDP_CAPS Capabilities;
        internal Win32HID.HIDD_ATTRIBUTES DeviceAttributes;
        private Guid hidGuid;
        internal Win32USBDeviceChangeNotifier w32DevChngNotice;
        private int deviceHandle;
        private int eventObject;
        private IntPtr preparsedData;
        private String usbSerialNumberString = "UNKNOWN";
        private Boolean bAbortRequested = true;
        private Thread deviceNotifierThread;

        #endregion "Data members"


        #region "Events"

        public delegate void Win32HidDevice_DeviceAttachedHandler(Win32HIDDevice sender, EventArgs e);
        public event Win32HidDevice_DeviceAttachedHandler win32HidDevice_DeviceAttached;

        public delegate void Win32HidDevice_DeviceRemovedHandler(Win32HIDDevice sender, EventArgs e);
        public event Win32HidDevice_DeviceRemovedHandler win32HidDevice_DeviceRemoved;

        #endregion


        #region "Logging"
        private void W32HD_tsLog(String s)
        {
            ElroNia.tsLog(4, "Win32HIDDevice " + s);
        }
        #endregion

        #region "private API functions"

        private IntPtr localDeviceInfoSet;
        private Win32SetupAPI.SP_DEVICE_INTERFACE_DATA localDeviceInterfaceData;

        public Win32HIDDevice()
        {
            // Get the hid GUID 
            hidGuid = new Guid();
            Win32HID.HidD_GetHidGuid(ref hidGuid);
            // Listen to the device change events thread
            bAbortRequested = false;
        }

        public Win32HIDDevice(ushort newVendorID, ushort newProductID,
                                short newCollection, String newDeviceDetails)
        {
            // Place new (potentially null) values into device class
            VID = newVendorID;
            PID = newProductID;
            CID = newCollection;
            deviceDetails = newDeviceDetails;

            // Get the hById Guid
            hidGuid = new Guid();
            Win32HID.HidD_GetHidGuid(ref hidGuid);
        }

        public Win32HIDDevice(ushort newVendorID, ushort newProductID, String newDeviceDetails)
        {
            // Place new (potentially null) values into device class
            VID = newVendorID;
            PID = newProductID;
            CID = (short)(-1);
            deviceDetails = newDeviceDetails;

            // Get the hById Guid
            hidGuid = new Guid();
            Win32HID.HidD_GetHidGuid(ref hidGuid);
        }

        public String USBSerialNumberString
        {
            get
            {
                return usbSerialNumberString;
            }
        }

        private bool CloseDevice()
        {
            if (w32DevChngNotice != null)
            {
                w32DevChngNotice.Close();
            }
            
            bool result = Win32HID.HidD_FreePreparsedData(ref preparsedData);

            return result;
        }

        public bool WriteOutputReport(byte[] OutputData, byte ReportID)
        {
            W32HD_tsLog("WriteOutputReport " + ReportID.ToString());
            int BytesWritten = 0;
            byte[] buffer = new byte[Capabilities.OutputReportByteLength];
            buffer[0] = ReportID;
            System.Buffer.BlockCopy(OutputData, 0, buffer, 1, buffer.Length - 1);
            bool success = Win32Kernel32.WriteFile(deviceHandle, ref buffer[0], buffer.Length, ref BytesWritten, 0);
            if (!success)
                throw new Win32Exception(Marshal.GetLastWin32Error());
            return success;
        }

        public byte[] ReadInputReport(byte ReportID)
        {
            if (DeviceConnected)
            {
                W32HD_tsLog("ReadInputReport " + ReportID.ToString());
                Win32Kernel32.OVERLAPPED HIDOverlapped;
                HIDOverlapped = new Win32Kernel32.OVERLAPPED();

                byte[] buffer = new byte[Capabilities.InputReportByteLength];
                byte[] InputReportData = new byte[Capabilities.InputReportByteLength - 1];
                int NumberOfBytesRead = 0;

                HIDOverlapped.Offset = 0;
                HIDOverlapped.OffsetHigh = 0;
                HIDOverlapped.hEvent = eventObject;

                buffer[0] = ReportID;

                if (Win32Kernel32.ReadFile(deviceHandle, ref buffer[0], Capabilities.InputReportByteLength, ref NumberOfBytesRead, ref HIDOverlapped) > 0)
                {
                    if (buffer[0] == ReportID)
                    {
                        bool nonZeroData = false;
                        for (int i = 0; i < Capabilities.InputReportByteLength - 1; i++)
                        {
                            InputReportData[i] = buffer[i + 1];
                            if (InputReportData[i] != 0)
                                nonZeroData = true;
                        }

                        if (nonZeroData == true)
                            return InputReportData;
                    }
                    else
                    {
                        W32HD_tsLog("ReadInputReport:" + ReportID.ToString() + " - bad ReportID rxd:" + buffer[0].ToString());
                    }
                }
                else
                { // A call to ReadFile failed, so cancel overlapped operation
                    Win32Kernel32.CancelIo(deviceHandle);
                }
            }
            return null;
        }

        internal bool FlushQueues()
        {
            if (DeviceConnected)
            {
                W32HD_tsLog("Flushing ");
                return Win32HID.HidD_FlushQueue(deviceHandle);
            }
            return false;
        }

        public bool WriteFeatureReport(byte[] ReportData, byte ReportID)
        {
            bool Success = false;
            if (DeviceConnected)
            {
                W32HD_tsLog("WriteFeatureReport " + ReportID.ToString());
                byte[] buffer = new byte[Capabilities.FeatureReportByteLength];
                buffer[0] = ReportID;
                System.Buffer.BlockCopy(ReportData, 0, buffer, 1, Capabilities.FeatureReportByteLength - 1);
                Success = Win32HID.HidD_SetFeature(deviceHandle, ref buffer[0], Capabilities.FeatureReportByteLength);
                if (Success != true)
                {
                    W32HD_tsLog("HidD_SetFeature failed -- #############################################");
                }
            } // if HIDHandle

            else
            {
                W32HD_tsLog("DeviceConnected=false");
            }

            return Success;
        }

        public byte[] ReadFeatureReport(byte ReportID)
        {
            if (DeviceConnected)
            {
                W32HD_tsLog("ReadFeatureReport, ReportID: " + ReportID.ToString());
                byte[] buffer = new byte[Capabilities.FeatureReportByteLength];

                buffer[0] = ReportID;

                if (Win32HID.HidD_GetFeature(deviceHandle, ref buffer[0], Capabilities.FeatureReportByteLength))
                {
                    bool acceptData = false;

                    foreach (byte b in buffer)
                    {
                        if (b != 0)
                        {
                            acceptData = true;
                            break;
                        }
                    }

                    W32HD_tsLog("ReadFeatureReport  Success " + acceptData.ToString());

                    if (acceptData == true)
                    {
                        return buffer;
                    }
                }
                else
                    W32HD_tsLog("ReadFeatureReport  Fail");
            }
            else
            {
                W32HD_tsLog("ReadFeatureReport - Unconnected");
            }
            return null;
        }


        private void GetDeviceCapabilities()
        {
            W32HD_tsLog("GetDeviceCapabilities: START");
            // empty the report structures
            preparsedData = new IntPtr();

            // get the preparsed data.
            Win32HID.HidD_GetPreparsedData(deviceHandle, ref preparsedData);
            // get the device capabilities
            Capabilities = new Win32HID.HIDP_CAPS();
            Win32HID.HidP_GetCaps(preparsedData, ref Capabilities);
            W32HD_tsLog("GetDeviceCapabilities: END");
        }

        public string GetDeviceInstanceIdString(string usbSerialNumber)
        {
            W32HD_tsLog("GetDeviceInstanceIdString: START");
            if (VID != 0 || PID != 0 || CID != 0)
                return "";

            string deviceInstanceId = "UNKNOWN";
            string USBSerialNumber = "UNKNOWN";
            int MemberIndex = 0;
            bool found = false;
            // get the device info for this GUID
            localDeviceInfoSet = Win32SetupAPI.SetupDiGetClassDevs(ref hidGuid, null, 0, Win32SetupAPI.DIGCF_PRESENT | Win32SetupAPI.DIGCF_INTERFACEDEVICE);

            // clear the device info data
            localDeviceInterfaceData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DATA();
            localDeviceInterfaceData.cbSize = Marshal.SizeOf(localDeviceInterfaceData);

            while (GetDevicePathName(MemberIndex++) && !found)
            {
                // Do something with the data
                if (globalDeviceInterfaceDetailData.DevicePath.Contains(deviceDetails))
                {
                    deviceHandle = GetDeviceHandle();
                    if (deviceHandle != -1)
                    {
                        W32HD_tsLog("GetDeviceInstanceIdString: GetDeviceCapabilities() ...");
                        GetDeviceCapabilities();

                        // lets retrieve the product and serial number string using the (HID function).
                        IntPtr pBuffer = Marshal.AllocHGlobal(126);

                        if (Win32HID.HidD_GetSerialNumberString(deviceHandle, pBuffer, 126))
                        {
                            USBSerialNumber = Marshal.PtrToStringAuto(pBuffer);
                            if (USBSerialNumber == "?")
                                USBSerialNumber = "UNKNOWN";
                            if (USBSerialNumber == usbSerialNumber)
                            {
                                found = true;
                                deviceInstanceId = globalDeviceInterfaceDetailData.DevicePath;
                            }
                        }
                        Marshal.FreeHGlobal(pBuffer);
                    } // if (deviceHandle != -1)
                    CloseDeviceHandle(deviceHandle);
                } // if (deviceDetails) 
            }

            Win32SetupAPI.SetupDiDestroyDeviceInfoList(localDeviceInfoSet);

            W32HD_tsLog("GetDeviceInstanceIdString: END");
            return deviceInstanceId;
        }

        public String GetUSBSerialNumberString(String deviceInstanceId)
        {
            W32HD_tsLog("GetUSBSerialNumberString: START");
            if (VID != 0 || PID != 0 || CID != 0)
                return "";

            String USBSerialNumber = "UNKNOWN";
            int MemberIndex = 0;
            bool found = false;
            // get the device info for this GUID
            localDeviceInfoSet = Win32SetupAPI.SetupDiGetClassDevs(ref hidGuid, null, 0, Win32SetupAPI.DIGCF_PRESENT | Win32SetupAPI.DIGCF_INTERFACEDEVICE);

            // clear the device info data
            localDeviceInterfaceData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DATA();
            localDeviceInterfaceData.cbSize = Marshal.SizeOf(localDeviceInterfaceData);

            while (GetDevicePathName(MemberIndex++) && !found)
            {
                W32HD_tsLog("globalDeviceInterfaceDetailData.DevicePath="+globalDeviceInterfaceDetailData.DevicePath);
                // Do something with the data
                if (globalDeviceInterfaceDetailData.DevicePath.Contains(deviceInstanceId))
                {
                    found = true;
                    deviceHandle = GetDeviceHandle();
                    if (deviceHandle != -1)
                    {
                        W32HD_tsLog("GetUSBSerialNumberString: GetDeviceCapabilities() ...");
                        GetDeviceCapabilities();

                        // lets retrieve the product and serial number string using the (HID function).
                        IntPtr pBuffer = Marshal.AllocHGlobal(126);

                        if (Win32HID.HidD_GetSerialNumberString(deviceHandle, pBuffer, 126))
                        {
                            USBSerialNumber = Marshal.PtrToStringAuto(pBuffer);
                            if (USBSerialNumber == "?")
                                USBSerialNumber = "UNKNOWN";
                        }
                        Marshal.FreeHGlobal(pBuffer);
                    } // if (deviceHandle != -1)
                    CloseDeviceHandle(deviceHandle);
                } // if (deviceDetails) 
            }

            Win32SetupAPI.SetupDiDestroyDeviceInfoList(localDeviceInfoSet);

            W32HD_tsLog("GetUSBSerialNumberString: END");
            return USBSerialNumber;
        }

        // start the listener thread to receive device change notifications
        public void start_ListenerThread_WM_DEVICECHANGE()
        {
            // Begin listening for events
            bAbortRequested = false;

            // only allow one thread
            if (deviceNotifierThread == null)
            {
                w32DevChngNotice = null;
                // Run the listener thread
                deviceNotifierThread = new Thread(() =>
                {
                    // the window is made on the thread whose loop runs it: its messages, its timer and the quit its
                    // closing posts go to the thread that made it, and would otherwise end the caller's loop
                    w32DevChngNotice = new Win32USBDeviceChangeNotifier(this, hidGuid);
                    // Run the listener thread
                    Application.Run(w32DevChngNotice);
                });

                // Naming a thread
                deviceNotifierThread.Name = "Worker for PID:" + PID.ToString("X2") + " DevChngNotifier";
                // a listener whose device is never disconnected must not keep the program alive
                deviceNotifierThread.IsBackground = true;
                W32HD_tsLog("Start DevChangeNotifier thread " + deviceNotifierThread.Name);
                deviceNotifierThread.Start();
                while (w32DevChngNotice == null && deviceNotifierThread.IsAlive) Thread.Sleep(1);
            }
        }

        public void stop_ListenerThread_WM_DEVICECHANGE()
        {
            W32HD_tsLog("START: Stop()");
            // wait a little to allow previous threads to kill themselves
            Thread.Sleep(1);

            if (bAbortRequested == false)
            {
                bAbortRequested = true;
                if (deviceNotifierThread != null)
                {
                    W32HD_tsLog("deviceNotifierThread != null");
                    W32HD_tsLog("deviceNotifierThread.IsAlive=" + deviceNotifierThread.IsAlive.ToString());
                    if (deviceNotifierThread.IsAlive)
                    {
                        w32DevChngNotice.bAbortThread = true;
                    }
                }
                deviceNotifierThread = null;
            }

            // wait a little to allow thread to kill itself
            Thread.Sleep(1);
            W32HD_tsLog("END: Stop()");
        }

        public bool ConnectDevice()
        {
            W32HD_tsLog("ConnectDevice: START");
            String USBSerialNumber = "UNKNOWN";
            int MemberIndex = 0;
            DeviceConnected = false;
            // get the device info for this GUID
            localDeviceInfoSet = Win32SetupAPI.SetupDiGetClassDevs(ref hidGuid, null, 0, Win32SetupAPI.DIGCF_PRESENT | Win32SetupAPI.DIGCF_INTERFACEDEVICE);

            // clear the device info data
            localDeviceInterfaceData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DATA();
            localDeviceInterfaceData.cbSize = Marshal.SizeOf(localDeviceInterfaceData);

            while (GetDevicePathName(MemberIndex++) && (DeviceConnected == false))
            {
                // We don't want Collection 00 (the Mouse)
                String deviceToConnect = CommsUtils.getDevicePathFromDeviceDetails(CID, deviceDetails);
                DevicePathFound = false;

                if (globalDeviceInterfaceDetailData.DevicePath == deviceToConnect)
                    DevicePathFound = true;

                if (DevicePathFound)
                {
                    deviceHandle = GetDeviceHandle();

                    if (deviceHandle != -1)
                    {
                        // found the HID device ...
                        DeviceConnected = true;

                        // get the attributes of the device
                        DeviceAttributes = new Win32HID.HIDD_ATTRIBUTES();
                        DeviceAttributes.Size = Marshal.SizeOf(DeviceAttributes);

                        W32HD_tsLog("ConnectDevice: GetAttributes() ...");
                        if (Win32HID.HidD_GetAttributes(deviceHandle, ref DeviceAttributes))
                        {
                            W32HD_tsLog("ConnectDevice: GetDeviceCapabilities() ...");
                            GetDeviceCapabilities();

                            // lets retrieve the product and serial number string using the (HID function).
                            IntPtr pBuffer = Marshal.AllocHGlobal(126);

                            W32HD_tsLog("ConnectDevice: HidD_GetSerialNumberString() ...");
                            if (Win32HID.HidD_GetSerialNumberString(deviceHandle, pBuffer, 126))
                            {
                                USBSerialNumber = Marshal.PtrToStringAuto(pBuffer);
                                if (USBSerialNumber == "?")
                                    USBSerialNumber = "UNKNOWN";
                            }
                            Marshal.FreeHGlobal(pBuffer);

                            usbSerialNumberString = USBSerialNumber;

                            W32HD_tsLog("usbSerialNumberString='" + usbSerialNumberString + "'");
                        }

                    } // if (deviceHandle != -1)
                    else
                    {
                        CloseDeviceHandle(deviceHandle);
                    }
                }
            } // while loop

            Win32SetupAPI.SetupDiDestroyDeviceInfoList(localDeviceInfoSet);

            W32HD_tsLog("ConnectDevice: END");
            return DeviceConnected;
        }

        public void DisconnectDevice()
        {
            W32HD_tsLog("DisconnectDevice");
            Thread listener = deviceNotifierThread;
            stop_ListenerThread_WM_DEVICECHANGE();
            if (DeviceConnected == true)
            {
                CloseDevice();
                CloseDeviceHandle(deviceHandle);
                DeviceConnected = false;
                // the listener's window closes on its own thread: let it end before going on (Mono could hang a program
                // that exits while that window is still closing)
                if (listener != null && listener != Thread.CurrentThread) listener.Join(1000);
            }
        }

        public List<String> ListDevices()
        {
            W32HD_tsLog("ListDevices: START");
            List<String> devicePathNamesList = new List<String>();
            int MemberIndex = 0;

            // Get the device info for this GUID
            localDeviceInfoSet = Win32SetupAPI.SetupDiGetClassDevs(ref hidGuid, null, 0, Win32SetupAPI.DIGCF_PRESENT | Win32SetupAPI.DIGCF_INTERFACEDEVICE);

            // Clear the device info data
            localDeviceInterfaceData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DATA();
            localDeviceInterfaceData.cbSize = Marshal.SizeOf(localDeviceInterfaceData);

            // Build a list of each matching device connected
            while (GetDevicePathName(MemberIndex++))
            {
                String regex2Search = CommsUtils.getRegexForHidDevice(VID, PID, CID);
                if (System.Text.RegularExpressions.Regex.IsMatch(globalDeviceInterfaceDetailData.DevicePath, regex2Search))
                {
                    devicePathNamesList.Add(CommsUtils.getDeviceDetailsFromDevicePath(VID, PID, CID, globalDeviceInterfaceDetailData.DevicePath));
                }
            }

            Win32SetupAPI.SetupDiDestroyDeviceInfoList(localDeviceInfoSet);

            W32HD_tsLog("ListDevices: END");
            return devicePathNamesList;
        }

        private bool GetDevicePathName(int MemberIndex)
        {
            W32HD_tsLog("GetDevicePathName: START, DeviceIndex=" + MemberIndex.ToString());
            int RequiredSize = 0;
            bool result = false;

            if (Win32SetupAPI.SetupDiEnumDeviceInterfaces(localDeviceInfoSet, 0, ref hidGuid, MemberIndex, ref localDeviceInterfaceData))
            {
                // allocate a buffer for the device info
                Win32SetupAPI.SetupDiGetDeviceInterfaceDetail(localDeviceInfoSet, ref localDeviceInterfaceData, IntPtr.Zero, 0, ref RequiredSize, IntPtr.Zero);
                globalDeviceInterfaceDetailData = new Win32SetupAPI.SP_DEVICE_INTERFACE_DETAIL_DATA();

                if (System.IntPtr.Size == 8)
                {
                    //Determine if the OS is 64 or 32 bit
                    globalDeviceInterfaceDetailData.cbSize = 8; //64 bit
                }
                else
                {
                    globalDeviceInterfaceDetailData.cbSize = 5; //32 bit
                }

                //get the information
                result = Win32SetupAPI.SetupDiGetDeviceInterfaceDetail(localDeviceInfoSet, ref localDeviceInterfaceData,
                    ref globalDeviceInterfaceDetailData, RequiredSize, ref RequiredSize, IntPtr.Zero);
            }
            W32HD_tsLog("GetDevicePathName: END, result=" + result.ToString());
            return result;
        }

        private int GetDeviceHandle()
        {
            W32HD_tsLog("GetDeviceHandle");
            // local variables
            int deviceHandle;
            Win32Kernel32.SECURITY_ATTRIBUTES v_security_att;

            //initialise security 
            v_security_att = new Win32Kernel32.SECURITY_ATTRIBUTES();
            v_security_att.lpSecurityDescriptor = IntPtr.Zero;
            v_security_att.bInheritHandle = Convert.ToInt32(true);
            v_security_att.nLength = Marshal.SizeOf(v_security_att);

            //get event object
            eventObject = Win32Kernel32.CreateEvent(ref v_security_att, Convert.ToInt32(false),
                Convert.ToInt32(true), "");

            //get the device handle
            deviceHandle = Win32Kernel32.CreateFile(globalDeviceInterfaceDetailData.DevicePath,
                (Win32Kernel32.GENERIC_READ | Win32Kernel32.GENERIC_WRITE),
                (Win32Kernel32.FILE_SHARE_READ | Win32Kernel32.FILE_SHARE_WRITE),
                ref v_security_att, Win32Kernel32.OPEN_EXISTING,
                Win32Kernel32.FILE_FLAG_OVERLAPPED, 0);

            // If the handle is valid, set the buffer size to the size required
            if (deviceHandle != Win32Kernel32.INVALID_HANDLE_VALUE)
                Win32HID.HidD_SetNumInputBuffers(deviceHandle, 128);
            return deviceHandle;
        }

        private void CloseDeviceHandle(int deviceHandle)
        {
            Win32Kernel32.CloseHandle(deviceHandle);
        }

        // Check to see if the message we just received is a device change message
        // based on the GUID assigned to this device and if it is 
        // currently connected to this computer.
        private bool MatchesConnectedDevice(ref Message m)
        {
            W32HD_tsLog("MatchesConnectedDevice");
            // local variables

            bool match = false;

            // declare a new device broadcast structure
            Win32HID.DEV_BROADCAST_DEVICEINTERFACE_1 devBroadcastDeviceInterface;
            devBroadcastDeviceInterface = new Win32HID.DEV_BROADCAST_DEVICEINTERFACE_1();
            // declare a new device broadcast header
            Win32HID.DEV_BROADCAST_HDR devBroadcastHeader = new Win32HID.DEV_BROADCAST_HDR();
            // Marshall the resulting data into the header structure
            Marshal.PtrToStructure(m.LParam, devBroadcastHeader);

            // Check the type of device ..as long as it is device interface (5) 
            // we can then verify to see if it is our HID VID/PID.
            if (devBroadcastHeader.dbch_devicetype == Win32HID.DBT_DEVTYP_DEVICEINTERFACE)
            {
                // calculate the buffer size
                Int32 StringSize = Convert.ToInt32(((devBroadcastHeader.dbch_size - 32) / 2) + 7);

                // size the array to the required size
                devBroadcastDeviceInterface.dbcc_name = new Char[StringSize];

                // now marshal this data into our device broadcast structure
                // so we can do do a string compare with the HID name for vid/pid
                Marshal.PtrToStructure(m.LParam, devBroadcastDeviceInterface);

                String device_name_string = new String(devBroadcastDeviceInterface.dbcc_name, 0, StringSize);

                if (CID != (-1))
                {
                    //USB\VID_04B3&PID_c002&COL04#6&212B6A0F&0&0003#{4d1e55b2-f16f-11cf-88cb-001111000030}
                    String regex2Search = CommsUtils.getRegexForHidDevice(VID, PID, CID);
                    regex2Search = regex2Search.Replace("col04", "col05");
                    if (System.Text.RegularExpressions.Regex.IsMatch(device_name_string.ToLower(), regex2Search))
                    {
                        match = true;
                    }
                }
                else
                {
                    if (device_name_string.ToUpper().Contains("VID_" + VID.ToString("x4").ToUpper() + "&PID_" + PID.ToString("x4").ToUpper()))
                    {
                        match = true;
                    }
                }
            }
            return match;
        }

        // call back from server when it sees something that looks like 
        // the device being processed by this class is being connected
        // or removed.
        internal void OnDeviceChange(Message m)
        {
            // WParam contains the event type.
            // LParam contains the device details.

            // As we are only interested in device arrival and removal events for our
            // specific device type we also check to see if the messages relate to our
            // device...if not we just return true.

            // device arrived
            if (m.WParam.ToInt32() == Win32HID.DBT_DEVICEARRIVAL && MatchesConnectedDevice(ref m))
            {
                // raise the event
                if (win32HidDevice_DeviceAttached != null)
                {
                    win32HidDevice_DeviceAttached(this, new EventArgs());
                }
            }

            // device removed
            if (m.WParam.ToInt32() == Win32HID.DBT_DEVICEREMOVECOMPLETE && MatchesConnectedDevice(ref m))
            {
                // raise the event
                if (win32HidDevice_DeviceRemoved != null)
                {
                    win32HidDevice_DeviceRemoved(this, new EventArgs());
                }
            }
        }

        #endregion "private API functions"

        public override String ToString()
        {
            return VID.ToString() + " " + PID.ToString() + " " + hidGuid.ToString();
        }
    } //win32HIDDevice class
}


namespace Bratetor.SolriTro
{
    internal class Win32USBDeviceChangeNotifier : Form
    {
        #region variables

        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        public const uint WM_CLOSE = 16u;
        public const uint WM_DEVICECHANGE = 537u;

        private Win32HIDDevice Device;
        private Guid HidGuid;
        public bool bAbortThread;
        private System.Windows.Forms.Timer timer;
        private IntPtr deviceNotificationHandle = IntPtr.Zero;

        #endregion

        #region Registration

        public Win32USBDeviceChangeNotifier(Win32HIDDevice newDevice, Guid newHidGuid)
        {
            Device = newDevice;
            // Get the hById Guid
            HidGuid = newHidGuid;

            // register that we can handle device notifications delivered via a windows handle
            int devBroadcastDeviceInterfaceSize;
            IntPtr devBroadcastDeviceInterfacePtr;

            // Register to receive change notifications
            DEV_BROADCAST_DEVICEINTERFACE devBroadcastDeviceInterface = new DEV_BROADCAST_DEVICEINTERFACE();
            devBroadcastDeviceInterfaceSize = Marshal.SizeOf(devBroadcastDeviceInterface);
            devBroadcastDeviceInterface.dbcc_size = devBroadcastDeviceInterfaceSize;
            devBroadcastDeviceInterface.dbcc_devicetype = Win32HID.DBT_DEVTYP_DEVICEINTERFACE;
            devBroadcastDeviceInterface.dbcc_reserved = 0;
            devBroadcastDeviceInterface.dbcc_classguid = HidGuid;

            // allocate some memory for the buffer
            devBroadcastDeviceInterfacePtr = Marshal.AllocHGlobal(devBroadcastDeviceInterfaceSize);

            // Copy the DeviceBroadcastInterface structure to the buffer
            // that has been allocated to it
            Marshal.StructureToPtr(devBroadcastDeviceInterface, devBroadcastDeviceInterfacePtr, true);

            deviceNotificationHandle = Win32User32.RegisterDeviceNotification(this.Handle, devBroadcastDeviceInterfacePtr, DEVICE_NOTIFY_WINDOW_HANDLE);
            // free the buffer ..we are done with it as the API has copied it 
            // into another buffer when registering for notifications
            Marshal.FreeHGlobal(devBroadcastDeviceInterfacePtr);

            // Create 100mS tick - Timer used for kill the thread
            timer = new System.Windows.Forms.Timer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = 100;
            timer.Enabled = true;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public class DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            private short dbcc_name;
        }

        #endregion

        // Timer tick event
        public void timer_Tick(object sender, EventArgs e)
        {
            if (bAbortThread == true)
            {
                timer.Tick -= new EventHandler(timer_Tick);
                bAbortThread = false;
                // Thread safe calling
                if (this.InvokeRequired)
                {
                    FormCloseCallBack d = new FormCloseCallBack(this.Close);
                    this.Invoke(d);
                }
                else
                {
                    this.Close();
                }
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // the registration is not freed with the window: let it go here
            if (deviceNotificationHandle != IntPtr.Zero)
            {
                Win32User32.UnregisterDeviceNotification(deviceNotificationHandle);
                deviceNotificationHandle = IntPtr.Zero;
            }
            base.OnHandleDestroyed(e);
        }

        protected override void SetVisibleCore(bool value)
        {
            // Custom SetVisibleCore method to stay hidden when opened
        }

        #region Notifications

        private delegate void FormCloseCallBack();
    
        // override the default windows proc so that we can 
        // listen for device change messages
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CLOSE)
            {
                bAbortThread = true;
            }

            if (m.Msg == WM_DEVICECHANGE)
            {
                // check to see if it is a device change message 
                // and if it is then test to see if it is a device
                // we are listening to (MatchesDeviceInstance)
                Device.OnDeviceChange(m);
            }

            // pass message on
            base.WndProc(ref m);
        }

        #endregion
    } // class Win32USBDeviceChangeNotifier
}
