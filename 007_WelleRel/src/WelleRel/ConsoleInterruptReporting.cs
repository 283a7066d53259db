using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using Bratetor.SolriTro;

namespace WelleRel
{
	/// <summary>
	/// This class sets up the Interrupt ReadData receive method to output the data to the console while it receives it.
	/// WriteLine and values are output on the console for every packet received.
	/// </summary>
	public class ConsoleInterruptReporting
	{
		/// <summary>
		/// Starts reporting HBR or silent touch data to the console
		/// </summary>
		/// <param name="_consoleType">What to report - HBR or SILENT</param>
		/// <param name="_touchController">The touch controller from which we will receive the data</param>
		/// <param name="_logFileDirectory">Pass the file name here if all console data is to be saved to file, otherwise empty</param>
		/// <returns>Returns SUCCESS represents 0 (zero) when Q is pressed or ERROR_FAILED_TO_CONNECT represents an error when the comms port is closed</returns>
		public ExitCodes.ExitCode StartInterruptReporting(InterruptType _consoleType, TouchController _touchController, string _logFileDirectory)
		{
			bool quit = false;
			ExitCodes.ExitCode result = ExitCodes.ExitCode.SUCCESS;
			string consoleTitle = "";

			//Attempt to clear the console to ensure clear reporting
			//--------------------------------------------------------------------------------------------------
			try
			{
				Console.Clear();
			}
			catch (Exception)
			{
                //Dont use the Console.WriteLine as this call could fail and kill the app in a headless env.
            }
			//--------------------------------------------------------------------------------------------------

			// Store the log file name
			//--------------------------------------------------------------------------------------------------
			consoleLogFile = _logFileDirectory;
			//--------------------------------------------------------------------------------------------------

			// Ensure we are using Interrupt RX type and set up for the correct console type
			_touchController.commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;

			switch (_consoleType)
			{
				case InterruptType.HBR:
					_touchController.commsPort.hbrPacketEvent += HBR_PacketEvent;
					consoleTitle += "HBR";
					break;

				case InterruptType.SILENT:
					_touchController.commsPort.rawPacketEvent += SILENT_PacketEvent;
					_touchController.SetSilentTouchDataMode(true);
					consoleTitle += "SILENT TOUCH";
					break;
			}

			// On available check for pause [P] and quit [Q]
			//--------------------------------------------------------------------------------------------------
			while (!quit && !ZysFileSaved)
			{
				if (Console.KeyAvailable)
				{
					ConsoleKeyInfo key = Console.ReadKey();
					if (key.Key == ConsoleKey.P)
					{
						pauseConsole = !pauseConsole;
					}
					if (key.Key == ConsoleKey.Q)
					{
						quitConsole = true;
						quit = true;
					}
				}

				// Serial port disconnected!
				//--------------------------------------------------------------------------------------------------
				if (!_touchController.commsPort.portIsOpen())
				{
					result = ExitCodes.ExitCode.ERROR_FAILED_TO_CONNECT;
					break;
				}
				// Take it easy on the main loop
				else
				{ 
					Thread.Sleep(100);
				}
				//--------------------------------------------------------------------------------------------------
			}
			//--------------------------------------------------------------------------------------------------

			// User has requested that we quit reporting, so tidy up and return
			//--------------------------------------------------------------------------------------------------

			// Detach the interrupt event
			switch (_consoleType)
			{
				case InterruptType.HBR:
					_touchController.commsPort.hbrPacketEvent -= HBR_PacketEvent;
					break;

				case InterruptType.SILENT:
					_touchController.commsPort.rawPacketEvent -= SILENT_PacketEvent;
					_touchController.SetSilentTouchDataMode(false);
					break;
			}

			// Attempt to clear the console once more
			try
			{
				Console.Clear();
				Console.WriteLine(consoleTitle + ": Reporting has ended...");
			}
			catch (Exception)
			{ 
			}
			return result;
			//--------------------------------------------------------------------------------------------------
		}

		string headerStringZYS = "";
		string dateStringZYS = "";
		string hwVersionZYS = "";
		/// <summary>
		///  This method is the callback method called by the comms port class when the HBR packet has been received
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HBR_PacketEvent(object sender, HbrPacketEventArgs e)
		{
			//--------------------------------------------------------------------------------------------------

			// Check if reporting has been paused or quit
			//--------------------------------------------------------------------------------------------------
			if (pauseConsole || quitConsole)
			{
				return;
			}
			//--------------------------------------------------------------------------------------------------

			string consoleOutput = "\n\n------ Press 'Q' to quit ------ \t\tTime:";
			DateTime dt = DateTime.Now;
			consoleOutput += dt.ToLongTimeString() + ":" + dt.Millisecond.ToString("D3");

			int i = 0;

			// The first 5 bytes of the report are from documented info on interpreting a HBR report.
			// Get the counter as an integer and convert to string for nice display at position [0] in the packet
			int hbrFrameCounter = e.DataBuffer[0];
			consoleOutput += "\n[0] hbrFrameCounter = " + hbrFrameCounter.ToString("D3");

			// Output the next 4 bytes of the 5 byte frame information.
			consoleOutput += "\n[1] = " + e.DataBuffer[1].ToString("D3");
			consoleOutput += "\n[2] = " + e.DataBuffer[2].ToString("D3");
			consoleOutput += "\n[3] = " + e.DataBuffer[3].ToString("D3");

			// Get the HBR mode from position [4] in the packet so we know what format the HBR info will be in
			// so we can show the byte elements nicely
			ZXY500.HbrModes hbrMode = (ZXY500.HbrModes)e.DataBuffer[4];
			consoleOutput += "\n[4] hbrMode = " + ((byte)hbrMode).ToString("D3") + "'d = " + hbrMode.ToString();
			consoleOutput += "\n";

			// Use this string to make the report look nice
			string hbrTab = "                                      ";

			// Used to store and write to the ZYS file
			List<string> zysRawData = new List<string>();
			List<string> zysHexData = new List<string>();

			switch (hbrMode)
			{
				case ZXY500.HbrModes.Debug:

					i = 5; // Start of the ASCII data is at byte 5 of the packet!
					ushort ii = 0;
					while (i < e.DataBuffer.Length - 1)
					{
						byte lowByte = e.DataBuffer[i++]; // Get the lower byte
						ushort word = (ushort)((e.DataBuffer[i++] * 256) + lowByte); // Increment pointer
						zysRawData.Add(word.ToString("D5")); // Push to output list
						consoleOutput += "[" + ii.ToString("D3") + "] = " + word.ToString("D5"); // Output the position
						consoleOutput += "'d = 0x" + word.ToString("X4"); // Output the number in hex format
						if (word >= 0x30 && word <= 0x7A)
						{
							consoleOutput += " = '" + Convert.ToChar(word).ToString() + "'"; // If we are in the ASCII range then output the character as well!!
						}
						else
						{
							consoleOutput += " = ' '"; // Outside the ASCII range so output a blank character
						}
						consoleOutput += "\n"; // Start a new line
						ii++;
						if (ii % 4 == 0)
						{
							consoleOutput += "\n"; // Break up the output every 4 bytes
						}
					}

					break;

				case ZXY500.HbrModes.AllTestData:
				case ZXY500.HbrModes.LiteTestData:

					// We are reporting test data - so the packet is n bytes long where each word is 2 bytes in the report of the form
					// 0       1       2       3       4       5       6       7       8       9       10       11   ........ Byte address
					// 0       1       2       3       4       5       6       7       8       9       10       11   ........ Word address

					// Extract 2 bytes (unsigned 16bit number) from the buffer and report in decimal and hex forms
					// Start of the data is at byte 5 of the packet - so skip the first 5 bytes which contain hbr frame info and hbr mode!
					i = 5;
					int ii2 = 0;
					while (i < e.DataBuffer.Length - 1)
					{
						byte lowByte = e.DataBuffer[i++]; // Get the lower byte
						ushort word = (ushort)((e.DataBuffer[i++] * 256) + lowByte); // Increment pointer

						zysRawData.Add(word.ToString("D5")); // Push to output list
						zysHexData.Add(word.ToString("X4")); // Push to output list

						string name = null;
						foreach (var item in ZXY500.TestDataStrings)
						{
							if (item.dataIndex == ii2)
							{
								name = item.name;
							}
						}

						consoleOutput += "\n[" + ii2.ToString("D2") + "] = " + word.ToString("D5") + "'d = 0x" + word.ToString("X4") + " (" + name + ")";
						ii2++;
					}
					break;

				case ZXY500.HbrModes.AllStatusValues:

					// We are reporting status values including test data - so the packet is 62 bytes long where each word is 2 bytes
					// 0		1		2		3		4		5		6		7		8		9		10		11   ........ Byte address
					// 0		1		2		3		4		5		6		7		8		9		10		11   ........ Word address

					// Extract 2 bytes (unsigned 16bit integer) from the buffer and report in decimal and hex forms
					// Start of the data is at byte 6 of the packet - skip the first 5 bytes that contain hbr frame and hbr address info!
					ushort selfTestRegister = e.DataBuffer[5];
					i = 6;
					while (i < e.DataBuffer.Length - 1)
					{
						byte lowByte = e.DataBuffer[i++]; // Get the lower byte
						ushort word = (ushort)((e.DataBuffer[i++] * 256) + lowByte); // Get the high byte and move the pointer along
						zysRawData.Add(word.ToString("D5")); // Push to output list

						consoleOutput += "\n[" + selfTestRegister.ToString("D3") + "] = " + word.ToString("D5") + "'d = 0x" + word.ToString("X4") + hbrTab;

						selfTestRegister++;
					}
					break;

				default:
					// Some other type so just output the raw data
					foreach (byte val in e.DataBuffer)
					{
						consoleOutput += "\n0x" + val.ToString("X2") + " ";
					}
					break;

				case ZXY500.HbrModes.OFF:
					break;
			}

			// Output to screen
			Console.WriteLine(consoleOutput);

			// Move the console to the home co-ordinates over-and-over again for a dull interface!
			try
			{
				Console.SetCursorPosition(0, 0);
			}
			catch (Exception)
			{ }

			// Send to file if required
			//--------------------------------------------------------------------------------------------------
			if (consoleLogFile != "")
			{
				// Could save as CSV for Matlab analysis?
				//--------------------------------------------------------------------------------------------------
				if (consoleLogFile.EndsWith(".csv"))
				{
					// Prefix the HBR frame with a time-date that is easily plotted in Matlab, e.g. 21:15:36:100,COUNT,OUTPUT0,OUTPUT2,OUTPUT3,MODE,HBR0,HBR1,HBR2.....
					//--------------------------------------------------------------------------------------------------
					string outputBuffer = "";
					outputBuffer += dt.ToLongTimeString() + ":" + dt.Millisecond.ToString("D3");
					foreach (string number in zysRawData)
					{
						outputBuffer += ", " + number;
					}
					File.AppendAllText(consoleLogFile, outputBuffer + "\n");
				}
				//--------------------------------------------------------------------------------------------------

				// Could save as ZYS for WILMA analysis?
				//--------------------------------------------------------------------------------------------------
				else if (consoleLogFile.ToLower().EndsWith(".zys"))
				{
					string timeStampString = dt.ToString("_yyyy_MM_dd-HH_mm_ss");
					string filename = GlobalParameters.controller.GetTouchController().touchControllerType.ToString();
					filename += "_HBR_" + timeStampString + ".zys";

					string outputBuffer = "";

					int counter = 0;
					int[] zysHbrRegisters = new int[] { 6, 2, 242, 4, 5, 3, 36, 249, 37, 38, 39, 42, 230, 29, 232, 12, 13, 14, 240, 241, 243, 244, 245, 229, 228, 0, 233, 34, 30 };

					// Create the Header Information
					//--------------------------------------------------------------------------------------------------
					headerStringZYS = "# This HBR information collected by DrataLin (" + BuildData_SelsaRex.InLineVersion() + ")\n";
					dateStringZYS = "# Date " + dt.ToString("dd/MM/yyyy") + " (" + dt.DayOfWeek.ToString() + ")\r\n";
					dateStringZYS += "# Time " + dt.ToString("HH:mm:ss") + "\r\n";
					outputBuffer += headerStringZYS;
					outputBuffer += dateStringZYS;
					//--------------------------------------------------------------------------------------------------

					string osName = "";
					if (OSInfo.Name != "") osName += OSInfo.Name;
					if (OSInfo.Edition != "") osName += " " + OSInfo.Edition;
					if (OSInfo.Bits != "") osName += " " + OSInfo.Bits;
					if (OSInfo.ServicePack != "") osName += " " + OSInfo.ServicePack;
					if (OSInfo.Version    != null) osName += " (" + OSInfo.Version + ") ";

					// System info
					//--------------------------------------------------------------------------------------------------
					outputBuffer += "# System Information\r\n";
					outputBuffer += "#\tOS Name and Version: " + osName + "\r\n";
					outputBuffer += "#\tMachineName: " + Environment.MachineName + "\r\n";
					//--------------------------------------------------------------------------------------------------

					// Version Information
					//--------------------------------------------------------------------------------------------------
					for (VersionStringId i2 = VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID; i2 < VersionStringId.NUM_VERSION_STRING_IDS; i2++)
					{
						int main = (int)i2;
						string info = GlobalParameters.controller.GetTouchController().GetVersionStringId(i2);
						if (i2 == VersionStringId.HARDWARE_VERSION_STRING_ID) hwVersionZYS = info;
						outputBuffer += "\r\nVERSION " + main.ToString("X2") + " " + info;
						if (++scwInterlacer % 17 == 0) System.Windows.Forms.Application.DoEvents(); //Needed for incorrectly configured controllers that will be using lots of polling...
					}
					//--------------------------------------------------------------------------------------------------

					// Add all the status info or the stream of data
					//--------------------------------------------------------------------------------------------------
					foreach (string hexValue in zysHexData)
					{
						outputBuffer += "\nSTATUS " + zysHbrRegisters[counter].ToString("X2") + " " + hexValue;
						counter++;
					}
					//--------------------------------------------------------------------------------------------------

					// Write the data to the local directory for Wilma
					//--------------------------------------------------------------------------------------------------
					// Only output once and then stop reporting to the console - otherwise we get multiple stream files concatenated
					if (!ZysFileSaved)
					{
						ZysFileSaved = true;
						File.WriteAllText(filename, outputBuffer + "\n");

						return;
					}
					//--------------------------------------------------------------------------------------------------
				}
				else
				{
					// By default save the escaped strings to the file as nice formatted data!
					File.AppendAllText(consoleLogFile, consoleOutput + "\n\n\n\n");
				}
			}
			//--------------------------------------------------------------------------------------------------
		}

		int lastNonZeroNumTouches = 0;
		int numTouchesThisPacket = 0;
		int scanTime = 0;
		int prevScanTime = 0;

		bool ZysFileSaved = false;

		/// <summary>
		/// This method is called by the comms port class to log data to the console.
		/// </summary>
		private void SILENT_PacketEvent(object sender, RawDataPacketEventArgs e)
		{
			//--------------------------------------------------------------------------------------------------
			if (pauseConsole)
			{
				return;
			}
			//--------------------------------------------------------------------------------------------------

			// Output raw data in 6 bytes per line
			//--------------------------------------------------------------------------------------------------
			string consoleOutput = "";
			int i = 0;

			DateTime dt = DateTime.Now;
			consoleOutput += dt.ToLongTimeString() + ":" + dt.Millisecond.ToString("D3") + "\n";

			foreach (byte val in e.DataBuffer)
			{
				consoleOutput += "0x" + val.ToString("X2") + "\t";
				i++;

				if (i % 6 == 0)
				{
					consoleOutput += "\n";
				}
			}

			// Number of touches
			//--------------------------------------------------------------------------------------------------
			numTouchesThisPacket = e.DataBuffer[60];
			consoleOutput += "\nnumTouchesThisPacket = " + numTouchesThisPacket.ToString("D3") + "'d = 0x" + numTouchesThisPacket.ToString("X4");

			if (numTouchesThisPacket != 0)
			{
				lastNonZeroNumTouches = numTouchesThisPacket;
			}

			consoleOutput += "\nlastNonZeroNumTouches = " + lastNonZeroNumTouches.ToString("D3") + "'d = 0x" + lastNonZeroNumTouches.ToString("X4");
			//--------------------------------------------------------------------------------------------------

			// Scan time
			//--------------------------------------------------------------------------------------------------
			prevScanTime = scanTime;
			scanTime = e.DataBuffer[61] + 256 * e.DataBuffer[62];
			consoleOutput += "\nscanTime = " + scanTime.ToString("D5") + "'d = 0x" + scanTime.ToString("X4");

			consoleOutput += "\nprevScanTime = " + prevScanTime.ToString("D5") + "'d = 0x" + prevScanTime.ToString("X4");
			//--------------------------------------------------------------------------------------------------

			// Update
			//--------------------------------------------------------------------------------------------------
			try
			{
				Console.SetCursorPosition(0, 0);
			}
			catch (Exception)
			{ }
			Console.WriteLine(consoleOutput);
			//--------------------------------------------------------------------------------------------------
			//--------------------------------------------------------------------------------------------------

			// Output to file - if required
			//--------------------------------------------------------------------------------------------------
			if (consoleLogFile != "")
			{
				File.AppendAllText(consoleLogFile, consoleOutput + "\n\n\n\n");
			}
			//--------------------------------------------------------------------------------------------------
		}

		void WaitForFinish()
		{
		}

		private string consoleLogFile = "";
		private int scwInterlacer = 0;
		private bool pauseConsole = false;
		private bool quitConsole = false;
		public enum InterruptType
		{
			HBR,
			SILENT
		}
	}
}
