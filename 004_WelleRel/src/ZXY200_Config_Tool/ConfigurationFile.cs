/*
 * Collects text as bytes in a growing buffer and computes a 16-bit CRC over it; callers append
 * with updateCRC, then computeCRC runs getCRC over exactly the bytes appended so far.
 */
using System;
using System.Windows.Forms;


namespace ZXY200_Config_Tool
{
    class ConfigurationFile
    {
        private byte[] crcBytes = new byte[10000];
        public int crcByteCounter = 0;

        public void updateCRC(string newText)
        {
            // When full, capacity doubles, or grows to the exact need if one long string would
            // still overflow double.
            if (crcByteCounter + newText.Length > crcBytes.Length)
                Array.Resize(ref crcBytes, Math.Max(crcBytes.Length * 2, crcByteCounter + newText.Length));
            for (int i = 0; i < newText.Length; i++)
            {
                // Only each char's low byte is kept, so characters above 0xFF lose their upper
                // bits.
                crcBytes[crcByteCounter++] = (byte) newText.ToCharArray()[i];
            }
        }

        public UInt16 computeCRC()
        {
            return getCRC(crcBytes, crcByteCounter);
        }

        public UInt16 getCRC(byte[] buffer, int Size) {

            UInt16 CRC = 0;
            UInt16 i;
            UInt32 counter;

            // Bail if the size does not fit inside the buffer.
            if (Size > buffer.Length)
                return CRC;

            for (counter = 0; counter < Size; counter++)
            {
              // Bitwise CRC over polynomial 0x1021, starting from 0, most significant bit first,
              // with no final XOR.
              CRC ^= (UInt16)(buffer[counter] << 8);
              for (i = 0; i < 8; i++)
              {
                if ((CRC & 0x8000) != 0)
                  CRC = (UInt16)((CRC << 1) ^ 0x1021);
                else
                  CRC <<= 1;
              }
            }
            return CRC;
        }
    }
}
