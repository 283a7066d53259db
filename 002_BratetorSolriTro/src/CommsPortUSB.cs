/*
 * Implements a CommsPort over USB HID. OpenPort reads vendor and product IDs from a device string
 * and connects one Win32HIDDevice in bootloader mode, or up to three in application mode. It then
 * starts one receive thread per report ID. Each worker polls its device and passes report 5 data
 * to the application protocol parser, report 6 and 7 data out as raw and HBR packet events, and
 * bootloader reports to the bootloader parser. Worker reads, packet writes and the disconnects in
 * ClosePort all take the shared PortLock, which a successful OpenPort creates anew. ClosePort
 * raises the shared abort flag, waits for the workers, then unsubscribes events and disconnects
 * every device; the device-removal handlers call it themselves.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// OpenPort does not set the port mode directly; the attach handlers set commsPortMode, and
    /// that value decides which receive threads start and how each worker reads.
    /// </summary>
    class CommsPortUSB : CommsPort
    {
        #region Private members.
        /// <summary>
        /// Application-mode device opened with extra argument 4. It serves report 5 through feature
        /// reads, carries application writes and the chunked bootloader writes for
        /// isElvezaHidEtsDevice() devices, and owns the device-change listener and the removal
        /// event.
        /// </summary>
        Win32HIDDevice usbCollection_app;
        /// <summary>
        /// Second application-mode device (argument 5). OpenPort fails in application mode unless
        /// it connects. It feeds the report 6 raw-data events and is the only device FlushQueues
        /// uses.
        /// </summary>
        Win32HIDDevice usbCollection_rawData;
        /// <summary>
        /// Optional application-mode device (argument 6). It is nulled when it does not connect,
        /// and then the report 7 worker ends at once.
        /// </summary>
        Win32HIDDevice usbCollection_hbr;
        /// <summary>
        /// Bootloader-mode device. It is read through feature reports and, when
        /// isElvezaHidEtsDevice() is false, written with 64-byte zero-padded report 0 packets.
        /// </summary>
        Win32HIDDevice usbCollection_bl;

        /// <summary>
        /// Receive workers started by a successful OpenPort; ClosePort polls each one until it dies
        /// or its wait runs out.
        /// </summary>
        List<System.Threading.Thread> listOfThreads = new List<System.Threading.Thread>();
        #endregion Private members.

        /// <summary>
        /// CommsPort USB constructor.
        /// </summary>
        public CommsPortUSB()
            : base()
        {
            // Stays UNKNOWN until an attach handler runs; the thread setup in OpenPort switches on
            // this value.
            this.commsPortMode = CommsPortMode.UNKNOWN;
            this.commsPortType = CommsPortType.USB;
        }

        /// <summary>
        /// Open communications port in either application or bootloader mode.
        /// </summary>
        /// <param name="newCommsPortMode">
        /// CommsPortMode.BL for bootloader or CommsPortMode.APP for application
        /// </param>
        /// <param name="newDeviceDetails">USB device information</param>
        /// <returns>True for success, false otherwise.</returns>
        public override bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails)
        {
            ElroNia.tsLog(2, "START of OpenPort USB");
            this.portState = PortState.OPENING;
            ElroNia.tsLog(2, "  1) newCommsPortMode : " + newCommsPortMode.ToString());
            ElroNia.tsLog(2, "  1) newDeviceDetails : " + newDeviceDetails);

            // Becomes true only when every required connection succeeds; it controls both thread
            // startup and the final port state.
            bool usbSuccess = false;

            // Assume not opened in bootloader or application mode.
            this.commsPortMode = CommsPortMode.UNKNOWN;

            String key = "";
            int indexOfItem = 0;

            UInt16 pid = 0;
            UInt16 vid = 0;

            key = "vid_";

            // Each ID is read as exactly four hex digits after its key, e.g.
            // "...vid_1234&pid_abcd..." gives vid 0x1234 and pid 0xABCD. A missing key or non-hex
            // digits leave usbSuccess false.
            indexOfItem = newDeviceDetails.IndexOf(key);
            if (indexOfItem != -1)
            {
                if (UInt16.TryParse(newDeviceDetails.Substring(indexOfItem + key.Length, 4),
                                    System.Globalization.NumberStyles.HexNumber, null, out vid))
                {
                    key = "pid_";

                    indexOfItem = newDeviceDetails.IndexOf(key);
                    if (indexOfItem != -1)
                    {
                        if (UInt16.TryParse(newDeviceDetails.Substring(indexOfItem + key.Length, 4),
                                    System.Globalization.NumberStyles.HexNumber, null, out pid))
                        {
                            if (newCommsPortMode == CommsPortMode.BL)
                            {
                                this.usbCollection_bl = new Win32HIDDevice(vid, pid, newDeviceDetails);
                                ElroNia.tsLog(2, "  result = usbCollection_bl.ConnectDevice() ...");
                                usbSuccess = this.usbCollection_bl.ConnectDevice();
                                if (usbSuccess)
                                {
                                    this.usbCollection_bl.win32HidDevice_DeviceAttached
                                         += new Win32HIDDevice.Win32HidDevice_DeviceAttachedHandler(cp_USBInterface_BootloaderDeviceAttached);
                                    this.usbCollection_bl.win32HidDevice_DeviceRemoved
                                        += new Win32HIDDevice.Win32HidDevice_DeviceRemovedHandler(cp_USBInterface_BootloaderDeviceRemoved);

                                    // Calling the attach handler directly sets commsPortMode to BL
                                    // and raises the bootloader-attached event. Without this call
                                    // the switch below would find UNKNOWN and start no receive
                                    // thread.
                                    cp_USBInterface_BootloaderDeviceAttached(this, new EventArgs()); //prime first time the first device was connected
                                }
                                ElroNia.tsLog(2, "  result : " + usbSuccess.ToString());
                            }
                            else if (newCommsPortMode == CommsPortMode.APP)
                            {
                                // Application mode needs both the report 5 device and the raw-data
                                // device; the HBR device below is optional.
                                this.usbCollection_app = new Win32HIDDevice(vid, pid, 4, newDeviceDetails);
                                usbSuccess = this.usbCollection_app.ConnectDevice();
                                if (usbSuccess)
                                {
                                    this.usbCollection_rawData = new Win32HIDDevice(vid, pid, 5, newDeviceDetails);
                                    usbSuccess = this.usbCollection_rawData.ConnectDevice();
                                    if (!usbSuccess)
                                    {
                                        // If the raw-data device fails, the app device that
                                        // already connected is released, so a failed open leaves
                                        // nothing connected.
                                        this.usbCollection_app.DisconnectDevice();
                                        this.usbCollection_app = null;
                                    }
                                    if (usbSuccess)
                                    {
                                        // In this mode only the app device listens for device
                                        // changes, and only its removal event is hooked;
                                        // attachment is signalled by the direct handler call
                                        // below.
                                        this.usbCollection_app.start_ListenerThread_WM_DEVICECHANGE();

                                        this.usbCollection_app.win32HidDevice_DeviceRemoved
                                            += new Win32HIDDevice.Win32HidDevice_DeviceRemovedHandler(cp_USBInterface_ApplicationDeviceRemoved);

                                        // Sets commsPortMode to APP and raises the
                                        // application-attached event before the thread switch
                                        // below reads the mode.
                                        cp_USBInterface_ApplicationDeviceAttached(this, new EventArgs()); //prime first time the first device was connected

                                        // will be added if device has the HBR feature enable.
                                        this.usbCollection_hbr = new Win32HIDDevice(vid, pid, 6, newDeviceDetails);
                                        // A failed HBR connect does not fail the open; the field
                                        // is nulled, so the report 7 worker finds no device and
                                        // ends.
                                        if (!this.usbCollection_hbr.ConnectDevice())
                                        {
                                            this.usbCollection_hbr = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }                                      

            if (usbSuccess)
            {
                // A new lock object on every successful open. Worker reads and the Send...Worker
                // writes all serialize on it.
                PortLock = new object();
                // ClosePort can leave this flag true. It must be cleared before the threads start,
                // or every worker loop would end at once.
                this.bAbortReceiveMessagesThread = false;
                byte reportID = 0;

                switch(this.commsPortMode)
                {
                    case CommsPortMode.BL:
                        {
                            System.Threading.Thread newThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(receiveMessages_Worker));
                            reportID = 0;
                            // Bootloader mode runs a single worker: report 0 normally, report 5
                            // when isElvezaHidEtsDevice() is true.
                            if (isElvezaHidEtsDevice()) reportID = 5;

                            // The thread name carries the PID in hex and the report ID, e.g.
                            // "Worker for PID:ABCD BL ReportId:0".
                            newThread.Name = "Worker for PID:" + pid.ToString("X2") + " BL ReportId:" + reportID;
                            newThread.Start(reportID);
                            this.listOfThreads.Add(newThread);
                        }
                        break;

                    case CommsPortMode.APP:
                        {
                            List<byte> listOfReports = new List<byte>();
                            // One worker per application report: 5 for the application protocol, 6
                            // for raw data and 7 for HBR.
                            listOfReports.Add(5); listOfReports.Add(6); listOfReports.Add(7);
                            foreach (byte item in listOfReports)
                            {
                                System.Threading.Thread newThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(receiveMessages_Worker));
                                reportID = item;

                                newThread.Name = "Worker for PID:" + pid.ToString("X2") + " APP ReportId:" + reportID.ToString();
                                newThread.Start(reportID);
                                this.listOfThreads.Add(newThread);
                            }
                        }
                        break;
                }

                ElroNia.tsLog(2, "Rx threads running.");
            }

            ElroNia.tsLog(2, "  newVendorId=" + vid.ToString("x4"));
            ElroNia.tsLog(2, "  newProductId=" + pid.ToString("x4"));

            // A failed open ends CLOSED, not OPENING, so callers can try again.
            this.portState = usbSuccess ? PortState.OPENED : PortState.CLOSED;
            ElroNia.tsLog(2, "END of OpenPort(" + newCommsPortMode.ToString() + "), result is " + usbSuccess.ToString());
            return (usbSuccess);
        }

        /// <summary>
        /// Close communications port.
        /// </summary>
        public override void ClosePort()
        {
            ElroNia.tsLog(2, "START: CommsPortUSB.ClosePort()");
            // The port is marked CLOSING first; OpenPort marks it OPENED or CLOSED only after its
            // own setup.
            this.portState = PortState.CLOSING;

            // Start stop Rx threads.

            foreach (System.Threading.Thread item in this.listOfThreads)
            {
                if (item != null)
                {
                    int count = 30;	// 30 x 30ms = 900ms max load time.
                    // The abort flag is raised inside the wait, so a thread that is already dead
                    // costs nothing. Because the flag is shared, setting it stops every worker.
                    // The pre-decrement allows at most 29 sleeps of 30 ms per thread.
                    while ((item != null) && (item.IsAlive) && (--count > 0))
                    {
                        this.bAbortReceiveMessagesThread = true;
                        System.Threading.Thread.Sleep(30);	// pump.
                    }

                    // count reaches 0 only when the wait ran out while the thread was still alive.
                    if (count == 0)
                    {
                        ElroNia.tsLog(1, "WARNING: Failed to stop CommsPort thread(s)");
                    }
                }
            }

            // Holding PortLock means no worker read or packet write is in progress while the
            // devices are disconnected. When PortLock is null, no device is disconnected.
            if (PortLock != null)
            {
                lock (PortLock)
                {
                    if (this.usbCollection_app != null)
                    {
                        // Delegate removal matches on target and method, so a new delegate for the
                        // same handler removes the one added in OpenPort.
                        this.usbCollection_app.win32HidDevice_DeviceAttached
                            -= new Win32HIDDevice.Win32HidDevice_DeviceAttachedHandler(cp_USBInterface_ApplicationDeviceAttached);

                        this.usbCollection_app.win32HidDevice_DeviceRemoved
                            -= new Win32HIDDevice.Win32HidDevice_DeviceRemovedHandler(cp_USBInterface_ApplicationDeviceRemoved);

                        this.usbCollection_app.DisconnectDevice();
                        this.usbCollection_app = null;
                    }

                    if (this.usbCollection_rawData != null)
                    {
                        this.usbCollection_rawData.DisconnectDevice();
                        this.usbCollection_rawData = null;
                    }

                    if (this.usbCollection_hbr != null)
                    {
                        this.usbCollection_hbr.DisconnectDevice();
                        this.usbCollection_hbr = null;
                    }

                    if (this.usbCollection_bl != null)
                    {
                        this.usbCollection_bl.win32HidDevice_DeviceAttached
                            -= new Win32HIDDevice.Win32HidDevice_DeviceAttachedHandler(cp_USBInterface_BootloaderDeviceAttached);

                        this.usbCollection_bl.win32HidDevice_DeviceRemoved
                            -= new Win32HIDDevice.Win32HidDevice_DeviceRemovedHandler(cp_USBInterface_BootloaderDeviceRemoved);

                        this.usbCollection_bl.DisconnectDevice();
                        this.usbCollection_bl = null;
                    }
                }
            }

            // CLOSED is set even when a worker failed to stop in time.
            this.portState = PortState.CLOSED;
            ElroNia.tsLog(2, "END: CommsPortUSB.ClosePort()");
        }

        public override Boolean FlushQueues()
        {
            // Only the raw-data device is flushed. Returns false when that device is not open;
            // otherwise returns its own FlushQueues result.
            Boolean bRet = false;

            if (this.usbCollection_rawData != null)
            {
                bRet = this.usbCollection_rawData.FlushQueues();
            }

            return (bRet);
        }

        /// <summary>
        /// Read port (worker thread method).
        /// </summary>
        /// <param name="obj">report ID to read</param>
        protected void receiveMessages_Worker(object obj)
        {
            // The argument is the boxed byte that OpenPort passed to Thread.Start, so it unboxes
            // straight to byte.
            byte reportId = (byte)obj;

            ElroNia.tsLog(2, "START receiveMessages_Worker reportId=" + reportId);
            Win32HIDDevice targetUsbCollection = null;
            // Minimum time between polling rounds, counted from the start of the previous round: 4
            // ms for report 5, 1 ms for report 6, 100 ms for report 7, and 5 ms in bootloader
            // mode.
            int DelayTime_ms = 1;

            switch (this.commsPortMode)
            {
                case CommsPortMode.APP:
                    {
                        switch (reportId)
                        {
                            case 5:
                                targetUsbCollection = this.usbCollection_app;
                                DelayTime_ms = 5 - 1;
                                break;
                            case 6:
                                targetUsbCollection = this.usbCollection_rawData;
                                break;
                            case 7:
                                targetUsbCollection = this.usbCollection_hbr;
                                DelayTime_ms = 100;
                                break;

                            default:
                                // Only reports 5, 6 and 7 map to an application device; any other
                                // ID ends the thread with an exception.
                                throw new Exception();
                        }
                    }
                    break;

                case CommsPortMode.BL:
                    {
                        // In bootloader mode, report 5 on an isElvezaHidEtsDevice() device reads
                        // from the app device field; every other case reads from the bootloader
                        // device.
                        if (isElvezaHidEtsDevice() && reportId == 5)
                        {
                            targetUsbCollection = this.usbCollection_app;
                            DelayTime_ms = 5;
                        }
                        else
                        {
                            targetUsbCollection = this.usbCollection_bl;
                            DelayTime_ms = 5;
                        }
                    }
                    break;
            }

            byte[] inputReportBuffer = null;
            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            while (!this.bAbortReceiveMessagesThread)
            {
                // A null target ends the worker. This happens when HBR is absent, when the mode's
                // device field is unset, or in UNKNOWN mode, which assigns no target.
                if (targetUsbCollection == null) break;

                // With INTERRUPT transfers, report 5 does not read at all; it idles in 10 ms steps
                // and skips the timed delay.
                if (this.rxTransferType == RxTransferType.INTERRUPT && reportId == 5)  // interrupt Reading is not supported for ApplicationDevices..
                {
                    System.Threading.Thread.Sleep(10);
                }
                else
                {
                    inputReportBuffer = null;

                    // if there are two packets queued in the driver queue, then get both of 
                    //  them before the delay
                    bool seenData = true;
                    // Reads again and again until a read returns null, so queued reports are
                    // drained one after another; the timed delay runs only after that.
                    do // read from driver queue till there is data.
                    {
                        switch (this.commsPortMode)
                        {
                            case CommsPortMode.APP:
                                {
                                    if (reportId == 5 &&
                                       rxTransferType != RxTransferType.CONTROL)  // ApplicationDevice (reId5) requires control transfer; other report don't care
                                    {
                                        // Report 5 reads only under CONTROL. This break leaves
                                        // seenData true, so the inner loop keeps idling in 10 ms
                                        // steps until the transfer type changes or abort is set.
                                        System.Threading.Thread.Sleep(10);
                                        break;
                                    }

                                    // Under CONTROL only reports 5 and 7 read, so report 6 idles
                                    // here; report 7 reads under either transfer type.
                                    if (rxTransferType == RxTransferType.CONTROL &&
                                       (reportId != 5 && reportId != 7)) // each to their respective channels use only Control
                                    {
                                        System.Threading.Thread.Sleep(10);
                                        break;
                                    }

                                    // Need to lock the USB device to get exclusive
                                    // access to it.
                                    lock (PortLock)
                                    {
                                        // Report 5 is fetched as a feature report; reports 6 and 7
                                        // are fetched as input reports, all while PortLock is
                                        // held.
                                        if (reportId == 5) // Report Id=5 for Application Device uses only Feature Reports
                                        {
                                            // Read using feature report.
                                            inputReportBuffer = targetUsbCollection.ReadFeatureReport(reportId);
                                        }
                                        else
                                        {
                                            // Read using input report.
                                            inputReportBuffer = targetUsbCollection.ReadInputReport(reportId);
                                        }
                                    }

                                    // A null read means the queue is empty: leave the inner loop
                                    // and go to the timed delay.
                                    if (inputReportBuffer == null)
                                    {
                                        seenData = false;
                                        break;
                                    }

                                    // Report 5 goes to the application protocol parser; reports 6
                                    // and 7 are raised as raw and HBR packet events, each holding
                                    // the buffer that was read.
                                    switch (reportId)
                                    {
                                        case 5:
                                            this.ExtractApplicationProtocolData(inputReportBuffer);
                                            break;

                                        case 6:
                                            RawDataPacketEventArgs rawDataPacketReceivedEvent = new RawDataPacketEventArgs();
                                            rawDataPacketReceivedEvent.DataBuffer = inputReportBuffer;
                                            OnRawPacketEvent(rawDataPacketReceivedEvent);
                                            ElroNia.tsLog(4, "RawPacket");
                                            break;

                                        case 7:
                                            HbrPacketEventArgs hbrPacketReceivedEvent = new HbrPacketEventArgs();
                                            hbrPacketReceivedEvent.DataBuffer = inputReportBuffer;
                                            OnHbrPacketEvent(hbrPacketReceivedEvent);
                                            ElroNia.tsLog(4, "HbrPacket");
                                            break;
                                    }

                                }
                                break;

                            case CommsPortMode.BL:
                                {
                                    // Report 0 reads only under CONTROL; otherwise this worker
                                    // idles in 10 ms steps inside the inner loop.
                                    if (reportId == 0 && rxTransferType != RxTransferType.CONTROL)
                                    {
                                        System.Threading.Thread.Sleep(10);
                                        break;
                                    }

                                    // Need to lock the USB device to get exclusive
                                    // access to it.
                                    lock (PortLock)
                                    {
                                        // Read using feature report, i.e. using
                                        // Get_Report control transfer.
                                        inputReportBuffer = targetUsbCollection.ReadFeatureReport(reportId);
                                    }

                                    if (inputReportBuffer == null)
                                    {
                                        seenData = false;
                                        break;
                                    }

                                    // Shifts the buffer left by one byte and drops byte 0; the
                                    // last byte stays as it was, e.g. FF 12 34 becomes 12 34 34.
                                    if (!isElvezaHidEtsDevice() && reportId == 0)    // InputBuffer[0]=0 expected but usb has 0xff there
                                    {
                                        for (int i = 0; i < inputReportBuffer.Length - 1; i++)
                                            inputReportBuffer[i] = inputReportBuffer[i + 1];
                                    }

                                    // All-zero buffers are skipped, but they do not end the inner
                                    // loop; only a null read does that.
                                    if (bBufferHasData(inputReportBuffer)) // the driver/OS may deliver empty buffers
                                    {
                                        this.ExtractBootloaderProtocolData(inputReportBuffer);
                                    }
                                }
                                break;
                        }

                        if (!seenData) break;

                    } while (!bAbortReceiveMessagesThread);

                    // The stopwatch runs from the last restart, so time spent reading counts
                    // toward the delay: with 100 ms for report 7 and 30 ms of reads, it sleeps
                    // about 70 ms more.
                    while (stopWatch.ElapsedMilliseconds < DelayTime_ms) // Poll faster if data received.
                    {                        
                        System.Threading.Thread.Sleep(1);
                    }
                    // Restarting here makes the next round's delay count from the start of that
                    // round's reads.
                    stopWatch.Restart();
                }
            }

            ElroNia.tsLog(2, "END: receiveMessages_Worker, reportId=" + reportId +" (thread should die very soon after this message)");
        }

        /// <summary>
        /// Returns true as soon as any byte is nonzero; an all-zero or empty buffer gives false.
        /// </summary>
        private Boolean bBufferHasData(byte[] buffer)
        {
            Boolean bRet = false;

            foreach (byte item in buffer)
            {
                if (item != 0)
                {
                    bRet = true;
                    break;
                }
            }
            return (bRet);
        }


        #region Win32HIDDevice
        /// <summary>
        /// Marks the port as application mode and raises the base application-attached event;
        /// OpenPort calls it directly, before the thread switch.
        /// </summary>
        protected void cp_USBInterface_ApplicationDeviceAttached(object sender, EventArgs e)
        {
            ElroNia.tsLog(3, "START: cp_USBInterface_ApplicationDeviceAttached()");
            this.commsPortMode = CommsPortMode.APP;
            this.cp_OnApplicationDeviceAttachedEvent();
            ElroNia.tsLog(3, "START: cp_USBInterface_ApplicationDeviceAttached()");
        }

        /// <summary>
        /// Sets the mode to UNKNOWN and notifies listeners before ClosePort stops the workers and
        /// disconnects all devices, including unhooking this handler.
        /// </summary>
        protected void cp_USBInterface_ApplicationDeviceRemoved(object sender, EventArgs e)
        {
            ElroNia.tsLog(3, "START: cp_USBInterface_ApplicationDeviceRemoved()");
            this.commsPortMode = CommsPortMode.UNKNOWN;
            this.cp_OnApplicationDeviceRemovedEvent();
            // Stop the comms port.
            this.ClosePort();
            ElroNia.tsLog(3, "END: cp_USBInterface_ApplicationDeviceRemoved()");
        }

        /// <summary>
        /// Marks the port as bootloader mode and raises the base bootloader-attached event;
        /// OpenPort calls it directly, and the bootloader device's attach event calls it too.
        /// </summary>
        void cp_USBInterface_BootloaderDeviceAttached(object sender, EventArgs e)
        {
            ElroNia.tsLog(3, "START: cp_USBInterface_BootloaderDeviceAttached()");
            this.commsPortMode = CommsPortMode.BL;
            this.cp_OnBootloaderDeviceAttachedEvent();
            ElroNia.tsLog(3, "END: cp_USBInterface_BootloaderDeviceAttached()");
        }

        /// <summary>
        /// Sets the mode to UNKNOWN, raises the bootloader-removed event, then closes the port,
        /// which also unhooks both bootloader handlers.
        /// </summary>
        void cp_USBInterface_BootloaderDeviceRemoved(object sender, EventArgs e)
        {
            ElroNia.tsLog(3, "START: CP_USBInterface_BootloaderDeviceRemoved()");

            this.commsPortMode = CommsPortMode.UNKNOWN;
            this.cp_OnBootloaderDeviceRemovedEvent();
            // Stop the comms port.
            this.ClosePort();
            ElroNia.tsLog(3, "START: CP_USBInterface_BootloaderDeviceRemoved()");
        }

        /// <summary>
        /// Writes the packet's raw buffer to the app device as feature report 5 while holding
        /// PortLock, so the write never overlaps the report 5 worker's feature reads. Returns false
        /// when no app device is open or the write fails.
        /// </summary>
        protected override Boolean SendApplicationPacketWorker(ProtocolPacketTX Packet)
        {
            ElroNia.tsLog(3, "SAPW (USB), START\r\n");

            Boolean retVal = false;

            if (this.usbCollection_app == null)
            {
                ElroNia.tsLog(1, "WARNING: usbCollection_app=null");
            }
            else
            {
                lock (PortLock)
                {
                    retVal = this.usbCollection_app.WriteFeatureReport(Packet.RawPacketBuffer, 5);
                    if (!retVal)
                    {
                        ElroNia.tsLog(1, "WARNING: usbCollection_app.WriteFeatureReport() failed");
                    }
                }
            }

            ElroNia.tsLog(3, "SAPW (USB), END, result=" + retVal.ToString());
            return (retVal);
        }

        protected override Boolean SendBootloaderPacketWorker(byte[] data)
        {
            Boolean bRet = false;

            // temp is a zero-padded 64-byte copy of data; only the non-Elveza path sends it.
            byte[] temp = new byte[64];
            for (int i = 0; i < data.Length; i++)
            {
                temp[i] = data[i];
            }

            if (isElvezaHidEtsDevice())
            {
                if (this.usbCollection_app == null)
                {
                    ElroNia.tsLog(1, "ERROR: usbCollection_app=null");
                    bRet = false;
                }
                else
                {
                    // Firmware currently has a limit of 64 bytes, and hence send in 32 + 32 chunks and verify each write returns true before moving on to next packet
                    int dataWrittenOffset = 0;
                    int dataToBeWritten = data.Length - dataWrittenOffset;
                    int dataToBeWritten_inThisChunk = 0;
                    int maxChunkSize = 32;

                    bRet = true;
                    // Sends data in chunks of at most 32 bytes, each wrapped in its own finalized
                    // protocol packet, e.g. 70 bytes go as 32, 32 and 6. Stops at the first failed
                    // write; empty data sends nothing and returns true.
                    while (dataToBeWritten > 0 && bRet != false)
                    {
                        // this chunk is next 32 bytes, or the reminder if <32
                        if (dataToBeWritten > maxChunkSize)
                        {
                            dataToBeWritten_inThisChunk = maxChunkSize;
                        }
                        else
                        {
                            dataToBeWritten_inThisChunk = dataToBeWritten;
                        }

                        ProtocolPacketTX bootloaderProtocolPacket = new ProtocolPacketTX(MsgCode.BOOTLOADER_MSG_TO_ELVEZA_HID_ETS);

                        // load data for this chunk
                        for (int i = 0; i < dataToBeWritten_inThisChunk; i++)
                        {
                            bootloaderProtocolPacket.AddByte(data[dataWrittenOffset]);
                            dataWrittenOffset++;
                        }
                        bootloaderProtocolPacket.FinalizePacket();

                        DateTime dtBeforeUsbWriteFeatureReport = DateTime.Now;
                        lock (PortLock)
                        {
                            bRet = this.usbCollection_app.WriteFeatureReport(bootloaderProtocolPacket.RawPacketBuffer, 5);
                        }

                        TimeSpan ts = DateTime.Now - dtBeforeUsbWriteFeatureReport;
                        // A write that took more than 4 s counts as a flicker fault and updates
                        // the min and max fault times. If that write still reported success, the
                        // offset is rewound and the same chunk is sent again.
                        if (ts.TotalMilliseconds > 4000)
                        {
                            // gone to sleep and not been responsive - re-try this chunk
                            this.numUsbFlickerFaults += 1;
                            if (ts.TotalMilliseconds < minUsbFlickerFaultTime)
                            {
                                minUsbFlickerFaultTime = ts.TotalMilliseconds;
                            }

                            if (ts.TotalMilliseconds > maxUsbFlickerFaultTime)
                            {
                                maxUsbFlickerFaultTime = ts.TotalMilliseconds;
                            }

                            dataWrittenOffset -= dataToBeWritten_inThisChunk;    // re-try this chunk
                        }

                        // Recomputed from the offset, so a rewound chunk is counted again as
                        // remaining.
                        dataToBeWritten = data.Length - dataWrittenOffset;

                        if (dataToBeWritten > 0)
                        {
                            System.Threading.Thread.Sleep(1);
                        }
                    }
                }
            }
            else
            {
                if (this.usbCollection_bl == null)
                {
                    bRet = false;
                }
                else
                {
                    lock (PortLock)
                    {
                        // The non-Elveza bootloader path sends the whole padded 64-byte buffer in
                        // one feature report with ID 0.
                        bRet = this.usbCollection_bl.WriteFeatureReport(temp, 0);
                    }
                }
            }
            return (bRet);
        }

        /// <summary>
        /// Returns the bootloader device's serial when that device is open, otherwise the app
        /// device's serial, otherwise "UNKNOWN".
        /// </summary>
        public override string GetCommsSerialNumber()
        {
            string retVal = "UNKNOWN";

            if (this.usbCollection_app != null)
            {
                retVal = this.usbCollection_app.USBSerialNumberString;
            }

            if (this.usbCollection_bl != null)
            {
                retVal = this.usbCollection_bl.USBSerialNumberString;
            }

            return (retVal);
        }

        #endregion
    }
}
