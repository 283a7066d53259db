/*
 * Registers the console commands of the SelsaRex GUI launcher and carries them out. Each entry in
 * InitialiseCommands binds aliases, help text and flags to a lambda that calls one Execute_ method
 * with the shared CommsDetails and the current userCommand. The USB and Serial handlers pick a
 * controller from the leading arguments and write the connection settings into that CommsDetails.
 * They strip the consumed arguments, then either pass the rest to ProgramGUI.ExecuteArguments
 * through a fresh GUI_CommandHandler or open the full application. The controller-driven handlers
 * read GlobalParameters.controller and run the matching presenter under a console spinner, while
 * errors go out through ExitConsole with an ExitCode.
 */
using System;
using System.Collections.Generic;
using Bratetor.SolriTro;
using static Bratetor.SolriTro.ExitCodes;

namespace WelleRel
{
    /// <summary>
    /// Adds GUI-launching commands to the generic set that the base CommandHandler registers, and
    /// overrides the help, version and usage output so they name SelsaRex.
    /// </summary>
    public class GUI_CommandHandler : CommandHandler
    {
        public GUI_CommandHandler(CommsDetails _commDetails) : base(_commDetails) { }

        /// <summary>
        /// The base call comes first, so the generic commands are added before these. Each lambda
        /// below reads userCommand only when it is invoked, not when it is registered, so it acts
        /// on whatever command is current at that moment.
        /// </summary>
        protected override void InitialiseCommands(CommsDetails _commDetails)
        {
            //Generic Commands
            base.InitialiseCommands(_commDetails);

            //List Command
            string[] listCommands = new string[] { "List", "LS" };
            string listDescription = "Provides an indexed list of the connected USB Bratetor Touchscreen Controllers.";
            List<string> listUsage = new List<string>(){ "" };
            string listExample = "SelsaRex List";
            // The List handler is given _commDetails but only reads userCommand, for its clear
            // flags.
            InstantiateCommand("List Connected Controllers", listUsage, listExample, listCommands, listDescription,
                                CommandType.CommandLine, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_ListControllers(_commDetails, userCommand));

            //USB Command
            string[] connectCommands = new string[] { "USB", "U" };
            // Each selector form in this usage maps to one of the INDEX, CONTROLLER, SN and LOC
            // branches in Execute_USBConnection. With no selector, deviceDetails is handed on
            // empty.
            string connectDescription = "Connects to a designated USB Touch Controller and runs the specified command.\n\tIf no arguments are given for the command it will connect to the first controller on the controller list.";
            List<string> connectUsage = new List<string>() { "", "[Controller=<Name>] <Command>", "[Index=<Index>] <Command>", "[SN=<SerialNumber>] <Command>", "[Loc=<Port>,<Hub>] <Command>" };
            string connectExample = "SelsaRex USB Controller=ZXY500 <Command>";
            InstantiateCommand("USB Controller Connection", connectUsage, connectExample, connectCommands, connectDescription,
                                CommandType.CustomLaunch, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_USBConnection(_commDetails, userCommand));

            //Serial Command
            string[] serialCommands = new string[] { "Serial", "S" };
            // The 115200 named in this text is the default set in Execute_SerialConnection, so
            // change both together.
            string serialDescription = "Connects to a designated Serial Touch Controller and runs the specified command.\n\tThe connection will default to using the Baud Rate 115200 if no Baud Rate is given.";
            List<string> serialUsage = new List<string>() { "{ZXY100|ZXY500} COM<PortNumber> <Command>", "{ZXY100|ZXY500} COM<PortNumber> [BAUD=<Baudrate>] <Command>" };
            string serialExample = "SelsaRex Serial ZXY100 COM2 Baud=115200 <Command>";
            // Serial and USB are CustomLaunch entries: their handlers consume the connection
            // arguments and then forward the remaining ones themselves.
            InstantiateCommand("Serial Controller Connection", serialUsage, serialExample, serialCommands, serialDescription,
                                CommandType.CustomLaunch, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_SerialConnection(_commDetails, userCommand));

            //Basic Setup Command
            string[] bSetupCommands = new string[] { "Basic_Setup", "BasicSetup", "Setup", "BS" };
            // This entry, Integration_Tests, Calibrate and Test_Sensor are limited to
            // CommandSupport.APP, while Touch_Test uses CommandSupport.All. All five are
            // GUICommand_wController entries whose handlers take the controller from
            // GlobalParameters rather than from _commDetails.
            string bSetupDescription = "Launches 'Basic Setup' on the designated controller.";
            List<string> bSetupUsage = new List<string>() { "" };
            string bSetupExample = "SelsaRex Basic_Setup";
            InstantiateCommand("Basic Setup", bSetupUsage, bSetupExample, bSetupCommands, bSetupDescription,
                                CommandType.GUICommand_wController, CommandSupport.APP, CommandVisibility.Visible,
                                () => Execute_BasicSetup(_commDetails, userCommand));

            //Integration Test Command
            string[] iTestCommands = new string[] { "Integration_Tests", "Integration", "IT" };
            string iTestDescription = "Performs 'Integration Tests' on the designated controller.";
            List<string> iTestUsage = new List<string>() { "" };
            string iTestExample = "SelsaRex Integration_Tests";
            InstantiateCommand("Integration Tests", iTestUsage, iTestExample, iTestCommands, iTestDescription,
                                CommandType.GUICommand_wController, CommandSupport.APP, CommandVisibility.Visible,
                                () => Execute_IntegrationTests(_commDetails, userCommand));

            //Calibration Command
            string[] calCommands = new string[] { "Calibrate", "Calibration", "C" };
            string calDescription = "Starts the 'Calibration' process for the designated controller.";
            // Margins are read as four integers in Top, Bottom, Left, Right order. Leaving the
            // option out keeps the 5,5,5,5 default set in Execute_Calibration.
            List<string> calUsage = new List<string>() { "", "[Margins=<Top>,<Bottom>,<Left>,<Right>]" };
            string calExample = "SelsaRex Calibrate Margins=5,5,5,5";
            InstantiateCommand("Calibrate", calUsage, calExample, calCommands, calDescription,
                                CommandType.GUICommand_wController, CommandSupport.APP, CommandVisibility.Visible,
                                () => Execute_Calibration(_commDetails, userCommand));

            //Touch Test Command
            string[] ttCommands = new string[] { "Touch_Test", "TouchTest", "ZyTouchTest", "TT" };
            string ttDescription = "Launches the 'Touch Test' application.";
            List<string> ttUsage = new List<string>() { "" };
            string ttExample = "SelsaRex Touch_Test";
            InstantiateCommand("Touch Test", ttUsage, ttExample, ttCommands, ttDescription,
                                CommandType.GUICommand_wController, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_TouchTest(_commDetails, userCommand));

            //Test Sensor Command
            string[] testSensorCommands = new string[] { "Test_Sensor", "TestSensor", "TS", "SensorTest", "Sensor_Test", "ST" };
            string testSensorDescription = "Launches the 'Sensor Test' display. This displays the raw data output from the controller visually.";
            List<string> testSensorUsage = new List<string>() { "" };
            string testSensorExample = "SelsaRex Test_Sensor";
            InstantiateCommand("Test Sensor", testSensorUsage, testSensorExample, testSensorCommands, testSensorDescription,
                                CommandType.GUICommand_wController, CommandSupport.APP, CommandVisibility.Visible,
                                () => Execute_TestSensor(_commDetails, userCommand));

            //Force Command
            string[] forceCommands = new string[] { "Force", "F"};
            string forceDescription = "Force launches the SelsaRex tool in a given mode.";
            // Mode takes a comma list. Only PRESSURE, OLDCAL and BUTTON change anything, and the
            // application opens whether or not Mode is given.
            List<string> forceUsage = new List<string>() { "", "[Mode=<ModeName>]" };
            string forceExample = "SelsaRex Force Mode=Example";
            InstantiateCommand("Force Launch", forceUsage, forceExample, forceCommands, forceDescription,
                                CommandType.CustomLaunch, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_Force(_commDetails, userCommand));

            //Windows USB Redirect Command
            string[] windowsUSBRedirectCommands = new string[] { "WUDR", "1WUDR" };
            // Hidden from help. The two aliases share one handler, which switches on the alias
            // typed to decide whether multi-display is enabled.
            string windowsUSBRedirectDescription = "This command uses the VID/PID string generated to launch the GUI and connect to the controller.";
            List<string> windowsUSBRedirectUsage = new List<string>() { "<VIDString>" };
            string windowsUSBRedirectExample = "SelsaRex WUDR <VIDString>";
            InstantiateCommand("USB Redirect", windowsUSBRedirectUsage, windowsUSBRedirectExample, windowsUSBRedirectCommands, windowsUSBRedirectDescription,
                                CommandType.CustomLaunch, CommandSupport.All, CommandVisibility.Hidden,
                                () => Execute_WindowsUSBRedirect(_commDetails, userCommand));


            //Incorrect Tool Command
            string[] incompatibleCommands = new string[] { "Save", "Load", "Reset", "Restore", "Equalize", "Firmware_Update", "Get", "Set", "Status"};
            string incompatibleDescription = "This command is incompatible with 'SelsaRex', try 'SelsaRexCLI'.";
            List<string> incompatibleUsage = null;
            string incompatibleExample = null;
            InstantiateCommand("Incompatible", incompatibleUsage, incompatibleExample, incompatibleCommands, incompatibleDescription,
                                CommandType.CommandLine, CommandSupport.All, CommandVisibility.Hidden,
                                () => Execute_IncompatibleCommand(_commDetails, userCommand));

        }

        /// <summary>
        /// Prints the versioned header, then shows either the full usage, when no arguments are
        /// left, or the help of the first registered command that has one of its aliases among the
        /// arguments.
        /// </summary>
        public override void Execute_HelpCommand()
        {
            if (userCommand.ContainsArgument("CLEAR", true))
            {
                // Console.Clear throws when output is redirected, so the failure is ignored and
                // the help still prints.
                try { Console.Clear(); }
                catch (Exception) { }
                // Removing CLEAR keeps it out of both the empty check and the alias search, so a
                // request holding only CLEAR clears the screen and then shows the full usage.
                userCommand.RemoveArgument("CLEAR", true);
            }

            // The header carries the build version from BuildData_SelsaRex and appears for both
            // full and single-command help.
            Console.WriteLine("SelsaRex - Bratetor Controller Configuration Tool [" + BuildData_SelsaRex.InLineVersion() + "]");
            Console.Write("\n");

            if (userCommand.args.Count == 0)
            {
                WriteHelpToConsole();
            }
            else
            {
                //Find The Command Help Was Requested For
                Command helpCommand = default(Command);
                bool commandFound = false;
                // Both loops stop at the first hit, so when the arguments name two commands, only
                // the one met first in ExecutableCommands is shown.
                foreach (Command command in ExecutableCommands)
                {
                    foreach (string potentialCommand in command.potentialCommands)
                    {
                        // Each alias is uppercased before the test, e.g. 'Basic_Setup' is looked
                        // up as 'BASIC_SETUP'.
                        if (userCommand.ContainsArgument(potentialCommand.ToUpper(), true))
                        {
                            helpCommand = command;
                            commandFound = true;
                            break;
                        }
                    }

                    if (commandFound) { break; }
                }

                if (commandFound)
                    { helpCommand.DisplayCommandHelp("SelsaRex"); }
                else
                {
                    // An argument that matches no alias gets this note, followed by the full
                    // usage.
                    Console.WriteLine("Invalid Command, The Given Command Does Not Exist.");
                    Console.Write("\n");
                    WriteHelpToConsole();
                }
            }
        }

        /// <summary>
        /// Details are printed only when a controller exists and is connected. The &amp;&amp; chain
        /// then runs OutputControllerDetails under the spinner and exits with
        /// ERROR_FAILED_TO_CONNECT only if that returns false. With no controller, or a
        /// disconnected one, the header is all that appears.
        /// </summary>
        public override void Execute_ControllerVersions()
        {
            Console.WriteLine("SelsaRex - Bratetor Controller Configuration Tool [" + BuildData_SelsaRex.InLineVersion() + "]");
            Console.WriteLine("");
            Console.WriteLine("Connected Controller:");

            if (GlobalParameters.controller != null && GlobalParameters.controller.isConnected && !ConsoleLoading.RunWhileLoading(() => OutputControllerDetails(GlobalParameters.controller.GetTouchController()), ConsoleLoading.ConsoleSpinner))
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, ""); }
        }

        /// <summary>
        /// Lists attached controllers with 1-based numbers. Those numbers are what USB Index=
        /// expects, since Execute_USBConnection subtracts one before indexing its own list.
        /// </summary>
        private void Execute_ListControllers(CommsDetails _commDetails, UserCommand _userCommand)
        {
            //Clear Console
            if (_userCommand.ContainsArgument("C", true) || _userCommand.ContainsArgument("CLEAR", true)) { try { Console.Clear(); } catch (Exception) { } }
            
            //Get List Of Controllers
            List<string> controllersConnected = ConsoleLoading.RunWhileLoading<List<string>>( () => CommsUtils.createListOfConnectedTouchControllers(true), ConsoleLoading.ConsoleSpinner);

            // Per the printed note, serial controllers never show up in this list, hence the
            // pointer to the Serial help.
            if (controllersConnected.Count == 0)
            {
                Console.WriteLine("There are no Bratetor Touchscreen Controllers attached.\n");
                Console.WriteLine("Note: Bratetor Serial Touchscreen Controllers cannot be found using this command.");
                Console.WriteLine("\tFor information on connecting to a serial controller, use 'SelsaRex Serial --help'.");
            }
            else
            {
                Console.WriteLine("The following Bratetor Touchscreen Controllers are attached...");
                Console.WriteLine("");

                // Example: with two controllers the lines read '1: ' and '2: ', each followed by
                // its entry in blue and then a blank line. ResetColor after each entry keeps the
                // numbers in the default colour.
                for (int i = 0; i < controllersConnected.Count; i++)
                {
                    Console.Write((i + 1).ToString() + ": ");
                    Console.ForegroundColor = ConsoleColor.Blue;
                    Console.Write(controllersConnected[i] + "\n");
                    Console.ResetColor();
                    Console.Write("\n");
                }

                Console.WriteLine("To Connect to a controller using it's index, use 'SelsaRex USB Index=<Index> <Command>'.");
                Console.WriteLine("For a list of available commands, use 'SelsaRex --Help'");
            }
        }

        /// <summary>
        /// Expects, in order, the controller name, the COM port, an optional BAUD, then the command
        /// to run. Each consumed entry is removed from the front of args, so whatever remains is
        /// the command line handed on.
        /// </summary>
        private void Execute_SerialConnection(CommsDetails _commDetails, UserCommand _userCommand)
        {
            //Look For Serial Controller Specifier
            string redirect_fromController = "";
            // A controller name anywhere in the arguments opens this path, but it must be the
            // first argument. Otherwise the first argument is reported as an invalid controller.
            if (_userCommand.ContainsArgument("ZXY100", true) || _userCommand.ContainsArgument("ZXY500", true))
            {
                if (_userCommand.args[0].argument == "ZXY100" || _userCommand.args[0].argument == "ZXY500")
                {
                    redirect_fromController = _userCommand.args[0].argument;
                    // After this removal, args[0] is expected to hold the COM port.
                    _userCommand.args.RemoveAt(0);
                }
                else
                    { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, _userCommand.args[0].argument + " is not a valid serial controller\nValid Serial Controllers: \n ZXY100\n ZXY500"); }

                if (_userCommand.ContainsArgument("COM", false))
                {

                    _commDetails.type = "SERIAL";
                    // deviceDetails pairs the controller name with the port text, e.g. ZXY100 and
                    // COM2 give 'ZXY100 COM2'.
                    _commDetails.deviceDetails = (redirect_fromController + " " + _userCommand.args[0].argument);
                    _commDetails.enableMultiDisp = false;
                    _commDetails.adjustCommandLine = true;
                    _commDetails.trappedMode = true;
                    // 115200 is the default; a valid BAUD option overwrites it below.
                    _commDetails.baudRate = 115200;

                    if (_userCommand.ContainsArgument("BAUD", false))
                    {
                        if(_userCommand.ContainsOptions("BAUD", false))
                        {
                            // Only the first BAUD option is used. For example, BAUD=9600 sets
                            // 9600, while BAUD=fast goes to the ERROR_BAD_SYNTAX report.
                            string options = _userCommand.GetOptions("BAUD")[0];
                            try { _commDetails.baudRate = Int32.Parse(options); }
                            catch { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "Invalid Baudrate Value, value must be a number."); }
                        }
                        else
                            { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "Invalid Baudrate Command Syntax, please use 'BAUD=<BAUDRATE>'."); }

                        // This removal and the one after SetBaudRates drop the first two entries:
                        // the port and, when BAUD directly follows it, the BAUD argument. Without
                        // BAUD, only the single removal below runs and drops the port.
                        _userCommand.args.RemoveAt(0);
                    }

                    // The chosen rate is passed as both arguments to SetBaudRates.
                    CommsUtils.SetBaudRates(_commDetails.baudRate, _commDetails.baudRate);

                    _userCommand.args.RemoveAt(0);

                    //At this point, there should be a command in args[0]
                    if (_userCommand.args.Count > 0) //There's a command
                    {
                        //Generate Command List
                        List<string> commandList = new List<string>();
                        // Each remaining argument is rebuilt as text with its options re-attached,
                        // e.g. MARGINS with options 5,5,5,5 becomes 'MARGINS' plus
                        // optionsCharacter plus '5,5,5,5'.
                        for (int i = 0; i < _userCommand.args.Count; i++) { commandList.Add(ArgumentWithOptions(_userCommand.args[i])); }
                        string[] commands = commandList.ToArray();

                        // The first rebuilt entry is taken as the command. The new handler is
                        // built from the same _commDetails, which now holds the serial settings.
                        _commDetails.cmd = commands[0];
                        CommandHandler _commandHandler = new GUI_CommandHandler(_commDetails);

                        // When the first entry is not a recognised command, the full application
                        // opens instead. Either way, it runs with the connection settings set
                        // above.
                        if (isCommandValid(_commDetails.cmd, commandList))
                            { ProgramGUI.ExecuteArguments(_commandHandler, commandList, _commDetails); }
                        else
                        {
                            ElroNia.ConsoleWrite("No Valid Commands, Launching SelsaRex Configuration Tool...", false);
                            ConsoleLoading.RunWhileLoading(() => ProgramGUI.InitialiseApplication(_commDetails), ConsoleLoading.ConsoleSpinner);
                            // The leading \r returns to the start of the line the spinner was
                            // drawn on, so this message writes over it.
                            Console.Write("\rSelsaRex Has Exited!\n");
                        }
                    }
                    else
                    {
                        // With nothing after the port, the application opens with the serial
                        // settings alone.
                        ElroNia.ConsoleWrite("Launching SelsaRex Configuration Tool...", false);
                        ConsoleLoading.RunWhileLoading(() => ProgramGUI.InitialiseApplication(_commDetails), ConsoleLoading.ConsoleSpinner);
                        Console.Write("\rSelsaRex Has Exited!\n");
                    }
                }
                else
                    { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "Invalid Argument!"); }
            }
            else
                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, (_userCommand.args.Count > 0 ? _userCommand.args[0].argument : "<None>") + " is not a valid serial controller\nValid Serial Controllers: \n ZXY100\n ZXY500"); }
        }

        /// <summary>
        /// Fills _commDetails for USB, then tries the INDEX, CONTROLLER, SN and LOC selectors in
        /// that order. The first one that finds a controller sets found_controller, and the later
        /// ones are skipped, though every selector given is still removed from args. The leftover
        /// arguments are handled as in Execute_SerialConnection.
        /// </summary>
        private void Execute_USBConnection(CommsDetails _commDetails, UserCommand _userCommand)
        {
            _commDetails.type = "USB";
            // Stays empty when no selector is given or none matches, and is handed on that way.
            _commDetails.deviceDetails = "";
            _commDetails.enableMultiDisp = false;
            _commDetails.adjustCommandLine = true;
            _commDetails.trappedMode = true;
            bool found_controller = false;

            //Look For Index Argument
            if (_userCommand.ContainsArgument("INDEX", false))
            {
                if (!found_controller) //Test Earlier Arguments - Prevents Conflicts in Supplied Arguments
                {
                    if (_userCommand.ContainsOptions("INDEX", false))
                    {
                        string options = _userCommand.GetOptions("INDEX")[0];

                        // Passes false here, whereas the List command and the other selectors pass
                        // true.
                        List<string> controllerList = CommsUtils.createListOfConnectedTouchControllers(false);
                        try
                        {
                            // Byte.Parse limits the index to 0-255. Larger values, negatives and
                            // non-numbers throw and are reported below as an invalid index.
                            byte index = Byte.Parse(options);
                            // Index=1 becomes 0, the first list entry, and Index=0 is left at 0,
                            // so both pick the first controller. With three controllers, Index=3
                            // gives 2, the last one, while Index=4 gives 3 and fails the range
                            // check.
                            if (index > 0) //Convert User Index to Program Index
                                { index--; }

                            if (index >= 0 && index < controllerList.Count) //Validate The Given Index
                                { _commDetails.deviceDetails = controllerList[index]; }
                            else
                                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "The entered controller index was invalid, run 'SelsaRexCLI LIST' to see a list of connected controllers and their indexes."); }

                            found_controller = true;
                        }
                        catch (Exception ex) when (ex is FormatException || ex is OverflowException) { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "The entered controller index was invalid, run 'SelsaRexCLI LIST' to see a list of connected controllers and their indexes."); }
                    }
                    else
                        { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "No valid controller index was given."); }
                }

                // Removed whether or not it was used, so it never reaches the command list that is
                // handed on.
                _userCommand.RemoveArgument("INDEX", false);
            }

            //Look for Controller Argument
            if (_userCommand.ContainsArgument("CONTROLLER", false))
            {
                if (!found_controller) //Test Earlier Arguments - Prevents Conflicts in Supplied Arguments
                {
                    if (_userCommand.ContainsOptions("CONTROLLER", false))
                    {
                        // The option and each list entry are uppercased and compared by substring,
                        // so Controller=zxy5 picks the first entry containing 'ZXY5'. No match
                        // leaves found_controller false and raises no error.
                        string options = _userCommand.GetOptions("CONTROLLER")[0].ToUpper();

                        List<string> controllerList = CommsUtils.createListOfConnectedTouchControllers(true);

                        foreach (var controller in controllerList)
                        {
                            if (controller.ToUpper().Contains(options))
                            {
                                _commDetails.deviceDetails = controller;
                                found_controller = true;
                                break;
                            }
                        }
                    }
                    else
                        { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "No valid controller info was given."); }
                }

                _userCommand.RemoveArgument("CONTROLLER", false);
            }

            //Look For Serial Number Argument
            if (_userCommand.ContainsArgument("SN", false))
            {
                if (!found_controller) //Test Earlier Arguments - Prevents Conflicts in Supplied Arguments
                {
                    if (_userCommand.ContainsOptions("SN", false))
                    {
                        string options = _userCommand.GetOptions("SN")[0].ToUpper();

                        // Only the length is checked. A 24-character value is then searched for as
                        // the text '[SN=<value>]' inside the uppercased list entries.
                        if (options.Length == 24) //It must be a valid serial number
                        {
                            List<string> controllerList = CommsUtils.createListOfConnectedTouchControllers(true);

                            string st = "[SN=" + options + "]";
                            foreach (string st1 in controllerList)
                            {
                                if (st1.ToUpper().Contains(st))
                                {
                                    _commDetails.deviceDetails = st1;
                                    found_controller = true;
                                    break;
                                }
                            }
                        }
                        else
                            { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "Invalid Serial Number entered, Serial numbers should contain 24 characters."); }
                    }
                    else
                        { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "No valid serial number was given."); }
                }

                _userCommand.RemoveArgument("SN", false);
            }

            //Look For Location Argument
            if (_userCommand.ContainsArgument("LOC", false))
            {
                if (!found_controller) //Test Earlier Arguments - Prevents Conflicts in Supplied Arguments
                {
                    if (_userCommand.ContainsOptions("LOC", false))
                    {
                        // Loc needs exactly two options, port then hub; any other count is
                        // reported as an invalid location.
                        if (_userCommand.GetOptions("LOC").Length == 2)
                        {
                            string port = _userCommand.GetOptions("LOC")[0].ToUpper();
                            string hub = _userCommand.GetOptions("LOC")[1].ToUpper();

                            // Both numbers are padded to four digits to match the list entry text,
                            // e.g. Loc=3,12 looks for '[LOC=PORT_#0003.HUB_#0012]'.
                            try { port = Int32.Parse(port).ToString("0000"); hub = Int32.Parse(hub).ToString("0000"); }
                            catch { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "The entered port and hub values were not valid numbers."); }
                            List<string> controllerList = CommsUtils.createListOfConnectedTouchControllers(true);

                            string st = "[LOC=PORT_#" + port + ".HUB_#" + hub + "]";
                            foreach (string st1 in controllerList)
                            {
                                if (st1.ToUpper().Contains(st))
                                {
                                    _commDetails.deviceDetails = st1;
                                    found_controller = true;
                                    break;
                                }
                            }
                        }
                        else
                            { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "Invalid Location entered, locations should contain a port and a hub value."); }
                    }
                    else
                        { ExitConsole(ExitCode.ERROR_BAD_SYNTAX, "No valid location was given."); }
                }

                _userCommand.RemoveArgument("LOC", false);
            }

            //At this point, there should be a command in args[0]
            if (_userCommand.args.Count > 0) //There's a command
            {
                //Generate Command List
                List<string> commandList = new List<string>();
                for (int i = 0; i < _userCommand.args.Count; i++) { commandList.Add(ArgumentWithOptions(_userCommand.args[i])); }
                string[] commands = commandList.ToArray();

                _commDetails.cmd = commands[0];
                CommandHandler _commandHandler = new GUI_CommandHandler(_commDetails);

                if (isCommandValid(_commDetails.cmd, commandList))
                    { ProgramGUI.ExecuteArguments(_commandHandler, commandList, _commDetails); }
                else
                {
                    ElroNia.ConsoleWrite("No Valid Commands, Launching SelsaRex Configuration Tool...", false);
                    ConsoleLoading.RunWhileLoading(() => ProgramGUI.InitialiseApplication(_commDetails), ConsoleLoading.ConsoleSpinner);
                    Console.Write("\rSelsaRex Has Exited!\n");
                }
            }
            else
            {
                ElroNia.ConsoleWrite("Launching SelsaRex Configuration Tool...", false);
                ConsoleLoading.RunWhileLoading(() => ProgramGUI.InitialiseApplication(_commDetails), ConsoleLoading.ConsoleSpinner);
                Console.Write("\rSelsaRex Has Exited!\n");
            }
        }

        /// <summary>
        /// Static and free of option parsing: args[0] is taken as the device string unchanged, so
        /// at least one argument is required. WUDR and 1WUDR set the same fields except
        /// enableMultiDisp, which is false and true respectively. The application opens directly,
        /// without the spinner.
        /// </summary>
        private static void Execute_WindowsUSBRedirect(CommsDetails _commDetails, UserCommand _userCommand)
        {
            if (_userCommand.cmd == "WUDR")
            {
                _commDetails.type = "USB";
                _commDetails.deviceDetails = _userCommand.args[0].argument.ToString();
                _commDetails.enableMultiDisp = false;
                _commDetails.adjustCommandLine = true;
                _commDetails.trappedMode = true;

                ProgramGUI.InitialiseApplication(_commDetails);
            }
            else if (_userCommand.cmd == "1WUDR")
            {
                _commDetails.type = "USB";
                _commDetails.deviceDetails = _userCommand.args[0].argument.ToString();
                _commDetails.enableMultiDisp = true;
                _commDetails.adjustCommandLine = true;
                _commDetails.trappedMode = true;

                ProgramGUI.InitialiseApplication(_commDetails);
            }
            else
                { Console.WriteLine("Invalid Argument..."); }
        }

        /// <summary>
        /// Refuses the EDGE_X_ZXY200 customization. Otherwise it runs the basic-setup wizard on the
        /// current controller under the spinner and prints the elapsed time.
        /// </summary>
        private void Execute_BasicSetup(CommsDetails _commDetails, UserCommand _userCommand)
        {
            DateTime timeStart = DateTime.Now;
            // ExitConsole is followed by Environment.Exit(112), so the process ends here with code
            // 112 even if ExitConsole returns.
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, ""); Environment.Exit(112); }

            if (GlobalParameters.controller.GetTouchController() != null)
            {
                // Only the first space-separated word of the display string names the controller
                // in the message.
                ElroNia.ConsoleWrite("Starting Basic Setup for " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0], false);
                ConsoleLoading.RunWhileLoading(() => MVPContainer.InstallWizard_Presenter.Start_InstallWizard_BasicSetup(GlobalParameters.controller.GetTouchController()), ConsoleLoading.ConsoleSpinner);
                // Elapsed time is measured from timeStart and shown to two decimals, e.g. 12.3456
                // seconds prints as 12.35.
                Console.Write("\rBasic Setup Ended! | Time Taken: " + (DateTime.Now - timeStart).TotalSeconds.ToString("0.00") + " Second(s)\n");
            }
            else
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, "No Controllers Found!"); }
        }

        /// <summary>
        /// Margins default to 5 on all four sides, in the Top, Bottom, Left, Right order listed in
        /// the help.
        /// </summary>
        private void Execute_Calibration(CommsDetails _commDetails, UserCommand _userCommand)
        {
            DateTime timeStart = DateTime.Now;
            int[] Margins = new int[] { 5, 5, 5, 5 };

            // Both checks are needed, so a MARGINS argument with no options keeps the defaults.
            // The array from Int32_ParseOptions is indexed 0 to 3 below, so it must hold at least
            // four values.
            if (_userCommand.ContainsArgument("MARGINS", true) && _userCommand.ContainsOptions("MARGINS", true))
                { Margins = Int32_ParseOptions(_userCommand.GetOptions("MARGINS")); }

            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, ""); Environment.Exit(112); }

            // The checks run from controller present, to connected, to on-board calibration
            // supported, and each failure has its own report.
            if (GlobalParameters.controller != null)
            {
                if (GlobalParameters.controller.isConnected)
                {
                    if (GlobalParameters.controller.GetTouchController().OnBoardCalibration_isSupported)
                    {
                        ElroNia.ConsoleWrite("Starting OnBoard Calibration for " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0] + 
                        " with margins (" + Margins[0].ToString() + "," + Margins[1].ToString() + "," + Margins[2].ToString() + "," + Margins[3].ToString() + ")", false);
                        // Margins are passed in the order given, e.g. Margins=2,4,6,8 gives top 2,
                        // bottom 4, left 6 and right 8.
                        ConsoleLoading.RunWhileLoading(() => GlobalParameters.controller.Calibration.OnCustomOnBoardCalibration
                                                        (GlobalParameters.controller.GetTouchController(), Margins[0], Margins[1], Margins[2], Margins[3]), ConsoleLoading.ConsoleSpinner);
                        Console.Write("\rCalibration Ended! | Time Taken: " + (DateTime.Now - timeStart).TotalSeconds.ToString("0.00") + " Second(s)\n");
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                        { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "The Connected Controller does not support OnBoard Calibration!"); }
                }
                else
                    { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, ""); }
            }
            else
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, ""); }
        }

        /// <summary>
        /// Same shape as Execute_BasicSetup, but starts the integration tests in RunMode.Standard.
        /// </summary>
        private void Execute_IntegrationTests(CommsDetails _commDetails, UserCommand _userCommand)
        {
            DateTime timeStart = DateTime.Now;

            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, ""); Environment.Exit(112); }

            if (GlobalParameters.controller.GetTouchController() != null)
            {
                ElroNia.ConsoleWrite("Starting Integration Tests for " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0], false);
                ConsoleLoading.RunWhileLoading(() => MVPContainer.InstallWizard_Presenter.Start_InstallWizard_IntegrationTests(GlobalParameters.controller.GetTouchController(), RunMode.Standard), ConsoleLoading.ConsoleSpinner);
                Console.Write("\rIntegration Tests Ended! | Time Taken: " + (DateTime.Now - timeStart).TotalSeconds.ToString("0.00") + " Second(s)\n");
            }
            else
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, "No Controllers Found!"); }
        }

        // An argument as the user typed it, its options after the '=' (the command after a USB / Serial selection reads them so)
        private string ArgumentWithOptions(Argument _argument)
        {
            // Options are joined with commas after optionsCharacter. An argument without options
            // comes back as its bare text.
            return _argument.argument + (_argument.containsOptions ? optionsCharacter + String.Join(",", _argument.options) : "");
        }

        /// <summary>
        /// Unlike the other controller-driven handlers, there is no EDGE_X_ZXY200 check here. It
        /// needs a controller that exists and is connected, and runs the touch test in
        /// RunMode.Standard.
        /// </summary>
        private void Execute_TouchTest(CommsDetails _commDetails, UserCommand _userCommand)
        {
            if (GlobalParameters.controller != null)
            {
                if (GlobalParameters.controller.isConnected)
                {
                    ElroNia.ConsoleWrite("Launching Touch Test for " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0], false);
                    ConsoleLoading.RunWhileLoading(() => MVPContainer.InstallWizard_Presenter.Start_InstallWizard_TouchTest(GlobalParameters.controller.GetTouchController(), RunMode.Standard), ConsoleLoading.ConsoleSpinner);
                    Console.Write("\rTouch Test Exited.\n");
                }
                else
                    { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, ""); }
            }
            else
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, "No Controllers Found!"); }
        }

        /// <summary>
        /// After the customization check, ZXY500 video-wall controllers are turned away when status
        /// values 61 and 58 both read 1. Otherwise the sensor test runs through
        /// TestSensor_Presenter, which is not handed the controller.
        /// </summary>
        private void Execute_TestSensor(CommsDetails _commDetails, UserCommand _userCommand)
        {
            if (Customizations.thisCustomization == Customizations.CustomizationOptions.EDGE_X_ZXY200)
                { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, ""); Environment.Exit(112); }

            if (GlobalParameters.controller.GetTouchController() != null)
            {
                // All four conditions must hold for the refusal; for example, a ZXY500 without
                // video-wall support goes straight to the test.
                if ((GlobalParameters.controller.GetTouchController().touchControllerType == TouchController.TouchControllerType.ZXY500) &&
                    (GlobalParameters.controller.GetTouchController().VideoWalls_isSupported) &&
                    (GlobalParameters.controller.GetTouchController().GetStatusValue(61).Value == 1) &&
                    (GlobalParameters.controller.GetTouchController().GetStatusValue(58).Value == 1))
                        { ExitConsole(ExitCode.ERROR_INVALID_CONTROLLER, "Test Sensor Functionality is not currently supported for Video Wall Controllers."); }

                ElroNia.ConsoleWrite("Starting Sensor Test for " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0], false);
                ConsoleLoading.RunWhileLoading(() => MVPContainer.TestSensor_Presenter.OnTestSensor(false), ConsoleLoading.ConsoleSpinner);
                Console.Write("\rSensor Test Exited!\n");
            }
            else
                { ExitConsole(ExitCode.ERROR_FAILED_TO_CONNECT, "No Controllers Found!"); }
        }

        /// <summary>
        /// Each Mode option is matched exactly against the uppercase names in the switch, so
        /// Mode=PRESSURE,OLDCAL sets both flags and an unknown name is ignored. The application
        /// then opens regardless of the options.
        /// </summary>
        private void Execute_Force(CommsDetails _commDetails, UserCommand _userCommand)
        {
            if (_userCommand.ContainsArgument("MODE", true) && _userCommand.ContainsOptions("MODE", true))
            {
                foreach (string st in _userCommand.GetOptions("MODE"))
                {
                    switch (st)
                    {
                        case "PRESSURE": GlobalParameters.enablePressureSensing = true; break;
                        case "OLDCAL": GlobalParameters.enableOldCalibration = true; break;
                        case "BUTTON": GlobalParameters.controllerSupportMode = "bc"; break;
                        default: break;
                    }
                }
            }

            ElroNia.ConsoleWrite("Force Launching SelsaRex Configuration Tool...", false);
            ConsoleLoading.RunWhileLoading(() => ProgramGUI.InitialiseApplication(_commDetails), ConsoleLoading.ConsoleSpinner);
            Console.Write("\rSelsaRex Has Exited!\n");
        }

        /// <summary>
        /// Only prints the redirect message; it neither calls ExitConsole nor sets an exit code.
        /// </summary>
        private void Execute_IncompatibleCommand(CommsDetails _commDetails, UserCommand _userCommand)
        {
            ElroNia.ConsoleWrite("This command is not supported by \"SelsaRex\" try using \"SelsaRexCLI\"!\r\nFor a list of supported commands try 'SelsaRex Help'.", false);
        }

        /// <summary>
        /// Writes the full usage: a coloured header, then the connection, controller and standard
        /// command groups through WriteCommandToConsole. Blue marks connection parts and red marks
        /// commands, as in the header. The tabs in the last argument line the descriptions up in
        /// one column, so a longer name or usage needs fewer tabs. Hidden commands such as WUDR and
        /// the incompatible aliases are not listed.
        /// </summary>
        protected override void WriteHelpToConsole()
        {
            //Header
            Console.Write("Usage:  ");
            Console.Write("SelsaRex ");
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Write("<Command>\n\t");
            Console.ResetColor();
            Console.Write("SelsaRex ");
            Console.ForegroundColor = ConsoleColor.Blue;
            Console.Write("[Controller Connection] ");
            Console.ForegroundColor = ConsoleColor.Red;
            Console.Write("<Command>");
            Console.ResetColor();
            Console.Write("\n\n");

            //Controller Connection Commands
            Console.WriteLine("Controller Connection Commands:\n");
            // Only the Index form of USB and the basic Serial form are shown here; each command's
            // own help lists its full forms.
            WriteCommandToConsole(ConsoleColor.Blue, "USB", "\t[Index=<Index>]", "\t\t\tConnects to a Bratetor USB Touch Controller.");
            WriteCommandToConsole(ConsoleColor.Blue, "Serial", "\t{ZXY100|ZXY500} COM<Port>", "\tConnects to a Bratetor Serial Touch Controller.");
            Console.Write("\n");

            //Controller Commands
            Console.WriteLine("Controller Commands:\n");
            WriteCommandToConsole(ConsoleColor.Red, "List", "", "\t\t\t\t\tDisplays a list of Connected Bratetor Touch Controllers.");
            WriteCommandToConsole(ConsoleColor.Red, "Versions", "", "\t\t\t\tDisplays the Controller/Application version numbers");
            Console.Write("\n");

            //Standard Commands
            Console.WriteLine("Standard Commands:\n");
            WriteCommandToConsole(ConsoleColor.Red, "Basic_Setup", "", "\t\t\t\tPerform Basic Setup on the Connected Sensor");
            WriteCommandToConsole(ConsoleColor.Red, "Calibrate", "   [Margins=<T>,<B>,<L>,<R>]", "\tCalibrate the Connected Sensor.");
            WriteCommandToConsole(ConsoleColor.Red, "Integration_Tests", "", "\t\t\tPerform Integration Tests on the Sensor.");
            WriteCommandToConsole(ConsoleColor.Red, "Test_Sensor", "", "\t\t\t\tLaunch the Sensor Test.");
            WriteCommandToConsole(ConsoleColor.Red, "Touch_Test", "", "\t\t\t\tLaunch the Touch Test Application.");
            WriteCommandToConsole(ConsoleColor.Red, "Force", " <Override>", "\t\t\tForce Launch SelsaRex in Compatibility Mode for Certain Functionality.");
            Console.Write("\n");

            //For Additional Information
            Console.WriteLine("For additional information, use 'SelsaRex <Command> --Help'.");
        }
    }
}
