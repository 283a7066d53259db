using System;
using System.Collections.Generic;
using System.Linq;

namespace MTScratchPad
{
    public static class CommsType
    {
        public static CommsDetails FindCommsType(CommsDetails commsDetails)
        {
            CommsDetails cd = commsDetails;

            string command = GetCommsType(commsDetails.Command);

            switch (command)
            {

                case("SERIAL="):
                {
                    SetSERIAL(command, cd);
                    break;
                }
                case("WUDR="):
                {
                    SetWUDR(command, cd);
                    break;
                }
                case("1WUDR="):
                {
                    Set1WUDR(command, cd);
                    break;
                }

                case("COM"):
                {
                    SetCOM(cd);
                    break;
                }
            }

            return cd;
        }

        /// <summary>
        /// Identifier strings for the checking of the command lines.
        /// </summary>
        private static List<string> searchStrings = new List<string>()
        {
            "SERIAL=", "WUDR=", "1WUDR=", "COM"
        };
        private static string commsString = null;
        /// <summary>
        ///  Iterate through the list of original acceptable command line senders.
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private static string GetCommsType(string command)
        {
            commsString = null;
            foreach (string ss in searchStrings)
            {
                if (command.StartsWith(ss))
                { 
                    commsString = ss;
                }
            }
            return (commsString);
        }

        private static void SetSERIAL(string commsString, CommsDetails commsDetails)
        {
            commsDetails.CommType = CommType.Serial;
            commsDetails.ComPort = commsDetails.Command.Substring(commsString.Length);
            commsDetails.adjustCommandLine = true;

            // When this command string is detected, make proceedure known to customer
            Console.WriteLine("SelsaRex: The command line switch \"SERIAL=COMx\" is deprecated and will be removed from a future version of this tool.");
        }

        private static void SetWUDR(string commsString, CommsDetails commsDetails)
        {
            commsDetails.adjustCommandLine = true;
        }

        private static void Set1WUDR(string commsString, CommsDetails commsDetails)
        {
            commsDetails.adjustCommandLine = true;
        }

        private static void SetCOM(CommsDetails commsDetails)
        {
            // Receiving a plain COM list is now deprecated, but may still be accepted by this application.
            commsDetails.adjustCommandLine = true;
        }
    }
}
