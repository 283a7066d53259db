using System;
using Bratetor;

namespace Bratetor.Comms
{
	public class ProtocolPacketTX
	{
        public enum PacketType : int
        {
            MasterRequest = 102,
            SlaveBroadcast = 104,
            SlaveResponse = 106
        }

        protected const int SIZE_PACKET_BUFFER = 64;
		public byte[] RawPacketBuffer = new byte[SIZE_PACKET_BUFFER];

        public byte frameLength;
        public PacketType Type;
        public MsgCmd msgCode;		

		//the store index is where we add to the buffer
		protected ushort ui16PacketBufferStoreIndex;
		public bool IsSaved;

		public ProtocolPacketTX(MsgCmd new_msgCode)
		{
			msgCode = new_msgCode;
			
			//add two filler bytes for the length and CRC to take up some space
			AddPayloadDataToPacket(0x02);
			AddByte(0x02);

			//add the message to tell the main board what kind of message it is
            AddByte(102);
			AddByte((byte)msgCode);
		}

		public void FinalizePacket()
		{
			//calculate the CRC on the filled out data buffer
			byte[] b = BitConverter.GetBytes(CalculateCRC(ref RawPacketBuffer, (byte)(RawPacketBuffer[1] - 1)));
			AddPayloadDataToPacket(b[0]);
			AddPayloadDataToPacket(b[1]);

			//append the END frame character on as well
			AddPayloadDataToPacket(0x03);

			//lock the packet, we don't want to add anything onto it ever again after this call
			IsSaved = true;
		}

		private UInt16 CalculateCRC(ref byte[] buffer, byte Size)
		{
			ushort u16CRC = 0;

			//if the packet we're trying to calculate the CRC over is oversize, just bail
			if (Size < buffer.Length)
			{
				//disregard the start frame character, start just after it
				for (byte j = 1; j < Size; j++)
				{
					//shift the data into the crc result....
					u16CRC ^= (UInt16)(buffer[j] << 8);

					for (byte i = 0; i < 8; i++)
					{
						//a sort of 16-bit multiply
						if ((u16CRC & 0x8000) != 0)
						{
							u16CRC = (ushort)((u16CRC << 1) ^ 0x1021);
						}
						else
						{
							u16CRC <<= 1;
						}
					}
				}
			}
			
			return (u16CRC);
		}

		private void vFlushPacketBuffer()
		{
			ui16PacketBufferStoreIndex = 0;
			
			//make all zeroes
			for (int i = 0; i < SIZE_PACKET_BUFFER; i++)
			{
				RawPacketBuffer[i] = 0x00;
			}
		}

		private void AddPayloadDataToPacket(byte ui8Data)
		{
			//if the packet is not finalized
			if (!IsSaved)
			{
				RawPacketBuffer[ui16PacketBufferStoreIndex] = ui8Data;
				ui16PacketBufferStoreIndex++;
			
				//if we've reached the end of the buffer
				if (ui16PacketBufferStoreIndex == SIZE_PACKET_BUFFER)
				{
					//clip the store index to keep it within the array bounds
					ui16PacketBufferStoreIndex = Convert.ToUInt16(SIZE_PACKET_BUFFER - 1);
				}
			}
			else
			{
				//we can't store anything on a finalized packet
				throw new UnauthorizedAccessException("The packet has already been finalized. Create a new packet and start again.");
			}
		}

		public void AddByte(byte Data)
		{
			AddPayloadDataToPacket(Data);
			RawPacketBuffer[1]++; //This is the data length byte.
            frameLength = (byte)(RawPacketBuffer[1] + 2);
		}

		public void AddShort(ushort Data)
		{
			AddByte((byte)Data);
			AddByte((byte)(Data >> 8));
		}
		public void AddLong(UInt32 Data)
		{
			AddByte((byte)Data);
			AddByte((byte)(Data >> 8));
			AddByte((byte)(Data >> 16));
			AddByte((byte)(Data >> 24));
		}

		public void AddFloat(float fData)
		{
			byte[] b = new byte[4];
			b = BitConverter.GetBytes(fData);
			for (int i = 0; i < b.Length; i++)
			{
				AddByte(b[i]);
			}
		}
	}
}
