/*
 * Parses a command line for a touch controller tool, picks one attached controller, runs a single
 * command on it and turns the outcome into a process exit code. runCommand normalizes the
 * arguments, drops the LOG option pairs, resolves the device selector and the command word, and
 * connects. It then dispatches by controller type and by the port's mode (bootloader or
 * application) to the Console_ handlers, each returning a ConsoleResult. All handlers share the
 * touchController field, which runCommand opens first and disposes last. ExitConsole ends the
 * whole process through Environment.Exit, so any path that calls it skips the disconnect at the
 * end of runCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bratetor.SolriTro;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace WelleRel
{
    /// <summary>
    /// Holds the state of one command-line run: the connected controller, the packet-display flags
    /// used while streaming, and the small counters the packet handlers keep between calls.
    /// </summary>
    class WelleRel_Console
    {
        /// <summary>
        /// Outcome each Console_ handler hands back to runCommand: BAD_SYNTAX ends the run through
        /// ShowBadCommandLine with exit code 107, FAIL ends it with exit code -1 after the
        /// controller is released, and PASS or NULL let runCommand return its string normally.
        /// </summary>
        private enum ConsoleResult { NULL, BAD_SYNTAX, FAIL, PASS };
        /// <summary>
        /// Chooses what Console_InterruptReports subscribes to: HBR hooks the HBR packet event,
        /// SILENT hooks the raw packet event and switches the controller into silent touch data
        /// mode; NULL is handled by neither switch there.
        /// </summary>
        private enum ConsoleType { NULL, HBR, SILENT };

        /// <summary>
        /// Set again at the start of runCommand and read when a save finishes and before returning,
        /// so the logged times cover the whole run from argument parsing onward.
        /// </summary>
        private DateTime startTime = DateTime.Now;
        /// <summary>
        /// Counts version strings read across every .zys snapshot built by the HBR handler; every
        /// 17th read pumps the message queue with Application.DoEvents.
        /// </summary>
        private int scwInterlacer = 0;

        /// <summary>
        /// Header and date lines of the .zys snapshot, rebuilt by the HBR handler each time it
        /// builds one; hwVersionZYS keeps the hardware version string read during that build.
        /// </summary>
        private string headerStringZYS = "";
        private string dateStringZYS = "";
        private string hwVersionZYS = "";

        /// <summary>
        /// The one controller every Console_ handler works on. runCommand sets it from the selected
        /// device, Console_LoadConfiguration may replace it through ref when the file names another
        /// serial number, and runCommand disconnects, disposes and clears it before returning.
        /// </summary>
        private TouchController touchController;
        private const int Timer2Interval = 200;

        /// <summary>
        /// Path given after HBR or SILENT; empty means the packet handlers only draw on screen. For
        /// HBR a .csv path gets one line per packet, a .zys path triggers a single snapshot file,
        /// and any other path gets the full screen text appended.
        /// </summary>
        private string consoleLogFile = "";

        /// <summary>
        /// Entries returned by CommsUtils while resolving the device; the LIST command prints them
        /// with a 1-based index, and Console_LoadConfiguration passes this list by ref when
        /// reconnecting by serial number.
        /// </summary>
        private List<string> listOfAllControllers;

        /// <summary>
        /// Key state shared between the polling loop in Console_InterruptReports and the packet
        /// handlers: P toggles pauseConsole, Q sets quitConsole. Both stop the HBR handler from
        /// drawing; the silent handler checks only pauseConsole.
        /// </summary>
        private bool pauseConsole;
        private bool quitConsole;

        /// <summary>
        /// Set once by the HBR handler after it writes the .zys snapshot; the wait loop in
        /// Console_InterruptReports ends as soon as it sees true.
        /// </summary>
        private bool ZysFileSaved = false;
        /// <summary>
        /// Touch count and scan-time history kept between calls of console_silentDataPacketEvent,
        /// so each redraw can show the previous packet's values next to the current ones.
        /// </summary>
        private int lastNonZeroNumTouches = 0;
        private int numTouchesThisPacket = 0;
        private int scanTime;
        private int prevScanTime;
        /// <summary>
        /// Longest progress line seen so far plus one; vShowBootloaderProgress pads shorter lines
        /// up to this width so the carriage-return overwrite erases the tail of an earlier, longer
        /// message.
        /// </summary>
        private int maxStringLength;

        public WelleRel_Console()
        {
        }

        /// <summary>
        /// Runs one invocation end to end and returns text for the caller: the LIST output, the
        /// value read by GET or SET, the SEND error text, or an empty string. The steps run in a
        /// fixed order: log setup, file-name shortcuts, normalization of the command word, removal
        /// of LOG pairs, device selection, connection checks, then dispatch. Help, version and list
        /// requests return before any controller is opened. Most failures leave through ExitConsole
        /// and never return.
        /// </summary>
        public string runCommand(string[] args)
        {

            // The log file is set up from the raw args before anything else, so the LOG options it
            // reads are still present; they are stripped from the working list further down.
            ElroNia.createNewLogFile(args);
            ElroNia.logAllConsoleOutput = true;
            ElroNia.tsLog(1, string.Concat(new string[]
                {
                    "SelsaRexCLI: "
                    , BuildData_SelsaRex.InLineVersion()
                })
            );

            // Restarts the run timer, since the field initializer ran when the object was built,
            // which can be earlier than this call.
            startTime = DateTime.Now;


            string returnString = "";



            // Joins the raw args with single spaces for the log only; for example {"get", "5"}
            // becomes "get 5". Everything below works on the list copy, not on this string.
            string consoleCmdLine = "";
            foreach (String s in args)
            {
                consoleCmdLine = consoleCmdLine + s + " ";
            }
            consoleCmdLine = consoleCmdLine.TrimEnd(' ');

            ElroNia.tsLog(1, "args = '" + consoleCmdLine + "'");


            // Default outcome: if no dispatch branch assigns a result, the run ends as bad syntax.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            List<string> arguments = new List<string>(args);

            ElroNia.tsLog(2, "#1) arguments.Count=" + arguments.Count);
            // A lone argument that names an existing file is rewritten into a full command, so
            // passing just a file path works. The extension test upper-cases a copy, but the path
            // itself is kept as given; for example cfg.zys becomes LOAD cfg.zys and fw.zyf becomes
            // FIRMWARE_UPDATE fw.zyf.
            if (arguments.Count == 1)
            {
                // is is a ZYF file?
                // SelsaRexCLI.exe <full path & filename>.zyf
                // --> FIRMWARE_UPDATE <full path & filename>.zyf

                string s = arguments[0];
                if (s.ToUpper().EndsWith(".ZYF") && System.IO.File.Exists(s))
                {
                    arguments = new List<string>();
                    arguments.Add("FIRMWARE_UPDATE");
                    arguments.Add(s);
                }

                // The .ZYFS extension counts as a firmware file only under the customization
                // option tested here; in other builds such a file stays a single argument and is
                // later treated as an unknown command word.
                if (Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS)
                {
                    if (s.ToUpper().EndsWith(".ZYFS") && System.IO.File.Exists(s))
                    {
                        arguments = new List<string>();
                        arguments.Add("FIRMWARE_UPDATE");
                        arguments.Add(s);
                    }
                }

                // is is a ZYS file?
                // SelsaRexCLI.exe <full path & filename>.zys
                // --> LOAD <full path & filename>.zys

                if (s.ToUpper().EndsWith(".ZYS") && System.IO.File.Exists(s))
                {
                    arguments = new List<string>();
                    arguments.Add("LOAD");
                    arguments.Add(s);
                }
            }


            // Upper-cases each argument, strips its leading dashes and maps aliases to canonical
            // names, and stops touching arguments once it meets FIRMWARE_UPDATE, HBR, LOAD, SAVE
            // or SILENT. Arguments after that point, usually file paths, keep their case. For
            // every other command, including GET, SET, SEND and PEEK, all parameters are
            // upper-cased, which is why later parsers test for 0X, 'D, .BIN and VERBOSE in
            // capitals. For example -fw_update a.zyf gives FIRMWARE_UPDATE with a.zyf untouched.
            Boolean legalCommandDetected = false;
            for (int i = 0; i < arguments.Count; i++)
            {
                if (legalCommandDetected == false)
                {
                    arguments[i] = arguments[i].TrimStart('-');
                    arguments[i] = arguments[i].ToUpper();

                    switch (arguments[i])
                    {
                        // Alias mapping runs before the legal-command test, so an alias such as
                        // FW_UPDATE also ends the upper-casing for the arguments after it.
                        case "EQUALISE":
                        case "EQUALIZE":
                        case "FORCE":
                        case "FORCE_EQUALISATION":
                            arguments[i] = "FORCE_EQUALIZATION";
                            break;
                        case "FW_UPDATE":
                            arguments[i] = "FIRMWARE_UPDATE";
                            break;
                        case "RESET":
                            arguments[i] = "RESET_CONTROLLER";
                            break;
                        case "RESTORE":
                            arguments[i] = "RESTORE_DEFAULTS";
                            break;
                    }

                    // Only these five words set the flag; any other value, including a device
                    // selector or GET, leaves it false so the next argument is normalized too.
                    switch (arguments[i])
                    {
                        case "FIRMWARE_UPDATE":
                        case "HBR":
                        case "LOAD":
                        case "SAVE":
                        case "SILENT":
                            legalCommandDetected = true;
                            break;
                        default:
                            legalCommandDetected = false;
                            break;
                    }

                    // Collapses spelling variants of the no-sensor reset: dashes, underscores and
                    // the words RESET and CONTROLLER are removed, and if only OVERRIDE and
                    // NOSENSOR remain the argument becomes RESET_CONTROLLER_OVERRIDE_NO_SENSOR.
                    // For example RESET_OVERRIDE_NO_SENSOR reduces to OVERRIDENOSENSOR, then to an
                    // empty string, so it is renamed; RESET_CONTROLLER reduces to an empty string
                    // at once, lacks both words, and stays as it is.
                    if (arguments[i].StartsWith("RESET_"))
                    {
                        string tempCmd = arguments[i];
                        tempCmd = tempCmd.Replace("-", "");
                        tempCmd = tempCmd.Replace("_", "");
                        tempCmd = tempCmd.Replace("RESET", "");
                        tempCmd = tempCmd.Replace("CONTROLLER", "");

                        if (tempCmd.Contains("OVERRIDE") && tempCmd.Contains("NOSENSOR"))
                        {
                            tempCmd = tempCmd.Replace("OVERRIDE", "");
                            tempCmd = tempCmd.Replace("NOSENSOR", "");
                            if (tempCmd == "")
                            {
                                arguments[i] = "RESET_CONTROLLER_OVERRIDE_NO_SENSOR";
                            }
                        }
                    }

                } // legalCommandDetected

            } // i


            //remove log & logtime options as these have now been used
            //so should not be part of the scripting command processing loop
            ElroNia.tsLog(2, "Remove logfile options from the list of arguments ...");
            ElroNia.tsLog(2, "arguments.Count=" + arguments.Count);

            // Walks backwards so RemoveRange does not shift entries still to be checked; any
            // argument starting with LOG is removed together with the one after it, taken as its
            // value. For example [LOG, OUT.TXT, VERSIONS] becomes [VERSIONS].
            for (Int32 c = arguments.Count - 1; c >= 0; c--)
            {
                if (arguments[c].ToUpper().StartsWith("LOG"))
                {
                    arguments.RemoveRange(c, 2);
                }
            }
            ElroNia.tsLog(2, "(adjusted) arguments.Count=" + arguments.Count);



            // Nothing left after removing the LOG pairs means no command was given, so the help
            // text is shown and an empty string returned.
            if (arguments.Count == 0)
            {
                ShowHelpText();
                return returnString;
            }



            string deviceDetails = "";
            string cmd = "";

            //#2) find the device to connect to - deviceDetails
            string deviceSelector = arguments[0];
            ElroNia.tsLog(2, "deviceSelector=" + deviceSelector);

            // The first argument is a device selector only if it starts with CONTROLLER=, contains
            // LOC= or SN=, or is ZXY100 or ZXY500 followed by a COM argument; the selector
            // arguments are then removed so the command word moves to index 0. Otherwise
            // deviceDetails stays empty and the first argument is taken as the command. For
            // example ZXY500 COM3 GET 5 leaves deviceDetails as "ZXY500 COM3" and arguments as
            // [GET, 5].
            if (deviceSelector.StartsWith("CONTROLLER=") || deviceSelector.Contains("LOC=") || deviceSelector.Contains("SN="))
            {
                deviceDetails = deviceSelector;
                arguments.RemoveAt(0);
            }
            else if (deviceSelector == "ZXY100" && arguments[1].StartsWith("COM"))
            {
                // A serial selector keeps the model with the port name; because the result
                // contains COM, the USB list lookups below are skipped for it.
                deviceDetails = "ZXY100 " + (arguments[1]);
                arguments.RemoveAt(0);
                arguments.RemoveAt(0);
            }
            else if (deviceSelector == "ZXY500" && arguments[1].StartsWith("COM"))
            {
                deviceDetails = "ZXY500 " + (arguments[1]);
                arguments.RemoveAt(0);
                arguments.RemoveAt(0);
            }

            ElroNia.tsLog(2, "#2) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#2) cmd=" + cmd);
            ElroNia.tsLog(2, "(adjusted) arguments.Count=" + arguments.Count);
            // A selector with nothing after it is a malformed command line; ShowBadCommandLine
            // exits with code 107.
            if (arguments.Count == 0)
            {
                ShowBadCommandLine();
                return returnString;
            }






            //pull out the command first, and if there are further arguments, the 'command index' is recorded

            byte commandArgumentIndex = 0;
            // Takes the command word and leaves the index at 1, the position of the first command
            // parameter. Handlers read their parameters from that index, and their Count checks
            // include the command word itself, so GET 5 has Count 2.
            cmd = arguments[(int)commandArgumentIndex++];




            // Try connecting to a single connected controller

            if (deviceDetails == "")
            {
                // With no selector, the first listed entry containing both vid_ and pid_ is
                // chosen; if none matches, deviceDetails reaches the connection step still empty.
                listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(false);

                foreach (string s in listOfAllControllers)
                {
                    if (s.Contains("vid_") && s.Contains("pid_"))
                    {
                        deviceDetails = s;
                        break;
                    }
                }
            }
            // try connecting via USB and then get serial number from screen
            else if (deviceDetails.Contains("COM") == false)
            {
                // A LOC= or SN= selector is wrapped in square brackets and searched for inside the
                // list entries; for example SN=1234 becomes [SN=1234]. The first entry containing
                // it replaces deviceDetails; with no match the bracketed text itself goes on to
                // the connection step.
                if (deviceDetails.Contains("LOC=") || deviceDetails.Contains("SN="))
                {
                    listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);

                    if (!deviceDetails.StartsWith("["))
                    {
                        deviceDetails = "[" + deviceDetails;
                    }

                    if (!deviceDetails.EndsWith("]"))
                    {
                        deviceDetails = deviceDetails + "]";
                    }

                    foreach (string s in listOfAllControllers)
                    {
                        // Only the list entry is upper-cased here; the selector was already
                        // upper-cased by the normalization loop, so loc= and LOC= behave the same.
                        if (s.ToUpper().Contains(deviceDetails))
                        {
                            deviceDetails = s;
                            break;
                        }
                    }
                }
                // Try connecting via index
                else if (deviceDetails.StartsWith("CONTROLLER="))
                {
                    // CONTROLLER=X uses the same 1-based numbering that LIST prints, so X is
                    // reduced by one before indexing, and X=0 is treated like X=1. For example
                    // controller=2 picks list entry 1. An index past the end leaves deviceDetails
                    // holding the bare number, which then goes to the connection step.
                    listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(false);
                    deviceDetails = deviceSelector.Remove(0, deviceSelector.IndexOf('=') + 1);
                    try
                    {
                        byte controllerIndex = byte.Parse(deviceDetails);
                        if (controllerIndex > 0)
                        {
                            controllerIndex--;
                        }

                        // verify the controller index
                        if (controllerIndex < listOfAllControllers.Count)
                        {
                            // only try to connect to an existing touch controller
                            deviceDetails = listOfAllControllers[controllerIndex];
                        }
                    }
                    catch (FormatException)
                    {
                        // ExitConsole ends the process here, so a non-numeric index never reaches
                        // the code below.
                        ExitConsole(112, "Controller index must be a number.");
                    }
                }
                else
                {
                    // Reached for a non-serial selector that is neither LOC=/SN= nor CONTROLLER=;
                    // the process exits with code 109.
                    ExitConsole(109, "Bad command line - run 'SelsaRexCLI -h' for correct syntax");
                }
            }



            ElroNia.tsLog(2, "#3) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#3) cmd=" + cmd);
            // cmd was already taken from index 0 above, so this only runs if that argument was an
            // empty string.
            if (cmd == "")
            {
                cmd = arguments[(int)commandArgumentIndex++];
            }




            // FINALLY, convert the cmd into a standard format
            cmd = cmd.Replace('-', '_');


            ElroNia.tsLog(2, "#4) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#4) cmd=" + cmd);
            // An empty command word after all selection steps is treated as bad syntax.
            if (cmd == "")
            {
                ShowBadCommandLine();
                return returnString;
            }
            //  ------------------------------------------------------------------------------------------------------
            // cmd can be read at any time
            if (cmd == "V")
            {
                // -v arrives here as V because leading dashes were trimmed and the word
                // upper-cased; version, help and list requests return before any controller is
                // opened.
                ShowSoftwareVersion();
                return returnString;
            }

            //  ------------------------------------------------------------------------------------------------------
            if (cmd == "H" || cmd == "/?" || cmd == "HELP")
            {
                // -h, help and /? all arrive here; /? keeps its slash because only leading dashes
                // are trimmed.
                ShowHelpText();
                return returnString;
            }

            // ------------------------------------------------------------------------------------------------------
            if (cmd == "LIST")
            {
                // LIST builds the whole report into returnString, which is both printed and
                // returned. Numbering starts at 1 to match the CONTROLLER=X selector, so the
                // second entry prints as "2 - ..." and is chosen with controller=2.
                listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);
                if (listOfAllControllers.Count == 0)
                {
                    returnString = "SelsaRexCLI: There are no Bratetor Touchscreen Controllers attached.";
                }
                else
                {
                    returnString = "SelsaRexCLI: The following Bratetor Touchscreen Controllers are attached ...\n";
                    returnString = returnString + "\n";
                    for (int i = 0; i < listOfAllControllers.Count; i++)
                    {
                        returnString = returnString + (i + 1) + " - " + listOfAllControllers[i] + "\n";    // show UI index starting at 1 (not 0)
                    }
                    returnString = returnString + "\n";
                    returnString = returnString + "To select a specific controller, use the command line:\n";
                    returnString = returnString + "SelsaRexCLI controller=X <command>       - connect to controller indexed X and run command\n";
                }

                ElroNia.ConsoleWrite(returnString, false);
                return returnString;
            }

            // ------------------------------------------------------------------------------------------------------
            if (cmd == "BASIC_SETUP" || cmd == "CALIBRATE" || cmd == "INTEGRATION_TEST" || cmd == "INTEGRATION_TESTS")
            {
                // These commands need the graphical tool; a notice and the help text are printed
                // and the method returns without connecting.
                ElroNia.ConsoleWrite("This command line is only supported using \"SelsaRex.exe\" and not \"SelsaRexCLI.exe\".", false);
                ShowHelpText();
                return returnString;
            }


            // ------------------------------------------------------------------------------------------------------
            if (cmd == "FIRMWARE_UPDATE" && deviceDetails.StartsWith("ZXY500 COM"))
            {
                // Serial ZXY500 devices are refused for firmware update before a connection is
                // attempted.
                ElroNia.ConsoleWrite("SelsaRexCLI: FIRMWARE_UPDATE is not yet supported for ZXY500 SERIAL devices", false);
                return returnString;
            }


            // Opens the chosen controller. Each failure below exits the process with its own code:
            // 101 when no controller comes back, 105 when it has no port or the port's type or
            // mode is None. The return statements after ExitConsole are not reached at run time
            // because ExitConsole ends the process.
            touchController = CommsUtils.getTouchControllerFromListOfConnectedControllers(deviceDetails);

            if (touchController == null)
            {
                ExitConsole(101, "Failed to connect to controller '" + deviceDetails + "'");
                return returnString;
            }

            if (touchController.commsPort == null)
            {
                ExitConsole(105, "Failed to connect to controller");
                return returnString;
            }

            if (touchController.commsPort.commsPortType == CommsPort.CommsPortType.None)
            {
                ExitConsole(105, "Failed to connect to controller");
                return returnString;
            }

            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.None)
            {
                ExitConsole(105, "Failed to connect to controller");
                return returnString;
            }


            // Waits 100 ms after connecting to a device the port flags with isElvezaHidEtsDevice,
            // before any command is sent.
            if (touchController.commsPort.isElvezaHidEtsDevice())
            {
                int intThreadDelay = 100;

                ElroNia.tsLog(3, "Thread.Sleep(" + intThreadDelay + ")");
                Thread.Sleep(intThreadDelay);
            }




            // A ZXY500 running its application in the no-sensor fail-safe state gets recovery
            // steps printed; the requested command still runs afterwards.
            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                if (touchController.zxy500.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    if (touchController.zxy500.isInFailSafe() == true)
                    {
                        if (touchController.zxy500.isInFailSafe_NoSensorMode() == true)
                        {
                            Console.WriteLine("\r\nThe touch controller has detected that there is no sensor attached");
                            Console.WriteLine("To fix this:");
                            Console.WriteLine("1) Remove power to the touch controller");
                            Console.WriteLine("2) Connect a sensor to the touch controller");
                            Console.WriteLine("3) Connect power to the touch controller");
                            Console.WriteLine("CAUTION: Attaching OR Removing a sensor without removing the power may damage the touch controller\r\n");
                        }
                    }
                }
            }







            //  ------------------------------------------------------------------------------------------------------
            ElroNia.tsLog(2, "#5) touchControllerType=" + touchController.touchControllerType);

            // Dispatch is two-level: first by controller type, then by port mode. In bootloader
            // (BL) mode only firmware update, versions and ping run, and other known commands
            // print an error and fail. Any other port mode or controller type throws an Exception
            // out of runCommand, which also bypasses the disconnect at the end.
            switch (touchController.touchControllerType)
            {
                case TouchController.TouchControllerType.ZXY100:
                    // ------------------------------------------------------------------------------------------------------
                    switch (cmd)
                    {
                        // Only ZXY100 maps these short forms to the long names; other controller
                        // types see the short forms unchanged and reject them as bad syntax.
                        case "BASIC":
                        case "GET_BASIC":
                            cmd = "GET_BASIC_SETTINGS";
                            break;
                        case "ADVANCED":
                        case "GET_ADVANCED":
                            cmd = "GET_ADVANCED_SETTINGS";
                            break;
                        case "SYSTEM_REPORT":
                            cmd = "GET_SYSTEM_REPORT";
                            break;
                        case "GLASS":
                        case "SET_GLASS":
                            cmd = "SET_GLASS_THICKNESS";
                            break;
                        case "SET_LOWER":
                        case "SET_THRESHOLD_LOWER":
                            cmd = "SET_LOWER_THRESHOLD";
                            break;
                        case "SET_UPPER":
                        case "SET_THRESHOLD_UPPER":
                            cmd = "SET_UPPER_THRESHOLD";
                            break;
                    }

                    // The port mode is read from the connected port, so the same command word can
                    // be accepted or refused depending on whether the controller is running its
                    // bootloader or its application.
                    switch (touchController.commsPort.commsPortMode)
                    {
                        case CommsPort.CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    // PING takes no parameters: anything after the command word
                                    // makes it bad syntax.
                                    if (arguments.Count != 1)
                                    {
                                        result = ConsoleResult.BAD_SYNTAX;
                                        break;
                                    }
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                case "SET_AUTO_EQUALISATION":
                                case "SET_AUTO_EQUALIZATION":
                                case "SET_DELTA_MODE":
                                case "SET_FRAME_AVERAGING":
                                case "SET_NOISE_FILTER_MASK":
                                case "SET_PIXEL_AVERAGING":
                                case "SET_PIXEL_STABILISATION":
                                case "SET_PIXEL_STABILIZATION":
                                case "SET_POINT_AND_CLICK":
                                case "SET_SERIAL_NUMBER":
                                case "SET_TRANSMIT_TIMER":
                                case "FLEX":
                                case "FLEXI":
                                case "SET_FLEXTAIL_POS":
                                case "SET_FLEXTAIL_POSITION":
                                case "SET_FLEXITAIL_POS":
                                case "SET_FLEXITAIL_POSITION":
                                case "AXIS":
                                case "SET_AXIS":
                                case "MIN_TOUCH":
                                case "SET_MIN_TOUCH":
                                case "SET_MIN_TOUCH_TIME":
                                case "MAX_TOUCH":
                                case "SET_MAX_TOUCH":
                                case "SET_MAX_TOUCH_TIME":
                                    // Old per-setting command names are refused with a pointer to
                                    // the generic set command, in both bootloader and application
                                    // mode.
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is longer available. Replace with \"SelsaRexCLI set <index> <value>\"", false);
                                    result = ConsoleResult.FAIL;
                                    break;
                                case "GET":
                                case "SET":
                                case "STATUS":
                                case "GET_BASIC_SETTINGS":
                                case "GET_ADVANCED_SETTINGS":
                                case "GET_SYSTEM_REPORT":
                                case "SET_GLASS_THICKNESS":
                                case "SET_LOWER_THRESHOLD":
                                case "SET_THRESHOLD_LOWER":
                                case "SET_UPPER_THRESHOLD":
                                case "SET_THRESHOLD_UPPER":
                                case "SET_DEVICE_MODE":
                                case "FORCE_EQUALIZATION":
                                case "RESTORE_DEFAULTS":
                                case "RESET_CONTROLLER":
                                case "CALIBRATE":
                                case "LOAD":
                                case "SAVE":
                                case "PEEK":
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"", false);
                                    result = ConsoleResult.FAIL;
                                    break;
                                default:
                                    result = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;
                        case CommsPort.CommsPortMode.APP:
                            switch (cmd)
                            {
                                case "GET":
                                    // GET and SET write their value into returnString, which
                                    // becomes runCommand's return value.
                                    result = Console_GetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "SET":
                                    result = Console_SetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "STATUS":
                                    result = Console_GetStatusValue(arguments, commandArgumentIndex);
                                    break;
                                case "GET_BASIC_SETTINGS":
                                    // The report is fetched into the zxy100 object and then read
                                    // from its field; a null field after the fetch means the read
                                    // failed.
                                    touchController.zxy100.GetBasicSettingsReport();
                                    if (touchController.zxy100.basicSettingsReport != null)
                                    {
                                        ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString(), false);
                                        result = ConsoleResult.PASS;
                                    }
                                    else
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.", false);
                                        result = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "GET_ADVANCED_SETTINGS":
                                    touchController.zxy100.GetAdvancedSettingsReport();
                                    if (touchController.zxy100.advancedSettingsReport != null)
                                    {
                                        ElroNia.ConsoleWrite(touchController.zxy100.advancedSettingsReport.ToString(), false);
                                        result = ConsoleResult.PASS;
                                    }
                                    else
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.", false);
                                        result = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "GET_SYSTEM_REPORT":
                                    touchController.zxy100.GetSystemReport();
                                    // Prints the first system reset report held by
                                    // zxy100SysReports after GetSystemReport; this branch always
                                    // reports PASS.
                                    ElroNia.ConsoleWrite(touchController.zxy100SysReports.SystemResetReportString(ZXY100SysReports.jobType.getFirst), false);
                                    result = ConsoleResult.PASS;
                                    break;
                                case "SEND":
                                    result = Console_Send(arguments, ref returnString);
                                    break;
                                case "SET_GLASS_THICKNESS":
                                    // The result starts as BAD_SYNTAX for a wrong parameter count
                                    // and moves to FAIL before the write, so only a successful
                                    // read-back of the basic settings turns it into PASS.
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 2)
                                        break;
                                    result = ConsoleResult.FAIL;
                                    try
                                    {
                                        byte thicknessIndex = Convert.ToByte(arguments[1].ToString());
                                        // Clamps the glass thickness index to 1..4: 0 becomes 1
                                        // and 9 becomes 4. A value outside 0..255 or a non-numeric
                                        // one makes Convert.ToByte throw, which the catch reports
                                        // as a parse error.
                                        thicknessIndex = thicknessIndex > 0 ? thicknessIndex : (byte)1;
                                        thicknessIndex = thicknessIndex < 4 ? thicknessIndex : (byte)4;
                                        touchController.zxy100.SetGlassThickness(thicknessIndex);
                                        touchController.zxy100.GetBasicSettingsReport();
                                        if (touchController.zxy100.basicSettingsReport != null)
                                        {
                                            ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString(), false);
                                            result = ConsoleResult.PASS;
                                        }
                                    }
                                    catch
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.", false);
                                        result = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "SET_LOWER_THRESHOLD":
                                case "SET_THRESHOLD_LOWER":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 2)
                                        break;
                                    result = ConsoleResult.FAIL;
                                    try
                                    {
                                        // Reads the current settings first so the upper threshold
                                        // is written back unchanged and only the lower one moves.
                                        byte newLowerThresholdValue = Convert.ToByte(arguments[1].ToString());

                                        touchController.zxy100.GetBasicSettingsReport();
                                        byte upperThreshold = touchController.zxy100.basicSettingsReport.UpperThreshold;

                                        // Clamps to 10..99: 5 becomes 10, 150 becomes 99, 42 stays
                                        // 42.
                                        newLowerThresholdValue = newLowerThresholdValue >= 10 ? newLowerThresholdValue : (byte)10;
                                        newLowerThresholdValue = newLowerThresholdValue < 99 ? newLowerThresholdValue : (byte)99;
                                        touchController.zxy100.SetTouchThresholds(newLowerThresholdValue, upperThreshold);
                                        touchController.zxy100.GetBasicSettingsReport();
                                        if (touchController.zxy100.basicSettingsReport != null)
                                        {
                                            ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString(), false);
                                            result = ConsoleResult.PASS;
                                        }
                                    }
                                    catch
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.", false);
                                        result = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "SET_UPPER_THRESHOLD":
                                case "SET_THRESHOLD_UPPER":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 2)
                                        break;
                                    result = ConsoleResult.FAIL;
                                    try
                                    {
                                        byte newUpperThresholdValue = Convert.ToByte(arguments[1].ToString());

                                        // Mirror of the lower-threshold case: the current lower
                                        // threshold is kept and the new upper value is clamped to
                                        // 10..99 the same way.
                                        touchController.zxy100.GetBasicSettingsReport();
                                        byte lowerThreshold = touchController.zxy100.basicSettingsReport.LowerThreshold;

                                        newUpperThresholdValue = newUpperThresholdValue >= 10 ? newUpperThresholdValue : (byte)10;
                                        newUpperThresholdValue = newUpperThresholdValue < 99 ? newUpperThresholdValue : (byte)99;
                                        touchController.zxy100.SetTouchThresholds(lowerThreshold, newUpperThresholdValue);
                                        touchController.zxy100.GetBasicSettingsReport();
                                        if (touchController.zxy100.basicSettingsReport != null)
                                        {
                                            ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString(), false);
                                            result = ConsoleResult.PASS;
                                        }
                                    }
                                    catch
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.", false);
                                        result = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "SET_AUTO_EQUALISATION":
                                case "SET_AUTO_EQUALIZATION":
                                case "SET_DELTA_MODE":
                                case "SET_FRAME_AVERAGING":
                                case "SET_NOISE_FILTER_MASK":
                                case "SET_PIXEL_AVERAGING":
                                case "SET_PIXEL_STABILISATION":
                                case "SET_PIXEL_STABILIZATION":
                                case "SET_POINT_AND_CLICK":
                                case "SET_SERIAL_NUMBER":
                                case "SET_TRANSMIT_TIMER":
                                case "FLEX":
                                case "FLEXI":
                                case "SET_FLEXTAIL_POS":
                                case "SET_FLEXTAIL_POSITION":
                                case "SET_FLEXITAIL_POS":
                                case "SET_FLEXITAIL_POSITION":
                                case "AXIS":
                                case "SET_AXIS":
                                case "MIN_TOUCH":
                                case "SET_MIN_TOUCH":
                                case "SET_MIN_TOUCH_TIME":
                                case "MAX_TOUCH":
                                case "SET_MAX_TOUCH":
                                case "SET_MAX_TOUCH_TIME":
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is longer available. Replace with \"SelsaRexCLI set <index> <value>\"", false);
                                    result = ConsoleResult.FAIL;
                                    break;
                                case "SET_DEVICE_MODE":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 2)
                                        break;
                                    // Accepts a number or a name for the mode: 0, MOUSE or
                                    // HID_MOUSE give HID mouse; 1, SINGLE or SINGLETOUCH give
                                    // single touch; 2, DUAL, MULTI or MULTITOUCH give multi touch.
                                    // The value was upper-cased by the normalization loop, so
                                    // lower-case names also match.
                                    switch (arguments[1])
                                    {
                                        case "0":
                                        case "HID_MOUSE":
                                        case "MOUSE":
                                            touchController.zxy100.SetDeviceMode(TouchController.DeviceMode.HID_MOUSE);
                                            result = ConsoleResult.PASS;
                                            break;
                                        case "1":
                                        case "SINGLE":
                                        case "SINGLETOUCH":
                                            touchController.zxy100.SetDeviceMode(TouchController.DeviceMode.SINGLE_TOUCH);
                                            result = ConsoleResult.PASS;
                                            break;
                                        case "2":
                                        case "DUAL":
                                        case "MULTI":
                                        case "MULTITOUCH":
                                            touchController.zxy100.SetDeviceMode(TouchController.DeviceMode.MULTI_TOUCH);
                                            result = ConsoleResult.PASS;
                                            break;
                                        default:
                                            ElroNia.ConsoleWrite("SelsaRexCLI: '" + arguments[1] + "' is not a legal argument for this command.", false);
                                            result = ConsoleResult.FAIL;
                                            break;
                                    }
                                    break;
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "FIRMWARE_VERSION_TEST":
                                    {
                                        // Compares the firmware file named in the first parameter
                                        // with the controller's application firmware and reports
                                        // the outcome only through the exit code: 0 equal, 1 file
                                        // newer, 2 file older, 3 different variant, -1 on file or
                                        // parse errors.
                                        string s = arguments[commandArgumentIndex];

                                        #region fileChecks

                                        // The same file checks as the firmware update run first; a
                                        // reported problem exits with -1.
                                        string fileCheckResult = FirmwareUpdate.FirmwareUpdate_FileChecks(s, ref touchController);
                                        if (fileCheckResult != "")
                                        {
                                            ExitConsole(-1, "Firmware File Error - " + fileCheckResult);
                                            break;
                                        }

                                        #endregion

                                        #region Read touch controller version number(s)
                                        string controllerVersionString = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                                        #endregion

                                        string fileVersionNumber = "";
                                        if (!touchController.commsPort.isElvezaHidEtsDevice())
                                        {
                                            // For most devices the version is taken from the file
                                            // name: three digits, any single character, two
                                            // digits, for example 123.45 inside the name. Devices
                                            // flagged by isElvezaHidEtsDevice get it from
                                            // FirmwareUpdate instead.
                                            fileVersionNumber = Regex.Match(s, @"[0-9]{3}.[0-9]{2}").ToString();
                                        }
                                        else
                                        {
                                            fileVersionNumber = FirmwareUpdate.ExtractApplicationVersionNumber(s);
                                        }

                                        // Identical strings exit with 0 at once, before any
                                        // numeric parsing.
                                        if (controllerVersionString == fileVersionNumber)
                                        {
                                            ExitConsole(0, "Firmware version '" + fileVersionNumber + "' is EQUAL to the installed firmware version");
                                        }

                                        // Both versions must split into exactly two dot-separated
                                        // numbers, all four greater than zero. For example
                                        // controller 123.45 and file 123.47 give variant 123 on
                                        // both sides and releases 45 and 47, so the file is
                                        // reported newer with exit code 1.
                                        string[] arrayControllerNumber = controllerVersionString.Split('.');
                                        string[] arrayFileNumber = fileVersionNumber.Split('.');

                                        bool failedToParseVersionNumbers = true;
                                        uint controllerVariantNumber = 0;
                                        uint controllerReleaseNumber = 0;
                                        uint fileVariantNumber = 0;
                                        uint fileReleaseNumber = 0;

                                        if (arrayControllerNumber.Length == 2 && arrayFileNumber.Length == 2)
                                        {
                                            uint.TryParse(arrayControllerNumber[0], out controllerVariantNumber);
                                            uint.TryParse(arrayControllerNumber[1], out controllerReleaseNumber);

                                            uint.TryParse(arrayFileNumber[0], out fileVariantNumber);
                                            uint.TryParse(arrayFileNumber[1], out fileReleaseNumber);

                                            if (controllerVariantNumber > 0 && controllerReleaseNumber > 0 && fileVariantNumber > 0 && fileReleaseNumber > 0)
                                            {
                                                failedToParseVersionNumbers = false;
                                            }
                                        }

                                        if (failedToParseVersionNumbers == true)
                                        {
                                            ExitConsole(-1, "An error was encountered when trying to parse the firmware version numbers");
                                        }

                                        // Release numbers are compared only when the variants
                                        // match; a different variant exits with 3 whatever the
                                        // releases are.
                                        if (controllerVariantNumber == fileVariantNumber)
                                        {
                                            if (fileReleaseNumber > controllerReleaseNumber)
                                            {
                                                ExitConsole(1, "Firmware version '" + fileVersionNumber + "' is NEWER than the installed firmware version");
                                            }

                                            if (fileReleaseNumber < controllerReleaseNumber)
                                            {
                                                ExitConsole(2, "Firmware version '" + fileVersionNumber + "' is OLDER than the installed firmware version");
                                            }
                                        }
                                        else
                                        {
                                            ExitConsole(3, "Firmware version is not the same variant");
                                        }

                                        break;
                                    }
                                case "FORCE_EQUALIZATION":
                                    result = Console_ForceEqualization(arguments);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    result = Console_RestoreDefaults(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    result = Console_ResetController(arguments);
                                    break;
                                case "CALIBRATE":
                                    result = Console_Calibrate(arguments);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "LOAD":
                                    result = Console_LoadConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "SAVE":
                                    result = Console_SaveConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "PEEK":
                                    result = Console_Peek(arguments, commandArgumentIndex);
                                    break;
                                case "PING":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 1)
                                        break;
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                default:
                                    result = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;
                        default:
                            throw new Exception();
                    }
                    break;
                // ------------------------------------------------------------------------------------------------------
                case TouchController.TouchControllerType.ZXY110:
                    // ZXY110 has its own tables: in application mode it offers no HBR, SILENT or
                    // no-sensor reset, and an unknown command keeps the initial BAD_SYNTAX.
                    switch (touchController.commsPort.commsPortMode)
                    {
                        case CommsPort.CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 1)
                                        break;
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                case "FORCE_EQUALIZATION":
                                case "RESTORE_DEFAULTS":
                                case "RESET_CONTROLLER":
                                case "CALIBRATE":
                                case "GET":
                                case "SET":
                                case "STATUS":
                                case "SAVE":
                                case "LOAD":
                                case "PEEK":
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"", false);
                                    result = ConsoleResult.FAIL;
                                    break;
                                default:
                                    result = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;
                        case CommsPort.CommsPortMode.APP:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "FORCE_EQUALIZATION":
                                    result = Console_ForceEqualization(arguments);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    result = Console_RestoreDefaults(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    result = Console_ResetController(arguments);
                                    break;
                                case "CALIBRATE":
                                    result = Console_Calibrate(arguments);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "GET":
                                    result = Console_GetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "SEND":
                                    result = Console_Send(arguments, ref returnString);
                                    break;
                                case "SET":
                                    result = Console_SetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "STATUS":
                                    result = Console_GetStatusValue(arguments, commandArgumentIndex);
                                    break;
                                case "SAVE":
                                    result = Console_SaveConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "LOAD":
                                    result = Console_LoadConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "PEEK":
                                    result = Console_Peek(arguments, commandArgumentIndex);
                                    break;
                                case "PING":
                                    // A PING with extra parameters breaks out with the result
                                    // still at its initial BAD_SYNTAX.
                                    if (arguments.Count != 1)
                                        break;
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            throw new Exception();
                    }
                    break;
                // ------------------------------------------------------------------------------------------------------
                case TouchController.TouchControllerType.ZXY150:
                case TouchController.TouchControllerType.ZXY200:
                case TouchController.TouchControllerType.ZXY300:
                case TouchController.TouchControllerType.ZXY500:
                    switch (touchController.commsPort.commsPortMode)
                    {
                        case CommsPort.CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 1)
                                        break;
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                case "GET":
                                case "SET":
                                case "STATUS":
                                case "RESTORE_DEFAULTS":
                                case "FORCE_EQUALIZATION":
                                case "RESET":
                                case "RESET_CONTROLLER":
                                case "CALIBRATE":
                                case "LOAD":
                                case "SAVE":
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"", false);
                                    result = ConsoleResult.FAIL;
                                    break;
                                default:
                                    result = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;
                        case CommsPort.CommsPortMode.APP:
                            switch (cmd)
                            {
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    result = Console_ShowVersions(arguments);
                                    break;
                                case "GET":
                                    result = Console_GetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "SET":
                                    result = Console_SetConfigParam(arguments, commandArgumentIndex, ref returnString);
                                    break;
                                case "STATUS":
                                    result = Console_GetStatusValue(arguments, commandArgumentIndex);
                                    break;
                                case "HBR":
                                    // HBR and SILENT block inside Console_InterruptReports until
                                    // the packet handler saves a .zys snapshot, the port closes,
                                    // or the process is stopped.
                                    result = Console_InterruptReports(arguments, ConsoleType.HBR);
                                    break;
                                case "SILENT":
                                    result = Console_InterruptReports(arguments, ConsoleType.SILENT);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    result = Console_RestoreDefaults(arguments);
                                    break;
                                case "FORCE_EQUALIZATION":
                                    result = Console_ForceEqualization(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    result = Console_ResetController(arguments);
                                    break;
                                case "RESET_CONTROLLER_OVERRIDE_NO_SENSOR":
                                    result = Console_ResetController_OverrideNoSensor(arguments);
                                    break;
                                case "FIRMWARE_UPDATE":
                                    result = Console_FirmwareUpdate(arguments, commandArgumentIndex);
                                    break;
                                case "CALIBRATE":
                                    result = Console_Calibrate(arguments);
                                    break;
                                case "LOAD":
                                    result = Console_LoadConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "SAVE":
                                    result = Console_SaveConfiguration(arguments, commandArgumentIndex);
                                    break;
                                case "SEND":
                                    result = Console_Send(arguments, ref returnString);
                                    break;
                                case "PING":
                                    result = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count != 1)
                                        break;
                                    Console_RunPingTest();
                                    result = ConsoleResult.PASS;
                                    break;
                                default:
                                    result = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;
                        default:
                            throw new Exception();
                    }
                    break;
                // ------------------------------------------------------------------------------------------------------
                default:
                    throw new Exception();
            }

            // Bad syntax exits with code 107 here, before the cleanup below.
            if (result == ConsoleResult.BAD_SYNTAX)
            {
                ShowBadCommandLine();
            }






            //disconnect & cleanup touchController
            if (touchController != null)
            {
                // Disconnect is skipped when the controller has no port, but Dispose and clearing
                // the field always run.
                if (touchController.commsPort != null)
                {
                    touchController.Disconnect();
                }

                touchController.Dispose();
                touchController = null;
            }

            // FAIL exits with -1 only after the controller is released; since the code is not
            // positive, ExitConsole prints no ERROR(...) tag, and the message is empty.
            if (result == ConsoleResult.FAIL)
            {
                ExitConsole(-1, "");
            }

            TimeSpan ts = DateTime.Now - startTime;
            ElroNia.FlushAll("~~~ts.TotalMilliseconds=" + ts.TotalMilliseconds);

            // Reached only for PASS or NULL results; returnString holds whatever a handler put
            // there, or stays empty.
            return returnString;
        }


        /// <summary>
        /// Does not talk to the controller; it opens the system pen and touch settings with the
        /// control command. Any parameter after CALIBRATE makes it bad syntax.
        /// </summary>
        private ConsoleResult Console_Calibrate(List<string> arguments)
        {
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 1)
            {
                // launch normal calibration wizard (via Start menu >> Settings >> Windows Panel >> Pen&Touch >> Calibrate
                Process.Start("control", "/name Microsoft.TabletPCSettings");
                result = ConsoleResult.PASS;
            }

            return result;
        }

        /// <summary>
        /// Prints the controller's version strings. The application firmware version is only asked
        /// for in APP mode and shows UNKNOWN otherwise; the other five strings are requested in
        /// either mode. Any parameter after the command word is bad syntax.
        /// </summary>
        private ConsoleResult Console_ShowVersions(List<string> arguments)
        {
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("SelsaRexCLI:", false);

                string fwVersion = "UNKNOWN";

                if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    fwVersion = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                }

                ElroNia.ConsoleWrite("Hardware               : " + touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID), false);
                ElroNia.ConsoleWrite("Firmware               : " + fwVersion, false);
                ElroNia.ConsoleWrite("Firmware Customization : " + touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID), false);
                ElroNia.ConsoleWrite("Bootloader Firmware    : " + touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID), false);
                ElroNia.ConsoleWrite("Processor Type         : " + touchController.GetVersionStringId(VersionStringId.PROCESSOR_TYPE), false);
                ElroNia.ConsoleWrite("Processor SN           : " + touchController.GetVersionStringId(VersionStringId.PROCESSOR_SN), false);
                result = ConsoleResult.PASS;
            }

            return result;
        }

        /// <summary>
        /// Times one ping in the current port mode and prints the result; the time is measured
        /// around the call, so a timeout shows how long the wait lasted. The ### format rounds to
        /// whole milliseconds, so 12.6 ms prints as 13. In a mode other than APP or BL no ping is
        /// sent and the empty mode text is reported as a timeout.
        /// </summary>
        private void Console_RunPingTest()
        {
            bool gotReplyToPingTest = false;

            string modeString = "";

            ElroNia.ConsoleWrite("SelsaRexCLI:", false);

            DateTime dtStart = DateTime.Now;
            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                modeString = "Application Device";
                gotReplyToPingTest = touchController.PingApplication();
            }
            else if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
            {
                modeString = "Bootloader Device";
                gotReplyToPingTest = touchController.PingBootloader(1);
            }
            TimeSpan t = DateTime.Now - dtStart;

            if (gotReplyToPingTest)
            {
                ElroNia.ConsoleWrite("Reply from " + modeString + ": time=" + t.TotalMilliseconds.ToString("###") + "ms", false);
            }
            else
            {
                ElroNia.ConsoleWrite("Timeout. No reply from " + modeString + " after " + t.TotalMilliseconds.ToString("###") + "ms", false);
            }
        }

        /// <summary>
        /// Parses one SEND byte from already upper-cased text. A 0X prefix means hex, a trailing 'D
        /// means decimal, and a bare number is parsed with NumberStyles.None, which takes plain
        /// digits only. For example 0X1F gives 31, 10'D gives 10 and 12 gives 12; 0X10'D is
        /// rejected because it carries both markers, and -1 or 256 fail TryParse. On false, b holds
        /// 0.
        /// </summary>
        private Boolean getByteForString(String s, out byte b)
        {
            Boolean result = false;
            System.Globalization.NumberStyles ns = System.Globalization.NumberStyles.None;
            if (s.StartsWith("0X") && s.EndsWith("'D"))
            {
                result = false;
                b = 0x00;
            }
            else
            {
                if (s.EndsWith("'D"))
                {
                    ns = System.Globalization.NumberStyles.Integer;
                    s = s.Replace("'D", "");
                }

                if (s.StartsWith("0X"))
                {
                    ns = System.Globalization.NumberStyles.HexNumber;
                    s = s.Replace("0X", "");
                }

                if (byte.TryParse(s, ns, null, out b))
                {
                    result = true;
                }
            }

            return result;
        }


        /// <summary>
        /// Sends a raw application packet: the first parameter is the message code and each further
        /// one a payload byte, all parsed by getByteForString. resultString starts as an error text
        /// and is cleared on success. If the message code itself does not parse, the result stays
        /// NULL, which runCommand treats as neither failure nor bad syntax, so the error text is
        /// returned to the caller. For example SEND 0X20 0X01 2'D sends code 0x20 with payload
        /// bytes 1 and 2.
        /// </summary>
        private ConsoleResult Console_Send(List<string> arguments, ref string resultString)
        {
            ConsoleResult result = ConsoleResult.NULL;

            resultString = "ERROR - Unable to parse the command";

            if (arguments.Count < 2)
            {
                result = ConsoleResult.BAD_SYNTAX;
            }
            else
            {
                // transmit the message
                String s = arguments[1];
                byte b;
                if (getByteForString(s, out b))
                {
                    // Message is valid HEX 
                    byte arg;

                    ProtocolPacketTX txPacket = new ProtocolPacketTX((MsgCode)b);
                    // Payload parsing stops at the first bad byte, which marks the whole command
                    // as bad syntax and sends nothing.
                    for (int i = 2; i < arguments.Count; i++)
                    {
                        s = arguments[i];

                        if (getByteForString(s, out arg))
                        {
                            txPacket.AddByte(arg);
                        }
                        else
                        {
                            result = ConsoleResult.BAD_SYNTAX;
                            break;
                        }
                    }

                    if (result != ConsoleResult.BAD_SYNTAX)
                    {
                        txPacket.FinalizePacket();
                        ElroNia.tsLog(4, "txPacket=" + txPacket.ToString());
                        ElroNia.tsLog(4, "SendApplicationPacket() ...");
                        touchController.commsPort.SendApplicationPacket(txPacket);
                        resultString = "";
                        result = ConsoleResult.PASS;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one configuration parameter. It needs exactly GET plus an index, hex with a 0X
        /// prefix or decimal, in 0..255; for example 0X1A gives 26. On success the value is printed
        /// in decimal and hex and returned through resultString as decimal text, which runCommand
        /// hands back to its caller.
        /// </summary>
        private ConsoleResult Console_GetConfigParam(List<string> arguments, byte argIndex, ref string resultString)
        {
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            resultString = "";

            if (arguments.Count == 2)
            {
                UInt32 index = 0;
                try
                {
                    String s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        index = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        index = Convert.ToUInt32(s);
                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.", false);
                    result = ConsoleResult.FAIL;
                }

                // A parse failure sets FAIL, which also skips the range check; indexes above 255
                // are reported instead of being truncated by the byte cast.
                if (result != ConsoleResult.FAIL)
                {
                    if (index < 0 || index > 255)
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Index must be between 0 and 255", false);
                        result = ConsoleResult.FAIL;
                    }
                    else
                    {
                        byte indexByte = (byte)index;
                        TouchController.ConfigParam cp = touchController.GetConfigParam(indexByte);
                        if (cp != null)
                        {
                            UInt16 uiValue = cp.Value;
                            // The line shows index and value in decimal and hex; index 26 with
                            // value 300 prints 26'd (0x1A) = 300'd (0x012C).
                            ElroNia.ConsoleWrite("Config Parameter " + indexByte + "'d (0x" + indexByte.ToString("X2") + ") = " + uiValue + "'d (0x" + uiValue.ToString("X4") + ")", false);
                            result = ConsoleResult.PASS;
                            resultString = uiValue.ToString();
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.", false);
                            result = ConsoleResult.FAIL;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one configuration parameter and verifies it by reading it back. It needs SET, an
        /// index in 0..255 and a value in 0..65535, each hex with 0X or decimal; SET 10 0X100
        /// writes 256 to parameter 10. PASS requires the read-back value to equal what was written;
        /// a null read and a different value both report a write failure.
        /// </summary>
        private ConsoleResult Console_SetConfigParam(List<string> arguments, byte argIndex, ref string resultString)
        {
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            resultString = "";

            if (arguments.Count == 3)
            {
                UInt32 index = 0;
                UInt32 value = 0;

                try
                {
                    String s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        index = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        index = Convert.ToUInt32(s);
                    }

                    s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        value = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        value = Convert.ToUInt32(s);
                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.", false);
                    result = ConsoleResult.FAIL;
                }

                if (result != ConsoleResult.FAIL)
                {
                    if (index < 0 || index > 255)
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - index must be between 0 and 255", false);
                        result = ConsoleResult.FAIL;
                    }
                    else if (value < 0 || value > 65535)
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - value must be between 0 and 65535", false);
                        result = ConsoleResult.FAIL;
                    }
                    else
                    {
                        byte indexByte = (byte)index;
                        // The range checks above make both casts lossless.
                        ushort uiValue = (ushort)value;
                        touchController.SetConfigParam(indexByte, uiValue);
                        TouchController.ConfigParam cp = touchController.GetConfigParam(indexByte);
                        if (cp != null)
                        {
                            uiValue = cp.Value;
                            if (uiValue == value)
                            {
                                ElroNia.ConsoleWrite("Config Parameter " + indexByte + "'d (0x" + indexByte.ToString("X2") + ") = " + uiValue + "'d (0x" + uiValue.ToString("X4") + ")", false);
                                result = ConsoleResult.PASS;
                                resultString = uiValue.ToString();

                            }
                            else
                            {
                                ElroNia.ConsoleWrite("SelsaRexCLI: Error - write failed for unknown reason.", false);
                                result = ConsoleResult.FAIL;
                            }
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - write failed for unknown reason.", false);
                            result = ConsoleResult.FAIL;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Streams interrupt packets to the console until told to stop. It clears the screen, takes
        /// an optional log path (a directory name is ignored), switches the port to interrupt
        /// transfers and hooks the handler chosen by the console type. The loop then polls the
        /// keyboard every 100 ms and ends only when ZysFileSaved becomes true. Afterwards the
        /// handler is unhooked and, for SILENT, silent mode is turned off on the controller.
        /// </summary>
        private ConsoleResult Console_InterruptReports(List<string> arguments, ConsoleType newConsoleType)
        {
            try
            {
                // Console.Clear throws when output is redirected; the error is ignored so a
                // redirected run still streams.
                Console.Clear();
            }
            catch
            { }

            if (arguments.Count > 1)
            {
                // The optional log path is the parameter after HBR or SILENT; it keeps its case
                // because those words end the upper-casing loop.
                consoleLogFile = arguments[1];
                if (Directory.Exists(consoleLogFile))
                {
                    consoleLogFile = "";
                }
            }

            touchController.commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            switch (newConsoleType)
            {
                case ConsoleType.HBR:
                    touchController.commsPort.hbrPacketEvent += new CommsPort.HbrPacketEvent(console_hbrPacketEvent);
                    break;
                case ConsoleType.SILENT:
                    touchController.commsPort.rawPacketEvent += new CommsPort.RawPacketEvent(console_silentDataPacketEvent);
                    touchController.SetSilentTouchDataMode(true);
                    break;
            }

            Boolean exitLoop = false;
            while (exitLoop == false && ZysFileSaved == false)
            {
                // ReadKey echoes the key; P toggles pause so a second P resumes drawing, while Q
                // sets quitConsole for the rest of the run.
                if (Console.KeyAvailable == true)
                {
                    ConsoleKeyInfo userResponse = Console.ReadKey();
                    if (userResponse.Key == ConsoleKey.P)
                    {
                        pauseConsole = !pauseConsole;
                    }

                    if (userResponse.Key == ConsoleKey.Q)
                    {
                        quitConsole = true;
                    }
                }

                // A closed port ends the process with -1 directly, without unhooking the handler
                // or releasing the controller.
                if (touchController.commsPort.portIsOpen() == false)
                {
                    System.Environment.Exit(-1);
                }

                System.Threading.Thread.Sleep(100); // ms
            }

            switch (newConsoleType)
            {
                case ConsoleType.HBR:
                    // Removing a new delegate instance works because delegates with the same
                    // target and method compare equal, so this unhooks the one added above.
                    touchController.commsPort.hbrPacketEvent -= new CommsPort.HbrPacketEvent(console_hbrPacketEvent);
                    break;
                case ConsoleType.SILENT:
                    touchController.commsPort.rawPacketEvent -= new CommsPort.RawPacketEvent(console_silentDataPacketEvent);
                    touchController.SetSilentTouchDataMode(false);
                    break;
            }

            return ConsoleResult.PASS;
        }




        /// <summary>
        /// Redraws one HBR packet at the top of the console. Bytes 0 to 4 form a header, and byte 4
        /// selects the mode that decides how the rest is decoded. Values are 16-bit little-endian
        /// pairs: bytes 0x34 then 0x12 give 0x1234 = 4660. Only the test-data modes fill
        /// listNumbers and listHex, so CSV and .zys logging record values only for those modes.
        /// </summary>
        private void console_hbrPacketEvent(object sender, HbrPacketEventArgs e)
        {
            if (pauseConsole || quitConsole)
            {
                return;
            }

            DateTime dtNow = DateTime.Now;

            // The header carries the current time with milliseconds; Ctrl+C is the only stop it
            // shows, since Q only silences drawing.
            string outString = "\n\n------ Press 'Ctrl+C' to quit ------ \t\tTime:" + dtNow.ToLongTimeString() + ":" + dtNow.Millisecond.ToString("D3");

            byte hbrFrameCounter = e.DataBuffer[0];
            outString += "\n[0] hbrFrameCounter = " + e.DataBuffer[0].ToString("D3");
            outString += "\n[1] = " + e.DataBuffer[1].ToString("D3");
            outString += "\n[2] = " + e.DataBuffer[2].ToString("D3");
            outString += "\n[3] = " + e.DataBuffer[3].ToString("D3");

            // Byte 4 is cast straight to ZXY500.HbrModes; a value with no named member takes the
            // default branch and is dumped raw.
            ZXY500.HbrModes hbrMode = (ZXY500.HbrModes)e.DataBuffer[4];

            outString += "\n[4] hbrMode = " + ((byte)hbrMode).ToString("D3") + "'d = " + hbrMode.ToString();
            outString += "\n";

            string spaceString = "                                      ";
            int hbrPacketIndex = 0;

            List<string> listNumbers = new List<string>();
            List<string> listHex = new List<string>();

            switch (hbrMode)
            {
                case ZXY500.HbrModes.Debug:
                    {
                        ushort uiValue;
                        hbrPacketIndex = 5;
                        ushort counter = 0;
                        // Reads pairs starting at byte 5 while two bytes remain, so a trailing odd
                        // byte is dropped. Values 48 to 122 are also shown as a character ('0'
                        // through 'z'), and a blank line follows every fourth value.
                        while (hbrPacketIndex < e.DataBuffer.Length - 1)
                        {
                            byte low = e.DataBuffer[hbrPacketIndex++];
                            byte high = e.DataBuffer[hbrPacketIndex++];
                            uiValue = (ushort)(high * 256 + low);

                            outString = outString + "[" + counter.ToString("D3") + "] = " + uiValue.ToString("D5");
                            outString = outString + "'d = 0x" + uiValue.ToString("X4");
                            if (uiValue >= 48 && uiValue <= 122)
                            {
                                outString = outString + " = '" + Convert.ToChar(uiValue) + "'";
                            }
                            else
                            {
                                outString = outString + " = ' '";
                            }

                            outString += "\n";
                            counter++;
                            if (counter % 4 == 0)
                            {
                                outString = outString + "\n";
                            }
                        }
                        break;
                    }
                case ZXY500.HbrModes.LiteTestData:
                case ZXY500.HbrModes.AllTestData:
                    {
                        ushort uiValue;
                        hbrPacketIndex = 5;
                        byte dataIndex = 0;
                        while (hbrPacketIndex < e.DataBuffer.Length - 1)
                        {
                            byte low = e.DataBuffer[hbrPacketIndex++];
                            byte high = e.DataBuffer[hbrPacketIndex++];
                            uiValue = (ushort)(high * 256 + low);

                            // These decimal and hex lists feed the .csv and .zys logging after the
                            // screen redraw.
                            listNumbers.Add(uiValue.ToString("D5"));
                            listHex.Add(uiValue.ToString("X4"));

                            string readableString = null;

                            // Looks up a readable name for this position in
                            // ZXY500.TestDataStrings; if several entries share the index the last
                            // one wins, and none leaves the name null, printed as empty
                            // parentheses.
                            foreach (var item in ZXY500.TestDataStrings)
                            {
                                if (item.dataIndex == dataIndex)
                                {
                                    readableString = item.name;
                                }
                            }

                            outString = outString + "\n[" + dataIndex.ToString("D2") + "] = " + uiValue.ToString("D5");
                            outString = outString + "'d = 0x" + uiValue.ToString("X4") + " (" + readableString + ")";

                            dataIndex++;
                        }
                        break;
                    }
                case ZXY500.HbrModes.AllStatusValues:
                    {
                        ushort uiValue;

                        // In this mode byte 5 holds the number of the first status value and pairs
                        // start at byte 6, so labels continue from that number; a start of 20
                        // labels the pairs 020, 021 and so on. The trailing spaces overwrite
                        // leftovers from a longer earlier screen.
                        ushort counter = (ushort)e.DataBuffer[5];

                        hbrPacketIndex = 6;
                        while (hbrPacketIndex < e.DataBuffer.Length - 1)
                        {
                            byte low = e.DataBuffer[hbrPacketIndex++];
                            byte high = e.DataBuffer[hbrPacketIndex++];
                            uiValue = (ushort)(high * 256 + low);

                            outString = outString + "\n[" + counter.ToString("D3") + "] = " + uiValue.ToString("D5");
                            outString = outString + "'d = 0x" + uiValue.ToString("X4") + spaceString;
                            counter++;
                        }
                        break;
                    }
                case ZXY500.HbrModes.OFF:
                    {
                        break;
                    }
                default:
                    {
                        // Unknown modes dump every byte of the packet, header included, in hex.
                        foreach (byte dataByte in e.DataBuffer)
                        {
                            outString = outString + "\n0x" + dataByte.ToString("X2") + " ";
                        }
                        break;
                    }
            }

            try
            {
                // Drawing from the top-left corner puts each packet over the last one; like
                // Console.Clear, this throws on redirected output and the error is ignored.
                Console.SetCursorPosition(0, 0);
            }
            catch
            { }

            Console.WriteLine(outString);

            if (consoleLogFile != "")
            {
                // A .csv log (lower-case extension only) gets one line per packet: the time
                // followed by the decimal values collected above, then the method returns.
                if (consoleLogFile.EndsWith(".csv"))
                {
                    string csvString = "";
                    csvString = csvString + dtNow.ToLongTimeString() + ":" + dtNow.Millisecond.ToString("D3");
                    foreach (string item in listNumbers)
                    {
                        csvString = csvString + ", " + item;
                    }

                    File.AppendAllText(consoleLogFile, csvString + "\n");

                    return;
                }

                else if (consoleLogFile.ToLower().EndsWith(".zys"))
                {
                    // A .zys log writes one snapshot to a new file in the current directory, named
                    // from the controller type, _HBR and the timestamp, not to the given path; the
                    // given path only selects this mode, and its extension is matched
                    // case-insensitively.
                    string timestamp = dtNow.ToString("_yyyy_MM_dd-HH_mm_ss");
                    string hbrFilename = touchController.touchControllerType.ToString();
                    hbrFilename = hbrFilename + "_HBR_" + timestamp + ".zys";

                    String fileContentsString = "";

                    string osString = "";

                    int countArray = 0;

                    // Status numbers paired in order with the collected hex values: the n-th value
                    // in listHex is written as STATUS with the n-th number here, so this order
                    // must match the order of values in the packet.
                    int[] arrayOfHbrPacketMemberAddressesToSave = { 6, 2, 242, 4, 5, 3, 36, 249, 37, 38, 39, 42, 230, 29, 232, 12, 13, 14, 240, 241, 243, 244, 245, 229, 228, 0, 233, 34, 30 };
                    {
                        //VERSION infO
                        headerStringZYS = "# This HBR information collected by SelsaRexCLI (" + BuildData_SelsaRex.InLineVersion() + ")\n";
                        dateStringZYS = "# Date " + dtNow.ToString("dd/MM/yyyy") + " (" + dtNow.DayOfWeek.ToString() + ")\r\n";
                        dateStringZYS = dateStringZYS + "# Time " + dtNow.ToString("HH:mm:ss") + "\r\n";
                        fileContentsString = fileContentsString + headerStringZYS;
                        fileContentsString = fileContentsString + dateStringZYS;

                        // Each OS detail is added only when non-empty, so missing parts leave no
                        // stray words.
                        if (OSInfo.Name != "")
                        {
                            osString = osString + OSInfo.Name;
                        }

                        if (OSInfo.Edition != "")
                        {
                            osString = osString + " " + OSInfo.Edition;
                        }

                        if (OSInfo.Bits != "")
                        {
                            osString = osString + " " + OSInfo.Bits;
                        }

                        if (OSInfo.ServicePack != "")
                        {
                            osString = osString + " " + OSInfo.ServicePack;
                        }

                        if (OSInfo.Version != null)
                        {
                            osString = osString + " (" + OSInfo.Version?.ToString() + ") ";
                        }

                        fileContentsString = fileContentsString + "# System Information\r\n";
                        fileContentsString = fileContentsString + "#\tOS Name and Version: " + osString + "\r\n";
                        fileContentsString = fileContentsString + "#\tMachineName: " + Environment.MachineName + "\r\n";

                        // Requests every version string from the first id up to the
                        // NUMBER_OF_VERSION_STRING_ID bound and writes each as VERSION, the id in
                        // two hex digits, then the text; the hardware version is also kept in
                        // hwVersionZYS.
                        for (VersionStringId vsi = VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID; vsi < VersionStringId.NUMBER_OF_VERSION_STRING_ID; vsi++)
                        {
                            int vsiInt32 = (int)vsi;

                            string temps = touchController.GetVersionStringId(vsi);

                            if (vsi == VersionStringId.HARDWARE_VERSION_STRING_ID)
                            {
                                hwVersionZYS = temps;
                            }

                            fileContentsString = fileContentsString + "\r\nVERSION " + vsiInt32.ToString("X2") + " " + temps;

                            scwInterlacer++;
                            if (scwInterlacer % 17 == 0)
                            {
                                Application.DoEvents();
                            }
                        }

                        //STATUS Values
                        foreach (string s in listHex)
                        {
                            fileContentsString = fileContentsString + "\nSTATUS " + arrayOfHbrPacketMemberAddressesToSave[countArray].ToString("X2") + " " + s;
                            countArray++;
                        }

                        // The snapshot is written only once per run; the same flag ends the wait
                        // loop in Console_InterruptReports, which then unhooks this handler.
                        if (ZysFileSaved == false)
                        {
                            ZysFileSaved = true;
                            File.WriteAllText(hbrFilename, fileContentsString + "\n");

                            return;
                        }
                    }
                }

                else
                {
                    // Any other log path gets the same text as the screen, followed by blank
                    // lines, appended for each packet.
                    File.AppendAllText(consoleLogFile, outString + "\n\n\n\n");
                }
            }
        }


        // ------------------------------------------------------------------------------------------------------
        private void console_silentDataPacketEvent(object sender, RawDataPacketEventArgs e)
        {
            // Silent-mode packets are shown as a hex dump, six bytes per line, followed by fields
            // at fixed positions: byte 60 is the touch count and bytes 61 (low) and 62 (high) the
            // scan time, so 0x10 and 0x02 give 0x0210 = 528. The buffer therefore needs at least
            // 63 bytes. Only pause stops the drawing here; Q has no effect in this handler.
            if (pauseConsole)
            {
                return;
            }

            string outString = "";

            DateTime dtNow = DateTime.Now;

            outString = outString + dtNow.ToLongTimeString() + ":" + dtNow.Millisecond.ToString("D3") + "\n";

            int newLineCount = 0;
            foreach (byte b in e.DataBuffer)
            {
                outString = outString + "0x" + b.ToString("X2") + "\t";
                newLineCount++;
                if (newLineCount % 6 == 0)
                {
                    outString += "\n";
                }
            }

            // decode:
            numTouchesThisPacket = e.DataBuffer[60];
            outString = outString + "\nnumTouchesThisPacket = " + numTouchesThisPacket.ToString("D3") + "'d = 0x" + numTouchesThisPacket.ToString("X4");

            // A zero count does not overwrite the last non-zero one, so the screen keeps showing
            // the most recent touch count between touches.
            if (numTouchesThisPacket != 0)
            {
                lastNonZeroNumTouches = numTouchesThisPacket;
            }
            outString = outString + "\nlastNonZeroNumTouches = " + lastNonZeroNumTouches.ToString("D3") + "'d = 0x" + lastNonZeroNumTouches.ToString("X4");

            // The previous scan time is saved before reading the new one, so both appear on each
            // redraw.
            prevScanTime = scanTime;
            scanTime = e.DataBuffer[61] + 256 * e.DataBuffer[62];
            outString = outString + "\nscanTime = " + scanTime.ToString("D5") + "'d = 0x" + scanTime.ToString("X4");
            outString = outString + "\nprevScanTime = " + prevScanTime.ToString("D5") + "'d = 0x" + prevScanTime.ToString("X4");

            try
            {
                Console.SetCursorPosition(0, 0);
            }
            catch (Exception) { }
            Console.WriteLine(outString);

            if (consoleLogFile != "")
            {
                File.AppendAllText(consoleLogFile, outString + "\n\n\n\n");
            }
        }
        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_GetStatusValue(List<string> arguments, byte argIndex)
        {
            // Handles STATUS in two forms. With one index (Count 2) it reads that status value and
            // checks the reply carries the same id, printing decimal and hex; a null reply or
            // another id is a failure. With more parameters the whole list goes to StatusConsole
            // from the index onward, and PASS depends on its Run result, a false Run leaving
            // BAD_SYNTAX. No index at all is bad syntax.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count < 2)
                result = ConsoleResult.BAD_SYNTAX;
            // return current value
            else if (arguments.Count == 2)
            {
                UInt32 index = 0;
                try
                {
                    String s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        index = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        index = Convert.ToUInt32(s);

                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.", false);
                    result = ConsoleResult.FAIL;
                }

                if (result != ConsoleResult.FAIL)
                {
                    if (index < 0 || index > 255)
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Index must be between 0 and 255", false);
                        result = ConsoleResult.FAIL;
                    }
                    else
                    {
                        byte indexByte = (byte)index;
                        TouchController.StatusValue sv = touchController.GetStatusValue(indexByte);
                        ushort uiValue = 0;

                        if (sv == null || sv.Id != indexByte)
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to read Status Value " + indexByte.ToString("D3") + "'d (0x" + indexByte.ToString("X2") + ")", false);
                            result = ConsoleResult.FAIL;
                        }
                        else
                        {
                            uiValue = sv.Value;
                            ElroNia.ConsoleWrite("Status Value " + indexByte.ToString("D3") + "'d (0x" + indexByte.ToString("X2") + ") = " + uiValue.ToString("D5") + "'d (0x" + uiValue.ToString("X4") + ")", false);

                            result = ConsoleResult.PASS;
                        }

                    }
                }
            }
            //match to supplied value
            //match within delay (S) with poll time (MS)
            else
            {
                StatusConsole sc = new StatusConsole(arguments, argIndex, ref touchController);
                if (sc.Run())
                {
                    result = ConsoleResult.PASS;
                }
            }

            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_SaveConfiguration(List<string> arguments, byte argIndex)
        {
            // Saves the controller configuration to a file. The file name is optional; with none,
            // an empty name goes to setFilename and the name actually used is read back with
            // getFilename afterwards. Progress is polled every 100 ms until it reaches 100, and
            // success then needs the file to exist. A rejected name exits the process with -1.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            String sFileName = "";

            if (arguments.Count == 1 || arguments.Count == 2)
            {
                if (arguments.Count == 2)
                {
                    sFileName = arguments[argIndex];
                }

                SaveConfigurationFile scf = new SaveConfigurationFile(ref touchController);

                if (scf.setFilename(sFileName) == false)
                {
                    ExitConsole(-1, "Unable to save configuration to file '" + sFileName + "'");
                }
                else
                {
                    ElroNia.tsLog(2, "scf.SaveConfiguration() ...");
                    scf.saveConfiguration();
                    int progress;
                    do
                    {
                        progress = scf.GetProgress();
                        ElroNia.ConsoleOverWrite("progress = " + progress.ToString("D3") + "% ");
                        Thread.Sleep(100);
                    } while (progress < 100);
                    ElroNia.tsLog(2, "Done");

                    sFileName = scf.getFilename();
                    if (System.IO.File.Exists(sFileName))
                    {
                        long lngFileSizeInBytes = 0;
                        // Re-reads the file size until it is non-zero, with no pause between
                        // reads, so the printed byte count comes from the written file.
                        do
                        {
                            FileInfo f = new FileInfo(sFileName);
                            lngFileSizeInBytes = f.Length;
                        } while (lngFileSizeInBytes == 0);

                        ElroNia.ConsoleWrite("\r\nFile '" + sFileName + "' saved (" + lngFileSizeInBytes + " bytes)", false);
                        result = ConsoleResult.PASS;
                    }
                    else
                    {
                        result = ConsoleResult.FAIL;
                    }

                    ElroNia.FlushAll("Time Taken (ms) = " + (DateTime.Now - startTime).TotalMilliseconds);
                }
            }

            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_LoadConfiguration(List<string> arguments, byte argIndex)
        {
            // Loads a configuration file into the controller; it needs exactly LOAD and a file
            // name. A missing file fails before the controller is touched.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 2)
            {
                String sFileName = arguments[argIndex++];

                // Contains is used rather than EndsWith, so setup becomes setup.zys while a name
                // such as setup.zys.bak is kept as given.
                if (sFileName.ToLower().Contains(".zys") == false)
                {
                    ElroNia.ConsoleWrite("Appending extension '.zys' to filename", false);
                    sFileName = sFileName + ".zys";
                }

                if (System.IO.File.Exists(sFileName) == false)
                {
                    ElroNia.ConsoleWrite("File '" + sFileName + "' not found.", false);
                    result = ConsoleResult.FAIL;
                }
                else
                {

                    int iUSBserialNumber_filepart;
                    // A file name carrying a serial number between its last apostrophe and its
                    // last closing bracket, for example ending in '1234].zys, ties the file to
                    // that controller: if the text parses as a number and differs from the
                    // connected serial number, the current controller is disconnected and the one
                    // with that serial number is connected instead. An apostrophe at position 0 is
                    // not treated as a marker.
                    int startIndex = sFileName.LastIndexOf('\'');
                    if (startIndex > 0)
                    {
                        iUSBserialNumber_filepart = -1;
                        startIndex++;

                        int endIndex = sFileName.LastIndexOf(']');
                        string temps = sFileName.Substring(startIndex, endIndex - startIndex);
                        if (int.TryParse(temps, out iUSBserialNumber_filepart))
                        {
                            // disconnect if different
                            if (touchController.GetCommsSerialNumber() != temps)
                            {
                                //this is important to allow FIRMWARE_UPDATE to be run through SelsaRexCLI with other controllers connected
                                touchController.Disconnect();
                                // connect to a controller attached on settings from filename

                                CommsUtils.ConnectBySerialNumber(ref touchController, ref listOfAllControllers, iUSBserialNumber_filepart);
                            }

                            if (touchController != null)
                            {
                                // A replacement without a port means the controller named in the
                                // file is not attached, so the load fails here.
                                if (touchController.commsPort == null)
                                {
                                    ElroNia.ConsoleWrite("\nERROR - The file provided is intended for a touch controller with a specific USB serial number, but it is not attached.", false);
                                    result = ConsoleResult.FAIL;
                                }
                            }
                        }
                    }

                    if (result != ConsoleResult.FAIL)
                    {
                        if (touchController.commsPort != null)
                        {
                            LoadConfigurationFile lcf = new LoadConfigurationFile(sFileName, ref touchController);

                            // The file is read and checked before anything is written; a non-empty
                            // check message fails the load with that message.
                            lcf.readFile();

                            String fileCheck = lcf.fileChecks();
                            if (fileCheck == "")
                            {
                                lcf.LoadConfiguration(LoadConfigurationFile.LoadState.CLI);

                                // Progress is polled every 50 ms until it reaches 100; the value
                                // 255 marks an aborted load. ElroNia.logAllConsoleOutput is
                                // switched off for the loop and back on after it.
                                int progress = 0;
                                ElroNia.logAllConsoleOutput = false;
                                do
                                {
                                    progress = lcf.GetProgress();
                                    if (progress == 255)
                                    {
                                        break;
                                    }
                                    // GetProgress is called a second time for the printed figure,
                                    // so the shown percentage can be newer than the value the loop
                                    // tests.
                                    int iPercentComplete = lcf.GetProgress();
                                    ElroNia.ConsoleOverWrite("Progress = " + iPercentComplete + "%");
                                    Thread.Sleep(50);
                                } while (progress < 100);
                                ElroNia.logAllConsoleOutput = true;

                                // On abort the failing parameter index and value are printed, and
                                // the controller is restored to factory settings through
                                // Console_RestoreDefaults with a one-item list, which satisfies
                                // its Count check.
                                if (progress == 255)
                                {
                                    ElroNia.ConsoleWrite("\nSelsaRexCLI: Error - Load of Configuration File aborted.\nConfig Parameter index " + lcf.GetLoadFailedIndex() + " could not be set to the value " + lcf.GetLoadFailedValue() + ".", false);
                                    Console_RestoreDefaults(new List<string>() { "restore_defaults" });
                                    result = ConsoleResult.FAIL;
                                }
                                else
                                {
                                    // As in the save path, the size is re-read until non-zero
                                    // before the success line is printed.
                                    long lngFileSizeInBytes = 0;
                                    do
                                    {
                                        FileInfo f = new FileInfo(sFileName);
                                        lngFileSizeInBytes = f.Length;
                                    } while (lngFileSizeInBytes == 0);

                                    ElroNia.ConsoleWrite("\nFile '" + sFileName + "' loaded (" + lngFileSizeInBytes + " bytes)", false);
                                    result = ConsoleResult.PASS;
                                }
                            }
                            else
                            {
                                ElroNia.ConsoleWrite("SelsaRexCLI: Error - Load Configuration Error - " + fileCheck, false);
                                result = ConsoleResult.FAIL;
                            }
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("\nERROR - Controller is not connected.", false);
                            result = ConsoleResult.FAIL;
                        }
                    }
                }
            }

            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_ForceEqualization(List<string> arguments)
        {
            // Runs a forced equalization; like the reset and restore handlers below, it accepts no
            // parameters and reports PASS once the call returns.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("ForceEqualization ...", false);
                touchController.ForceEqualization();
                ElroNia.ConsoleWrite("Done.", false);
                result = ConsoleResult.PASS;
            }
            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_ResetController(List<string> arguments)
        {
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("ResetController ...", false);
                touchController.ResetController();
                ElroNia.ConsoleWrite("Done.", false);
                result = ConsoleResult.PASS;
            }
            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_ResetController_OverrideNoSensor(List<string> arguments)
        {
            // The no-sensor reset runs only on a ZXY500; the other types in its dispatch table get
            // bad syntax, which exits with 107.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
            {
                if (arguments.Count == 1)
                {
                    ElroNia.ConsoleWrite("ResetController_OverrideNoSensor ...", false);
                    touchController.ResetController_OverrideNoSensor();
                    ElroNia.ConsoleWrite("Done.", false);
                    result = ConsoleResult.PASS;
                }
            }

            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_RestoreDefaults(List<string> arguments)
        {
            // Restores factory settings; Console_LoadConfiguration also calls this after an
            // aborted load.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("RestoreDefaults ...", false);
                touchController.RestoreFactorySettings();
                ElroNia.ConsoleWrite("Done.", false);
                result = ConsoleResult.PASS;
            }
            return result;
        }

        // ------------------------------------------------------------------------------------------------------
        private ConsoleResult Console_FirmwareUpdate(List<string> arguments, int argIndex)
        {
            // Updates firmware from the file named in the first parameter. The file is checked
            // against the controller first, and a check message exits with 108. The update then
            // runs while this method polls every 100 ms, showing progress and pumping messages,
            // until bFirmwareUpdateInProgress clears. An error flag exits with 200 and the last
            // progress message; otherwise the result is PASS.
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 2)
            {
                string fullPathFilename = arguments[argIndex];
                ElroNia.tsLog(1, "START, C_FU()");
                string versionStringBeforeFUpdate = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                string hwVersionString = touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);

                #region fileChecks

                string fileCheckResult = FirmwareUpdate.FirmwareUpdate_FileChecks(fullPathFilename, ref touchController);
                if (fileCheckResult != "")
                {
                    ExitConsole(108, "Firmware Update Error - " + fileCheckResult);
                    result = ConsoleResult.FAIL;
                    return result;
                }

                #endregion

                // If any part of the FW_Update fails, it will write the exit and reboot, so this result should always be false
                result = ConsoleResult.FAIL;

                FirmwareUpdate.runFirmwareUpdate(fullPathFilename, ref touchController);

                while (FirmwareUpdate.bFirmwareUpdateInProgress)
                {
                    // vShowBootloaderProgress may itself end the process with 110 when the
                    // progress message contains ERR.
                    vShowBootloaderProgress(FirmwareUpdate.Progress);
                    Application.DoEvents();
                    Thread.Sleep(100);
                }

                ElroNia.ConsoleWrite("\nDone.", false);

                if (FirmwareUpdate.bFirmwareUpdateError)
                {
                    ExitConsole(200, FirmwareUpdate.Progress.Message);
                }
                else
                {
                    result = ConsoleResult.PASS;
                }
            }

            ElroNia.tsLog(1, "END, C_FU(), result=" + result);
            return result;
        }

        /// <summary>
        /// Reads controller memory one byte at a time, only under the customization option tested
        /// first; other builds treat PEEK as bad syntax. APP, HASH and RSA are presets with a fixed
        /// start address, byte count and binary output file. Otherwise the first parameter is a hex
        /// start address, optionally followed by a decimal count and then VERBOSE or an output
        /// file. During parsing FAIL marks an accepted request; it becomes PASS after the dump,
        /// while BAD_SYNTAX means the request was refused.
        /// </summary>
        private ConsoleResult Console_Peek(List<string> arguments, byte argIndex)
        {
            if (Customizations.thisCustomization != Customizations.CustomizationOptions.BRATETOR_INTERNAL)
                return ConsoleResult.BAD_SYNTAX;

            UInt32 startValue = 0;
            UInt32 count = 0;
            Boolean verboseOutput = false;
            string outFilename = "";
            Boolean outBin = false;
            ConsoleResult result = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count >= 2)
            {
                switch (arguments[1])
                {
                    case "APP":
                        if (arguments.Count != 2)
                            break;
                        startValue = 0x08008000;
                        count = 0xffff;
                        verboseOutput = false;
                        outFilename = "app.bin";
                        outBin = true;
                        result = ConsoleResult.FAIL;
                        break;
                    case "HASH":
                        if (arguments.Count != 2)
                            break;
                        startValue = 0x0801D000;
                        count = 0x20;
                        verboseOutput = false;
                        outFilename = "hash.bin";
                        outBin = true;
                        result = ConsoleResult.FAIL;
                        break;
                    case "RSA":
                        if (arguments.Count != 2)
                            break;
                        startValue = 0x0801D040;
                        count = 0x100;
                        verboseOutput = false;
                        outFilename = "rsa.bin";
                        outBin = true;
                        result = ConsoleResult.FAIL;
                        break;

                    default:
                        // trim off "0x" & leading '0'
                        String sHex = arguments[argIndex++];
                        if (sHex.StartsWith("0X"))
                        {
                            sHex = sHex.Substring(2);
                        }
                        sHex = sHex.TrimStart('0');

                        if (UInt32.TryParse(sHex, System.Globalization.NumberStyles.HexNumber, null, out startValue))
                        {
                            // PEEK with an address alone reads one byte to the screen. With a
                            // count, a fourth parameter is either VERBOSE (screen, or a file named
                            // by a fifth parameter) or a file name. A .BIN file receives raw
                            // bytes, and if VERBOSE was also given both are dropped and plain hex
                            // goes to the screen; a .TXT file receives hex text; any other
                            // extension is bad syntax. Extensions are matched in capitals because
                            // PEEK parameters are upper-cased on entry.
                            if (arguments.Count == 2)
                            {
                                count = 1;
                                verboseOutput = false;
                                outFilename = "";
                                outBin = false;
                            }
                            else if (arguments.Count >= 3)
                            {
                                if (UInt32.TryParse(arguments[2], out count))
                                {
                                    if (arguments.Count >= 4)
                                    {
                                        if (arguments[3] == "VERBOSE")
                                        {
                                            verboseOutput = true;
                                            outFilename = "";
                                            outBin = false;
                                            if (arguments.Count == 5)
                                            {
                                                outFilename = arguments[4];
                                            }
                                            result = ConsoleResult.FAIL;
                                        }
                                        else
                                        {
                                            outFilename = arguments[3];
                                        }

                                        if (outFilename == "")
                                        {
                                            outFilename = "";
                                            outBin = false;
                                            result = ConsoleResult.FAIL;
                                        }
                                        else if (outFilename.EndsWith(".BIN"))
                                        {
                                            if (verboseOutput == true)
                                            {
                                                verboseOutput = false;
                                                outFilename = "";
                                                outBin = false;
                                                result = ConsoleResult.FAIL;
                                            }
                                            else
                                            {
                                                verboseOutput = false;
                                                outBin = true;
                                                result = ConsoleResult.FAIL;
                                            }
                                        }
                                        else if (outFilename.EndsWith(".TXT"))
                                        {
                                            outBin = false;
                                            result = ConsoleResult.FAIL;
                                        }
                                        else
                                        {
                                            verboseOutput = false;
                                            outFilename = "";
                                            outBin = false;
                                            result = ConsoleResult.BAD_SYNTAX;
                                        }
                                    }
                                }
                            }

                        }
                        break;
                }

                // Only an accepted request reaches the dump. Screen output starts with the start
                // address; a file is opened as a raw stream for .BIN and as a text writer
                // otherwise.
                if (result == ConsoleResult.FAIL)
                {
                    if (outFilename == "")
                        Console.WriteLine(startValue.ToString("X8") + " :");

                    System.IO.FileStream FS = null;
                    System.IO.StreamWriter SW = null;
                    if (outFilename != "")
                    {
                        if (outBin == true)
                        {
                            // FileMode.Create replaces any existing file of that name.
                            FS = new System.IO.FileStream(outFilename, System.IO.FileMode.Create);
                            Console.WriteLine("Writing to file ...");
                        }
                        else
                        {
                            Console.WriteLine("Writing to file ...");
                            // A StreamWriter opened on a path alone also overwrites an existing
                            // file; below, each text line is flushed as soon as it is written.
                            SW = new System.IO.StreamWriter(outFilename);

                        }
                    }

                    byte sleepTimeCount = 0;
                    DateTime dtStart = DateTime.Now;
                    string sPeekResult = "NAK";
                    for (UInt32 c = 0; c < count; c++)
                    {
                        byte peekResult = 0x00;
                        // One Peek per address; a result above 0xFF is not taken as a byte, so the
                        // previous text is reused (NAK before any good reply) and a binary file
                        // receives 0 for that address.
                        touchController.Peek(startValue);

                        // update my counter for terminal output
                        Console.Write("\r" + c.ToString("D5"));

                        // process the reply into a string
                        if (touchController.ui16PeekResult <= 0xff)
                        {
                            peekResult = (byte)touchController.ui16PeekResult;
                            sPeekResult = peekResult.ToString("X2");
                        }

                        //output to terminal
                        if (outFilename == "")
                        {
                            if (verboseOutput == false)
                            {
                                Console.Write(sPeekResult + "  ");
                            }
                            else
                            {
                                // Verbose screen lines show address, hex, decimal and the byte as
                                // a character; the text is parsed back from sPeekResult, so a NAK
                                // prints question marks.
                                byte byteResult = 0;
                                if (Byte.TryParse(sPeekResult, System.Globalization.NumberStyles.HexNumber, null, out byteResult) == true)
                                    Console.WriteLine(startValue.ToString("X8") + " : 0x" + sPeekResult + " = " + byteResult.ToString("D3") + "'d = '" + Convert.ToChar(byteResult).ToString() + "'");
                                else
                                    Console.WriteLine(startValue.ToString("X8") + " : ??");
                            }
                        }

                        //output to file
                        else
                        {
                            if (outBin == true)
                            {
                                FS.WriteByte(peekResult);
                            }
                            else
                            {
                                if (verboseOutput == false)
                                {
                                    SW.WriteLine(sPeekResult);
                                    SW.Flush();
                                }
                                else
                                {
                                    SW.WriteLine(startValue.ToString("X8") + " : " + sPeekResult);
                                    SW.Flush();
                                }
                            }

                            // While writing to a file, every 100 bytes the remaining time is
                            // estimated from the average so far. With count 0xFFFF and 5 s elapsed
                            // at c = 99, each byte takes about 0.0505 s, 65436 bytes remain, and
                            // the estimate is 3304 s, shown as 00h:55m04s.
                            Thread.Sleep(1);
                            sleepTimeCount++;
                            if (sleepTimeCount == 100)
                            {
                                sleepTimeCount = 0;
                                TimeSpan ts = DateTime.Now - dtStart;
                                float averageSecondsPerPacket = (float)ts.TotalSeconds;
                                averageSecondsPerPacket = averageSecondsPerPacket / c;
                                int timeLeftSeconds = (int)(((float)(count - c)) * averageSecondsPerPacket);
                                TimeSpan timeLeftTimeSpan = new TimeSpan(0, 0, timeLeftSeconds);
                                Console.Write("\rTime left----" + timeLeftTimeSpan.Hours.ToString("D2") + "h:" + timeLeftTimeSpan.Minutes.ToString("D2") + "m" + timeLeftTimeSpan.Seconds.ToString("D2") + "s"); ;
                            }
                        }

                        // update the startValue
                        startValue = startValue + 1;
                    }

                    // Both outputs are closed after the loop, so buffered file data is written out
                    // before the result turns to PASS.
                    if (FS != null)
                    {
                        FS.Close();
                        FS.Dispose();
                        Console.WriteLine("File write complete.");
                    }

                    if (SW != null)
                    {
                        SW.Close();
                        SW.Dispose();
                        Console.WriteLine("File write complete.");
                    }

                    result = ConsoleResult.PASS;
                }
            }

            return result;
        }

        /// <summary>
        /// Prints the tool's build version; no controller is opened for this.
        /// </summary>
        private void ShowSoftwareVersion()
        {
            Console.WriteLine("SelsaRexCLI:");
            Console.WriteLine(BuildData_SelsaRex.InLineVersion());
        }

        /// <summary>
        /// Every bad-syntax path ends here: the process exits with code 107 and a hint to run -h.
        /// </summary>
        private void ShowBadCommandLine()
        {
            ExitConsole(107, "Bad command line - run 'SelsaRexCLI -h' for correct syntax");
        }

        /// <summary>
        /// Prints usage only; it neither connects nor exits, so callers return right after it.
        /// </summary>
        private void ShowHelpText()
        {
            Console.WriteLine("SelsaRexCLI Usage:");
            Console.WriteLine("");

            Console.WriteLine("SelsaRexCLI -v                                  - show tool versions"); ;
            Console.WriteLine("SelsaRexCLI -h                                  - show help text"); ;
            Console.WriteLine("");

            Console.WriteLine("SelsaRexCLI <command>                           - connect to USB touch controller and run command");
            Console.WriteLine("SelsaRexCLI <ZXY100|ZXY500> COMx <command>     - connect to SERIAL touch controller and run command");
            Console.WriteLine("SelsaRexCLI list                                - list the Bratetor touchscreen controllers connected");
            Console.WriteLine("SelsaRexCLI controller=X <command>              - connect to the controller indexed X and run command");
            Console.WriteLine("");

            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI versions                            - get controller version strings");
            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI equalize                            - force sensor equalization");
            Console.WriteLine("SelsaRexCLI reset                               - force a controller reset");
            Console.WriteLine("SelsaRexCLI restore_defaults                    - return controller to factory settings");
            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI firmware_update <filename>          - firmware update using ZYF file");
            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI get <index>                         - get configuration parameter");
            Console.WriteLine("SelsaRexCLI set <index> <value>                 - set configuration parameter");
            Console.WriteLine("SelsaRexCLI status <index>                      - get status value");
            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI load <file>                         - load ZYS file");
            Console.WriteLine("SelsaRexCLI save [file]                         - save ZYS file");
            Console.WriteLine("");
        }

        /// <summary>
        /// Shows a firmware update progress message on one console line. A message containing ERR
        /// ends the process with 110 and a power-cycle hint, a message at 100 percent is printed
        /// with a completion note, and any other message is flattened and padded. A first
        /// 30-character message sets maxStringLength to 31; a later 20-character one becomes 21
        /// characters with its leading carriage return and is padded with spaces to 31, erasing the
        /// old tail.
        /// </summary>
        private void vShowBootloaderProgress(BootloaderProgressEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            string returnString = e.Message;

            // watch out for errors ...
            if (returnString.Contains("ERR"))
            {
                ExitConsole(110, returnString + "\n\t\tFatal ERROR during Firmware Update. Remove/attach power to controller then try again.\n\n");
                return;
            }

            // final check that the progress bar has reached the end
            if (e.PercentComplete == 100)
            {
                returnString = returnString + "Firmware Update Complete.";
                ElroNia.ConsoleWrite(returnString, false);
                return;
            }

            // Carriage returns become spaces and line feeds become a comma and space, so the
            // message fits on the single overwritten line.
            returnString = returnString.Replace('\r', ' ');
            returnString = returnString.Replace("\n", ", ");

            if (maxStringLength < returnString.Length)
            {
                maxStringLength = returnString.Length + 1;
            }

            returnString = "\r" + returnString;
            while (returnString.Length < maxStringLength)
            {
                returnString = returnString + " ";
            }
            ElroNia.ConsoleOverWrite(returnString);
        }

        /// <summary>
        /// Prints a final line and ends the process with errorCode as its exit code; it never
        /// returns. A positive code adds an ERROR(n) tag and a non-empty text follows after a dash,
        /// so (108, "bad file") prints the tool prefix, a tab, then ERROR(108) - bad file. Zero and
        /// negative codes print no tag. ElroNia.FlushAll receives the exit code before
        /// Environment.Exit runs.
        /// </summary>
        private void ExitConsole(int errorCode, string s)
        {
            string returnString = "SelsaRexCLI:\t";

            if (errorCode > 0)
            {
                returnString = returnString + "ERROR(" + errorCode + ")";
            }

            if (s != "")
            {
                returnString = returnString + " - " + s;
            }

            ElroNia.ConsoleWrite(returnString, false);

            ElroNia.FlushAll("SelsaRexCLI: exit(" + errorCode + ")");

            System.Environment.Exit(errorCode);
        }

        // ------------------------------------------------------------------------------------------------------
        private void manageControllerSpecificDetails()
        {
            // Runs the controller's base firmware release handling, and its option-bit handling
            // only when the port is in application mode.
            touchController.manageBaseFirmwareRelease();

            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                touchController.manageOptionBits();
            }

            TouchController.TouchControllerType tct = touchController.touchControllerType;
        }
    }
}
