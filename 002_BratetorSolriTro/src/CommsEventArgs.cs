using System;

/****************************************************
 *  CommsEventArgs.cs
 *  Event arguments raised by CommsPort and the TouchController classes.
**********************************************************************************/
namespace Bratetor.SolriTro
{
	/// <summary>An event handler called for raw data packets.</summary>
	public class RawDataPacketEventArgs : System.EventArgs
	{
		public byte[] DataBuffer;
	}

	/// <summary>An event handler called for processed data packets.</summary>
	public class ScannedDataPacketEventArgs : System.EventArgs
	{
		public byte[] DataBuffer;
	}

	/// <summary>An event handler for CRC Failure Event.</summary>
	public class CRCFailureEventArgs : System.EventArgs
	{
		public bool crcPassed;
	}

	/// <summary>An event handler for Acknowledge Event.</summary>
	public class AcknowledgeEventArgs : System.EventArgs
	{
		public bool ACK;
		public bool TxFail;
		public MsgCode msgCode;

		public AcknowledgeEventArgs(bool new_AckEvent, bool new_TxFail, MsgCode new_msgCode)
		{
			ACK = new_AckEvent;
			TxFail = new_TxFail;
			msgCode = new_msgCode;
		}
	}

	/// <summary>Event arguments for bootloader programming progress.</summary>
	public class BootloaderProgressEventArgs : System.EventArgs
	{
		public string Message;
		public int PercentComplete;
		public CommsPort.CommsPortMode commsPortMode;
	}

	/// <summary>Event arguments carrying ZXY100 raw data.</summary>
	public class ZXY100RawDataEventArgs : System.EventArgs
	{
		public TouchController.ZXY100RawData zxy100RawData = new TouchController.ZXY100RawData();
	}


	/// <summary>An event handler called for HBR data packets.</summary>
	public class HbrPacketEventArgs : System.EventArgs
	{
		public byte[] DataBuffer;
	}
}
