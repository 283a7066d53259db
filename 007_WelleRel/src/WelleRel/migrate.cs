/*
 * Migrates touch controllers described in an INI file so that each ZXY100 controller is bound to
 * its display in the Windows Registry and, where its firmware allows, holds its calibration on the
 * board. The calls build on each other through shared static fields: the constructor splits the
 * INI path and reads the display list, initLogFile creates the log that nearly every method writes
 * to, CheckIniAvailable and Parse locate the INI and fill controllers and upddSystem, and
 * MakeInitialReport matches each entry to a connected display and controller and marks it
 * zyMigrate OK or Not_Ok. runMigration then clears old registry data. For each OK entry it updates
 * firmware through CLI commands issued by runSelsaRex, rewrites orientation and calibration
 * settings and writes the new binding. ShowSummary counts the tagged lines of the finished log.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using Bratetor.SolriTro;

namespace WelleRel
{
    /// <summary>
    /// Keeps its working data in static fields, so every instance shares the parsed controllers,
    /// desktop data and device lists. Constructing another instance replaces controllers and
    /// upddSystem, but IniPath, listOfAllControllers and the log file name keep whatever the last
    /// run left in them.
    /// </summary>
    class Migrate
    {
        /// <summary>
        /// Searched first by CheckIniAvailable when the command-line path had no directory part. It
        /// has no trailing separator, so callers add one.
        /// </summary>
        const String StdIniPath = @"C:\Program Files\UPDD";
        /// <summary>
        /// A relative path, resolved against the process's current directory. It receives the
        /// copied INI, the data dump, per-controller calibration images and the settings files
        /// saved before a firmware update.
        /// </summary>
        const string migrationDataDirName = @".\Tools\migrate\migrationData";
        /// <summary>
        /// Report written by DumpAppData inside migrationDataDirName near the end of
        /// MakeInitialReport.
        /// </summary>
        const string DataDumpFile = "SelsaRex_migrateData.txt";

        /// <summary>
        /// Gates the extra logging: values above 1 log section contents, dropped entries and
        /// per-display comparison detail, and values above 3 also log each stored key. At 1 none of
        /// those blocks run.
        /// </summary>
        static int DEBUG_LEVEL = 1;

        /// <summary>
        /// Directory part of the INI path, with its trailing backslash when it comes from the
        /// command line. It stays empty when no directory was given, which makes CheckIniAvailable
        /// search the default places.
        /// </summary>
        static string IniPath = "";
        /// <summary>
        /// Default INI file name, replaced by the constructor with the file-name part of args[1].
        /// </summary>
        static string IniName = "tbupdd.ini";
        /// <summary>
        /// Count of listed controllers whose string contains ZXY100. ListBratetorDevices sets it,
        /// and the end of MakeInitialReport compares it with the migratable count.
        /// </summary>
        static int numberOfZxy100s = 0;

        /// <summary>
        /// Created only by initLogFile, while almost every other method writes through it, so
        /// initLogFile has to run before them.
        /// </summary>
        ZyLogFile migrationLogFile;
        /// <summary>
        /// Starts as the base name passed to ZyLogFile. initLogFile overwrites it with the path the
        /// log reports, which ShowSummary later reads back.
        /// </summary>
        static String migrationLogFileName = "migrate";
        /// <summary>
        /// Set by CheckIniAvailable and tested by Parse, which only logs an error while it is
        /// false.
        /// </summary>
        static bool iniFileExists = false;

        /// <summary>
        /// Reader for the located INI file, created in Parse and used by ExtractIniData.
        /// </summary>
        static IniReader ini;
        /// <summary>
        /// INI controller entries keyed by the last field of their section name. ExtractIniData
        /// fills them, MakeInitialReport annotates them with Windows and controller details, and
        /// runMigration consumes them.
        /// </summary>
        static Dictionary<string, IniControllerData> controllers;
        /// <summary>
        /// System-wide values from the updd and updd\parameters sections, from which desktop and
        /// monitor geometry are read.
        /// </summary>
        static UpddSystemData upddSystem;
        /// <summary>
        /// Connected touch controller strings captured in MakeInitialReport. runMigration searches
        /// this list for each controller's loc.
        /// </summary>
        static List<string> listOfAllControllers; 
        /// <summary>
        /// Display device strings captured once in the constructor and used for every display match
        /// in MakeInitialReport.
        /// </summary>
        static List<string> displayList; 


        /// <summary>
        /// Only args[1] is read, as the INI path. Fewer than two arguments throws before any state
        /// is changed.
        /// </summary>
        public Migrate(string[] args)
        {

            if (args.Length < 2)
            {
                throw new Exception("Migrate: Bad syntax.");
            }
            String filepath = args[1];

            // Splits at the last backslash. C:\cfg\tbupdd.ini gives IniName tbupdd.ini and IniPath
            // C:\cfg\, with the backslash kept. A bare name leaves IniPath as it was, normally
            // empty, so CheckIniAvailable then searches the default places. Forward slashes are
            // not treated as separators.
            int lastBackSlashIndex = filepath.LastIndexOf('\\');
            if (lastBackSlashIndex == -1)
            {
                IniName = filepath;
            }
            else
            {
                IniName = filepath.Substring(lastBackSlashIndex+1);
                IniPath = filepath.Substring(0, lastBackSlashIndex+1);
            }

            // Fresh stores for this instance; because the fields are static, they replace those of
            // any earlier instance.
            controllers = new Dictionary<string, IniControllerData>();
            upddSystem = new UpddSystemData();

            // Multi-display setup runs before the display list is read, and that list is then kept
            // for the whole run.
            MultiDisplaySetup.Setup();
            displayList = DisplayDevices.GetListOfDisplayDevices();
        }

        /// <summary>
        /// Depends on migrationLogFile from initLogFile. It only logs and returns the result, so
        /// stopping is left to the caller.
        /// </summary>
        public bool CheckAdminRights()
        {
            bool rights = CommonFunctions.UserHasAdminRights();
                
            if (!rights)
            {
                migrationLogFile.WriteLine("ERROR - User does not have admin rights");
            }
            return rights;
        }

        /// <summary>
        /// With a directory from the command line, only that location is checked. Otherwise the
        /// default install directory is tried before the current directory, and IniPath is set to
        /// whichever holds the file. The result is kept in iniFileExists for Parse and also
        /// returned.
        /// </summary>
        public bool CheckIniAvailable()
        {

            if (IniPath.Length > 0)
            {
                // Process command line (if present)
                if(File.Exists(IniPath + Path.DirectorySeparatorChar + IniName))
                {
                    iniFileExists = true;
                }
                else
                {
                    iniFileExists = false;
                }

            }
            else
            {
                // Try the standard install directory, then the current directory
                if(File.Exists(StdIniPath + Path.DirectorySeparatorChar + IniName))
                {
                    IniPath = StdIniPath;
                    iniFileExists = true;
                }
                else if(File.Exists(Environment.CurrentDirectory + Path.DirectorySeparatorChar + IniName))
                {
                    IniPath = Environment.CurrentDirectory + Path.DirectorySeparatorChar;
                    iniFileExists = true;
                }
                else
                {
                    iniFileExists = false;
                }
            }

            if (!iniFileExists)
                migrationLogFile.WriteLine("ERROR - Unable to find INI file");

            return iniFileExists;
        } 

        /// <summary>
        /// Reads the finished log back from migrationLogFileName and counts lines containing ERROR
        /// (in hitStarts), WARNING and HINT. One line can add to more than one total: a line
        /// holding both ERROR and WARNING counts twice. The summary is written afterwards, so it is
        /// not among the counted lines. A missing file produces only a console message.
        /// </summary>
        internal void ShowSummary()
        {
            if(File.Exists(migrationLogFileName))
            { 
                string[] lines = File.ReadAllLines(migrationLogFileName);
                int hitStarts = 0;
                int hitWarnings = 0;
                int hitHints = 0;
                
                foreach(string s in lines)
                {
                    if(s.Contains("ERROR"))
                    {
                        hitStarts++;
                    }
                    if(s.Contains("WARNING"))
                    {
                        hitWarnings++;
                    }
                    if(s.Contains("HINT"))
                    {
                        hitHints++;
                    }
                }

                migrationLogFile.WriteLine("SUMMARY: Migration run has completed with " +
                                            hitStarts + " ERRORS, " +
                                            hitWarnings + " WARNINGS, " +
                                            hitHints + " HINTS");
            }
            else
            {
                Console.WriteLine("ERROR - Unable to show summary. Migration Log File '" +
                                    migrationLogFileName + "' is missing.");
            }

        }

        /// <summary>
        /// Static, so it can run before any instance or log exists. The Logfile line then shows the
        /// base name migrate, because only initLogFile replaces it with the resolved path.
        /// </summary>
        public static void ShowHelpText()
        {
            // Uses the running process name, so the usage line matches however the executable is
            // named.
            string exeName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            CommonFunctions.Banner("SelsaRexCLI migrate Help");
            Console.WriteLine("Usage:");
            Console.WriteLine(exeName + " migrate <filename>");
            Console.WriteLine("");
            Console.WriteLine("Reference data: ." + Path.DirectorySeparatorChar + migrationDataDirName.ToString() + Path.DirectorySeparatorChar+ DataDumpFile.ToString());
            Console.WriteLine("Logfile: " + migrationLogFileName);
        }

        /// <summary>
        /// Creates the log, records its resolved path for ShowSummary and clears any previous file.
        /// It returns false when that deletion fails. In that case the header is not written and
        /// console echo, milliseconds and timestamps stay off, but migrationLogFile is still set
        /// and the data directory is still created.
        /// </summary>
        public bool initLogFile()
        {
            bool rc = false;

            migrationLogFile = new ZyLogFile(migrationLogFileName);
            // ShowSummary and ShowHelpText read this field, so from here on it names the file the
            // log actually writes.
            migrationLogFileName = migrationLogFile.logFilePath;
            if (!migrationLogFile.deleteExistingFile())
            {
                Console.WriteLine("ERROR - Unable to delete file '" + migrationLogFileName +"'.");
            }
            else
            {
                migrationLogFile.LogHeader("SelsaRexCLI - UPDD Migration Log");
                migrationLogFile.WriteLine("");
                // These are switched on after the header, so the header lines are written before
                // console echo and timestamps take effect.
                migrationLogFile.enableConsoleOutput(true);
                migrationLogFile.enableMilliSeconds(true);
                migrationLogFile.enableTimeStamps(true);
                rc = true;

            }

            Create_migrationDataDirName();

            return rc;
        }

        /// <summary>
        /// Creates the relative data directory if it is missing. The one-second sleep happens only
        /// on creation, so the repeated calls from initLogFile, CopyData and DumpAppData cost
        /// nothing once the directory exists.
        /// </summary>
        private void Create_migrationDataDirName()
        {
            // Create temp dir, where migrate data is store - provided it does not already exist ...
            if (!Directory.Exists(migrationDataDirName))
            {
                Directory.CreateDirectory(migrationDataDirName);
                // Delay for the newly created Directory to be synchronized across all file systems.
                System.Threading.Thread.Sleep(1000);   
            }
        }

        /// <summary>
        /// Copies the located INI into the data directory, overwriting an earlier copy. It needs
        /// IniPath and IniName resolved by CheckIniAvailable; otherwise File.Copy throws because
        /// the source is missing.
        /// </summary>
        internal void CopyData()
        {
            Create_migrationDataDirName(); // If it does not already exist

            // Copy the INI file to this dir 
            System.IO.File.Copy(IniPath + Path.DirectorySeparatorChar+ IniName,
                                migrationDataDirName + Path.DirectorySeparatorChar+IniName, true);
        }


        /// <summary>
        /// Visits every INI section once. Numbered parameters sections become IniControllerData
        /// entries, and the updd and updd\parameters sections feed upddSystem. Afterwards each
        /// stored controller gets the desktop geometry and its own monitor rectangle copied in. It
        /// always returns true and only logs problems.
        /// </summary>
        private bool ExtractIniData()
        {
            bool rc = true;     // Ensure rc is always returned to help with data-dump inspection
            uint deviceIndex = 0;

            IEnumerable<string> sections = ini.IniGetSectionNames().Cast<string>();

            foreach (string s in sections)
            {
                // For example, a section at level 3 (as IniGetSectionLevel counts it) whose last
                // field is 2 yields keyIndex "2", device index 2 and dictionary key "2". A
                // non-numeric last field throws inside the try, is logged, and the section is
                // skipped. Index 0 is ignored without a message.
                if (s.Contains("parameters\\"))
                {
                    if (IniReader.IniGetSectionLevel(s) == 3)
                    {
                        string keyIndex = IniReader.IniGetLastField(s);

                        try
                        {
                            // NumberStyles.Integer accepts surrounding whitespace and a leading
                            // sign. A negative nonzero value overflows UInt32 and is caught below
                            // like any other parse failure.
                            deviceIndex = UInt32.Parse(keyIndex, NumberStyles.Integer);
                        }
                        catch (Exception excp)
                        {
                            migrationLogFile.WriteLine(excp.ToString());
                            continue;
                        }
                        if (deviceIndex > 0)
                        {
                            IniControllerData icd = new IniControllerData(deviceIndex);

                            bool foundThemAll = true;

                            // Reads the keys in keyList order and stops at the first empty value.
                            // An empty value therefore counts the same as a missing key, and the
                            // remaining keys are never read.
                            foreach (String k in IniControllerData.keyList)
                            {
                                string v = ini.IniReadValue(s, k);

                                if (v.Length == 0)
                                {
                                    migrationLogFile.WriteLine("WARNING: Unable to find the key '" + k +
                                                                "' under 'parameters\\" + s +
                                                                "' +  in INI file");
                                    foundThemAll = false;
                                    break; // Why waste valuable processing time checking for non-existant keys
                                }
                                icd.storeKeyValue(k, v);
                                if (DEBUG_LEVEL > 3)
                                {
                                    migrationLogFile.WriteLine("Store: " + k + " <-> " + v);
                                }
                            }

                            // Only complete entries enter controllers. Because the indexer is
                            // used, a later section with the same last field replaces the earlier
                            // entry instead of throwing.
                            if (foundThemAll)
                            {
                                // Only add the controller I have found them all
                                controllers[keyIndex] = icd;
                            }
                            else
                            {
                                migrationLogFile.WriteLine("ERROR: Ignoring the device 'parameters\\" + s + "'");
                            }

                            // Above debug level 1 the entry is printed even when it was just
                            // dropped as incomplete.
                            if (DEBUG_LEVEL > 1)
                            {
                                migrationLogFile.WriteLine("\nNext Device");
                                migrationLogFile.Write(icd.ToString());
                            }
                        }
                    }
                }

                // Any section name ending in updd matches. Its values go to group 1 of upddSystem,
                // and empty values are not stored.
                if (s.EndsWith("updd"))
                {
                    foreach (String k in UpddSystemData.keyList1)
                    {
                        string v = ini.IniReadValue(s, k);
                        if (DEBUG_LEVEL > 1)
                        {
                            migrationLogFile.WriteLine("Found: " + s + "." + k + " -->\t" + v);
                        }

                        if (v.Length > 0)
                        {
                            upddSystem.storeKeyValue(1, k, v);
                        }
                    }
                }

                // Group 2 takes keys from updd\parameters. The controller branch above does not
                // catch this section, because the name has no backslash after parameters.
                if (s.EndsWith("updd\\parameters"))
                {
                    foreach (String k in UpddSystemData.keyList2)
                    {
                        string v = ini.IniReadValue(s, k);
                        if (DEBUG_LEVEL > 1)
                        {
                            migrationLogFile.WriteLine("Found: " + s + "." + k + " -->\t" + v);
                        }

                        if (v.Length > 0)
                        {
                            upddSystem.storeKeyValue(2, k, v);
                        }
                    }
                }

            }

            // OK, Global UPDD search has finished, save a record of it
            Size ds = upddSystem.getDeskTopSize();
            // Desktop size and origins are read only after the loop, because upddSystem is
            // complete only once every section has been visited.
            Point dtl = upddSystem.getDeskTopTL();
            Point pmdl = upddSystem.getPriMonDeskLoc();

            foreach (KeyValuePair<string, IniControllerData> kvp in controllers)
            {
                // The logical desktop segment decides which rectangle becomes the controller's
                // monitor area. A value matching neither branch leaves the monitor rectangle as
                // IniControllerData had it.
                string ls = kvp.Value.getValueByKey("logical desktop segment");

                kvp.Value.SetPrimaryTL(pmdl);

                kvp.Value.SetDesktopSize(ds);
                kvp.Value.SetDesktopTL(dtl);

                if (ls.Contains("Whole"))
                {
                    kvp.Value.SetMonitorTL(upddSystem.getDeskTopTL());
                    kvp.Value.SetMonitorSize(ds);
                }

                if (ls.Contains("Monitor "))
                {
                    // Substring(8) skips the eight characters of "Monitor ", so "Monitor 2"
                    // selects monitor 2. Int32.Parse throws if the remaining text is not a plain
                    // number.
                    int nn = Int32.Parse(ls.Substring(8));

                    kvp.Value.SetMonitorTL(upddSystem.getMonitorTL(nn));
                    kvp.Value.SetMonitorSize(upddSystem.getMonitorSize(nn));
                }
            }

            return rc;
        }

        /// <summary>
        /// Needs CheckIniAvailable to have set iniFileExists. Otherwise no reader is created,
        /// ExtractIniData is skipped, and false is returned with a logged error. When the file
        /// exists, the result is whatever ExtractIniData returns.
        /// </summary>
        public bool Parse()
        {
            bool rc = false;

            if (iniFileExists)
            {
                // Joins with a literal backslash rather than Path.DirectorySeparatorChar, so the
                // path is always Windows-style.
                ini = new IniReader(IniPath + @"\" + IniName);

                bool res = ini.IniKeyExists("updd", "build");

                res = ini.IniKeyExists(@"updd\parameters", "release");


                rc = ExtractIniData();
            }

            if (!rc)
            {
                migrationLogFile.WriteLine("ERROR - Unable to parse INI file");
            }

            return rc;

        }


        /// <summary>
        /// Writes the readable report: date and time, the INI path, the upddSystem text, then every
        /// controller in dictionary order. Entries whose logically deleted value is 0 get their
        /// full text and a calibration image; the others get a NOT IN USE line.
        /// </summary>
        private void DumpAppData(string _fn)
        {
            Create_migrationDataDirName(); // If it does not already exist

            using (StreamWriter outputFile = new StreamWriter(_fn))
            {
                outputFile.WriteLine(
                    "Date:\t{0}\r\nTime:\t{1}\r\n",
                    System.DateTime.Now.ToShortDateString(),
                    System.DateTime.Now.ToShortTimeString()
                );

                outputFile.WriteLine("Using file:\r\n    {0}{1}\r\n", IniPath, IniName);

                outputFile.WriteLine("General Settings\r");
                // ToString output uses bare \n, so it is widened to \r\n to match the line endings
                // of the rest of the file.
                outputFile.WriteLine(upddSystem.ToString().Replace("\n","\r\n"));

                foreach (KeyValuePair<string, IniControllerData> kvp in controllers)
                {
                    outputFile.WriteLine("Controller " + kvp.Key);

                    if (kvp.Value.getIntValueByKey("logically deleted") == 0)
                    {
                        string ss = kvp.Value.ToString();
                        outputFile.Write(ss.Replace("\n", "\r\n"));

                        // The image path repeats the data directory literal with the controller
                        // key appended; key 2 gives .\Tools\migrate\migrationData\2.
                        kvp.Value.makeCalImage(".\\Tools\\migrate\\migrationData\\"+kvp.Key.ToString());
                    }
                    else
                    {
                        outputFile.Write("\t\t=== NOT IN USE - DELETED ===\r\n");
                    }

                    outputFile.WriteLine("\r");
                }
                outputFile.Close();
                outputFile.Dispose();
            }

        }

        /// <summary>
        /// Splits listOfAllControllers by whether each entry contains ZXY100 and logs every entry
        /// with its whitespace collapsed. The ZXY100 count is kept in numberOfZxy100s for the final
        /// check in MakeInitialReport; other entries only trigger a warning. It must run after
        /// listOfAllControllers has been filled.
        /// </summary>
        private void ListBratetorDevices()
        {
            numberOfZxy100s = 0;
            int otherBratetorDevices = 0;

            string otherStr = "";
            string zxyStr = "";

            foreach (string s in listOfAllControllers)
            {
                if (s.Contains("ZXY100"))
                {
                    zxyStr += "  "+CommonFunctions.MinimiseWhiteSpace(s)+"\n";
                    numberOfZxy100s++;
                }
                else
                {
                    otherStr += "  " + CommonFunctions.MinimiseWhiteSpace(s) + "\n";
                    otherBratetorDevices++;
                }
            }

            migrationLogFile.WriteLine("Found "+ numberOfZxy100s +" ZXY100 controllers:\n" + zxyStr);

            if (otherBratetorDevices > 0)
            {
                migrationLogFile.WriteLine("WARNING: Other Bratetor devices are connected, " +
                                           "but are not involved in the migration:\n" + otherStr);
            }

        }

        /// <summary>
        /// Logs the display list captured in the constructor, one entry per line, after its count.
        /// </summary>
        private void ListDisplays()
        { 
            migrationLogFile.WriteLine("Found " + displayList.Count + " Displays");
            foreach(string s in displayList)
            {
                migrationLogFile.WriteLine("" + s);
            }
            migrationLogFile.WriteLine("");
        }

        /// <summary>
        /// Rounds an odd width or height up by one so INI sizes can be compared with current screen
        /// bounds; 1365x767 becomes 1366x768. In C# a negative odd value has a remainder of -1, so
        /// it is left unchanged.
        /// </summary>
        void normalizeSize(ref Size _s)
        {
            // If monitor has (old) odd dimensions, the normalise it to allow comparison with (new) rounded  
            if ((_s.Width % 2) == 1) // odd
            {
                _s.Width++;
            }
            if ((_s.Height % 2) == 1) // odd
            {
                _s.Height++;
            }

        }

        /// <summary>
        /// Builds the pre-migration report and marks each INI controller for runMigration. It
        /// returns false early, without writing the data dump, when the INI desktop differs from
        /// the virtual screen or no controller is registered. Each non-deleted entry is matched to
        /// a display by exact top-left, evened size and orientation, then to a connected controller
        /// by its serial tag. Only entries with both matches get zyMigrate OK.
        /// </summary>
        public bool MakeInitialReport()
        {
            bool rc = true;

            CommonFunctions.Banner("SelsaRexCLI migrate ");

            migrationLogFile.LogDateLine();
            migrationLogFile.WriteLine("START-MIGRATION-REPORT");

            migrationLogFile.WriteLine(String.Format("Using file:\t'{0}{1}'", IniPath, IniName));

            migrationLogFile.WriteLine("Monitors connected:");
            string monitors = "";
            try
            {
                // A failure while listing screens is printed only to the console, and whatever
                // text monitors holds by then is still logged.
                DisplayDevices.listScreens(ref monitors);
            }
            catch (Exception p)
            {
                Console.WriteLine("####>>>" + p.ToString());
            }
            migrationLogFile.Write(monitors);

            int vsw = SystemInformation.VirtualScreen.Width;
            int vsh = SystemInformation.VirtualScreen.Height;

            int udw = upddSystem.getDesktopWidth();
            int udh = upddSystem.getDesktopHeight();

            // Both dimensions must match exactly. An INI desktop of 3840x1080 against a virtual
            // screen of 1080x1920 fails, and the hint points at rotation as the likely cause.
            if ((udw == vsw) && (udh == vsh))
            {
                migrationLogFile.WriteLine(String.Format("Desktop Area Match ({0}, {1})", vsw, vsh));
            }
            else
            {
                migrationLogFile.WriteLine(String.Format("\nDesktop Area DOES NOT match ({0}, {1}) v ({2}, {3})", vsw, vsh, udw, udh));
                migrationLogFile.WriteLine("HINT: Check that display(s) have the correct rotation(s)");
                return false;
            }

            migrationLogFile.WriteLine("Searching for Bratetor Touchscreen Controllers ... ");

            listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);

            // A list holding only a "No controllers" entry is treated as finding nothing, so the
            // run stops here.
            if ((listOfAllControllers.Count == 1) && (listOfAllControllers[0].Contains("No controllers")))
            {
                migrationLogFile.WriteLine("ERROR: There are 0 (ZERO) Bratetor touchscreen controllers registered with Windows on this system");
                migrationLogFile.WriteLine("\tPlease confirm that the UPDD driver has been un-installed");
                return false;
            }

            // Overwrites the current console line with spaces and returns the cursor, clearing the
            // progress text left by the search.
            Console.Write("\r                                                    \r");
            migrationLogFile.WriteLine("");

            ListBratetorDevices();

            int migratableDevices = 0;

            foreach (KeyValuePair<string, IniControllerData> kvp in controllers)
            {
                string dn = kvp.Value.getValueByKey("device name");
                string ls = kvp.Value.getValueByKey("logical desktop segment");

                // Deleted entries are never marked OK, so runMigration does not process them.
                if (kvp.Value.getIntValueByKey("logically deleted") == 0)
                {
                    // The expected monitor origin is the monitor's (0,0) mapped into desktop
                    // coordinates. The INI size is evened before it is compared with
                    // Screen.Bounds.
                    Point iniTL = kvp.Value.MapMonitorPointToDesktop(new Point(0,0),true);
                    ScreenOrientation iniOr = kvp.Value.getScreenOrientation();
                    Size iniMonitorSize = kvp.Value.GetMonitorSize();

                    normalizeSize(ref iniMonitorSize);

                    if (DEBUG_LEVEL > 1)
                    {
                        migrationLogFile.WriteLine("==================================================");
                        migrationLogFile.WriteLine("Name " + dn);
                        migrationLogFile.WriteLine("LogSeg " + ls);
                    }

                    bool matchScreen = false;
                    bool matchControler = false;

                    string migrateSummary;


                    // Start by finding that device connected with the same location etc. as INI file is claiming
                    foreach (string dl in displayList)
                    {
                        // Each display string gives a Windows device name for the Screen lookup
                        // and a device ID for the name, EDID and binding data. The first display
                        // matching all three properties wins, and the search stops there.
                        string deviceName = DisplayDevices.GetDeviceNameFromDisplayDeviceStr(dl);
                        Screen displayScreen = DisplayDevices.GetScreenByDeviceName(deviceName);

                        Point scrnTL = displayScreen.Bounds.Location;
                        Size scrnSz = displayScreen.Bounds.Size;

                        string displayId = DisplayDevices.GetDeviceIDFromDeviceStr(dl);
                        string scrnMonitorName = DisplayDevices.GetDisplayName(displayId);
                        ScreenOrientation scrnOr = DisplayDevices.GetScreenOrientation(displayScreen.DeviceName);

                        if (DEBUG_LEVEL > 1)
                        {
                            migrationLogFile.WriteLine(" --- Test Start --- " + scrnMonitorName);
                            migrationLogFile.WriteLine(" : " + displayId);
                            migrationLogFile.WriteLine("scrnTL : " + scrnTL.ToString());
                            migrationLogFile.WriteLine("ini TL : " + iniTL.ToString());
                            migrationLogFile.WriteLine("scrnSz : " + scrnSz.ToString());
                            migrationLogFile.WriteLine("ini Sz : " + iniMonitorSize.ToString());
                            migrationLogFile.WriteLine("scrnOrient : " + scrnOr.ToString());
                            migrationLogFile.WriteLine("ini Orient : " + iniOr.ToString());
                        }

                        // All three must be equal, so a display at the right place and size but
                        // with another rotation is not a match.
                        if (scrnTL.Equals(iniTL) && scrnSz.Equals(iniMonitorSize) && (scrnOr == iniOr))
                        {
                            migrationLogFile.WriteLine("INI index " + kvp.Key);
                            migrationLogFile.WriteLine("\tDevice: '" + dn + "'");
                            migrationLogFile.WriteLine("\tDisplay: '" + ls + "', Size=" + iniMonitorSize.Width + "x" + iniMonitorSize.Height +
                                                       ", TopLeft @ " + iniTL.X + ", " + iniTL.Y);
                            migrationLogFile.WriteLine("\tdisplayDeviceId: '" + displayId+"'");
                            migrationLogFile.WriteLine("\t ==>  Matches Screen " + displayScreen.DeviceName);

                            // runMigration later reads these values; winDeviceID becomes the
                            // display side of the registry binding.
                            kvp.Value.storeKeyValue("winDeviceName", deviceName);
                            kvp.Value.storeKeyValue("winDeviceID", displayId);

                            // Need to handle case of laptop screen - which have no associated EDID handling service
                            // In particular, the following call will fail: System.Management.ManagementException: 'Not found '
                            try
                            {
                                string edidName = DisplayDevices.getDisplayEDIDName(displayId);
                                // A null EDID name is stored as nullEDID. An exception leaves
                                // winEDIDName unset, yet the display still counts as matched.
                                if (edidName != null)
                                {
                                    kvp.Value.storeKeyValue("winEDIDName", edidName);
                                }
                                else
                                {
                                    kvp.Value.storeKeyValue("winEDIDName", "nullEDID");
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.Add("edid name fetch", "failed");
                                Console.WriteLine(ex.ToString());
                            }

                            kvp.Value.storeKeyValue("winProdName", scrnMonitorName);
                            kvp.Value.storeKeyValue("winScrnRotation", DisplayDevices.getRotationString(scrnOr));

                            matchScreen = true;
                            break;
                        }
                    }

                    if (matchScreen)
                    {
                        // This screen appears to have a connected controller - confirm by comparing the serial No

                        string serialNumber = kvp.Value.GetSensorUSBSerialNumber();
                        // A missing serial is replaced by UNKNOWN, so the search below looks for
                        // the tag [sn=UNKNOWN].
                        if (serialNumber == null)
                        {
                            migrationLogFile.WriteLine("WARNING: serialNumberFromINI=null, so setting it to 'UNKNOWN'");
                            serialNumber = "UNKNOWN";
                        }
                        // Builds the bracketed tag searched for in controller strings. Serial 1234
                        // gives [sn=1234]; the closing bracket keeps it from matching a longer
                        // serial such as 12345.
                        string sss = "[sn=" + serialNumber + "]";

                        foreach (String s in listOfAllControllers)
                        {
                            if (s.Contains(sss))
                            {
                                migrationLogFile.WriteLine("\t ==>  Matches SerialNo " + serialNumber);

                                // This is link between the Display and controller
                                String[] fwStrings = s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                                // Positions are fixed. Tokens 0, 1 and 2 of the space-split string
                                // are stored as hardware, firmware and bootloader firmware, and
                                // the last token as the device ID. A string with fewer than three
                                // tokens throws here.
                                kvp.Value.storeKeyValue("zyControllerHW", fwStrings[0]);
                                kvp.Value.storeKeyValue("zyControllerFW", fwStrings[1]);
                                kvp.Value.storeKeyValue("zyControllerBLFW", fwStrings[2]);
                                kvp.Value.storeKeyValue("zyControllerDeviceId", fwStrings[fwStrings.Length - 1]);
                                kvp.Value.storeKeyValue("zyControllerUSBSerialNumber", serialNumber);
                                matchControler = true;
                                break;
                            }
                        }
                        // NotFound placeholders fill every controller key for the data dump when
                        // no listed controller carries the serial.
                        if (!matchControler)
                        {
                            kvp.Value.storeKeyValue("zyControllerHW", "NotFound");
                            kvp.Value.storeKeyValue("zyControllerFW", "NotFound");
                            kvp.Value.storeKeyValue("zyControllerBLFW", "NotFound");
                            kvp.Value.storeKeyValue("zyControllerDeviceId", "NotFound");
                            kvp.Value.storeKeyValue("zyControllerUSBSerialNumber", "NotFound");

                            if (matchScreen)
                            {
                                migrationLogFile.WriteLine("WARNING: SelsarexCLI is not able to find the ZXY100 controller with serial number '" + serialNumber + "'");
                            }
                        }
                    }
                    else
                    {
                        // Without a display match only these four win keys get NotFound; the
                        // controller keys and winScrnRotation stay unset.
                        kvp.Value.storeKeyValue("winDeviceName", "NotFound");
                        kvp.Value.storeKeyValue("winDeviceID", "NotFound");
                        kvp.Value.storeKeyValue("winEDIDName", "NotFound");
                        kvp.Value.storeKeyValue("winProdName", "NotFound");

                        migrationLogFile.WriteLine("ERROR: Failed to match device '" + dn + "' for display '" + ls + "'");
                    }

                    // Both matches are needed. Only these entries count as migratable and are
                    // marked OK.
                    if (matchControler & matchScreen)
                    {
                        migrateSummary = "OK";
                        migratableDevices++;

                        // Report any "interesting" env settings
                        string os = kvp.Value.oddData();
                        // oddData gives text about unusual INI settings. A non-empty result only
                        // adds a warning and does not stop the entry from being marked OK.
                        if (os.Length > 0)
                        {
                            migrationLogFile.WriteLine("WARNING: Unexpected INI settings for this controller ...");
                            migrationLogFile.WriteLine("\t" + os);
                        }

                        migrationLogFile.WriteLine("");
                    }
                    else
                    {
                        migrateSummary = "Not_Ok";
                    }

                    kvp.Value.storeKeyValue("zyMigrate", migrateSummary);

                }
            }

            // The dump is written on every run that gets this far, whether or not migration can
            // proceed, so the OK and Not_Ok marks can be inspected.
            string fn = migrationDataDirName + Path.DirectorySeparatorChar + DataDumpFile;
            DumpAppData(fn);

            // No connected ZXY100 ends the run even if INI entries matched. Otherwise every
            // connected ZXY100 needs an OK entry: 2 connected with 1 OK returns false, while 1
            // connected with 1 OK passes. More OK entries than ZXY100s is not rejected.
            if (numberOfZxy100s == 0)
            {
                migrationLogFile.Write(String.Format("SUMMARY: There are 0 ZXY100 controllers connected to this machine "));
                migrationLogFile.WriteLine("so migration must halt.\n");
                rc = false;
            }
            else if (migratableDevices < numberOfZxy100s)
            {
                migrationLogFile.WriteLine("migratableDevices="+ migratableDevices);
                migrationLogFile.WriteLine("numberOfZxy100s=" + numberOfZxy100s);
                if ((migratableDevices == 0) && (numberOfZxy100s > 0))
                {
                    migrationLogFile.WriteLine(String.Format("\nbut the INI file does not hold matching data for all of these",numberOfZxy100s));
                    migrationLogFile.WriteLine("See the report to identify which controllers could migrate [zyMigrate = OK]");
                }
                migrationLogFile.WriteLine("ERROR: Migration will abort!");
                return false;
            }
            migrationLogFile.WriteLine("END-MIGRATION-REPORT");
            return rc;
        }

        /// <summary>
        /// Returns only the [sn=...] tag of a controller string. For "X 1.0 [sn=1234] Y", Remove
        /// leaves "[sn=1234] Y" and Substring keeps up to and including the bracket, giving
        /// "[sn=1234]". Without [sn= the whole input is returned after logging. Without a closing
        /// bracket IndexOf gives -1, and the result is empty.
        /// </summary>
        private string GetSerialNumberFromSelsaRexList(string _s)
        {

            string rc = _s;
            int j = rc.IndexOf("[sn=");

            if (j== -1)
            {
                migrationLogFile.WriteLine("ERROR: Unable to find 'sn=' in string '" + _s + "'");
            }
            else
            {
                rc = rc.Remove(0, j); // string until tag...
                j = rc.IndexOf(']');
                rc = rc.Substring(0, j + 1); // ... to end of tag
            }

            return rc;
        }

        /// <summary>
        /// Acts on the entries MakeInitialReport marked OK, using its listOfAllControllers.
        /// Registry bindings and calibration are removed first. Each entry then has its loc found,
        /// its firmware read and a firmware file chosen. Controllers on 556 firmware only have
        /// their settings restored; all others get a settings save, firmware update, settings
        /// reload and new orientation and calibration values. The registry binding comes last.
        /// Errors are logged and skip the remaining steps for that entry, and the run always ends
        /// by killing wisptis processes.
        /// </summary>
        public void runMigration()
        {
            // A ZyLogFile built without a name, separate from migrationLogFile, has its existing
            // file deleted before the run starts.
            ZyLogFile lf = new ZyLogFile();
            lf.deleteExistingFile();

            migrationLogFile.WriteLine("START-MIGRATION-RUN");

            // STEP1 - Remove the old controller-display bindings and calibration data from the registry
            migrationLogFile.WriteLine("STEP1-1: Removing all controller-display bindings from the Windows Registry ...");
            // Removal happens before any per-controller step, so an entry that fails later is left
            // with no binding or calibration in the registry.
            RalviLix.RemoveAllControllerDisplayBindings();

            migrationLogFile.WriteLine("STEP1-2: Removing all touch calibration data from the Windows Registry ...");
            RalviLix.RemoveAllCalibrationData();

            foreach (KeyValuePair<string, IniControllerData> kvp in controllers)
            {

                // STEP2 - Update FW
                string controllerDeviceId = "";
                string displayDeviceId = "";
                bool swapxy = false;
                bool invertX = false;
                bool invertY = false;
                // Reset for every entry, so no value from a previous controller carries over into
                // a skipped one.
                Point[] touchCalTransform = null;
                string controllerLoc = "";

                if (kvp.Value.getValueByKey("zyMigrate") == "OK")
                {
                    migrationLogFile.WriteLine("");
                    migrationLogFile.WriteLine(String.Format("Migration messages for (INI) index {0}\n", kvp.Key));

                    displayDeviceId = kvp.Value.getValueByKey("winDeviceID");
                    migrationLogFile.WriteLine("displayDeviceId=" + displayDeviceId);

                    controllerDeviceId = kvp.Value.getValueByKey("zyControllerDeviceId");
                    migrationLogFile.WriteLine("controllerDeviceId=" + controllerDeviceId);

                    // The log lines below index all four points: 0 and 1 form the top-left pair, 2
                    // and 3 the bottom-right pair.
                    touchCalTransform = kvp.Value.drameVanOutTransform();
                    swapxy = kvp.Value.DrameVanOutSwapXY;
                    invertX = kvp.Value.DrameVanOutInvertX;
                    invertY = kvp.Value.DrameVanOutInvertY;

                    // A null transform string is logged as xxx.
                    string t = kvp.Value.DrameVanOutTransformStr;
                    if(t == null)
                    {
                        t = "xxx";
                    }

                    migrationLogFile.WriteLine("\tINI Settings:");
                    migrationLogFile.WriteLine(String.Format("\t\tSwap XY:{0}; InvertX:{1}; InvertY:{2} :: {3}", swapxy, invertX, invertY, t));
                    migrationLogFile.WriteLine(String.Format("\t\tOnBoard Calibration:\tTopLeft     ({0}, {1}) --> ({2}, {3})",
                        touchCalTransform[0].X, touchCalTransform[0].Y, touchCalTransform[1].X, touchCalTransform[1].Y));
                    migrationLogFile.WriteLine(String.Format("\t\t                    \tBottomRight ({0}, {1}) --> ({2}, {3})",
                        touchCalTransform[2].X, touchCalTransform[2].Y, touchCalTransform[3].X, touchCalTransform[3].Y));

                    migrationLogFile.WriteLine("STEP2-1: Determine loc when controllerDeviceId='" + controllerDeviceId + "' ...");

                    String currentControllerString = "";

                    // Looks for an entry holding both the fixed device-path fragment and the
                    // controller's device ID, then cuts from loc= up to the next ]; "... [loc=1-3]
                    // ..." gives "loc=1-3". controllerLoc is cleared on every pass, so after the
                    // loop it is empty unless a match was found. currentControllerString still
                    // holds the last entry examined.
                    for (int i = 0; i < listOfAllControllers.Count; i++)
                    {
                        currentControllerString = listOfAllControllers[i];
                        controllerLoc = "";
                        if (currentControllerString.Contains("vid_14c8&pid_0005&col04#") &&
                            currentControllerString.Contains(controllerDeviceId))
                        {
                            controllerLoc = currentControllerString.Substring(currentControllerString.IndexOf("loc="));

                            int strEnd = controllerLoc.IndexOf("]");

                            controllerLoc = controllerLoc.Substring(0, strEnd);

                            if (controllerLoc != "")
                            {
                                break;
                            }
                        }
                    }

                    // An empty controller list or a missing match lands here, and the whole entry
                    // is skipped.
                    if ((currentControllerString == "") || (controllerLoc == ""))
                    {
                        migrationLogFile.WriteLine("ERROR: Unable to determine 'loc' when controllerDeviceId='" + controllerDeviceId + "'");
                    }
                    else
                    {
                        TouchController thisTc = null;

                        // Connects through the full controller string to read the firmware release
                        // and wire counts before anything is changed.
                        thisTc = CommsUtils.getTouchControllerFromListOfConnectedControllers(currentControllerString);
                        if (thisTc == null)
                        {
                            migrationLogFile.WriteLine("ERROR: Unable to connect to controller '" + currentControllerString + "'");
                        }
                        else
                        {
                            thisTc.manageBaseFirmwareRelease();
                            // Disconnect because originl SelsaRex software did not disconnect
                            string oldFirmwareVersion = thisTc.versionStringIds.appFw;
                            // The X and Y wire counts are summed and used below, together with the
                            // display ID, to choose firmware.
                            int noOfSendsReceives = thisTc.NumberOfWiresX + thisTc.NumberOfWiresY;

                            // The connection is closed and the controller list cleared before the
                            // runSelsaRex commands, which address the controller by its loc.
                            thisTc.Disconnect();
                            thisTc.Dispose();
                            thisTc = null;
                            // the SelsaRexCLI commands below list the controllers afresh
                            CommsUtils.clearList();
                            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);

                            migrationLogFile.WriteLine("STEP2-2: Determine newFirmwareVersion, oldFirmwareVersion='" + oldFirmwareVersion + "' ...");

                            string newFirmwareVersion = "";
                            bool boardCalSupported = false;

                            // Maps the running firmware version to the file name to search for. A
                            // version not listed leaves newFirmwareVersion empty, and the entry
                            // stops with an error. The 501 group never sets boardCalSupported; the
                            // first group sets it only in its special cases.
                            switch (oldFirmwareVersion)
                            {
                                case ("401.73"):
                                case ("401.89"):
                                case ("402.31"):
                                case ("402.43"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_501.36_B97E.zyf";
                                    // Only under these two customizations is an older release
                                    // moved to a 556 file, chosen by the bound display's ID and
                                    // the wire total. For example, 402.31 on a display whose ID
                                    // contains MS_0005 with 64 wires gets the 556.23 file; with 32
                                    // wires it keeps the 501.36 file.
                                    if((Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS) ||
                                        (Customizations.thisCustomization == Customizations.CustomizationOptions.RALSAREX_UPDD_MIGRATION) 
                                        )
                                    {
                                        if (displayDeviceId.Contains("MS_0003"))
                                        {
                                            if (noOfSendsReceives == 32)
                                            {
                                                newFirmwareVersion = "ZXY100_FWU_APPFW_556.21_391F.zyf";
                                                boardCalSupported = true;
                                            }
                                        }
                                        else if (displayDeviceId.Contains("DBD0600"))
                                        {
                                            if (noOfSendsReceives == 32)
                                            {
                                                newFirmwareVersion = "ZXY100_FWU_APPFW_556.22_E22F.zyf";
                                                boardCalSupported = true;
                                            }
                                        }
                                        else if (displayDeviceId.Contains("MS_0005"))
                                        {
                                            if (noOfSendsReceives == 64)
                                            {
                                                newFirmwareVersion = "ZXY100_FWU_APPFW_556.23_DCB3.zyf";
                                                boardCalSupported = true;
                                            }
                                        }
                                        else if (displayDeviceId.Contains("DBD0B00"))
                                        {
                                            if (noOfSendsReceives == 32)
                                            {
                                                newFirmwareVersion = "ZXY100_FWU_APPFW_556.24_022F.zyf";
                                                boardCalSupported = true;
                                            }
                                        }
                                        
                                        if (boardCalSupported)
                                        {
                                            migrationLogFile.WriteLine("WARNING: Touch controller with oldFirmwareVersion of '" +
                                                                        oldFirmwareVersion + "' was bound to display '" + displayDeviceId + "'");
                                            migrationLogFile.WriteLine("\tWill update this to newFirmwareVersion '" + newFirmwareVersion + "'");
                                        }
                                    }

                                }
                                break; // Old premiun controllers who were never converted for On Board calibration

                                case ("501.34"):
                                case ("501.36"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_501.36_B97E.zyf";
                                }
                                break;

                                case ("466.04"):
                                case ("556.01"):
                                case ("556.05"):
                                case ("556.11"):
                                case ("556.21"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_556.21_391F.zyf";
                                    boardCalSupported = true;
                                }
                                break;

                                case ("466.05"):
                                case ("556.02"):
                                case ("556.06"):
                                case ("556.12"):
                                case ("556.22"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_556.22_E22F.zyf";
                                    boardCalSupported = true;
                                }
                                break;

                                case ("466.06"):
                                case ("556.03"):
                                case ("556.07"):
                                case ("556.13"):
                                case ("556.23"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_556.23_DCB3.zyf";
                                    boardCalSupported = true;
                                }
                                break;

                                case ("466.07"):
                                case ("556.04"):
                                case ("556.08"):
                                case ("556.14"):
                                case ("556.24"):
                                {
                                    newFirmwareVersion = "ZXY100_FWU_APPFW_556.24_022F.zyf";
                                    boardCalSupported = true;
                                }
                                break;
                            }

                            if (newFirmwareVersion == "")
                            {
                                migrationLogFile.WriteLine("ERROR: Unable to determine newFirmwareVersion when oldFirmwareVersion is '" + oldFirmwareVersion + "'");
                            }
                            else
                            {
                                migrationLogFile.WriteLine("newFirmwareVersion='" + newFirmwareVersion + "'");

                                String newFirmwareFilenameAndPath = "";

                                // Searches the current directory and all its subdirectories for
                                // .zyf files and takes the first whose path contains the chosen
                                // name. When several copies exist, the search order decides which
                                // one is used.
                                foreach (string s in Directory.GetFiles(".", "*.zyf", SearchOption.AllDirectories))
                                {
                                    // . for relative directory path + *.zyf + look for subdir too
                                    if (s.Contains(newFirmwareVersion))
                                    {
                                        newFirmwareFilenameAndPath = s;
                                        break;
                                    }
                                }

                                if (newFirmwareFilenameAndPath == "")
                                {
                                    migrationLogFile.WriteLine("ERROR: Unable to find ZYF file '" + newFirmwareVersion + "'");
                                }
                                else
                                {
                                    string fn = "";
                                    List<string> sl = new List<String>();
                                    // Starts as the device ID. After a firmware update it is
                                    // replaced by the freshly listed controller string, and STEP3
                                    // derives the registry device path from it.
                                    string controllerPath = controllerDeviceId;

                                    // Controllers on 556 firmware skip the update path: only
                                    // RESTORE runs and thisTc stays null, so no configuration or
                                    // calibration is written, but the registry binding is still
                                    // made.
                                    if (oldFirmwareVersion.StartsWith("556."))
                                    {
                                        migrationLogFile.WriteLine("STEP2-3: oldFirmwareVersion '" + oldFirmwareVersion + "' implies that OnBoard calibration is already built into the firmware.");
                                        migrationLogFile.WriteLine("\tTherefore, will NOT set the OnBoard calibration based on the INI file.");

                                        sl = new List<String>() { "USB", controllerLoc, "RESTORE" };
                                        migrationLogFile.WriteLine("\tSTEP2-4: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");
                                        runSelsaRex(sl);
                                    }
                                    else
                                    {
                                        // The settings file is named after the loc, so loc=1-3
                                        // gives oldSettingsFile_loc=1-3.zys in the data directory.
                                        // It is loaded back after the update.
                                        fn = migrationDataDirName + Path.DirectorySeparatorChar + "oldSettingsFile_" + controllerLoc + ".zys";

                                        sl = new List<String>() { "USB", controllerLoc, "SAVE", fn };
                                        migrationLogFile.WriteLine("STEP2-3: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");

                                        // The order SAVE, FWU, wait, LOAD matters: settings are
                                        // captured from the old firmware and written back once the
                                        // updated device is present again.
                                        runSelsaRex(sl);

                                        sl = new List<String>() { "USB", controllerLoc, "FWU", newFirmwareFilenameAndPath };
                                        migrationLogFile.WriteLine("STEP2-4: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");

                                        runSelsaRex(sl);

                                        migrationLogFile.WriteLine("Wait 10s for re-enumeration of USB device");

                                        // A fixed ten-second pause. The LOAD that follows
                                        // addresses the controller by the same loc after it
                                        // re-enumerates.
                                        System.Threading.Thread.Sleep(10000);

                                        sl = new List<String>() { "USB", controllerLoc, "LOAD", fn };
                                        migrationLogFile.WriteLine("STEP2-5: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");

                                        runSelsaRex(sl);
                                        sl = new List<String>() { "USB", controllerLoc, "SET", "0", "1" }; // SelsaRexCLI.exe USB SET 0 1
                                        migrationLogFile.WriteLine("STEP2-6: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");

                                        runSelsaRex(sl);
                                        if (!boardCalSupported)
                                        {
                                            migrationLogFile.WriteLine("STEP2-7: NA\n");

                                        }
                                        else
                                        {
                                            // The GET command is only logged. The value is
                                            // actually read through a direct connection found by
                                            // loc.
                                            sl = new List<String>() { "USB", controllerLoc, "GET", "10" };
                                            migrationLogFile.WriteLine("STEP2-7a: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");
                                            thisTc = CommsUtils.getTouchControllerFromListOfConnectedControllers(controllerLoc);

                                            TouchController.ConfigParam cpValue = null;

                                            if (thisTc != null)
                                            {
                                                cpValue = thisTc.GetConfigParam(10);
                                            }

                                            migrationLogFile.WriteLine("Done, result='" + cpValue + "'.");

                                            // Parameter 10 is set to 10 when it currently reads
                                            // 250 or could not be read; any other value is left
                                            // alone.
                                            bool cpIsChanged = true;
                                            if (cpValue != null)
                                            {
                                                if (cpValue.Value != 250) // Non-default setting
                                                {
                                                    cpIsChanged = false;
                                                }
                                            }
                                            else
                                            {
                                                migrationLogFile.WriteLine("WARNING: Unable to determine original value of ConfigParam '10'. This will be set to '10' ...");
                                            }

                                            if (cpIsChanged)
                                            {
                                                sl = new List<String>() { "USB", controllerLoc, "SET", "10", "10" };
                                                migrationLogFile.WriteLine("STEP2-7b: 'SelsaRexCLI " + String.Join(" ", sl) + "' ... ");
                                                runSelsaRex(sl);
                                            }
                                            else
                                            {
                                                migrationLogFile.WriteLine("STEP2-7b: NA\n");

                                            }
                                        }
                                        thisTc = null;
                                        // The list is rebuilt because the device has
                                        // re-enumerated. The last entry containing the loc becomes
                                        // both the connection string and controllerPath, and if
                                        // none contains it the string stays empty.
                                        List<String> listOfAllControllers2 = CommsUtils.createListOfConnectedTouchControllers(true);
                                        currentControllerString = "";
                                        foreach (String s in listOfAllControllers2)
                                        {
                                            if (s.Contains(controllerLoc))
                                            {
                                                currentControllerString = s;
                                                controllerPath = s;
                                            }
                                        }

                                        migrationLogFile.WriteLine("Attempt to re-connect to controller ...'" + currentControllerString + "'");
                                        thisTc = CommsUtils.getTouchControllerFromListOfConnectedControllers(currentControllerString);

                                        if (thisTc == null)
                                        {
                                            migrationLogFile.WriteLine("ERROR: Unable to re-connect to controller '" + currentControllerString + "'");
                                            // continue skips STEP3, so a controller that cannot be
                                            // reached after the update gets no registry binding.
                                            continue;
                                        }
                                        else
                                        {
                                            thisTc.manageBaseFirmwareRelease();
                                            // manageBaseFirmwareRelease runs on the new connection
                                            // before the support flag is read.
                                            if (!thisTc.OnBoardCalibration_isSupported)
                                            {
                                                migrationLogFile.WriteLine("ERROR - This firmware version (" + thisTc.versionStringIds.appFw +
                                                    ") does not support OnBoard Calibration");
                                            }
                                            else
                                            {

                                                // FLEXI_POSITION is raised from 1 to 2 only when the
                                                // INI asks for swapped axes. An existing value of 2
                                                // is never put back to 1.
                                                UInt16 fpValue = 1;
                                                if (swapxy)
                                                {
                                                    fpValue = 2;
                                                }

                                                ushort origValue = thisTc.GetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__FLEXI_POSITION).Value;

                                                if ((origValue == 1) && (fpValue == 2))
                                                {
                                                    migrationLogFile.WriteLine("STEP2-8: Setting FLEXI_POSITION (i.e. Swap-XY) to " + fpValue + " ...");
                                                    thisTc.SetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__FLEXI_POSITION, fpValue);
                                                }
                                                else
                                                {
                                                    migrationLogFile.WriteLine("STEP2-8: NOT changing FLEXI_POSITION (i.e. Swap-XY) from it's existing setting of " + origValue);
                                                }

                                                // SENSOR_FLIPPED is forced to 0 whatever nonzero
                                                // value it had.
                                                origValue = thisTc.GetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__SENSOR_FLIPPED).Value;
                                                if (origValue != 0)
                                                {
                                                    migrationLogFile.WriteLine("STEP2-9: Setting SENSOR_FLIPPED to 0 ...");
                                                    thisTc.SetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__SENSOR_FLIPPED, 0);
                                                }
                                                else
                                                {
                                                    migrationLogFile.WriteLine("STEP2-9: NOT changing SENSOR_FLIPPED from it's existing setting of 0");
                                                }

                                                // Inversion flags follow the same one-way rule: set
                                                // from 0 to 1 when the INI asks for it, never
                                                // cleared.
                                                fpValue = 0;
                                                if (invertX)
                                                {
                                                    fpValue = 1;
                                                }


                                                origValue = thisTc.GetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__INVERT_X).Value;
                                                if ((origValue == 0) && (fpValue == 1))
                                                {
                                                    migrationLogFile.WriteLine("STEP2-10: Setting INVERT_X to " + fpValue + " ...");
                                                    thisTc.SetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__INVERT_X, fpValue);
                                                }
                                                else
                                                {
                                                    migrationLogFile.WriteLine("STEP2-10: NOT changing INVERT_X from it's existing setting of " + origValue);
                                                }

                                                fpValue = 0;
                                                if (invertY)
                                                {
                                                    fpValue = 1;
                                                }

                                                origValue = thisTc.GetConfigParam((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__INVERT_Y).Value;
                                                if ((origValue == 0) && (fpValue == 1))
                                                {
                                                    migrationLogFile.WriteLine("STEP2-11: Setting INVERT_Y to " + fpValue + " ...");
                                                    thisTc.SetConfigParam(((int)ZXY100.ConfigParamIds.CONFIG_PARAM_ID__INVERT_Y), fpValue);
                                                }
                                                else
                                                {
                                                    migrationLogFile.WriteLine("STEP2-11: NOT changing INVERT_Y from it's existing setting of " + origValue);
                                                }

                                                // Writes the four INI points as on-board
                                                // calibration. A failure is logged, and the binding
                                                // still follows.
                                                if ((touchCalTransform != null) && (touchCalTransform.Length == 4))
                                                {
                                                    migrationLogFile.WriteLine("STEP2-12: SetTouchCalibration (from INI file) ...");

                                                    if (!thisTc.SetTouchCalibration(touchCalTransform[0], touchCalTransform[1], touchCalTransform[2], touchCalTransform[3]))
                                                    {
                                                        migrationLogFile.WriteLine("ERROR - Failed to SetTouchCalibration");
                                                    }
                                                }
                                                else
                                                {
                                                    migrationLogFile.WriteLine("ERROR - Bad transform data");
                                                }

                                            }

                                        }
                                    }

                                    // Builds the registry device path with a 20- prefix from
                                    // controllerPath. That is the device ID on the 556 path and
                                    // the re-listed controller string after an update.
                                    string devicePath = "20-" + CommsUtils.getDevicePathFromDeviceDetails(1, controllerPath);

                                    migrationLogFile.WriteLine("STEP3: Adding key to Windows Registry that creates the the touch controller <==> display binding ...");
                                    migrationLogFile.WriteLine("\tTouch controller=" + devicePath);
                                    migrationLogFile.WriteLine("\tDisplay=" + displayDeviceId);
                                    RalviLix.SetDisplayForController(devicePath, displayDeviceId);

                                    // Closes a connection left open by the configuration steps. On
                                    // the 556 path thisTc is already null.
                                    if (thisTc != null)
                                    {
                                        thisTc.Disconnect();
                                        thisTc.Dispose();
                                        thisTc = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            migrationLogFile.WriteLine("");
            // Runs after every controller has been handled, whatever the outcome.
            migrationLogFile.WriteLine("STEP4: Killing wisptis ...");
            CommonFunctions.killAllProcesses("wisptis");
            migrationLogFile.WriteLine("END-MIGRATION-RUN");
        }

        /// <summary>
        /// Runs one CLI command in-process. The first list element becomes the command, such as
        /// USB, and the list is validated by a CLI_CommandHandler and passed to
        /// ProgramCLI.ExecuteArguments. At least three elements are needed, because element 2 names
        /// the step in the console message. An invalid command ends the whole process with exit
        /// code -1.
        /// </summary>
        private bool runSelsaRex(List<String> _argumentsContainer)
        {
            bool result = false;
            ElroNia.ConsoleWrite("console.runCommand(" + _argumentsContainer[2] + ") ...", false);

            // Convert the list<string> to string[] (required by other methods).
            string[] ar = _argumentsContainer.ToArray();

            CommsDetails cd = new CommsDetails();

            cd.cmd = ar[0];
            CommandHandler commandHandler = new CLI_CommandHandler(cd);

            if (commandHandler.isCommandValid(cd.cmd, _argumentsContainer) == true)
            {
                result = ProgramCLI.ExecuteArguments(commandHandler, ar, _argumentsContainer, cd);
            }
            else
            {
                ElroNia.ConsoleWrite("ERROR_NOT_SPECIFIED (-1) - No Valid Commands!", false);
                ElroNia.FlushAll();
                Environment.Exit(-1);
            }

            return (result);

        }

        /// <summary>
        /// Saves settings for every listed controller matching the fixed device-path fragment. Each
        /// file is named &lt;prefix&gt;_&lt;id&gt;.zys, where id is the text before the first
        /// space, and the controller is addressed in the CONTROLLER= form rather than by loc.
        /// </summary>
        private void saveSettingsFileForAllControllers(string _prefix)
        {
            // This local list shadows the static field, so the stored listOfAllControllers is left
            // untouched.
            List <String> listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);

            String matchStr = "vid_14c8&pid_0005&col04#";

            foreach (String s in listOfAllControllers)
            {
                if (s.Contains(matchStr))
                {
                    string id = s.Split(new char[] { ' ' })[0];

                    string fn = _prefix + "_" + id + ".zys";
                    List<string> sl = new List<String>() { "USB", "CONTROLLER=" + id, "SAVE", fn };
                    runSelsaRex(sl);
                }
            }

        }

    }
}
