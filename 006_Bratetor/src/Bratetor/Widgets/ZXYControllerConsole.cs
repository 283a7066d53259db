/*
 * Parses one typed console line into a touch-controller command, runs it against the controller
 * passed in, and writes the outcome and the next '>' prompt to the console. The text is normalised
 * first (upper-cased, '-' to '_', '=' and ',' to spaces, a leading GET or SET joined to the next
 * word), a trailing // comment is cut off, and the first whitespace-separated token picks a switch
 * case; tokens no case names, such as SET_12 or GET_12, are tried as numbered flash parameters.
 * StartConsole prints the banner and the first prompt, and zyConsole is then called once per
 * entered line. A firmware update is the one command that spans calls: zyConsole sets the FWUpdate
 * flag, starts the upload and spins until TouchController_BootloaderProgress clears the flag and
 * records the result in FWUpdateOK. Exceptions thrown while parsing or converting arguments are
 * caught in zyConsole and reported as a parsing failure.
 */
using System;
using System.Linq;

namespace Bratetor.Widgets
{
    /// <summary>
    /// Keeps state across calls: the firmware-update flags shared between zyConsole and the
    /// progress handler, and the last noise filter mask sent.
    /// </summary>
    public class ZXYControllerConsole
    {
        /// <summary>
        /// Holds the byte parsed for the most recent SET_NOISE_FILTER_MASK command and is kept
        /// between calls.
        /// </summary>
        private byte Mask;

        /// <summary>
        /// True while an upload is running; zyConsole sets it just before starting the upload, and
        /// the wait loop ends only when the progress handler sets it back to false.
        /// </summary>
        private bool FWUpdate = false;
        /// <summary>
        /// Result of the last upload, written by the progress handler at 100 percent and copied
        /// into success once the wait loop ends.
        /// </summary>
        private bool FWUpdateOK = false;
        /// <summary>
        /// Gates the FIRMWARE_UPDATE command; the constructor always overwrites this initial value
        /// with its argument.
        /// </summary>
        private bool FWUpdateEnabled = true;
        /// <summary>
        /// Passing false makes FIRMWARE_UPDATE print an explanation instead of uploading; every
        /// other command is unaffected.
        /// </summary>
        public ZXYControllerConsole(bool EnableFWUpdate)
        {
            // Only the firmware-update gate is configured here; the controller itself is supplied
            // on each zyConsole call rather than stored.
            FWUpdateEnabled = EnableFWUpdate;
        }
        /// <summary>
        /// Only the first prompt comes from here; after each successful command zyConsole writes
        /// blank lines and a new '&gt;'.
        /// </summary>
        public void StartConsole()
        {
            System.Console.WriteLine("==============================================================");
            System.Console.WriteLine("=                    SelsaRex (Console Mode)                 =");
            System.Console.WriteLine("==============================================================");
            System.Console.Write(">");
        }
        /// <summary>
        /// Subscribed only for the length of one FIRMWARE_UPDATE command and removed afterwards.
        /// The leading carriage return moves the cursor back to the start of the line, so each
        /// progress message is written over the previous one instead of scrolling.
        /// </summary>
        void TouchController_BootloaderProgress(object sender, Bratetor.Comms.BootloaderProgressEventArgs e)
        {
            System.Console.Write("\r" + e.Message + "\t\t\t\t");
            // Only an exact 100 ends the wait; every ending of the upload reports it, and only
            // the successful one with this message.
            if (e.PercentComplete == 100)
            {
                // Any other final message, or a 100 percent report from a failed upload, leaves
                // FWUpdateOK false and the command is reported as failed.
                FWUpdateOK = e.Message == "Programming Successful.";
                // Clearing the flag is the only thing that releases the wait loop in zyConsole.
                FWUpdate = false;
            }
        }
        /// <summary>
        /// Handles one line of input and reports its outcome on the console. The returned value is
        /// the local ret, which is never changed from false, and the catch block also returns
        /// false, so callers learn the result from the console text rather than from the return.
        /// </summary>
        public bool zyConsole(string Command, ref Bratetor.Comms.ZXYController TouchController)
        {
            try
            {
                /// Prepare/Parse the command.
                /// 
                bool ret = false;

                // Upper-casing first makes all later matching case-insensitive. Trace for "set
                // threshold=10,200": upper-cased to "SET THRESHOLD=10,200", '=' and ',' become
                // spaces giving "SET THRESHOLD 10 200", then "SET " becomes "SET_", leaving the
                // tokens SET_THRESHOLD, 10 and 200.
                Command = Command.ToUpper();
                // Lets hyphenated input such as "force-equalisation" match the underscore case
                // labels like FORCE_EQUALISATION.
                Command = Command.Replace("-", "_");
                // After this and the next replacement, '=' and ',' act only as argument
                // separators, so "SET RESOLUTION=800,600" and "SET RESOLUTION 800 600" give the
                // same tokens.
                Command = Command.Replace("=", " ");
                Command = Command.Replace(",", " ");
                // Strips leading '>' characters, so a line read back together with the prompt
                // still starts with the command word.
                Command = Command.TrimStart('>');

                // Joining GET or SET to the next word turns "get versions" into the single token
                // GET_VERSIONS. Because Replace also matches inside words, "reset controller"
                // becomes RESET_CONTROLLER here as well; lines that already contain
                // RESET_CONTROLLER skip this step.
                if (!Command.Contains("RESET_CONTROLLER"))
                {
                    // Replace changes every occurrence, not only the leading word, so any "GET "
                    // or "SET " later in the line is joined too.
                    Command = Command.Replace("GET ", "GET_");
                    Command = Command.Replace("SET ", "SET_");
                }
                /// Remove any comments.
                /// 
                string[] tempSplit = Command.Split(new string[] { "//" }, StringSplitOptions.RemoveEmptyEntries);
                // Only when the split yields more than one piece is the text before the first "//"
                // kept: "PING // check link" becomes "PING ". A line such as "//NOTE" splits to
                // the single piece "NOTE", so it keeps its slashes and is dropped by the check
                // below.
                if (tempSplit.Length > 1)
                    Command = tempSplit[0];

                // Empty and one-character lines are ignored without printing anything, including
                // no new prompt.
                if (Command.Length > 1)
                {
                    // Skips whole-line comments that survived the step above, such as "//NOTE".
                    // Both characters are tested, so a line starting with a single '/' is still
                    // parsed.
                    if (Command[0] != '/' || Command[1] != '/')
                    {

                        // An empty separator array makes Split break on whitespace, and
                        // RemoveEmptyEntries folds runs of spaces, so "PING   " yields just PING.
                        // A line made only of spaces gives an empty array, and reading its first
                        // token throws into the catch below.
                        string[] split1 = Command.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);

                        // Decides the trailer after the switch: a blank-line pair and new prompt
                        // when true, the general failure line when false.
                        bool success = false;
                        string thecmd = split1[0];

                        /// Set up switch cases for each recognised command.
                        /// 
                        switch (thecmd)
                        {

                            /// Device Control
                            /// 
                            case "RESTORE_DEFAULTS":
                                success = TouchController.RestoreFactorySettings();
                                break;
                            case "RESET_CONTROLLER":
                                success = TouchController.ResetController();
                                break;
                            // Both spellings are accepted as aliases for the same call, a pattern
                            // repeated for several commands below.
                            case "FORCE_EQUALIZATION":
                            case "FORCE_EQUALISATION":
                                success = TouchController.ForceEqualization();
                                break;
                            case "PING":
                                // Ping's integer is printed with an "ms" suffix; the command
                                // counts as successful whatever value comes back.
                                int p = TouchController.Ping();
                                System.Console.Write(p.ToString() + "ms...");
                                success = true;
                                break;
                            case "FIRMWARE_UPDATE":
                                /// Don't allow if Emulation mode was on.
                                if (!FWUpdateEnabled)
                                    System.Console.WriteLine("Firmware Update disabled. " +
                                         "Bratetor Console is running under emulation mode. " +
                                         "Please use the firmware update provided in the GUI, " +
                                         "alternatively run \"SelsaRex.exe USB Console\" from the command line.");
                                else
                                {
                                    // Needs exactly one path argument, so a path containing spaces
                                    // is rejected. On the failure branches success stays false;
                                    // the upload succeeds when its last progress report does.
                                    if (split1.Length == 2)
                                        if (System.IO.File.Exists(split1[1]))
                                        {
                                            // The progress handler is attached before the upload
                                            // starts, so no message is missed.
                                            FWUpdate = true;
                                            TouchController.BootloaderProgress += new Comms.ZXYController.NewBootloaderProgressMessage(TouchController_BootloaderProgress);
                                            // The wait below ends only through the handler's 100
                                            // percent report, so this call must lead to a final
                                            // progress message carrying exactly 100 for the
                                            // command to return.
                                            TouchController.UploadNewFirmware(split1[1]);

                                            /// Pause until update is complete.
                                            while (FWUpdate)
                                            {
                                                // Each pass lets Windows Forms process pending
                                                // messages on this thread, so progress events
                                                // delivered through the message loop can run while
                                                // the loop spins.
                                                System.Windows.Forms.Application.DoEvents();
                                            }
                                            // A new delegate built from the same instance and
                                            // method compares equal to the one added above, so
                                            // this removes that subscription; without it, the next
                                            // update would add a second handler and each message
                                            // would be handled twice.
                                            TouchController.BootloaderProgress -= new Comms.ZXYController.NewBootloaderProgressMessage(TouchController_BootloaderProgress);
                                            // Takes the result recorded by the handler; it is true
                                            // only after a final "Programming Successful." report.
                                            success = FWUpdateOK;

                                        }
                                        else
                                        {
                                            System.Console.Write("File not found: " + split1[1] + "...");
                                            success = false;
                                        }
                                    else
                                    {
                                        System.Console.Write("Arguments invalid...");
                                        success = false;
                                    }
                                }
                                break;
                            case "GET_VERSIONS":
                                // The Get call refreshes the VersionInfo property that is printed
                                // next; success only records whether the call returned non-null.
                                if (TouchController.GetVersionInfo() != null)
                                    success = true;
                                System.Console.WriteLine(TouchController.VersionInfo.ToString());
                                break;
                            case "GET_BASIC_SETTINGS":
                                // Same pattern as GET_VERSIONS: the fetch refreshes BasicSettings,
                                // which is then printed.
                                if (TouchController.GetBasicSettings() != null)
                                    success = true;
                                System.Console.WriteLine(TouchController.BasicSettings.ToString());
                                break;
                            case "GET_ADVANCED_SETTINGS":
                                // Same pattern: the fetch refreshes AdvancedSettings, which is
                                // then printed.
                                if (TouchController.GetAdvancedSettings() != null)
                                    success = true;
                                System.Console.WriteLine(TouchController.AdvancedSettings.ToString());
                                break;
                            case "GET_SYSTEM_REPORT":
                                // Same pattern: the fetch refreshes SystemReport, which is printed
                                // after a heading line.
                                if (TouchController.GetSystemReport() != null)
                                    success = true;
                                System.Console.WriteLine(Environment.NewLine + "ZXY-100 Basic Settings:");
                                System.Console.WriteLine(TouchController.SystemReport.ToString());
                                break;

                            /// Set Data Mode
                            /// 
                            case "SET_ENABLED":
                                // Accepts 1, TRUE or ON to enable and 0, FALSE or OFF to disable;
                                // any other word prints a message and leaves success false. With
                                // no argument, reading the missing token throws into the catch.
                                switch (split1[1])
                                {
                                    case "1":
                                    case "TRUE":
                                    case "ON":
                                        success = TouchController.SetXYDataMode(true);
                                        break;
                                    case "0":
                                    case "FALSE":
                                    case "OFF":
                                        success = TouchController.SetXYDataMode(false);
                                        break;
                                    default:
                                        System.Console.Write("Arguments invalid...");
                                        break;
                                }
                                break;
                            /// Set Touch Panel Parameters
                            /// 
                            case "SET_GLASS_THICKNESS":
                                // The number 1 to 4 and the matching name are interchangeable, so
                                // "SET GLASS_THICKNESS 3" and "SET GLASS_THICKNESS THICK" both
                                // select Thick.
                                if (split1.Length < 2)
                                    System.Console.WriteLine("Missing required argument.");
                                else
                                    switch (split1[1])
                                    {
                                        case "1":
                                        case "THIN":
                                            success =
                                            TouchController.SetGlassThickness(Bratetor.Comms.ZXYController.GlassType.Thin);
                                            break;
                                        case "2":
                                        case "MEDIUM":
                                            success =
                                            TouchController.SetGlassThickness(Bratetor.Comms.ZXYController.GlassType.Medium);
                                            break;
                                        case "3":
                                        case "THICK":
                                            success =
                                            TouchController.SetGlassThickness(Bratetor.Comms.ZXYController.GlassType.Thick);
                                            break;
                                        case "4":
                                        case "EXTRA_THICK":
                                            success =
                                            TouchController.SetGlassThickness(Bratetor.Comms.ZXYController.GlassType.ExtraThick);
                                            break;
                                        default:
                                            success = false;
                                            System.Console.WriteLine("The supplied parameter is incorrect.");
                                            break;
                                    }
                                break;
                            case "SET_THRESHOLD":
                                // Needs exactly two values, lower then upper: "SET THRESHOLD 10
                                // 200" sends 10 and 200. Convert.ToByte throws FormatException for
                                // non-numbers and OverflowException for values above 255 or below
                                // 0, and both end in the catch.
                                if (split1.Length != 3)
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                else
                                    success = TouchController.SetTouchThresholds(Convert.ToByte(split1[1]), Convert.ToByte(split1[2]));
                                break;
                            case "SET_UPPER_THRESHOLD":
                            case "SET_THRESHOLD_UPPER":
                                if (split1.Length > 1)
                                {
                                    // Reads the current settings so the lower threshold is sent
                                    // back unchanged alongside the new upper one; if the read
                                    // returns null nothing is sent and success stays false.
                                    if (TouchController.GetBasicSettings() != null)
                                    {
                                        success = TouchController.SetTouchThresholds(TouchController.BasicSettings.LowerThreshold, Convert.ToByte(split1[1]));
                                    }
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }


                                break;
                            case "SET_LOWER_THRESHOLD":
                            case "SET_THRESHOLD_LOWER":
                                if (split1.Length > 1)
                                {
                                    // Mirror of the upper-threshold case: the current upper
                                    // threshold is read back and resent with the new lower value,
                                    // and a null read sends nothing.
                                    if (TouchController.GetBasicSettings() != null)
                                        success = TouchController.SetTouchThresholds(Convert.ToByte(split1[1]), TouchController.BasicSettings.UpperThreshold); ;
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;

                            case "SET_SERIAL_NUMBER":
                                if (split1.Length > 1)
                                    success = TouchController.SetControllerID(Convert.ToUInt32(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;

                            /// Set Touch Panel Resolution
                            
                            case "SET_RESOLUTION":
                                // Width comes first, then height: "SET RESOLUTION 800 600" builds
                                // a Size of 800 by 600. Convert.ToInt32 throws on non-numeric
                                // text, which ends in the catch.
                                if (split1.Length > 2)
                                    success = TouchController.SetResolution(new System.Drawing.Size(Convert.ToInt32(split1[1]), Convert.ToInt32(split1[2])));
                                else
                                    System.Console.Write("Expected more parameters.");
                                break;
                            
                            /// Set System Parameters
                            /// 
                            case "SET_FLEXI_POSITION":
                            case "SET_FLEX_POSITION":
                                // Only the names LEFT, RIGHT, TOP and BOTTOM are accepted here;
                                // there are no numeric codes.
                                if (split1.Length > 1)
                                    switch (split1[1])
                                    {
                                        case "LEFT":
                                            success = TouchController.SetFlexiPosition(Comms.ZXYController.FlexiPosition.FromTheLeft);
                                            break;
                                        case "RIGHT":
                                            success = TouchController.SetFlexiPosition(Comms.ZXYController.FlexiPosition.FromTheRight);
                                            break;
                                        case "TOP":
                                            success = TouchController.SetFlexiPosition(Comms.ZXYController.FlexiPosition.FromTheTop);
                                            break;
                                        case "BOTTOM":
                                            success = TouchController.SetFlexiPosition(Comms.ZXYController.FlexiPosition.FromTheBottom);
                                            break;
                                        default:
                                            success = false;
                                            System.Console.Write("The supplied parameter: " + split1[1] + " is not recognised.");
                                            break;
                                    }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_FLIP_AXIS":
                                // Both axes must be given, X then Y, as TRUE or FALSE; unlike
                                // SET_ENABLED, "1" and "ON" are rejected. If either word is
                                // invalid, nothing is sent to the controller.
                                if (split1.Length > 2)
                                {
                                    bool FAx = false;
                                    bool FAy = false;
                                    bool badProcess = false;
                                    switch (split1[1])
                                    {
                                        case "TRUE":
                                            FAx = true;
                                            break;
                                        case "FALSE":
                                            FAx = false;
                                            break;
                                        default:
                                            badProcess = true;
                                            break;
                                    }
                                    switch (split1[2])
                                    {
                                        case "TRUE":
                                            FAy = true;
                                            break;
                                        case "FALSE":
                                            FAy = false;
                                            break;
                                        default:
                                            badProcess = true;
                                            break;
                                    }
                                    if (!badProcess)
                                        success = TouchController.SetAxisFlips(FAx, FAy);
                                    else
                                        System.Console.Write("The supplied parameter is incorrect.");
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_FRAME_AVERAGING":
                                // Convert.ToBoolean parses "TRUE" or "FALSE" regardless of case
                                // but throws on "1" or "ON", so those inputs end in the catch; the
                                // second value is a byte from 0 to 255.
                                if (split1.Length > 2)
                                    success = TouchController.SetFrameAveragingSamples(Convert.ToBoolean(split1[1]), Convert.ToByte(split1[2]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_PIXEL_AVERAGING":
                                // Takes a single byte from 0 to 255; larger values throw
                                // OverflowException into the catch.
                                if (split1.Length > 1)
                                    success = TouchController.SetAverageFrames
(Convert.ToByte(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_PIXEL_STABILISATION":
                            case "SET_PIXEL_STABILIZATION":
                                if (split1.Length > 1)
                                    success = TouchController.SetStabilisationFactor(Convert.ToByte(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_TRANSMIT_TIMER":
                                if (split1.Length > 1)
                                    success = TouchController.SetTransmitTimerPeriod(Convert.ToByte(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_MIN_TOUCH_TIME":
                            case "SET_MIN_TOUCH_TIMER":
                                if (split1.Length > 1)
                                    success = TouchController.SetMinTouchTime(Convert.ToByte(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_MAX_TOUCH_TIME":
                            case "SET_MAX_TOUCH_TIMER":
                                if (split1.Length > 1)
                                    success = TouchController.SetMaxTouchTime(Convert.ToByte(split1[1]));
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_AUTO_EQUALISATION":
                            case "SET_AUTO_EQUALIZATION":
                                if (split1.Length > 1)
                                {
                                    bool mAut = false;
                                    bool mBadProcess = false;
                                    // TRUE and FALSE are the only accepted words; anything else
                                    // prints a message and sends nothing.
                                    switch (split1[1])
                                    {
                                        case "TRUE":
                                            mAut = true;
                                            break;
                                        case "FALSE":
                                            mAut = false;
                                            break;
                                        default:
                                            mBadProcess = true;
                                            break;
                                    }
                                    if (!mBadProcess)
                                        success = TouchController.SetAutoEqualization(mAut);
                                    else
                                        System.Console.Write("The supplied parameter is incorrect.");
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_POINT_AND_CLICK":
                                if (split1.Length > 1)
                                {
                                    bool mPAC = false;
                                    bool mBadProcess = false;
                                    // Same TRUE/FALSE parsing as the auto-equalisation case.
                                    switch (split1[1])
                                    {
                                        case "TRUE":
                                            mPAC = true;
                                            break;
                                        case "FALSE":
                                            mPAC = false;
                                            break;
                                        default:
                                            mBadProcess = true;
                                            break;
                                    }
                                    if (!mBadProcess)
                                        success = TouchController.SetPointClickMode(mPAC);
                                    else
                                        System.Console.Write("The supplied parameter is incorrect.");
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;
                            case "SET_DELTA_MODE":
                                if (split1.Length > 1)
                                {
                                    bool mDeltaMode = false;
                                    bool mBadProcess = false;
                                    // Same TRUE/FALSE parsing as the auto-equalisation case.
                                    switch (split1[1])
                                    {
                                        case "TRUE":
                                            mDeltaMode = true;
                                            break;
                                        case "FALSE":
                                            mDeltaMode = false;
                                            break;
                                        default:
                                            mBadProcess = true;
                                            break;
                                    }
                                    if (!mBadProcess)
                                        success = TouchController.SetDeltaMode(mDeltaMode);
                                    else
                                        System.Console.Write("The supplied parameter is incorrect.");
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;

                                
                            case "SET_NOISE_FILTER_MASK":
                                if (split1.Length > 1)
                                {
                                    // The parsed byte is stored in the Mask field before it is
                                    // sent, so the field holds the last requested value even if
                                    // sending fails.
                                    Mask = Convert.ToByte(split1[1]);
                                    success = TouchController.SetNoiseFilterMask(Mask);
                                }
                                else
                                {
                                    success = false;
                                    System.Console.Write("The supplied parameter is incorrect.");
                                }
                                break;

                            /// Set Device Mode
                            /// 
                            case "SET_DEVICE_MODE":
                                // With no argument nothing specific is printed; success stays
                                // false and only the general failure line appears.
                                if (split1.Length > 1)
                                {
                                    // 0, 1 and 2 are aliases for the mouse, single-touch and
                                    // multi-touch names respectively; for example "SET DEVICE_MODE
                                    // 2" selects MultiTouch.
                                    switch (split1[1])
                                    {
                                        case "0":
                                        case "HID_MOUSE":
                                        case "MOUSE":
                                            success = TouchController.SetDeviceMode(Comms.ZXYController.ControllerDeviceMode.HID_Mouse);
                                            break;
                                        case "1":
                                        case "SINGLE":
                                        case "SINGLETOUCH":
                                            success = TouchController.SetDeviceMode(Comms.ZXYController.ControllerDeviceMode.SingleTouch);
                                            break;
                                        case "2":
                                        case "DUAL":
                                        case "MULTI":
                                        case "MULTITOUCH":
                                            success = TouchController.SetDeviceMode(Comms.ZXYController.ControllerDeviceMode.MultiTouch);
                                            break;
                                        default:
                                            System.Console.Write("The supplied parameter is incorrect.");
                                            break;
                                    }
                                }
                                break;

                            /// Maintenance Commands
                            /// 
                            case "GET_NVPARAM":
                                // The index must parse as a byte from 0 to 255. A missing argument
                                // or a failing conversion throws into the catch, so success is set
                                // to true only after the read has been printed.
                                System.Console.WriteLine("FlashParam " + Convert.ToByte(split1[1]).ToString() + " = " + TouchController.GetFlashParam(Convert.ToByte(split1[1])).Value.ToString());
                                success = true;
                                break;
                            case "GET_ROPARAM":
                                // Same as GET_NVPARAM but reads from the read-only parameter set.
                                System.Console.WriteLine("ReadOnlyParam " + Convert.ToByte(split1[1]).ToString() + " = " + TouchController.GetReadOnlyParam(Convert.ToByte(split1[1])).Value.ToString());
                                success = true;
                                break;
                            case "SET_NVPARAM":
                                System.Console.WriteLine();
                                // Writes and then reads the parameter back to confirm it: "SET
                                // NVPARAM 12 300" calls SetFlashParam(12, 300), and a read-back of
                                // 300 prints that FlashParam 12 was set to 300. Values are UInt16,
                                // 0 to 65535. success comes from the write call alone, while the
                                // printed message depends on the read-back.
                                success = TouchController.SetFlashParam(Convert.ToByte(split1[1]), Convert.ToUInt16(split1[2]));
                                if (TouchController.GetFlashParam(Convert.ToByte(split1[1])).Value == Convert.ToUInt16(split1[2]))
                                    System.Console.WriteLine("FlashParam " + Convert.ToByte(split1[1]).ToString() + " was set to " + 
                                        TouchController.GetFlashParam(Convert.ToByte(split1[1])).Value.ToString());
                                else
                                    System.Console.WriteLine("Unable to set FlashParam, most likely the argument is outside the valid range.");
                                break;

                            case "HELP":
                                System.Console.WriteLine("Help not yet available.");
                                break;

                            default:
                                /// Now check to see if this is a NVPARAM
                                /// command.
                                bool ParamFound = false;
                                // Handles the numeric shorthand. "set 12 300" becomes SET_12 with
                                // argument 300 and writes flash parameter 12; "get 12" becomes
                                // GET_12 and prints it; "get read-only-5" becomes GET_READ_ONLY_5
                                // and prints read-only parameter 5.
                                string C1 = split1[0].ToString();

                                /// Validate the command is correct
                                /// i.e. it starts with SET_
                                if (C1.StartsWith("SET_"))
                                {
                                    C1 = C1.Replace("SET_", "");
                                    // A SET_ token without a value has no second token, and
                                    // reading it throws into the catch.
                                    string C2 = split1[1].ToString();
                                    byte CN1;
                                    UInt16 CN2;

                                    // Both parts must parse: the index as a byte and the value as
                                    // 0 to 65535. If either fails on this branch, no specific
                                    // message is printed and only the general failure line
                                    // appears.
                                    if (byte.TryParse(C1, out CN1) && UInt16.TryParse(C2, out CN2))
                                    {
                                        ParamFound = true;
                                        success = TouchController.SetFlashParam(CN1, CN2);
                                    }
                                }
                                else
                                {
                                    // The read-only prefix is tested before plain GET_ because it
                                    // also begins with GET_; in the reverse order, "READ_ONLY_5"
                                    // would reach byte.TryParse and fail.
                                    if (C1.StartsWith("GET_READ_ONLY_"))
                                    {
                                        C1 = C1.Replace("GET_READ_ONLY_", "");
                                        byte CN1;
                                        if (byte.TryParse(C1, out CN1))
                                        {
                                            System.Console.WriteLine("ReadOnlyParam " + CN1.ToString() + " = " + TouchController.GetReadOnlyParam(CN1).Value.ToString());
                                            ParamFound = true;
                                            success = true;
                                        }
                                    }
                                    else if (C1.StartsWith("GET_"))
                                    {
                                        /// Validate the command.
                                        C1 = C1.Replace("GET_", "");

                                        byte CN1;
                                        // Only a pure number after GET_ is taken as a flash
                                        // parameter index; other GET_ words fall through to the
                                        // unrecognised-command message.
                                        if (byte.TryParse(C1, out CN1))
                                        {
                                            System.Console.WriteLine("FlashParam " + CN1.ToString() + " = " + TouchController.GetFlashParam(CN1).Value.ToString());
                                            ParamFound = true;
                                            success = true;
                                        }
                                    }


                                    // Reached only for tokens that do not start with SET_, so an
                                    // unknown SET_ word gets no "Unrecognised command" text.
                                    if (!ParamFound)
                                    {
                                        System.Console.Write("Unrecognised command, " + split1[0] + "...");
                                        success = false;
                                    }
                                }
                                break;
                        }

                        // Only success prints a fresh prompt; after a failure the next '>' is left
                        // to the caller.
                        if (success)
                        {
                            System.Console.WriteLine("");
                            System.Console.WriteLine("");
                            System.Console.Write(">");
                        }
                        else
                            System.Console.WriteLine("Invalid command or command failed.");
                    }


                }

                // ret still holds its initial false here, so the outcome is known only from the
                // console output above.
                return ret;
            }
            catch (Exception)
            {
                // Every exception raised while handling the line ends here, including a missing
                // argument token, FormatException and OverflowException from the Convert calls,
                // and failures inside controller calls. The normalised command is echoed next, so
                // the user sees the text as it was parsed rather than as it was typed.
                System.Console.WriteLine(Environment.NewLine + "Command parsing failed. Command entered incorrectly.");
                System.Console.WriteLine(Command);
                return false;
            }
        }      
    }
}
