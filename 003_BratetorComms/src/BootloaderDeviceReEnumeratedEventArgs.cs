using System;

namespace Bratetor.Comms
{
    /// <summary>
    ///  used to handle events fired when the bootloader device has been detected as re-enumerated.
    ///  e.g. after a jump to app command has been issued.
    ///  the idea is that - until this event is called the app should not Dispose the Comms class.
    /// </summary>
    public class BootloaderDeviceReEnumeratedEventArgs : EventArgs
    {
        public bool enumeratedStatus;
        public BootloaderDeviceReEnumeratedEventArgs() { }
    }
}
