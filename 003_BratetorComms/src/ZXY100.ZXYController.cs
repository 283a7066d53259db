using System;
using System.Diagnostics;
using System.Drawing;

namespace Bratetor.Comms
{
	/// <summary>
	/// The ZXY100 on the ZXYController protocol: commands go out through SendCommandWith*,
	/// and the replies are parsed into VersionInfo, BasicSettings, AdvancedSettings, SystemReport,
	/// flashParam and readOnlyParam.
	/// </summary>
	public class ZXY100 : ZXYController
	{
		private int RawBytesReceived;		// Keeps count of the bytes recieved as the packet comes in in 512 byte blocks.  cleared as the packet is processed

		public bool touched;
		public Point pixelLocation = new Point();

		private byte echoReply;

		// Buffer for collecting wire values.
		private byte[] rawBuffer = new byte[512];


		/// <summary>
		/// port is "USB", or "SERIAL=COMn" / "SERIAL COMn".
		/// </summary>
		public ZXY100(string port)
		{
			string s = port.ToUpper();
			if (s.StartsWith("SERIAL"))
				CommsPort = new CommsPortSerial(s.Substring(6).Trim(' ', '='));
			else
				CommsPort = new CommsPortUSB();

			CommsPort.ProtocolPacket += commsPort_ProtocolPacket;
			CommsPort.XYPacket += commsPort_XYPacket;
			CommsPort.RawPacket += commsPort_RawPacket;
		}

		// ---------------------------------------------------
		// PROTOCOL PACKET PARSER
		// ---------------------------------------------------
		internal override bool ProtocolCustomPacketParse(ProtocolPacketRX packetRX)
		{
			bool Result = true;

			switch (packetRX.Command)
			{
				case MsgRpt.FlashParamValue:
					flashParam = new FlashParameter();
					flashParam.Id = packetRX.GetByte();
					flashParam.Value = packetRX.GetShort();
					break;

				case MsgRpt.ReadOnlyParamValue:
					readOnlyParam = new StatusParameter();
					readOnlyParam.Id = packetRX.GetByte();
					readOnlyParam.Value = packetRX.GetShort();
					break;

				case MsgRpt.VersionStringId:
					{
						packetRX.GetByte(); // Id.

						char[] buffer = new char[62];
						for (int loop = 0; loop < 62; loop++)
						{
							buffer[loop] = (char)packetRX.GetByte();
						}

						// Search for Null-termination ...
						uint length = 0;
						while ((length < buffer.Length) && (buffer[length] != 0x00)) { length++; }
						versionStringId = new string(buffer, 0, (int)length);
					}
					break;

				case MsgRpt.Echo:
					echoReply = packetRX.GetByte();
					break;

				//-------------
				case MsgRpt.SystemReport:
					{
						ControllerSystemReport report = new ControllerSystemReport();
						report.UpTime = packetRX.GetLong();
						report.FlashWrites = packetRX.GetShort();
						report.aNoiseCounters = new UInt16[NUM_NOISE_ALGOS];
						for (int n = 0; n < NUM_NOISE_ALGOS; n++)
						{
							report.aNoiseCounters[n] = packetRX.GetShort();
						}
						report.SpareRamCommsTx = packetRX.GetShort();
						report.SpareRamCommsRx = packetRX.GetShort();
						report.SpareStackSize = packetRX.GetShort();
						report.ConfigOptionsByte = packetRX.GetByte();
						report.FPS = packetRX.GetShort();
						report.ui16NumNoiseRecoveryEvents = packetRX.GetShort();
						report.ui16NumEqualizations = packetRX.GetShort();
						SystemReport = report;
					}
					break;

				//-------------                   
				case MsgRpt.VersionsReport:
					{
						ControllerVersionInfo versionsReport = new ControllerVersionInfo();

						versionsReport.Hardware = packetRX.GetFloat();
						versionsReport.Firmware = packetRX.GetFloat();
						versionsReport.Bootloader = packetRX.GetFloat();
						versionsReport.CommsType = (ControllerVersionInfo.ControllerCommsType)packetRX.GetByte();
						versionsReport.NumberOfWiresX = packetRX.GetByte();
						versionsReport.NumberOfWiresY = packetRX.GetByte();

						packetRX.GetByte(); // Additional / vendor information...

						// get unique processor ID 12 bytes
						versionsReport.UniqueProcessorID = "";
						for (int n = 0; n < 12; n++)
						{
							versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						}

						VersionInfo = versionsReport;
						CommsPort.uniqueCPU_Id = versionsReport.UniqueProcessorID;
					}
					break;

				//-------------
				case MsgRpt.BasicSettingsReport:
					{
						ControllerBasicSettings basicSettingsReport = new ControllerBasicSettings();

						basicSettingsReport.TouchModeEnabled = (packetRX.GetByte() == 1);
						basicSettingsReport.GlassThickness = (GlassType)packetRX.GetByte();
						basicSettingsReport.LowerThreshold = packetRX.GetByte();
						basicSettingsReport.UpperThreshold = packetRX.GetByte();

						BasicSettings = basicSettingsReport;
					}
					break;

				//-------------
				case MsgRpt.AdvancedSettingsReport:
					{
						ControllerAdvancedSettings advancedSettingsReport = new ControllerAdvancedSettings();

						advancedSettingsReport.SerialNumber = packetRX.GetLong();

						UInt16 xResolution = packetRX.GetShort();
						UInt16 yResolution = packetRX.GetShort();
						advancedSettingsReport.Resolution = new Size(xResolution, yResolution);

						advancedSettingsReport.FlexiPosition = (FlexiPosition)packetRX.GetByte();
						advancedSettingsReport.AveragingLevel = packetRX.GetByte();
						advancedSettingsReport.StabilisationFactor = packetRX.GetByte();
						advancedSettingsReport.MaxTouchTime = packetRX.GetByte();
						advancedSettingsReport.TransmitionRate = packetRX.GetByte();
						advancedSettingsReport.PointClickMode = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.AutoEqualizationEnabled = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.HeartBeatEnabled = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.XAxisIsFlipped = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.YAxisIsFlipped = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.DeltaMode = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.DeviceMode = (ControllerDeviceMode)packetRX.GetByte();

						advancedSettingsReport.MinTouchTime = packetRX.GetByte();
						advancedSettingsReport.FrameAveragingState = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.NoiseFilterMask = packetRX.GetByte();
						advancedSettingsReport.PressureTrackingState = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.PressureTrackingMargin = packetRX.GetByte();
						advancedSettingsReport.PressureTrackingHistorySize = packetRX.GetByte();
						advancedSettingsReport.FrameAveragingSamples = packetRX.GetByte();

						AdvancedSettings = advancedSettingsReport;
					}
					break;

				default:
					Result = false;
					break;
			}
			return Result;
		}


		// -------------------------------------------------
		// ZXY100 SPECIFIC COMMANDS
		// -------------------------------------------------

		/// <summary>
		/// Raw mode reports: [frameNo][X wire bytes][Y wire bytes][fpsL][fpsH][touch], in 62-byte blocks.
		/// </summary>
		public void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
		{
			if (RawDataMode != RawDataType.Standard) { return; }
			if ((VersionInfo == null) || (VersionInfo.NumberOfWiresX == 0) || (VersionInfo.NumberOfWiresY == 0)) { return; }

			handleRawDataForDisplay(e);
		}

		internal override bool SendCommandWithByte(MsgCmd msgCmd, byte ui8Data)
		{
			return SendCommand(msgCmd, ui8Data);
		}

		internal override bool SendCommandWith2Bytes(MsgCmd msgCmd, byte ui8Data1, byte ui8Data2)
		{
			return SendCommand(msgCmd, ui8Data1, ui8Data2);
		}

		internal override bool SendCommandWithShort(MsgCmd msgCmd, UInt16 ui16Data)
		{
			return SendCommand(msgCmd, (byte)ui16Data, (byte)(ui16Data >> 8));
		}

		internal override bool SendCommandWith2Shorts(MsgCmd msgCmd, UInt16 ui16Data1, UInt16 ui16Data2)
		{
			return SendCommand(msgCmd, (byte)ui16Data1, (byte)(ui16Data1 >> 8), (byte)ui16Data2, (byte)(ui16Data2 >> 8));
		}

		private bool SendCommand(MsgCmd msgCmd, params byte[] data)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(msgCmd);
			foreach (byte b in data)
			{
				packetTX.AddByte(b);
			}
			packetTX.FinalizePacket();
			return CommsPort.SendProtocolPacket(packetTX);
		}

		public override byte Echo(byte Char)
		{
			echoReply = 0;
			SendCommandWithByte(MsgCmd.ECHO, Char);
			return echoReply;
		}

		public override int Ping()
		{
			Stopwatch sw = Stopwatch.StartNew();
			if (!SendCommand(MsgCmd.PING)) { return -1; }
			return (int)sw.ElapsedMilliseconds;
		}

		public override FlashParameter GetFlashParam(byte Id)
		{
			flashParam = null;
			if (SendCommandWithByte(MsgCmd.GET_FLASH_PARAM_VALUE, Id) && flashParam != null && flashParam.Id == Id)
				return flashParam;
			return null;
		}

		public override StatusParameter GetReadOnlyParam(byte Id)
		{
			readOnlyParam = null;
			if (SendCommandWithByte(MsgCmd.GET_READ_ONLY_PARAM_VALUE, Id) && readOnlyParam != null && readOnlyParam.Id == Id)
				return readOnlyParam;
			return null;
		}

		public override bool SetFlashParam(byte Id, UInt16 newValue)
		{
			return SendCommand(MsgCmd.SET_FLASH_PARAM_VALUE, Id, (byte)newValue, (byte)(newValue >> 8));
		}

		public override bool SetRawMode(bool Enabled)
		{
			if (Enabled) { RawDataMode = RawDataType.Standard; }
			return SendCommandWithByte(MsgCmd.SET_RAW_MODE, Convert.ToByte(Enabled));
		}

		public override bool SetDeviceMode(ControllerDeviceMode newMode) { return SendCommandWithByte(MsgCmd.SET_DEVICE_MODE, (byte)newMode); }
		public override bool SetGlassThickness(GlassType Thickness) { return SendCommandWithByte(MsgCmd.SET_COARSE_SENSITIVITY, (byte)Thickness); }
		public override bool SetTouchThresholds(Byte Lower, Byte Upper) { return SendCommandWith2Bytes(MsgCmd.SET_THRESHOLD, Lower, Upper); }
		public override bool SetFlexiPosition(FlexiPosition Posistion) { return SendCommandWithByte(MsgCmd.SET_FLEXI_TAIL_POSITION, (byte)Posistion); }
		public override bool SetAxisFlips(bool XFlipped, bool YFlipped) { return SendCommandWith2Bytes(MsgCmd.SET_AXIS_FLIPS, Convert.ToByte(XFlipped), Convert.ToByte(YFlipped)); }
		public override bool SetPointClickMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_POINT_CLICK_MODE, Convert.ToByte(Enabled)); }
		public override bool ForceEqualization() { return SendCommand(MsgCmd.FORCE_EQUALIZATION); }
		public override bool ResetController() { return SendCommand(MsgCmd.CONTROLLER_RESET); }
		public override bool RestoreFactorySettings() { return SendCommand(MsgCmd.RESTORE_FACTORY_SETTINGS); }
		public override bool GetSingleTouchData() { return SendCommand(MsgCmd.GET_SINGLE_TOUCH_DATA); }
		public override bool GetSingleRawData() { return SendCommand(MsgCmd.GET_SINGLE_RAW_DATA); }
		internal override bool ResetAsic() { return SendCommand(MsgCmd.SSM320_RESET); }
		internal override bool StandbyAsic() { return SendCommand(MsgCmd.PUT_SSM320_IN_STANDBY); }
		public override bool SetAutoEqualization(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_AUTO_EQUALISATION, Convert.ToByte(Enabled)); }
		public override bool SetAverageFrames(byte AverageFrames) { return SendCommandWithByte(MsgCmd.SET_AVERAGE_FRAMES, AverageFrames); }
		public override bool SetDeltaMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_DELTA_MODE, Convert.ToByte(Enabled)); }
		public override bool SetFrameAveragingSamples(bool UseCustomAveraging, byte NumSamples) { return SendCommandWith2Bytes(MsgCmd.SET_FRAME_AVERAGING_SAMPLES, Convert.ToByte(UseCustomAveraging), NumSamples); }
		internal override bool SetScannedMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_SCANNED_DATA_MODE, Convert.ToByte(Enabled)); }
		public override bool SetMaxMeanStandardDevMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_MAX_MEAN_STANDDARDDEV_DATA_MODE, Convert.ToByte(Enabled)); }
		public override bool SetRawData_16BitToggleMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_RAWDATA_16BIT_TOGGLE_DATA_MODE, Convert.ToByte(Enabled)); }
		public override bool SetDigitalResistor(byte Steps) { return SendCommandWithByte(MsgCmd.SET_DIGITAL_RESISTOR, Steps); }
		public override bool SetFrequency_Auto_ScanMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_FREQUENCY_AUTO_SCAN_DATA_MODE, Convert.ToByte(Enabled)); }
		internal override bool SetTestMode(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_TEST_DATA_MODE, Convert.ToByte(Enabled)); }
		public override bool SetHeartBeatEnabled(bool Enabled) { return SendCommandWithByte(MsgCmd.SET_USB_HEARTBEAT_STATE, Convert.ToByte(Enabled)); }
		public override bool SetLowPowerMode(PowerState PowerLevel) { return SendCommandWithByte(MsgCmd.ENTER_LOW_POWER_MODE, (byte)PowerLevel); }
		public override bool SetMinTouchTime(byte MilliSeconds) { return SendCommandWithByte(MsgCmd.SET_MIN_TOUCH_TIME, MilliSeconds); }
		public override bool SetMaxTouchTime(byte Seconds) { return SendCommandWithByte(MsgCmd.SET_MAX_TOUCH_TIME, Seconds); }
		public override bool SetNoiseFilterMask(byte ui8Data) { return SendCommandWithByte(MsgCmd.SET_NOISE_FILTER_MASK, ui8Data); }
		public override bool SetWireActive(byte ui8WireIndex, bool enabled) { return SendCommandWith2Bytes(MsgCmd.SET_WIRE_ACTIVE, ui8WireIndex, Convert.ToByte(enabled)); }
		public override bool IsWireActive(byte ui8WireIndex) { throw new NotSupportedException(); }
		public override bool SetResolution(Size Resolution) { return SetResolution_X((UInt16)Resolution.Width) && SetResolution_Y((UInt16)Resolution.Height); }
		public override bool SetResolution_X(UInt16 ui16Data) { return SendCommandWithShort(MsgCmd.SET_X_RESOLUTION, ui16Data); }
		public override bool SetResolution_Y(UInt16 ui16Data) { return SendCommandWithShort(MsgCmd.SET_Y_RESOLUTION, ui16Data); }
		public override bool SetControllerID(uint Serial) { return SendCommandWith2Shorts(MsgCmd.SET_SERIAL_NUMBER, (UInt16)Serial, (UInt16)(Serial >> 16)); }
		public override bool SetStabilisationFactor(byte StabFactor) { return SendCommandWithByte(MsgCmd.SET_STAB_FACTOR, StabFactor); }
		internal override bool SetSubSensorOut(byte SubSensor) { return SendCommandWithByte(MsgCmd.SET_SUBSENSOR_OUT, SubSensor); }
		public override bool SetTransmitTimerPeriod(byte Milliseconds) { return SendCommandWithByte(MsgCmd.SET_TX_TIMER, Milliseconds); }
		public override bool SetXYDataMode(bool Enable) { return SendCommandWithByte(MsgCmd.SET_TOUCH_MODE, Convert.ToByte(Enable)); }
		internal override bool SetOutputPredictions(bool Enable) { return SendCommandWithByte(MsgCmd.OUTPUT_POINT_PREDICTIONS, Convert.ToByte(Enable)); }
		internal override bool StartBadCrcTimer() { return SendCommand(MsgCmd.START_BAD_CRC_TIMER); }
		internal override bool StartFixedRawDataTimer() { return SendCommand(MsgCmd.START_FIXED_RAW_DATA_TIMER); }
		internal override bool SendDebugData(byte ui8Data1, byte ui8Data2, byte ui8Data3, byte ui8Data4) { return SendCommand(MsgCmd.SEND_DEBUG_DATA, ui8Data1, ui8Data2, ui8Data3, ui8Data4); }

		/// <summary>
		/// Writes one 16-bit SSM320 register word to ASIC 0 (Master) or 1 (Slave).
		/// </summary>
		internal override bool UpdateASICRegisters(byte ASIC, UInt16 ui16Register)
		{
			return SendCommand(MsgCmd.SSM320_SEND_VIA_SPI, ASIC, (byte)ui16Register, (byte)(ui16Register >> 8));
		}

		/// <summary>
		/// No reply comes: the controller restarts into its bootloader.
		/// </summary>
		public override void StartBootloaderFromApplication()
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCmd.START_BOOTLOADER_FROM_APPLICATION);
			packetTX.FinalizePacket();
			CommsPort.SendProtocolPacketWithoutWaiting(packetTX);
		}

		// The ZXY100 has no EEPROM block, bad-CRC ping or calibration coefficient commands.
		public override byte[] GetEEPROMData(ushort BytesToRead) { throw new NotSupportedException(); }
		public override bool SetEEPROMData(byte[] Data) { throw new NotSupportedException(); }
		internal override bool PingWithBadCRC() { throw new NotSupportedException(); }
		public override bool SetCalibrationCoefficients(int contactID) { throw new NotSupportedException(); }
		public override CalibrationCoefficients GetCalibrationCoefficients(int contactID) { throw new NotSupportedException(); }

		private void handleRawDataForDisplay(RawDataPacketEventArgs e)
		{
			UInt16 u16;

			int wireCount = VersionInfo.NumberOfWiresX + VersionInfo.NumberOfWiresY;

			if (wireCount + 3 > rawBuffer.Length) { return; }

			if (wireCount > 0)
			{
				int sequence = e.DataBuffer[0];
				int maxPacketSequence = 1 + wireCount / 62;

				// Copy data from ProtocolPacket == datablocks of 62 bytes
				int rawBufferIndex = 0;
				int index = 1;
				for (; index < e.DataBuffer.Length; index++)
				{
					rawBufferIndex = (sequence * 62) + (index - 1);
					if (rawBufferIndex >= rawBuffer.Length) { return; }
					rawBuffer[rawBufferIndex] = e.DataBuffer[index];
				}

				RawBytesReceived = index + (sequence * 62);		// If this number equals the number of wires you have all the raw binary data sent by the hardware!!

				if (RawBytesReceived >= wireCount)				// Done
				{
					RawBytesReceived = 0;						// So we're ready for the next run

					RawDataEventArgs oneDataPacket = new RawDataEventArgs();

					UInt16[] XWires = new UInt16[VersionInfo.NumberOfWiresX];
					UInt16[] YWires = new UInt16[VersionInfo.NumberOfWiresY];

					index = 0;
					for (; index < VersionInfo.NumberOfWiresX; index++)
					{
						XWires[index] = rawBuffer[index];
					}

					index = 0;
					for (; index < VersionInfo.NumberOfWiresY; index++)
					{
						YWires[index] = rawBuffer[VersionInfo.NumberOfWiresX + index];
					}

					oneDataPacket.WireData.XWires = XWires;
					oneDataPacket.WireData.YWires = YWires;

					if (sequence == maxPacketSequence - 1)
					{
						index = VersionInfo.NumberOfWiresX + VersionInfo.NumberOfWiresY;
						u16 = rawBuffer[index++];
						u16 |= (UInt16)((int)rawBuffer[index++] << 8);
						oneDataPacket.WireData.FPS = u16;

						touched = (rawBuffer[index++] == 1);
						oneDataPacket.WireData.Touch0IsTouched = Convert.ToByte(touched);

						if (NewRawDataIsHandled())
							OnNewRawData(oneDataPacket);
					}
				}
			}
		}


		protected struct CalMessageStructure
		{
			public const byte SIZE_CAL_OFFSET_DATA = 1;
			public const byte SIZE_SINGLE_CAL_DATA_BLOCK = 32;
			public const ushort SIZE_DATA_BLOCK = 1024;

			public const byte MAX_CAL_DATA_OFFSET_VALUE = 32;
		}

		public enum ConfigParamIds
		{
			CONFIG_PARAM_ID__DEVICE_MODE = 0x00,								// Chosen value of Config Resistor
			CONFIG_PARAM_ID__GLASS_THICKNESS,									// Glass thickness
			CONFIG_PARAM_ID__LOWER_THRESHOLD,									// Lower touch threshold
			CONFIG_PARAM_ID__UPPER_THRESHOLD,									// 0x03
			CONFIG_PARAM_ID__NUM_X_PIXELS,										// Horizontal
			CONFIG_PARAM_ID__NUM_Y_PIXELS,										// Vertical
			CONFIG_PARAM_ID__FLEXI_POSITION,									// Which edge is the flex circuit positioned at?
			CONFIG_PARAM_ID__PIXEL_AVERAGING,									// Level of sub-pixel averaging
			CONFIG_PARAM_ID__STAB_FACTOR,										// 0x08
			CONFIG_PARAM_ID__MIN_TOUCH_TIME,									// Glitch filter time
			CONFIG_PARAM_ID__MAX_TOUCH_TIME,									// 40 mS default
			CONFIG_PARAM_ID__TX_TIMER_PERIOD,									// Every N times through the main loop, check for data to transmit
			CONFIG_PARAM_ID__AUTO_EQUALIZATION_STATE,							// OFF, or enabled
			CONFIG_PARAM_ID__TEMPERATURE_COMPENSATION_STATE,					// 0x0D
			CONFIG_PARAM_ID__USB_HEARTBEAT_STATE,										// Send out status report as a heartbeat in USB mode
			CONFIG_PARAM_ID__INVERT_X,											// Set to 1 to invert the X-axis
			CONFIG_PARAM_ID__INVERT_Y,											// Set to 1 to invert the Y-axis
			CONFIG_PARAM_ID__DELTA_OUTPUT_STATE,								// 0x11
			CONFIG_PARAM_ID__POINT_CLICK_STATE,									// Single pixel mode
			CONFIG_PARAM_ID__CUSTOM_FRAME_AVERAGING_ENABLED,					// Frame averaging as used in <=AO62
			CONFIG_PARAM_ID__FRAME_AVERAGING_SAMPLES,							// 0x14
			CONFIG_PARAM_ID__PRESSURE_TRACKING_STATE,							// Dynamic threshold control
			CONFIG_PARAM_ID__PRESSURE_TRACKING_MARGIN,
			CONFIG_PARAM_ID__PRESSURE_TRACKING_HISTORY,
			CONFIG_PARAM_ID__NOISE_FILTER_MASK,									// 0x18
			CONFIG_PARAM_ID__NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH,
			CONFIG_PARAM_ID__NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH,
			CONFIG_PARAM_ID__MAXMIN_FILTER_VALUE = 29,
			CONFIG_PARAM_ID__NOISE_RECOVERY_TIME,
			CONFIG_PARAM_ID__TALVATO_POINT_CLICK_MODE,							// Talvato PowerPoint pixclick output mode (default enabled)
			CONFIG_PARAM_ID__MRI_HW_TIMER_BASE,									// SSP; MRI - mulitiply by HW_TIMER_MULTIPLIER to find where HW_TIMER should be set
			CONFIG_PARAM_ID__MRI_HW_TIMER_MULTIPLIER,
			CONFIG_PARAM_ID__PERCENTAGE_SCANNER_ENABLED,
			CONFIG_PARAM_ID__SHORT_DURATION_EQUALIZATION,
			CONFIG_PARAM_ID__NUMBER_RESAMPLE_AVERAGING_SAMPLES,
			CONFIG_PARAM_ID__SENSE_MULTIPLICATION_FACTOR,
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_TIMER,					// 38
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_MASK,
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_MIN_TOUCH_TIME,
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NUMBER_RESAMPLE_AVERAGING_SAMPLES,     // From CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_TIMER to here is the protected config block
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_SINGLE_TOUCH,
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH,
			CONFIG_PARAM_ID__FIRST_TOUCH_PROTECT_MODE_AUTO_EQUALIZATION_STATE,  // 44
			CONFIG_PARAM_ID__SENSOR_FLIPPED,									// Indicates how the sensor is flipped: 0 = horizontal Wires, 1 = vertical Wires
			CONFIG_PARAM_ID__PALM_REJECT_TIMER,
			CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_X,
			CONFIG_PARAM_ID__TOUCHCAL_TL_TARGET_Y,
			CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_X,
			CONFIG_PARAM_ID__TOUCHCAL_TL_MEASURED_Y,
			CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_X,
			CONFIG_PARAM_ID__TOUCHCAL_BR_TARGET_Y,
			CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_X,
			CONFIG_PARAM_ID__TOUCHCAL_BR_MEASURED_Y,
			CONFIG_PARAM_ID__THRESHOLD_CURVEFACTOR,
			CONFIG_PARAM_ID__ACTIVE_AREA_TL_X,									// 4.0.0.0 onwards
			CONFIG_PARAM_ID__ACTIVE_AREA_TL_Y,
			CONFIG_PARAM_ID__ACTIVE_AREA_BR_X,
			CONFIG_PARAM_ID__ACTIVE_AREA_BR_Y,
			CONFIG_PARAM_ID__ZALTEREX_HID_ETS_NUMBER_FLEX_TAILS,
			CONFIG_PARAM_ID__ADJUSTED_THR_INDEX_X,
			CONFIG_PARAM_ID__ADJUSTED_THR_INDEX_Y,
			CONFIG_PARAM_ID__NUMBER_OF_PUBLIC_IDS,
			CONFIG_PARAM_ID__VELRANEX_X_MIN = 64,        //0x40
			CONFIG_PARAM_ID__VELRANEX_Y_MIN, //65
			CONFIG_PARAM_ID__VELRANEX_X_MAX, //66
			CONFIG_PARAM_ID__VELRANEX_Y_MAX,             //67
			CONFIG_PARAM_ID__CONFIG_OPTIONS,                                        //*68* - Configuration Options: Bit 0 = EquliseOnBoot 
			CONFIG_PARAM_ID__COMMS_TYPE, //69
			CONFIG_PARAM_ID__PCB_REVISION,                                          //70 e.g. RevC = 3
			CONFIG_PARAM_ID__DEBUG_DATA_1,                                          //71 Some debug variables.
			CONFIG_PARAM_ID__DEBUG_DATA_2, //72
			CONFIG_PARAM_ID__DEBUG_DATA_3, //73
			CONFIG_PARAM_ID__DEBUG_DATA_4,                                          //74	TL_MEASURED_TOUCH_X_TEMP
			CONFIG_PARAM_ID__NUM_FLASH_WRITES_CONFIG_PARAM_ID_, //75
			CONFIG_PARAM_ID__NUMBER_OF_CONFIG_PARAM_ID_S,   //76

			CONFIG_PARAM_ID__NULL = 0xFF
		};


		public enum FlexPosition
		{
			LEFT = 1,
			TOP,
			RIGHT,
			BOTTOM
		}

		public enum StatusValueIds
		{
			STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS = 0x00,							//	0
			STATUS_VALUE_ID__NUM_PUBLIC_CONFIG_PARAM_IDS,							//	1
			STATUS_VALUE_ID__NUM_TOUCHES_SINCE_LAST_REPORT,							//	2
			STATUS_VALUE_ID__POWER_UP_TIMER_LOWER,									//	3
			STATUS_VALUE_ID__POWER_UP_TIMER_UPPER,									//	4
			STATUS_VALUE_ID__NUM_FLASH_WRITES,										//	5
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER0,								//	6
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER1,								//	7	Phantom touch filter  : default: NOISE_FILTER_SLIVER_TOUCH? 
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER2,								//	8	Noise spike   filter  : default: NOISE_FILTER_INTENSITY_COMPARISON 
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER3,								//	9
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER4,								//	10
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER5,								//	11
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER6,								//	12
			STATUS_VALUE_ID__NUM_NOISE_EVENTS_FILTER7,								//	13
			STATUS_VALUE_ID__SPARE_COMMS_TX,										//	14
			STATUS_VALUE_ID__SPARE_COMMS_RX,										//	15
			STATUS_VALUE_ID__SPARE_STACK_SIZE,										//	16
			STATUS_VALUE_ID__CONFIG_RESISTOR_MASK,									//	17
			STATUS_VALUE_ID__FPS,													//	18	Frames Per Second
			STATUS_VALUE_ID__NUM_NOISE_RECOVERY_EVENTS,								//	19
			STATUS_VALUE_ID__NUM_EQUALIZATIONS,										//	20
			STATUS_VALUE_ID__PALM_REJECT_TIMER,										//	21	Palm rejection
			STATUS_VALUE_ID__WIRE_VALUE_MAX,										//	22
			STATUS_VALUE_ID__WIRE_VALUE_MEAN,										//	23
			STATUS_VALUE_ID__WIRE_VALUE_STDDEV,										//	24
			STATUS_VALUE_ID__GLOBAL_FAULT,											//	25
			STATUS_VALUE_ID__GLOBAL_FAULT_INTEGRITY_TEST_FAILED,					//	26
			STATUS_VALUE_ID__GLOBAL_FAULT_STACK_TEST_FAILED,						//	27
			STATUS_VALUE_ID__SENSOR_TYPE,											//	28
			STATUS_VALUE_ID__OPTION_BITS,											//	29
			STATUS_VALUE_ID__NUM_MAX_TOUCH_TIMER_TIMEOUTS_SINCE_LAST_REPORT,		//	30
			STATUS_VALUE_ID__REFERENCE_DATA_MIN_SINCE_LAST_REPORT,					//	31
			STATUS_VALUE_ID__REFERENCE_DATA_MAX_SINCE_LAST_REPORT,					//	32
			STATUS_VALUE_ID__RESET_CODE,											//	33
			NUM_STATUS_VALUES,
			STATUS_VALUE_ID__NULL = 0xFF
		};


	}

}
