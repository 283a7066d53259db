using System;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using Bratetor.Utils;

/****************************************************
 * 
 *  CommsPort.cs
 *  Common application communications processing across multiple comms port types.
 *  
**********************************************************************************/
namespace Bratetor.Comms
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

    /// <summary>CommsPort object on base class</summary>
    public abstract class CommsPort {
        #region CONSTS
		readonly int shortDelay = 20;

		static readonly int timeDelay_5ms = 5;
		static readonly int timeDelay_20ms = 20;
		static readonly int timeDelay_30ms = 30;
		static readonly int timeDelay_100ms = 100;

        /// <summary>Number of send attempts before failure message is return to calling function</summary>
        private const int TX_SEND_ATTEMPTS = 6;
        private const int TX_DELAY_MS = 400;
        #endregion

        private readonly bool DebugWrite = false;

        private ZyLogFile logFile;

        private int packetCountCrcOk;
        private int packetCountCrcNok;

        protected Thread receiveMessages_Thread;

        #region DIRECTLY CALLED IN INTERFACES
		public string deviceDetails = "";
		#endregion

		protected static object PortLock = null;	//Critical Section/Thread Locker, placed here to handle lock across multiple devices

		//switch to bool and time threshold used to determine response timeout (exit while loop not polling the bool(!bWaitingForResponse)
		protected static bool bWaitingForResponse = false;
		static bool bResponseOK = false;

        /// <summary>
        /// Standard bootloader responses are discriminated using the response code; 
        /// however, in some cases, there is a data byte provided with the response. 
        /// This is read using GetBootloaderResponseData(). 
        /// Standard responses are; BLOCK WRITTEN, PROGRAMMING COMPLETE and PINFO_RESPONSE.  
        /// </summary>
		static byte bootloaderResponseData = 0;
        
        /// <summary>
        /// Time taken for the last bootloader response, read using GetBootloaderResponseTime().
        /// </summary>
		static ushort bootloaderResponseTime = 0;

        /// <summary>
        /// Standard bootloader responses are discriminated using the response code;
        /// This is read using GetBootloaderResponseString().
        /// Standard responses are; MESSAGE_REPORT_VERSION and FLASH STRING.
        /// </summary>
		static string bootloaderResponseString = "";

        /// <summary>Processor id reported with the bootloader versions, read using GetBootloaderProcessorIdString().</summary>
		static string bootloaderProcessorIdString = "";

        /// <summary>Bootloader version reported with the bootloader versions, read using GetBootloaderVersionFloat().</summary>
		static float bootloaderVersionFloat = 0.0f;

		static BootloaderProtocol.Response bootloaderResponseCode = BootloaderProtocol.Response.NULL;

		private enum COMMS_STREAM_STATE { WaitingForSTX, ReadingPacketLength, WaitingForETX }

		/* Client-I packet format
		 * - Input Format TX
			Byte 0: STX
			Byte 1: Length byte
			Byte 2: Data 
				Command type
			Byte 3: Data
				first command value (optional data)
			Byte 4: Data (optional)
				second command value (optional data)
			Byte n: Data (optional)
				nth command value
			Byte n+1: CRC low
			Byte n+2: CRC High
			Byte n+3: ETX

		- Output Format RX
			Byte 0: STX
			Byte 1: Length byte
			Byte 2: Data
				State
			Byte 3: Data
				Command type
			Byte 4: Data (optional)
				first data value (optional data)
			Byte 5: Data (optional)
				second data value (optional data)
			Byte n: Data (optional)
				n-4th data value (optional data)
			Byte n+1: CRC low
			Byte n+2: CRC High
			Byte n+3: ETX
		*/
		// Client-I, PIF-I, Slave, Connect - Client-II, Client-III
		private const byte CHAR_STX = 0x02;	//Start of Text
		private const byte CHAR_ETX = 0x03;	//End of Text

        /// <summary>Size of the local packet buffer (also the maximum packet size)</summary>
        private const short SIZE_LOCAL_PACKET_BUFFER = 2048;

        private const ushort SIZE_RX_BUFFER = 64;	//Size of the rx buffer

		private byte[] aui8LocalPacketBuffer = new byte[SIZE_LOCAL_PACKET_BUFFER];
		private ProtocolPacketRX RxPacket;		// Object to parse the local packet into

		//State variables
		private ushort ui16LocalPacketBufferStoreIndex;	// Index used to store incoming local packet buffer
		private ushort ui16LocalPacketBufferReadIndex;	// Index used to point at items in the local packet buffer
		private byte ui8PacketLength;	//Max length will be checked against SIZE_LOCAL_PACKET_BUFFER in READING_PACKET_LENGTH step
		private COMMS_STREAM_STATE StreamState = COMMS_STREAM_STATE.WaitingForSTX;

		//CommsPort Send/Receive flags
		private byte[] rxBuffer = new byte[SIZE_RX_BUFFER];
		private ushort rxBufferIndex = 0;

		private bool commsRecovery = false;	//commsRecovery pause for short delay
		private DateTime commsRecoveryTimer = DateTime.Now;	//set commsRecovery to false after short period

		#region ABSTRACT PORT FUNCTIONS
		public abstract bool OpenPort(CommsPortMode newCommsPortMode, string newDeviceDetails);

		public abstract void ClosePort();

		protected abstract bool SendApplicationPacketWorker(ProtocolPacketTX Packet);

		protected abstract bool SendBootloaderPacketWorker(byte[] Buffer);

		public abstract string GetCommsSerialNumber();
		#endregion

		protected void tsLog(string s)
		{
            if (logFile == null)
            {
                logFile = new ZyLogFile();

                logFile.enableConsoleOutput( DebugWrite );

                logFile.enableMilliSeconds(true);
                logFile.enableTimeStamps(true);
            }
			
			if (DebugWrite || s.Contains("ERROR"))
			{
				logFile.enableConsoleOutput( false );
                logFile.WriteLine( "\tCP\t" + s );
                logFile.enableConsoleOutput( DebugWrite );

				System.Console.WriteLine("\tCP\t" + s);
			}
			else if (s.Contains("WARNING"))
			{
                logFile.enableConsoleOutput( false );
				logFile.WriteLine("\tCP\t" + s);
                logFile.enableConsoleOutput( DebugWrite );
			}
			else
			{
				logFile.AppendLine("\tCP\t" + s);
			}

		}

		/// <summary>CRC-16 (polynomial 0x1021) over the first Size bytes of the buffer</summary>
        private ushort GetCRC(ref byte[] buffer, byte Size)
        {
            ushort calculatedCRC = 0;

            if (Size < buffer.Length)
            {
                for (byte byteCounter = 0; byteCounter < (Size); byteCounter++)
                {
                    calculatedCRC = (ushort)(calculatedCRC ^ (buffer[byteCounter] << 8));

                    for (byte bitCounter = 0; bitCounter < 8; bitCounter++)
                    {
                        if ((calculatedCRC & 0x8000) != 0)
						{
                            calculatedCRC = (ushort)((calculatedCRC << 1) ^ 0x1021);
						}
                        else
						{
                            calculatedCRC <<= 1;
						}
                    }
                }
            }
            return calculatedCRC;
        }

        /// <summary>Dispose of resources used by the CommsPort object</summary>
		public void Dispose()
		{
			bAbortReceiveMessagesThread = true;
		}

        /// <summary>The CommsPort class instance type.
        /// <list type="table">
        /// <item><term>CommsPortType.USB</term></item>
        /// <item><term>CommsPortType.SERIAL</term></item>
        /// </list>
        /// </summary>
        public CommsPortType commsPortType = CommsPortType.UNKNOWN;
				
		public CommsPortMode commsPortMode = CommsPortMode.UNKNOWN;

        /// <summary>Whether the device details name one of the ETS HID vendor ids</summary>
        public bool isElvezaHidEtsDevice()
        {
            bool etsResult = false;
            if ((this.deviceDetails.Contains("vid_" + ((UInt16)0x2566).ToString("X4")) != false) || (this.deviceDetails.Contains("vid_" + ((UInt16)0x03F4).ToString("X4")) != false))
                etsResult = true;
            
            return etsResult;
        }

        #region FLOW CONTROL
        /// <summary>Prevent to comms thread from waiting for a response</summary>
		protected bool bAbortReceiveMessagesThread = false;

        /// <summary>Message that requires a bootloader response is directed to one of three destinations</summary>
		public RxTransferType rxTransferType = RxTransferType.NULL;
		private RxTransferType previousRxTransferType = RxTransferType.NULL;
        #endregion

        #region BOOTLOADER COMMS
        /// <summary>Bootloader responses are high level so they are discussed here.</summary>
        /// <returns>bootloaderResponseCode</returns>
        public BootloaderProtocol.Response GetBootloaderResponseCode() { return bootloaderResponseCode; }

        /// <summary>Data byte provided with the last bootloader response</summary>
        /// <returns>bootloaderResponseData</returns>
        public byte GetBootloaderResponseData() { return bootloaderResponseData; }

        /// <summary>Time taken for the last bootloader response in milliseconds</summary>
        /// <returns>bootloaderResponseTime</returns>
        public ushort GetBootloaderResponseTime() { return bootloaderResponseTime; }

        /// <summary>Bootloader version reported in the bootloader versions response</summary>
        /// <returns>bootloaderVersionFloat</returns>
        public float GetBootloaderVersionFloat() { return bootloaderVersionFloat; }

        /// <summary>Processor id reported in the bootloader versions response</summary>
        /// <returns>bootloaderProcessorIdString</returns>
        public string GetBootloaderProcessorIdString() { return bootloaderProcessorIdString; }

        /// <summary>String provided with the last bootloader response</summary>
        /// <returns>bootloaderResponseString</returns>
        public string GetBootloaderResponseString() { return bootloaderResponseString; }

        /// <summary>Add a byte to the rx buffer, bytes beyond the buffer size are dropped</summary>
        private void AddByteToRxBuffer(byte data)
        {
            if (this.rxBufferIndex < SIZE_RX_BUFFER)
            {
                rxBuffer[this.rxBufferIndex++] = data;
            }
        }

        /// <summary>Shift the rx buffer down by one byte and reset the index</summary>
        private void FlushSingleByte()
        {
            for (ushort i = 0; i < (SIZE_RX_BUFFER - 2); i++)
            {
                rxBuffer[i] = rxBuffer[i + 1];
            }
            this.rxBufferIndex = 0;
        }

        /// <summary>Flush RX Buffer, simply set all to zero</summary>
        private void FlushRxBuffer()
        {
            for (ushort i = 0; i < SIZE_RX_BUFFER; i++)
            {
                rxBuffer[i] = 0x00;
            }
            this.rxBufferIndex = 0;
        }

        /// <summary>Get the size of the rx buffer at a moment in time, when it should contain one valid message</summary>
        private int GetRxBufferSize()
        {
            return rxBufferIndex;
        }

		/// <summary>Read Data from interface/port and ISR buffer</summary>
		protected void ExtractBootloaderData(byte[] data)
		{
			string debug = "EBD: ";

			for (int i = 0; i < data.Length; i++)
			{
				debug += data[i].ToString("X2") + " ";
			}

			this.tsLog(debug);

			bool stabilize = false;

			for (int i = 0; i < data.Length; i++)
			{
				AddByteToRxBuffer(data[i]);
			}

			bootloaderResponseCode = (BootloaderProtocol.Response)rxBuffer[0];

			switch (bootloaderResponseCode)
			{
				case BootloaderProtocol.Response.PINFO_FILE_SIZE_FAILURE://lower nibble
				case BootloaderProtocol.Response.BLOCK_WRITTEN:
				case BootloaderProtocol.Response.PROGRAMMING_COMPLETE:
				case BootloaderProtocol.Response.PING:
				case BootloaderProtocol.Response.CRC_FAIL:
				case BootloaderProtocol.Response.PROGRAMMING_FAILED:
				case BootloaderProtocol.Response.UNKNOWN_COMMS_FAILURE:
				case BootloaderProtocol.Response.RSP_XFER_HASH:
				case BootloaderProtocol.Response.RSP_XFER_RSA_SIGNATURE:
				case BootloaderProtocol.Response.RSP_XFER_APPLICATION_VERSION_STRING:
				case BootloaderProtocol.Response.ACK:
					if (GetRxBufferSize() >= 2)
					{
						;
					}
					else
					{
						stabilize = true;
					}
					break;

				case BootloaderProtocol.Response.BL_VERSIONS:
					if (GetRxBufferSize() >= 17)
					{
						;
					}
					else
					{
						stabilize = true;
					}
					break;

				case BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID:
					if (GetRxBufferSize() >= 62)
					{
						;
					}
					else
					{
						stabilize = true;
					}
					break;

				case BootloaderProtocol.Response.PEEK:
					FlushSingleByte();
					stabilize = true;
					break;

				case BootloaderProtocol.Response.INTEGRITY_TEST_STATE:
					if (GetRxBufferSize() >= 10)
					{
						;
					}
					else
					{
						stabilize = true;
					}
					break;

				default:
					//BOOT LOADER DATA
					FlushSingleByte();
					stabilize = true;
					break;
			}

			if (stabilize)
			{
				return;
			}

			switch (bootloaderResponseCode)
			{
				case BootloaderProtocol.Response.PINFO_FILE_SIZE_FAILURE://lower nibble
				case BootloaderProtocol.Response.BLOCK_WRITTEN:
				case BootloaderProtocol.Response.PROGRAMMING_COMPLETE:
				case BootloaderProtocol.Response.PING:
				case BootloaderProtocol.Response.BL_VERSIONS:
				case BootloaderProtocol.Response.CRC_FAIL:
				case BootloaderProtocol.Response.PROGRAMMING_FAILED:
				case BootloaderProtocol.Response.UNKNOWN_COMMS_FAILURE:
				case BootloaderProtocol.Response.MESSAGE_REPORT_VERSION_STRING_ID:
				case BootloaderProtocol.Response.RSP_XFER_HASH:
				case BootloaderProtocol.Response.RSP_XFER_RSA_SIGNATURE:
				case BootloaderProtocol.Response.RSP_XFER_APPLICATION_VERSION_STRING:
				case BootloaderProtocol.Response.INTEGRITY_TEST_STATE:
				case BootloaderProtocol.Response.ACK:
					bootloaderResponseData = rxBuffer[1];
					bootloaderResponseString = "";

					/* RESPONSES WITH STRING */
					for (int afterResponseCodeByte = 2; afterResponseCodeByte < GetRxBufferSize(); afterResponseCodeByte++)
					{
						if (this.rxBuffer[afterResponseCodeByte] == 0x00)
						{
							break;
						}
						else
						{
							bootloaderResponseString += (char)this.rxBuffer[afterResponseCodeByte];
						}
					}

					if (bootloaderResponseCode == BootloaderProtocol.Response.BL_VERSIONS)
					{
						bootloaderVersionFloat = Convert.ToSingle(BitConverter.ToSingle(rxBuffer, 1));
						bootloaderProcessorIdString = rxBuffer[5].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[6].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[7].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[8].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[9].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[10].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[11].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[12].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[13].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[14].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[15].ToString("X2");
						bootloaderProcessorIdString += rxBuffer[16].ToString("X2");
					}

					bResponseOK = true;
					break;

				default:
					bResponseOK = false;
					break;
			}

			if (!stabilize)
			{
				FlushRxBuffer();
			}

			bWaitingForResponse = false;
		}
		#endregion BOOTLOADER COMMS

		#region PLAIN VANILLA APPLICATION COMMS
		/// <summary>Read Data from interface/port and ISR buffer</summary>
		protected void ExtractProtocolData(byte[] data)
		{
			int packetCounter = 0;
			byte temp;

			string debug = "EPD: ";
			for (int i = 0; i < data.Length; i++)
			{
				debug += data[i].ToString("X2") + " ";
			}
			tsLog( debug );

			while (packetCounter < data.Length)
			{
				switch (StreamState)
				{
					case COMMS_STREAM_STATE.WaitingForSTX:
						if (data[packetCounter] == CHAR_STX)		// Wait for byte to equal STX (0x02)
						{
							this.FlushPacketBuffer();	// Also resets Index...
							StreamState = COMMS_STREAM_STATE.ReadingPacketLength;

							//Create a new RxPacket so we are not performing Asynchronous operations on the same location...
							RxPacket = new ProtocolPacketRX();
						}						
						break;
					case COMMS_STREAM_STATE.ReadingPacketLength:	// Next byte is the length
						ui8PacketLength = data[packetCounter];		// Extract the packet length
						AddDataToLocalPacketBuffer(this.ui8PacketLength);// Log the packet length as a subsequent checksum
						StreamState = COMMS_STREAM_STATE.WaitingForETX;
						break;
					case COMMS_STREAM_STATE.WaitingForETX:
						temp = data[packetCounter];

						if (this.ui16LocalPacketBufferStoreIndex < this.ui8PacketLength)
						{
							AddDataToLocalPacketBuffer(temp);
						}
						else
						{
							// The Packet has been buffered!, now wait for the last byte to be sent, the ETX(0x03)
							if (temp == CHAR_ETX)
							{
								//Performing CRC Checks here...
								ushort crcLocal = GetCRC(ref aui8LocalPacketBuffer, (byte)(ui8PacketLength - 2));

								ushort crcRemote = 0x2020;
								if (ui8PacketLength >= 5)
								{
									crcRemote = (ushort)(((ushort)aui8LocalPacketBuffer[ui8PacketLength - 1] << 8) | (ushort)aui8LocalPacketBuffer[ui8PacketLength - 2]);
								}

								if (crcLocal == crcRemote)
								{
									packetCountCrcOk++;

									//Add the data to the Rx packet
									this.RxPacket.CRCPassed = true;
									this.RxPacket.Type = (PacketType)aui8LocalPacketBuffer[1];	// Data Type
									this.RxPacket.Command = (MsgRpt)aui8LocalPacketBuffer[2];	// Data Subtype

									this.RxPacket.MessageDataLength = (byte)(this.ui8PacketLength - Convert.ToByte(4) - 1);

									if (this.DebugWrite)
									{
										if (RxPacket.Type == PacketType.SlaveBroadcast)
										{
											this.tsLog("EPD, RxPacket.Type=SlaveBroadcast");
										}
										else
										{
											this.tsLog("EPD, CRC OK, " + RxPacket.Command + ", Len=" + RxPacket.MessageDataLength);
										}
									}

									//Rx Packets with command can have MessageDataLength >=0
									for (int DataByte = 0; DataByte < RxPacket.MessageDataLength; DataByte++)
									{
										this.RxPacket.AddToMessageBuffer(this.aui8LocalPacketBuffer[3 + DataByte]);	// Three represents the Command Data
									}

									StreamState = COMMS_STREAM_STATE.WaitingForSTX;
									this.OnProtocolPacketEvent(RxPacket);

									if (RxPacket.Type == PacketType.SlaveResponse &&
										RxPacket.Command != MsgRpt.NAK)
									{//Rx Thread > Port Lock Thread, set OK flag
										bResponseOK = true;
									}

									if (RxPacket.Type == PacketType.SlaveResponse &&
										RxPacket.Command == MsgRpt.NAK)
									{
										this.tsLog("WARNING: EPD, NAK received, Sleep(200) to recover ...");
										Thread.Sleep(200);//Prevent Filling Up In Buffer with commands until breathing space has past
									}
								}
								else
								{
									//these packets occur when a touch screen packet hits a rapid failure point, garbled, or dropped packet in GUI
									packetCountCrcNok++;
									tsLog("WARNING: EPD, Bad Packet, " + packetCountCrcNok + "/" + (packetCountCrcOk + packetCountCrcNok));

									this.RxPacket.CRCPassed = false;
									this.OnProtocolPacketEvent(RxPacket);

									StreamState = COMMS_STREAM_STATE.WaitingForSTX;
								}
								bWaitingForResponse = false;
							}
							else
							{
								bWaitingForResponse = false;

								StreamState = COMMS_STREAM_STATE.WaitingForSTX;
							}
						}
						break;
					default:
						StreamState = COMMS_STREAM_STATE.WaitingForSTX;
						break;
				}

				packetCounter++;
			}
		}

		/// <summary>Reset Packet Buffer Variables</summary>
		private void FlushPacketBuffer()
		{
			ui16LocalPacketBufferStoreIndex = 0;
			ui16LocalPacketBufferReadIndex = 0;
			for (int i = 0; i < SIZE_LOCAL_PACKET_BUFFER; i++)
			{
				aui8LocalPacketBuffer[i] = 0;
			}
		}

		/// <summary>Append a byte to the local packet buffer, the last byte is overwritten when full</summary>
		private void AddDataToLocalPacketBuffer(byte data)
		{
			aui8LocalPacketBuffer[ui16LocalPacketBufferStoreIndex] = data;
			ui16LocalPacketBufferStoreIndex++;
			if (ui16LocalPacketBufferStoreIndex == SIZE_LOCAL_PACKET_BUFFER)
			{
				ui16LocalPacketBufferStoreIndex = Convert.ToUInt16(SIZE_LOCAL_PACKET_BUFFER - 1);
			}
		}
        #endregion PLAIN VANILLA APPLICATION COMMS

        #region SENDING AND RECEIVING

        /// <summary>Send a packet with 6 retries</summary>
		/// <param name="Packet">The packet to send</param>
		/// <returns>If the Send was Successful</returns>
        public bool SendApplicationPacket(ProtocolPacketTX Packet)
		{
			return SendApplicationPacket( Packet, TX_SEND_ATTEMPTS, TX_DELAY_MS );
        }

        /// <summary>Send a packet with no retries</summary>
		/// <param name="Packet">The packet to send</param>
		/// <returns>If the Send was Successful</returns>
        public bool SendApplicationPacket_NoRetry(ProtocolPacketTX Packet)
        {
			return SendApplicationPacket(Packet, /* numTries */ 1, TX_DELAY_MS);
        }

		/// <summary>Transmit a application packet to the connected device</summary>
		/// <param name="Packet">The packet to send</param>
		/// <returns>If the Send was Successful</returns>
		public bool SendApplicationPacket(ProtocolPacketTX Packet, int numTries, int delayMs)
        {
			tsLog(" SAP: START");

			logFile.Clear();

			if (commsRecovery)
			{
				TimeSpan span = DateTime.Now - commsRecoveryTimer;
				if (span.TotalMilliseconds > 900)//MAX(Comms recovery delay)
				{
					commsRecovery = false;
					tsLog("WARNING: SAP, commsRecovery=false");
				}
				else
				{
					return false;
				}
			}

           if (PortLock == null)
           {
                tsLog("WARNING: SAP, PortLock=null");
                return false;
           }

            lock (PortLock)
            {
				tsLog( "SAP, msgCode=" + Packet.msgCode );

                bResponseOK = false;

                if (Packet.IsSaved)
				{				
					this.previousRxTransferType = this.rxTransferType;
					for (int i=0; i < numTries; i++)
					{
						//Start-Set The Rx Type, then start polling (in subclass), then finish-reset the flag
						this.rxTransferType = RxTransferType.CONTROL;

						bWaitingForResponse = true;

						bool sentResult = false;
						try
						{
							string debugMessage = "SAP, SAPW() ..., i="+i+"/"+numTries;
							tsLog(debugMessage);
							sentResult = SendApplicationPacketWorker(Packet);
						}
						catch (Exception ex)
						{
							this.tsLog("WARNING: SAPW Exception, " + ex.Message);
							this.rxTransferType = this.previousRxTransferType;
							bWaitingForResponse = false;
							return false;
						}
						
						// Delay until the reply comes, or delayMs expire
						Stopwatch swTimer = new Stopwatch();
						swTimer.Start();

						long tm_age = 0;
						while ((sentResult == true) && bWaitingForResponse && (tm_age < delayMs))
						{
							Thread.Sleep(this.shortDelay);

							tm_age = swTimer.ElapsedMilliseconds;
						}
						swTimer.Stop();
						swTimer = null;

						if ((sentResult == false) || (bResponseOK == true) || this.commsPortMode != CommsPortMode.APP)
						{
							string result = "SAP, break, result=" + sentResult + ", rspOK=" + bResponseOK + ", swElapMs=" + tm_age;
							if (i > 0)
								result = "WARNING: " + result;
							tsLog(result);

							break;
						}
					}
				}
				else
				{
					throw new System.InvalidOperationException("The current packet has not been finalized. Call the Finalize() function to calculate the CRC and prepare the packet for transmission.");
				}

				this.rxTransferType = this.previousRxTransferType;
				bWaitingForResponse = false;
            }

			if (numTries > 1)
			{
				if (bResponseOK == false)
				{
					commsRecovery = true;
					commsRecoveryTimer = DateTime.Now;
					tsLog("WARNING: SAP, commsRecovery=true");					

					/* Failed to achieve communication, ALERT UI */
					ProtocolPacketRX Packet2 = new ProtocolPacketRX();
					Packet2.AddToMessageBuffer( (byte)Packet.msgCode );
					Packet2.TxOk = false;
					this.OnProtocolPacketEvent(Packet2);
				}
			}

			tsLog( "END, SAP" );
			tsLog("");
				
            return bResponseOK;
        }//END SEND APPLICATION PACKET

		public void SendBootloaderPacket_NoRetry_LongWait(byte[] buffer)
		{
			this.SendBootloaderPacket_NoRetry(buffer, /* 3000ms */ 3000);
		}

		/// <summary>Send bootloader packet without retry's</summary>
		/// <param name="buffer">The array of packet bytes to send</param>
		/// <param name="delayMs">The maximum time to wait for a response</param>
		private void SendBootloaderPacket_NoRetry(byte[] buffer, int delayMs)
		{
			bootloaderResponseCode = BootloaderProtocol.Response.NULL;

			if (PortLock == null)
			{
				tsLog("WARNING: SBP, PortLock=null");
				return;
			}

			bool locked = false;
			try
			{
				System.Threading.Monitor.Enter(PortLock, ref locked);

				bResponseOK = false;

				this.tsLog("SBP, bWFR = true ...");
				bWaitingForResponse = true;

				bootloaderResponseCode = BootloaderProtocol.Response.NULL;
				bootloaderResponseData = 0;
				bootloaderResponseTime = 0;
				bootloaderVersionFloat = 0.0f;
				bootloaderProcessorIdString = "";
				bootloaderResponseString = "";

				this.previousRxTransferType = this.rxTransferType;
				this.rxTransferType = RxTransferType.CONTROL;

				try
				{
					string debugMessage = "SBP, SBPW() ...";
					tsLog(debugMessage);
					SendBootloaderPacketWorker(buffer);
				}
				catch
				{
					this.tsLog("WARNING: SBPW Exception");
					throw new System.Exception();
				}
			}
			finally
			{
				if (locked)
					System.Threading.Monitor.Exit(PortLock);
			}

			// Delay until the reply comes, or delayMs expire
			Stopwatch swTimer = new Stopwatch();
			swTimer.Start();

			long tm_age = 0;
			while (bWaitingForResponse && (tm_age < delayMs))
			{
				Thread.Sleep(this.shortDelay);

				tm_age = swTimer.ElapsedMilliseconds;
			}
			swTimer.Stop();
			bootloaderResponseTime = (ushort)swTimer.ElapsedMilliseconds;
			swTimer = null;

			bWaitingForResponse = false;

			this.rxTransferType = this.previousRxTransferType;
		}
        #endregion SENDING AND RECEIVING

		#region EVENTS
		/// <summary>An event handler called upon receipt of a single raw char from port</summary>
		public delegate void RawPacketEvent(object sender, RawDataPacketEventArgs e);

		/// <summary>An event that can be called upon receipt of a single raw char from port</summary>
		public event RawPacketEvent rawPacketEvent;

		/// <summary>Raw packet event callback intermediate function</summary>
		protected virtual void OnRawPacketEvent(RawDataPacketEventArgs e)
		{
			if (rawPacketEvent != null)
				EventExtensions.Raise(rawPacketEvent, this, e);
		}

		/// <summary>An event handler called upon receipt of entire block of RG3 protocol compatible transmissions</summary>
		public delegate void ProtocolPacketEvent(object sender, ProtocolPacketRX e);

		/// <summary>An event that can be called after processing raw packet data</summary>
		public event ProtocolPacketEvent protocolPacketEvent;

		/// <summary>Processed packet event callback intermediate function</summary>
		protected virtual void OnProtocolPacketEvent(ProtocolPacketRX e)
		{
			if (protocolPacketEvent != null)
				protocolPacketEvent(this, e);
		}

		/// <summary>Callback prototype for Application Device Attach Event</summary>
		public delegate void ApplicationDeviceAttachedEvent(object sender, System.EventArgs e);

		/// <summary>Fired when an Application device is attached</summary>
		public event ApplicationDeviceAttachedEvent applicationDeviceAttachedEvent;

		/// <summary>Callback referred to in interfaces</summary>
		protected virtual void OnApplicationDeviceAttachedEvent()
		{
			if (applicationDeviceAttachedEvent != null)
			{
				EventExtensions.Raise(applicationDeviceAttachedEvent, this, null);
			}
		}

		/// <summary>Callback prototype for Device Removal</summary>
		public delegate void ApplicationDeviceRemovedEvent(object sender, System.EventArgs e);

		/// <summary>Fired when an Application device has been removed</summary>
		public event ApplicationDeviceRemovedEvent applicationDeviceRemovedEvent;

		/// <summary>Callback referred to in interfaces</summary>
		protected virtual void OnApplicationDeviceRemovedEvent()
		{
			if (applicationDeviceRemovedEvent != null)
			{
				EventExtensions.Raise(applicationDeviceRemovedEvent, this, null);
			}
		}

		/// <summary>Callback prototype for Bootloader Device Attach Event</summary>
		public delegate void BootloaderDeviceAttachedEvent(object sender, System.EventArgs e);

		/// <summary>Fired when a Bootloader device is attached</summary>
		public event BootloaderDeviceAttachedEvent bootloaderDeviceAttachedEvent;

		/// <summary>Callback referred to in interfaces</summary>
		protected virtual void OnBootloaderDeviceAttachedEvent()
		{
			if (bootloaderDeviceAttachedEvent != null)
			{
				EventExtensions.Raise(bootloaderDeviceAttachedEvent, this, null);
			}
		}

		/// <summary>A callback for when the bootloader device is removed</summary>
		public delegate void BootloaderDeviceRemovedEvent(object sender, System.EventArgs e);	// Bootloader device removed event

		/// <summary>Fired when a Bootloader device is removed</summary>
		public event BootloaderDeviceRemovedEvent bootloaderDeviceRemovedEvent;

		/// <summary>Callback referred to in interfaces</summary>
		protected virtual void OnBootloaderDeviceRemovedEvent()
		{
			if (bootloaderDeviceRemovedEvent != null)
			{
				EventExtensions.Raise(bootloaderDeviceRemovedEvent, this, null);
			}
		}
        #endregion

		#region TYPES
		/// <summary>Mode the port is operating in</summary>
		public enum CommsPortMode
		{
			UNKNOWN = 0,
			BL = 1,
			APP = 2,
		}

		/// <summary>Physical port type</summary>
		public enum CommsPortType
		{
			UNKNOWN = 0,
			USB = 1,
			SERIAL = 2,
		}

		/// <summary>Sizes of the packet parts</summary>
		private struct PacketStructure
		{
			public const byte SIZE_PACKET_DATA = 4;
			public const byte SIZE_MSGCODE_DATA = 1;
			public const byte SIZE_CRC_DATA = 2;
		}

		/// <summary>Destination of a response</summary>
		public enum RxTransferType
		{
			NULL = 0,
			INTERRUPT = 1,
			CONTROL = 2,
		}
		#endregion
    }
}
