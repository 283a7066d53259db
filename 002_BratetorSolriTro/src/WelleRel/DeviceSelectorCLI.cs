/*
 * Acts as a front end that finds connected touch controllers, picks one from the command line and
 * runs the matching configuration program, relaying its console output. Main handles help and
 * version, takes a named mutex so only one instance runs, then calls handleArgs. handleArgs turns
 * the arguments into one upper-cased string to spot commands, asks CommsUtils for the device list,
 * and uses findDeviceDetails to choose a device and rewrite the arguments. launchExe then runs the
 * chosen executable and relays its output. The second namespace holds rectangle types for virtual
 * buttons, touchpad and display areas, a library version string, and small console and process
 * helpers.
 */
namespace WelleRel {
   using System;
   using System.Diagnostics;
   using System.IO;
   using System.Collections.Generic;
   using System.Reflection;
   using System.Threading;
   using System.Text.RegularExpressions;
   using System.Windows.Forms;
   using Bratetor.SolriTro;

   /// <summary>
   /// Entry point class. Every exit path goes through cliExit so the log is flushed before the
   /// process ends.
   /// </summary>
   internal static class ProgramDeviceSelectorCLI {
      /// <summary>
      /// Every branch that finishes early calls cliExit, which ends the process, so the code after
      /// each such call runs only when that branch was not taken.
      /// </summary>
      static void Main(String[] args) {
         // Tests whether the upper-cased first argument occurs inside the combined option string,
         // so "/?", "-HELP" and "HELP" all match; no arguments at all also shows help.
         if (args.Length == 0 || "/?-HELP".Contains(args[0].ToUpper())) {
            ShowHelpText();
            cliExit(0);
         }
         // The version check uses the same containment test; InLineVersion prints the application
         // and library versions on one line.
         if (args.Length != 0 && "/VERSION-VERSION".Contains(args[0].ToUpper())) {
            Console.WriteLine("DeviceSelectorCLI");
            Console.WriteLine(BuildData_SelsaRex.InLineVersion());
            cliExit(0);
         }

         const string RunOnceMutexString = "selsarexl=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u";
         // A named mutex is visible to every process in the session, so a second copy of the tool
         // finds it held and WaitOne with a zero timeout fails at once instead of waiting.
         using (Mutex runOnceMutex = new Mutex(false, RunOnceMutexString)) {
            if (!runOnceMutex.WaitOne(0, true)) {
               Console.WriteLine("Running multiple instances of this program has been disabled\r\nCheck if another instance of Selsarex (CLI or GUI) is already running.");
               // The pause keeps the message readable if the console window closes when the
               // process exits.
               Thread.Sleep(2000);
               cliExit(-1);
            }
         }

         // Stays -1 if handleArgs throws, so a fatal error still ends the process with a failure
         // code.
         int exitCode = -1;
         try {
            ElroNia.LogHeader("DeviceSelectorCLI");
            exitCode = handleArgs(args);
         } catch (Exception ex) {
            ElroNia.LogHeader("DeviceSelectorCLI: Exception");
            ElroNia.tsLog(1, ex.ToString());
            ElroNia.FlushAll("end of exception message");
            ElroNia.ConsoleWrite("SelsaRex: ERROR - Fatal error.\nPlease e-mail file ...\n'" + ElroNia.GetFileName() + "'\n ... to 'support@touchvendor.example'");
         }

         cliExit(exitCode);
         return;
      }

      /// <summary>
      /// Chooses the action from the arguments and returns the exit code for the process: 0 after
      /// list, help or version, 101 when no controller is found, the child's exit code after a
      /// launch, and -1 when no device matches or the executable is missing.
      /// </summary>
      static int handleArgs(String[] args) {
         int exitCode = -1;
         String argString, detailsOfSelectedTouchController, exeToLaunch;
         List<String> listOfConnectedTouchControllers;

         // A lone argument naming an existing firmware or settings file becomes a full command,
         // for example ["update.zyf"] becomes ["FIRMWARE_UPDATE", "update.zyf"]. If the file does
         // not exist, the arguments are left unchanged.
         if (args.Length == 1) {
            if (args[0].ToUpper().EndsWith(".ZYF")) {
               String filename = args[0];
               if (File.Exists(filename)) {
                  args = new String[] { "FIRMWARE_UPDATE", filename };
               }
            }
            else if (args[0].ToUpper().EndsWith(".ZYS")) {
               String filename = args[0];
               if (File.Exists(filename)) {
                  args = new String[] { "LOAD", filename };
               }
            }
         }

         // Executables are found under a folder relative to this program's own directory, not the
         // current directory.
         String CurrentWorkingFolder = AppDomain.CurrentDomain.BaseDirectory;
         String binFolder = @"bin\A\".Replace('\\', Path.DirectorySeparatorChar);
         exeToLaunch = "";

         // Must run before the device list is built, since it sets which controllers CommsUtils
         // reports.
         CommsUtils.defineTouchControllerSupport("standard");
         // Command words are matched against this joined, upper-cased string, so "list" and "LIST"
         // act the same; file names after file commands keep their case inside quotes.
         argString = build_argString(args);
         argString = argString.TrimEnd();

         if (argString.Contains("LIST")) {
            Console.Write("Searching for Bratetor Touchscreen Controllers ... ");
            listOfConnectedTouchControllers = CommsUtils.createListOfConnectedTouchControllers(true);
            // The list returned above is kept in a local variable, so clearing CommsUtils' list
            // here does not affect it.
            CommsUtils.clearList();
            Console.WriteLine();

            if (listOfConnectedTouchControllers.Count == 0) {
               Console.WriteLine("Unable to find any compatible Bratetor Touchscreen Controllers connected to this PC");
            }
            else {
               int count = 1;
               // Numbering starts at 1 so the printed numbers can be used directly with
               // controller=X.
               foreach (String s in listOfConnectedTouchControllers) {
                  // The greedy ".*" removes everything from "BLFW" up to the last "[sn", for
                  // example "Touch BLFW 1.2 [sn 42]" becomes "Touch  [sn 42]" and then "Touch [sn
                  // 42]" after trimming.
                  String pattern = "BLFW.*\\[sn";
                  String replacement = " [sn";
                  Regex rgx = new Regex(pattern);
                  String cleanDetails = rgx.Replace(s, replacement);
                  cleanDetails = cleanDetails.Trim();
                  ElroNia.ConsoleWrite("Controller " + count + " - " + cleanDetails);
                  count++;
               }
               ElroNia.ConsoleWrite("To select a specific controller, use the command line:");
               ElroNia.ConsoleWrite("        SelsaRexCLI controller=X <command>");

            }
            return 0;
         }

         // Clone and migrate are passed straight to the first executable folder without searching
         // for a device, and with the original arguments unchanged.
         if (argString.Contains("CLONE") || argString.Contains("MIGRATE")) {
            exeToLaunch = CurrentWorkingFolder + binFolder + "SelsaRexCLI.exe";
            return launchExe(exeToLaunch, args);
         }
         else {
            Console.Write("Searching for Bratetor Touchscreen Controllers ... ");
            listOfConnectedTouchControllers = CommsUtils.createListOfConnectedTouchControllers(true);
            CommsUtils.clearList();
            Console.WriteLine();

            // A COM port argument means a serial controller, which does not appear in the device
            // list, so an empty list is accepted in that case.
            if (listOfConnectedTouchControllers.Count == 0 && !argString.Contains("COM")) {
               if (argString.Contains("/?") || argString.Contains("-H") || argString.Contains("HELP")) {
                  ShowHelpText();
                  return 0;
               }
               else if (argString.Contains("-V") || argString == "VERSION" || argString.Contains("/V")) {
                  Console.WriteLine(BuildData_SelsaRex.Version);
                  return 0;
               }
               else {
                  Console.WriteLine("Unable to find any compatible Bratetor Touchscreen Controllers connected to this PC");
                  return 101;
               }
            }

            // Passes args by reference: the selector arguments are removed and any LOC= or COM
            // selector is put at the front of what is forwarded.
            detailsOfSelectedTouchController = findDeviceDetails(listOfConnectedTouchControllers, ref args);

            // Failures come back as text that starts with "ERROR" rather than as an exception.
            if (detailsOfSelectedTouchController.Contains("ERROR")) {
               ElroNia.ConsoleWrite(detailsOfSelectedTouchController);
            }
            else {
               // One serial model name is forwarded in the chosen-device string, and it switches
               // to the second executable folder; all other devices use the first.
               if (detailsOfSelectedTouchController.Contains("ZXY500")) {
                  binFolder = @"bin\B\".Replace('\\', Path.DirectorySeparatorChar);
               }
               exeToLaunch = CurrentWorkingFolder + binFolder + "SelsaRexCLI.exe";

               if (!File.Exists(exeToLaunch)) {
                  ElroNia.ConsoleWrite("WARNING-File missing:\n\n" + exeToLaunch);
               }
               else {
                  exitCode = launchExe(exeToLaunch, args);
               }
            }
         }
         return exitCode;
      }

      /// <summary>
      /// Picks one controller from the list using a selector found in args, then replaces args with
      /// the remaining arguments plus any device-locating argument. Returns the chosen device's
      /// details, or a text that starts with "ERROR - Unable to find device".
      /// </summary>
      static string findDeviceDetails(List<String> listOfConnectedTouchControllers, ref String[] args) {
         ElroNia.tsLog(1, "findDeviceDetails-START");
         String chosenDevice = null;

         List<String> passThroughList = new List<String>();

         // A null list is treated as a program error and thrown, which Main catches and logs as
         // fatal.
         if (listOfConnectedTouchControllers == null) {
            throw new Exception("listOfConnectedTouchControllers = null");
         }

         String selector = null;
         List<String> touchSelectOptions = new List<String>();
         touchSelectOptions.Add("SN=");
         touchSelectOptions.Add("CONTROLLER=");
         touchSelectOptions.Add("DEVICEKEY=");
         touchSelectOptions.Add("LOC=");
         touchSelectOptions.Add("TSC=");

         // Set after a model name so that the next argument is taken as its COM port instead of
         // being treated as a command.
         Boolean waitingForCOMAfterZXY = false;
         foreach (String rawArg in args) {
            String arg = rawArg.ToUpper();
            if (!waitingForCOMAfterZXY) {
               if (
                  arg.StartsWith("SN=") ||
                  arg.StartsWith("CONTROLLER=") ||
                  arg.StartsWith("DEVICEKEY=") ||
                  arg.StartsWith("LOC=") ||
                  arg.StartsWith("TSC=")
               ) {
                  // Only the first SN=/CONTROLLER=/DEVICEKEY=/LOC=/TSC= selector is kept; later
                  // ones are dropped from the forwarded arguments.
                  if (selector == null) {
                     selector = arg;
                  }
               }
               else if (arg == "ZXY500" || arg == "ZXY100") {
                  // A model name replaces any earlier selector, including a prefix selector.
                  selector = arg;
                  waitingForCOMAfterZXY = true;
               }
               else if (arg.StartsWith("COM")) {
                  // A bare COM argument also replaces the selector, but only a "model COMx" pair
                  // matches a device further down.
                  selector = arg;
               }
               else {
                  // Arguments that are not selectors are forwarded in their original case.
                  passThroughList.Add(rawArg);
               }
            }
            else {
               // The argument after a model name is always consumed; if it is not a COM port it is
               // dropped and the selector stays as just the model name, which later matches
               // nothing.
               waitingForCOMAfterZXY = false;
               if (arg.StartsWith("COM")) {
                  selector = selector + " " + arg;
               }
            }
         }

         // With no selector, the first listed controller is used, whether one or several are
         // connected; the two log branches differ only in their message.
         if (selector == null) {
            ElroNia.tsLog(1, "selector=null");
            if (listOfConnectedTouchControllers.Count == 0) {
               throw new Exception("listOfConnectedTouchControllers.Count must not be 0");
            }
            else if (listOfConnectedTouchControllers.Count == 1) {
               ElroNia.tsLog(1, "Only 1x device available");
            }
            else {
               ElroNia.tsLog(1, ">1x devices available - use the first one");
            }
            // No LOC= argument is added here, so the launched program gets no location hint for
            // this device.
            chosenDevice = listOfConnectedTouchControllers[0];
         }
         else if (
            selector.StartsWith("DEVICEKEY=") ||
            selector.StartsWith("LOC=") ||
            selector.StartsWith("SN=")
         ) {
            // The selector was upper-cased, so its value is compared against the upper-cased
            // device text, and a partial match is enough; the first device that contains it wins.
            String selectorStringValue = getValueFromString(selector);

            foreach (String item in listOfConnectedTouchControllers) {
               if (item.ToUpper().Contains(selectorStringValue)) {
                  chosenDevice = item;
                  // With a single device nothing is added and nothing is printed; the location
                  // hint is only needed when several devices could be opened.
                  if (listOfConnectedTouchControllers.Count > 1) {
                     //Supply the location of the chosen device to the next application start...
                     //... this ensures the correct one is used (when multiple devices are connected)
                     String WinUsbDevRef = CommsUtils.stripBracketsFromDeviceDetails(item);
                     ElroNia.tsLog(1, "WinUsbDevRef=" + WinUsbDevRef);

                     String location = RalviLix.GetDeviceLocationInformation(WinUsbDevRef);
                     ElroNia.tsLog(1, "location=" + location);

                     passThroughList.Insert(0, "LOC=" + location);

                     Console.WriteLine(CommsUtils.getHumanDeviceDetails(chosenDevice));
                  }
                  break;
               }
            }
         }
         else if (
            selector.Contains("CONTROLLER=") ||
            selector.Contains("TSC=")
         ) {
            int index;
            // The value is the 1-based number printed by the list command, for example
            // controller=2 selects list entry 1. A non-numeric or out-of-range value leaves
            // chosenDevice null, which becomes the error text below.
            if (int.TryParse(getValueFromString(selector), out index)) {
               index--; //list to 0-based index
               if (index < listOfConnectedTouchControllers.Count && index >= 0) {
                  //Supply the location of the chosen device to the next application start...
                  //... this ensures the correct one is used (when multiple devices are connected)
                  String WinUsbDevRef = CommsUtils.stripBracketsFromDeviceDetails(listOfConnectedTouchControllers[index]);
                  ElroNia.tsLog(1, "WinUsbDevRef=" + WinUsbDevRef);

                  String location = RalviLix.GetDeviceLocationInformation(WinUsbDevRef);
                  ElroNia.tsLog(1, "location=" + location);

                  // Unlike the serial-number path, the location is added here even when only one
                  // controller is connected.
                  passThroughList.Insert(0, "LOC=" + location);

                  chosenDevice = listOfConnectedTouchControllers[index];
                  Console.WriteLine(CommsUtils.getHumanDeviceDetails(chosenDevice));
               }
               else {
                  Console.WriteLine("Controller index not found!");
               }
            }
         }
         else {
            // Only the model-plus-port form reaches a device here, for example "ZXY500 COM3". For
            // the ZXY100 model only "COM3" is forwarded, while the ZXY500 model keeps its name so
            // that handleArgs selects the second executable folder.
            Match v = Regex.Match(selector, @"ZXY[1,5]00 COM");
            if (v.Success) {
               selector = selector.Replace("ZXY100 ", "");
               passThroughList.Insert(0, selector);
               chosenDevice = selector;
            }
         }

         if (chosenDevice == null) {
            chosenDevice = "ERROR - Unable to find device";
            if (selector != null) {
               chosenDevice = chosenDevice + " that matches the selector string '" + selector + "'";
            }
         }

         // The rewritten list replaces the caller's array through the ref parameter, so the
         // launched program never sees the selector arguments.
         args = passThroughList.ToArray();
         ElroNia.tsLog(1, "findDeviceDetails-END-result=" + chosenDevice);
         return chosenDevice;
      }

      /// <summary>
      /// Returns the text after the first '=', or null when there is no '=' after the first
      /// character or nothing follows it; for example "SN=ABC" gives "ABC".
      /// </summary>
      static string getValueFromString(String selector) {
         String value = null;
         int index = selector.IndexOf('=');
         if (index > 0) {
            value = selector.Substring(index + 1);
            if (value.Length > 0) {
               return value;
            }
         }
         return null;
      }

      static void ShowHelpText() {
         Console.WriteLine("SelsaRexCLI Usage:");
         Console.WriteLine("");
         Console.WriteLine("SelsaRexCLI -v                                 - show tool versions");
         Console.WriteLine("SelsaRexCLI -h                                 - show this help text");
         Console.WriteLine("");
         Console.WriteLine("SelsaRexCLI <command>                          - connect to USB touch controller and run command");
         Console.WriteLine("SelsaRexCLI <ZXY100|ZXY500> COMx <command>     - connect to SERIAL touch controller and run command");
         Console.WriteLine("SelsaRexCLI list                               - provide an indexed list of controllers connected");
         Console.WriteLine("SelsaRexCLI controller=X <command>             - connect to the controller indexed X and run command");
         Console.WriteLine("");
         Console.WriteLine("Available Commands");
         Console.WriteLine("     versions                                  - get controller version strings");
         Console.WriteLine("");
         Console.WriteLine("     equalize                                  - force sensor equalization");
         Console.WriteLine("     reset                                     - force a controller reset");
         Console.WriteLine("     restore_defaults                          - return controller to factory settings");
         Console.WriteLine("");
         Console.WriteLine("     firmware_update <firmware.ZYF>            - firmware update using supplied ZYF file");
         Console.WriteLine("");
         Console.WriteLine("     get <index>                               - get configuration parameter");
         Console.WriteLine("     set <index> <value>                       - set configuration parameter");
         Console.WriteLine("     status <index>                            - get status value");
         Console.WriteLine("");
         Console.WriteLine("     load <config.ZYS>                         - load supplied ZYS file");
         Console.WriteLine("     save [file]                               - save ZYS file (filename is optional)");
         Console.WriteLine("");
      }

      /// <summary>
      /// Joins the arguments with single spaces. The argument right after FIRMWARE_UPDATE,
      /// FIRMWARE_VERSION_TEST, HBR, LOAD, MIGRATE, SAVE or SILENT is quoted and keeps its case,
      /// while all others are upper-cased. For
      /// example ["load", "My File.zys"] gives: LOAD "My File.zys".
      /// </summary>
      static String build_argString(String[] args) {
         String argString = "";
         Boolean spaceNext = false;
         Boolean previousState = false;
         foreach (String s in args) {
            // previousState holds whether the argument before this one was a file command, which
            // decides how this argument is written.
            previousState = spaceNext;
            spaceNext = false;
            string uArg = s.ToUpper();
            if (
               uArg == "FIRMWARE_UPDATE" ||
               uArg == "FIRMWARE_VERSION_TEST" ||
               uArg == "HBR" ||
               uArg == "LOAD" ||
               uArg == "MIGRATE" ||
               uArg == "SAVE" ||
               uArg == "SILENT"
               ) {
               spaceNext = true;
            }
            else {
               spaceNext = false;
            }
            //If the space flag has been set, handle the argument as a filename
            if (previousState) {
               argString += "\"" + s + "\"";
            }
            else {
               argString += s.ToUpper();
            }
            argString += " ";
         }
         argString = argString.TrimEnd();
         return argString;
      }

      /// <summary>
      /// Runs the executable with the rebuilt argument string and copies its standard output to
      /// this console until it exits, then returns its exit code.
      /// </summary>
      static int launchExe(String exeToLaunch, String[] args) {
         if (!File.Exists(exeToLaunch)) {
            ElroNia.ConsoleWrite("DeviceSelectorCLI: File missing: " + exeToLaunch);
            cliExit(-1);
         }

         String argString = build_argString(args);
         argString = argString.TrimEnd();

         ElroNia.FlushAll("\nDeviceSelectorCLI: STARTING client exe ...\nexeToLaunch='" + exeToLaunch + "'\nargString='" + argString + "'\n");
         ProcessStartInfo psi = new ProcessStartInfo(exeToLaunch);
         // The child runs in the directory of the calling assembly, so relative paths it uses
         // resolve there.
         psi.WorkingDirectory = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
         psi.Arguments = argString;
         psi.UseShellExecute = false;
         // Standard output must be redirected and UseShellExecute must be false to read it;
         // standard error is not redirected and goes straight to the console.
         psi.RedirectStandardOutput = true;
         psi.RedirectStandardError = false;

         Process p = new Process();
         p.StartInfo = psi;
         p.Start();

         Boolean inlineMode = false;
         // Removes a leading timestamp of the form "12:34:56.789 - " from each relayed line.
         Regex rgx = new Regex(@"^\d*:\d*:\d*\.\d*\s-\s");
         // Reading stops once the process has exited, so any output still buffered is collected by
         // ReadToEnd below.
         do {
            String s = p.StandardOutput.ReadLine();
            if (s != null && s.Length != 0) {
               String cleanText = rgx.Replace(s, "");
               if (cleanText != null && cleanText.Length != 0) {
                  // Progress-style lines (percentages, dots, connection delays, bootloader
                  // messages) overwrite the current console line. inlineMode records that such a
                  // line is showing, so the next normal line first ends it with an empty write.
                  if (cleanText.Contains("%") || cleanText.Equals(".") || cleanText.EndsWith("..") || cleanText.Contains("device connection delay") || cleanText.Contains("Rebooting Bootloader") || cleanText.StartsWith("Bootloader found")) {
                     ElroNia.ConsoleOverWrite(cleanText);
                     inlineMode = true;
                  }
                  else {
                     if (inlineMode) {
                        ElroNia.ConsoleWrite("");
                        inlineMode = false;
                     }
                     ElroNia.ConsoleWrite(cleanText);
                  }
                  Thread.Sleep(50);
               }
            }
         }
         while (!p.HasExited);

         String output = p.StandardOutput.ReadToEnd();
         if (output.Length > 0) {
            ElroNia.ConsoleWrite("\r\n" + output);
         }
         ElroNia.tsLog(1, "DeviceSelectorCLI: client exe '" + Path.GetFileName(exeToLaunch) + "' STOPPED, exitCode=" + p.ExitCode);
         return p.ExitCode;
      }

      /// <summary>
      /// Flushes the log, then ends the process with the given code; callers never get control
      /// back.
      /// </summary>
      static void cliExit(int exitCode) {
         ElroNia.FlushAll("DeviceSelectorCLI: exit(" + exitCode + ")");
         Environment.Exit(exitCode);
      }
   }

   /// <summary>
   /// Holds the application's build data. The version text combines the assembly version, the
   /// library version and, for pre-release statuses, an expiry check based on the build date.
   /// </summary>
   class BuildData_SelsaRex {
      public enum BuildStatus { UNKNOWN, DEVELOPMENT, ALPHA, BETA, RC }
      /// <summary>
      /// Decides the expiry period in Version: UNKNOWN 3 days, ALPHA 7, BETA 14; DEVELOPMENT only
      /// adds a warning, and RC or any other status never expires.
      /// </summary>
      public static BuildStatus buildStatus = BuildStatus.RC;
      /// <summary>
      /// Placeholder text that init replaces with "App: " plus the assembly version.
      /// </summary>
      static String label = "App: xx.xx.xx";

      /// <summary>
      /// Parsed by init into buildDateTime; expiry is counted from this value.
      /// </summary>
      static String buildDateStr = "2021-08-05 16:00";
      /// <summary>
      /// Becomes true only after a successful date parse, so a failed parse makes init try again on
      /// each call.
      /// </summary>
      static Boolean initialized = false;
      static DateTime buildDateTime = DateTime.MinValue;

      /// <summary>
      /// Sets the label first, so the label is correct even when the date cannot be parsed and
      /// false is returned.
      /// </summary>
      static Boolean init() {
         if (initialized) {
            return true;
         }

         label = "App: " + getAssemblyData();
         if (DateTime.TryParse(buildDateStr, out buildDateTime) == false) {
            return false;
         }

         initialized = true;
         return initialized;
      }

      /// <summary>
      /// Formats major, minor and build as two-digit numbers, for example assembly version 4.2.7
      /// gives "04.02.07".
      /// </summary>
      public static string getAssemblyData() {
         System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
         return assemblyName.Version.Major.ToString("00") + "." + assemblyName.Version.Minor.ToString("00") + "." + assemblyName.Version.Build.ToString("00");
      }

      /// <summary>
      /// Falls back to "9999" when the build date cannot be parsed.
      /// </summary>
      public static string BuildYear() {
         if (init()) {
            return buildDateTime.Year.ToString();
         }
         return "9999";
      }

      /// <summary>
      /// Single-line form of Version for console output; it goes through the same expiry check,
      /// which can end the process.
      /// </summary>
      public static string InLineVersion() {
         return Version.Replace('\n', ' ');
      }

      /// <summary>
      /// Reading this property can end the process with -1 after showing message boxes when a
      /// pre-release build has expired or its date cannot be parsed.
      /// </summary>
      public static string Version {
         get {
            if (initialized == false) {
               init();
            }

            String result;
            result = label + "\nLibrary: " + Bratetor.SolriTro.BuildData.Version;

            ushort expirydays = 0;
            switch (buildStatus) {
               case BuildStatus.UNKNOWN: expirydays = 3;  break;
               case BuildStatus.ALPHA:   expirydays = 7;  break;
               case BuildStatus.BETA:    expirydays = 14; break;
               case BuildStatus.DEVELOPMENT: result += "\n***" + buildStatus.ToString() + " BUILD***\nNOT FOR USE IN PRODUCTION"; expirydays = 0; break;
               default:                  expirydays = 0; break;
            }

            // Only statuses with an expiry period reach the date check; a failed date parse at
            // this point exits instead of skipping the check.
            if (expirydays > 0) {
               result += "\n***" + buildStatus.ToString() + " BUILD***\nNOT FOR USE IN PRODUCTION";
               if (init() == false) {
                  String errorText1 = "Unable to determine the build date/time";
                  MessageBox.Show(errorText1, "ERROR", MessageBoxButtons.OK);
                  Console.WriteLine(errorText1);
                  String errorText2 = "Please e-mail support@touchvendor.example for more information";
                  MessageBox.Show(errorText2, "ERROR", MessageBoxButtons.OK);
                  Console.WriteLine(errorText2);
                  Environment.Exit(-1);
               }

               DateTime current = DateTime.Now;
               DateTime end = buildDateTime.AddDays(expirydays);

               if (current > end) {
                  Console.WriteLine("");
                  String errorText1 = "This " + buildStatus.ToString() + " build (" + label + "_" + Bratetor.SolriTro.BuildData.Version + ") has expired";
                  Console.WriteLine(errorText1);
                  MessageBox.Show(errorText1, "ERROR", MessageBoxButtons.OK);
                  String errorText2 = "Please e-mail support@touchvendor.example for more information";
                  MessageBox.Show(errorText2, "ERROR", MessageBoxButtons.OK);
                  Console.WriteLine(errorText2);
                  Environment.Exit(-1);
               }
               else {
                  // The cast truncates, so the added 1 rounds partial days up; for example 2.4
                  // days left gives 3.
                  ushort remainingDays = (ushort)(1 + ((end - current).TotalDays));
                  result += "\nThis build will expire in " + remainingDays + " days";
               }
            }
            return result;
         }
      }
   }
}
