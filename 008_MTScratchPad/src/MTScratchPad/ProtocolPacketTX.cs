/*
 * Builds one outgoing command packet in a 64-byte buffer. The packet holds a start byte, a length
 * byte, the packet type, the message code and any payload from AddByte, followed by the CRC and
 * end byte that FinalizePacket appends. FinalizePacket belongs after the last AddByte, because the
 * CRC covers only bytes already stored.
 */
using System;
using CommsProtocol;

namespace MTScratchPad
{
    public class ProtocolPacketTX
    {
        #region Class Constants
        protected const int SIZE_FRAME = 64;
        #endregion

        #region Class Members
        public byte frameLength;
        public byte msgCode;
        protected UInt16 ui16FrameBufferStoreIndex;
        #endregion

        #region Packet structure enumerations
        public enum PacketType : int
        {
            MasterRequest   = 102,
            SlaveBroadcast  = 104,
            SlaveResponse   = 106,
        }
        #endregion

        #region Class Variabless
        /// <summary>
        /// The constructor reads this after the field initialisers run, so every packet carries
        /// MasterRequest; changing Type later leaves the stored byte alone.
        /// </summary>
        public PacketType Type = ProtocolPacketTX.PacketType.MasterRequest;
        public byte[] FrameBuffer = new byte[ SIZE_FRAME ];
        #endregion

        #region Public Methods
        public ProtocolPacketTX( MessageCode new_msgCode )
        {
            msgCode = (byte)new_msgCode;
            // Index 0 is not counted. AddByte(2) stores 2 at index 1 and then increments it there,
            // which makes index 1 the length byte, so the buffer starts 2, 5, type, msgCode.
            AddPayloadDataToPacket( 2 ); // Start of message.
            AddByte( 2 ); // Start of message.
            AddByte( (byte)this.Type );  // Packet type (Master Comms, Slave or reaponse).
            AddByte( msgCode );     // System mode requested.
        }

        public void FinalizePacket()
        {
            // FrameBuffer[1]-1 is the next free index, so the CRC covers index 1 through the last
            // stored byte. The two CRC bytes follow BitConverter's byte order.
            byte[] crc = BitConverter.GetBytes( CalculateCRC( ref FrameBuffer, (byte)(FrameBuffer[ 1 ]-1) ) );
            AddPayloadDataToPacket( crc[0] );   // Payload Data
            AddPayloadDataToPacket( crc[1] );   // Payload Data
            AddPayloadDataToPacket( 0x03 );     // End of Message command.
        }
        #endregion

        #region Class Helper Methods
        /// <summary>
        /// Bitwise CRC-16 with polynomial 0x1021 and initial value 0, most significant bit first.
        /// It returns 0 when Size is not smaller than the buffer length.
        /// </summary>
        private UInt16 CalculateCRC( ref byte[] buffer, byte Size )
        {
            UInt16 crc = 0x0;
            
            if ( Size < buffer.Length )
            {
                for ( byte Pos = 1; Pos < Size; Pos++ ) // ignore framesize but include the command byte
                {
                    crc ^= (UInt16)(buffer[ Pos ] << 8);
                    for ( byte j = 0; j < 8; j++ ) 
                    {
                        if ( (crc & 0x8000) != 0 ) 
                        {
                            crc = (UInt16)((crc << 1) ^ 0x1021);
                        }
                        else 
                        {
                            crc <<= 1;
                        }
                    }
                }
            }

            return (UInt16)(crc);
        }

        private void AddPayloadDataToPacket( byte ui8Data )
        {
            this.FrameBuffer[this.ui16FrameBufferStoreIndex++] = ui8Data;

            // The byte is stored before the check, so writing the 64th byte throws.
            if ( this.ui16FrameBufferStoreIndex == ProtocolPacketTX.SIZE_FRAME )
                throw new Exception( "ProtocolPacketTx: Packet buffer is already full." ); //Size of packet.
        }

        public void AddByte( byte Data )
        {
            AddPayloadDataToPacket( Data );
            
            FrameBuffer[ 1 ]++;
            // FrameBuffer[1] stays one above the store index, so frameLength matches the finished
            // packet. One payload byte gives index 5, length byte 6 and frameLength 8, and the
            // packet is eight bytes after FinalizePacket.
            frameLength = (byte)(FrameBuffer[ 1 ] + 2);     // Size of data payload (including msgCode byte) + CRC + lastByte length
        }
        #endregion
    }
}
