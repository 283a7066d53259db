using System;
using System.Collections.Generic;

namespace WelleRel
{
    public class CLI_CommandHandler : CommandHandler
    {
        //The command line as given, handed on by ProgramCLI.ExecuteArguments (file names keep their case)
        public string[] commandLine;

        public CLI_CommandHandler(CommsDetails _commDetails) : base(_commDetails) { }

        protected override void InitialiseCommands(CommsDetails _commDetails)
        {
            //Generic Commands
            base.InitialiseCommands(_commDetails);

            //Connection and Controller Commands: WelleRel_Console connects to the controller and runs them
            InstantiateConsoleCommand(new string[] { "List", "LS" }, "", "Provides an indexed list of the connected USB Bratetor Touchscreen Controllers.");
            InstantiateConsoleCommand(new string[] { "USB", "U" }, "[Controller=<Index>|<Name>] [SN=<SerialNumber>] [Loc=<Location>] <Command>", "Connects to a designated USB Touch Controller and runs the specified command.");
            InstantiateConsoleCommand(new string[] { "Serial", "S" }, "{ZXY100|ZXY500} COM<PortNumber> <Command>", "Connects to a designated Serial Touch Controller and runs the specified command.");
            InstantiateConsoleCommand(new string[] { "Save" }, "[<File.zys>]", "Saves the controller settings to a ZYS file.");
            InstantiateConsoleCommand(new string[] { "Load" }, "<File.zys>", "Loads the controller settings from a ZYS file.");
            InstantiateConsoleCommand(new string[] { "Reset" }, "", "Forces a controller reset.");
            InstantiateConsoleCommand(new string[] { "Restore" }, "", "Returns the controller to its factory settings.");
            InstantiateConsoleCommand(new string[] { "Equalize" }, "", "Forces sensor equalization.");
            InstantiateConsoleCommand(new string[] { "Firmware_Update", "FWU" }, "<File.zyf>", "Updates the controller firmware from a ZYF file.");
            InstantiateConsoleCommand(new string[] { "Get" }, "<Index>", "Gets a configuration parameter.");
            InstantiateConsoleCommand(new string[] { "Set" }, "<Index> <Value>", "Sets a configuration parameter.");
            InstantiateConsoleCommand(new string[] { "Status" }, "[<Index>]", "Gets a status value, or reports the status values over time.");

            //Clone Command
            string[] cloneCommands = new string[] { "Clone" };
            string cloneDescription = "Saves (INIT) or applies (APPLY) the settings and display bindings of the connected controllers, or erases (ERASE) the bindings.";
            List<string> cloneUsage = new List<string>() { "INIT [<Folder>]", "APPLY <Folder>", "ERASE" };
            string cloneExample = "SelsaRexCLI Clone INIT cloneData";
            InstantiateCommand("Clone", cloneUsage, cloneExample, cloneCommands, cloneDescription,
                                CommandType.CommandLine, CommandSupport.All, CommandVisibility.Visible,
                                () => new Clone(GetCommandLine(userCommand)).run());

            //Migrate Command
            string[] migrateCommands = new string[] { "Migrate" };
            string migrateDescription = "Moves an UPDD driver setup (tbupdd.ini) to native Windows touch.";
            List<string> migrateUsage = new List<string>() { "<Path\\tbupdd.ini>" };
            string migrateExample = "SelsaRexCLI Migrate tbupdd.ini";
            InstantiateCommand("Migrate", migrateUsage, migrateExample, migrateCommands, migrateDescription,
                                CommandType.CommandLine, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_Migrate(GetCommandLine(userCommand)));
        }

        private void InstantiateConsoleCommand(string[] _commands, string _usage, string _description)
        {
            InstantiateCommand(_commands[0], new List<string>() { _usage }, "SelsaRexCLI " + _commands[0] + " " + _usage, _commands, _description,
                                CommandType.CommandLine, CommandSupport.All, CommandVisibility.Visible,
                                () => Execute_ConsoleCommand(_commands[0].ToUpper(), userCommand));
        }

        //The command line as given; a lone .zys/.zyf file has the command ProgramCLI found for it put first
        private string[] GetCommandLine(UserCommand _userCommand)
        {
            List<string> arguments = new List<string>(commandLine);
            if (arguments.Count == _userCommand.args.Count) { arguments.Insert(0, _userCommand.cmd); }
            arguments[0] = _userCommand.cmd;
            return arguments.ToArray();
        }

        private void Execute_ConsoleCommand(string _command, UserCommand _userCommand)
        {
            List<string> arguments = new List<string>(GetCommandLine(_userCommand));
            arguments[0] = _command;

            //'USB' and 'Serial' only say how the controller named next is connected
            if (_command == "USB" || _command == "SERIAL") { arguments.RemoveAt(0); }

            new WelleRel_Console().runCommand(arguments.ToArray());
        }

        private void Execute_Migrate(string[] _args)
        {
            if (_args.Length < 2) { Migrate.ShowHelpText(); return; }

            Migrate migrate = new Migrate(_args);
            if (migrate.initLogFile() && migrate.CheckAdminRights() && migrate.CheckIniAvailable())
            {
                migrate.CopyData();
                if (migrate.Parse() && migrate.MakeInitialReport()) { migrate.runMigration(); }
            }
            migrate.ShowSummary();
        }

        protected override void WriteHelpToConsole()
        {
            Console.WriteLine("Usage:  SelsaRexCLI [USB [Controller=<Index>] | Serial {ZXY100|ZXY500} COM<Port>] <Command>\n");
            foreach (Command command in ExecutableCommands)
            {
                if (command.commandVisibility == CommandVisibility.Visible)
                    { WriteCommandToConsole(ConsoleColor.Red, command.potentialCommands[0], "\t" + command.argumentStructures[0], "\n\t\t" + command.description); }
            }
            Console.WriteLine("\nFor additional information, use 'SelsaRexCLI <Command> --Help'.");
        }
    }
}
