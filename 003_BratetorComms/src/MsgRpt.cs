namespace Bratetor.Comms
{
    /// <summary>
    /// Report codes in the CODE byte of the frames a controller sends (the same values as
    /// Bratetor.SolriTro.MsgRpt), under the names ZXYController and CommunicationsPort use.
    /// </summary>
    public enum MsgRpt
    {
        Acknowledge = 0x06,
        NotAcknowledge = 0x15,
        TouchData = 0x3F,                   // streamed touch report (serial broadcast)
        RawData = 0x40,
        SingleTouchData = 0x41,             // reply to GET_SINGLE_TOUCH_DATA
        SingleRawData = 0x42,
        ScannedData = 0x51,
        TestData = 0x52,
        CalibrationData = 0x44,             // reply to GET_CAL_DATA
        Echo = 0x48,
        VersionsReport = 0x49,
        BasicSettingsReport = 0x4A,
        AdvancedSettingsReport = 0x4B,
        SystemReport = 0x4C,
        FlashParamValue = 0x4E,
        VersionStringId = 0x4F,
        MaxMeanStandDevData = 0x6B,
        ReadOnlyParamValue = 0x71
    }

    /// <summary>The TYPE byte of a frame.</summary>
    public enum PacketType
    {
        MasterRequest = 0x66,
        SlaveBroadcast = 0x68,
        SlaveResponse = 0x6A
    }

    public class AcknowledgeEventArgs : System.EventArgs
    {
        public bool ACK;
        public MsgCmd msgCmd;

        public AcknowledgeEventArgs(bool new_AckEvent, MsgCmd new_msgCmd)
        {
            ACK = new_AckEvent;
            msgCmd = new_msgCmd;
        }
    }

    public class BootloaderProgressEventArgs : System.EventArgs
    {
        public string Message;
        public int PercentComplete;
        public CommunicationsPort.CommsPortMode ControllerMode;
    }

    public class CRCFailureEventArgs : System.EventArgs
    {
    }

    public class RawDataPacketEventArgs : System.EventArgs
    {
        public byte[] DataBuffer;
    }
}
