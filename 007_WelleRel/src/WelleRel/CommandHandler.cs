using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Bratetor.SolriTro;
using WelleRel.Views;
using WelleRel.Presenters;

namespace WelleRel
{
    public class CommandHandler
    {
        //Deprecated - V1: CLI Launch Only
        protected List<string> deprecatedCommands;

        /********************************************/
        // Commands
        /********************************************/
        //Argument struct:
        //'tColour' is the bounding box colour of the tendons, typically red.
        public struct Argument
        {
            public string argument;     //tColour=(255,0,0)
            public string[] options;    //["255,0,0"]
            public bool containsOptions;
        }

        //Struct used to contain commands in a modern way.
        //runCommand is a delegate which allows me to define a specific function to run on the user input the variable is in.
        protected struct Command
        {
            public string Name;                                 //The name of this command.
            public List<string> argumentStructures;             //The examples of how to use an arguments for the selected command.
            public string exampleUsage;                         //An example of how to use the command.
            public string description;                          //The description of the command for help.
            public string[] potentialCommands;                  //The potential names which resolve to this command.
            public CommandType commandType;                     //The type of command this is, either Console or Guided.
            public CommandSupport commandSupport;               //If the command supports APP or Bootloader modes.
            public CommandVisibility commandVisibility;         //The visibility of the command to the end-user. Used to hide developer commands.
            public Action runCommand;                           //The delegate method that will handle the associated method when possible commands are found.

            //Execute the provided action (delegate) stored in the struct.
            public void ExecuteCommand(UserCommand cmd)
            {
                if (runCommand != null)
                {
                    //Execute the commands action
                    runCommand();
                }
                else
                {
                    Console.Write("This command has no assigned functionality.");
                }
            }

            //Display The Help for the assigned Command
            public void DisplayCommandHelp(string appTarget)
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.Write(Name);
                Console.ResetColor();
                Console.Write(" Command Information:\n\n");
                if (argumentStructures != null)
                {
                    Console.Write("Usage:\n\t" + appTarget + " " + potentialCommands[0] + " ");
                    if (argumentStructures.Count > 0)
                    {
                        Console.ForegroundColor = ConsoleColor.Green;
                        Console.Write(argumentStructures[0] + "\n");
                        Console.ResetColor();

                        if (argumentStructures.Count > 1)
                        {
                            for (int i = 1; i < argumentStructures.Count; i++)
                            {
                                Console.Write("\t" + appTarget + " " + potentialCommands[0] + " ");
                                Console.ForegroundColor = ConsoleColor.Green;
                                Console.Write(argumentStructures[i] + "\n");
                                Console.ResetColor();
                            }
                        }
                    }
                    Console.Write("\n");
                }

                if (exampleUsage != null)
                {
                    Console.Write("Example:");
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.Write("\n\t'" + exampleUsage + "'\n\n");
                    Console.ResetColor();
                }

                Console.WriteLine("Description:\n\t" + description + "\n");
                Console.WriteLine("For a listing of all commands, use '" + appTarget + " Help'.");
            }
        }

        //Command Support
        // App - Supports App (Application) Mode only
        // Bootloader - Supports Bootloader Mode only
        // All - Supports App (Application) and Bootloader Modes
        protected enum CommandSupport
        {
            APP,            //Command can only be called in Application Mode
            Bootloader,     //Command can only be called in Bootloader Mode
            All             //Command can be called in either Application or Bootloader modes
        }

        //Command Type
        // Console - The Command Executes in the Console only, it does not create any forms.
        // ConsoleWFormLaunch- The Command Executes in the Console but also launches a pop-up Form too.
        // GUI - The Command is a Guided Graphical Version
        protected enum CommandType
        {
            CommandLine,                //Command Executes in the console, no forms are displayed
            CommandLine_wController,    //Command Executes in the console, a controller is auto-connected and the results displayed in the console.
            GUICommand,                 //Command Executes Guided Mode and displays the Guided Mode forms.
            GUICommand_wController,     //Command Executes Guided Mode, Controller auto-connected and the results displayed in the forms.
            CustomLaunch                //Command Executes a specified target Application file.
        }

        //Command Visibility
        // Visible - normal command, does not hide it from the help.
        // Hidden - Hides the command if there is no issue with the controller / or the controllers mode.
        protected enum CommandVisibility
        {
            Visible,        //Command is visible
            Hidden          //Command is visible only when needed (used for setup commands, Controller Version, First Time Setup)
        }

        //Struct Used To Hold User Input, Separated into discrete sections.
        protected struct UserCommand
        {
            public string cmd;                      //The detected command the user entered.
            public List<Argument> args;             //The arguments related to the user command
            public bool ContainsArgument(string argument, bool matchExact = true)
            {
                if (args.Count > 0)
                {
                    foreach (Argument arg in args)
                    {
                        if (matchExact)
                        {
                            if (arg.argument == argument) { return true; }
                        }
                        else
                        {
                            if (arg.argument.Contains(argument)) { return true; }
                        }
                    }
                }
                else { return false; }
                return false;
            }
            public bool ContainsOptions(string argument, bool matchExact = true)
            {
                //Try To find command that contains the options.
                if (args.Count > 0)
                {
                    foreach (Argument arg in args)
                    {
                        if (matchExact)
                        {
                            if (arg.argument == argument) { return arg.containsOptions; }
                        }
                        else
                        {
                            if (arg.argument.Contains(argument)) { return arg.containsOptions; }
                        }
                    }
                }
                else { return false; }
                return false;
            }
            public string[] GetOptions(string argument)
            {
                //Try To find command that contains the options.
                if (args.Count > 0)
                {
                    foreach (Argument arg in args)
                    {
                        if (arg.argument == argument && arg.containsOptions)
                        {
                            return arg.options;
                        }
                    }
                }
                else { return null; }
                return null;
            }
            public bool RemoveArgument(string argument, bool matchExact = true)
            {
                //Check if the arguements container contains the argument, remove the first found element.
                //Do not keep searching as there should NOT be another cmd string literal in the arguments list,
                //as it would be handled by the transform function.
                int matchIndex = -1;
                if (args.Count > 0)
                {
                    for (int i=0;i<args.Count;i++)
                    {
                        if (matchExact)
                        {
                            if (args[i].argument == argument) { matchIndex = i; break; }
                        }
                        else
                        {
                            if (args[i].argument.Contains(argument)) { matchIndex = i; break; }
                        }
                    }
                }
                else { return false; }

                //Remove the item found, else return false
                if (matchIndex >= 0) { args.RemoveAt(matchIndex); return true; }
                return false;
            }
        }
        protected List<Command> ExecutableCommands = new List<Command>();   //Lists of all the available commands
        protected UserCommand userCommand;                                  //The user entered command
        protected readonly char optionsCharacter = '=';                     //The character seperator for options

        /********************************************/
        // Variables
        /********************************************/
        protected MainFormView commandForm_View;                        //The Installer Forms main view instance

        /********************************************/
        // Functions
        /********************************************/
        public CommandHandler(CommsDetails _commDetails)
        {
            //First, Setup The Available Commands,
            InitialiseCommands(_commDetails);
        }

        //This Function Instantiates all the potential commands
        protected virtual void InitialiseCommands(CommsDetails _commDetails)
        {
            //Help Command
            string[] cmds = { "Help", "H", "/?" };
            string help = "Displays the available commands which can be issued.";
            List<string> argumentStructures = new List<string> { "", "<Command> --Help" };
            string exUsage = "SelsaRexCLI Help";
            InstantiateCommand
            (
                "Help Commands:",                                               //Name of command
                argumentStructures,                                             //Example usages of arguments
                exUsage,                                                        //Example Usage
                cmds,                                                           //Commands
                help,                                                           //Help String
                CommandType.CommandLine,                                        //Command Type
                CommandSupport.All,                                             //Command Support
                CommandVisibility.Visible,                                      //Command Visibility
                new Action(() => { Execute_HelpCommand(); })                    //Delegate Method if this command is found to be run
            );

            //Controller - Version Check
            cmds = new[] { "Versions", "Version", "V" };
            help = "Displays the Connected Controller and Application Version Numbers.";
            argumentStructures = new List<string> { "" };
            exUsage = "SelsaRexCLI USB Controller=ZXY100 Versions'\n\t'SelsaRexCLI " + cmds[0];
            InstantiateCommand
            (
                "Controller Version",                                           //Name of command
                argumentStructures,                                             //Example usages of arguments
                exUsage,                                                        //Example Usage
                cmds,                                                           //Commands
                help,                                                           //Help String
                CommandType.CommandLine_wController,                            //Command Type
                CommandSupport.All,                                             //Command Support
                CommandVisibility.Hidden,                                       //Command Visibility
                new Action(() => { Execute_ControllerVersions(); })             //Delegate Method if this command is found to be run
            );

        }

        //Instantiate A Command - Method:
        //The goal of this function is to make it easier to add new commands when
        //adding new functionality to the application.
        //The function requires all the below parameters to fill out the help
        //command automatically on any new commands.
        //Finally, the _executeCommand variable is an 'Action'.
        //  A piece of logic which is executed when the commands name is detected as the first user argument.
        protected void InstantiateCommand(
            string _name,                   //The name of the command to display in the automatic help output - string
            List<string> _argumentStuctures,//Possible Usages of an command - List<string>
            string _exampleUsage,           //An Example command to show users. - string
            string[] _commands,             //The possible string literals which resolve to this command - string[]
            string _help,                   //The description of this command to display in the help page - string
            CommandType _type,              //The command type - CommandType enum
            CommandSupport _support,        //The command support - Command Support
            CommandVisibility _visibility,  //The command visibility - CommandVisibility enum
            Action _executeCommand)         //Logic to execute when the command is called - Action
        {
            //Add a new command to the list of executable commands
            ExecutableCommands.Add(DefineCommand(_name, _argumentStuctures, _exampleUsage, _commands, _help, _type, _support, _visibility, _executeCommand));
        }

        //Return a command from given parameters.
        //Called from 'InstantiateCommand'
        private Command DefineCommand(
            string _name,
            List<string> _argumentStructures,
            string _exampleUsage,
            string[] _commands,
            string _help,
            CommandType _type,                  //The command type - CommandType enum
            CommandSupport _support,            //The command support - Command Support
            CommandVisibility _visibility,      //The command visibility - CommandVisibility enum
            Action _executeCommand)
        {
            Command newCmd = new Command
            {
                Name = _name,                       //Display Name
                argumentStructures = _argumentStructures,//Available argument usage structures
                exampleUsage = _exampleUsage,       //Example Command
                description = _help,                //Command description
                potentialCommands = _commands,      //The string literals which resolve to this command
                commandType = _type,                //The command type
                commandSupport = _support,          //The command support
                commandVisibility = _visibility,    //The command visibility
                runCommand = _executeCommand        //Action to run on command call by user
            };
            return newCmd;
        }

        //Given a command, check it is available.
        public bool isCommandValid(string _command, List<string> _argumentsContainer)
        {
            foreach (Command cmd in ExecutableCommands)
            {
                if (cmd.potentialCommands.Length > 0)
                {
                    for (int i = 0; i < cmd.potentialCommands.Length; i++)
                    {
                        if (cmd.potentialCommands[i].ToUpper() == _command)
                        {
                            //Parse the user arguments into discrete sections
                            userCommand = ParseArguments(_argumentsContainer);

                            //Return valid
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //Execute a command from the provided commands
        public bool ExecuteCommands(CommsDetails _commDetails)
        {
            foreach (Command cmd in ExecutableCommands)
            {
                if (cmd.potentialCommands.Length > 0)
                {
                    for (int i = 0; i < cmd.potentialCommands.Length; i++)
                    {
                        if (cmd.potentialCommands[i].ToUpper() == _commDetails.cmd)
                        {
                            //If the command contains a controller connection, which means it is
                            //a CommandLine_wController or GUICommand_wController type, we need to try and connect to the controller first.
                            if (cmd.commandType == CommandType.CommandLine || cmd.commandType == CommandType.CommandLine_wController)
                            {
                                //The command is CommandLine_wController or GUICommand_wController, connect to the device (if possible) with a loading spinner, then try run the command.
                                OnCLICommand(_commDetails, cmd.commandType);
                            }
                            else if (cmd.commandType == CommandType.GUICommand || cmd.commandType == CommandType.GUICommand_wController)
                            {
                                //The command is CommandLine_wController or GUICommand_wController, connect to the device (if possible) with a loading spinner, then try run the command.
                                OnGUICommand(_commDetails, cmd.commandType);
                            }

                            //Ignore running the command if we were meant to connect to a controller and it is not attached, or connected or failed.
                            if (cmd.commandType == CommandType.CommandLine_wController || cmd.commandType == CommandType.GUICommand_wController)
                            {
                                //Check the controller details exist, connection valid and the controller is attached.
                                if (GlobalParameters.controller.GetTouchController() != null)
                                {
                                    TouchController touchController = GlobalParameters.controller.GetTouchController();

                                    //Check if the command requires the controller to be either in application, bootloader or either mode.
                                    switch (cmd.commandSupport)
                                    {
                                        //Command can be ran in app or bootloader modes.
                                        case CommandSupport.All:
                                            //Run the command
                                            cmd.ExecuteCommand(userCommand);
                                            return true;

                                        //Command only supports application mode of the controller.
                                        case CommandSupport.APP:
                                            if(touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                                            {
                                                //Run the command
                                                cmd.ExecuteCommand(userCommand);
                                                return true;
                                            }
                                            //Otherwise, inform the user, and show the properties _ IF the GUI is running.
                                            else
                                            {
                                                ElroNia.ConsoleWrite("This command only supports controllers in 'Application' Mode, The connected controller is in "
                                                    + GetControllerCommsMode(touchController.commsPort.commsPortMode), false);
                                            }
                                            break;

                                        //Command only supports bootloader mode of the controller.
                                        case CommandSupport.Bootloader:
                                            if (touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.BL)
                                            {
                                                //Run the command
                                                cmd.ExecuteCommand(userCommand);
                                                return true;
                                            }
                                            //Otherwise, inform the user, and show the properties _ IF the GUI is running.
                                            else
                                            {
                                                ElroNia.ConsoleWrite("This command only supports controllers in 'Bootloader' Mode, The connected controller is in "
                                                    + GetControllerCommsMode(touchController.commsPort.commsPortMode), false);
                                            }
                                            break;
                                    }
                                }
                                //Else The device is not connected, or was not found.
                                else
                                {
                                    ElroNia.ConsoleWrite("This Command requires a connected controller to run!", false);
                                }

                            }
                            //Commands that do not need a controller run straight away.
                            else
                            {
                                cmd.ExecuteCommand(userCommand);
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        //Launch the Console (CLI) Modes - Then transition to FormLaunch If The GUI-version of the CommandType is found.
        protected void OnCLICommand(CommsDetails _commDetails, CommandType _commandType)
        {
            //Only if the device is a CommandLine_wController Type.
            if (_commandType == CommandType.CommandLine_wController)
            {
                //Command the console to indicate the searching
                //Starts the loading next to the console
                Console.WriteLine("Connecting to Controller... ");

                //Have the console output the searching here.
                GlobalParameters.controller = ConsoleLoading.RunWhileLoading(() => new Controller(_commDetails.deviceDetails), ConsoleLoading.ConsoleSpinner);

                //If the controller is valid
                if (GlobalParameters.controller.isConnected)
                {
                    //Say that the controller is connected successfuly
                    ElroNia.ConsoleWrite("Connection Successful! Connected to " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0] + "\r\n", false);

                    //This function outputs any interesting information about the device, warnings about failsafes etc.
                    OnControllerConnected(GlobalParameters.controller.GetTouchController());
                }
            }
        }

        //Handle loading the GUI below the console
        protected void OnGUICommand(CommsDetails _commDetails, CommandType _commandType)
        {
            //Create the main form view and its presenter
            commandForm_View = new MainFormView();
            GlobalParameters.mainForm = new MainFormPresenter(commandForm_View);
            TrappedDirectory.setTrappedMode(_commDetails.trappedMode);

            //Check for CommandLine_wController or GUICommand_wController
            if (_commandType == CommandType.GUICommand_wController)
            {
                //Command the console to indicate the searching
                //Starts the loading next to the console
                Console.WriteLine("Connecting to Controller... ");

                //Have the console output the searching here.
                GlobalParameters.controller = ConsoleLoading.RunWhileLoading(() => new Controller(GlobalParameters.mainForm, _commDetails.deviceDetails), ConsoleLoading.ConsoleSpinner);

                //Perform a listing for all new or currently connected devices, to fill the dropdown with the available items.
                GlobalParameters.controller.SearchForNewDevices();
                GlobalParameters.enableMultiDisplay = _commDetails.enableMultiDisp;

                //If the controller is valid
                if (GlobalParameters.controller.isConnected)
                {
                    //Say that the controller is connected successfuly
                    ElroNia.ConsoleWrite("Connection Successful! Connected to " + GlobalParameters.controller.GetDisplayDeviceString().Split(' ')[0] + "\r\n", false);

                    //This function outputs any interesting information about the device, warnings about failsafes etc.
                    OnControllerConnected(GlobalParameters.controller.GetTouchController());
                }
            }
        }

        //Return the Controller Comms Mode
        private string GetControllerCommsMode(CommsPort.CommsPortMode _mode)
        {
            switch (_mode)
            {
                //Bootloader Mode Selected
                case CommsPort.CommsPortMode.BL:
                    return "'Bootloader' Mode.";

                //Application Mode Selected
                case CommsPort.CommsPortMode.APP:
                    return "'Application' Mode.";

                //Unknown State.
                default: return "An 'Unknown' State.";
            }
        }
        private void CheckFailsafes(TouchController _touchController)
        {
            //Check if the ZXY500's are failing.
            if ((_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                && (_touchController.zxy500.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                && (_touchController.zxy500.isInFailSafe()))
            {
                //Check the potential fail reasons
                if (_touchController.zxy500.isInFailSafe_NoSensorMode())
                {
                    Console.WriteLine("FAILSAFE: No Sensor Detected! Some commands may not work correctly.");
                    Console.WriteLine("To resolve this:");
                    Console.WriteLine("\t1. Disconnect the touch controller.");
                    Console.WriteLine("\t2. Attach a sensor to the touch controller.");
                    Console.WriteLine("\t3. Reconnect the touch controller.");
                    Console.WriteLine("CAUTION: Attaching OR Removing a sensor without removing the power may damage the touch controller!\r\n");
                }
                else
                {
                    Console.WriteLine("FAILSAFE: Controller Issue Detected! Some commands may not work correctly.");
                    Console.WriteLine("Please try:");
                    Console.WriteLine("\t1. Disconnecting the touch controller from the computer.");
                    Console.WriteLine("\t2. Reconnecting the touch controller to the computer.");
                    Console.WriteLine("If the problem persists, contact support@vendor.example for assistance.\r\n");
                }
            }

            //Check if the ZXYBC1's are failing.
            if ((_touchController.touchControllerType == TouchController.TouchControllerType.ZXYBC1)
               && (_touchController.zxybc1.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
               && (_touchController.zxybc1.IsInFailsafe()))
            {
                if (_touchController.zxybc1.IsInFailsafe_24V())
                {
                    Console.WriteLine("FAILSAFE: 24V Power Issue Detected! The controller may not work correctly.");
                    Console.WriteLine("To resolve this:");
                    Console.WriteLine("\t1. Disconnect the controller from the computer.");
                    Console.WriteLine("\t2. Confirm the power supplied to the controller is 24V.");
                    Console.WriteLine("\t3. Reconnect the controller to the computer.");
                    Console.WriteLine("CAUTION: Attaching OR removing the power while the controller is connected may damage the controller!\r\n");
                }
                else
                {
                    Console.WriteLine("FAILSAFE: Controller Issue Detected! Some commands may not work correctly.");
                    Console.WriteLine("Please try:");
                    Console.WriteLine("\t1. Disconnecting the controller from the computer.");
                    Console.WriteLine("\t2. Reconnecting the controller to the computer.");
                    Console.WriteLine("If the problem persists, contact support@vendor.example for assistance.\r\n");
                }
            }
        }
        private void OnControllerConnected(TouchController _touchController)
        {
            //Check if any controller type is failing.
            CheckFailsafes(_touchController);
        }

        /********************************************/
        // Common/Shared Console Commands
        /********************************************/
        //Execute Help - Dynamic Help
        public virtual void Execute_HelpCommand()
        {
            //Check if we have the clear command, then clear the console window.
            if (userCommand.ContainsArgument("CLEAR"))
            {
                try
                {
                    Console.Clear();
                }
                catch (Exception) { }
                userCommand.RemoveArgument("CLEAR");
            }

            //Main Program Help Title
            Console.WriteLine("Bratetor Controller Configuration Tool [" + BuildData_SelsaRex.InLineVersion() + "]");
            Console.Write("\n");

            //First override, List all available commands.
            if (userCommand.args.Count == 0)
            {
                WriteHelpToConsole();
                return;
            }

            //Second Override, List all commands in the class that are asked for.
            Command foundCommand = new Command();
            bool commandFound = false;
            foreach (Command cmd in ExecutableCommands)
            {
                foreach(string str in cmd.potentialCommands)
                {
                    //See if "--help" exists with the class command ("--help" is transformed to "H" in the parse arguments function)
                    if (userCommand.ContainsArgument(str.ToUpper()))
                    {
                        commandFound = true;
                        foundCommand = cmd;
                        break;
                    }
                }
                if (commandFound) { break; }
            }

            //If the class command exists, write the commands help output
            if (commandFound)
            {
                foundCommand.DisplayCommandHelp("SelsaRexCLI");
                return;
            }

            //Else The help command given does not exist or includes an incorrect - tell the user the command is not valid.
            else
            {
                Console.WriteLine("Invalid Command, The Given Command Does Not Exist.");
                Console.Write("\n");
                WriteHelpToConsole();
            }
        }

        //Build Controller and Application Versions Message
        public virtual void Execute_ControllerVersions()
        {
            //Main Program Help Title
            Console.WriteLine("Bratetor Controller Configuration Tool [" + BuildData_SelsaRex.InLineVersion() + "]");
            Console.WriteLine("");
            Console.WriteLine("Connected Controller:");

            //Try To Get And Output Controller Version Details
            //Controller should be valid and connected from the argument checking function above.
            if (GlobalParameters.controller != null && GlobalParameters.controller.isConnected)
            {
                //Outputs The Version Details And Returns The Result
                if (ConsoleLoading.RunWhileLoading(() => OutputControllerDetails(GlobalParameters.controller.GetTouchController()), ConsoleLoading.ConsoleSpinner) == false)
                {
                    ExitConsole(ExitCodes.ExitCode.ERROR_FAILED_TO_CONNECT);
                }
            }
        }

        /********************************************/
        // Shared Command Helper Functions
        /********************************************/
        protected UserCommand ParseArguments(List<string> _argumentsContainer)
        {
            //Buffer for the data parsed
            UserCommand userCmd = new UserCommand();
            userCmd.args = new List<Argument>();

            //For the first item, consider it as a command
            if (_argumentsContainer.Count > 0) { userCmd.cmd = (_argumentsContainer[0].ToUpper()); }

            //Loop through the commands after the first one - they should be arguments
            if (_argumentsContainer.Count > 1)
            {
                for (int i = 1; i < _argumentsContainer.Count; i++)
                {
                    //If the character is an options character containing character, seperate it out into argument and optrions
                    if (_argumentsContainer[i].Contains(optionsCharacter.ToString()))
                    {
                        //Buffers For The Command
                        string argument = null;
                        string[] options = null;
                        bool _b_options = false;

                        //Split All Elements Of The Command
                        string[] split = _argumentsContainer[i].Split(optionsCharacter);

                        //For each argument, if it does not have options, add it.
                        if (split.Length > 1) { options = split[1].Split(','); _b_options = true; }
                        argument = split[0];

                        //Add The Argument With It's Options
                        userCmd.args.Add(InstantiateArgument(argument, options, _b_options));
                    }
                    else
                    {
                        //Add The Command Without It's Options
                        userCmd.args.Add(InstantiateArgument(_argumentsContainer[i].ToUpper(), null, false));
                    }
                }
            }
            return userCmd;
        }

        //Creates an argument with properties and attributes
        protected Argument InstantiateArgument(string _argument, string[] _options, bool _containsOptions)
        {
            return new Argument { argument = _argument, options = _options, containsOptions = _containsOptions };
        }

        //Parse a string array into an int32 array.
        protected Int32[] Int32_ParseOptions(string[] _options)
        {
            //Intialise the array
            Int32[] _data = new Int32[_options.Length];

            //Try parse the items from the supplied string
            bool result = false;
            for (int i = 0; i < _options.Length; i++)
            {
                Int32 number;
                result = Int32.TryParse(_options[i], out number);
                if (result == false) { break; }
                _data[i] = number;
            }

            //Check for failures
            if(result == false)
            {
                Console.WriteLine("The given arguments were invalid.");
                return null;
            }
            return _data;
        }

        //Output Controller Version Details
        protected virtual bool OutputControllerDetails(TouchController _touchController)
        {
            //Check the controller is valid.
            if (_touchController != null)
            {
                //Get Application Version
                string fwApp = "UNKNOWN";
                if (_touchController.commsPort.commsPortMode == CommsPort.CommsPortMode.APP)
                {
                    fwApp = _touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_VERSION_STRING_ID);
                }

                //Print To Console Output
                ElroNia.ConsoleWrite("\rHardware               : " + _touchController.GetVersionStringId(VersionStringId.HARDWARE_VERSION_STRING_ID), false);
                ElroNia.ConsoleWrite("\rFirmware               : " + fwApp, false);
                ElroNia.ConsoleWrite("\rFirmware Customization : " + _touchController.GetVersionStringId(VersionStringId.APPLICATION_FIRMWARE_CUSTOMIZATION_VERSION_STRING_ID), false);
                ElroNia.ConsoleWrite("\rBootloader Firmware    : " + _touchController.GetVersionStringId(VersionStringId.BOOTLOADER_FIRMWARE_VERSION_STRING_ID), false);

                if (_touchController.touchControllerType == TouchController.TouchControllerType.ZXY500)
                {
                    ElroNia.ConsoleWrite("\rProcessor Type         : " + _touchController.GetVersionStringId(VersionStringId.PROCESSOR_TYPE), false);
                    ElroNia.ConsoleWrite("\rSerial Number          : " + _touchController.GetVersionStringId(VersionStringId.PROCESSOR_SN), false);
                }
                else // ZXYBC1 (P6 Controller)
                {
                    // Parse out the SN= from the hardware details, for an equal format with the ZXY Controllers.
                    //Get Hardware Interface Version Details.
                    string hwthing = GlobalParameters.controller.GetHardwareDeviceString();
                    if (hwthing.ToUpper().Contains("[SN="))
                    {
                        //Get the index of the SN= string.
                        int startIdx = hwthing.ToUpper().IndexOf("[SN=") + 4;      //Start after [sn=

                        //Output the serial number string.
                        hwthing = hwthing.Substring(startIdx, 24);      //The string always contains 24 characters
                        ElroNia.ConsoleWrite("\rSerial Number          : " + hwthing, false);
                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        //Used to write a command in the Git like style help page.
        protected void WriteCommandToConsole(ConsoleColor _cmdColour, string _command, string _arguments, string _description)
        {
            Console.ForegroundColor = _cmdColour;
            Console.Write("\t" + _command);
            Console.ResetColor();
            Console.Write(_arguments + _description + "\n");
        }

        //Write Out the Application Commands and Their Descriptions / Usages to the console.
        protected virtual void WriteHelpToConsole()
        {
        }

        protected virtual void ExitConsole(ExitCodes.ExitCode _exitCode, string _message = "")
        {
            //Write the exit code.
            ElroNia.ConsoleWrite(ExitCodes.GetErrorMessage((int)_exitCode, _message), false);

            //Flush all loggers
            ElroNia.FlushAll();

            //Exit the application
            Environment.Exit((int)_exitCode);
        }
    }
}
