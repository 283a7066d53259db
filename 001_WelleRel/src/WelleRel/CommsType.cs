/*
 * Reads the leading switch of a command string and fills in the matching fields of a CommsDetails
 * value. FindCommsType gets the recognised prefix from GetCommsType and then calls the setter for
 * that prefix. Each setter writes the device text, the type and the mode flags onto the details it
 * is given. If no prefix is matched, the details are returned as they were passed in.
 */
using System;
using System.Collections.Generic;

namespace WelleRel
{
    public static class CommsType
    {
        //list of commms types we are going to search for
        private static List<string> searchStrings = new List<string>() { "SERIAL=", "WUDR=", "1WUDR=", "COM" };

        //current comms type
        private static string commsString = null;


        /// <summary>
        /// Work out the type of comms that is being used and set it accordingly.
        /// </summary>
        /// <param name="_commsDetails">type of comms. If the comms details cannot be found, it is assumed they are already correct - may need to change this later</param>
        public static CommsDetails FindCommsType(CommsDetails _commsDetails)
        {
            CommsDetails commsDetails = _commsDetails;
            string commsString = GetCommsType(_commsDetails.cmd);

            switch (commsString)
            {
                default:
                    break;
                case "SERIAL=":
                    SetSERIAL(commsString, commsDetails);
                    break;
                case "WUDR=":
                    SetWUDR(commsString, commsDetails);
                    break;
                case "1WUDR=": 
                    Set1WUDR(commsString, commsDetails);
                    break;
                case "COM":
                    SetCOM(commsDetails);
                    break;
            }

            return commsDetails;
        }

        /// <summary>
        /// Get the type of comms that is being used
        /// </summary>
        /// <param name="_command">command</param>
        /// <returns>recognised string</returns>
        private static string GetCommsType(string _command)
        {
            commsString = null;
            foreach (string type in searchStrings)
            {
                if (_command.StartsWith(type))
                {
                    commsString = type;
                }
            }
            
            return commsString;
        }

        /// <summary>
        /// Extract accurate details for the SERIAL comms
        /// </summary>
        /// <param name="_commsString">comms string</param>
        private static void SetSERIAL(string _commsString, CommsDetails _commsDetails)
        {
            _commsDetails.enableMultiDisp = false;
            _commsDetails.type = "SERIAL";
            // The device text is whatever follows the prefix, so "SERIAL=COM3" gives "COM3".
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;

            System.Console.WriteLine("SelsaRex: The command line switch \"SERIAL=COMx\" is deprecated and will be removed from a future version of this tool.");
        }

        /// <summary>
        /// Extract accurate details for the WUDR comms
        /// </summary>
        private static void SetWUDR(string _commsString, CommsDetails _commsDetails)
        {
            // Unlike SetSERIAL, this leaves type unchanged and turns on trappedMode.
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;
            _commsDetails.enableMultiDisp = false;
            _commsDetails.trappedMode = true;
        }

        /// <summary>
        /// Extract accurate details for the 1WUDR comms
        /// </summary>
        private static void Set1WUDR(string _commsString, CommsDetails _commsDetails)
        {
            // This matches SetWUDR except that enableMultiDisp keeps its previous value.
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;
            _commsDetails.trappedMode = true;
        }

        /// <summary>
        /// Extract accurate details for the COM comms
        /// </summary>
        private static void SetCOM(CommsDetails _commsDetails)
        {
            _commsDetails.type = "SERIAL";
            _commsDetails.enableMultiDisp = false;
            // A bare port such as "COM4" is kept whole as the device text, and type is set to
            // "SERIAL" just as the SERIAL= switch does.
            _commsDetails.deviceDetails = _commsDetails.cmd;
            _commsDetails.adjustCommandLine = true;
            _commsDetails.trappedMode = true;
        }
    }
}
