namespace Bratetor.Comms
{
	/// <summary>
	/// The ZXY200 (80 x 48 wire multi-touch sensor, USB) on the ZXYController protocol: 003's ZXY200
	/// joined to the newer types. It takes the ZXY100's commands; its raw data comes as blocks of
	/// cells ([column][row][count][cells...]), handed on whole through RawDataBufferEvent.
	/// </summary>
	public class ZXY200 : ZXY100
	{
		public ZXY200(string port) : base(port)
		{
			CommsPortUSB usb = CommsPort as CommsPortUSB;
			if (usb != null)
			{
				usb.ApplicationProductIds = new ushort[] { 0x0006, 0x0018 };
				usb.BootloaderProductId = 0x000B;
			}

			CommsPort.RawPacket -= commsPort_RawPacket;
			CommsPort.RawPacket += (sender, e) =>
			{
				RawDataBufferEventArgs args = new RawDataBufferEventArgs();
				args.DataBuffer.DataBuffer = (byte[])e.DataBuffer.Clone();
				if (NewRawDataBufferIsHandled())
					OnNewRawDataBuffer(args);
			};
		}
	}
}
