namespace Bratetor.SolriTro
{
    /// <summary>
    /// Contains protocol-related definitions of the bootloader.
    /// </summary>
    public struct BootloaderProtocol
    {
        /// <summary>
        /// Transfer block data size.
        /// </summary>
        /// <remarks>This is the size in bytes of a download request data block.</remarks>
        public const int DataSize = 64;

        /// <summary>
        /// CRC block size.
        /// </summary>
        public const int CRCSize = 2;

        /// <summary>
        /// Size of program info in a download request.
        /// </summary>
        public const int PInfoSize = 2;

        /// <summary>
        /// File CRC data start offset.
        /// </summary>
        /// <remarks>This offset identifies where the 2 byte file CRC value begins.</remarks>
        public const int FileCRCOffset = 4;

        /// <summary>
        /// Command codes.
        /// </summary>
        /// <remarks>Defines all possible command codes that can be specified in a bootloader command packet.</remarks>
        public enum Command {
            DOWNLOAD               = 0x01,    // 1:  /* Packet is a download block.      */  
            REBOOT                 = 0x02,    // 2:  /* Packet is a reset request.       */
            START_BOOTLOADER       = 0x03,    // 3:  /* Packet is a start bootloader request. */
            PING                   = 0x04,    // 4:  /* Packet is a ping request.        */   
            GET_BL_VERSIONS        = 0x05,    // 5:  /* Request bootloader version info. */
			DOWNLOAD_H7            = 0x0A,    // 10
            DOWNLOAD_MULTI         = 0x0B,    // 11
            MSGCODE_GET_VERSION_STRING = 0x4F, // 79: /* Request bootloader version string. */
            GET_INTEGRITY_TEST_STATE = 0x65,   // 101: /* Determine if the bl image passes the initial integrity check/waiting for next block. */
            CMD_PEEK               = 0x66, // 102:/* Read a byte of memory. */  
            CMD_XFER_HASH          = 0x67, // 103:/* Request hash data. */
            CMD_XFER_RSA_SIGNATURE = 0x68, // 104:/* Request RSA signature data. */
            CMD_XFER_APPLICATION_VERSION_STRING = 0x69, // 105 /* Request application version string */
         }

        /// <summary>
        /// Response codes.
        /// </summary>
        /// <remarks>Defines all possible response codes that may be received in a bootloader report packet.</remarks>
        public enum Response {
            NULL                   = 0x00,    // 0:  /* Null value.     */
            PINFO_FILE_SIZE_FAILURE= 0x01,    // 1:  /* Invalid program info or file size. */
			BLOCK_WRITTEN          = 0x02,    // 2:  /* Block written to flash */
            PROGRAMMING_COMPLETE   = 0x03,    // 3:  /* All blocks have been received and written to flash */
            PING                   = 0x04,    // 4:  /* Response to command ping. */
            BL_VERSIONS            = 0x05,    // 5:  /* Respond with bootloader version details. */
            CRC_FAIL               = 0x06,    // 6:  /* Error: CRC received does not match that calculated */
            PROGRAMMING_FAILED     = 0x07,    // 7:  /* Programming failed: potentially due to download data transmission failure */
            UNKNOWN_COMMS_FAILURE  = 0x08,    // 8:  /* Unknown comms failure. Respond with an ACK so PC application can abort. */
            MESSAGE_REPORT_VERSION_STRING_ID= 0x4F, // 79: /* Respond to a MSGCODE_GET_VERSION_STRING_ID message. */
            INTEGRITY_TEST_STATE   = 0x65, // 101: /* Report the current initial image integrity test state. */
            PEEK                   = 0x66, // 102: /* Report of the peek request. */
            RSP_XFER_HASH          = 0x67, // 103:/* Report for request hash data. */
            RSP_XFER_RSA_SIGNATURE = 0x68, // 104:/* Report for request RSA signature data. */
            RSP_XFER_APPLICATION_VERSION_STRING = 0x69, // 105 /* Report for request application version string */

            // For some commands such as FLASH_ERASE and PING, no response is required. Instead an ACK is used ensuring bootloader initiated commands are still working.
            ACK                    = 0xAA,    // 170

            ELVEZA_HID_ETS_NULL  = 0xFF,  // 255
        };
    };
}
