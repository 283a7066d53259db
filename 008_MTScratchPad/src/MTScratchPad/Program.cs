/*
 * Starts the tool by normalising the command-line arguments, settling the connection type, and
 * then either running a console command or opening a touch window. Main copies args into
 * argumentsContainer, ArgumentsHandler rewrites that list and fills a CommsDetails, and
 * ExecuteArguments reports whether a command took over. Only when it returns false does
 * InitialiseApplication open the USB or serial window. commandHandler is built before
 * ExecuteArguments because both of that method's branches use it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using TouchTest.Scripts.MainForm.Presenter;

namespace MTScratchPad
{
    static class Program
    {
        /// <summary>
        /// Only the presenter for the chosen connection is assigned, and TouchReport.Update relies
        /// on SerialTouchTest staying null outside serial mode.
        /// </summary>
        public static MainFormPresenter USBTouchTest;
        public static MainFormSerialPresenter SerialTouchTest;

        public static GUI_CommandHandler     commandHandler;
        public static List<string> argumentsContainer;

        #region Console Methods

        /// <summary>
        /// Tells AttachConsole to use the console of the launching process, so Console output
        /// appears in the prompt the tool was started from.
        /// </summary>
        const int ATTACH_PARENT_PROCESS = -1;
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);

        #endregion

        [STAThread]
        static void Main( string[] args )
        {
            argumentsContainer = new List<string>( args );
            AttachConsole( ATTACH_PARENT_PROCESS );

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault( false );

            CommsDetails commDetails = new CommsDetails();
            commDetails.CommType = CommType.USB;

            commDetails = ArgumentsHandler(args, argumentsContainer, commDetails);
            commandHandler = new GUI_CommandHandler( commDetails );

            // ExecuteArguments returns false when no arguments remain, or when a valid USB
            // command's ExecuteCommands returns false; in either case the window opens.
            if ( !ExecuteArguments(args, argumentsContainer, commDetails) )
                InitialiseApplication(commDetails);
            
            // Force close the console window.
            Environment.Exit(-1);
        }


        #region Console
        /// <summary>
        /// Application.Run blocks until the window closes. A CommType other than USB or Serial
        /// opens nothing and returns at once.
        /// </summary>
        public static void InitialiseApplication( CommsDetails commDetails )
        {
            // USB is a default casue.
            if (commDetails.CommType == CommType.USB)
            {
                MainFormView mainForm = new MainFormView();
                USBTouchTest = new MainFormPresenter( mainForm );

                Application.Run( mainForm );
            }
            else if(commDetails.CommType == CommType.Serial)
            {                
                // Pass global data needed for operation.
                CommsWorker.stringSerialControllerType = commDetails.DeviceType.ToString();
                CommsWorker.stringSerialComPort = commDetails.ComPort.ToString();

                // Find desktop resolution.
                CommsWorker.ClientWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
                CommsWorker.ClientHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                MainFormSerialView mainForm = new MainFormSerialView();
                SerialTouchTest = new MainFormSerialPresenter( mainForm );
                Application.Run( mainForm );                
            }
        }

        static CommsDetails ArgumentsHandler(string[] args, List<string> argumentsContainer, CommsDetails commDetails)
        {
            if (argumentsContainer.Count > 0)
            {
                string arguments = "";

                foreach (string s in args)
                {
                    arguments += s + " ";
                }

                arguments = arguments.TrimEnd(' ');

                Console.WriteLine("");

                // Normalises each entry: dashes become underscores, letters go upper case and
                // leading underscores are dropped, so "--log-file" becomes "LOG_FILE".
                for (int i = 0; i < argumentsContainer.Count; i++)
                {
                    argumentsContainer[i] = argumentsContainer[i].Replace('-', '_');
                    argumentsContainer[i] = argumentsContainer[i].ToUpper();
                    argumentsContainer[i] = argumentsContainer[i].TrimStart('_');
                }

                commDetails.Command     = argumentsContainer[0];

                //  Removes any LOG arguements (and their value) from the argumentsContainer.
                for (int i = argumentsContainer.Count - 1; i >= 0; i--)
                {
                    // Walking backwards keeps the lower indices valid. Each entry starting with
                    // LOG is removed together with the entry after it, or alone when it is last,
                    // so [TEST, LOG, out.txt] becomes [TEST]. Command was already taken before
                    // this step.
                    if (argumentsContainer[i].ToUpper().StartsWith( "LOG" ))
                        argumentsContainer.RemoveRange(i, Math.Min(2, argumentsContainer.Count - i));
                }
                
                //  Check for the USB or Serial ouput.
                //  Otherwise make it USB.
                commDetails = CommsType.FindCommsType(commDetails);
                
                // The first entry is dropped and the rest shift left, with args overwritten to
                // match, so [A, B, C] becomes [B, C] and Command is read again from args[0].
                if (commDetails.adjustCommandLine)
                {
                    if (argumentsContainer.Count >= 1)
                    {
                        for (int i = 0; i < argumentsContainer.Count - 1; i++)
                        {
                            argumentsContainer[i] = argumentsContainer[i + 1];
                            args[i] = argumentsContainer[i];
                        }

                        argumentsContainer.RemoveAt( argumentsContainer.Count - 1 );
                    }

                    commDetails.Command = args[0];
                }
            }
           
            return commDetails;
        }

        static bool ExecuteArguments(string[] args, List<string> argumentsContainer, CommsDetails commDetails)
        {
            if (argumentsContainer.Count > 0)
            {
                // On a non-USB connection any arguments only print help, and the true result keeps
                // the window from opening.
                if ( commDetails.CommType != CommType.USB )
                {
                    // For Serial commands, we don't want the user passing commands other than Help, so we're going to force that to occur.
                    commandHandler.Execute_HelpCommand();
                    Application.Exit();
                }
                else
                {
                    // An invalid USB command runs nothing but still returns true, so the tool
                    // exits without a window.
                    if ( commandHandler.isCommandValid( commDetails.Command, argumentsContainer ) == true )
                        return commandHandler.ExecuteCommands( commDetails ); // execute the command
                }

                return true;
            }

            return false;
        }
        #endregion
    }
}
