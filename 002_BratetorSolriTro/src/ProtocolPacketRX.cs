/*
 * Stores received bytes in a fixed 512-byte buffer and reads them back in order through a separate
 * read index, building 16-bit, 32-bit and float values from consecutive bytes.
 */
using System;

namespace Bratetor.SolriTro
{
    /// <summary>
    /// Received packet of the Bratetor messaging protocol, with helpers to read back its data.
    /// </summary>
    public class ProtocolPacketRX
    {
        public bool CRCPassed = false;
        public bool TxOk = true;
        public PacketType Type;
        public MsgRpt Command;
        protected const int SIZE_MESSAGE_BUFFER = 512;
        public ushort MessageDataLength = 0;
        protected ushort ui16MessageBufferStoreIndex = 0;
        protected ushort ui16MessageBufferReadIndex = 0;
        protected byte[] MessageDataBuffer = new byte[SIZE_MESSAGE_BUFFER];

        public void AddToMessageBuffer(byte ui8Data)
        {
            MessageDataBuffer[ui16MessageBufferStoreIndex] = ui8Data;
            ui16MessageBufferStoreIndex++;
            // Once the buffer is full, the store index stays on the last slot, so any further
            // bytes overwrite byte 511 instead of running past the end.
            if (ui16MessageBufferStoreIndex == SIZE_MESSAGE_BUFFER)
            {
                ui16MessageBufferStoreIndex = Convert.ToUInt16((SIZE_MESSAGE_BUFFER) - 1);
            }
        }

        /// <summary>
        /// Each call moves the read index forward by one, so the multi-byte getters below consume
        /// consecutive bytes.
        /// </summary>
        public byte GetByte()
        {
            byte retVal = MessageDataBuffer[ui16MessageBufferReadIndex];
            ui16MessageBufferReadIndex++;
            return retVal;
        }

        public ushort GetShort()
        {
            // C# evaluates operands left to right, so the first byte read becomes the low byte.
            // For example, 0x34 followed by 0x12 gives 0x1234.
            return Convert.ToUInt16(GetByte() | GetByte() << 8);
        }

        public uint GetLong()
        {
            return GetByte() | (uint)GetByte() << 8 | (uint)GetByte() << 16 | (uint)GetByte() << 24;
        }

        public float GetFloat()
        {
            byte[] buffer = new byte[4];

            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = GetByte();
            }

            // BitConverter reads the four bytes in the platform's byte order, in the order they
            // were received.
            return BitConverter.ToSingle(buffer, 0);
        }
    } //end ProtocolPacketRX
}
