using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bratetor.SolriTro;

namespace WelleRel
{
    class LoadConfigurationFile : ConfigurationFile
    {
        public enum LoadState
        {
            GUI,
            GUI_SILENT,
            CLI,
            CLI_SILENT
        };

        public const int LOAD_FAILED = 0xFF;
        public bool LoadFailed;
        public bool loadCancelled;

        private struct ConfigParamResult
        {
            //set true if a config param is invalid to the current running software
            public bool skipConfigParam;
            //result of the config param from the controller
            public bool result;
        }

        private string filename = "";
        private string hwNameFromFile = "";
        private LoadState loadApplicationState;

        StreamReader streamReader;

        private TouchController touchController;

        private bool parseErrorsFound = false;

        private ushort receivedCRC = 0;
        private bool haveReceivedCRC = false;

        //zxy100 variables to hold the threshold wire indexes and sent values whilst we validate thresholds between upper and lower wires
        //thanks to 2 threshold wires, we can also support 4 different threshold values
        //NOTE: these are declared outside of LoadConfigurationFile_Worker()
        //incase we need to retry the converted values because of a pulse/spad radio convert
        private byte zxy100_NewThreshold_Lower = 0;
        private byte zxy100_NewThreshold_Upper = 0;
        private byte zxy100_NewAdjustableWireThreshold_Lower = 0;
        private byte zxy100_NewAdjustableWireThreshold_Upper = 0;
        //same as ZXY100, however there is no need to validate between upper/lower wires - we just double check here
        private byte zxy110_NewThreshold_Lower = 0;
        private byte zxy110_NewThreshold_Upper = 0;

        //used to help us check which wire type index we are on, low, upper, adjustable
        private int adjustableWireIndex = 0;

        private string currentTask = "Loading Configuration...";
        private bool bAbortLoadConfiguration = false;

        private int progress = 0;
        private int paramCount = 0;
        private int totalParams = 0;

        private byte loadFailedIndex = 0;
        private ushort loadFailedValue = 0;

        Dictionary<byte, ushort> BackupConfigParams;

        public LoadConfigurationFile(string _newFilename, ref TouchController _newTouchController)
        {
            filename = _newFilename;

            ElroNia.tsLog(1,"LCF-filename="+filename);
            touchController = _newTouchController;

            ElroNia.tsLog(1,"LCF-touchController.DisableFlashWrite_isSupported="+touchController.DisableFlashWrite_isSupported.ToString());
        }

        public String fileChecks ()
        {
            bool finished = false;
            int check = 0;

            string returnError = "";

            while (!finished)
            {
                switch (check)
                {
                    case 0:
                        if (GetTotalParams() == 0)
                        {
                            finished = true;
                        }
                        else
                            check++;
                        break;
                    case 1:
                        if (GetParseErrorsFound())
                        {
                            returnError = "File parse failed.";
                            finished = true;
                        }
                        else
                            check++;

                        break;
                    case 2:
                        if (GetHaveReceivedCRC() == false)
                            check++;
                        else
                        {
                            if (OnCRCCheckFailed() == true)
                            {
                                returnError = "Validation check failed.";
                                finished = true;
                            }
                            else
                                check++;
                        }
                        break;
                    case 3:
                        if (CheckDeviceMatchesFile())
                            check++;
                        else
                        {
                            returnError = "Configuration file does not match the touchscreen controller type";
                            finished = true;
                        }
                        break;
                    default:
                        finished = true;
                        break;
                }
            }

            return returnError;
        }

        public void readFile()
        {
            streamReader = new System.IO.StreamReader(filename);
            crcByteCounter = 0; //RESET this now to allow CRC checking
            receivedCRC = 0x00;
            haveReceivedCRC = false;

            parseErrorsFound = false;

            paramCount = 0;
            totalParams = 0;

            try
            {
                while (streamReader.EndOfStream == false)
                {
                    PreprocessConfigParamFromFile();
                }

                totalParams = paramCount;
                paramCount = 0;
            }
            finally
            {
                streamReader.Close();
                streamReader.Dispose();
            }
        }

        public void CancelLoadConfiguration()
        {
            this.loadCancelled = true;
        }

        public int GetProgress()
        {
            return this.progress;
        }

        public int GetParamCount()
        {
            return paramCount;
        }

        public int GetTotalParams()
        {
            return totalParams;
        }

        public string GetCurrentTask()
        {
            return this.currentTask;
        }

        public byte GetLoadFailedIndex()
        {
            return loadFailedIndex;
        }

        public ushort GetLoadFailedValue()
        {
            return loadFailedValue;
        }

        bool GetParseErrorsFound()
        {
            return parseErrorsFound;
        }

        bool GetHaveReceivedCRC()
        {
            return haveReceivedCRC;
        }

        //entry point for the class
        public void LoadConfiguration(LoadState _loadState)
        {
            bAbortLoadConfiguration = false;
            loadApplicationState = _loadState;

            Thread LoadConfigurationThread = new Thread(new ThreadStart(LoadConfiguration_Worker));
            LoadConfigurationThread.Name = "loadConfiguration_Thread";
            LoadConfigurationThread.Start();
        }

        private void LoadConfiguration_Worker()
        {
            ElroNia.tsLog(1, "LCW-START");

            //make sure we have data
            if (totalParams == 0)
                return;
            //clear the version now and we depend upon receiving the base firmware version 
            //first if the controller supports it! - know that response is a success
            touchController.clearBaseFirmwareRelease();
            //reset the expected commands now that GetConfigParam(253) HAS to be supported as we start loadConfigWorker
            touchController.manageBaseFirmwareRelease();

            //disable auto flash write on supported firmware devices before running a huge load
            touchController.DisableFlashWrite();

            streamReader = new System.IO.StreamReader(filename);
            progress = 0;

            //0.2.172 - FORCE INITIAL SLEEP TO ALLOW DEVICE TO UPDATE
            //need this for a fast auto load from CLI, GUI would only occur with user interation, and the probability of this existing between a device re-connect
            System.Threading.Thread.Sleep(1000);

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {

                //get the Threshold wires for use during the Load, as we need to find our lower/upper threshold wires first
                touchController.zxy100.GetBasicSettingsReport();
                zxy100_NewThreshold_Lower = touchController.zxy100.basicSettingsReport.LowerThreshold;
                zxy100_NewThreshold_Upper = touchController.zxy100.basicSettingsReport.UpperThreshold;
            }
            else if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                zxy110_NewThreshold_Lower = (byte)touchController.GetConfigParam(3).Value;
                zxy110_NewThreshold_Upper = (byte)touchController.GetConfigParam(4).Value;
            }

            //Array of backup config info
            BackupConfigParams = new Dictionary<byte, ushort>();

            BackupConfigParams.Clear();

            while ((streamReader.EndOfStream == false) && (bAbortLoadConfiguration == false) && (LoadFailed == false)
                && (loadCancelled == false))
            {
                if (SetConfigParamFromFile())
                {
                    progress = (paramCount * 99) / totalParams;
                }
                else
                {
                    ElroNia.tsLog(0, "ERROR: Load Configuration '" + filename + "' Config Parameter Index (" + loadFailedIndex.ToString("X2") + ") could not be set to Value (" + loadFailedValue.ToString("X2") + ")");
                }
            }

            streamReader.Close();
            streamReader.Dispose();

            //this is the end of the routine, and we know SensorSetting_Threshold_Lower/Upper have already been set on this devices to what is requested by the file
            //however, we need to change them now track the threshold wires that have just been set on ZXY100 type devices
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {

                if (touchController.zxy100.SetTouchThresholds(zxy100_NewThreshold_Lower, zxy100_NewThreshold_Upper) == false)
                    LoadFailed = true;
            }
            else if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                //re-validate the requested threshold change, compared to the current device
                //upper must always be greater than lower
                if (zxy110_NewThreshold_Upper > zxy110_NewThreshold_Lower)
                {
                    if (zxy110_NewThreshold_Lower > touchController.GetConfigParam(4).Value)
                    {
                        //new lower is above the current upper, so move upper out of the way first
                        bool upperResult = touchController.SetConfigParam(4, zxy110_NewThreshold_Upper);
                        bool lowerResult = touchController.SetConfigParam(3, zxy110_NewThreshold_Lower);
                        if ((upperResult == false) || (lowerResult == false))
                            LoadFailed = true;
                    }
                    else
                    {
                        //move lower first as it is less than upper
                        bool lowerResult = touchController.SetConfigParam(3, zxy110_NewThreshold_Lower);
                        bool upperResult = touchController.SetConfigParam(4, zxy110_NewThreshold_Upper);
                        if ((upperResult == false) || (lowerResult == false))
                            LoadFailed = true;
                    }
                }
                else
                {
                    LoadFailed = true;
                }
            }

            if ((bAbortLoadConfiguration) || (LoadFailed))
            {
                OnLoadFailed();
            }

            if (loadCancelled)
            {
                OnLoadCancelled();
            }

            touchController.ForceFlashWrite();

            if (LoadFailed)
            {
                currentTask = "Load Failed!";
                this.progress = LOAD_FAILED;
            }
            else
            {
                currentTask = "Load Complete!";
                this.progress = 100;
            }

            ElroNia.tsLog(1, "LCW-END");

            BackupConfigParams.Clear();
        }

        void OnLoadFailed()
        {
            DialogResult dr = DialogResult.None;

            if (loadApplicationState == LoadState.GUI)
            {
                dr = MessageBox.Show("An error occured while loading the file, the file may be invalid or corrupt. Would you like to restore your original settings?",
                    "Load Configuration Aborted!", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }

            if (dr == DialogResult.Yes)
            {
                currentTask = "Restoring Settings...";

                if (OnRestoreBackup() == true)
                    currentTask = "Settings Restored Successfully!";
                else
                {
                    if (loadApplicationState == LoadState.GUI)
                    {
                        MessageBox.Show("Restoring settings failed!", "An Unexpected Error Occured!",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        void OnLoadCancelled()
        {
            this.currentTask = "Cancelling...";
            if (OnRestoreBackup() == true)
                currentTask = "Load Cancelled!";
            else
            {
                if (loadApplicationState == LoadState.GUI)
                {
                    MessageBox.Show("Failed to restore the original settings to the controller!", "An Unexpected Error Occured!",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        bool OnRestoreBackup()
        {
            bool donePopulateOnLoadCancelled = false;
            int i = 0;
            adjustableWireIndex = 0;

            foreach (byte Id in BackupConfigParams.Keys)
            {
                if (SetConfigParamFromBackup(Id, BackupConfigParams[Id]))
                    progress = (i * 99) / (BackupConfigParams.Keys.Count);
                else
                {
                    ElroNia.tsLog(0, "ERROR: Restoring Configuration '" +
                        filename + "' Config Parameter Index (" + loadFailedIndex.ToString("X2") + ") could not be set to Value (" +
                        loadFailedValue.ToString("X2") + ")");
                    return false;
                }
                i++;
            }

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
            {
                if (touchController.zxy100.SetTouchThresholds(zxy100_NewThreshold_Lower, zxy100_NewThreshold_Upper) == false)
                    return false;
            }
            else if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY110)
            {
                bool upperResult;
                bool lowerResult;
                if (zxy110_NewThreshold_Lower > touchController.GetConfigParam(4).Value)
                {
                    upperResult = touchController.SetConfigParam(4, zxy110_NewThreshold_Upper);
                    lowerResult = touchController.SetConfigParam(3, zxy110_NewThreshold_Lower);
                }
                else
                {
                    lowerResult = touchController.SetConfigParam(3, zxy110_NewThreshold_Lower);
                    upperResult = touchController.SetConfigParam(4, zxy110_NewThreshold_Upper);
                }
                if ((upperResult == false) || (lowerResult == false))
                    return false;
            }

            donePopulateOnLoadCancelled = true;

            progress = 100;

            return donePopulateOnLoadCancelled;
        }

        bool CheckDeviceMatchesFile()
        {
            string controllerType = touchController.touchControllerType.ToString();
            string tempController = "";

            switch (touchController.commsPort.commsPortType)
            {
                case CommsPort.CommsPortType.USB:
                    tempController = "U";
                    break;
                case CommsPort.CommsPortType.SERIAL:
                    tempController = "S";
                    break;
                default:
                    tempController = "X";
                    break;
            }

            if (touchController.commsPort.isElvezaHidEtsDevice() == true)
            {
                tempController = "S";
            }
            //ZXY500 is USB only still
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                tempController = "U";
            }

            if (hwNameFromFile.Contains(controllerType + "-" + tempController + "-OFF-"))
                return true;
            else
                return false;
        }

        bool OnCRCCheckFailed()
        {
            bool errors = true;

            if (receivedCRC == computeCRC())
                errors = false;

            return errors;
        }

        private void PreprocessConfigParamFromFile()
        {
            //pre processing of the file, used to prepare for total number of params
            //len of file, crc, and alert interested consumers of config file update

            bool goodCommand = false;

            string str = streamReader.ReadLine();

            string[] words = str.Split(new Char[0], StringSplitOptions.RemoveEmptyEntries);

            //check for first item to VERSION
            if ((words.Length >= 3) && ((words[0] == "VERSIONS") || (words[0] == "VERSION")))
            {
                updateCRC(str);

                if (words[1] == "02")
                {
                    hwNameFromFile = words[2];
                }

                goodCommand = true;
            }
            
            //check for first item to CONFIG
            if ((words.Length >= 3) && (words[0] == "CONFIG"))
            {
                Convert.ToByte(words[1], 16);
                Convert.ToUInt16(words[2], 16);

                paramCount++;

                updateCRC(str);

                goodCommand = true;
                
            }

            //check for first item, could make provsion for returning STATUS during load operation
            if (((words.Length >= 3) && (words[0] == "STATUS")) || ((words.Length >= 3) && (words[0] == "#ARVAL")))
            {
                updateCRC(str);

                goodCommand = true;
            }

            if ((words.Length >= 3) && (words[0] == "#") && (words[1] == "Validation"))
            {
                receivedCRC = Convert.ToUInt16(words[2], 16);

                haveReceivedCRC = true;
            }

            if ((words.Length >= 1) && (words[0] == "#"))
            {
                //if we found # as the first character then we assume the comment has already been dealt with - added expected "#" for base_firmware
                goodCommand = true;
            }

            //reject lines we don't understand
            if (words.Length != 0)
            {
                if (goodCommand == false)
                {
                    parseErrorsFound = true;
                }
            }
            
        }

        private bool SetConfigParamFromFile()
        {
            ConfigParamResult currentResult = new ConfigParamResult();
            currentResult.result = true;
            currentResult.skipConfigParam = false;

            string str = streamReader.ReadLine();

            str.TrimStart();
            str.ToUpper();

            string[] words = str.Split(new Char[0], StringSplitOptions.RemoveEmptyEntries);

            byte i = 0;
            ushort val = 0x00;

            if (words.Length >= 3)
            {
                if (words[0] == "CONFIG")
                {
                    i = Convert.ToByte(words[1], 16);
                    val = Convert.ToUInt16(words[2], 16);

                    //Backup the existing settings
                    if (BackupConfigParams.ContainsKey(i) == false)
                        BackupConfigParams.Add(i, touchController.GetConfigParam(i).Value);

                    switch (touchController.touchControllerType)
                    {
                        case TouchController.TouchControllerType.ZXY100:
                            currentResult = OnSet_ZXY100_ConfigValue(i, val, currentResult);
                            break;
                        case TouchController.TouchControllerType.ZXY110:
                            currentResult = OnSet_ZXY110_ConfigValue(i, val, currentResult);
                            break;
                        case TouchController.TouchControllerType.ZXY150:
                            currentResult = OnSet_ZXY150_ConfigValue(i, val, currentResult);
                            break;
                        case TouchController.TouchControllerType.ZXY200:
                            currentResult = OnSet_ZXY200_ConfigValue(i, val, currentResult);
                            break;
                        case TouchController.TouchControllerType.ZXY300:
                            currentResult = OnSet_ZXY300_ConfigValue(i, val, currentResult);
                            break;
                        case TouchController.TouchControllerType.ZXY500:
                            currentResult = OnSet_ZXY500_ConfigValue(i, val, currentResult);
                            break;
                        default:
                            break;
                    }

                    if (currentResult.skipConfigParam == false)
                    {
                        currentResult.result = false;
                        bool result_success = false;
                        ushort numTries = 0;
                        while (result_success == false)
                        {
                            numTries++;
                            ElroNia.tsLog(2, "lcf: numTries=" + numTries.ToString());
                            currentResult.result = touchController.SetConfigParam(i, val);

                            //more check than we expect for invalid parameters that don't complain
                            if (touchController.GetConfigParam(i).Value != val)
                            {
                                currentResult.result = false;
                            }

                            //ZXY100 values are always treated as set
                            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                            {
                                currentResult.result = true;
                            }

                            if (touchController.DisableFlashWrite_isSupported)
                            {
                                ElroNia.tsLog(2,"lcf: Sleep(100) ...");
                                Thread.Sleep(100);
                            }
                            else
                            {
                                ElroNia.tsLog(2, "lcf: Sleep(300) ...");
                                Thread.Sleep(300); //we could get error because the device has just processed a write to flash

                                if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                                {
                                    //test for spad setting, only count these are slower to being able to return
                                    if ((i == 4) || (i == 5))
                                    {
                                        ElroNia.tsLog(2, "lcf: Sleep(500) ...");
                                        Thread.Sleep(500);
                                    }
                                }//end if zxy100
                            }

                            if (currentResult.result == true)
                            {
                                //if success, let's go
                                result_success = true;
                            }
                            else //fail, let's check if we try again BEFORE we exit
                            {
                                //0.3.34 reset to using 3 retries, with increasing time between retry
                                //kick out after 3 failures
                                if (numTries == 3)
                                {
                                    result_success = true;//exit has we just tried 3 times!
                                }
                                else
                                {
                                    int sleepTime = numTries * 1000;
                                    ElroNia.tsLog(1, "lcf: WARNING result = false, Thread.Sleep("+sleepTime.ToString()+")");
                                    Thread.Sleep(sleepTime);
                                }
                            }

                        }//end while result_success
                    }//end if currentResult.skipConfigParam == false

                    paramCount++;

                    ElroNia.tsLog(2, "lcf: paramCount is " + paramCount.ToString() + ", skipThisOne=" + currentResult.skipConfigParam.ToString());
                }
            }

            if (currentResult.result == false)
            {
                LoadFailed = true;
                loadFailedIndex = i;
                loadFailedValue = val;
            }

            return currentResult.result;
        }

        private bool SetConfigParamFromBackup(byte _paramIndex, ushort _paramValue)
        {
            ConfigParamResult currentResult = new ConfigParamResult();
            currentResult.result = true;
            currentResult.skipConfigParam = false;

            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    currentResult = OnSet_ZXY100_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                case TouchController.TouchControllerType.ZXY110:
                    currentResult = OnSet_ZXY110_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                case TouchController.TouchControllerType.ZXY150:
                    currentResult = OnSet_ZXY150_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                case TouchController.TouchControllerType.ZXY200:
                    currentResult = OnSet_ZXY200_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                case TouchController.TouchControllerType.ZXY300:
                    currentResult = OnSet_ZXY300_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                case TouchController.TouchControllerType.ZXY500:
                    currentResult = OnSet_ZXY500_ConfigValue(_paramIndex, _paramValue, currentResult);
                    break;
                default:
                    break;
            }

            if (currentResult.skipConfigParam == false)
            {
                currentResult.result = false;
                bool result_success = false;
                ushort numTries = 0;
                while (result_success == false)
                {
                    numTries++;
                    ElroNia.tsLog(2, "lcf: numTries=" + numTries.ToString());
                    currentResult.result = touchController.SetConfigParam(_paramIndex, _paramValue);

                    //more check than we expect for invalid parameters that don't complain
                    if (touchController.GetConfigParam(_paramIndex).Value != _paramValue)
                    {
                        currentResult.result = false;
                    }

                    if (touchController.DisableFlashWrite_isSupported)
                    {
                        ElroNia.tsLog(2,"lcf: Sleep(100) ...");
                        Thread.Sleep(100);
                    }
                    else
                    {
                        ElroNia.tsLog(2, "lcf: Sleep(300) ...");
                        Thread.Sleep(300); //we could get error because the device has just processed a write to flash

                        if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY100)
                        {
                            //test for spad setting, only count these are slower to being able to return
                            if ((_paramIndex == 4) || (_paramIndex == 5))
                            {
                                ElroNia.tsLog(2, "lcf: Sleep(500) ...");
                                Thread.Sleep(500);
                            }
                        }//end if zxy100
                    }

                    if (currentResult.result == true)
                    {
                        //if success, let's go
                        result_success = true;
                    }
                    else //fail, let's check if we try again BEFORE we exit
                    {
                        //0.3.34 reset to using 3 retries, with increasing time between retry
                        //kick out after 3 failures
                        if (numTries == 3)
                        {
                            result_success = true;//exit has we just tried 3 times!
                        }
                        else
                        {
                            int sleepTime = numTries * 1000;
                            ElroNia.tsLog(1, "lcf: WARNING result = false, Thread.Sleep(" + sleepTime.ToString() + ")");
                            Thread.Sleep(sleepTime);
                        }
                    }

                }//end while result_success
            }//end if currentResult.skipConfigParam == false

            if (currentResult.result == false)
            {
                LoadFailed = true;
                loadFailedIndex = _paramIndex;
                loadFailedValue = _paramValue;
            }

            return currentResult.result;
        }

        private ConfigParamResult OnSet_ZXY100_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            if (_paramIndex >= (byte)touchController.zxy100.GetNumConfigParamIds())
                _configParamResult.skipConfigParam = true;
            else
            {
                //need to log the new threshold wires - before we actually change anything
                if (_paramIndex == 2)
                {
                    _configParamResult.skipConfigParam = true;

                    if (adjustableWireIndex == 0)
                        zxy100_NewThreshold_Lower = (byte)_paramValue;
                    else
                        zxy100_NewAdjustableWireThreshold_Lower = (byte)_paramValue;

                }
                else if (_paramIndex == 3)
                {
                    _configParamResult.skipConfigParam = true;
                    if (adjustableWireIndex == 0)
                        zxy100_NewThreshold_Upper = (byte)_paramValue;
                    else
                    {
                        //save for backup as this will be forgotton once we start changing the wires around
                        zxy100_NewAdjustableWireThreshold_Upper = (byte)_paramValue;

                        //try to set the new controller thresholds now to an upper and lower wire index value
                        _configParamResult.result = touchController.zxy100.SetTouchThresholds(zxy100_NewAdjustableWireThreshold_Lower, zxy100_NewAdjustableWireThreshold_Upper);
                        if (_configParamResult.result == false)
                        {
                            LoadFailed = true;
                            loadFailedIndex = _paramIndex;
                            loadFailedValue = _paramValue;
                            return _configParamResult;
                        }

                        Thread.Sleep(30);

                        //lastly clear the adjustable wire indexes for this controller
                        _configParamResult.result = touchController.SetConfigParam(61, 0);
                        if (_configParamResult.result == false)
                        {
                            LoadFailed = true;
                            loadFailedIndex = 61;
                            loadFailedValue = 0;
                            return _configParamResult;
                        }

                        Thread.Sleep(30);

                        _configParamResult.result = touchController.SetConfigParam(62, 0);
                        if (_configParamResult.result == false)
                        {
                            LoadFailed = true;
                            loadFailedIndex = 62;
                            loadFailedValue = 0;
                            return _configParamResult;
                        }

                        Thread.Sleep(30);

                        adjustableWireIndex = 0;//reset now as we just sent 0 to index 61 or 62 !
                    }//end if adjustableWireIndex == 0
                }
                else if (_paramIndex == 61)
                {
                    if (_paramValue != 0)
                        adjustableWireIndex = (int)_paramValue;
                }
                else if (_paramIndex == 62)
                {
                    if (_paramValue != 0)
                        adjustableWireIndex = (int)_paramValue;
                }
            }//end if bad index for number of config param ids

            return _configParamResult;
        }

        private ConfigParamResult OnSet_ZXY110_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            //need to log the new threshold wires - before we actually change anything
            if (_paramIndex == 3)
            {
                _configParamResult.skipConfigParam = true;
                zxy110_NewThreshold_Lower = (byte)_paramValue;
            }
            else if (_paramIndex == 4)
            {
                _configParamResult.skipConfigParam = true;
                zxy110_NewThreshold_Upper = (byte)_paramValue;
            }
            
            return _configParamResult;
        }

        private ConfigParamResult OnSet_ZXY150_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            //skip the base firmware release parameter
            if (_paramIndex == 253)
                _configParamResult.skipConfigParam = true;

            return _configParamResult;
        }
        private ConfigParamResult OnSet_ZXY200_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            //skip the base firmware release parameter
            if (_paramIndex == 253)
                _configParamResult.skipConfigParam = true;
            return _configParamResult;
        }
        private ConfigParamResult OnSet_ZXY300_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            //skip the base firmware release parameter
            if (_paramIndex == 253)
                _configParamResult.skipConfigParam = true;

            return _configParamResult;
        }
        private ConfigParamResult OnSet_ZXY500_ConfigValue(byte _paramIndex, ushort _paramValue, ConfigParamResult _configParamResult)
        {
            //skip the base firmware release parameter
            if (_paramIndex == 253)
                _configParamResult.skipConfigParam = true;

            return _configParamResult;
        }
    }
}
