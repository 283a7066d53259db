/*
 * EventArgs wrappers that each carry one controller report to event handlers: raw, buffered,
 * statistical, 16-bit toggle, frequency-scan, test or touch data. Every payload field starts as a
 * new ZXYController instance, so a handler never sees null unless the publisher assigns one.
 */
namespace Bratetor.Comms
{
    using System;

    public class RawDataEventArgs : EventArgs
    {
        public ZXYController.RawData WireData = new ZXYController.RawData();
    }

    public class RawDataBufferEventArgs : EventArgs
    {
        public ZXYController.RawDataBuffer DataBuffer = new ZXYController.RawDataBuffer();
    }

    public class MaxMeanStandardDevDataEventArgs : EventArgs
    {
        public ZXYController.MaxMeanStandardDevData WireData = new ZXYController.MaxMeanStandardDevData();
    }

    public class RawData_16BitToggleDataEventArgs : EventArgs
    {
        public ZXYController.RawData_16BitToggle WireData = new ZXYController.RawData_16BitToggle();
    }

    public class FrequencyAutoScanDataEventArgs : EventArgs
    {
        public ZXYController.FrequencyAutoScanData WireData = new ZXYController.FrequencyAutoScanData();
    }

    public class TestDataEventArgs : EventArgs
    {
        public ZXYController.TouchPoint TouchData = new ZXYController.TouchPoint();
        /// <summary>
        /// Plain value field, left at 0 unless the publisher sets it.
        /// </summary>
        public ushort TouchTimeMS;
        public ZXYController.RawData WireData = new ZXYController.RawData();
    }

    public class XYEventArgs : EventArgs
    {
        public ZXYController.TouchPoint TouchPoint = new ZXYController.TouchPoint();
    }
}
