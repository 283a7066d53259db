/*
 * Drives one model of touch controller over a shared comms port. It sends request and setting
 * packets through commsPort, and ParseProtocolPacket decodes the replies into this object's
 * fields. Callers then read those fields, or poll them in retry loops until the parser fills them.
 * The application firmware version string is turned into a BaseFirmwareRelease tier, and that tier
 * decides which features are flagged as supported, how many config or status ids exist, and
 * whether version strings come from the device or are built from the versions report. Raw wire
 * data comes in numbered 62-byte blocks; it is reassembled in rawBuffer and published as an event
 * once a full frame arrives.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZyUtils;

namespace Bratetor.Comms
{
	/// <summary>
	/// Parsed reports are exposed as public fields. Each is replaced by a new object whenever the
	/// matching packet arrives, so a reader always sees the latest reply.
	/// </summary>
	public class ZXY100 : TouchController
	{

		/// <summary>
		/// Set to null by GetBasicSettingsReport before each request; that method polls it until
		/// the parser assigns a new report.
		/// </summary>
		public BasicSettingsReport basicSettingsReport;

		/// <summary>
		/// Set to null by GetAdvancedSettingsReport before each request; that method polls it until
		/// the parser assigns a new report.
		/// </summary>
		public AdvancedSettingsReport advancedSettingsReport;

		/// <summary>
		/// Null until a VERSIONS_REPORT is parsed. Both raw-data paths return early while it is
		/// null, because its wire counts size every raw frame.
		/// </summary>
		public VersionsReport versionsReport;

		/// <summary>
		/// The smaller of the highest X-wire byte and the highest Y-wire byte in the last raw-data
		/// packet. For example, an X peak of 40 and a Y peak of 35 give 35.
		/// </summary>
		public int zxy100_rawBytesMinOfMaxs;

		/// <summary>
		/// Both raw reassembly paths in this class share this counter.
		/// </summary>
		private int RawBytesReceived;		// Keeps count of the bytes recieved as the packet comes in in 512 byte blocks.  cleared as the packet is processed

		/// <summary>
		/// Written by touch packets, by the trailer of a raw frame and by handleRawDataForDisplay.
		/// isTouched refreshes it by sending a request.
		/// </summary>
		public bool touched;
		/// <summary>
		/// Filled from two little-endian 16-bit fields in touch packets.
		/// </summary>
		public Point pixelLocation = new Point();

		/// <summary>
		/// Declaration order matters: manageBaseFirmwareRelease compares tiers with &lt; and &gt;.
		/// UNKNOWN is 1, so the later members run 2 through 6, from oldest tier to newest.
		/// </summary>
		public enum BaseFirmwareRelease
		{
			UNKNOWN = 1,
			FW_40173,
			FW_40189,
			FW_40231,
			FW_40243,
			FW_501,
		};

		/// <summary>
		/// manageOptionBits classifies again while this is UNKNOWN, and clearBaseFirmwareRelease
		/// sets it back to UNKNOWN.
		/// </summary>
		BaseFirmwareRelease baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;

		/// <summary>
		/// Number of wire bytes expected in one RAW_DATA frame. It stays 32 until a versions report
		/// sets it to X plus Y wires.
		/// </summary>
		private int WireCount = 32;

		// Buffer for collecting wire values.
		private byte[] zxy100_rawBytes = new byte[128];
		/// <summary>
		/// Reassembly buffer for raw frames, filled at offset sequence*62. Scanned mode needs two
		/// bytes per wire, so up to 256 wires fit. Display mode needs one byte per wire plus 3
		/// trailer bytes.
		/// </summary>
		private byte[] rawBuffer = new byte[512];


		/// <summary>
		/// Every optional feature starts unsupported until manageBaseFirmwareRelease reads the
		/// firmware version. The ZXY100SysReports slots are static, so each new instance replaces
		/// the report objects that all instances share.
		/// </summary>
		public ZXY100()
		{
			// ZXY100:
			BasicSetup_isSupported = false;
			IntegrationTests_isSupported = false;
			DisableFlashWrite_isSupported = false;
			OnBoardCalibration_isSupported = false;
			TouchActiveArea_isSupported = false;

			zxy100SysReports = new ZXY100SysReports();
			ZXY100SysReports.firstReport = zxy100SysReports;
			ZXY100SysReports.lastReport = new ZXY100SysReports();
			ZXY100SysReports.baselineReport = new ZXY100SysReports();
			ZXY100SysReports.baselineDelta = new ZXY100SysReports();
		}


		/// <summary>
		/// Clearing zxy100VersionData makes the next fallback lookup in GetVersionStringId request
		/// a fresh versions report.
		/// </summary>
		public override void clearBaseFirmwareRelease()
		{
			baseFirmwareRelease = BaseFirmwareRelease.UNKNOWN;
			zxy100VersionData = null;
		}


		/// <summary>
		/// Starts from the base tier, then refines it from the application firmware string, which
		/// must look like "ddd.dd". Nulls become "" so the Length checks cannot dereference null.
		/// If the string is empty, GetVersionStringId is called. Because the tier is FW_40173 at
		/// that point, that call takes the versions-report fallback, which formats Firmware as
		/// "000.00". It then stores the string and calls this method again, so the nested call does
		/// the classification and this call repeats it.
		/// </summary>
		public override void manageBaseFirmwareRelease()
		{
			baseFirmwareRelease = BaseFirmwareRelease.FW_40173; // Base release of ZXY100 touch controller.

			if (versionStringIds.appFw == null) { versionStringIds.appFw = ""; }
			if (versionStringIds.blFw == null) { versionStringIds.blFw = ""; }
			if (versionStringIds.hw == null) { versionStringIds.hw = ""; }
			if (versionStringIds.appFwCustomization == null) { versionStringIds.appFwCustomization = ""; }

			if (versionStringIds.appFw == "") { GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID); }

			// Only six-character strings with the dot at index 3 are parsed; anything else, such
			// as "UNKNOWN", leaves FW_40173. Non-digit characters in either part make UInt16.Parse
			// throw, and nothing here catches it.
			if (versionStringIds.appFw.Length == 6)
			{
				int dotIndex = versionStringIds.appFw.IndexOf(".");
				if (dotIndex == 3)
				{
					String s1 = versionStringIds.appFw.Substring(0, dotIndex);
					String s2 = versionStringIds.appFw.Substring(dotIndex + 1, 2);
					UInt16 majorVersion = UInt16.Parse(s1);
					UInt16 minorVersion = UInt16.Parse(s2);

					if (majorVersion >= 501)
					{
						baseFirmwareRelease = BaseFirmwareRelease.FW_501;
						// Example: 501.26 enables flash-write disable (26 ≥ 26) and on-board
						// calibration (26 ≥ 17), turns option bits off (26 ≤ 27), and leaves touch
						// active area off (26 < 33).
						if (majorVersion == 501)
						{
							if (minorVersion >= 26) { DisableFlashWrite_isSupported = true; }
							if (minorVersion >= 17) { OnBoardCalibration_isSupported = true; }
							if (minorVersion <= 27) { StatusValue_OptionBits_isSupported = false; }
							if (minorVersion >= 33) { TouchActiveArea_isSupported = true; }
						}

						if (majorVersion == 550 && minorVersion >= 10) { OnBoardCalibration_isSupported = true; }
						if ((majorVersion >= 550) && (majorVersion <= 557)) { StatusValue_OptionBits_isSupported = false; }

						// A 554.xx release with a minor of at least 1 forces flash-write disable
						// off, even if an earlier rule turned it on.
						if ((majorVersion == 554) && (minorVersion >= 1))
						{
							DisableFlashWrite_isSupported = false;
							OnBoardCalibration_isSupported = true;
						}

						if (majorVersion == 556)
						{
							if (minorVersion >= 5) { DisableFlashWrite_isSupported = true; }
							OnBoardCalibration_isSupported = true;
							if (minorVersion >= 9) { StatusValue_OptionBits_isSupported = true; }
						}
					}
					else
					{
						// Majors below 501 that are not listed keep FW_40173. A listed major whose
						// minor is below every threshold also keeps it. For example, 401.80 stays
						// FW_40173, 401.90 becomes FW_40189, and 474.03 stays FW_40173.
						switch (majorVersion)
						{
							case 401: // Series based on 40173 -> 40243
								if (minorVersion >= 73) { baseFirmwareRelease = BaseFirmwareRelease.FW_40173; }
								if (minorVersion >= 89) { baseFirmwareRelease = BaseFirmwareRelease.FW_40189; }
								break;

							case 402:
								if (minorVersion >= 31) { baseFirmwareRelease = BaseFirmwareRelease.FW_40231; }
								if (minorVersion >= 43) { baseFirmwareRelease = BaseFirmwareRelease.FW_40243; }
								break;

							case 466:
								baseFirmwareRelease = BaseFirmwareRelease.FW_40189;
								if (minorVersion >= 4) { baseFirmwareRelease = BaseFirmwareRelease.FW_40231; }
								break;

							case 469:
								if (minorVersion >= 10) { baseFirmwareRelease = BaseFirmwareRelease.FW_40243; }
								break;

							case 474:
								if (minorVersion >= 5)
								{
									baseFirmwareRelease = BaseFirmwareRelease.FW_40243;

								} else if (minorVersion == 1)
								{
									baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
								}
								break;

							case 478:
								baseFirmwareRelease = BaseFirmwareRelease.FW_40231;
								break;
							case 482:
							case 484:
							case 485:
							case 486:
								baseFirmwareRelease = BaseFirmwareRelease.FW_40243;
								break;
						}
					}
				}
			}

			// Any tier above FW_40173 turns these two flags on. In this class only the constructor
			// turns them off again.
			if(baseFirmwareRelease > BaseFirmwareRelease.FW_40173)
			{
				IntegrationTests_isSupported = true;
				BasicSetup_isSupported = true;
			}

			// Below FW_501 the option-bits flag is forced off, whatever value the base class had.
			if (baseFirmwareRelease < BaseFirmwareRelease.FW_501) { StatusValue_OptionBits_isSupported = false; } 

			tsLog("baseFirmwareRelease is " + baseFirmwareRelease);
		}



		/// <summary>
		/// Classifies the firmware first if needed, because the support flag depends on the tier.
		/// Status value 29 is then read and passed to SetOptionBits. If no status value comes back,
		/// nothing is applied.
		/// </summary>
		public override void manageOptionBits()
		{
			if (baseFirmwareRelease == BaseFirmwareRelease.UNKNOWN) { manageBaseFirmwareRelease(); }

			if (StatusValue_OptionBits_isSupported == true)
			{
				StatusValue statusValue = null;
				statusValue = GetStatusValue((byte)StatusValueIds.STATUS_VALUE_ID__OPTION_BITS);
				if (statusValue != null)
				{
					UInt16 optionBits = statusValue.Value;
					SetOptionBits(optionBits);
				}
			}
		}

		/// <summary>
		/// Older tiers have fixed counts. FW_501 asks the device and uses 47 if no value comes
		/// back. UNKNOWN and FW_40173 give 0.
		/// </summary>
		public UInt16 GetNumConfigParamIds()
		{
			UInt16 numConfigParamIds = 0;

			switch (baseFirmwareRelease)
			{
				case BaseFirmwareRelease.FW_40173:
					numConfigParamIds = (UInt16)0;
					break;

				case BaseFirmwareRelease.FW_40189:
					numConfigParamIds = (UInt16)25;
					break;

				case BaseFirmwareRelease.FW_40231:
					numConfigParamIds = (UInt16)45;
					break;

				case BaseFirmwareRelease.FW_40243:
					numConfigParamIds = (UInt16)46;
					break;

				case BaseFirmwareRelease.FW_501:
					StatusValue statusValue = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_PUBLIC_CONFIG_PARAM_IDS);
					if (statusValue == null)
					{
						numConfigParamIds = (UInt16)47;
					}
					else
					{
						numConfigParamIds = statusValue.Value;
					}
					break;

				default:
					numConfigParamIds = (UInt16)0;
					break;
			}

			return (numConfigParamIds);
		}



		/// <summary>
		/// Only FW_501 can report a count. Every other tier, and a FW_501 device that gives no
		/// reply, yields 0.
		/// </summary>
		public UInt16 GetNumStatusIds()
		{
			UInt16 numStatusValueIds = 0;

			switch (baseFirmwareRelease)
			{
				case BaseFirmwareRelease.FW_501:
					StatusValue statusValue = GetStatusValue((int)StatusValueIds.STATUS_VALUE_ID__NUM_STATUS_VALUE_IDS);
					if (statusValue != null)
					{
						numStatusValueIds = statusValue.Value;
					}
					break;

				default:
					numStatusValueIds = 0;
					break;
			}

			return (numStatusValueIds);
		}

		// ---------------------------------------------------
		// PROTOCOL PACKET PARSER
		// ---------------------------------------------------
		protected override bool ParseProtocolPacket(ProtocolPacketRX packetRX)
		{
			// Decodes one packet by its command code, reading fields in the device's byte order
			// through GetByte, GetShort, GetFloat and GetLong, so the reads must stay in that
			// order. Returns false on a CRC failure, an unhandled command, or raw data that
			// arrives before a versions report or that does not fit; otherwise returns true.
			bool Result = true;

			if (packetRX.CRCPassed == true)
			{
				switch (packetRX.Command)
				{
					case MsgRpt.GET_CONFIG_PARAM_VALUE:
						// The id byte is read before the 16-bit value. Only the lower and upper
						// threshold ids are copied into the base threshold fields.
						configParam.Id = packetRX.GetByte();
						configParam.Value = packetRX.GetShort();

						if (configParam.Id == (byte)ConfigParamIds.CONFIG_PARAM_ID__LOWER_THRESHOLD)
						{
							LowerThreshold = configParam.Value;
						}
						if (configParam.Id == (byte)ConfigParamIds.CONFIG_PARAM_ID__UPPER_THRESHOLD)
						{
							UpperThreshold = configParam.Value;
						}
						break;

					case MsgRpt.GET_STATUS_VALUE:
						// Overwrites the shared statusValue fields with the id and value of this
						// reply.
						statusValue.Id = packetRX.GetByte();
						statusValue.Value = packetRX.GetShort();
						break;

					case MsgRpt.GET_VERSION_STRING_ID:
						// The leading id byte is skipped. The string is read as 62 fixed bytes and
						// cut at the first zero byte; if there is no zero, all 62 characters are
						// kept.
						versionStringId = "";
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

					//-------------
					case MsgRpt.SYSTEM_REPORT:
						// Handled by the static report handler, which shares its state with the
						// job flag set by the baseline methods below.
						ZXY100SysReports.handleReportStream(packetRX);
						break;


					case MsgRpt.SERIAL_TOUCH_DATA:
					case MsgRpt.SINGLE_TOUCH_DATA:
						{
							UInt16 XY = 0;

							// The first byte is the touch type, and only TouchTip counts as
							// touched. Each coordinate is a low byte plus 256 times the high byte;
							// for example, bytes 0x20 and 0x03 give 32 + 768 = 800.
							if (packetRX.GetByte() == (byte)HIDTouchType.TouchTip)
							{
								touched = true;
							}
							else
							{
								touched = false;
							}

							XY = packetRX.GetByte();
							XY += (UInt16)(packetRX.GetByte() * 256);

							pixelLocation.X = XY;
							XY = packetRX.GetByte();
							XY += (UInt16)(packetRX.GetByte() * 256);
							pixelLocation.Y = XY;
						}
						break;
					//-------------
					case MsgRpt.RAW_DATA:
					case MsgRpt.SINGLE_RAW_DATA:

						if (versionsReport == null)
						{
							// sometimes we get raw data back before the versions report has returned correctly.
							// if this happens, we have no idea how many values to expect and we can't parse
							// the raw data properly. In this case, exit as there's nothing we can do
							return false;
						}

						// In RawDataMode, up to 70 payload bytes are copied into a fresh buffer
						// and sent through the same reassembly path the comms port uses. Bytes
						// beyond MessageDataLength stay zero.
						if (rawDataState == RawDataState.RawDataMode)
						{
							RawDataPacketEventArgs rawData = new RawDataPacketEventArgs();
							rawData.DataBuffer = new byte[70];

							for (int i = 0; (i < packetRX.MessageDataLength) && (i < rawData.DataBuffer.Length); i++)
							{
								rawData.DataBuffer[i] = packetRX.GetByte();
							}

							handleRawDataForDisplay(rawData);
							break;
						}

						// Otherwise the first byte is a block index, and each block carries at
						// most 62 wire bytes. With WireCount 100, block 0 copies 62 bytes into
						// slots 0–61 and block 1 copies 38 bytes into slots 62–99. Only the block
						// that ends exactly at WireCount carries the trailer.
						byte packetPacket = packetRX.GetByte();

						int i1 = 62;

						if (WireCount < i1) i1 = WireCount;
						if (WireCount - (packetPacket * 62) < i1) i1 = WireCount - (packetPacket * 62);

						if (packetPacket * 62 + i1 > zxy100_rawBytes.Length)
						{
							return false;
						}

						int i2 = 0;
						for (; i2 < i1; i2++)
						{
							zxy100_rawBytes[packetPacket * 62 + i2] = packetRX.GetByte();
						}

						// Trailer: FPS as a little-endian 16-bit value, then one byte where 1
						// means touched.
						if (packetPacket * 62 + i2 == WireCount)
						{
							UInt16 u16temp;

							u16temp = packetRX.GetByte();
							u16temp |= (UInt16)((int)packetRX.GetByte() << 8);
							FPS = u16temp;

							byte Touch0IsTouched = packetRX.GetByte();
							if (Touch0IsTouched == 1)
							{
								touched = true;
							}
							else
							{
								touched = false;
							}
						}

						int minMaxX = 0;
						int minMaxY = 0;

						packetPacket = versionsReport.NumberOfWiresX;

						i2 = 0;

						// X values sit in the first NumberOfWiresX slots, with Y values right
						// after them. The second loop condition keeps the Y index inside the
						// 128-byte array.
						for (; (i2 < versionsReport.NumberOfWiresX) && (versionsReport.NumberOfWiresX + i2 < zxy100_rawBytes.Length); i2++)
						{
							if (zxy100_rawBytes[i2] > minMaxX) minMaxX = (int)zxy100_rawBytes[i2];
							if (zxy100_rawBytes[versionsReport.NumberOfWiresX + i2] > minMaxY) minMaxY = (int)zxy100_rawBytes[versionsReport.NumberOfWiresX + i2];
						}

						zxy100_rawBytesMinOfMaxs = minMaxX < minMaxY ? minMaxX : minMaxY;

						break;

					//-------------                   
					case MsgRpt.VERSIONS_REPORT:
						// Fills both versionsReport and zxy100VersionData, because the
						// GetVersionStringId fallback reads the latter. Field order: three floats,
						// comms type byte, X wire count, Y wire count, one skipped byte, then 12
						// id bytes.
						zxy100VersionData = new ZXY100VersionData();

						versionsReport = new ZXY100.VersionsReport();

						versionsReport.Hardware = packetRX.GetFloat();
						zxy100VersionData.Hardware = versionsReport.Hardware;
						versionsReport.Firmware = packetRX.GetFloat();
						zxy100VersionData.Firmware = versionsReport.Firmware;
						versionsReport.Bootloader = packetRX.GetFloat();
						zxy100VersionData.Bootloader = versionsReport.Bootloader;
						versionsReport.CommsType = (ZXY100.VersionsReport.ControllerCommsType)packetRX.GetByte();
						versionsReport.NumberOfWiresX = packetRX.GetByte();
						zxy100VersionData.NumberOfWiresX = versionsReport.NumberOfWiresX;
						versionsReport.NumberOfWiresY = packetRX.GetByte();
						zxy100VersionData.NumberOfWiresY = versionsReport.NumberOfWiresY;

						// Updating WireCount here changes how the RAW_DATA case splits later
						// blocks.
						WireCount = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;

						packetRX.GetByte(); // Additional / vendor information...

						// get unique processor ID 12 bytes
						versionsReport.UniqueProcessorID = packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");
						versionsReport.UniqueProcessorID += packetRX.GetByte().ToString("X2");

						UniqueProcessorID = versionsReport.UniqueProcessorID;

						NumberOfWiresX = versionsReport.NumberOfWiresX;
						NumberOfWiresY = versionsReport.NumberOfWiresY;
						break;

					//-------------
					case MsgRpt.BASIC_SETTINGS_REPORT:
						// A first byte of exactly 1 enables touch mode; any other value disables
						// it. The thresholds are copied into the base fields, as in the
						// config-param case.
						basicSettingsReport = new ZXY100.BasicSettingsReport();

						if (packetRX.GetByte() == 1)
						{
							basicSettingsReport.TouchModeEnabled = true;
						}
						else
						{
							basicSettingsReport.TouchModeEnabled = false;
						}

						basicSettingsReport.GlassThickness = packetRX.GetByte();
						basicSettingsReport.LowerThreshold = packetRX.GetByte();
						basicSettingsReport.UpperThreshold = packetRX.GetByte();

						LowerThreshold = basicSettingsReport.LowerThreshold;
						UpperThreshold = basicSettingsReport.UpperThreshold;
						break;

					//-------------
					case MsgRpt.ADVANCED_SETTINGS_REPORT:
						advancedSettingsReport = new ZXY100.AdvancedSettingsReport();

						// The serial number is 32 bits, followed by two 16-bit resolution values
						// and then single bytes. Convert.ToBoolean treats any nonzero byte as
						// true. SwapXY is not read from the packet, so it keeps its default of
						// false.
						advancedSettingsReport.SerialNumber = packetRX.GetLong();

						UInt16 xResolution = packetRX.GetShort();
						UInt16 yResolution = packetRX.GetShort();
						advancedSettingsReport.Resolution = new Size(xResolution, yResolution);

						advancedSettingsReport.FlexPosition = (ZXY100.FlexPosition)packetRX.GetByte();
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
						advancedSettingsReport.DeviceMode = (DeviceMode)packetRX.GetByte();

						advancedSettingsReport.MinTouchTime = packetRX.GetByte();
						advancedSettingsReport.FrameAveragingState = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.NoiseFilterMask = packetRX.GetByte();
						advancedSettingsReport.PressureTrackingState = Convert.ToBoolean(packetRX.GetByte());
						advancedSettingsReport.PressureTrackingMargin = packetRX.GetByte();
						advancedSettingsReport.PressureTrackingHistorySize = packetRX.GetByte();
						advancedSettingsReport.FrameAveragingSamples = packetRX.GetByte();
						break;

					default:
						// PEEK replies are caught here by comparison rather than by a case label;
						// their single byte goes into ui16PeekResult. Every other unhandled
						// command makes the method return false.
						if (packetRX.Command == MsgRpt.PEEK)
						{
							ui16PeekResult = packetRX.GetByte();
						}
						else
						{
							Result = false;
						}
						break;
				}
			}
			else
			{
				Result = false;        // Error in received 
			}
			return Result;
		}


		// -------------------------------------------------
		// ZXY100 SPECIFIC COMMANDS
		// -------------------------------------------------
		public override void commsPort_RawPacket(object sender, RawDataPacketEventArgs e)
		{
			// Routes a block from the comms port according to rawDataState. Silent mode forwards
			// it unchanged. Raw mode uses the one-byte-per-wire reassembly. Scanned mode decodes
			// two bytes per wire. Any other state drops it.
			switch (rawDataState)
			{
				default:
					// Don't know what to do with it, so just ignore it and carry on.
					break;

				case RawDataState.SilentTouchDataMode:
					OnRawDataPacketEvent(e);
					break;

				case RawDataState.RawDataMode:
					if (versionsReport == null) { return; }
					if ((versionsReport.NumberOfWiresX == 0) || (versionsReport.NumberOfWiresY == 0)) { return; }

					handleRawDataForDisplay(e);
					break;

				case RawDataState.ScannedDataMode:
					if (versionsReport == null) { return; }
					if ((versionsReport.NumberOfWiresX == 0) || (versionsReport.NumberOfWiresY == 0)) { return; }

					// Two bytes per wire. With 32 X and 32 Y wires this gives 128 bytes, so
					// maxPacketSequence = 1 + 128/62 = 3, covering sequences 0 to 2.
					int wireCount = (versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY) * 2;

					if (wireCount > rawBuffer.Length) { return; }

					if (wireCount > 0)
					{
						int sequence = e.DataBuffer[0];
						int maxPacketSequence = 1 + wireCount / 62;

						// Copy data from ProtocolPacket == datablocks of 62 bytes
						int index = 1;
						for (; index < e.DataBuffer.Length; index++)
						{
							int rawBufferIndex = ((index - 1) + (sequence * 62));
							if (rawBufferIndex >= rawBuffer.Length) { return; }
							rawBuffer[rawBufferIndex] = e.DataBuffer[index];
						}

						// index ends at DataBuffer.Length. With 63-byte blocks, sequence 1 gives
						// 63 + 62 = 125, still below 128, while sequence 2 gives 187, which
						// completes the frame.
						RawBytesReceived = index + (sequence * 62);		// If this number equals the wire count you have all the raw binary data!!

						if (RawBytesReceived >= wireCount)				// Done
						{
							RawBytesReceived = 0;						// So we're ready for the next run

							ZXY100RawDataEventArgs oneDataPacket = new ZXY100RawDataEventArgs();

							UInt16[] XWires = new UInt16[versionsReport.NumberOfWiresX];
							UInt16[] YWires = new UInt16[versionsReport.NumberOfWiresY];

							UInt16 u16;
							index = 0;
							// Each wire value is a little-endian pair, with all X wires first and
							// then all Y wires.
							for (int dataCounter = 0; dataCounter < versionsReport.NumberOfWiresX; dataCounter++)
							{
								u16 = rawBuffer[index++];
								u16 |= (UInt16)(rawBuffer[index++] << 8);
								XWires[dataCounter] = u16;
							}
							for (int dataCounter = 0; dataCounter < versionsReport.NumberOfWiresY; dataCounter++)
							{
								u16 = rawBuffer[index++];
								u16 |= (UInt16)(rawBuffer[index++] << 8);
								YWires[dataCounter] = u16;
							}

							oneDataPacket.zxy100RawData.XWires = XWires;
							oneDataPacket.zxy100RawData.YWires = YWires;

							// The event fires only when the block that completes the count is the
							// last sequence number; a frame completed by any other block is
							// decoded and then dropped.
							if (sequence == maxPacketSequence - 1)
							{
								OnZXY100RawDataEvent(oneDataPacket);
							}
						}
					}
					break;
			}
		}


		/// <summary>
		/// Handles only APP and BL port modes; in any other mode it returns "UNKNOWN" without
		/// storing anything. In APP mode, FW_40231 and later ask the device directly, while older
		/// or UNKNOWN tiers build the string from the versions report. The result is cached in
		/// versionStringIds.
		/// </summary>
		public override string GetVersionStringId(VersionStringId Id)
		{
			string versionString = "UNKNOWN";
			versionStringId = "UNKNOWN";

			if (commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
			{
				bool baseFirmwareOK = false;

				switch (baseFirmwareRelease)
				{
					case BaseFirmwareRelease.FW_40231:
					case BaseFirmwareRelease.FW_40243:
					case BaseFirmwareRelease.FW_501:
						baseFirmwareOK = true;
						break;

					case BaseFirmwareRelease.FW_40173:
					case BaseFirmwareRelease.FW_40189:
					default:
						baseFirmwareOK = false;
						break;
				}

				// Replacing the culture's decimal separator keeps the dot that
				// manageBaseFirmwareRelease expects. For example, Firmware 40.5 becomes "040.50"
				// in any culture. A NaN bootloader value leaves "UNKNOWN".
				if (baseFirmwareOK == false)
				{ // Old FW didn't implement this command correctly.  Use fall-back ...

					if (zxy100VersionData == null) { GetVersionsReport(); }

					if (zxy100VersionData != null)
					{
						switch (Id)
						{
							case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
								if (!Single.IsNaN(zxy100VersionData.Bootloader))
								{
									versionString = zxy100VersionData.Bootloader.ToString("0.00");
									versionString = versionString.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
								}
								break;

							case VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID:
								versionString = zxy100VersionData.Firmware.ToString("000.00");
								versionString = versionString.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
								break;

							case VersionStringId.HARDWARE_VERSION_STRING_ID:
								{
									// Built from the hardware float, a port suffix and the total
									// wire count. For example, Hardware 100 over USB with 32 + 32
									// wires gives "ZXY100-U-OFF-64-A". The hardware float uses the
									// current culture with no separator replacement.
									string hardwareString = "ZXY" + zxy100VersionData.Hardware.ToString();
									switch (commsPort.commsPortType)
									{
										case CommsPort.CommsPortType.USB:
											hardwareString += "-U";
											break;
										case CommsPort.CommsPortType.SERIAL:
											hardwareString += "-S";
											break;
										default:
											hardwareString += "-X";
											break;
									}
									hardwareString += "-OFF-";

									int wireCount = zxy100VersionData.NumberOfWiresX + zxy100VersionData.NumberOfWiresY;
									hardwareString += (wireCount.ToString() + "-A");
									versionString = hardwareString;
									break;
								}
							case VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID:
								versionString = "1";
								break;

						}
					}
				}
				else
				{
					// versionStringId was preset to "UNKNOWN", and it is copied only if the send
					// reports success. Otherwise the string stays whatever the parser last wrote.
					ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_VERSION_STRING_ID);

					packetTX.AddByte((byte)Id);

					packetTX.FinalizePacket();

					if (commsPort.SendApplicationPacket(packetTX))
					{
						versionString = versionStringId;
					}
				}
				// Any Id other than the four listed throws a plain Exception. Storing the
				// application firmware string immediately reclassifies the tier.
				switch (Id)
				{
					case VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID:
						versionStringIds.appFw = versionString;
						manageBaseFirmwareRelease();
						break;

					case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
						versionStringIds.blFw = versionString;
						break;

					case VersionStringId.HARDWARE_VERSION_STRING_ID:
						versionStringIds.hw = versionString;
						break;

					case VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID:
						versionStringIds.appFwCustomization = versionString;
						break;

					default:
						throw new Exception();
				}
			}
			else if (commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
			{
				// In bootloader mode only the bootloader id is answered, and other ids are not
				// stored. A version of "0" triggers one explicit BL_VERSIONS request, and its
				// value is used only when the response code matches.
				switch (Id)
				{
					case VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID:
						float verFloat = commsPort.GetBootloaderVersionFloat();
						versionString = verFloat.ToString();

						if (versionString == "0") // homebrew firmware?
						{
							byte[] brainDeadBLRequest = new byte[1];
							brainDeadBLRequest[0] = (byte)BootloaderProtocol.MessageID.BL_VERSIONS;
							commsPort.SendBootloaderPacket_NoRetry_LongWait(brainDeadBLRequest);
							if (commsPort.GetBootloaderResponseCode() == BootloaderProtocol.Response.BL_VERSIONS)
							{
								versionString = commsPort.GetBootloaderVersionFloat().ToString();
							}							
						}

						versionStringIds.blFw = versionString;
						break;

				}
			}


			return (versionString);
		}


		/// <summary>
		/// Sends one request without retry, then returns touched as it stands once the send
		/// returns. The parser updates it when the touch reply is handled.
		/// </summary>
		public override bool isTouched()
		{
			GetSingleTouchReport_NoRetry();
			return (touched);
		}


		public void GetSingleTouchReport_NoRetry()
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_SINGLE_TOUCH_DATA);

			packetTX.FinalizePacket();

			commsPort.SendApplicationPacket_NoRetry(packetTX);
		}

		/// <summary>
		/// The reply is decoded by the SINGLE_RAW_DATA case of ParseProtocolPacket.
		/// </summary>
		public void GetSingleRawReport_NoRetry()
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_SINGLE_RAW_DATA);

			packetTX.FinalizePacket();

			commsPort.SendApplicationPacket_NoRetry(packetTX);
		}

		/// <summary>
		/// Makes up to 10 attempts, waiting for the parser to assign versionsReport. After each
		/// miss it sleeps retryCounter×100 ms, so waits grow from 100 to 1000 ms, up to 5.5 s in
		/// total, plus 100 ms per attempt on serial. If every attempt fails, commsOK is set to
		/// false.
		/// </summary>
		public void GetVersionsReport()
		{
			tsLog("START: GetVersionsReport");

			versionsReport = null;

			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_VERSIONS);
			packetTX.FinalizePacket();

			int retryCounter = 0;
			while ((versionsReport == null) && (retryCounter < 10))
			{
				tsLog("" + (retryCounter + 1) + "/10");

				commsPort.SendApplicationPacket(packetTX);

				// if ZXY100 has been connected via serial port, wait for it to respond
				if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
				{
					tsLog("Thread.Sleep(100) ...");
					System.Threading.Thread.Sleep(100);
				}
				if (versionsReport == null)
				{
					retryCounter++;
					int sleepPeriod = (int)retryCounter * 100;
					tsLog("WARNING: Thread.Sleep(" + sleepPeriod + ") ...");
					System.Threading.Thread.Sleep(sleepPeriod);
				}
			}

			if (versionsReport == null) { commsOK = false; tsLog("WARNING: commsOK=false"); }

			tsLog("END: GetVersionsReport");

		}

		/// <summary>
		/// Makes up to four attempts, for counter values 0 through 3. A failed send also counts as
		/// an attempt and sleeps 500 ms. commsOK goes false if no report arrives.
		/// </summary>
		public void GetBasicSettingsReport()
		{
			basicSettingsReport = null;

			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_BASIC_SETTINGS);
			packetTX.FinalizePacket();

			int retryCounter = 0;
			while ((basicSettingsReport == null) && (retryCounter <= 3))
			{
				if (commsPort.SendApplicationPacket(packetTX))
				{
					retryCounter++;

					// if ZXY100 has been connected via serial port, wait for it to respond
					if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
					{
						System.Threading.Thread.Sleep(100);
					}
					if (basicSettingsReport == null)
					{
						System.Threading.Thread.Sleep(500);
					}
				}
				else
				{
					retryCounter++;
					System.Threading.Thread.Sleep(500);
				}
			}
			if (basicSettingsReport == null) { commsOK = false; }
		}

		/// <summary>
		/// Same retry pattern as GetBasicSettingsReport: four attempts with 500 ms waits, and
		/// commsOK goes false if no report arrives.
		/// </summary>
		public void GetAdvancedSettingsReport()
		{
			advancedSettingsReport = null;

			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_ADVANCED_SETTINGS);
			packetTX.FinalizePacket();

			int retryCounter = 0;

			while ((advancedSettingsReport == null) && (retryCounter <= 3))
			{
				if (commsPort.SendApplicationPacket(packetTX))
				{
					retryCounter++;

					// if ZXY100 has been connected via serial port, wait for it to respond
					if (commsPort.commsPortType == CommsPort.CommsPortType.SERIAL)
					{
						System.Threading.Thread.Sleep(100);
					}

					if (advancedSettingsReport == null)
					{
						System.Threading.Thread.Sleep(500);
					}
				}
				else
				{
					retryCounter++;
					System.Threading.Thread.Sleep(500);
				}
			}
			if (advancedSettingsReport == null) { commsOK = false; }
		}



		/// <summary>
		/// Like the setters below, this sends one packet and returns the send result. None of them
		/// update the cached reports, so a new Get…Report call is needed to see the new value.
		/// </summary>
		public override bool SetDeviceMode(DeviceMode newMode)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_DEVICE_MODE);
			packetTX.AddByte((byte)newMode);
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}


		/// <summary>
		/// Glass thickness is sent under the SET_COARSE_SENSITIVITY message code.
		/// </summary>
		public bool SetGlassThickness(byte newValue)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_COARSE_SENSITIVITY);
			packetTX.AddByte(newValue);
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}


		/// <summary>
		/// The lower threshold byte goes first, then the upper.
		/// </summary>
		public bool SetTouchThresholds(Byte Lower, Byte Upper)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_THRESHOLD);
			packetTX.AddByte(Lower);
			packetTX.AddByte(Upper);
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}

		public bool SetFlexPosition(FlexPosition newValue)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_FLEXI_TAIL_POSITION);
			packetTX.AddByte((byte)newValue);
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}


		/// <summary>
		/// Each flag is sent as one byte, 0 or 1.
		/// </summary>
		public bool SetAxisFlips(bool XFlipped, bool YFlipped)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_AXIS_FLIPS);
			packetTX.AddByte(Convert.ToByte(XFlipped));
			packetTX.AddByte(Convert.ToByte(YFlipped));
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}




		/// <summary>
		/// Throws a plain Exception unless the process friendly name, with ".vshost" removed,
		/// equals one fixed executable name. Otherwise it sends any raw message code with one byte
		/// of payload.
		/// </summary>
		internal bool SendOldProtocolCommand(byte msgCode, byte newValue)
		{
			//Quick security patch, could be better ... This function should not be available to anything but ZyTT.exe !!!
			if (AppDomain.CurrentDomain.FriendlyName.Replace(".vshost", "") != "ZyTT.exe") { throw new Exception(); }

			ProtocolPacketTX packetTX = new ProtocolPacketTX((MsgCode)msgCode);
			packetTX.AddByte(newValue);
			packetTX.FinalizePacket();

			return commsPort.SendApplicationPacket(packetTX);
		}

		/// <summary>
		/// Same name check as above, with two payload bytes sent in argument order.
		/// </summary>
		internal bool SendOldProtocolCommand(byte msgCode, byte newValue1, byte newValue2)
		{
			//Quick security patch, could be better ... This function should not be available to anything but ZyTT.exe !!!
			if (AppDomain.CurrentDomain.FriendlyName.Replace(".vshost", "") != "ZyTT.exe") { throw new Exception(); }

			ProtocolPacketTX packetTX = new ProtocolPacketTX((MsgCode)msgCode);
			packetTX.AddByte(newValue1);
			packetTX.AddByte(newValue2);
			packetTX.FinalizePacket();

			return commsPort.SendApplicationPacket(packetTX);
		}

		/// <summary>
		/// Same name check as above, with one 16-bit payload added through AddShort.
		/// </summary>
		internal bool SendOldProtocolCommand(byte msgCode, UInt16 newValue)
		{
			//Quick security patch, could be better ... This function should not be available to anything but ZyTT.exe !!!
			if (AppDomain.CurrentDomain.FriendlyName.Replace(".vshost", "") != "ZyTT.exe") { throw new Exception(); }

			ProtocolPacketTX packetTX = new ProtocolPacketTX((MsgCode)msgCode);
			packetTX.AddShort(newValue);
			packetTX.FinalizePacket();

			return commsPort.SendApplicationPacket(packetTX);
		}


		public override bool SetPointClickMode(bool newMode)
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.SET_POINT_CLICK_MODE);
			packetTX.AddByte(Convert.ToByte(newMode));
			packetTX.FinalizePacket();
			return commsPort.SendApplicationPacket(packetTX);
		}


		/// <summary>
		/// One byte per wire, followed by 3 trailer bytes: FPS as little-endian 16 bits, then a
		/// touch flag. With 32 + 32 wires, maxPacketSequence = 1 + 64/62 = 2, and the trailer sits
		/// at rawBuffer[64..66]. The wireCount + 3 guard keeps that trailer inside the 512-byte
		/// buffer.
		/// </summary>
		private void handleRawDataForDisplay(RawDataPacketEventArgs e)
		{
			UInt16 u16;

			int wireCount = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;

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

				// Counts the same way as the scanned path: the full DataBuffer length plus
				// sequence×62.
				RawBytesReceived = index + (sequence * 62);		// If this number equals the number of wires you have all the raw binary data sent by the hardware!!

				if (RawBytesReceived >= wireCount)				// Done
				{
					RawBytesReceived = 0;						// So we're ready for the next run

					ZXY100RawDataEventArgs oneDataPacket = new ZXY100RawDataEventArgs();

					UInt16[] XWires = new UInt16[versionsReport.NumberOfWiresX];
					UInt16[] YWires = new UInt16[versionsReport.NumberOfWiresY];

					index = 0;
					for (; index < versionsReport.NumberOfWiresX; index++)
					{
						XWires[index] = rawBuffer[index];
					}

					index = 0;
					for (; index < versionsReport.NumberOfWiresY; index++)
					{
						YWires[index] = rawBuffer[versionsReport.NumberOfWiresX + index];
					}

					oneDataPacket.zxy100RawData.XWires = XWires;
					oneDataPacket.zxy100RawData.YWires = YWires;

					// FPS, the touched flag and the event are taken only from the last sequence; a
					// completed frame ending on an earlier block is decoded but not published.
					if (sequence == maxPacketSequence - 1)
					{
						index = versionsReport.NumberOfWiresX + versionsReport.NumberOfWiresY;
						u16 = rawBuffer[index++];
						u16 |= (UInt16)((int)rawBuffer[index++] << 8);
						oneDataPacket.zxy100RawData.FPS = u16;
						FPS = oneDataPacket.zxy100RawData.FPS;

						byte Touch0IsTouched = rawBuffer[index++];
						if (Touch0IsTouched == 1)
						{
							touched = true;
						}
						else
						{
							touched = false;
						}
						oneDataPacket.zxy100RawData.Touch0IsTouched = touched;

						OnZXY100RawDataEvent(oneDataPacket);
					}
				}
			}
		}


		public bool noiseDetected()
		{
			return ZXY100SysReports.noiseDetected();
		}

		public bool hasEqualized()
		{
			return ZXY100SysReports.hasEqualized();
		}

		/// <summary>
		/// USB uses the retrying send and serial uses a single attempt; other port types send
		/// nothing. Samples are updated only when the request went out.
		/// </summary>
		public void UpdateSystemReport()
		{
			bool GetSystemReportCommandSent = false;

			switch (commsPort.commsPortType)
			{
				case CommsPort.CommsPortType.USB:
					GetSystemReportCommandSent = GetSystemReport();
					break;
				case CommsPort.CommsPortType.SERIAL:
					GetSystemReportCommandSent = GetSystemReport_NoRetry();
					break;
				default:
					GetSystemReportCommandSent = false;
					break;
			}

			if (GetSystemReportCommandSent) { ZXY100SysReports.updateSamples(); }
		}

		public bool GetSystemReport_NoRetry()
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_SYSTEM_REPORT);
			packetTX.FinalizePacket();
			return (commsPort.SendApplicationPacket_NoRetry(packetTX));
		}


		public Boolean GetSystemReport()
		{
			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.GET_SYSTEM_REPORT);
			packetTX.FinalizePacket();
			return (commsPort.SendApplicationPacket(packetTX));
		}

		/// <summary>
		/// The local last and baseline reports are cleared before the device is told to reset;
		/// baselineDelta is left as it is.
		/// </summary>
		public bool ClearSystemReport()
		{
			ZXY100SysReports.lastReport.InitializeData();
			ZXY100SysReports.baselineReport.InitializeData();

			ProtocolPacketTX packetTX = new ProtocolPacketTX(MsgCode.RESET_SYSTEM_REPORT);
			packetTX.FinalizePacket();
			return (commsPort.SendApplicationPacket(packetTX));
		}

		/// <summary>
		/// The static job flag is set before sending, so it is already in place when the reply
		/// reaches ZXY100SysReports.handleReportStream.
		/// </summary>
		public bool BaseLineSystemResetReport()
		{
			ZXY100SysReports.job = ZXY100SysReports.jobType.baseline;
			return GetSystemReport();
		}

		/// <summary>
		/// Same as above, but marks the incoming report as the baseline delta.
		/// </summary>
		public bool GetSystemResetReportDelta()
		{
			ZXY100SysReports.job = ZXY100SysReports.jobType.baselineDelta;
			return GetSystemReport();
		}



		protected struct CalMessageStructure
		{
			public const byte SIZE_CAL_OFFSET_DATA = 1;
			public const byte SIZE_SINGLE_CAL_DATA_BLOCK = 32;
			public const ushort SIZE_DATA_BLOCK = 1024;

			public const byte MAX_CAL_DATA_OFFSET_VALUE = 32;
		}

		/// <summary>
		/// Ids are byte values. Unmarked members continue from the previous one, so
		/// NOISE_FILTER_NUM_PEAKS_DUAL_TOUCH is 26, 27 and 28 are skipped, and NUMBER_OF_PUBLIC_IDS
		/// works out to 63, just below the explicit 64. Only the two threshold ids are read by the
		/// parser in this class.
		/// </summary>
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


		/// <summary>
		/// ToString leaves out TouchModeEnabled.
		/// </summary>
		public class BasicSettingsReport
		{
			public bool TouchModeEnabled;
			public byte GlassThickness { get; set; }
			public byte LowerThreshold { get; set; }
			public byte UpperThreshold { get; set; }

			public override string ToString()
			{
				string rtnString = Environment.NewLine + "ZXY100 Basic Settings:";
				rtnString += (Environment.NewLine + "Glass Thickness: " + GlassThickness.ToString());
				rtnString += (Environment.NewLine + "Upper Threshold: " + UpperThreshold.ToString());
				rtnString += (Environment.NewLine + "Lower Threshold: " + LowerThreshold.ToString());
				return rtnString;
			}
		}


		/// <summary>
		/// Filled field by field in ParseProtocolPacket. SwapXY is never set there.
		/// </summary>
		public class AdvancedSettingsReport
		{
			public UInt32 SerialNumber;
			public DeviceMode DeviceMode;
			public Size Resolution { get; set; }
			public FlexPosition FlexPosition { get; set; }
			public bool XAxisIsFlipped { get; set; }
			public bool YAxisIsFlipped { get; set; }
			public bool SwapXY { get; set; }
			public byte AveragingLevel { get; set; }
			public byte StabilisationFactor { get; set; }
			public bool AutoEqualizationEnabled { get; set; }
			public byte MinTouchTime { get; set; }
			public byte MaxTouchTime { get; set; }
			public bool HeartBeatEnabled { get; set; }
			public byte TransmitionRate { get; set; }
			public bool DeltaMode { get; set; }
			public bool PointClickMode { get; set; }

			public bool FrameAveragingState { get; set; }

			public byte NoiseFilterMask { get; set; }

			public bool PressureTrackingState { get; set; }
			public byte PressureTrackingMargin { get; set; }
			public byte PressureTrackingHistorySize { get; set; }

			public byte FrameAveragingSamples { get; set; }

			// NoiseFilterMask
			// 0 = (0x01) perform Xaccept
			// 1 = (0x02) use spike detector, which is enabled with Xaccept

			// 2 = (0x04) select filter to use
			// 3 = (0x08)
			// 4 = (0x10)
			// 5 = (0x20)
			// 6 = (0x40)

			// 7 = (0x80) specals: noise recovery

			public override string ToString()
			{
				string rtnString = Environment.NewLine + "ZXY100 Advanced Settings:";
				rtnString += (Environment.NewLine + "SerialNumber: " + SerialNumber);
				rtnString += (Environment.NewLine + "Flexitail position: " + FlexPosition);
				rtnString += (Environment.NewLine + "X Axis flipped: " + XAxisIsFlipped);
				rtnString += (Environment.NewLine + "Y Axis flipped: " + YAxisIsFlipped);
				rtnString += (Environment.NewLine + "Swap XY: " + SwapXY);
				rtnString += (Environment.NewLine + "Delta Mode: " + DeltaMode);
				rtnString += (Environment.NewLine + "Device Mode: " + DeviceMode);
				rtnString += (Environment.NewLine + "Point & Click Mode: " + PointClickMode);
				rtnString += (Environment.NewLine + "AutoEqualizationEnabled: " + AutoEqualizationEnabled);
				rtnString += (Environment.NewLine + "Stabilisation: " + StabilisationFactor);
				rtnString += (Environment.NewLine + "MinTouchTime: " + MinTouchTime);
				rtnString += (Environment.NewLine + "MaxTouchTime: " + MaxTouchTime);
				rtnString += (Environment.NewLine + "Averaging Level: " + AveragingLevel);
				rtnString += (Environment.NewLine + "FrameAveragingSamples: " + FrameAveragingSamples);
				rtnString += (Environment.NewLine + "FrameAveragingState: " + FrameAveragingState);
				rtnString += (Environment.NewLine + "NoiseFilterMask: " + NoiseFilterMask);
				rtnString += (Environment.NewLine + "Resolution: " + Resolution.Width + ", " + Resolution.Height);
				return rtnString;
			}
		}

		/// <summary>
		/// Also mirrored into zxy100VersionData and the base wire-count fields when parsed.
		/// </summary>
		public class VersionsReport
		{
			public float Hardware { get; set; }
			public float Firmware { get; set; }
			public float Bootloader { get; set; }
			public ControllerCommsType CommsType { get; set; }
			public byte NumberOfWiresX { get; set; }
			public byte NumberOfWiresY { get; set; }
			public string UniqueProcessorID { get; set; }

			/// <summary>
			/// Values are cast from a raw byte without checking, so bytes other than 1 and 2 pass
			/// through as unnamed values.
			/// </summary>
			public enum ControllerCommsType
			{
				SERIAL = 1,
				USB
			}
		}

		/// <summary>
		/// Cast from a raw byte without checking. Values start at 1, so 0 has no name.
		/// </summary>
		public enum FlexPosition
		{
			LEFT = 1,
			TOP,
			RIGHT,
			BOTTOM
		}

		/// <summary>
		/// Ids 0 to 33, with NUM_STATUS_VALUES equal to 34. This class queries 0, 1 and 29.
		/// </summary>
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
