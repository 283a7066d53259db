namespace WelleRel
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using Bratetor.SolriTro;
    
    /// <summary>
    /// Describes an object which writes a Save Configuration (*.zys) file.
    /// </summary>
    public class SaveConfigurationFile : ConfigurationFile
    {
        private string filename = "";                       // save configuration filename which is eventually written to, assuming no Aborts.
        private string temp_filename = "";                  // a temporary filename to have the Save Configuration progress written to, in case of Aborts.
        private StreamWriter sw;                            // a stream object which is associated with the temp_filename.
        private String headerString = "";                   // a header String which gets added to the Save Configuration File (useful if someone were to open one for investigation).
        private String dateString = "";                     // a dated String which is presented in the Save Configuration File (useful if someone were to debug or support it).
        private String hwVersion = "";                      // a string describing the Hardware Version string.
        private TouchController touchController;            // a reference to the TouchController, which is required in order to access data from the Touch Controller haredware. 
        private int progressPercent = 100;                  // A number between 1 and 100 which describes the percentage value of the overall progress of Saving the Configuration data.
        private int progressFetchesCompleted = 0;           // A if this is merely the number of times a Get or a similar operation has been called.
        private int progressFetchesRequired = 1;            // Describes the amount of Get or similar operations have to be completed, in order to feel that the operation of Saving the Configuration is 100% complete.
        private bool bAbort = false;                        // a basic boolean value, which, when true, helps to abort the Save Configuration operation.
        private int zxy100NumConfigParamIds = 0;            // how many Config Ids are located on the Touch Controller? - for ZXY100 only.
        private int zxy100NumStatusIds = 0;                 // how many Status Ids are located on the Touch Controller? - for ZXY100 only.
        private int scwInterlacer;                          // an interlacer number used for assisting the smoothness of the application itself.

        /// <summary>
        /// Instantiate a SaveConfigurationFile object, which is responsible for reading the Touch Controller's data and attributes, and subsequently save them in a file using the '*.zys' extension. These files can then be loaded again in future, or they can be sent to the manufacturer for inspection in the event of any unforeseen issues which may arise during the development of an application.
        /// </summary>
        /// <param name="_newTouchController"></param>A reference to touch Controller object. This is required in order to poll the Touch Controller hardware for it's configuration attributes.
        public SaveConfigurationFile(ref TouchController _newTouchController)
        {
            // create a date and time string
            DateTime _date = DateTime.Now;

            // create a date string for the ASCII file
            dateString = "# Date " + _date.ToString("dd/MM/yyyy") + " (" + _date.DayOfWeek + ")";
            dateString += "\r\n" + "# Time " + _date.ToString("HH:mm:ss");

            // create a filename string
            filename = "";

            string _year, _month, _day, _hour, _minute, _second;
            _year = _date.Year.ToString("D4");
            _month = _date.Month.ToString("D2");
            _day = _date.Day.ToString("D2");
            _hour = _date.Hour.ToString("D2");
            _minute = _date.Minute.ToString("D2");
            _second = _date.Second.ToString("D2");

            filename = _newTouchController.touchControllerType.ToString();
            filename += "__" + _year;
            filename += "_" + _month;
            filename += "_" + _day;
            filename += "-" + _hour;
            filename += "_" + _minute;
            filename += "_" + _second;
            filename += ".zys";
            ElroNia.tsLog(LogLevel.NORMAL, "SCF-filename=" + filename);

            headerString = "# This information collected by SelsaRex (" + BuildData_SelsaRex.InLineVersion() + ")";
            touchController = _newTouchController;
        }

        /// <summary>
        /// A Get-only function which simply returns the Save Configuration filename.
        /// </summary>
        /// <returns>A filename string</returns>
        public string getFilename()
        {
            return filename;
        }

        /// <summary>
        /// A Set-only function which sets the Save Configuration filename. The filename can incorporate a drive letter and directory structure.
        /// </summary>
        /// <param name="_fileName">A filename string. Alternatively, it can be a directory string for selected the specified directory (where the file will be writte to when ).</param>
        /// <returns>returns true on success.</returns>
        public bool setFilename(String _fileName)
        {
            bool bRet = false;

            if (_fileName != "")
            {
                if (Directory.Exists(_fileName)) // if their filename is actually just a directory + path
                {
                    this.filename =  _fileName + Path.DirectorySeparatorChar + filename;
                    this.temp_filename = _fileName + Path.DirectorySeparatorChar + "tmp_" + filename;
                }
                else
                {
                    this.filename = _fileName;
                    this.temp_filename = generateTempFileDirectory(_fileName);
                }
            }
            else
            {
                this.temp_filename = "tmp_" + filename;
            }

            if (filename.EndsWith(".zys", StringComparison.CurrentCultureIgnoreCase) == false)
            {
                Console.WriteLine("Appending extension '.zys' to filename");
                filename += ".zys";
            }

            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(temp_filename, FileMode.OpenOrCreate, FileAccess.Write);
                // file opened ok!
                bRet = true;
            }
            catch (Exception)
            {
                // Unable to open file - break out now!
                bRet = false;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Returns a numeric value representing the progress of the Save Configuration operation.
        ///  
        /// In this context: '100' represents a 100% value, which means the associated operation has been completed
        /// 
        /// Likewise: '0' represents a 0% value, which means the associated operation has not progressed
        /// 
        /// Other values between 0 and 100 represent the intermediate progress percentage which should be reflected to the User. For example: '50' means the associated operation has only managed to progress by 50%.
        /// </summary>
        /// <returns></returns>An integer in the range 0 to 100, which describes the progress of the save operation.
        public int GetProgress()
        {
            return progressPercent;
        }

        /// <summary>
        /// Return the number of fetches (Get operations)  which have been completed, which one can use to describe how many of the Get operations have been carried out, without a 0 to 100 range needing to be derived (which may not be required for what ever purpose is intended).
        /// </summary>
        /// <returns></returns>An integer value. Should also match with what <c>GetNumFetchesRequired()</c> returns at the End of the Save Configuration process.
        public int GetNumFetchesCompleted()
        {
            return progressFetchesCompleted;
        }

        /// <summary>
        /// Return the number of fetches (Get operations) which will eventually be completed, once the Save Configuration has run its course to its conclusion. This can be used to describe how many Get operations have to be completed, without a 0 to 100 range needing to be attributed to it (which may not be required for what ever purpose is intended).
        /// </summary>
        /// <returns></returns>An integer value. This number should match with the number which <c>GetNumFetchesCompleted()</c> returns once the Save Configuration has completed.
        public int GetNumFetchesRequired()
        {
            return progressFetchesRequired;
        }

        /// <summary>
        /// Call to abort the Save Configuration operation. Note: typically this will only take effect within the Saving Configuration Worker thread.
        /// </summary>
        public void abortSaveConfiguration()
        {
            bAbort = true;
        }

        /// <summary>
        /// Call to begin the Save Configuration operation, on a separate Thread.
        /// </summary>
        public void saveConfiguration()
        {
            this.bAbort = false;
            this.progressPercent = 0;

            Thread saveConfigurationThread = new Thread(this.saveConfiguration_Worker);
            saveConfigurationThread.Name = "saveConfiguration_Thread";
            saveConfigurationThread.Start();
        }

        /// <summary>
        /// Generate a temporary file for a described directory, by prex-fixing a 'tmp_' string to the filename within the directory string.
        /// </summary>
        /// <param name="_directory"></param><directory + filename string.
        /// <returns></returns><The directory + filename of the temporary file that will be used to accept the progress of the Save Configuration operation.
        private string generateTempFileDirectory(String _directory)
        {
            string[] sArray = _directory.Split('\\', '/');
            int listElements = sArray.Length;

            string currentFilename = sArray[listElements - 1];
            string newFilename = "tmp_" + currentFilename;

            return _directory.Substring(0, _directory.Length - currentFilename.Length) + newFilename;
        }

        /// <summary>
        /// Writes the specified string to the Temp File.
        /// </summary>
        /// <param name="_string"></param><The string to append to the Temp File.
        private void writeToConfigFile(String _string)
        {
            base.updateCRC(_string);
            sw.WriteLine(_string);
        }

        /// <summary>
        /// Writes a comment to the Temp File. Used in the Save Configuration operation.
        /// </summary>
        /// <param name="_comment"></param><The comment to append to the Temp File.
        private void writeCommentToConfigFile(String _comment)
        {
            sw.WriteLine(_comment);
        }

        /// <summary>
        /// Updates the current progress of the Save Configuration process, by calculyating the percentage which describes how far the Save Configuration operation has progressed, as a percentage value between 0 and 100.
        /// </summary>
        private void updateProgress()
        {
            progressFetchesCompleted++;
            if (progressPercent < 100)
            {
                float temp = 0;
                temp = progressFetchesCompleted;
                temp /= progressFetchesRequired;
                temp *= 100;
                progressPercent = (int)temp;

                if (progressPercent >= 100)
                {
                    progressPercent = 99;
                }

            }
			
			if (bAbort)
			{
				progressPercent = 100;
			}
        }

        /// <summary>
        /// Returns the MAC address of the network card on the local PC.
        /// </summary>
        /// <returns></returns>a MAC address string.
        private String GetMacAddress()
        {
            return System.Net.NetworkInformation.NetworkInterface
                   .GetAllNetworkInterfaces()
                   .Where(nic => nic.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                   .Select(nic => nic.GetPhysicalAddress().ToString())
                   .FirstOrDefault();
        }

        /// <summary>
        /// Returns the value of the specified Status Id, or zero when the Touch Controller does not answer.
        /// </summary>
        private int GetStatusValueOrZero(byte _id)
        {
            TouchController.StatusValue _statusValue = touchController.GetStatusValue(_id);
            if (_statusValue == null)
            {
                ElroNia.tsLog(LogLevel.NORMAL, "SCW-WARNING-no answer for Status Id " + _id);
                return 0;
            }
            return _statusValue.Value;
        }
        /// <summary>
        /// Returns a string describing how long the PC has been running for, in days, hours, minutes and seconds.
        /// </summary>
        /// <returns></returns>A string describing the system up time.
        private string GetUpTimeString()
        {
            string _uptimeString = "??? days, ??h:??m:??s";
            
            try
            {
                string category = "System";
                string counter = "System Up Time";
                if (System.Diagnostics.PerformanceCounterCategory.CounterExists(counter, category))
                {
                    using (var pc = new System.Diagnostics.PerformanceCounter(category, counter))
                    {
                        pc.NextValue(); // bug - always returns 0 first time.
                        var ts = TimeSpan.FromSeconds(pc.NextValue());
                        _uptimeString = string.Format("{0:D3} days, {1:D2}h:{2:D2}m:{3:D2}s", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                    }
                }
            }
            catch (Exception)
            {
                ElroNia.tsLog(LogLevel.NORMAL, "WARNING-Caught exception when trying to access 'System Up Time'");
            }

            return _uptimeString;
        }

        /// <summary>
        /// A worker funtion which 'trundles' through all available Commands (Getters) which the Touch Controller exposes, in order to accumulate the data of the entire Touch Controller, and store it in a file that can be reloaded in future.
        /// </summary>
        private void saveConfiguration_Worker()
        {
            ElroNia.tsLog(LogLevel.NORMAL, "SCW-START");

            bool bSaveCode = true;
            try
            {
                sw = new StreamWriter(temp_filename);
            }
            catch (IOException ex)
            {
                ElroNia.tsLog(LogLevel.NORMAL, "SCW-ERROR-Unable to access file '" + filename + "', e=" + ex.ToString());
                return;
            }
            
            // activate the autoflush
            sw.AutoFlush = true;

            crcByteCounter = 0;
            writeCommentToConfigFile(headerString);
            writeCommentToConfigFile(dateString);

            // Display Operating System information and versions
            string OperatingSystemString = "";
            if (OSInfo.Name != "") 
                OperatingSystemString = OperatingSystemString + OSInfo.Name; 
            if (OSInfo.Edition != "") 
                OperatingSystemString = OperatingSystemString + " " + OSInfo.Edition; 
            if (OSInfo.Bits != "") 
                OperatingSystemString = OperatingSystemString + " " + OSInfo.Bits; 
            if (OSInfo.ServicePack != "") 
                OperatingSystemString = OperatingSystemString + " " + OSInfo.ServicePack; 
            if (OSInfo.Version != null) 
                OperatingSystemString = OperatingSystemString + " (" + OSInfo.Version + ") ";

            writeCommentToConfigFile("# System Information");
            writeCommentToConfigFile("#\tOS Name and Version: " + OperatingSystemString);
            writeCommentToConfigFile("#\tMachineName:         " + Environment.MachineName);
            writeCommentToConfigFile("#\tMAC address:         " + GetMacAddress());
            writeCommentToConfigFile("#\tSystem UpTime:       " + GetUpTimeString());


            // bitset check ALL the FW IDs and register their feature support in the flags. Formally, base_register_all_fw_ids()
            touchController.clearBaseFirmwareRelease();
            touchController.manageBaseFirmwareRelease();

            // check the numbers of Public and Private Config Params
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                zxy100NumConfigParamIds = ((ZXY100)touchController).GetNumConfigParamIds();
                zxy100NumStatusIds = ((ZXY100)touchController).GetNumStatusIds();
            }

            int unsignedNumPublicConfigParams = 0;
            int unsignedNumPublicStatusValues = 0;
            int unsignedNumPrivateConfigParams = 0;
            int unsignedNumPrivateStatusValues = 0;
            int unsignedNumAsicsFitted = 0;

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    unsignedNumPublicConfigParams = zxy100NumConfigParamIds;
                    unsignedNumPrivateConfigParams = 0;
                    unsignedNumPublicStatusValues = zxy100NumStatusIds;
                    unsignedNumPrivateStatusValues = 0;
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    unsignedNumPublicConfigParams = GetStatusValueOrZero(1);
                    unsignedNumPrivateConfigParams = 0;
                    unsignedNumPublicStatusValues = GetStatusValueOrZero(0);
                    unsignedNumPrivateStatusValues = 0;
                    break;
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    unsignedNumPublicConfigParams = GetStatusValueOrZero(15);
                    unsignedNumPrivateConfigParams = GetStatusValueOrZero(236);
                    unsignedNumPublicStatusValues = GetStatusValueOrZero(16);
                    unsignedNumPrivateStatusValues = GetStatusValueOrZero(237);
                    break;
                case TouchController.TouchControllerType.ZXYBC1:
                    unsignedNumPublicConfigParams = GetStatusValueOrZero(0);
                    unsignedNumPrivateConfigParams = 0;
                    unsignedNumPublicStatusValues = GetStatusValueOrZero(1);
                    unsignedNumPrivateStatusValues = 0;
                    break;
            }

            // check the number of Public and Private Config/Status Params
            if (unsignedNumPublicConfigParams == 0)
            {
                unsignedNumPublicConfigParams = 255;
            }

            progressPercent = 0;
            progressFetchesCompleted = 0;
            progressFetchesRequired = 6 + unsignedNumPublicConfigParams + unsignedNumPrivateConfigParams + unsignedNumPublicStatusValues + unsignedNumPrivateStatusValues + unsignedNumAsicsFitted;

            ElroNia.tsLog(LogLevel.NORMAL, "SCW-numPublicConfigParams=" + unsignedNumPublicConfigParams);
            ElroNia.tsLog(LogLevel.NORMAL, "SCW-numPrivateConfigParams=" + unsignedNumPrivateConfigParams);
            ElroNia.tsLog(LogLevel.NORMAL, "SCW-numPublicStatusValues=" + unsignedNumPublicStatusValues);
            ElroNia.tsLog(LogLevel.NORMAL, "SCW-numPrivateStatusValues=" + unsignedNumPrivateStatusValues);
            
            for (VersionStringId _versionStringId = VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID; (int)_versionStringId < 6 && !bAbort; _versionStringId++)
            {
                int _versionIdNumber = (int)_versionStringId;
                String _versionIdString = touchController.GetVersionStringId(_versionStringId);

                if (_versionStringId == VersionStringId.HARDWARE_VERSION_STRING_ID)
                {
                    hwVersion = _versionIdString;
                }

                writeToConfigFile("VERSION " + _versionIdNumber.ToString("X2") + " " + _versionIdString);
                updateProgress();

                if (++scwInterlacer % 17 == 0)
                    System.Windows.Forms.Application.DoEvents();
            }
            
            // determine the number of ASICs fitted
			if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
			{
				unsignedNumAsicsFitted = touchController.zxy500.GetNumASICsFitted(hwVersion);
			}

			ElroNia.tsLog(LogLevel.NORMAL, "SCW-numASICsFitted=" + unsignedNumAsicsFitted);

			// recalculate the progress bar now we know the precise number of ASIC peripherals present
			progressFetchesRequired = 6 + unsignedNumPublicConfigParams + unsignedNumPrivateConfigParams + unsignedNumPublicStatusValues + unsignedNumPrivateStatusValues + (6 * unsignedNumAsicsFitted);

            if (bSaveCode)
            {
                for (int idx = 0; idx < unsignedNumPublicStatusValues && !bAbort; idx++)
                {
                    ElroNia.tsLog(LogLevel.NORMAL, "SCW-Get (public) Status Value, " + idx + "/" + unsignedNumPublicStatusValues);
                    TouchController.StatusValue _statusValue = touchController.GetStatusValue((byte)idx);

                    if (_statusValue == null)
                    {
                        ElroNia.tsLog(LogLevel.NORMAL, "\tSCW-ERROR: breaking out 1");
                        bSaveCode = false;
                        break;
                    }

                    writeToConfigFile("STATUS " + idx.ToString("X2") + " " + _statusValue.Value.ToString("X4"));
                    updateProgress();

                    if (++scwInterlacer % 17 == 0)
                        System.Windows.Forms.Application.DoEvents();
                }


                // check for private status parames
                if (bSaveCode == true)
                {


                    ushort unsignedNumOfZXY500XFaults = 0;
                    ushort unsignedNumOfZXY500YFaults = 0;

                    // display Private Status values
                    for (int idx = 0; idx < unsignedNumPrivateStatusValues && !bAbort; idx++)
                    {
                        ElroNia.tsLog(LogLevel.NORMAL, "SCW-Get (private) Status Value, " + idx + "/" + unsignedNumPrivateStatusValues);
                        TouchController.StatusValue _statusValue = touchController.GetStatusValue((byte)(256 - unsignedNumPrivateStatusValues + idx));

                        if (_statusValue == null)
                        {
                            ElroNia.tsLog(LogLevel.NORMAL, "\tSCW-ERROR: breaking out 2");
                            bSaveCode = false;
                            break;
                        }

                        if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150 ||
                            touchController.touchControllerType == TouchController.TouchControllerType.ZXY200 ||
                            touchController.touchControllerType == TouchController.TouchControllerType.ZXY300 ||
                            touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                        {
                            if (_statusValue.Id == 208)
                            {
                                unsignedNumOfZXY500XFaults = _statusValue.Value;
                            }
                            else if (_statusValue.Id == 209)
                            {
                                unsignedNumOfZXY500YFaults = _statusValue.Value;
                            }
                        }

                        string _multiString = _statusValue.Value.ToString("X4");

                        if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY150
                            || touchController.touchControllerType == TouchController.TouchControllerType.ZXY200
                            || touchController.touchControllerType == TouchController.TouchControllerType.ZXY300
                            || touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                        {
                            if (_statusValue.Id == 210)
                            {
                                for (int fault_counter = 1; fault_counter < unsignedNumOfZXY500XFaults; fault_counter++)
                                {
                                    _statusValue = touchController.GetStatusValue(210);
                                    if (_statusValue == null)
                                    {
                                        bSaveCode = false;
                                        break;
                                    }
                                    _multiString += ", " + _statusValue.Value.ToString("X4");
                                }
                            }
                            else if (_statusValue.Id == 211)
                            {
                                for (int fault_counter = 1; fault_counter < unsignedNumOfZXY500YFaults; fault_counter++)
                                {
                                    _statusValue = touchController.GetStatusValue(211);
                                    if (_statusValue == null)
                                    {
                                        bSaveCode = false;
                                        break;
                                    }
                                    _multiString += ", " + _statusValue.Value.ToString("X4");
                                }
                            }
                        }


                        writeToConfigFile("STATUS " + (256 - unsignedNumPrivateStatusValues + idx).ToString("X2") + " " + _multiString);
                        updateProgress();

                        if (++scwInterlacer % 17 == 0)
                            System.Windows.Forms.Application.DoEvents();
                    }
                }
            }

            if (bSaveCode == true)
            {
			    for (byte a_counter = 0; a_counter < unsignedNumAsicsFitted; a_counter++)
			    {
                    string[] temp_state0 = touchController.zxy500.GetASICState(a_counter, 0);
                    string[] temp_state1 = touchController.zxy500.GetASICState(a_counter, 1);

                    int _32BitCount = Math.Min(temp_state0.Length, temp_state1.Length);

                    writeToConfigFile(String.Format("#ARVAL CR Reg"));
                    for (int _32BitIndex = 0; _32BitIndex < _32BitCount; _32BitIndex++)
                    {
                        writeToConfigFile(String.Format("#ARVAL {0:X1}{1:X1} {2}", a_counter, _32BitIndex, temp_state0[_32BitIndex]));
                        updateProgress();
                    }
			    }
            }


			bool zxy100xpTempFwUsedWhenSavingConfiguration = false;
			if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100 && touchController.versionStringIds.appFw.StartsWith("563."))
			{
				zxy100xpTempFwUsedWhenSavingConfiguration = true;
				progressFetchesRequired = progressFetchesRequired + 2 * touchController.NumberOfWiresX + 2 * touchController.NumberOfWiresY;
			}			

            // display Public Config Params
            if (bSaveCode == true)
            {
                for (int idx = 0; idx < unsignedNumPublicConfigParams && !bAbort; idx++)
                {
                    ElroNia.tsLog(LogLevel.NORMAL, "SCW-Get (public) Config Param, " + idx + "/" + unsignedNumPublicConfigParams);
                    TouchController.ConfigParam _configParam = touchController.GetConfigParam((byte)idx);

                    if (_configParam == null)
                    {
                        ElroNia.tsLog(LogLevel.NORMAL, "\tSCW-ERROR: breaking out 3");
                        bSaveCode = false;
                        break;
                    }

					if (zxy100xpTempFwUsedWhenSavingConfiguration)
					{
						if (idx == 61 || idx == 62)
						{
							List<byte> exceptionIds = new List<byte>();
							exceptionIds.Add(2);
							exceptionIds.Add(3);

							// write out the 'Select X-Axis wire' and 'Select Y-Axis wire' command, followed by its value of 1
							if (idx == 61)
							{
								writeToConfigFile("CONFIG 3D 0000");
								writeToConfigFile("CONFIG 3E 0000");
							}

							byte[] dualParamIdList = { 61, 62 };

							for (int XandYconfigID = 0; XandYconfigID < dualParamIdList.Length; XandYconfigID++)
							{
								byte commandIdValue = dualParamIdList[XandYconfigID];
								string axisPrefix = "X";
								int numWires = touchController.NumberOfWiresX;

								if (commandIdValue == 62)
								{
									axisPrefix = "Y";
									numWires = touchController.NumberOfWiresY;
								}


								// if it is 'Select X-Axis wire' or 'Select Y-Axis wire'
								if (idx == commandIdValue)
								{
									// assign its value, temporarily, to zero, or the wire lower and upper thresholds can become stuck
									touchController.SetConfigParam(61, 0);
									Thread.Sleep(30);
									touchController.SetConfigParam(62, 0);
									Thread.Sleep(30);

									writeCommentToConfigFile("# " + axisPrefix + "-axis Adjustable Wire Thresholds");
									for (ushort selectedWireCounter = 0; selectedWireCounter < numWires; selectedWireCounter++)
									{
										ushort selectedWire1Based = (ushort)(selectedWireCounter + 1);

										touchController.SetConfigParam(commandIdValue, selectedWire1Based);
										Thread.Sleep(30);
										writeToConfigFile("CONFIG " + commandIdValue.ToString("X2") + " " + selectedWire1Based.ToString("X4"));

										// fetch the 'Set Lower Threshold' and 'Set Upper Threshold' for the newly selected wire
										foreach (byte exceptionId in exceptionIds)
										{
											_configParam = touchController.GetConfigParam(exceptionId);
											if (_configParam == null)
											{
												ElroNia.tsLog(LogLevel.NORMAL, "\tSCW-ERROR: breaking out 3.5");
												break;
											}

											string temp = "";
											// write some ASCII to indicate that the next index to follow is related to the conversion of these exception ids into XY wire lower/upper thresholds
											temp = "CONFIG " + exceptionId.ToString("X2") + " " + _configParam.Value.ToString("X4") + " # Set ";

											switch (exceptionId)
											{
												case 2:
													temp += "Lower";
													break;
												case 3:
													temp += "Upper";
													break;
											}

											// finalize an ASCII string which can be written to the file
											temp += " Threshold for Wire " + axisPrefix + (selectedWireCounter+1);

											writeToConfigFile(temp);

											updateProgress();
											if (++scwInterlacer % 17 == 0)
												System.Windows.Forms.Application.DoEvents();
										}
									}
								}
							}

							// restore these values to zero, to reflect their true position on the ZXY100xp
							touchController.SetConfigParam(61, 0);
							Thread.Sleep(30);
							touchController.SetConfigParam(62, 0);
							Thread.Sleep(30);

							// eitherhow, continue onto the next configuration parameter
							updateProgress();
							if (++scwInterlacer % 17 == 0)
								System.Windows.Forms.Application.DoEvents();
							continue;
						}
					}

					writeToConfigFile("CONFIG " + idx.ToString("X2") + " " + _configParam.Value.ToString("X4"));

                    updateProgress();
                    if (++scwInterlacer % 17 == 0)
                        System.Windows.Forms.Application.DoEvents();
                }
            }



            // display Private Config Params
            if (bSaveCode == true)
            {
                for (int idx = 0; idx < unsignedNumPrivateConfigParams && !bAbort; idx++)
                {
                    ElroNia.tsLog(LogLevel.NORMAL, "SCW-Get (private) Config Param, " + idx + "/" + unsignedNumPrivateConfigParams);
                    TouchController.ConfigParam _configParam = touchController.GetConfigParam((byte)(256 - unsignedNumPrivateConfigParams + idx));

                    if (_configParam == null)
                    {
                        ElroNia.tsLog(LogLevel.NORMAL, "\tSCW-ERROR: breaking out 4");
                        bSaveCode = false;
                        break;
                    }

                    writeToConfigFile("CONFIG " + (256 - unsignedNumPrivateConfigParams + idx).ToString("X2") + " " + _configParam.Value.ToString("X4"));

                    updateProgress();
                    if (++scwInterlacer % 17 == 0)
                        System.Windows.Forms.Application.DoEvents();
                }
            }

            writeCommentToConfigFile("");
            writeCommentToConfigFile("# Validation " + computeCRC().ToString("X4"));

            progressPercent = 100;
            System.Windows.Forms.Application.DoEvents();

            // dispose
            sw.Close();
            sw.Dispose();

            if (bAbort == false && bSaveCode)
            {

                if (File.Exists(filename))
                {
                    // delete the file and then move tmp_ to filename  
                    File.Delete(filename);
                }

                // Copy the file.  
                File.Copy(temp_filename, filename);

                // Delete the old file.  
                File.Delete(temp_filename);

            }
            else
            {
                // resulted in an ABORT - so delete temp_filename
                File.Delete(temp_filename);
            }

            ElroNia.tsLog(LogLevel.NORMAL, "SCW-END");
        }
    }
}
