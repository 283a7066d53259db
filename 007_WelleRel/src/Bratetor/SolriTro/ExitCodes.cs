/*
 * Turns a numeric exit code into readable text. GetErrorMessage takes the name from the ExitCode
 * enum and the default message from the AvailableExitCodes table. A code therefore needs an entry
 * in both, unless the caller always supplies its own message.
 */
using System.Collections.Generic;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Class contains error/exit codes that may be triggered by the program
    /// </summary>
    public static class ExitCodes
    {
        /// <summary>
        /// Method returns more information on the exit code when triggered
        /// </summary>
        /// <param name="_exitCode"></param>
        /// <param name="_errorMessage"></param>
        public static string GetErrorMessage(int _exitCode, string _errorMessage = "")
        {
            string _returnString = "";

            //Display the exit code name
            if (_exitCode > 0)
            {
                // Positive codes add the number after the name, e.g. 107 gives "ERROR_BAD_SYNTAX
                // (107)". A value not in the enum prints as its number, e.g. 105 gives "105
                // (105)".
                _returnString += ((ExitCode)_exitCode).ToString() + " (" + _exitCode + ")";
            }
            else
            {
                // Zero and negative codes show only the name, e.g. -1 gives "ERROR_NOT_SPECIFIED".
                _returnString += ((ExitCode)_exitCode).ToString();
            }

            //Display the exit code message
            if (_errorMessage == "")
            {
                // Only an empty caller message reaches this lookup. A code missing from
                // AvailableExitCodes then throws KeyNotFoundException.
                _returnString += " - " + AvailableExitCodes[_exitCode].Message;
            }
            else
            {
                // A non-empty caller message replaces the table text but keeps the name prefix,
                // e.g. (103, "timeout") gives "ERROR_FAILED_TO_WRITE (103) - timeout".
                _returnString += " - " + _errorMessage;
            }

            // Full example: GetErrorMessage(113) returns "ERROR_FILE_NOT_FOUND (113) - Invalid
            // File Location! The designated file could not be found."
            return _returnString;
        }

        /// <summary>
        /// Values 0 and below are general outcomes and values from 101 up are specific errors. The
        /// table below uses the same numbers as its keys.
        /// </summary>
        public enum ExitCode
        {
            SUCCESS = 0,
            FAILED = -2,
            ERROR_NOT_SPECIFIED = -1,

            ERROR_FAILED_TO_CONNECT = 101,
            ERROR_FAILED_TO_READ = 102,
            ERROR_FAILED_TO_WRITE = 103,
            ERROR_INVALID_VALUE = 106,
            ERROR_BAD_SYNTAX = 107,

            ERROR_INVALID_FIRMWARE_FILE = 108,

            ERROR_FATAL_FIRMWARE_UPDATE_FAILURE = 110,
            ERROR_INVALID_CONTROLLER = 112,
            ERROR_FILE_NOT_FOUND = 113,
            ERROR_INVALID_CONFIGURATION_FILE = 114,
            ERROR_FIRMWARE_UPDATE = 200,
        }

        /// <summary>
        /// Table entry pairing a code with its default message; GetErrorMessage reads only Message.
        /// </summary>
        public struct Code
        {
            public ExitCode Error;
            public string Message;
        }

        // Used to record existing error codes and corresponding messages
        private static readonly Dictionary<int, Code> AvailableExitCodes =
            new Dictionary<int, Code>() 
            {
                { 0, new Code() 
                { Error = ExitCode.SUCCESS, Message = "The Program Ran Successfully!"} },

                { -2, new Code() 
                { Error = ExitCode.FAILED, Message = "Something Failed!"} },

                { -1, new Code() 
                { Error = ExitCode.ERROR_NOT_SPECIFIED, Message = "Error not specified!"} },

                { 101, new Code() 
                { Error = ExitCode.ERROR_FAILED_TO_CONNECT, Message = "Failed to connect to the specified controller!"} },

                { 102, new Code() 
                { Error = ExitCode.ERROR_FAILED_TO_READ, Message = "Failed to read data from the specified controller!"} },

                { 103, new Code() 
                { Error = ExitCode.ERROR_FAILED_TO_WRITE, Message = "Failed to write data to the specified controller!"} },

                { 106, new Code() 
                { Error = ExitCode.ERROR_INVALID_VALUE, Message = "Invalid value entered!"} },

                { 107, new Code() 
                { Error = ExitCode.ERROR_BAD_SYNTAX, Message = "Incorrect syntax, run the help command for the correct syntax!"} },

                {108, new Code()
                {Error = ExitCode.ERROR_INVALID_FIRMWARE_FILE, Message = "Targeted .zyf file is either corrupt or does not support the designated controller!"} },

                { 110, new Code()
                { Error = ExitCode.ERROR_FATAL_FIRMWARE_UPDATE_FAILURE, Message = "A fatal error occured during the firmware update. Remove and re-attach power to the controller and try again!"} },

                { 112, new Code()
                { Error = ExitCode.ERROR_INVALID_CONTROLLER, Message = "Invalid controller, please ensure you are using a valid ZXY100,110,150,200,300 or 500 controller!"} },

                { 113, new Code()
                { Error = ExitCode.ERROR_FILE_NOT_FOUND, Message = "Invalid File Location! The designated file could not be found."} },

                { 114, new Code()
                { Error = ExitCode.ERROR_INVALID_CONFIGURATION_FILE, Message = "Invalid Configuration File! The designated file is not a valid controller configuration file."} },

                { 200, new Code()
                { Error = ExitCode.ERROR_FIRMWARE_UPDATE, Message = "An error occured during the firmware update!"} }
            };
    }

}
