// Stand-in (stubs/): the System.Management members SelsaRex (004 ProgramGUI.cs) and DeviceSelector
// (001 SelectorForm.cs, DeviceDetectionHandler.cs) call to watch Win32_USBControllerdevice creation and
// deletion. Mono's System.Management throws NotImplementedException for them. Compiled into those
// programs, with the real assembly referenced under the alias "wmi" (<Reference Include="System.Management"
// Aliases="wmi" />): on Windows every call goes to the real WMI; elsewhere the watcher polls the USB devices
// libzystub.so shows (the simulated controllers) every WithinInterval and raises EventArrived when one
// is plugged (__InstanceCreationEvent) or unplugged (__InstanceDeletionEvent).
extern alias wmi;

using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.Management
{
    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path) { Path = path; }
        public string Path { get; }
        public ConnectionOptions Options { get; } = new ConnectionOptions();
    }

    public class WqlEventQuery
    {
        public string EventClassName { get; set; }
        public TimeSpan WithinInterval { get; set; }
        public string Condition { get; set; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        static readonly bool onWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;
        readonly ManagementScope scope;
        readonly WqlEventQuery query;
        wmi::System.Management.ManagementEventWatcher windowsWatcher;
        Timer timer;
        HashSet<string> devices;

        public event EventArrivedEventHandler EventArrived;

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public void Start()
        {
            if (onWindows)
            {
                var realScope = new wmi::System.Management.ManagementScope(scope.Path);
                realScope.Options.EnablePrivileges = scope.Options.EnablePrivileges;
                var realQuery = new wmi::System.Management.WqlEventQuery(query.EventClassName, query.WithinInterval, query.Condition);
                windowsWatcher = new wmi::System.Management.ManagementEventWatcher(realScope, realQuery);
                windowsWatcher.EventArrived += (sender, e) => EventArrived?.Invoke(this, new EventArrivedEventArgs());
                windowsWatcher.Start();
                return;
            }
            devices = UsbDevices();
            int ms = Math.Max(100, (int)query.WithinInterval.TotalMilliseconds);
            timer = new Timer(_ => Poll(), null, ms, ms);
        }

        public void Stop()
        {
            windowsWatcher?.Stop();
            timer?.Dispose();
            timer = null;
        }

        void Poll()
        {
            HashSet<string> now = UsbDevices();
            bool created = false, deleted = false;
            foreach (string d in now) created |= !devices.Contains(d);
            foreach (string d in devices) deleted |= !now.Contains(d);
            devices = now;
            if ((created && query.EventClassName == "__InstanceCreationEvent") || (deleted && query.EventClassName == "__InstanceDeletionEvent"))
                EventArrived?.Invoke(this, new EventArrivedEventArgs());
        }

        static HashSet<string> UsbDevices()
        {
            var buffer = new StringBuilder(4096);
            ZyStubUsbDevices(buffer, buffer.Capacity);
            return new HashSet<string>(buffer.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        [DllImport("libzystub.so")]
        static extern int ZyStubUsbDevices(StringBuilder buffer, int size);
    }
}
