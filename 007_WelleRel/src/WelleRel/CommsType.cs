/*
 * Works out which connection type a command-line switch asks for and fills a CommsDetails record
 * to match. FindCommsType finds the known prefix that starts the switch and passes the record to
 * that prefix's setter. The setter sets the device text, the type and the adjustCommandLine,
 * enableMultiDisp and trappedMode flags, and the same record is returned.
 */
using System;
using System.Collections.Generic;

namespace WelleRel
{
    public static class CommsType
    {
        /// <summary>
        /// The prefixes are checked in order and the last match is kept; no switch can start with
        /// two of them, since "WUDR=" and "1WUDR=" differ in their first character.
        /// </summary>
        private static List<string> searchStrings = new List<string>
        {
            "SERIAL=",
            "WUDR=",
            "1WUDR=",
            "COM"
        };
        private static string commsString = null;

        public static CommsDetails FindCommsType(CommsDetails _commsDetails)
        {
            //In backwards compatible mode, this method will set the enableMultiDisp flag as necessary
            CommsDetails dets = _commsDetails;
            string id = GetCommsType(_commsDetails.cmd);

            switch (id)
            {
                // backwards compatible serial port command
                case "SERIAL=":
                    SetSERIAL(id, ref dets);
                    break;

                // two wire USB detect command
                case "WUDR=":
                    SetWUDR(id, ref dets);
                    break;

                // single wire USB detect command
                case "1WUDR=":
                    Set1WUDR(id, ref dets);
                    break;

                // com port specification
                case "COM":
                    SetCOM(ref dets);
                    break;
            }
            return dets;
        }

        private static string GetCommsType(string _command)
        {
            commsString = null;
            foreach (string s in searchStrings)
            {
                if (_command.StartsWith(s))
                {
                    commsString = s;
                }
            }
            return commsString;
        }

        private static void SetSERIAL(string _commsString, ref CommsDetails _commsDetails)
        {
            //
            // backwards compatible serial port command
            //
            _commsDetails.enableMultiDisp = false;
            _commsDetails.type = "SERIAL";
            // The device text is whatever follows the prefix, e.g. "SERIAL=COM3" gives "COM3".
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;

            Console.WriteLine("SelsaRex: The command line switch \"SERIAL=COMx\" is deprecated and will be removed from a future version of this tool.");
        }

        /// <summary>
        /// Takes the text after "WUDR=" as the device, like SERIAL, but leaves type unset and turns
        /// on trappedMode.
        /// </summary>
        private static void SetWUDR(string _commsString, ref CommsDetails _commsDetails)
        {
            //
            // two wire USB detect
            //
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;
            _commsDetails.enableMultiDisp = false;
            _commsDetails.trappedMode = true;
        }

        /// <summary>
        /// Differs from the WUDR setter only in leaving enableMultiDisp as it was.
        /// </summary>
        private static void Set1WUDR(string _commsString, ref CommsDetails _commsDetails)
        {
            _commsDetails.deviceDetails = _commsDetails.cmd.Substring(_commsString.Length);
            _commsDetails.adjustCommandLine = true;
            _commsDetails.trappedMode = true;
        }

        /// <summary>
        /// A bare COM switch keeps the whole switch as the device text, e.g. "COM4". Unlike
        /// SERIAL=, it also sets trappedMode and prints no notice.
        /// </summary>
        private static void SetCOM(ref CommsDetails _commsDetails)
        {
            //Found serial port explicitly
            _commsDetails.type = "SERIAL";
            _commsDetails.enableMultiDisp = false;
            _commsDetails.deviceDetails = _commsDetails.cmd;
            _commsDetails.adjustCommandLine = true;
            _commsDetails.trappedMode = true;
        }
    }
}
