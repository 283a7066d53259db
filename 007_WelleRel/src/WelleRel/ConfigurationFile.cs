/*
 * Collects text as bytes and computes a 16-bit CRC over them. updateCRC appends to a buffer that
 * doubles when full, and computeCRC then checksums all bytes gathered so far; nothing in this
 * class resets the counter.
 */
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using WelleRel.FileHandlers;
using Bratetor.SolriTro;

namespace WelleRel
{
    public class ConfigurationFile
    {
        private byte[] crcBytes = new byte[10000];
        public int crcByteCounter;

        public void updateCRC(string _s)
        {
            for (int i = 0; i < _s.Length; i++)
            {
                if (crcByteCounter >= crcBytes.Length) { System.Array.Resize(ref crcBytes, crcBytes.Length * 2); }
                // The cast keeps only the low 8 bits of each character, so characters above U+00FF
                // lose their high byte.
                crcBytes[crcByteCounter++] = (byte)_s.ToCharArray()[i];
            }
        }

        public ushort computeCRC()
        {
            return getCRC(crcBytes, crcByteCounter);
        }

        public ushort getCRC(byte[] _buffer, int _size)
        {
            ushort crc = 0;

            // A size larger than the buffer yields 0 instead of reading past the end.
            if (_size <= _buffer.Length)
            {
                for (var pos = 0; pos < _size; pos++)
                {
                    // Each byte is fed in most-significant bit first, shifting left with
                    // polynomial 0x1021 from an initial value of 0.
                    crc ^= (ushort)(_buffer[pos] << 8);

                    for (var i = 8; i != 0; i--)
                    {
                        if ((crc & 0x8000) != 0) { crc = (ushort)((crc << 1) ^ 0x1021); }
                        else { crc <<= 1; }
                    }
                }
            }

            return crc;
        }
    }
}
