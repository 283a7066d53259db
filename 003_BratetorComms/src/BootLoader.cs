/*
 * Holds the constants for a boot loader exchange: the sizes of a CRC field and a PInfo field, and
 * the byte codes for commands and responses. Command and Response are nested structs that hold
 * only constants.
 */
using System;
using Bratetor.Comms;

namespace Bratetor.Comms
{
    public struct BootLoader
    {
        public const int CRCSize = 2;
        public const int PInfoSize = 2;
        /// <summary>
        /// Derived from the two sizes, so it is 2 + 2 = 4. Changing either size moves this offset.
        /// </summary>
        public const int FileCRCOffset = CRCSize + PInfoSize;

        #region Commands & Responses

        public struct Command
        {
            public const Byte DOWNLOAD = 0x01;
            public const Byte REBOOT = 0x02;
            public const Byte START_BOOTLOADER = 0x03;
            public const Byte PING = 0x04;
            public const Byte GET_BL_VERSIONS = 0x05;

            // The MSGCODE IDs of all commands and Asynchronous messages
            public const Byte MSGCODE_GET_VERSION_STRING = 79;
        }
        
        public struct Response
        {
            /// <summary>
            /// 0xAA lies outside the 0x01–0x08 range of the other response codes.
            /// </summary>
            public const Byte ACK = 0xAA;
            public const Byte SIZE_ERROR = 0x01;
            public const Byte BLOCK_WRITTEN = 0x02;
            public const Byte PROGRAMMING_COMPLETE = 0x03;
            /// <summary>
            /// Uses the same value as Command.PING, as BL_VERSIONS does with GET_BL_VERSIONS.
            /// </summary>
            public const Byte PING = 0x04;
            public const Byte BL_VERSIONS = 0x05;
            public const Byte CRC_FAIL = 0x06;
            public const Byte PROGRAMMING_FAILED = 0x07;
            public const Byte UNKNOWN_COMMS_ERROR = 0x08;

            // The MSGCODE IDs of all commands and Asynchronous messages
            public const Byte MESSAGE_REPORT_VERSION_STRING_ID = 79;
        }

       

        #endregion
    };
}
