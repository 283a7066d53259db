/*
 * Implements a "clone" command-line tool that copies touch-controller setup from one machine to
 * another through a data folder. INIT writes the registry's controller-to-display bindings into
 * clone.ini and saves each connected controller's settings to a .zys file. APPLY needs admin
 * rights: it clears calibration and bindings, rebuilds the bindings from clone.ini with display
 * strings and device instance ids adjusted to the current hardware, kills wisptis, then loads the
 * .zys files back into the matching controllers. ERASE only clears calibration and bindings. The
 * constructor validates the arguments and resolves the folder, and run() must be called afterwards
 * to do the work. Many failures end the process through Environment.Exit instead of throwing.
 */
using System;
using System.Collections.Generic;
using Bratetor.SolriTro;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;
using static Bratetor.SolriTro.ExitCodes;

namespace WelleRel
{
    /// <summary>
    /// Holds the parsed command and folder between the constructor and run(); each controller
    /// operation is sent through runSelsaRex as a SelsaRexCLI-style argument list.
    /// </summary>
    class Clone
    {
        /// <summary>
        /// Resolved by getDataDirectory. INIT deletes and recreates this folder, while APPLY
        /// requires it to exist already.
        /// </summary>
        string dataDirectory;
        /// <summary>
        /// Set in the constructor to dataDirectory plus the separator plus "clone.ini".
        /// </summary>
        string iniFilename = "";
        /// <summary>
        /// The second argument, upper-cased. After the constructor's checks, only INIT, APPLY or
        /// ERASE remain, and run() throws for any other value.
        /// </summary>
        string command;
        ZyLogFile logFile;
        /// <summary>
        /// Filled in run() for INIT and APPLY, and refreshed again in saveAllZYSFiles and
        /// loadAllZYSFiles. loadBindingsToRegistry reads it without refreshing it, so it depends on
        /// run() having filled it first.
        /// </summary>
        List<string> listOfConnectedControllers;
        ZyIniFile iniFile;

        /// <summary>
        /// args[0] must equal "CLONE" exactly, because only args[1] is upper-cased. INIT and APPLY
        /// accept two or three arguments and ERASE exactly two. For example, "CLONE apply D:\data"
        /// gives command "APPLY", nargs 3 and dataDirectory "D:\data".
        /// </summary>
        public Clone(string[] args)
        {
            CommonFunctions.Banner("SelsaRexCLI clone");
            
            // With an empty args array this indexing throws before any help text can be shown.
            if (args[0] != "CLONE") ShowHelpTextAndQuit();
            
            int nargs = args.Length;
            if (nargs == 1) ShowHelpTextAndQuit();
            
            command = args[1].ToUpper();
            Console.WriteLine("Clone: command=" + command);

            // The log is created before the command is validated, so even a run rejected by the
            // checks below leaves a "clone" log header.
            logFile = new ZyLogFile(newFilename: "clone");
            logFile.enableConsoleOutput(true);
            logFile.enableMilliSeconds(true);
            logFile.enableTimeStamps(true);
            logFile.LogHeader("SelsaRexCLI - System Clone Log");

            switch (command)
            {
                case "INIT":
                case "APPLY":
                    if ((nargs != 2) && (nargs != 3)) ShowHelpTextAndQuit();
                    break;
                case "ERASE":
                    if (nargs != 2) ShowHelpTextAndQuit();
                    break;
                default:
                    ShowHelpTextAndQuit();
                    break;
            }

            // getDataDirectory("") runs even when a folder is given, so the timestamp default is
            // also checked against the app directory before the third argument replaces it.
            dataDirectory = getDataDirectory("");
            if (nargs == 3) dataDirectory = getDataDirectory(args[2]);

            switch (command)
            {
                case "INIT":
                    logFile.WriteLine("All files will be written into the folder '" + dataDirectory + "'");
                    break;
                case "APPLY":
                    // APPLY only reads the folder, so it must exist. Without a third argument the
                    // folder is the freshly timestamped default, which is tested here like any
                    // other path.
                    if (System.IO.Directory.Exists(dataDirectory) == false)
                    {
                        logFile.WriteLine("Clone: ERROR - the dataDirectory '" + dataDirectory + "' does not exist");
                        ShowHelpTextAndQuit();
                    }
                    else
                    {
                        logFile.WriteLine("All files will be read from the folder '" + dataDirectory + "'");
                    }
                    break;
            }
           
            // The ini object is only created here. INIT deletes any existing file before writing,
            // and APPLY reads it through IniReader.
            iniFilename = dataDirectory + Path.DirectorySeparatorChar + "clone.ini";
            iniFile = new ZyIniFile(iniFilename);

        } // End of constructor

        // -----------------------------------------------------------------------------------------
        bool runSelsaRex(List<string> _argumentsContainer)
        {
            // Element [0] of the list becomes the comms command and element [2] is logged as the
            // operation. For example {"USB","SN=AB12","SAVE",path} logs "SAVE".
            bool ok = false;
            
            logFile.WriteLine("console.runCommand(" + _argumentsContainer[2] + ") ...");

            string[] _commandLineArgsArray = _argumentsContainer.ToArray();

            // Extract details (e.g. controller SN from the command line arguments ...
            CommsDetails commsDetails = new CommsDetails();
            commsDetails.cmd = _commandLineArgsArray[0];

            // Make the class instance that will manage all calls to USB to controller ...
            CommandHandler f_commandHandler = new CLI_CommandHandler(_commDetails: commsDetails);
            // When the handler rejects the command, the process exits with ERROR_NOT_SPECIFIED.
            // Otherwise the method returns whatever ExecuteArguments returns.
            if (f_commandHandler.isCommandValid(_command: commsDetails.cmd, _argumentsContainer: _argumentsContainer))
            {
                ok = ProgramCLI.ExecuteArguments
                    (_commandHandler: f_commandHandler,
                    _args: _commandLineArgsArray,
                    _argumentsContainer: _argumentsContainer,
                    _commDetails: commsDetails);
            }
            else
            {
                ElroNia.ConsoleWrite("ERROR_NOT_SPECIFIED (-1) - No Valid Commands!", false);
                ElroNia.FlushAll();
                Environment.Exit((int)ExitCode.ERROR_NOT_SPECIFIED);
            }
            return ok;
        } // End runSelsaRex

        // -----------------------------------------------------------------------------------------
        public void run()
        {
            // Only INIT and APPLY need the controller and display lists; ERASE skips enumerating
            // devices.
            if ((command == "INIT") || (command == "APPLY"))
            {
                listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(bGetVersionsInfo: true);

                // Aborts if the call returns null or if the first entry is the NOTHING_CONNECTED
                // marker string.
                if ((listOfConnectedControllers == null) || (listOfConnectedControllers[0] == CommsUtils.string_NOTHING_CONNECTED))
                {
                    string txt = "Clone: listOfConnectedControllers is empty. Aborting ...";
                    logFile.WriteLine(txt);
                    Environment.Exit((int)ExitCode.ERROR_NOT_SPECIFIED);
                }

                logFile.WriteLine("listOfConnectedControllers=");
                foreach (string controller in listOfConnectedControllers)
                {
                    logFile.WriteLine("\t" + controller);
                }
                logFile.WriteLine("\n");

                // This display list is only logged here. loadBindingsToRegistry queries the
                // displays again for each binding group.
                List<string> displayList = DisplayDevices.GetListOfDisplayDevices();
                logFile.WriteLine("displayList=");
                foreach (string display in displayList)
                {
                    logFile.WriteLine("\t" + display);
                }
                logFile.WriteLine("\n");
            }

            switch (command)
            {
                // INIT runs in this order: recreate the folder, delete any stale ini, write the
                // date line, refresh the bindings from the registry, write the DisplayBindings
                // section, then save a .zys for each controller.
                case "INIT":
                    initDataDirectory();
                    if (iniFile.deleteExistingFile() == false)
                    {
                        logFile.WriteLine("Clone: ERROR - Unable to delete '" + iniFile.filePath + "'");
                        Environment.Exit((int)ExitCode.ERROR_NOT_SPECIFIED);
                    }
                    logFile.WriteLine("Writing INI file '" + iniFile.filePath + "' ...");
                    iniFile.WriteDateLine();

                    // Runs before the dictionary is read so the written bindings match the
                    // registry as it is now.
                    RalviLix.UpdateControllerDisplayBindingFromRegistry();
                    iniFile.WriteLine(displayBindingsForIniFile(RalviLix.tscDisplayBindingsDictionary()));

                    saveAllZYSFiles();
                    logFile.WriteLine("Done.");
                    break;

                case "ERASE":
                case "APPLY":
                    // ERASE and APPLY change the registry, so both are refused without admin
                    // rights.
                    if (CommonFunctions.UserHasAdminRights() == false)
                    {
                        logFile.WriteLine("Clone: ERROR - Cannot run the command '" + command + "' without admin rights");
                        ShowHelpTextAndQuit();
                    } 

                    // Existing calibration and bindings are removed first, so after APPLY only the
                    // bindings read from clone.ini remain.
                    logFile.WriteLine("RemoveWindowsTouchCalibrationData() ...");
                    RalviLix.RemoveAllCalibrationData();

                    logFile.WriteLine("RemoveWindowsTouchControllerDisplayBindings() ...");
                    RalviLix.RemoveAllControllerDisplayBindings();
                    
                    if (command == "APPLY")
                    {
                        logFile.WriteLine("Re-build the registry ...");
                        loadBindingsToRegistry();
                    }

                    // Runs after the registry edits and before any controller settings are loaded.
                    logFile.WriteLine("killAllProcesses(\"wisptis\") ...");
                    Bratetor.SolriTro.CommonFunctions.killAllProcesses("wisptis");

                    if (command == "APPLY")
                    {
                        loadAllZYSFiles();
                    }
                    break;

                default:
                    throw new Exception();
            }
        } // End run method

        // -------------------------------------------------------------------------------------      
        void initDataDirectory()
        {
            // Delete is recursive, so an earlier clone.ini and all .zys files in the folder are
            // lost before the folder is recreated empty.
            if (dataDirectory != "")
            {
                if (Directory.Exists(dataDirectory))
                {
                    Console.WriteLine("Clone: WARNING - The directory '" + dataDirectory + "' already exists. All files in it will be lost.");
                    Console.WriteLine("");
                    Console.WriteLine("Clone: Directory.Delete ...");
                    Directory.Delete(dataDirectory, true);
                    Console.WriteLine("Clone: Done.");
                }

                Console.WriteLine("Clone: Directory.CreateDirectory ...");
                Directory.CreateDirectory(dataDirectory);
                Console.WriteLine("Clone: Done.");
            }
        }

        // -------------------------------------------------------------------------------------      
        void loadAllZYSFiles()
        {
            logFile.WriteLine("Clone: loadAllZYSFiles ...");
            // Only the top level of the folder is searched.
            string[] settingsFilesToLoad = Directory.GetFiles(dataDirectory, "*.zys", System.IO.SearchOption.TopDirectoryOnly);
            foreach (string current in settingsFilesToLoad)
            {
                // The name test is case-insensitive so it matches the "cloneSettingsFile_" names
                // that saveAllZYSFiles writes; the ".zys", "[" and "]" tests are case-sensitive.
                // Example: "...\cloneSettingsFile_[AB12].zys" gives start_ just past "[", then
                // "AB12].zys", then end_ = 4, then controllerSN "AB12".
                if ((current.IndexOf("clonesettingsfile_", StringComparison.OrdinalIgnoreCase) >= 0) && current.Contains(".zys") && current.Contains("[") && current.Contains("]"))
                {
                    string controllerSN = "";
                    int start_ = current.IndexOf("[") + 1;
                    if (start_ > 0)
                    {
                        controllerSN = current.Substring(start_);
                        int end_ = controllerSN.IndexOf("]");
                        // end_ > 0 rejects an empty "[]".
                        if(end_ > 0)
                        {
                            controllerSN = controllerSN.Substring(0, end_);
                            Console.WriteLine("NAME: " + controllerSN);
                            bool found_ = false;
                            // The controller list is re-read for every file, so each load checks
                            // what is connected at that moment.
                            listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(bGetVersionsInfo: true);
                            foreach(string controller in listOfConnectedControllers)
                            {
                                // Controller strings are searched for the upper-cased serial as a
                                // substring.
                                if(controller.Contains(controllerSN.ToUpper())) 
                                {
                                    found_ = true;
                                    break;
                                }
                            }

                            if (found_ == true)
                            {
                                List<string> commandLine = new List<string>
                                { "USB", "SN=" + controllerSN.ToUpper(), "LOAD", current };
                                runSelsaRex(commandLine);
                            } else
                            {
                                // A file whose controller is not connected is skipped with a
                                // warning instead of aborting the whole APPLY.
                                logFile.WriteLine("WARNING: Not able to find controller with USB SN '" + controllerSN + "'");
                            }
                        }
                    }
                }
            }
            logFile.WriteLine("Clone: Done.");
        }

        // -------------------------------------------------------------------------------------      
        void saveAllZYSFiles()
        {
            logFile.WriteLine("Clone: saveAllZYSFiles ...");
            // Refreshes the shared list from a new enumeration.
            listOfConnectedControllers = CommsUtils.createListOfConnectedTouchControllers(bGetVersionsInfo: true);
            foreach (string controller in listOfConnectedControllers)
            {
                string temp = "";
                // IndexOf returns -1 when the text is missing, so start_ becomes 3, and the test
                // start_ > 3 means "[sn=" was found. The search is case-sensitive.
                int start_ = controller.IndexOf("[sn=") + 4;
                if (start_ > 3)
                {
                    temp = controller.Substring(start_);
                    int end_ = temp.IndexOf("]");
                    if (end_ > 0)
                    {
                        // Example: a controller string "... [sn=AB12] ..." gives temp "AB12] ...",
                        // end_ 4, then "[AB12]", the file "cloneSettingsFile_[AB12].zys" and the
                        // argument "SN=AB12" after the brackets are trimmed.
                        temp = "[" + temp.Substring(0, end_) + "]";
                        string fn = dataDirectory + Path.DirectorySeparatorChar + "cloneSettingsFile_" + temp + ".zys";
                        List<string> commandLine = new List<string> { "USB", "SN=" + temp.Trim('[', ']'), "SAVE", fn };
                        runSelsaRex(commandLine);
                    }
                }
            }
            logFile.WriteLine("Clone: Done.");
        }

        // -------------------------------------------------------------------------------------      
        void loadBindingsToRegistry()
        {
            logFile.WriteLine("Reading INI file '" + iniFile.filePath + "' ...");
            IniReader iniReader = new IniReader(iniFile.filePath);
            // Every section whose name contains "DisplayBindings" is processed.
            System.Collections.ArrayList sectionsName = iniReader.IniGetSectionNames();
            bool hasDisplayBindings = false;
            // Group names are built by incrementing a character from '1', giving BindGroup_1,
            // BindGroup_2 and so on, the same scheme displayBindingsForIniFile uses when writing.
            // The counter is not reset between sections.
            int ascii = (int)'1';
            string outerName = "BindGroup";
            foreach (string sectionName in sectionsName)
            {
                if (sectionName.Contains("DisplayBindings"))
                {
                    hasDisplayBindings = true;
                    string countStr = iniReader.IniReadValue(sectionName, "BindGroup_Count");
                    // A missing count becomes "0". That fails the range check below, so the
                    // process exits with "Unexpected binding count: 0".
                    if (countStr == "") countStr = "0";
                    logFile.WriteLine("Found " + countStr + " binding groups");
                    int nofBindings;
                    if (int.TryParse(countStr, out nofBindings))
                    {
                        // Only 1 to 8 groups are accepted; anything else ends the process. A count
                        // that cannot be parsed is logged, and the section is skipped.
                        if ((nofBindings > 0) && (nofBindings <= 8))
                        {
                            for (int i = 0; i < nofBindings; i++)
                            {
                                string innerName = outerName + "_" + (char)ascii;
                                ascii++;
                                logFile.WriteLine(innerName + ":");
                                //-------------------------------------------------
                                string keyName = innerName + "_DISPLAY";
                                string displayString = iniReader.IniReadValue(sectionName, keyName);
                                string displayStringShort = "";
                                string patternForRegex = "";
                                int s1, e1;
                                // The pattern is the stored display string up to and including its
                                // second '#', then ".*" and the fixed suffix. Example: "a#b#c"
                                // gives "a#b#.*" plus the suffix. With fewer than two '#' the
                                // pattern stays "", matches the empty string, and so no adjustment
                                // is made.
                                s1 = displayString.IndexOf('#');
                                e1 = 0;
                                if (s1 != -1)
                                {
                                    e1 = displayString.IndexOf('#', s1 + 1);
                                    if (e1 != -1)
                                    {
                                        patternForRegex = displayString.Substring(0, e1 + 1) + ".*" + @"{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";
                                    }
                                }
                                logFile.WriteLine("patternForRegex=" + patternForRegex);
                                List<string> displayDevices = DisplayDevices.GetListOfDisplayDevices();
                                foreach (string displayDevice in displayDevices)
                                {
                                    // The first display device with a non-empty match wins.
                                    displayStringShort = Regex.Match(displayDevice, patternForRegex).ToString();
                                    if (displayStringShort != "")
                                    {
                                        // The verbatim prefix adds a backslash, a backslash and a
                                        // question mark in front of the matched text before it is
                                        // compared with the stored string.
                                        displayStringShort = @"\\?" + displayStringShort;
                                        break;
                                    }
                                }
                                // The stored display string is replaced only when a current device
                                // matched and the text differs.
                                if ((displayStringShort != "") && (displayString != displayStringShort))
                                {
                                    logFile.WriteLine("WARNING: displayString will be adjusted from ...\n'" + displayString + "'\n... to ...\n'" + displayStringShort + "'\n" +
                                    "This is required if a DISPLAY is connected to a different hardware port compared to when the clone.ini file was created.");
                                    displayString = displayStringShort;
                                }
                                //---------------------------------------------------
                                keyName = innerName + "_DeviceInstanceId";
                                string deviceInstanceId = iniReader.IniReadValue(sectionName, keyName);
                                //---------------------------------------------------
                                keyName = innerName + "_TSC_USBSerialNumber";
                                string tsc_USBSerialNumber = iniReader.IniReadValue(sectionName, keyName);
                                //---------------------------------------------------
                                logFile.WriteLine("\t" + displayString);
                                logFile.WriteLine("\t" + deviceInstanceId);
                                logFile.WriteLine("\t" + tsc_USBSerialNumber + "\n");
                                //---------------------------------------------------
                                foreach (string controller in listOfConnectedControllers)
                                {
                                    if (controller.Contains(tsc_USBSerialNumber))
                                    {
                                        // Prefers the id the OS now reports for this serial, and
                                        // falls back to the stored id when the lookup returns
                                        // "UNKNOWN".
                                        string newDeviceInstanceId = GetDeviceInstanceIdForUSBSerialNumber
                                            (serialNumber: tsc_USBSerialNumber, deviceInstanceId: deviceInstanceId);
                                        if (newDeviceInstanceId == "UNKNOWN")
                                        {
                                            logFile.WriteLine("Clone: Unable to determine Device Instance Id using TSC_USBSerialNumber '" + tsc_USBSerialNumber + "'");
                                            logFile.WriteLine("Clone: Will instead use DeviceInstanceId from the BindGroup");
                                        } else
                                        {
                                            if (newDeviceInstanceId != deviceInstanceId)
                                            {
                                                logFile.WriteLine("Clone: WARNING - The DeviceInstanceId '" 
                                                    + deviceInstanceId 
                                                    + "' found in the file '" 
                                                    + Path.GetFileName(iniFile.filePath)
                                                    + "' does not match the DeviceInstanceId being used by the OS for this USB Serial Number");
                                            }
                                            deviceInstanceId = newDeviceInstanceId;
                                        }

                                        RalviLix.SetDisplayForController(controllerStr: deviceInstanceId, displayString: displayString);
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            logFile.WriteLine("Unexpected binding count: " + nofBindings + "\r\nAborting ....");
                            Environment.Exit((int)ExitCode.ERROR_NOT_SPECIFIED);
                        }
                    } else {
                        logFile.WriteLine("Could not parse the BindGroup_Count value");
                    }
                }
            }
            if (!hasDisplayBindings)
            {
                logFile.WriteLine("DisplayBindings section was not found in the ini file.");
            }
            logFile.WriteLine("Done.");
        }

        // -------------------------------------------------------------------------------------      
        void ShowHelpTextAndQuit()
        {
            // Each caller relies on this method never returning, because the process ends with
            // exit code 1.
            Console.WriteLine("  SelsaRexCLI clone ERASE  - Requires admin rights");
            Console.WriteLine("  SelsaRexCLI clone INIT [folder] - Does NOT require admin rights. <folder> may be specified.");
            Console.WriteLine("  SelsaRexCLI clone APPLY <folder> - Requires admin rights. <folder> MUST be specified.");
            Environment.Exit(1);
        }

        // -------------------------------------------------------------------------------------      
        string getDataDirectory(string newPath)
        {
            // Decides the data folder. An empty path gives the current working directory plus
            // "cloneData_" and a date_time stamp. A path starting with '\' or with ':' as its
            // second character is used as given. Any other path is appended to the application's
            // directory, not the working directory. For example, "data" becomes "<appDir>\data".
            string name = "";

            // Work out the directory the app is running from ...
            string appDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            if (newPath == "")
            {
                // Assign a unique directory based on yyyymmdd_hhmmss
                name = System.IO.Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar;
                DateTime d = System.DateTime.Now;
                string timeStamp = string.Format("cloneData_{0:yyyyMMdd}_{1:HHmmss}", d, d);
                name += timeStamp;
            } else
            {
                char[] c = newPath.ToCharArray();
                // The char index is converted to int, so this reads the first character.
                if (c[(char)0] == '\\') name = newPath;
                else if(c.Length > 1)
                {
                    if (c[(char)1] == ':') 
                        name = newPath; 
                    else 
                        name = null;
                }
                if (string.IsNullOrEmpty(name)) name = appDirectory + Path.DirectorySeparatorChar + newPath;
            }

            // Despite its name, this copy is not upper-cased. The loop strips trailing '.', '\'
            // and '/', and Trim also strips leading '.' and '\'. Example: "C:\app\.\" becomes
            // "C:\app\." and then "C:\app", so it still matches the app directory.
            string nameUpper = name;
            while(nameUpper.EndsWith(".") || nameUpper.EndsWith("\\") || nameUpper.EndsWith("/"))
            {
                nameUpper = nameUpper.Trim('.').Trim('\\').TrimEnd('/');
            }

            // Abort if the data directory is empty or equals the app directory (potential for deleting files)
            if((name == "") || string.Equals(appDirectory, nameUpper, StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("The cloneData folder cannot be '" + appDirectory + "'. Aborting ...");
                Environment.Exit(1);
            }

            return name;
        } // End getDataDirectory

        // -------------------------------------------------------------------------------------      
        string displayBindingsForIniFile(Dictionary<string, string> tscDisplayBindings)
        {
            // Builds the text that loadBindingsToRegistry reads back: a "[DisplayBindings]"
            // header, BindGroup_Count, then for each dictionary pair BindGroup_N_DISPLAY set to
            // the value, _DeviceInstanceId set to the key, and _TSC_USBSerialNumber looked up from
            // that key. More than 8 pairs would be written, but the reader rejects any count above
            // 8 on APPLY.
            string tsc_Bindings = "";

            //-------------------------------------------------
            int ascii = (int)'1';
            string name = "BindGroup";

            tsc_Bindings += "[DisplayBindings]\n";
            //--------------------------
            int nofBindings = tscDisplayBindings.Count;
            tsc_Bindings += "\n" + name + "_Count=" + nofBindings + "\n\n";
            //--------------------------
            foreach (KeyValuePair<string, string> pair in tscDisplayBindings)
            {
                // The character counter gives '1' to '9' for the first nine pairs; the tenth would
                // be ':'.
                string prefix = name + "_" + (char)ascii + "_";
                ascii++;

                tsc_Bindings += "\n" + prefix + "DISPLAY=" + pair.Value.ToString() + "\n";

                string deviceInstanceId = pair.Key.ToString();
                tsc_Bindings += prefix + "DeviceInstanceId=" + pair.Key.ToString() + "\n";

                string tsc_USBSerialNumber = GetUSBSerialNumberForDeviceInstanceId(deviceInstanceId);
                tsc_Bindings += prefix + "TSC_USBSerialNumber=" + tsc_USBSerialNumber + "\n";
            }
            //--------------------------
            return tsc_Bindings;
        }

        // -------------------------------------------------------------------------------------      
        string GetUSBSerialNumberForDeviceInstanceId(string deviceInstanceId)
        {
            // Strips a leading "20-", lower-cases the id, then rewrites "col01" to "col04" and
            // "0000#{" to "0003#{" before querying Win32HIDDevice.
            // GetDeviceInstanceIdForUSBSerialNumber applies the reverse rewrites.
            string windowsRegistryIdentifier = "20-";
            if(deviceInstanceId.StartsWith(windowsRegistryIdentifier))
                deviceInstanceId = deviceInstanceId.Remove(0, windowsRegistryIdentifier.Length);
            
            deviceInstanceId = deviceInstanceId.ToLower();
            deviceInstanceId = deviceInstanceId.Replace("col01", "col04");
            deviceInstanceId = deviceInstanceId.Replace("0000#{", "0003#{");
            Win32HIDDevice win32HIDDevice = new Win32HIDDevice();
            string tsc_USBSerialNumber = win32HIDDevice.GetUSBSerialNumberString(deviceInstanceId);
            return tsc_USBSerialNumber;
        }

        // -------------------------------------------------------------------------------------      
        string GetDeviceInstanceIdForUSBSerialNumber(string serialNumber, string deviceInstanceId)
        {
            // "UNKNOWN" is kept as the sentinel that loadBindingsToRegistry checks to fall back to
            // the stored id.
            string deviceInstanceIdForSerialNumber = "UNKNOWN";

            // The match is case-sensitive against the id as stored. If nothing matches, an empty
            // string is passed as the device details.
            string patternForRegex = @"hid#vid_14c8&pid_[0-9][0-9][0-9][0-9]&col01";
            string match = Regex.Match(deviceInstanceId, patternForRegex).ToString();
            match = match.ToLower();
            match = match.Replace("col01", "col04");

            Win32HIDDevice win32HIDDevice = new Win32HIDDevice(0, 0, 0, newDeviceDetails: match);
            deviceInstanceIdForSerialNumber = win32HIDDevice.GetDeviceInstanceIdString(serialNumber);

            // Only a found id is rewritten back, from col04 to col01 and from "0003#{" to
            // "0000#{", and gets the "20-" prefix if it lacks it, matching the form of the stored
            // DeviceInstanceId.
            if (deviceInstanceIdForSerialNumber != "UNKNOWN")
            {
                deviceInstanceIdForSerialNumber = deviceInstanceIdForSerialNumber.Replace("col04", "col01");
                deviceInstanceIdForSerialNumber = deviceInstanceIdForSerialNumber.Replace("0003#{", "0000#{");
                string windowsRegistryIdentifier = "20-";
                if (deviceInstanceIdForSerialNumber.StartsWith(windowsRegistryIdentifier) == false)
                    deviceInstanceIdForSerialNumber = windowsRegistryIdentifier + deviceInstanceIdForSerialNumber;
            }

            return deviceInstanceIdForSerialNumber;
        }
    } /// End of class Clone
} // End of namespace
