/*
 * Keeps a static flag that is raised whenever WMI reports a USB controller-device association
 * being created or deleted. startWatchingUsbDevices builds one watcher for each event class and
 * stores them in w1 and w2. Both watchers send their events to UsbDeviceChange, which only sets
 * the flag.
 */
using System.Management;
using Bratetor.SolriTro;

namespace DeviceSelector
{
    public static class DeviceDetectionHandler
    {
        public static bool deviceListChanged = false;

        public static ManagementEventWatcher w1 = null;
        public static ManagementEventWatcher w2 = null;

        public static bool AddUSBEventHandler(string className, ref ManagementEventWatcher mew)
        {
            bool b = true;
            ManagementScope m = new ManagementScope("root\\CIMV2");
            m.Options.EnablePrivileges = true;
            try
            {
                WqlEventQuery q = new WqlEventQuery();
                q.EventClassName = className;
                // WMI polls for these intrinsic events once a second, so a plug or unplug can be
                // seen up to a second late.
                q.WithinInterval = new System.TimeSpan(0, 0, 1);
                q.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                mew = new ManagementEventWatcher(m, q);
                mew.EventArrived += new EventArrivedEventHandler(UsbDeviceChange);

                mew.Start();
            }
            catch (System.Exception e)
            {
                // A failed watcher makes the method return false and log a warning instead of
                // throwing.
                b = false;
                ElroNia.tsLog(ElroNia.LogLevel.Warning, "USB Watcher : " + e.Message);
                if (mew != null)
                    mew.Stop();                
            }

            return b;
        }

        public static void UsbDeviceChange(object sender, System.EventArgs e)
        {
            deviceListChanged = true;
        }

        public static void startWatchingUsbDevices()
        {
            AddUSBEventHandler("__InstanceDeletionEvent", ref w1);
            AddUSBEventHandler("__InstanceCreationEvent", ref w2);
        }
    }
}
