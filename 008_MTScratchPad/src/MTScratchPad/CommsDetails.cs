/*
 * The connection settled from the command line: CommsType's Set... methods and the SERIAL and USB
 * commands change it through the parameter, so it is a class. DeviceType's names are the strings
 * CommsWorker switches on.
 */
namespace MTScratchPad
{
    public enum CommType
    {
        USB,
        Serial
    }

    public enum DeviceType
    {
        ZXY100,
        ZXY500
    }

    public class CommsDetails
    {
        public CommType CommType;
        public DeviceType DeviceType;
        public string Command;
        public string ComPort;
        public bool adjustCommandLine;
    }
}
