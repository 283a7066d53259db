using System;
using Bratetor;

namespace Bratetor.Comms
{
	public class ProtocolPacketRX
	{
		protected const int SIZE_MESSAGE_BUFFER = 512;
		public bool CRCPassed;
		protected byte[] MessageDataBuffer = new byte[SIZE_MESSAGE_BUFFER];
		public PacketType Type;
		public MsgRpt Command;

		//the size of the data on the payload to ready by the calling function
		public ushort MessageDataLength;

		//the store index is where we add to the buffer
		protected ushort ui16MessageBufferStoreIndex;
		protected ushort ui16MessageBufferReadIndex;
		public bool TxOk = true;
		
		public void AddToMessageBuffer(byte ui8Data)
		{
			MessageDataBuffer[ui16MessageBufferStoreIndex] = ui8Data;
			ui16MessageBufferStoreIndex++;
			
			//if we've reached the end of the buffer
			if (ui16MessageBufferStoreIndex == SIZE_MESSAGE_BUFFER)
			{
				//clip the store index to keep it witin the array bounds
				ui16MessageBufferStoreIndex = Convert.ToUInt16((SIZE_MESSAGE_BUFFER - 1));
			}
		}

		public Byte GetByte()
		{
			Byte byteTemp = (Byte)MessageDataBuffer[ui16MessageBufferReadIndex];
			ui16MessageBufferReadIndex++;
			return (byteTemp);
		}

		public UInt16 GetShort()
		{
			UInt16 u16Temp = (UInt16)GetByte();
			u16Temp |= (UInt16)((UInt16)GetByte() << 8);
			return (u16Temp);
		}

		public UInt32 GetLong()
		{
			UInt32 u32Temp = (UInt32)GetByte();
			u32Temp |= (UInt32)((UInt32)GetByte() << 8);
			u32Temp |= (UInt32)((UInt32)GetByte() << 16);
			u32Temp |= (UInt32)((UInt32)GetByte() << 24);
			return (u32Temp);
		}

		public float GetFloat()
		{
			byte[] b = new byte[4];
			//read value into array
			for (int i = 0; i < b.Length; i++)
			{
				b[i] = GetByte();
			}
            
			return BitConverter.ToSingle(b, 0);
		}
	}
}
