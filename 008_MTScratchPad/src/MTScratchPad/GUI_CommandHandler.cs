/*
 * Registers the application's commands with the CommandHandler base and supplies their actions.
 * Each command has aliases, a description, a type and a visibility. The actions set the transport
 * and device in the shared CommsDetails and pass it to Program.InitialiseApplication, apply stroke
 * and hint settings, or show the version and exit. The lambdas read userCommand when they run, so
 * they act on the command being executed rather than on its value at registration.
 */
using System;

namespace MTScratchPad
{
    public class GUI_CommandHandler : CommandHandler
    {
        public GUI_CommandHandler(CommsDetails commDetails)
            : base(commDetails)
        {
        }

        /// <summary>
        /// Builds the command table; each alias array lists words that select the same action.
        /// </summary>
        protected override void InitialiseCommands(CommsDetails commDetails)
        {
            string[] command;
            string commandDescripton;
            string argumentDescription;

            // ### Help ###
            commandDescripton = "Displays the available commands which can be issued.";
            // Help is the only CommandLine-type entry and the only one bound directly to a method
            // rather than to a lambda.
            command = new string[] { "Help", "H", "/?" };
            InstantiateCommand("Help Commands:",
                null,
                command,
                commandDescripton,
                CommandType.CommandLine,
                CommandVisibility.Visible,
                Execute_HelpCommand);

            // Version
            commandDescripton = "Displays the Application Version";
            argumentDescription = "(Arguments: GUI - Displays in Message Box)";
            command = new string[] { "VERSION", "V", "SION" };
            InstantiateCommand("Display Version Commands: ",
                argumentDescription,
                command,
                commandDescripton,
                CommandType.GUICommand,
                CommandVisibility.Visible,
                () => Execute_DisplayVersion(commDetails, userCommand));

            // Serial Controller
            commandDescripton = "Connect to the Designated Serial Controller and Launch the GUI";
            argumentDescription = "(Arguments: <Controller> <COM Port> e.g. ZXY500 COM2)";
            command = new string[] { "SERIAL" };
            InstantiateCommand("Serial Controller Commands: ",
                argumentDescription,
                command,
                commandDescripton,
                CommandType.CustomLaunch,
                CommandVisibility.Visible,
                () => Execute_SerialConnection(commDetails, userCommand));

            // USB Controller
            commandDescripton = "Launch the GUI for Standard USB Controllers";
            argumentDescription = "";
            command = new string[] { "USB" };
            InstantiateCommand("USB Controller Commands: ",
                argumentDescription,
                command,
                commandDescripton,
                CommandType.CustomLaunch,
                CommandVisibility.Visible,
                () => Execute_USBConnection(commDetails, userCommand));

            // Apply Settings
            commandDescripton = "Applies settings Must Be Prefaced by SERIAL or USB Commands";
            argumentDescription = "(Arguments: SW=<Stroke Width> SL=<Stroke Length> e.g. SW=2 SL=10)";
            command = new string[] { "SETTINGS", "APPLY" };
            InstantiateCommand("Apply Settings Commands: ",
                argumentDescription,
                command,
                commandDescripton,
                CommandType.GUICommand,
                CommandVisibility.Visible,
                () => Execute_ApplySettings(commDetails, userCommand));
        }

        /// <summary>
        /// Expects the controller name as the first argument and the COM port as the second, e.g.
        /// SERIAL ZXY500 COM2. Nothing is configured unless an argument containing COM is present.
        /// </summary>
        private static void Execute_SerialConnection(CommsDetails commDetails, UserCommand userCommand)
        {
            //  0     1     2
            // SER ZXY500 COM2
            if (userCommand.ContainsArgument("COM", false))
            {
                string controller = userCommand.args[0].argument.ToString();

                string comPort = userCommand.args[1].argument.ToString();
                commDetails.CommType = CommType.Serial;
                commDetails.DeviceType = CommandHandler.GetDeviceType(controller);

                //BAUD=115200
                commDetails.ComPort = comPort;
                // An optional BAUD option overrides the 115200 default; if it does not parse, a
                // message is printed and the previous rate is kept.
                if (userCommand.ContainsArgument("BAUD"))
                {
                    try
                    {
                        CommsWorker.intSerialBaudRate = Int32.Parse(userCommand.GetOptions("BAUD")[0]);
                    }
                    catch { Console.WriteLine("Cannot Parse Baud Rate! | " + userCommand.GetOptions("BAUD")[0]); }
                }

                //remove them from consideration.  We've already identified and processed them, and want to know about other args
                Program.argumentsContainer.Remove(controller);
                Program.argumentsContainer.Remove(comPort);
                Program.InitialiseApplication(commDetails);
            }
            else
            {
                Console.WriteLine("Invalid Argument...");
            }
        }

        /// <summary>
        /// USB takes no arguments; only the transport is set before initialising.
        /// </summary>
        private static void Execute_USBConnection(CommsDetails commDetails, UserCommand userCommand)
        {
            commDetails.CommType = CommType.USB;
            Program.InitialiseApplication(commDetails);
        }

        /// <summary>
        /// Each option is handled on its own. SW sets stroke width, falling back to 1 if it is not
        /// a number in the Int16 range. SL sets maximum points per stroke, falling back to 800.
        /// HINTS writes a default ini file if none exists, for whichever test window is open,
        /// preferring the USB one.
        /// </summary>
        private static void Execute_ApplySettings(CommsDetails commDetails, UserCommand userCommand)
        {
            //  0     1     2     3     4
            // SETTINGS SW=2  SL=5 NAME PATH 
            if (userCommand.ContainsArgument("SW"))
            {
                string stroke = userCommand.GetOptions("SW")[0];
                short strokeShort = 1;
                try
                {
                    strokeShort = Int16.Parse(stroke);
                }
                catch { strokeShort = 1; }

                Stroke.SetLineWidth(strokeShort);
            }

            if (userCommand.ContainsArgument("SL"))
            {
                string stroke = userCommand.GetOptions("SL")[0];

                short strokeShort = 800;
                try
                {
                    strokeShort = Int16.Parse(stroke);
                }
                catch { strokeShort = 800; }

                Stroke.SetMaxPoints(strokeShort);
            }

            if (userCommand.ContainsArgument("HINTS"))
            {
                if (Program.USBTouchTest != null)
                {
                    if (!Program.USBTouchTest.iniFile.fileExists())
                        Program.USBTouchTest.iniFile.writeDefaults();
                }
                else if (Program.SerialTouchTest != null)
                {
                    if (!Program.SerialTouchTest.iniFile.fileExists())
                        Program.SerialTouchTest.iniFile.writeDefaults();
                }
            }
        }


        /// <summary>
        /// Shows BuildData.versionString in a message box when GUI is given, otherwise on the
        /// console; both paths then ask the application to exit.
        /// </summary>
        private static void Execute_DisplayVersion(CommsDetails commDetails, UserCommand userCommand)
        {
            if (userCommand.ContainsArgument("GUI"))
            {
                System.Windows.Forms.MessageBox.Show("Version: " + BuildData.versionString);
                System.Windows.Forms.Application.Exit();
            }
            else
            {
                Console.WriteLine("Version: " + BuildData.versionString);
                System.Windows.Forms.Application.Exit();
            }
        }


    }
}
