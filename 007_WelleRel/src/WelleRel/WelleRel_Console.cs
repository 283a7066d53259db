/*
 * Runs one command-line request against a touchscreen controller and turns the outcome into
 * console output and a process exit code. runCommand normalizes the raw arguments, removes
 * log-file options and picks out a device selector. It answers commands that need no hardware,
 * then connects through CommsUtils and dispatches first on controller type and then on application
 * (APP) or bootloader (BL) port mode to the Console_* handlers. Every handler works on the shared
 * touchController field and returns a ConsoleResult; BAD_SYNTAX, FAIL and most errors end in
 * closeMe, which terminates the process. The HBR and SILENT modes subscribe packet handlers that
 * share pause, quit and save flags with a polling loop.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Bratetor.SolriTro;
using static Bratetor.SolriTro.CommsPort;
using static Bratetor.SolriTro.TouchController;
using static Bratetor.SolriTro.ZXY500;

namespace WelleRel
{
    /// <summary>
    /// Holds the state for one runCommand call: the connected controller, the per-run timer and the
    /// fields shared between the interrupt-report polling loop and its packet handlers. Most
    /// handlers dereference touchController without a null check, so they may only be called after
    /// runCommand has connected.
    /// </summary>
    class WelleRel_Console
    {
        /// <summary>
        /// Reset at the start of runCommand; it is read again by Console_SaveConfiguration and at
        /// the end of runCommand to report total elapsed milliseconds for the whole command.
        /// </summary>
        DateTime startTime = DateTime.Now;
        /// <summary>
        /// Counts version-string reads across every HBR packet handled by this instance and is
        /// never reset, so Application.DoEvents runs on every 17th read overall, not every 17th
        /// read per packet.
        /// </summary>
        int scwInterlacer = 0;

        /// <summary>
        /// Outcome of a handler. runCommand turns BAD_SYNTAX into the bad-command-line exit (code
        /// 107) and FAIL into exit code -1; PASS lets it clean up and return normally. Console_Send
        /// can return NULL, which counts as neither.
        /// </summary>
        private enum ConsoleResult
        {
            NULL,
            BAD_SYNTAX,
            FAIL,
            PASS
        }

        /// <summary>
        /// Selects which packet event Console_InterruptReports subscribes to: HBR prints decoded
        /// report packets, SILENT dumps raw touch packets.
        /// </summary>
        private enum ConsoleType
        {
            NULL,
            HBR,
            SILENT
        }

        /// <summary>
        /// These three strings are filled only while an HBR packet is written out as a .zys file;
        /// hwVersionZYS captures the hardware version string during that pass.
        /// </summary>
        private string headerStringZYS = "";
        private string dateStringZYS = "";
        private string hwVersionZYS = "";
        /// <summary>
        /// Set from the optional second argument of HBR or SILENT. An empty string means no
        /// logging. Its ending chooses the format: ".csv" for timestamped value rows, ".zys" for a
        /// one-time snapshot, anything else for appended text blocks.
        /// </summary>
        private string consoleLogFile = "";
        /// <summary>
        /// Created in runCommand by CommsUtils, used by every Console_* handler, and disconnected,
        /// disposed and nulled after dispatch. LOAD can replace it when it reconnects by serial
        /// number.
        /// </summary>
        private TouchController touchController = null;
        private const int Timer2Interval = 200;
        /// <summary>
        /// Filled by CommsUtils when the command line selects a controller by index, location,
        /// serial number or name, or asks for LIST. LOAD passes it by reference when it reconnects.
        /// </summary>
        private List<string> listOfAllControllers = null;
        /// <summary>
        /// pauseConsole and quitConsole are set by key presses in the Console_InterruptReports loop
        /// and read by the packet handlers. ZysFileSaved is set by the HBR handler after its .zys
        /// snapshot and ends that loop.
        /// </summary>
        private bool pauseConsole, quitConsole, ZysFileSaved;
        /// <summary>
        /// Touch count from the most recent silent packet whose count was non-zero; it keeps its
        /// value across packets so the display still shows the last touch after release.
        /// </summary>
        private int lastNonZeroNumTouches;
        private int numTouchesThisPacket;
        /// <summary>
        /// scanTime holds the value from the current silent packet and prevScanTime the value from
        /// the one before, so the two can be compared on screen.
        /// </summary>
        private int scanTime;
        private int prevScanTime;
        /// <summary>
        /// Longest progress message length seen so far plus one. Shorter firmware-update messages
        /// are padded to this width so that overwriting the same console line leaves no leftover
        /// characters.
        /// </summary>
        int maxStringLength = 0;

        public WelleRel_Console() { }

        /// <summary>
        /// Entry point for the CLI. It returns a text result (the LIST output or a GET/SET value,
        /// otherwise empty), but many outcomes never return because closeMe ends the process. Order
        /// matters: normalize the tokens, drop log options, take the device selector, take the
        /// command, answer local commands, connect, dispatch, clean up. Example: "SelsaRexCLI
        /// controller=2 -get 0x10" becomes ["GET","0X10"] with deviceDetails set to the second
        /// listed controller.
        /// </summary>
        public string runCommand(string[] args)
        {
            // The log file is created from the raw args before any parsing; the LOG options are
            // only removed from the argument list later, so the logger still sees them here.
            ElroNia.createNewLogFile(args);
            ElroNia.logAllConsoleOutput = true;
            ElroNia.tsLog(1, "SelsaRexCLI: " + BuildData_SelsaRex.InLineVersion());

            startTime = DateTime.Now;

            string result = "";
            string inputArgsString = "";
            // The tokens are joined with single spaces and the trailing space trimmed, only to log
            // the command line as received.
            foreach (string s in args)
            {
                inputArgsString += s + " ";
            }
            inputArgsString = inputArgsString.TrimEnd(' ');
            ElroNia.tsLog(1, "args = '" + inputArgsString + "'");

            // Console try count...
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;

            // there are three likely command-line variations
            // #1) SelsaRexCLI <COMMAND>
            // #2) SelsaRexCLI <PORT> <COMMAND>
            // #3) SelsaRexCLI <TYPE> <COMMAND>
            List<string> arguments = new List<string>(args);

            ElroNia.tsLog(2, "#1) arguments.Count=" + arguments.Count);
            // A single existing file argument is turned into an implied command, so dropping a
            // file onto the executable works. Example: "fw.zyf" becomes
            // ["FIRMWARE_UPDATE","fw.zyf"], and "cfg.zys" becomes ["LOAD","cfg.zys"]. The
            // extension test is case-insensitive, but the file must exist.
            if (arguments.Count == 1)
            {
                string fn = arguments[0];
                if (fn.ToUpper().EndsWith(".ZYF") && File.Exists(fn))
                {
                    arguments = new List<string>();
                    arguments.Add("FIRMWARE_UPDATE");
                    arguments.Add(fn);
                }
                // The ".ZYFS" extension maps to a firmware update only in the ELVEZA_HID_ETS
                // customization; in other builds such a file stays a single unknown token.
                if ((Customizations.thisCustomization == Customizations.CustomizationOptions.ELVEZA_HID_ETS) &&
                    fn.ToUpper().EndsWith(".ZYFS") && File.Exists(fn))
                {
                    arguments = new List<string>();
                    arguments.Add("FIRMWARE_UPDATE");
                    arguments.Add(fn);
                }
                if (fn.ToUpper().EndsWith(".ZYS") && File.Exists(fn))
                {
                    arguments = new List<string>();
                    arguments.Add("LOAD");
                    arguments.Add(fn);
                }
            }

            // tidy the input command line...
            bool loadSaveCompleted = false;
            // Normalizes each token until a command that takes a file name or free-form value is
            // reached. After FIRMWARE_UPDATE, FIRMWARE_VERSION_TEST, HBR, LOAD, SAVE or SILENT,
            // the later tokens keep their case and leading dashes. Example: "-save MyCfg.zys"
            // gives "SAVE" and leaves "MyCfg.zys" untouched.
            for (int i = 0; i < arguments.Count; i++)
            {
                if (!loadSaveCompleted)
                {
                    // Leading dashes are removed and the token uppercased, so "-h", "--H" and "h"
                    // all become "H". Every later string comparison in this class, including hex
                    // prefixes such as "0X", relies on this uppercase form.
                    arguments[i] = arguments[i].TrimStart('-');
                    arguments[i] = arguments[i].ToUpper();

                    // Folds alternate spellings into one canonical command name so the dispatch
                    // switches below need only one case. Example: "EQUALISE" and "FORCE" both
                    // become "FORCE_EQUALIZATION", and "RESET" becomes "RESET_CONTROLLER".
                    switch (arguments[i])
                    {
                        case "EQUALISE":
                        case "EQUALIZE":
                        case "FORCE":
                        case "FORCE_EQUALISATION":
                            arguments[i] = "FORCE_EQUALIZATION";
                            break;
                        case "FW_UPDATE":
                        case "FWU":
                            arguments[i] = "FIRMWARE_UPDATE";
                            break;
                        case "RESET":
                            arguments[i] = "RESET_CONTROLLER";
                            break;
                        case "RESTORE":
                            arguments[i] = "RESTORE_DEFAULTS";
                            break;
                    }

                    // Decides whether the tokens after this one are still normalized. The flag is
                    // recomputed for every normalized token, so a non-file command leaves
                    // normalization on for the next token.
                    switch (arguments[i])
                    {
                        case "FIRMWARE_UPDATE":
                        case "FIRMWARE_VERSION_TEST":
                        case "HBR":
                        case "LOAD":
                        case "SAVE":
                        case "SILENT":
                            loadSaveCompleted = true;
                            break;
                        default:
                            loadSaveCompleted = false;
                            break;
                    }

                    // Accepts free spellings of the no-sensor reset. The dashes, underscores,
                    // RESET and CONTROLLER are stripped, then OVERRIDE and NOSENSOR must both be
                    // present and leave nothing else behind. Example: "RESET_OVERRIDE_NO_SENSOR"
                    // becomes "OVERRIDENOSENSOR", then "", so the token is set to
                    // "RESET_CONTROLLER_OVERRIDE_NO_SENSOR". Plain "RESET_CONTROLLER" reduces to
                    // "" without OVERRIDE and stays unchanged.
                    if (arguments[i].StartsWith("RESET_"))
                    {
                        string resetArg = arguments[i];
                        resetArg = resetArg.Replace("-", "");
                        resetArg = resetArg.Replace("_", "");
                        resetArg = resetArg.Replace("RESET", "");
                        resetArg = resetArg.Replace("CONTROLLER", "");
                        if (resetArg.Contains("OVERRIDE") &&
                            resetArg.Contains("NOSENSOR"))
                        {
                            resetArg = resetArg.Replace("OVERRIDE", "");
                            resetArg = resetArg.Replace("NOSENSOR", "");
                            if (resetArg.Equals(""))
                            {
                                arguments[i] = "RESET_CONTROLLER_OVERRIDE_NO_SENSOR";
                            }
                        }
                    }
                }
            }

            // remove any log file options...
            ElroNia.tsLog(2, "Remove logfile options from the list of arguments ...");
            ElroNia.tsLog(2, "arguments.Count=" + arguments.Count);
            // Walks backwards so removals do not shift the tokens still to be checked. Each token
            // starting with "LOG" is removed together with the token after it (its value);
            // Math.Min keeps a trailing LOG token from removing past the end. Example:
            // ["GET","5","LOGFILE","x.txt"] becomes ["GET","5"].
            for (int i = arguments.Count - 1; i >= 0; i--)
            {
                if (arguments[i].ToUpper().StartsWith("LOG"))
                {
                    arguments.RemoveRange(i, Math.Min(2, arguments.Count - i));
                }
            }
            ElroNia.tsLog(2, "(adjusted) arguments.Count=" + arguments.Count);

            // is there anything left?
            if (arguments.Count == 0)
            {
                // With nothing left once the log options are gone, help is printed and an empty
                // result is returned; no controller is contacted.
                ShowHelpText();
                return result;
            }

            // grab the next argument...
            string deviceDetails = "";
            string cmd = "";
            string a = arguments[0];
            ElroNia.tsLog(2, "deviceSelector=" + a);
            // Takes an optional device selector off the front of the list: "CONTROLLER=...",
            // anything containing "LOC=" or "SN=", "ZXY100 COMx", "ZXY500 COMx", or a bare "COMx".
            // The two-token serial forms are joined into one string such as "ZXY500 COM3". Without
            // a selector, the first token stays as the command.
            if (a.StartsWith("CONTROLLER=") ||
                a.Contains("LOC=") ||
                a.Contains("SN="))
            {
                deviceDetails = a;
                arguments.RemoveAt(0);
            }
            else if ((a == "ZXY100") && arguments[1].StartsWith("COM"))
            {
                deviceDetails = "ZXY100 " + arguments[1];
                arguments.RemoveAt(0);
                arguments.RemoveAt(0);
            }
            else if ((a == "ZXY500") && arguments[1].StartsWith("COM"))
            {
                deviceDetails = "ZXY500 " + arguments[1];
                arguments.RemoveAt(0);
                arguments.RemoveAt(0);
            }
            else if (a.StartsWith("COM"))
            {
                deviceDetails = a;
                arguments.RemoveAt(0);
            }
            ElroNia.tsLog(2, "#2) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#2) cmd=" + cmd);

            ElroNia.tsLog(2, "(adjusted) arguments.Count=" + arguments.Count);
            // A selector with no command after it is a bad command line; ShowBadCommandLine exits
            // the process with code 107.
            if (arguments.Count == 0)
            {
                ShowBadCommandLine();
                return result;
            }

            // if we have successfully parsed the command list, it will be the next argument...
            byte argIndex = 0;
            // The command stays at arguments[0], and argIndex now points to its first parameter.
            // This is why the handlers test arguments.Count including the command: Count == 2
            // means the command plus one value.
            cmd = arguments[argIndex++];

            // validate any parsed deviceDetails...
            if (deviceDetails == "")
            {
                // With no selector, the first listed controller whose description holds both
                // "vid_" and "pid_" is chosen. If none does, deviceDetails stays empty and the
                // connection step below reports the failure.
                listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(false);
                foreach (String s in listOfAllControllers)
                {
                    if (s.Contains("vid_") && s.Contains("pid_"))
                    {
                        deviceDetails = s;
                        break;
                    }
                }
            }
            else
            {
                // Serial-port selectors are passed to the connection step unchanged; only the USB
                // selector forms are resolved against the list of attached controllers here.
                if (!deviceDetails.Contains("COM"))
                {
                    if (deviceDetails.Contains("LOC=") ||
                        deviceDetails.Contains("SN="))
                    {
                        // The list is built with the flag set to true here, as for LIST and the
                        // name lookup below, and is searched with the uppercased selector.
                        listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);
                        // The selector is wrapped in brackets so that it matches a bracketed field
                        // in a list entry. Example: "SN=1234" becomes "[SN=1234]" and picks the
                        // first entry whose uppercased text contains it. If nothing matches, the
                        // bracketed text itself is passed on.
                        if (!deviceDetails.StartsWith("["))
                        {
                            deviceDetails = "[" + deviceDetails;
                        }
                        if (!deviceDetails.EndsWith("]"))
                        {
                            deviceDetails = deviceDetails + "]";
                        }
                        foreach (String s in listOfAllControllers)
                        {
                            if (s.ToUpper().Contains(deviceDetails))
                            {
                                deviceDetails = s;
                                break;
                            }
                        }
                    }
                    else if (deviceDetails.StartsWith("CONTROLLER="))
                    {
                        listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(false);
                        // The text after '=' is taken from the original token. A number is a
                        // one-based index into the list: "CONTROLLER=2" selects entry 1. Zero is
                        // left at 0 and so also selects the first entry. An index past the end
                        // leaves the digits as deviceDetails.
                        deviceDetails = a.Remove(0, a.IndexOf('=') + 1);
                        try
                        {
                            byte i = byte.Parse(deviceDetails);
                            if (i > 0)
                            {
                                i--;
                            }
                            if (i < listOfAllControllers.Count)
                            {
                                deviceDetails = listOfAllControllers[i];
                            }
                        }
                        catch (System.FormatException)
                        {
                            // 'CONTROLLER=<name>' (the USB command): the first controller whose details hold the name
                            deviceDetails = CommsUtils.createListOfConnectedTouchControllers(true).Find(s => s.ToUpper().Contains(deviceDetails));
                            // When the name search finds nothing, the process exits with code 112.
                            if (deviceDetails == null) closeMe(112, "Controller index must be a number.");
                        }
                    }
                    else
                    {
                        closeMe(109, "Bad command line - run 'SelsaRexCLI -h' for correct syntax");
                    }
                }
            }
            ElroNia.tsLog(2, "#3) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#3) cmd=" + cmd);

            // if we have successfully parsed the deviceDetails, the next argument will be the command!
            if (cmd == "")
            {
                // Only reached when the command token is an empty string; the next token is then
                // taken as the command and argIndex moves past it.
                cmd = arguments[argIndex++];
            }

            // Dashes inside the command become underscores, so "GET-VERSIONS" matches the
            // "GET_VERSIONS" case. This runs after the alias switch, so dash spellings of aliases
            // are not folded there.
            cmd = cmd.Replace('-', '_');

            ElroNia.tsLog(2, "#4) deviceDetails=" + deviceDetails);
            ElroNia.tsLog(2, "#4) cmd=" + cmd);
            if (cmd == "")
            {
                ShowBadCommandLine();
                return result;
            }

            // Some command lines can be resolved right away (without connecting to a touch controller)...
            if (cmd == "V")
            {
                // V and the help forms are answered locally and return at once, before any
                // controller is opened.
                ShowSoftwareVersion();
                return result;
            }

            if ((cmd == "H") ||
                (cmd == "/?") ||
                (cmd == "HELP"))
            {
                ShowHelpText();
                return result;
            }

            // LIST prints every attached controller with the one-based number that "controller=X"
            // expects, and returns the same text as the result.
            if (cmd == "LIST")
            {
                listOfAllControllers = CommsUtils.createListOfConnectedTouchControllers(true);
                if (listOfAllControllers.Count == 0)
                {
                    result = "SelsaRexCLI: There are no Bratetor Touchscreen Controllers attached.";
                }
                else
                {
                    result = "SelsaRexCLI: The following Bratetor Touchscreen Controllers are attached ...\n";
                    result += "\n";
                    for (int i = 0; i < listOfAllControllers.Count; i++)
                    {
                        result += "" + (i + 1) + " - " + listOfAllControllers[i] + "\n";
                    }
                    result += "\n";
                    result += "To select a specific controller, use the command line:\n";
                    result += "SelsaRexCLI controller=X <command>       - connect to controller indexed X and run command\n";
                }
                ElroNia.ConsoleWrite(result);
                return result;
            }

            // These commands are refused here with a notice and the help text, and no device is
            // opened.
            if ((cmd == "BASIC_SETUP") ||
                (cmd == "CALIBRATE") ||
                (cmd == "INTEGRATION_TEST") ||
                (cmd == "INTEGRATION_TESTS"))
            {
                ElroNia.ConsoleWrite("This command line is only supported using \"SelsaRex.exe\" and not \"SelsaRexCLI.exe\".");
                ShowHelpText();
                return result;
            }

            // A firmware update over a ZXY500 serial port is refused before any connection is
            // made.
            if (cmd == "FIRMWARE_UPDATE" && deviceDetails.StartsWith("ZXY500 COM"))
            {
                ElroNia.ConsoleWrite("SelsaRexCLI: FIRMWARE_UPDATE is not yet supported for ZXY500 SERIAL devices");
                return result;
            }

            // Having decided the action to take, connect to the touch controller and when done close the serial port...
            touchController = CommsUtils.getTouchControllerFromListOfConnectedControllers(deviceDetails);
            // Each failed stage of the connection has its own check: no controller object exits
            // with code 101, and a missing port or an unknown port type or mode exits with code
            // 105. The dispatch below relies on a known port mode.
            if (touchController == null)
            {
                closeMe(101, "Failed to connect to controller '" + deviceDetails + "'");
                return result;
            }
            if (touchController.commsPort == null)
            {
                closeMe(105, "Failed to connect to controller");
                return result;
            }
            if (touchController.commsPort.commsPortType == CommsPortType.UNKNOWN)
            {
                closeMe(105, "Failed to connect to controller");
                return result;
            }
            if (touchController.commsPort.commsPortMode == CommsPortMode.UNKNOWN)
            {
                closeMe(105, "Failed to connect to controller");
                return result;
            }

            // do not remove this delay, it's a bit slow to get the string descriptor to complete...
            if (touchController.commsPort.isElvezaHidEtsDevice())
            {
                int delay = 100;
                ElroNia.tsLog(3, "Thread.Sleep(" + delay + ")");
                System.Threading.Thread.Sleep(delay);
            }

            // A ZXY500 in application mode that reports fail-safe no-sensor mode gets power-cycle
            // instructions, but the command still runs afterwards.
            if (touchController.touchControllerType == TouchControllerType.ZXY500 &&
                touchController.zxy500.commsPort.commsPortMode == CommsPortMode.APP &&
                touchController.zxy500.isInFailSafe() &&
                touchController.zxy500.isInFailSafe_NoSensorMode())
            {
                Console.WriteLine("\r\nThe touch controller has detected that there is no sensor attached");
                Console.WriteLine("To fix this:");
                Console.WriteLine("1) Remove power to the touch controller");
                Console.WriteLine("2) Connect a sensor to the touch controller");
                Console.WriteLine("3) Connect power to the touch controller");
                Console.WriteLine("CAUTION: Attaching OR Removing a sensor without removing the power may damage the touch controller\r\n");
            }

            ElroNia.tsLog(2, "#5) touchControllerType=" + touchController.touchControllerType);

            // Dispatches first on controller family and then on port mode, so one command name can
            // run, be refused, or be unknown depending on whether the device is in application
            // (APP) or bootloader (BL) mode. An unhandled family or mode throws instead of
            // returning a result.
            switch (touchController.touchControllerType)
            {
                case TouchControllerType.ZXY100:

                    // ZXY100 short forms are mapped to full command names before the mode switch.
                    // Example: "BASIC" and "GET_BASIC" both become "GET_BASIC_SETTINGS".
                    switch (cmd)
                    {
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

                    switch (touchController.commsPort.commsPortMode)
                    {
                        case CommsPortMode.APP:
                            switch (cmd)
                            {
                                // GET, SET and STATUS receive argIndex, which points at the first
                                // value after the command, so the handlers read their values from
                                // there.
                                case "GET":
                                    consoleResult = Console_GetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "SET":
                                    consoleResult = Console_SetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "STATUS":
                                    consoleResult = Console_GetStatusValue(arguments, argIndex);
                                    break;
                                case "GET_BASIC_SETTINGS":
                                    // The report call fills basicSettingsReport on the zxy100
                                    // object. A null report after the call is taken as a failed
                                    // read.
                                    touchController.zxy100.GetBasicSettingsReport();
                                    if (touchController.zxy100.basicSettingsReport != null)
                                    {
                                        ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString());
                                        consoleResult = ConsoleResult.PASS;
                                    }
                                    else
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.");
                                        consoleResult = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "GET_ADVANCED_SETTINGS":
                                    touchController.zxy100.GetAdvancedSettingsReport();
                                    if (touchController.zxy100.advancedSettingsReport != null)
                                    {
                                        ElroNia.ConsoleWrite(touchController.zxy100.advancedSettingsReport.ToString());
                                        consoleResult = ConsoleResult.PASS;
                                    }
                                    else
                                    {
                                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.");
                                        consoleResult = ConsoleResult.FAIL;
                                    }
                                    break;
                                case "GET_SYSTEM_REPORT":
                                    // The system report is requested and then printed through
                                    // zxy100SysReports using its getFirst job type.
                                    touchController.zxy100.GetSystemReport();
                                    ElroNia.ConsoleWrite(touchController.zxy100SysReports.SystemResetReportString(ZXY100SysReports.jobType.getFirst));
                                    consoleResult = ConsoleResult.PASS;
                                    break;
                                case "SEND":
                                    consoleResult = Console_Send(arguments, ref result);
                                    break;
                                case "SET_GLASS_THICKNESS":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    // Takes exactly one value, clamped to 1..4 before it is sent:
                                    // 0 becomes 1 and 9 becomes 4. A value that Convert.ToByte
                                    // cannot parse, or one above 255, throws and gives FAIL. The
                                    // settings are read back and printed as confirmation.
                                    if (arguments.Count == 2)
                                    {
                                        consoleResult = ConsoleResult.FAIL;
                                        try
                                        {
                                            byte t = Convert.ToByte(arguments[1].ToString());
                                            t = (t > 0) ? t : (byte)1;
                                            t = (t < 4) ? t : (byte)4;
                                            touchController.zxy100.SetGlassThickness(t);
                                            touchController.zxy100.GetBasicSettingsReport();
                                            if (touchController.zxy100.basicSettingsReport != null)
                                            {
                                                ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString());
                                                consoleResult = ConsoleResult.PASS;
                                            }
                                        }
                                        catch
                                        {
                                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.");
                                            consoleResult = ConsoleResult.FAIL;
                                        }
                                    }
                                    break;
                                case "SET_LOWER_THRESHOLD":
                                case "SET_THRESHOLD_LOWER":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    // The lower threshold is clamped to 10..99, and the current
                                    // upper threshold is read first so that SetTouchThresholds can
                                    // write both values with the upper one unchanged. Example:
                                    // "set_lower 5" sends (10, current upper), and 150 becomes 99.
                                    if (arguments.Count == 2)
                                    {
                                        consoleResult = ConsoleResult.FAIL;
                                        try
                                        {
                                            byte t2 = Convert.ToByte(arguments[1].ToString());
                                            touchController.zxy100.GetBasicSettingsReport();
                                            byte u = touchController.zxy100.basicSettingsReport.UpperThreshold;
                                            t2 = (t2 >= 10) ? t2 : (byte)10;
                                            t2 = (t2 < 99) ? t2 : (byte)99;
                                            touchController.zxy100.SetTouchThresholds(t2, u);
                                            touchController.zxy100.GetBasicSettingsReport();
                                            if (touchController.zxy100.basicSettingsReport != null)
                                            {
                                                ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString());
                                                consoleResult = ConsoleResult.PASS;
                                            }
                                        }
                                        catch
                                        {
                                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.");
                                            consoleResult = ConsoleResult.FAIL;
                                        }
                                    }
                                    break;
                                case "SET_UPPER_THRESHOLD":
                                case "SET_THRESHOLD_UPPER":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 2)
                                    {
                                        consoleResult = ConsoleResult.FAIL;
                                        try
                                        {
                                            // Mirror of the lower-threshold case: the current
                                            // lower threshold is read and kept, and the new upper
                                            // value is clamped to 10..99 before both are written.
                                            byte u = Convert.ToByte(arguments[1].ToString());
                                            touchController.zxy100.GetBasicSettingsReport();
                                            byte l = touchController.zxy100.basicSettingsReport.LowerThreshold;
                                            u = (u >= 10) ? u : (byte)10;
                                            u = (u < 99) ? u : (byte)99;
                                            touchController.zxy100.SetTouchThresholds(l, u);
                                            touchController.zxy100.GetBasicSettingsReport();
                                            if (touchController.zxy100.basicSettingsReport != null)
                                            {
                                                ElroNia.ConsoleWrite(touchController.zxy100.basicSettingsReport.ToString());
                                                consoleResult = ConsoleResult.PASS;
                                            }
                                        }
                                        catch
                                        {
                                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse args[1] on command line.");
                                            consoleResult = ConsoleResult.FAIL;
                                        }
                                    }
                                    break;
                                // The old single-setting commands are recognized only so that a
                                // FAIL and the replacement syntax can be printed; none of them
                                // contacts the controller.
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
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is longer available. Replace with \"SelsaRexCLI set <index> <value>\"");
                                    consoleResult = ConsoleResult.FAIL;
                                    break;
                                // The mode may be given as a number or a name: 0, MOUSE or
                                // HID_MOUSE selects HID_MOUSE; 1 or SINGLE selects SINGLE_TOUCH;
                                // 2, DUAL or MULTI selects MULTI_TOUCH. Any other value gives
                                // FAIL, and a missing value gives BAD_SYNTAX.
                                case "SET_DEVICE_MODE":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 2)
                                    {
                                        switch (arguments[1])
                                        {
                                            case "0":
                                            case "HID_MOUSE":
                                            case "MOUSE":
                                                touchController.zxy100.SetDeviceMode(DeviceMode.HID_MOUSE);
                                                consoleResult = ConsoleResult.PASS;
                                                break;
                                            case "1":
                                            case "SINGLE":
                                            case "SINGLETOUCH":
                                                touchController.zxy100.SetDeviceMode(DeviceMode.SINGLE_TOUCH);
                                                consoleResult = ConsoleResult.PASS;
                                                break;
                                            case "2":
                                            case "DUAL":
                                            case "MULTI":
                                            case "MULTITOUCH":
                                                touchController.zxy100.SetDeviceMode(DeviceMode.MULTI_TOUCH);
                                                consoleResult = ConsoleResult.PASS;
                                                break;
                                            default:
                                                ElroNia.ConsoleWrite("SelsaRexCLI: '" + arguments[1] + "' is not a legal argument for this command.");
                                                consoleResult = ConsoleResult.FAIL;
                                                break;
                                        }
                                    }
                                    break;
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                // Compares a firmware file against the installed firmware and
                                // reports the result only as an exit code: 0 equal, 1 newer, 2
                                // older, 3 different major part, -1 file or parse error. Example:
                                // installed "123.45" and file version "123.47" have the same major
                                // part and 47 > 45, so the process exits with 1.
                                case "FIRMWARE_VERSION_TEST":
                                    {
                                        string path = arguments[argIndex];
                                        // check file is usable...
                                        string version_test = FirmwareUpdate.FirmwareUpdate_FileChecks(path, ref touchController);
                                        // FirmwareUpdate_FileChecks returns an empty string when
                                        // the file is usable; any other text is the error reported
                                        // with exit code -1.
                                        if (version_test != "")
                                        {
                                            closeMe(-1, "Firmware File Error - " + version_test);
                                            break;
                                        }
                                        string controllerFirmwareVersionStr = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                                        string firmwareVersionStr = "";
                                        // For other devices the version is taken from the file
                                        // name: three digits, any one character, then two digits,
                                        // so "fw_123.45.zyf" yields "123.45". For ELVEZA HID ETS
                                        // devices it is read from the file by
                                        // ExtractApplicationVersionNumber.
                                        if (!touchController.commsPort.isElvezaHidEtsDevice())
                                        {
                                            // Get the "nnn.nn" string from the fileName
                                            firmwareVersionStr = Regex.Match(path, @"[0-9]{3}.[0-9]{2}").ToString();
                                        }
                                        else
                                        {
                                            firmwareVersionStr = FirmwareUpdate.ExtractApplicationVersionNumber(path);
                                        }
                                        // An exact string match exits here with code 0, so the
                                        // comparison below only handles strings that differ.
                                        if (controllerFirmwareVersionStr == firmwareVersionStr)
                                        {
                                            closeMe(0, "Firmware version '" + firmwareVersionStr + "' is EQUAL to the installed firmware version");
                                        }
                                        // get the sub strings and compare them...
                                        string[] installVersionSubStrings = controllerFirmwareVersionStr.Split('.');
                                        string[] newVersionSubStrings = firmwareVersionStr.Split('.');
                                        // Both versions must split into exactly two dot-separated
                                        // parts, and every part must parse to a value above zero.
                                        // Example: "123.00" has a minor part of 0, so the parse
                                        // fails and the process exits with -1.
                                        bool failParse = true;
                                        UInt32 installMajorVer = 0;
                                        UInt32 installMinorVer = 0;
                                        UInt32 newMajorVer = 0;
                                        UInt32 newMinorVer = 0;
                                        // this is expecting strings with X.Y format
                                        if (installVersionSubStrings.Length == 2 &&
                                             newVersionSubStrings.Length == 2)
                                        {
                                            UInt32.TryParse(installVersionSubStrings[0], out installMajorVer);
                                            UInt32.TryParse(installVersionSubStrings[1], out installMinorVer);
                                            UInt32.TryParse(newVersionSubStrings[0], out newMajorVer);
                                            UInt32.TryParse(newVersionSubStrings[1], out newMinorVer);
                                            if (installMajorVer > 0 &&
                                                 installMinorVer > 0 &&
                                                 newMajorVer > 0 &&
                                                 newMinorVer > 0)
                                            {
                                                failParse = false;
                                            }
                                        }
                                        if (failParse)
                                        {
                                            closeMe(-1, "An error was encountered when trying to parse the firmware version numbers");
                                        }
                                        // Only the minor parts are compared, and only when the
                                        // major parts are equal. A different major part is
                                        // reported as a different variant with code 3, whichever
                                        // side is larger.
                                        if (installMajorVer == newMajorVer)
                                        {
                                            if (newMinorVer > installMinorVer)
                                            {
                                                closeMe(1, "Firmware version '" + firmwareVersionStr + "' is NEWER than the installed firmware version");
                                            }
                                            else if (newMinorVer == installMinorVer)
                                            {
                                                // should not get here, already checked for full string equality
                                            }
                                            else
                                            {
                                                closeMe(2, "Firmware version '" + firmwareVersionStr + "' is OLDER than the installed firmware version");
                                            }
                                        }
                                        else
                                        {
                                            closeMe(3, "Firmware version is not the same variant");
                                        }
                                    }
                                    break;
                                case "FORCE_EQUALIZATION":
                                    consoleResult = Console_ForceEqualization(arguments);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    consoleResult = Console_RestoreDefaults(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    consoleResult = Console_ResetController(arguments);
                                    break;
                                case "CALIBRATE":
                                    consoleResult = Console_Calibrate(arguments);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "LOAD":
                                    consoleResult = Console_LoadConfiguration(arguments, argIndex);
                                    break;
                                case "SAVE":
                                    consoleResult = Console_SaveConfiguration(arguments, argIndex);
                                    break;
                                case "PEEK":
                                    consoleResult = Console_Peek(arguments, argIndex);
                                    break;
                                case "PING":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
                                    }
                                    break;
                                default:
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;

                        // In bootloader mode only firmware update, version queries and ping run;
                        // the application commands are recognized so that they fail with a
                        // bootloader message instead of a syntax error.
                        case CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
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
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is longer available. Replace with \"SelsaRexCLI set <index> <value>\"");
                                    consoleResult = ConsoleResult.FAIL;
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
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"");
                                    consoleResult = ConsoleResult.FAIL;
                                    break;
                                default:
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;

                        // A port mode other than APP or BL cannot reach this point after the
                        // UNKNOWN check above, and anything else throws.
                        default:
                            throw new Exception();
                    }

                    break;

                // ZXY110 follows the same split, with its own command sets for bootloader and
                // application mode.
                case TouchControllerType.ZXY110:
                    switch (touchController.commsPort.commsPortMode)
                    {
                        case CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
                                    }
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
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"");
                                    consoleResult = ConsoleResult.FAIL;
                                    break;
                                default:
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;

                        case CommsPortMode.APP:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                case "FORCE_EQUALIZATION":
                                    consoleResult = Console_ForceEqualization(arguments);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    consoleResult = Console_RestoreDefaults(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    consoleResult = Console_ResetController(arguments);
                                    break;
                                case "CALIBRATE":
                                    consoleResult = Console_Calibrate(arguments);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "GET":
                                    consoleResult = Console_GetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "SEND":
                                    consoleResult = Console_Send(arguments, ref result);
                                    break;
                                case "SET":
                                    consoleResult = Console_SetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "STATUS":
                                    consoleResult = Console_GetStatusValue(arguments, argIndex);
                                    break;
                                case "SAVE":
                                    consoleResult = Console_SaveConfiguration(arguments, argIndex);
                                    break;
                                case "LOAD":
                                    consoleResult = Console_LoadConfiguration(arguments, argIndex);
                                    break;
                                case "PEEK":
                                    consoleResult = Console_Peek(arguments, argIndex);
                                    break;
                                case "PING":
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;

                        default:
                            throw new Exception();
                    }
                    break;

                // ZXY150, ZXY200, ZXY300 and ZXY500 share one command table; HBR, SILENT and the
                // no-sensor reset are dispatched only here.
                case TouchControllerType.ZXY150:
                case TouchControllerType.ZXY200:
                case TouchControllerType.ZXY300:
                case TouchControllerType.ZXY500:

                    switch (touchController.commsPort.commsPortMode)
                    {

                        case CommsPortMode.APP:
                            switch (cmd)
                            {
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "GET":
                                    consoleResult = Console_GetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "SET":
                                    consoleResult = Console_SetConfigParam(arguments, argIndex, ref result);
                                    break;
                                case "STATUS":
                                    consoleResult = Console_GetStatusValue(arguments, argIndex);
                                    break;
                                // HBR and SILENT block inside Console_InterruptReports until a
                                // .zys snapshot has been saved, or exit the process when the port
                                // closes.
                                case "HBR":
                                    consoleResult = Console_InterruptReports(arguments, ConsoleType.HBR);
                                    break;
                                case "SILENT":
                                    consoleResult = Console_InterruptReports(arguments, ConsoleType.SILENT);
                                    break;
                                case "RESTORE_DEFAULTS":
                                    consoleResult = Console_RestoreDefaults(arguments);
                                    break;
                                case "FORCE_EQUALIZATION":
                                    consoleResult = Console_ForceEqualization(arguments);
                                    break;
                                case "RESET_CONTROLLER":
                                    consoleResult = Console_ResetController(arguments);
                                    break;
                                // Console_ResetController_OverrideNoSensor also checks that the
                                // device is a ZXY500 and returns BAD_SYNTAX for the other types in
                                // this group.
                                case "RESET_CONTROLLER_OVERRIDE_NO_SENSOR":
                                    consoleResult = Console_ResetController_OverrideNoSensor(arguments);
                                    break;
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                case "CALIBRATE":
                                    consoleResult = Console_Calibrate(arguments);
                                    break;
                                case "LOAD":
                                    consoleResult = Console_LoadConfiguration(arguments, argIndex);
                                    break;
                                case "SAVE":
                                    consoleResult = Console_SaveConfiguration(arguments, argIndex);
                                    break;
                                case "SEND":
                                    consoleResult = Console_Send(arguments, ref result);
                                    break;
                                case "PING":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
                                    }
                                    break;
                                default:
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;

                        // The RESET case here sits beside RESET_CONTROLLER; the tidy loop already
                        // turns a bare RESET into RESET_CONTROLLER.
                        case CommsPortMode.BL:
                            switch (cmd)
                            {
                                case "FIRMWARE_UPDATE":
                                    consoleResult = Console_FirmwareUpdate(arguments, argIndex);
                                    break;
                                case "GET_VERSIONS":
                                case "VERSIONS":
                                    consoleResult = Console_ShowVersions(arguments);
                                    break;
                                case "PING":
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    if (arguments.Count == 1)
                                    {
                                        Console_RunPingTest();
                                        consoleResult = ConsoleResult.PASS;
                                    }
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
                                    ElroNia.ConsoleWrite("SelsaRexCLI: ERROR - This command is not available in bootloader mode.\"");
                                    consoleResult = ConsoleResult.FAIL;
                                    break;
                                default:
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                    break;
                            }
                            break;

                        default:
                            throw new Exception();
                    }

                    break;

                default:
                    throw new Exception();
            }

            // ShowBadCommandLine ends the process, so with BAD_SYNTAX the disconnect below does
            // not run.
            if (consoleResult == ConsoleResult.BAD_SYNTAX)
            {
                ShowBadCommandLine();
            }

            // The port is closed before the controller object is disposed, and the field is
            // cleared so that later code in this instance sees no connection.
            if (touchController != null)
            {
                if (touchController.commsPort != null)
                {
                    touchController.Disconnect();
                }
                touchController.Dispose();
                touchController = null;
            }
            // clone and migrate run several commands in one process: the next one lists the controllers afresh
            CommsUtils.clearList();
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);

            // With FAIL, cleanup has already run and the process exits with -1 and no extra text.
            // The handlers have already printed the reason.
            if (consoleResult == ConsoleResult.FAIL)
            {
                closeMe(-1, "");
            }

            // Elapsed time covers the whole command from the reset of startTime at the top of
            // runCommand.
            TimeSpan ts = DateTime.Now - startTime;
            ElroNia.FlushAll("~~~ts.TotalMilliseconds=" + ts.TotalMilliseconds.ToString());

            return result;
        }

        /// <summary>
        /// Takes no parameters. It only starts the Windows Control Panel page named
        /// Microsoft.TabletPCSettings and returns PASS without waiting for that window.
        /// </summary>
        private ConsoleResult Console_Calibrate(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 1)
            {
                Process.Start(@"control", @"/name Microsoft.TabletPCSettings");
                consoleResult = ConsoleResult.PASS;
            }

            return consoleResult;
        }

        /// <summary>
        /// Prints the controller's version strings. The application firmware version is queried
        /// only in APP mode and shows "UNKNOWN" in bootloader mode; the other strings are queried
        /// in both modes.
        /// </summary>
        private ConsoleResult Console_ShowVersions(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;

            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("SelsaRexCLI:");

                string firmwareVersionStr = "UNKNOWN";
                if (touchController.commsPort.commsPortMode == CommsPortMode.APP)
                {
                    firmwareVersionStr = touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                }
                ElroNia.ConsoleWrite("Hardware               : " + touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID));
                ElroNia.ConsoleWrite("Firmware               : " + firmwareVersionStr);
                ElroNia.ConsoleWrite("Firmware Customization : " + touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID));
                ElroNia.ConsoleWrite("Bootloader Firmware    : " + touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID));
                ElroNia.ConsoleWrite("Processor Type         : " + touchController.GetVersionStringId(VersionStringId.PROCESSOR_TYPE));
                ElroNia.ConsoleWrite("Processor SN           : " + touchController.GetVersionStringId(VersionStringId.PROCESSOR_SN));

                consoleResult = ConsoleResult.PASS;
            }

            return consoleResult;
        }

        /// <summary>
        /// Sends one ping suited to the current mode and prints the round-trip time in
        /// milliseconds, or a timeout with the time waited. A port in neither mode gets no ping and
        /// is reported as a timeout.
        /// </summary>
        private void Console_RunPingTest()
        {
            bool result = false;
            String msg = "";
            ElroNia.ConsoleWrite("SelsaRexCLI:");
            DateTime startTime = DateTime.Now;
            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
            {
                msg = "Application Device";
                result = touchController.PingApplication();
            }
            else if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
            {
                msg = "Bootloader Device";
                result = touchController.PingBootloader(1);
            }
            TimeSpan ts = DateTime.Now - startTime;
            if (result)
            {
                // The "###" format rounds to whole milliseconds with no leading zeros: 12.6 ms
                // prints as "13".
                ElroNia.ConsoleWrite("Reply from " + msg + ": time=" + ts.TotalMilliseconds.ToString("###") + "ms");
            }
            else
            {
                ElroNia.ConsoleWrite("Timeout. No reply from " + msg + " after " + ts.TotalMilliseconds.ToString("###") + "ms");
            }
        }

        /// <summary>
        /// Parses one uppercase byte token for SEND. "0X1F" is hexadecimal (31), "12'D" is decimal
        /// (12), and a bare "12" is parsed with NumberStyles.None, which allows digits only and
        /// reads them as decimal. Returns false with b = 0 when the text does not fit in a byte.
        /// </summary>
        private bool getByteForString(string s, out byte b)
        {
            bool result = false;
            NumberStyles ns = NumberStyles.None;

            // A token with both the hex prefix and the decimal suffix is rejected outright rather
            // than being resolved in favour of one base.
            if ((s.StartsWith("0X")) &&
                (s.EndsWith("'D")))
            {
                result = false;
                b = 0;
            }
            else
            {
                // The suffix is checked before the prefix, so each branch strips only its own
                // marker before parsing.
                if (s.EndsWith("'D"))
                {
                    ns = NumberStyles.Integer;
                    s = s.Replace("'D", "");
                }
                if (s.StartsWith("0X"))
                {
                    ns = NumberStyles.HexNumber;
                    s = s.Replace("0X", "");
                }
                if (Byte.TryParse(s, ns, null, out b))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a raw application packet from the command line: the first value is the message
        /// code and each later value is appended as one data byte. Example: "send 0x21 5 0x0A"
        /// sends code 0x21 with data bytes 5 and 10. resultString keeps its error text unless the
        /// packet is sent.
        /// </summary>
        private ConsoleResult Console_Send(List<string> arguments, ref string resultString)
        {
            ConsoleResult consoleResult = ConsoleResult.NULL;
            resultString = "ERROR - Unable to parse the command";
            if (arguments.Count < 2)
            {
                consoleResult = ConsoleResult.BAD_SYNTAX;
            }
            else
            {

                string s = arguments[1];
                byte cmdByte;
                // If the message code does not parse, no packet is built and the result stays
                // NULL, which runCommand treats as neither a syntax error nor a failure.
                if (getByteForString(s, out cmdByte))
                {
                    byte b;
                    ProtocolPacketTX txPacket = new ProtocolPacketTX((MsgCode)cmdByte);
                    // Any data byte that does not parse stops the loop and marks the result
                    // BAD_SYNTAX, so a partial packet is never finalized or sent.
                    for (int i = 2; i < arguments.Count; i++)
                    {
                        s = arguments[i];
                        if (getByteForString(s, out b))
                        {
                            txPacket.AddByte(b);
                        }
                        else
                        {
                            consoleResult = ConsoleResult.BAD_SYNTAX;
                            break;
                        }
                    }
                    // FinalizePacket runs only after every data byte has been added; the packet is
                    // then sent once, with no reply read.
                    if (consoleResult != ConsoleResult.BAD_SYNTAX)
                    {
                        txPacket.FinalizePacket();
                        ElroNia.tsLog(4, "txPacket=" + txPacket.ToString());
                        ElroNia.tsLog(4, "SendApplicationPacket() ...");
                        touchController.commsPort.SendApplicationPacket(txPacket);
                        resultString = "";
                        consoleResult = ConsoleResult.PASS;
                    }
                }

            }
            return consoleResult;
        }

        /// <summary>
        /// Reads one configuration parameter. The index may be decimal or "0X"-prefixed hex, and
        /// Convert throws on text, negative values and overflow, which gives FAIL. Indexes above
        /// 255 are rejected before the controller is asked. On success the value is printed and
        /// also returned as a decimal string in resultString.
        /// </summary>
        private ConsoleResult Console_GetConfigParam(List<string> arguments, byte argIndex, ref string resultString)
        {
            // get uint value from the command line...
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            resultString = "";
            if (arguments.Count == 2)
            {
                UInt32 u32 = 0;
                try
                {
                    // argIndex is 1 here, which is the token right after "GET", so with Count == 2
                    // this is the only value.
                    string s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        u32 = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        u32 = Convert.ToUInt32(s);
                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.");
                    consoleResult = ConsoleResult.FAIL;
                }
                if (consoleResult != ConsoleResult.FAIL)
                {
                    if ((u32 < 0) || (u32 > 255))
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Index must be between 0 and 255");
                        consoleResult = ConsoleResult.FAIL;
                    }
                    else
                    {
                        // get devParam value from the touch controller...
                        byte u8 = (byte)u32;
                        // A null parameter object from GetConfigParam means the read did not
                        // succeed and gives FAIL.
                        var cp = touchController.GetConfigParam(u8);
                        if (cp != null)
                        {
                            UInt16 v = cp.Value;
                            // Example: "get 0x10" returning 500 prints "Config Parameter 16'd
                            // (0x10) = 500'd (0x01F4)".
                            ElroNia.ConsoleWrite("Config Parameter " + u8 + "'d (0x" + u8.ToString("X2") + ") = " + v + "'d (0x" + v.ToString("X4") + ")");
                            consoleResult = ConsoleResult.PASS;
                            resultString = v.ToString();
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Read failed for unknown reason.");
                            consoleResult = ConsoleResult.FAIL;
                        }
                    }
                }
            }
            return consoleResult;
        }

        /// <summary>
        /// Writes one configuration parameter and confirms it by reading it back. Both the index
        /// and the value accept decimal or "0X" hex; the index must be at most 255 and the value at
        /// most 65535. A read-back that differs from what was written, or no read-back at all,
        /// counts as a failed write.
        /// </summary>
        private ConsoleResult Console_SetConfigParam(List<string> arguments, byte argIndex, ref string resultString)
        {
            // get uint value from the command line...
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            resultString = "";
            if (arguments.Count == 3)
            {
                UInt32 uIndex = 0;
                UInt32 uValue = 0;
                try
                {
                    string sIndex = arguments[argIndex++].ToString();
                    if (sIndex.StartsWith("0X"))
                    {
                        sIndex = sIndex.Substring(2);
                        uIndex = Convert.ToUInt32(sIndex, 16);
                    }
                    else
                    {
                        uIndex = Convert.ToUInt32(sIndex);
                    }
                    string sValue = arguments[argIndex++].ToString();
                    if (sValue.StartsWith("0X"))
                    {
                        sValue = sValue.Substring(2);
                        uValue = Convert.ToUInt32(sValue, 16);
                    }
                    else
                    {
                        uValue = Convert.ToUInt32(sValue);
                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.");
                    consoleResult = ConsoleResult.FAIL;
                }
                if (consoleResult != ConsoleResult.FAIL)
                {
                    if ((uIndex < 0) || (uIndex > 255))
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - index must be between 0 and 255");
                        consoleResult = ConsoleResult.FAIL;
                    }
                    else if ((uValue < 0) || (uValue > 65535))
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - value must be between 0 and 65535");
                        consoleResult = ConsoleResult.FAIL;
                    }
                    else
                    {
                        // get devParam value from the touch controller...
                        byte u8 = (byte)uIndex;
                        UInt16 u16Value = (UInt16)uValue;
                        // Read-back after the write: "set 16 500" passes only if
                        // GetConfigParam(16) then returns 500.
                        touchController.SetConfigParam(u8, u16Value);
                        var cp = touchController.GetConfigParam(u8);
                        if (cp != null)
                        {
                            UInt16 v = cp.Value;
                            if (v == u16Value)
                            {
                                ElroNia.ConsoleWrite("Config Parameter " + u8 + "'d (0x" + u8.ToString("X2") + ") = " + v + "'d (0x" + v.ToString("X4") + ")");
                                consoleResult = ConsoleResult.PASS;
                                resultString = v.ToString();
                            }
                            else
                            {
                                ElroNia.ConsoleWrite("SelsaRexCLI: Error - write failed for unknown reason.");
                                consoleResult = ConsoleResult.FAIL;
                            }
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - write failed for unknown reason.");
                            consoleResult = ConsoleResult.FAIL;
                        }
                    }
                }
            }
            return consoleResult;
        }

        /// <summary>
        /// Streams interrupt-driven reports to the console until a .zys snapshot is saved. It
        /// clears the screen, picks an optional log file, switches the port to interrupt reception
        /// and attaches the handler for the chosen mode. It then polls the keyboard every 100 ms,
        /// and finally detaches the handler. The handlers do all the printing and logging.
        /// </summary>
        private ConsoleResult Console_InterruptReports(List<string> arguments, ConsoleType newConsoleType)
        {
            try
            {
                // Console.Clear throws when output is redirected; the exception is ignored so that
                // streaming still works, for example into a pipe.
                Console.Clear();
            }
            catch (Exception) { }

            // A directory name is not accepted as a log target and turns logging off, while any
            // other path is used as given.
            if (arguments.Count > 1)
            {
                consoleLogFile = arguments[1];
                if (Directory.Exists(consoleLogFile))
                {
                    consoleLogFile = "";
                }
            }

            // The reception type is switched before the handler is subscribed, so packets arrive
            // through the events rather than through polled reads.
            touchController.commsPort.rxTransferType = CommsPort.RxTransferType.INTERRUPT;
            switch (newConsoleType)
            {
                case ConsoleType.HBR:
                    touchController.commsPort.hbrPacketEvent += new HbrPacketEvent(console_hbrPacketEvent);
                    break;
                case ConsoleType.SILENT:
                    touchController.commsPort.rawPacketEvent += new RawPacketEvent(console_silentDataPacketEvent);
                    // SILENT also puts the controller into silent touch-data mode; the matching
                    // cleanup below turns it off again.
                    touchController.SetSilentTouchDataMode(true);
                    break;
            }

            bool quit = false;
            // P toggles pause and Q sets quitConsole, which the handlers check before printing.
            // The loop itself ends only when the HBR handler sets ZysFileSaved, and if the port
            // closes the process exits with -1.
            while (!quit && !ZysFileSaved)
            {
                // check for key-press...
                if (Console.KeyAvailable)
                {
                    ConsoleKeyInfo cki = Console.ReadKey();
                    if (cki.Key == ConsoleKey.P)
                    {
                        pauseConsole = !pauseConsole;
                    }
                    if (cki.Key == ConsoleKey.Q)
                    {
                        quitConsole = true;
                    }
                }

                if (!touchController.commsPort.portIsOpen())
                {
                    Environment.Exit(-1);
                }

                Thread.Sleep(100);
            }

            // clean-up the touchController object...
            switch (newConsoleType)
            {
                case ConsoleType.HBR:
                    touchController.commsPort.hbrPacketEvent -= new HbrPacketEvent(console_hbrPacketEvent);
                    break;
                case ConsoleType.SILENT:
                    touchController.commsPort.rawPacketEvent -= new RawPacketEvent(console_silentDataPacketEvent);
                    // Subscription and silent mode are undone in the same order in which they were
                    // set up, so the controller is not left in silent mode after a SILENT session.
                    touchController.SetSilentTouchDataMode(false);
                    break;
            }

            return ConsoleResult.PASS;
        }

        /// <summary>
        /// Formats one HBR packet and writes it over the top of the console. Bytes 0 to 3 are
        /// printed as raw header values and byte 4 selects the mode that decodes the rest. Data
        /// words are little-endian pairs: low byte first, high byte times 256. The text can also be
        /// logged as CSV, as a one-time .zys snapshot or as appended text.
        /// </summary>
        private void console_hbrPacketEvent(object sender, HbrPacketEventArgs e)
        {
            // Paused or quitting sessions drop packets without printing or logging them, so
            // nothing is written to the log file during that time either.
            if ((pauseConsole) || (quitConsole))
            {
                return;
            }

            string s = "\n\n------ Press 'Ctrl+C' to quit ------ \t\tTime:";
            DateTime t = DateTime.Now;
            s += t.ToLongTimeString() + ":" + t.Millisecond.ToString("D3");

            byte frameCount = e.DataBuffer[0];
            s += "\n[0] hbrFrameCounter = " + e.DataBuffer[0].ToString("D3");
            s += "\n[1] = " + e.DataBuffer[1].ToString("D3");
            s += "\n[2] = " + e.DataBuffer[2].ToString("D3");
            s += "\n[3] = " + e.DataBuffer[3].ToString("D3");

            // create output string...
            HbrModes hbrMode = (HbrModes)e.DataBuffer[4];
            // Each mode prints as its number and its enum name. A byte that matches no named
            // HbrModes value still prints, as its number, and falls to the raw dump below.
            s += "\n[4] hbrMode = " + ((byte)hbrMode).ToString("D3") + "'d = " + hbrMode.ToString();
            s += "\n";

            string spacer = "                                      ";

            byte dataByte;
            UInt16 combinedWord;
            int dataIndex = 0;

            var textDataPacketAsCSV = new List<string>();
            var textDataStatusAsCSV = new List<string>();
            switch (hbrMode)
            {
                // Debug words are indexed from 0 and a blank line follows every fourth one.
                // Example: bytes 0x41, 0x00 form word 65, which prints as 0x0041 = 'A'. Only
                // values 48 to 122 are shown as characters; other values print as a space.
                case HbrModes.Debug:
                    dataIndex = 5;
                    UInt16 charIndex = 0;
                    // The bound Length - 1 ensures that both bytes of a pair exist; an odd
                    // trailing byte is skipped.
                    while (dataIndex < (e.DataBuffer.Length - 1))
                    {
                        dataByte = e.DataBuffer[dataIndex++];
                        combinedWord = (UInt16)(e.DataBuffer[dataIndex++] * 256 + dataByte);
                        s += "[" + charIndex.ToString("D3") + "] = " + combinedWord.ToString("D5");
                        s += "'d = 0x" + combinedWord.ToString("X4");
                        if ((combinedWord >= 48) && (combinedWord <= 122))
                        {
                            s += " = '" + Convert.ToChar(combinedWord) + "'";
                        }
                        else
                        {
                            s += " = ' '";
                        }
                        s += "\n";
                        charIndex++;
                        if (charIndex % 4 == 0)
                        {
                            s += "\n";
                        }
                    }
                    break;

                // Both test-data modes collect each word in decimal for CSV and in hex for .zys,
                // and label it from ZXY500.TestDataStrings. When several entries share an index,
                // the last one wins; an index with no entry prints empty brackets.
                case HbrModes.LiteTestData:
                case HbrModes.AllTestData:
                    dataIndex = 5;
                    UInt16 testDataIndex = 0;
                    while (dataIndex < (e.DataBuffer.Length - 1))
                    {
                        dataByte = e.DataBuffer[dataIndex++];
                        combinedWord = (UInt16)(e.DataBuffer[dataIndex++] * 256 + dataByte);
                        textDataPacketAsCSV.Add(combinedWord.ToString("D5"));
                        textDataStatusAsCSV.Add(combinedWord.ToString("X4"));

                        string stringDescription = null;
                        foreach (var item in ZXY500.TestDataStrings)
                        {
                            if (item.dataIndex == testDataIndex)
                            {
                                stringDescription = item.name;
                            }
                        }
                        s += "\n[" + testDataIndex.ToString("D2") + "] = " + combinedWord.ToString("D5") + "'d = 0x" + combinedWord.ToString("X4") + " (" + stringDescription + ")";
                        testDataIndex++;
                    }
                    break;

                // Byte 5 gives the first status index and the pairs start at byte 6. Example: byte
                // 5 = 10 labels the first three words as [010], [011] and [012]. The trailing
                // spacer overwrites leftover text from a longer earlier redraw.
                case HbrModes.AllStatusValues:
                    UInt16 statusIndex = e.DataBuffer[5];
                    dataIndex = 6;
                    while (dataIndex < (e.DataBuffer.Length - 1))
                    {
                        dataByte = e.DataBuffer[dataIndex++];
                        combinedWord = (UInt16)(e.DataBuffer[dataIndex++] * 256 + dataByte);
                        s += "\n[" + statusIndex.ToString("D3") + "] = " + combinedWord.ToString("D5") + "'d = 0x" + combinedWord.ToString("X4") + spacer;
                        statusIndex++;
                    }
                    break;

                case HbrModes.OFF:
                    break;

                // Modes without a decoder are dumped one byte per line in hex, header bytes
                // included.
                default:
                    foreach (var b in e.DataBuffer)
                    {
                        s += "\n0x" + b.ToString("X2") + " ";
                    }
                    break;
            }

            // output to console...
            try
            {
                // Drawing from the top-left corner makes each packet replace the previous one on
                // screen; the exception is ignored when no console is attached.
                Console.SetCursorPosition(0, 0);
            }
            catch (Exception) { }
            Console.WriteLine(s);

            // The CSV and .zys branches use only the lists filled by the test-data modes, so in
            // other HBR modes a CSV row holds just the timestamp and a .zys file holds no STATUS
            // lines.
            if (consoleLogFile != "")
            {
                // is it a .csv file?
                if (consoleLogFile.EndsWith(".csv"))
                {
                    // try and make this more friendly...
                    string s2 = "";
                    // One row per packet: the time with milliseconds, followed by each word in
                    // decimal, separated by ", ".
                    s2 += t.ToLongTimeString() + ":" + t.Millisecond.ToString("D3");
                    foreach (string s3 in textDataPacketAsCSV)
                    {
                        s2 = s2 + ", " + s3;
                    }
                    File.AppendAllText(consoleLogFile, s2 + "\n");
                }
                    // is it a BRATETOR zys file?
                else if (consoleLogFile.ToLower().EndsWith(".zys"))
                {
                    // The snapshot is written to a new file named from the controller type and the
                    // current time, for example "ZXY500_HBR_2024_..." in the working directory.
                    // consoleLogFile only selects this format and does not name the file.
                    string t2 = t.ToString("_yyyy_MM_dd-HH_mm_ss");
                    string fileName = touchController.touchControllerType.ToString();
                    fileName = fileName + "_HBR_" + t2 + ".zys";

                    string zysFileContents = "";
                    string m = "";
                    int scwIndex = 0;
                    // The i-th hex word of the packet is written with the i-th entry of this table
                    // as its STATUS index, so the order of the entries must follow the order of
                    // words in the packet.
                    int[] scwIndexArray = { 6, 2, 242, 4, 5, 3, 36, 249, 37,
                                     38, 39, 42, 230, 29, 232, 12, 13, 14,
                                     240, 241, 243, 244, 245, 229, 228, 0,
                                     233, 34, 30};
                    headerStringZYS = "# This HBR information collected by SelsaRexCLI (" + BuildData_SelsaRex.InLineVersion() + ")\n";
                    dateStringZYS = "# Date " + t.ToString("dd/MM/yyyy") + " (" + t.DayOfWeek.ToString() + ")" + "\r\n";
                    dateStringZYS += "# Time " + t.ToString("HH:mm:ss") + "\r\n";
                    zysFileContents += headerStringZYS;
                    zysFileContents += dateStringZYS;
                    // The OS description is built only from the OSInfo parts that are present,
                    // each preceded by a space, with the version in parentheses.
                    if (OSInfo.Name != "")
                    {
                        m += OSInfo.Name;
                    }
                    if (OSInfo.Edition != "")
                    {
                        m += " " + OSInfo.Edition;
                    }
                    if (OSInfo.Bits != "")
                    {
                        m += " " + OSInfo.Bits;
                    }
                    if (OSInfo.ServicePack != "")
                    {
                        m += " " + OSInfo.ServicePack;
                    }
                    if (OSInfo.Version != null)
                    {
                        m += " (" + OSInfo.Version + ") ";
                    }
                    zysFileContents += "# System Information" + "\r\n";
                    zysFileContents += "#\tOS Name and Version: " + m + "\r\n";
                    zysFileContents += "#\tMachineName: " + Environment.MachineName + "\r\n";
                    // Every version string from the bootloader ID up to, but not including,
                    // NUM_VERSION_STRING_IDS is read from the controller and written as "VERSION
                    // <hex id> <text>".
                    for (var i = VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID; i < VersionStringId.NUM_VERSION_STRING_IDS; i++)
                    {
                        int intIndex = ((int)i);
                        string str = touchController.GetVersionStringId(i);
                        if (i == VersionStringId.HARDWARE_VERSION_STRING_ID)
                        {
                            hwVersionZYS = str;
                        }
                        zysFileContents += "\r\n" + "VERSION " + intIndex.ToString("X2") + " " + str;
                        // The controller reads in this loop run on the event path, so
                        // Application.DoEvents is called every 17th read to let pending window
                        // messages be processed.
                        scwInterlacer++;
                        if ((scwInterlacer % 17) == 0)
                            Application.DoEvents();
                    }
                    foreach (string s1 in textDataStatusAsCSV)
                    {
                        zysFileContents += "\n" + "STATUS " + scwIndexArray[scwIndex].ToString("X2") + " " + s1;
                        scwIndex++;
                    }
                    // The flag is set before the file is written, so only the first qualifying
                    // packet produces a snapshot. The same flag also ends the polling loop in
                    // Console_InterruptReports.
                    if (!ZysFileSaved)
                    {
                        ZysFileSaved = true;
                        File.WriteAllText(fileName, (zysFileContents + "\n"));
                    }
                }
                else
                {
                    // Any other extension receives the full screen text of each packet, with blank
                    // lines between packets.
                    File.AppendAllText(consoleLogFile, s + "\n\n\n\n");
                }
            }
        }

        /// <summary>
        /// Prints each raw silent-mode packet as hex, six bytes per line, followed by the touch
        /// count and scan time decoded from fixed positions. Only pause stops it; unlike the HBR
        /// handler, it does not check quitConsole.
        /// </summary>
        private void console_silentDataPacketEvent(object sender, RawDataPacketEventArgs e)
        {
            if (pauseConsole)
            {
                return;
            }

            string s = "";
            DateTime t = DateTime.Now;
            s += t.ToLongTimeString() + ":" + t.Millisecond.ToString("D3") + "\n";

            int i = 0;
            foreach (var b in e.DataBuffer)
            {
                s += "0x" + b.ToString("X2") + "\t";
                i++;
                if ((i % 6) == 0)
                {
                    s += "\n";
                }
            }

            // Byte 60 is the touch count of this packet; a non-zero value also updates
            // lastNonZeroNumTouches, so a release packet with 0 still shows the last count seen.
            numTouchesThisPacket = e.DataBuffer[60];
            s += "\nnumTouchesThisPacket = " + numTouchesThisPacket.ToString("D3") + "'d = 0x" + numTouchesThisPacket.ToString("X4");
            if (numTouchesThisPacket != 0)
            {
                lastNonZeroNumTouches = numTouchesThisPacket;
            }
            s += "\nlastNonZeroNumTouches = " + lastNonZeroNumTouches.ToString("D3") + "'d = 0x" + lastNonZeroNumTouches.ToString("X4");
            prevScanTime = scanTime;
            // Bytes 61 and 62 hold the scan time, low byte first. Example: 0x10 and 0x02 give
            // 0x0210 = 528. The previous value is saved first so that both can be shown.
            scanTime = (UInt16)(e.DataBuffer[61] + 256 * e.DataBuffer[62]);
            s += "\nscanTime = " + scanTime.ToString("D5") + "'d = 0x" + scanTime.ToString("X4");
            s += "\nprevScanTime = " + prevScanTime.ToString("D5") + "'d = 0x" + prevScanTime.ToString("X4");

            try
            {
                Console.SetCursorPosition(0, 0);
            }
            catch (Exception) { }
            Console.WriteLine(s);

            if (consoleLogFile != "")
            {
                File.AppendAllText(consoleLogFile, s + "\n\n\n\n");
            }
        }

        /// <summary>
        /// With one value it reads a single status value, accepting decimal or "0X" hex up to 255.
        /// With more values it hands the whole argument list to StatusConsole. A parse failure
        /// returns FAIL immediately.
        /// </summary>
        private ConsoleResult Console_GetStatusValue(List<string> arguments, byte argIndex)
        {
            // get uint value from the command line...
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count < 2)
            {
                consoleResult = ConsoleResult.BAD_SYNTAX;
            }
            else if (arguments.Count == 2)
            {
                UInt32 u32 = 0;
                try
                {
                    string s = arguments[argIndex++].ToString();
                    if (s.StartsWith("0X"))
                    {
                        s = s.Substring(2);
                        u32 = Convert.ToUInt32(s, 16);
                    }
                    else
                    {
                        u32 = Convert.ToUInt32(s);
                    }
                }
                catch
                {
                    ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to parse command line.");
                    consoleResult = ConsoleResult.FAIL;
                    return (consoleResult);
                }
                if (consoleResult != ConsoleResult.FAIL)
                {
                    if ((u32 < 0) || (u32 > 255))
                    {
                        ElroNia.ConsoleWrite("SelsaRexCLI: Error - Index must be between 0 and 255");
                        consoleResult = ConsoleResult.FAIL;
                    }
                    else
                    {
                        // get status value from the touch controller...
                        byte u8 = (byte)u32;
                        StatusValue sv = touchController.GetStatusValue(u8);
                        UInt16 x = 0;
                        // A reply for a different index is treated like no reply, so the value
                        // printed is always the one that was asked for.
                        if ((sv == null) || (sv.Id != u8))
                        {
                            ElroNia.ConsoleWrite("SelsaRexCLI: Error - Unable to read Status Value " + u8.ToString("D3") + "'d (0x" + u8.ToString("X2") + ")");
                            consoleResult = ConsoleResult.FAIL;
                        }
                        else
                        {
                            x = sv.Value;
                            ElroNia.ConsoleWrite("Status Value " + u8.ToString("D3") + "'d (0x" + u8.ToString("X2") + ") = " + x.ToString("D5") + "'d (0x" + x.ToString("X4") + ")");
                            consoleResult = ConsoleResult.PASS;
                        }
                    }
                }
            }
            else
            {
                // StatusConsole receives the controller by reference and the index of the first
                // value; a false result from Run leaves BAD_SYNTAX, which runCommand turns into
                // the bad-command-line exit.
                StatusConsole statusConsole = new StatusConsole(arguments, argIndex, ref touchController);
                if (statusConsole.Run())
                {
                    consoleResult = ConsoleResult.PASS;
                }
            }
            return (consoleResult);
        }

        /// <summary>
        /// Saves the controller configuration to a file. The file name is optional; an empty name
        /// is passed to setFilename, which decides the final name, and getFilename returns it
        /// afterwards. The save runs while this method polls its progress every 100 ms until it
        /// reaches 100.
        /// </summary>
        private ConsoleResult Console_SaveConfiguration(List<string> arguments, byte argIndex)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            string fileName = "";
            if ((arguments.Count == 1) || (arguments.Count == 2))
            {
                if (arguments.Count == 2)
                {
                    fileName = arguments[argIndex];
                }
                SaveConfigurationFile scf = new SaveConfigurationFile(ref touchController);
                // A name that setFilename rejects exits the process with code -1 before anything
                // is read from the controller.
                if (!scf.setFilename(fileName))
                {
                    closeMe(-1, "Unable to save configuration to file '" + fileName + "'");
                    return (consoleResult);
                }
                ElroNia.tsLog(2, "scf.SaveConfiguration() ...");
                scf.saveConfiguration();
                int progress = 0;
                // Progress is written over the same console line; the loop does not end until
                // GetProgress reports at least 100.
                do
                {
                    progress = scf.GetProgress();
                    ElroNia.ConsoleOverWrite("progress = " + progress.ToString("D3") + "% ");
                    Thread.Sleep(100);
                }
                while (progress < 100);
                ElroNia.tsLog(2, "Done");

                fileName = scf.getFilename();
                if (File.Exists(fileName))
                {
                    var fi = new System.IO.FileInfo(fileName);
                    long fileLength = 0;
                    // The file can exist before its contents are written, so the length is read
                    // repeatedly until it is non-zero before the size is reported.
                    do
                    {
                        fi = new System.IO.FileInfo(fileName);
                        fileLength = fi.Length;
                    }
                    while (fileLength == 0);
                    ElroNia.ConsoleWrite("\r\nFile '" + fileName + "' saved (" + fileLength + " bytes)");
                    consoleResult = ConsoleResult.PASS;
                }
                else
                {
                    consoleResult = ConsoleResult.FAIL;
                }

                // The time reported is measured from the start of runCommand, so it includes
                // connecting as well as saving.
                TimeSpan ts = DateTime.Now - startTime;
                ElroNia.FlushAll("Time Taken (ms) = " + ts.TotalMilliseconds.ToString());
            }
            return consoleResult;
        }

        /// <summary>
        /// Loads a .zys configuration file into the controller. It checks the file exists,
        /// optionally reconnects to the controller whose serial number is embedded in the file
        /// name, validates the file, and then polls the load progress every 50 ms. Progress 255 is
        /// the abort value: the failing index and value are reported, factory defaults are restored
        /// and the result is FAIL.
        /// </summary>
        private ConsoleResult Console_LoadConfiguration (List<string> arguments, byte argIndex)
        {
            // LOAD <fileName> [-silent]
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 2)
            {
                string fileName = arguments[argIndex++];
                // The test looks for ".zys" anywhere in the lowercased name, so "cfg" becomes
                // "cfg.zys" while "a.zys.bak" is left as it is.
                if (!fileName.ToLower().Contains(".zys"))
                {
                    ElroNia.ConsoleWrite("Appending extension '.zys' to filename");
                    fileName += ".zys";
                }
                if (!File.Exists(fileName))
                {
                    ElroNia.ConsoleWrite("File '" + fileName + "' not found.");
                    consoleResult = ConsoleResult.FAIL;
                }
                else
                {
                    // A serial number is taken from between the last apostrophe and the last ']'
                    // in the name. Example: "cfg[SN'12345].zys" gives "12345". Only text that
                    // parses as an integer is used as a serial number.
                    int i = fileName.LastIndexOf('\'');
                    if (i > 0)
                    {
                        int intSerialNumberFromCommandLine = -1;
                        i++;
                        int i2 = fileName.LastIndexOf(']');
                        string me = fileName.Substring(i, i2 - i);
                        if (Int32.TryParse(me, out intSerialNumberFromCommandLine))
                        {
                            // When the attached controller's serial number differs, it is
                            // disconnected and ConnectBySerialNumber may replace touchController
                            // and the controller list through their references.
                            if (touchController.GetCommsSerialNumber() != me)
                            {
                                // Even if connected to a controller, we may not be connected to the right serial number

                                // Disconnect if already connected...
                                touchController.Disconnect();

                                // (Re)connect...
                                bool result = CommsUtils.ConnectBySerialNumber(ref touchController, ref listOfAllControllers, intSerialNumberFromCommandLine);
                            }
                            // A controller object without a port after the reconnect means the
                            // intended device is not attached; the load is then refused with FAIL.
                            if (touchController != null && touchController.commsPort == null)
                            {
                                ElroNia.ConsoleWrite("\nERROR - The file provided is intended for a touch controller with a specific USB serial number, but it is not attached.");
                                consoleResult = ConsoleResult.FAIL;
                            }
                        }
                    }

                    if (consoleResult != ConsoleResult.FAIL)
                    {

                        if (touchController.commsPort != null)
                        {
                            // readFile must run before fileChecks, and an empty string from
                            // fileChecks is the only result that lets LoadConfiguration start.
                            LoadConfigurationFile lcf = new LoadConfigurationFile(fileName, ref touchController);
                            lcf.readFile();
                            string fileCheckString = lcf.fileChecks();
                            if (fileCheckString == "")
                            {
                                lcf.LoadConfiguration(LoadConfigurationFile.LoadState.CLI);
                                // allow time for background thread to do its thing...
                                int progress = 0;
                                // Console logging is switched off while the progress line is
                                // overwritten and switched back on before any result is printed.
                                ElroNia.logAllConsoleOutput = false;
                                do
                                {
                                    progress = lcf.GetProgress();
                                    // The abort value 255 is checked before the < 100 loop
                                    // condition, so an aborted load stops polling at once.
                                    if (progress == 255)
                                    {
                                        break;
                                    }
                                    int p = lcf.GetProgress();
                                    ElroNia.ConsoleOverWrite("Progress = " + p.ToString() + "%");
                                    Thread.Sleep(50);
                                }
                                while (progress < 100);
                                ElroNia.logAllConsoleOutput = true;
                                if (progress == 255)
                                {
                                    // After a failed parameter the controller is reset to factory
                                    // settings through the same handler as the RESTORE_DEFAULTS
                                    // command, using a one-element argument list so that its Count
                                    // check passes.
                                    ElroNia.ConsoleWrite("\nSelsaRexCLI: Error - Load of Configuration File aborted.\nConfig Parameter index " + lcf.GetLoadFailedIndex() + " could not be set to the value " + lcf.GetLoadFailedValue() + ".");
                                    Console_RestoreDefaults(new List<string> { "restore_defaults" });
                                    consoleResult = ConsoleResult.FAIL;
                                }
                                else
                                {
                                    var fi = new System.IO.FileInfo(fileName);
                                    long fileLength = 0;
                                    // As in the save path, the file length is polled until it is
                                    // non-zero before the size is printed.
                                    do
                                    {
                                        fi = new System.IO.FileInfo(fileName);
                                        fileLength = fi.Length;
                                    }
                                    while (fileLength == 0);

                                    ElroNia.ConsoleWrite("\nFile '" + fileName + "' loaded (" + fileLength + " bytes)");
                                    consoleResult = ConsoleResult.PASS;
                                }
                            }
                            else
                            {
                                ElroNia.ConsoleWrite("SelsaRexCLI: Error - Load Configuration Error - " + fileCheckString);
                                consoleResult = ConsoleResult.FAIL;
                            }
                        }
                        else
                        {
                            ElroNia.ConsoleWrite("\nERROR - Controller is not connected.");
                            consoleResult = ConsoleResult.FAIL;
                        }
                    }
                }
            }

            return (consoleResult);
        }

        /// <summary>
        /// Takes no parameters; it runs ForceEqualization and prints progress around the call. Any
        /// extra token makes it BAD_SYNTAX.
        /// </summary>
        private ConsoleResult Console_ForceEqualization(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("ForceEqualization ...");
                touchController.ForceEqualization();
                ElroNia.ConsoleWrite("Done.");
                consoleResult = ConsoleResult.PASS;
            }

            return consoleResult;
        }

        /// <summary>
        /// Takes no parameters; it resets the controller with ResetController and prints progress
        /// around the call.
        /// </summary>
        private ConsoleResult Console_ResetController(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("ResetController ...");
                touchController.ResetController();
                ElroNia.ConsoleWrite("Done.");
                consoleResult = ConsoleResult.PASS;
            }

            return consoleResult;
        }

        /// <summary>
        /// Runs only for a ZXY500 with no extra parameters; other controller types fall to
        /// BAD_SYNTAX, even though the command name was recognized.
        /// </summary>
        private ConsoleResult Console_ResetController_OverrideNoSensor(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (touchController.touchControllerType == TouchControllerType.ZXY500 && 
                arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("ResetController_OverrideNoSensor ...");
                touchController.ResetController_OverrideNoSensor();
                ElroNia.ConsoleWrite("Done.");
                consoleResult = ConsoleResult.PASS;
            }

            return consoleResult;
        }

        /// <summary>
        /// Takes no parameters and calls RestoreFactorySettings. LOAD also calls this method after
        /// an aborted load.
        /// </summary>
        private ConsoleResult Console_RestoreDefaults(List<string> arguments)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 1)
            {
                ElroNia.ConsoleWrite("RestoreDefaults ...");
                touchController.RestoreFactorySettings();
                ElroNia.ConsoleWrite("Done.");
                consoleResult = ConsoleResult.PASS;
            }
            return consoleResult;
        }

        /// <summary>
        /// Runs a firmware update from one file name. The file is checked against the connected
        /// controller first, and a rejected file exits with code 108. The update then runs while
        /// this method polls FirmwareUpdate.bFirmwareUpdateInProgress every 100 ms, shows progress
        /// and pumps window messages. An error flag at the end exits with code 200 and the last
        /// progress message.
        /// </summary>
        private ConsoleResult Console_FirmwareUpdate(List<string> arguments, int argIndex)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;
            if (arguments.Count == 2)
            {
                string filename = arguments[argIndex];

                ElroNia.tsLog(1, "START, C_FU()");
                touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID);

                // The file is checked against the connected controller before any update step, so
                // a rejected file leaves the device untouched.
                string fileCheck = FirmwareUpdate.FirmwareUpdate_FileChecks(filename, ref touchController);
                if (fileCheck != "")
                {
                    closeMe(108, "Firmware Update Error - " + fileCheck);
                    consoleResult = ConsoleResult.FAIL;
                    return consoleResult;
                }

                // The result is set to FAIL before the update so that only a run without the error
                // flag returns PASS.
                consoleResult = ConsoleResult.FAIL;

                FirmwareUpdate.runFirmwareUpdate(filename, ref touchController);
                // Each progress report goes through vShowBootloaderProgress, which itself exits
                // with code 110 when a message contains "ERR".
                while (FirmwareUpdate.bFirmwareUpdateInProgress == true)
                {
                    vShowBootloaderProgress(FirmwareUpdate.Progress);
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                ElroNia.ConsoleWrite("\nDone.");
                if (FirmwareUpdate.bFirmwareUpdateError == true)
                {
                    closeMe(200, FirmwareUpdate.Progress.Message);
                }
                else
                {
                    consoleResult = ConsoleResult.PASS;
                }
            }
            ElroNia.tsLog(1, "END, C_FU(), result=" + consoleResult.ToString());
            return consoleResult;
        }

        /// <summary>
        /// Reads memory from the controller one byte at a time and prints it, writes it to a binary
        /// file or writes it as text. The command exists only in the BRATETOR_INTERNAL
        /// customization; other builds treat it as bad syntax. Inside the method, FAIL marks a
        /// request that is complete and ready to run, and it becomes PASS once the bytes have been
        /// read.
        /// </summary>
        private ConsoleResult Console_Peek(List<string> arguments, byte argIndex)
        {
            ConsoleResult consoleResult = ConsoleResult.BAD_SYNTAX;

            if (Customizations.thisCustomization != Customizations.CustomizationOptions.BRATETOR_INTERNAL)
            {
                return ConsoleResult.BAD_SYNTAX;
            }

            UInt32 intAddress = 0;
            UInt32 intCount = 0;
            bool bFileVerbose = false;
            string outFilename = "";
            bool bFileBinary = false;

            consoleResult = ConsoleResult.BAD_SYNTAX;
            // The three presets APP, HASH and RSA take no other arguments and write a fixed
            // address range to app.bin, hash.bin or rsa.bin. Any other first argument is parsed as
            // a hex start address.
            if (arguments.Count >= 2)
            {
                switch (arguments[1])
                {
                    case "APP":
                        if (arguments.Count != 2)
                        {
                            break;
                        }
                        //PEEK APP
                        intAddress = 0x08008000;
                        intCount = 65535;
                        bFileVerbose = false;
                        outFilename = "app.bin";
                        bFileBinary = true;
                        consoleResult = ConsoleResult.FAIL;
                        break;

                    case "HASH":
                        if (arguments.Count != 2)
                        {
                            break;
                        }
                        //PEEK HASH
                        intAddress = 0x0801D000;
                        intCount = 32;
                        bFileVerbose = false;
                        outFilename = "hash.bin";
                        bFileBinary = true;
                        consoleResult = ConsoleResult.FAIL;
                        break;

                    case "RSA":
                        if (arguments.Count != 2)
                        {
                            break;
                        }
                        //PEEK RSA
                        intAddress = 0x0801D040;
                        intCount = 256;
                        bFileVerbose = false;
                        outFilename = "rsa.bin";
                        bFileBinary = true;
                        consoleResult = ConsoleResult.FAIL;
                        break;

                    default:
                        string stringAddress = arguments[1];
                        if (stringAddress.StartsWith("0X"))
                        {
                            stringAddress = stringAddress.Substring(2);
                        }
                        // The "0X" prefix is optional, and leading zeros are removed before the
                        // hexadecimal parse: "0X0801D000" and "801D000" give the same address.
                        stringAddress = stringAddress.TrimStart('0');
                        if (UInt32.TryParse(stringAddress, NumberStyles.HexNumber, null, out intAddress))
                        {
                            if (arguments.Count == 2)
                            {
                                //PEEK <hex address>
                                intCount = 1;
                                bFileVerbose = false;
                                outFilename = "";
                                bFileBinary = false;
                            }
                            else if ((arguments.Count >= 3) &&
                                     UInt32.TryParse(arguments[2], out intCount) &&
                                     (arguments.Count >= 4))
                            {
                                // A count is only used when a fourth argument follows. VERBOSE
                                // selects one labelled line per byte and can take an output name;
                                // any other fourth argument is the output file. With just an
                                // address and a count, the result stays BAD_SYNTAX.
                                if (arguments[3] == "VERBOSE")
                                {
                                    //PEEK <hex address> <number of bytes> VERBOSE
                                    //PEEK <hex address> <number of bytes> VERBOSE <out filename>
                                    bFileVerbose = true;
                                    outFilename = "";
                                    bFileBinary = false;
                                    if (arguments.Count == 5)
                                    {
                                        outFilename = arguments[4];
                                    }
                                    consoleResult = ConsoleResult.FAIL;
                                }
                                else
                                {
                                    //PEEK <hex address> <number of bytes> <out filename>
                                    outFilename = arguments[3];
                                }
                                // VERBOSE without a file name prints to the console. The extension
                                // then selects the output: ".BIN" for raw bytes, ".TXT" for text
                                // lines, and any other extension is bad syntax. Names are compared
                                // in uppercase because the tidy loop uppercased them.
                                if (outFilename == "")
                                {
                                    //USAGE: PEEK <hex address> <number of bytes> VERBOSE [out filename] 
                                    //USAGE: PEEK <hex address> <number of bytes> <out filename>
                                    outFilename = "";
                                    bFileBinary = false;
                                    consoleResult = ConsoleResult.FAIL;
                                }
                                else if (outFilename.EndsWith(".BIN"))
                                {
                                    // VERBOSE together with a .BIN name clears both the name and
                                    // the verbose flag, so the bytes are printed to the console in
                                    // plain form instead of being written to a file.
                                    if (bFileVerbose == true)
                                    {
                                        // can't combine VERBOSE and binary file output!
                                        bFileVerbose = false;
                                        outFilename = "";
                                        bFileBinary = false;
                                        consoleResult = ConsoleResult.FAIL;
                                    }
                                    else
                                    {
                                        bFileVerbose = false;
                                        bFileBinary = true;
                                        consoleResult = ConsoleResult.FAIL;
                                    }
                                }
                                else if (outFilename.EndsWith(".TXT"))
                                {
                                    bFileBinary = false;
                                    consoleResult = ConsoleResult.FAIL;
                                }
                                else
                                {
                                    bFileVerbose = false;
                                    outFilename = "";
                                    bFileBinary = false;
                                    consoleResult = ConsoleResult.BAD_SYNTAX;
                                }
                            }
                        }
                        break;
                }

                // Plain console output starts with the start address as a heading, followed by the
                // bytes on one line.
                if (consoleResult == ConsoleResult.FAIL)
                {
                    if (outFilename == "")
                    {
                        Console.WriteLine(intAddress.ToString("X8") + " :");
                    }

                    // A binary target gets a FileStream and a text target gets a StreamWriter.
                    // Only one of them is opened, and each is closed after the loop.
                    FileStream fs = null;
                    StreamWriter sw = null;

                    if (outFilename != "")
                    {
                        if (bFileBinary == true)
                        {
                            fs = new FileStream(outFilename, FileMode.Create);
                            Console.WriteLine("Writing to file ...");
                        }
                        else
                        {
                            Console.WriteLine("Writing to file ...");
                            sw = new StreamWriter(outFilename);
                        }
                    }

                    byte counter = 0;
                    DateTime startTime = DateTime.Now;

                    string hexOutputString = "NAK";

                    // One Peek request per byte, with the address advanced after each. The index
                    // is written over the start of the line as a running counter.
                    for (UInt32 i = 0; i < intCount; i++)
                    {
                        byte b = 0;

                        touchController.Peek(intAddress);
                        Console.Write("\r" + i.ToString("D5"));
                        // A result above 255 is not taken as a byte: b stays 0 and hexOutputString
                        // keeps its previous text, which is "NAK" until a byte has been read.
                        if (touchController.ui16PeekResult <= 255)
                        {
                            b = (byte)touchController.ui16PeekResult;
                            hexOutputString = b.ToString("X2");
                        }

                        if (outFilename == "")
                        {
                            // send answer to console...
                            if (bFileVerbose == false)
                            {
                                // mainly for 'SelsaRexcli peek <addr> <count>'
                                Console.Write(hexOutputString + "  ");
                            }
                            else
                            {
                                // mainly for 'SelsaRexcli peek <addr> <count> verbose'
                                // NAK messages are handled here...
                                byte bHexValue = 0;
                                // In verbose console mode, text that is not a hex byte, such as
                                // "NAK", prints as "??". A valid byte prints in hex, in decimal
                                // and as a character.
                                if (Byte.TryParse(hexOutputString, NumberStyles.HexNumber, null, out bHexValue))
                                {
                                    Console.WriteLine(
                                        intAddress.ToString("X8") + " : 0x" + hexOutputString +
                                        " = " + bHexValue.ToString("D3") + "'d = '" +
                                        Convert.ToChar(bHexValue).ToString() + "'");
                                }
                                else
                                {
                                    Console.WriteLine(intAddress.ToString("X8") + " : ??");
                                }
                            }
                        }
                        else
                        {
                            // Binary output writes b, which is 0 for a byte that was not read. The
                            // text outputs flush after every line so that the file keeps up with
                            // the read.
                            if (bFileBinary == true)
                            {
                                fs.WriteByte(b);
                            }
                            else if (bFileVerbose == false)
                            {
                                // for output files
                                // for every file read - including NAK!!!
                                // this really only makes sense for data files
                                sw.WriteLine(hexOutputString);
                                sw.Flush();
                            }
                            else
                            {
                                // for output files
                                // for file read with VERBOSE option
                                // mainly for 'SelsaRexcli peek <addr> <count> verbose'
                                sw.WriteLine(intAddress.ToString("X8") + " : " + hexOutputString);
                                sw.Flush();
                            }

                            Thread.Sleep(1);

                            counter++;
                            // Every 100 bytes written to a file, the remaining time is estimated
                            // from the average time per byte so far. Example: at i = 99 after 9.9
                            // s, that is 0.1 s per byte, and with a count of 65535 the remaining
                            // (65535 - 99) × 0.1 = 6543 s shows as "01h:49m03s".
                            if (counter == 100)
                            {
                                counter = 0;
                                TimeSpan ts = DateTime.Now - startTime;
                                float secsPerLoop = (float)(ts.TotalSeconds);
                                secsPerLoop /= (float)i;
                                int secsLeft = (int)((intCount - i) * secsPerLoop);
                                TimeSpan left = new TimeSpan(0, 0, secsLeft);
                                Console.Write("\rTime left----" + left.Hours.ToString("D2") + "h:" + left.Minutes.ToString("D2") + "m" + left.Seconds.ToString("D2") + "s");
                            }
                        }

                        intAddress++;
                    }

                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                        Console.WriteLine("File write complete.");
                    }
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                        Console.WriteLine("File write complete.");
                    }

                    // Reaching this point means the read loop finished, so the ready marker FAIL
                    // becomes PASS.
                    consoleResult = ConsoleResult.PASS;
                }
            }

            return consoleResult;
        }

        /// <summary>
        /// Prints only the tool version and needs no controller; runCommand calls it for "-v"
        /// before any connection.
        /// </summary>
        private void ShowSoftwareVersion()
        {
            Console.WriteLine("SelsaRexCLI:");
            Console.WriteLine(BuildData_SelsaRex.InLineVersion());
        }

        /// <summary>
        /// Does not return: closeMe prints the hint and exits the process with code 107.
        /// </summary>
        private void ShowBadCommandLine()
        {
            closeMe(107, "Bad command line - run 'SelsaRexCLI -h' for correct syntax");
        }

        /// <summary>
        /// Covers only the main commands; aliases, PEEK, SEND, HBR, SILENT and the ZXY100 shortcuts
        /// are accepted by runCommand but not listed here.
        /// </summary>
        private void ShowHelpText()
        {
            Console.WriteLine("SelsaRexCLI Usage:");
            Console.WriteLine("");
            Console.WriteLine("SelsaRexCLI -v                                  - show tool versions");
            Console.WriteLine("SelsaRexCLI -h                                  - show help text");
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
        /// Shows one firmware-update progress report on a single console line. A null report is
        /// ignored, and a message containing "ERR" ends the process with code 110 and power-cycle
        /// advice. At 100 percent the completion text is printed on its own line.
        /// </summary>
        private void vShowBootloaderProgress(BootloaderProgressEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            string newMessage = e.Message;
            if (newMessage.Contains("ERR"))
            {
                closeMe(110, newMessage + "\n\t\tFatal ERROR during Firmware Update. Remove/attach power to controller then try again.\n\n");
            }
            else if (e.PercentComplete == 100)
            {
                newMessage += "Firmware Update Complete.";
                ElroNia.ConsoleWrite(newMessage);
            }
            else
            {
                // show output...
                newMessage = newMessage.Replace('\r', ' ');
                newMessage = newMessage.Replace("\n", ", ");
                // The width only grows, one more than the longest message so far, so every later
                // shorter message is padded enough to cover it. Example: after a 20-character
                // message, a 10-character one becomes "\r" plus the text plus 10 spaces, 21
                // characters in all.
                if (maxStringLength < newMessage.Length)
                {
                    maxStringLength = newMessage.Length + 1;
                }

                newMessage = "\r" + newMessage;
                while (newMessage.Length < maxStringLength)
                {
                    newMessage += " ";
                }

                ElroNia.ConsoleOverWrite(newMessage);
            }
        }

        /// <summary>
        /// Prints a final status line, flushes the log and ends the process with errorCode as the
        /// exit code; it never returns. Example: closeMe(107, "Bad command line ...") prints
        /// "SelsaRexCLI:\tERROR(107) - Bad command line ...". Codes of zero or below omit the ERROR
        /// part, and an empty text omits the " - " part.
        /// </summary>
        void closeMe(
            int errorCode,
            string s)
        {
            string msg = "SelsaRexCLI:\t";
            if (errorCode > 0)
            {
                msg += "ERROR(" + errorCode + ")";
            }
            if (s != "")
            {
                msg += " - " + s;
            }
            ElroNia.ConsoleWrite(msg);
            ElroNia.FlushAll("SelsaRexCLI: exit(" + errorCode + ")");

            // Environment.Exit ends the process here, so no statement after this call runs in
            // practice, including the later closeMe calls.
            Environment.Exit(errorCode);

            // to permit reuse of error codes for error messages
            closeMe(102, s);
            closeMe(103, s);
            closeMe(104, s);
        }

        /// <summary>
        /// Housekeeping for the connected controller: the base-firmware step runs in any mode,
        /// while option bits are handled only when the device is in application mode.
        /// </summary>
        private void manageControllerSpecificDetails()
        {
            // this is a housekeeping step to validate and address any issues
            // either with the base firmware or current option bits
            touchController.manageBaseFirmwareRelease();
            if (touchController.commsPort.commsPortMode == CommsPortMode.APP)
            {
                touchController.manageOptionBits();
            }
        }
    }
}
