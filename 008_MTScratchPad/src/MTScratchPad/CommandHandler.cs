using System;
using System.Collections.Generic;
using System.Linq;

namespace MTScratchPad
{
    /// <summary>
    /// This version of command handler is designed to be inherited and includes the fundamentals which each instance of the command handler
    /// will need in order to run.
    /// </summary>
    public class CommandHandler
    {
        /// <summary>
        /// The command defines the command which was sent through the command line, or the GUI.
        /// The data structure is the same regardless of the interface.  
        /// Think of command line: finy.exe ([-v]) (command) ([options])
        /// </summary>
        protected UserCommand userCommand;

        /// <summary>
        /// Defines a type and data structure which is able to initialise the command handler
        /// </summary>
        protected enum CommandType
        {
            GUICommand,
            CommandLine,
            CustomLaunch
        }

        /// <summary>
        /// Used only by the commandHandler?
        /// </summary>
        protected enum CommandVisibility
        { 
            Visible,
            Hidden
        }

        /// <summary>
        /// Defines a structure used for the processing of a User command.
        /// 
        /// Data structure used to thoroughly identify a command which has been passed through whether by the operator console or by
        /// the GUI option.
        /// </summary>
        protected struct UserCommand
        {
            // This will be assigned during ParseArguments function
            public String cmd; // The command as entered by the user.

            // This will also be assigned during ParseArguments function
            public List<Argument> args; // A list of arguments as processed by the finy command handler logic.

            /// <summary>
            /// Parse these arguments the user has provided.
            /// </summary>
            /// <param name="argument">The argument as a string</param>
            /// <param name="matchCase">Is case important or not to the string comparison ... Match is not to be made on submission of optional values </param>
            /// <returns></returns>
            public bool ContainsArgument(String argument, bool matchCase = true)
            {
                if (args != null)
                {
                    if (args.Count > 0)
                    {
                        foreach (Argument a in args)
                        {
                            if (matchCase)
                            {
                                if (a.argument == argument)
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if (a.argument.IndexOf(argument, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }

            /// <summary>
            /// Parse the arguments for this particular command
            /// So that it can be determined whether these may have had any optional items to work from
            /// </summary>
            /// <param name="argument">Argument, which was not an option variable given to a command as a string </param>
            /// <param name="matchCase">Instructed that the GUI button selection test seeks to match the case specific argument value</param>
            /// <returns>Returns true if the option was positive, or we're not contained the argument at all.. False if argument's status indicates no </returns>
            public bool ContainsOptions(String argument, bool matchCase = true)
            {
                if (args != null)
                {
                    if (args.Count > 0)
                    {
                        foreach (Argument a in args)
                        {
                            if (matchCase)
                            {
                                if (a.argument == argument)
                                {
                                    return a.containsOptions;
                                }
                            }
                            else
                            {
                                if (a.argument.Contains(argument))
                                {
                                    return a.containsOptions;
                                }
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns the options given with the argument, or null when it has none.
            /// </summary>
            /// <param name="argument"></param>
            /// <returns></returns>
            public String[] GetOptions(String argument)
            {
                if (args != null)
                {
                    if (args.Count > 0)
                    {
                        foreach (Argument a in args)
                        {
                            if (a.argument == argument
                                && a.containsOptions == true)
                            {
                                return a.options;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Argument type 
        /// </summary>
        protected struct Argument
        {
            public string argument;
            public String[] options;
            public Boolean containsOptions;
        }

        /// <summary>
        /// if this command requires visibility, this is how it appears on the Main Form GUI/TWindow
        /// Hiding this command type simply means that this command is a potential instruction to the K5
        /// or one of it's singular chips in the form of the ADC.
        /// </summary>
        protected struct Command
        {
            // Name 
            public string Name;

            // To help us make a help menu
            public string argumentHelpText;

            // Help Text 
            public string helpText;

            // potential commands
            public string[] potentialCommands;

            // Command type
            public CommandType commandType;

            // Command visibility
            public CommandVisibility commandVisibility;

            // The actual function to execute the command
            public Action runCommand;

            /// <summary>
            /// Commands may also have an instance where there is a function association associated with them
            /// This may then be executed.
            /// </summary>
            public void ExecuteCommand(UserCommand cmd)
            {
                if (runCommand != null)
                {
                    runCommand();
                }
                else
                {
                    Console.Write("This command has no assigned functionality.");
                }
            }
        }

                /// <summary>
        /// Commands is a list of supported command which can be found.
        /// </summary>
        private List<Command> ExecutableCommands = new List<Command>(); // These are the set of valid commands - Not all active all of the time!

        //  Members of this class
        protected readonly char optionsCharacter = '='; // This is likely obsolete in a simpler scenario, but retained for management reason

        #region GUI Option (command form view etc)
        // The window which interfaces the GUI to the programmer/operator/end user in some way
        private MainFormView commandForm_View;
        #endregion

        public CommandHandler(CommsDetails commDetails)
        {
            // Initialise the handler.
            InitialiseCommands(commDetails);
        }

        protected virtual void InitialiseCommands(CommsDetails commDetails)
        {

        }

        protected void InstantiateCommand(string _name, string _argumentHelp, string[] _commands, string _help, CommandType _type, CommandVisibility _visibility, Action _executeCommand)
        {
            ExecutableCommands.Add(DefineCommand(_name, _argumentHelp, _commands, _help,  _type, _visibility, _executeCommand));
        }

        private Command DefineCommand(string _name, string _argumentHelp, string[] _commands, string _help, CommandType _type, CommandVisibility _visibility, Action _executeCommand)
        {
            return new Command()
            {
                Name = _name,
                argumentHelpText = _argumentHelp,
                helpText = _help,
                potentialCommands = _commands,
                commandType = _type,
                commandVisibility = _visibility,
                runCommand = _executeCommand
            };
        }

        /// <summary>
        /// This does allow us to use the command type as a command line function if we'd added this 
        /// , for instance in the future.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="argumentsContainer"></param>
        public bool isCommandValid(String command, List<string> argumentsContainer)
        {
            // Is this command valid?
            for (int commandIndex = 0; commandIndex < ExecutableCommands.Count; ++commandIndex)
            {
                if (ExecutableCommands[commandIndex].potentialCommands.Length > 0)
                {
                    for (int i = 0; i < ExecutableCommands[commandIndex].potentialCommands.Length; ++i)
                    {
                        if ((ExecutableCommands[commandIndex].potentialCommands[i]).ToUpper() == command)
                        {
                            if (argumentsContainer.Count > 0)
                            {
                                // Handle optional arguments
                                userCommand = ParseArguments(argumentsContainer);
                            }
                            return true;
                        }
                    }
                }
            }
            // The argument list failed to find a valid command
            return false;
        }

        public bool ExecuteCommands(CommsDetails commDetails)
        {
            foreach (Command executableCommand in ExecutableCommands)
            {
                if (executableCommand.potentialCommands.Length > 0)
                {
                    for (int i = 0; i < executableCommand.potentialCommands.Length; ++i)
                    {
                        if ((executableCommand.potentialCommands[i]).ToUpper() == commDetails.Command)
                        {// Command detected

                            if (executableCommand.commandType == CommandType.CommandLine)
                            {
                                OnCLICommand(commDetails, executableCommand.commandType);
                            }
                            else if (executableCommand.commandType == CommandType.GUICommand)
                            {
                                OnGUICommand(commDetails, executableCommand.commandType);
                            }

                            executableCommand.ExecuteCommand(userCommand);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private void OnGUICommand(CommsDetails commDetails, CommandType commandType)
        {
            // Show a command window here, which may then be populated with 
            // the command known and understood by the basic command window.
            commandForm_View = new MainFormView();
        }

        private void OnCLICommand(CommsDetails commDetails, CommandType commandType)
        {

        }

        public virtual void Execute_HelpCommand()
        {
            Console.WriteLine("");
            Console.WriteLine("CyvaVia Console Commands:");
            Console.WriteLine("");
            foreach (Command command in ExecutableCommands)
            {
                // Only print commands that are actually visible to the customer
                if (command.commandVisibility == CommandVisibility.Visible)
                {
                    if (command.argumentHelpText != null)
                    {
                        Console.WriteLine(command.Name + GetConsoleStringSpacing(command.Name.Length) + "   " + command.argumentHelpText);
                    }
                    else
                    {
                        Console.WriteLine(command.Name);
                    }

                    foreach (string potentialcommand in command.potentialCommands)
                    {
                        string s = "CyvaVia " + potentialcommand;
                        s += GetConsoleStringSpacing(s.Length) + " - " + command.helpText;
                        Console.WriteLine(s);
                    }
                    Console.WriteLine("\v");
                }
            }
        }

        protected Argument InstantiateArgument(string argument, string[] options, bool containsOptions)
        {
            return new Argument()
            {
                argument = argument,
                options = options,
                containsOptions = containsOptions
            };
        }

        /// <summary>
        /// Process the arguments stored inherently within the argumentsContainer for this type of
        /// command handler
        /// </summary>
        /// <param name="argumentsContainer"></param>
        /// <returns></returns>
        protected UserCommand ParseArguments(List<String> argumentsContainer)
        {
            UserCommand userCommand = new UserCommand();
            userCommand.args = new List<Argument>();

            if (argumentsContainer.Count > 1)
            {
                userCommand.cmd = argumentsContainer[0].ToUpper();
                for (int i = 1; i < argumentsContainer.Count; ++i)
                { // Index 0 holds the command itself, so the arguments start at index 1
                    if (argumentsContainer[i].Contains(this.optionsCharacter.ToString()) == true)
                    { // Handle the options which this function has received
                        string toAdd = null;
                        string[] options = null;
                        bool bContainsOptions = false;
                        string[] deparsedStrings = argumentsContainer[i].Split(this.optionsCharacter);
                        if (deparsedStrings.Length > 1)
                        {
                            options = deparsedStrings[1].Split(',');
                            bContainsOptions = true;
                        }
                        toAdd = deparsedStrings[0];
                        userCommand.args.Add(InstantiateArgument(toAdd, options, bContainsOptions));
                    }
                    else
                    { // Handle regular arguments
                        userCommand.args.Add(InstantiateArgument(argumentsContainer[i].ToUpper(), null, false));
                    }
                }
            }

            return userCommand;
        }



        /// <summary>
        /// Parses incoming string values into valid intergers.
        /// 
        /// Returns null on a failure otherwise returns an integer array.
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        protected int[] Int32_ParseOptions(string[] options)
        {
            int[] intOptions = new int[options.Length];
            bool bSwitch = false;
            for (int i = 0; i < options.Length; ++i)
            {
                int val;
                bSwitch = int.TryParse(options[i], out val);
                if (bSwitch == false)
                {
                    break;
                }
                intOptions[i] = val;
            }
            if (bSwitch == false)
            {
                Console.WriteLine("The given arguments were invalid.");
                return null;
            }
            return intOptions;
        }

        /// <summary>
        /// Helper function for Commands which require comasparison acts to 
        /// my knowledge, it is used in cases where reg -command is used with Device=ZXYXXX suffixed option
        /// ensures that the program is able to acquire the correct part number, be it from a switch or an option
        /// etc.
        /// </summary>
        /// <param name="_device"></param>
        /// <returns></returns>
        protected static DeviceType GetDeviceType(string _device)
        {
            switch (_device)
            {
                case("ZXY100"):
                {
                    return DeviceType.ZXY100;
                }

                case("ZXY500"):
                {
                    return DeviceType.ZXY500;
                }

                default:
                {
                    return DeviceType.ZXY100;
                }
            }
        }

        private string GetConsoleStringSpacing(int _currentLength)
        {
            string s = "\t\t";

            if (_currentLength <= 15)
            {
                s = "\t\t\t";
            }
            if (_currentLength >= 21)
            {
                s = "\t";
            }
            return s;
        }
    }
}
