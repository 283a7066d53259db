using System;
using System.Text;

namespace Bratetor.SolriTro
{
    public class ProtocolPacketTX
    {
        public enum PacketType
        {
            MasterRequest = 0x66,
            SlaveBroadcast = 0x68,
            SlaveResponse = 0x6A
        }

        public byte[] RawPacketBuffer = new byte[64];
        public byte frameLength;
        public PacketType Type;
        public MsgCode msgCode;
        protected const int SIZE_PACKET_BUFFER = 64;
        protected ushort ui16PacketBufferStoreIndex = 0;
        public bool IsSaved = false;

        /// <summary>
        /// This is the constructor which does some initial setup when a new packet object is created
        /// </summary>
        /// <param name="new_msgCode">The message code (or command number) to specify what the packet is doing</param>
        public ProtocolPacketTX(MsgCode new_msgCode)
        {
            msgCode = new_msgCode;
            AddPayloadDataToPacket(2); //STX
            AddByte(2); //Payload length (adding a byte will increase this to 3)
            AddByte((byte)PacketType.MasterRequest); //Packet type
            AddByte((byte)msgCode); //Command number
        }

        /// <summary>
        /// Calculates the CRC of the packet and finalises it.  Cannot be used on a finalised packet
        /// </summary>
        public void FinalizePacket()
        {
            byte[] crc_buffer = BitConverter.GetBytes(CalculateCRC(ref RawPacketBuffer, (byte)(RawPacketBuffer[1] - 1)));
            AddPayloadDataToPacket(crc_buffer[0]);
            AddPayloadDataToPacket(crc_buffer[1]);
            AddPayloadDataToPacket(3); //ETX
            IsSaved = true;
        }

        /// <summary>
        /// Does the CRC calculation.  Should not be used outside of the object.
        /// </summary>
        /// <param name="buffer">Reference to the buffer containing the packet</param>
        /// <param name="Size">The number of bytes to do the CRC for</param>
        /// <returns>16 bit CRC to add after the command number and before the ETX</returns>
        private ushort CalculateCRC(ref byte[] buffer, byte Size)
        {
            ushort pucCRC16 = 0;
            if (Size < buffer.Length)
            {
                for (byte i = 1; i < Size; i++)
                {
                    pucCRC16 ^= (ushort)(buffer[i] << 8);       // XOR byte into most sig. byte of CRC16
                    for (byte j = 0; j < 8; j++)                // Loop over each bit
                    {
                        if ((pucCRC16 & 0x8000) != 0)           // If the MSB is set
                        {
                            pucCRC16 = (ushort)((pucCRC16 << 1) ^ 0x1021);  // Shift left and XOR 0x1021
                        }
                        else                                    // Else MSB is not set
                        {
                            pucCRC16 <<= 1;                     // Just shift left
                        }
                    }
                }
            }
            return pucCRC16;
        }

        /// <summary>
        /// Resets the buffer index and clears the buffer
        /// </summary>
        private void vFlushPacketBuffer()
        {
            ui16PacketBufferStoreIndex = 0;
            for (int i = 0; i < SIZE_PACKET_BUFFER; i++)
            {
                RawPacketBuffer[i] = 0;
            }
        }

        /// <summary>
        /// Adds a byte to the buffer and increments the index, which stays at the last slot once the buffer is full.
        /// Used for bytes that should NOT increment the payload length counter, such as STX, ETX, CRC
        /// </summary>
        /// <param name="ui8Data">Byte to be added to the buffer at the current location</param>
        private void AddPayloadDataToPacket(byte ui8Data)
        {
            if (!IsSaved)
            {
                RawPacketBuffer[ui16PacketBufferStoreIndex] = (byte)ui8Data;
                ui16PacketBufferStoreIndex++;
                if (ui16PacketBufferStoreIndex == SIZE_PACKET_BUFFER)
                {
                    ui16PacketBufferStoreIndex = Convert.ToUInt16(SIZE_PACKET_BUFFER - 1);
                }
            }
            else
            {
                throw new UnauthorizedAccessException("The packet has already been finalized. Create a new packet and start again.");
            }
        }

        /// <summary>
        /// Adds a byte to the buffer, increments the payload length counter and increments the index
        /// </summary>
        /// <param name="Data">Byte to be added to the buffer</param>
        public void AddByte(byte Data)
        {
            AddPayloadDataToPacket(Data);
            RawPacketBuffer[1]++;
            frameLength = (byte)(RawPacketBuffer[1] + 2);
        }

        /// <summary>
        /// Adds a two byte number to the buffer, should be used for 16 bit data.  It first splits
        /// the number into two bytes and then adds them - least significant byte first.
        /// </summary>
        /// <param name="Data">Short (16 bit) to be added to the buffer</param>
        public void AddShort(ushort Data)
        {
            AddByte((byte)Data);
            AddByte((byte)(Data >> 8));
        }

        /// <summary>
        /// Adds a four byte number to the buffer, should be used for 32 bit data.  It first splits
        /// the number into four bytes and then adds them - least significant byte first.  
        /// </summary>
        /// <param name="Data">32 bit number to be added to the buffer</param>
        public void AddLong(uint Data)
        {
            AddByte((byte)Data);
            AddByte((byte)(Data >> 8));
            AddByte((byte)(Data >> 16));
            AddByte((byte)(Data >> 24));
        }

        /// <summary>
        /// Adds all 4 bytes of a float to the buffer.
        /// </summary>
        /// <param name="fData">The float to add</param>
        public void AddFloat(float fData)
        {
            byte[] data = new byte[4];

            data = BitConverter.GetBytes(fData);

            for (int i = 0; i < data.Length; i++)
            {
                AddByte(data[i]);
            }
        }
    }
}
