using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Bratetor.SolriTro;
using WelleRel.Views;
using WelleRel.Presenters;
using WelleRel;
using System.Management;
using System.Reflection;

namespace WelleRel
{
	static class ProgramGUI
	{
		private static MainFormView mainForm_View;
		private static CommandHandler commandHandler;

		private const int ATTACH_PARENT_PROCESS = -1;
		#region Win32

		[DllImport("kernel32.dll")]
		static extern bool AttachConsole(int dwProcessId);

		[DllImport("user32.dll")]
		static extern bool SetProcessDPIAware();

		#endregion Win32

		[STAThread]
		static void Main(string[] args)
		{
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);
            CommsDetails commDetails = InitialiseCommsDetails();

            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyEmbed_Json); //line added *here* to main program before other functions are run
            // every exit lets the controllers go first, so that no listener loop still runs as Mono exits
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => CommsUtils.clearList();
            if (GlobalParameters.enableDPIAwareness && GlobalFunctions.OSVersionMajorCheck(6)) //windows Vista = 6
            {
                SetProcessDPIAware();  //Reads 12px as 12px even if in use with 150% setting, makes things nice and crisp
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

			try
			{
				AttachConsole(ATTACH_PARENT_PROCESS);
				Thread.CurrentThread.Name = "Main GUI Thread";			

                string mutexID = "selsarexl=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u";
				using (Mutex mtx = new Mutex(false, mutexID))
				{
                    //if application is single instance
                    if (isApplicationSingleInstance(mtx))
                    {
						List<string> argumentsContainer = new List<string>(args);
						//Write the details of the application to log file
						ElroNia.tsLog(zytLogVerbosity.normal, "deviceDetails=" + commDetails.deviceDetails);
                        commDetails = ArgumentsHandler(args, argumentsContainer, commDetails);
						commandHandler = new GUI_CommandHandler(commDetails);
                        if (!ExecuteArguments(commandHandler, argumentsContainer, commDetails))
                        {
                             InitialiseApplication(commDetails);
                        }
						if (GlobalParameters.mainForm != null)
						{
							commDetails.exitCode = GlobalParameters.mainForm.ExitReason;
						}
						mtx.ReleaseMutex();
                    }
					else
					{
						//If more then one instance is trying to be run at the same time, throw up error message
						MessageBox.Show("Running multiple instances of this program has been disabled", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
						commDetails.exitCode = ExitType.SingleInstanceOnly;
					}
				}
			}
            //catch all exceptions, and log them to file so they can be dealt with.
			catch (Exception e)
			{
				ElroNia.LogHeader("\nCaught exception ...");

				ElroNia.tsLog(zytLogVerbosity.normal, e.ToString());
				ElroNia.FlushAll("-- end exception --");

				string tmp = "SelsaRex: ERROR - Fatal error.\nPlease e-mail file '" + ElroNia.GetFileName() + "' to 'support@vendor.example'";
				//also output error message to terminal
				Console.WriteLine(tmp);
				MessageBox.Show(tmp);
				commDetails.exitCode = ExitType.Gen_Exception;
			}
			Environment.Exit((int)commDetails.exitCode);
		}

        /*--------------------------------------------------------------------------------
            InitialiseApplication

            Set up the objects required if there is no commandline
        --------------------------------------------------------------------------------*/
        public static void InitialiseApplication(CommsDetails _commDetails)
        {
            GlobalParameters.appMode = ApplicationMode.GUI;
			mainForm_View = new MainFormView();			
            GlobalParameters.mainForm = new MainFormPresenter(mainForm_View);
			
            TrappedDirectory.setTrappedMode(_commDetails.trappedMode);           
            InitialiseFunctionality(GlobalParameters.mainForm, _commDetails);
            if (AddInsertUSBHandler() && AddRemoveUSBHandler())
            {
                Application.Run(mainForm_View);
                _commDetails.exitCode = GlobalParameters.mainForm.ExitReason;
            }
            if (w2 != null)
            {
                w2.Stop();
            }
            if (w1 != null)
            {
                w1.Stop();
            }
        }

        /*--------------------------------------------------------------------------------
            InitialiseFunctionality

            Set up the controller, comms mode, signal management, soft keys and
            multi-display support.
        --------------------------------------------------------------------------------*/
        private static void InitialiseFunctionality(MainFormPresenter _Presenter, CommsDetails _commDetails)
        {
            GlobalParameters.controller = new Controller(_Presenter, _commDetails.deviceDetails);
            GlobalParameters.SetCommsMode(_commDetails.type);
            GlobalParameters.signalManagement = new SignalManagement();
            GlobalParameters.softKeys = new SoftKeysManager(_Presenter);


            if (_commDetails.enableMultiDisp == true)
            {
                if (GlobalFunctions.OSVersionMajorCheck(6) && Screen.AllScreens.Length > 1 ) //in Windows Vista it will only work with more then one display connected
                {
                    _commDetails.enableMultiDisp = true;
                }
                else
                {
                    _commDetails.enableMultiDisp = false;
                }
            }
            GlobalParameters.enableMultiDisplay = _commDetails.enableMultiDisp;
        }


        private static CommsDetails InitialiseCommsDetails()
        {
            return new CommsDetails { adjustCommandLine = false, enableMultiDisp = true, trappedMode = false, type = "USB", cmd = "", deviceDetails = "", exitCode = ExitType.Unknown };
        }


        private static bool isApplicationSingleInstance(Mutex _mutex)
        {
			if (!_mutex.WaitOne(0, true))
			{
				return false;
			}
			return true;
        }


        private static Assembly embeddedJsonAssembly;

        private static Assembly AssemblyEmbed_Json(object sender, ResolveEventArgs args)
        {
            if (new AssemblyName(args.Name).Name != "Newtonsoft.Json")
            {
                return null;
            }
            if (embeddedJsonAssembly != null)
            {
                return embeddedJsonAssembly;
            }
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WelleRel.EmbeddedAssemblies.Newtonsoft.Json.dll"))
            {
                byte[] assemblyData = new byte[stream.Length];
                stream.Read(assemblyData, 0, assemblyData.Length);
                embeddedJsonAssembly = Assembly.Load(assemblyData);
                return embeddedJsonAssembly;
            }
        }


        /* Parse arguments*/
        public static CommsDetails ArgumentsHandler(string[] _args, List<string> _argumentsContainer, CommsDetails _commDetails)
        {
            if (_argumentsContainer.Count > 0)
            {
                string argString = "";
                foreach (string arg in _args)
                {
                    argString += arg + " ";
                }
                argString = argString.TrimEnd(new char[] { ' ' });
                ElroNia.tsLog(zytLogVerbosity.normal, "argString='" + argString + "'");
                Console.WriteLine("");

                //Convert all argumnets into uppercase.
                for (int i = 0; i < _argumentsContainer.Count; i++)
                {
                    _argumentsContainer[i] = _argumentsContainer[i].ToUpper();
                    _argumentsContainer[i] = _argumentsContainer[i].TrimStart(new char[] { '-' });
                }
                
                /* Normalise the help arguments*/
                _argumentsContainer = ParseArguments(_argumentsContainer);
                _commDetails.cmd = _argumentsContainer[0];

				ElroNia.createNewLogFile(_args);

                //remove Logging from argument container
                for (int i = _argumentsContainer.Count - 1; i >= 0; i--)
                {
                    if (_argumentsContainer[i].ToUpper().StartsWith("LOG"))
                    {
                        _argumentsContainer.RemoveRange(i, Math.Min(2, _argumentsContainer.Count - i));
                    }
                }
                
                /* Find out what commsType to use and store the info in commsDetails struct*/
                _commDetails = CommsType.FindCommsType(_commDetails);

                //remove ConnectionType from _argumentsContainer and _args if adjust is true
                if (_commDetails.adjustCommandLine == true)
                {
                    if (_argumentsContainer.Count >= 1)
                    {//remove first
                        for (int i = 0; i < _argumentsContainer.Count - 1; i++)
                        {
                            _argumentsContainer[i] = _argumentsContainer[i + 1];
                            _args[i] = _argumentsContainer[i];
                        }
                        _argumentsContainer.RemoveAt(_argumentsContainer.Count - 1);
                    }
                    _commDetails.cmd = _args[0];//reset commmands
                }
            }
            return _commDetails;
        }


        /*--------------------------------------------------------------------------------
            ExecuteArguments()
            Check the command line parameters provided by the user, 
            and do what they ask.
        --------------------------------------------------------------------------------*/
        public static bool ExecuteArguments(CommandHandler _commandHandler, List<string> _argumentsContainer, CommsDetails _commDetails)
        {
            bool wasCommandExecuted = false;
            if (_argumentsContainer.Count > 0)
            {
                if (!_commandHandler.isCommandValid(_commDetails.cmd, _argumentsContainer) || _commandHandler.ExecuteCommands(_commDetails))
                {
                    //Executes once all the commands are handled in ExecuteCommands() so that it exits the application once the command is handled.
                    //Used to stop the application freezing up if exit is triggered in ExecuteCommands() as the application is stuck at the message loop.
                    wasCommandExecuted = true;
                }
            }
            return wasCommandExecuted;
        }


        private static List<string> ParseArguments(List<string> _argumentsContainer)
        {
            if (_argumentsContainer.Count >= 2)
            {
                //handle help flags-------------------------------------------
                if (_argumentsContainer[0] == "H" || _argumentsContainer[0] == "HELP")
                {
                    bool clear = false;
                    if (_argumentsContainer.Count == 2)
                    {//clear flag
                        if (_argumentsContainer[1] == "C" || _argumentsContainer[1] == "CLEAR")
                        {
                            clear = true;
                        }
                    }
                    _argumentsContainer.Clear();
                    _argumentsContainer.Add("HELP");
                    if (clear == true)
                    {//clear flag
                        _argumentsContainer.Add("CLEAR");
                    }
                }
                else if (_argumentsContainer[1] == "H" || _argumentsContainer[1] == "HELP")
                {
                    String comm = _argumentsContainer[0];
                    bool clear = false;
                    if (_argumentsContainer.Count == 3)
                    {//clear flag
                        if (_argumentsContainer[2] == "C" || _argumentsContainer[2] == "CLEAR")
                        {
                            clear = true;
                        }
                    }
                    _argumentsContainer.Clear();
                    _argumentsContainer.Add("HELP");
                    _argumentsContainer.Add(comm);
                    if (clear == true)
                    {//clear flag
                        _argumentsContainer.Add("CLEAR");
                    }
                }// end help flags -----------------------------------------
            }
            return _argumentsContainer;
        }


        /**
         * Adds event handler to remove the registered device when the user removes a USB connection.
         */
        public static bool AddRemoveUSBHandler()
        {
            bool added = true;

            WqlEventQuery wqlQuery;
            ManagementScope scope = new ManagementScope("root\\CIMV2");
            scope.Options.EnablePrivileges = true;

            try
            {
                wqlQuery = new WqlEventQuery();
                wqlQuery.EventClassName = "__InstanceDeletionEvent";
                wqlQuery.WithinInterval = new TimeSpan(0, 0, 2);
                wqlQuery.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                w1 = new ManagementEventWatcher(scope, wqlQuery);
                w1.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                added = false;
                if (w1 != null)
                {
                    w1.Stop();
                }
            }
            return added;
        }


        static ManagementEventWatcher w1 = null;


        /**
         * Adds event handler to insert the registered device when the user adds a USB connection.
         */
        static ManagementEventWatcher w2 = null;
        static bool AddInsertUSBHandler()
        {
            bool added = true;           
            WqlEventQuery wqlQuery ;
            ManagementScope scope = new ManagementScope("root\\CIMV2");
            scope.Options.EnablePrivileges = true;

            try
            {
                wqlQuery = new WqlEventQuery();
                wqlQuery.EventClassName = "__InstanceCreationEvent";
                wqlQuery.WithinInterval = new TimeSpan(0, 0, 2);
                wqlQuery.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                w2 = new ManagementEventWatcher(scope, wqlQuery);
                w2.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                added = false;
                if (w2 != null)
                {
                    w2.Stop();
                }
            }
            return added;
        }
    }
}
