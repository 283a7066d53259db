/*
 * Entry point of the command-line program. It sets comms defaults and CLI mode, serves
 * Newtonsoft.Json from an embedded resource when loading it fails, clears the controller list on
 * process exit and lets only one instance run by means of a named mutex. Arguments are
 * upper-cased, stripped of leading dashes and rewritten for file names and help forms. A valid
 * command then goes to CLI_CommandHandler, and any other command line goes to WelleRel_Console.
 * Every path ends in Environment.Exit with the exit code kept in commsDetails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using Bratetor.SolriTro;

namespace WelleRel
{
    static class ProgramCLI
    {
        static CLI_CommandHandler commandHandler;

        [STAThread]
        static void Main(string[] args)
        {
            CommsDetails commsDetails = InitialiseCommsDetails();
            GlobalParameters.appMode = ApplicationMode.CLI;
            CommsUtils.defineTouchControllerSupport(GlobalParameters.controllerSupportMode);

            // This is registered before the command handler is built, so a later failed load of
            // Newtonsoft.Json can be served from the embedded copy.
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyEmbed_Json;
            // every exit lets the controllers go first, so that no listener loop still runs as Mono exits
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => CommsUtils.clearList();

            try
            {
                Thread.CurrentThread.Name = "Main CLI Thread";

                // A fixed name that all instances share, so a second process finds the mutex
                // already owned.
                string mutexId = "selsarexl=d}k;&CD(mk-ipFoJoW0mo<3$qTkLF|qu=LGtX3^2E]!fGL>.jV[T'ScL!$6&u";

                using (Mutex mutex = new Mutex(initiallyOwned: false, name: mutexId))
                {
                    if (isApplicationSingleInstance(mutex))
                    {
                        List<string> argumentsContainer = new List<string>(args);

                        // ArgumentsHandler rewrites argumentsContainer in place and returns
                        // commsDetails with cmd set to the first parsed element.
                        commsDetails = ArgumentsHandler(args, argumentsContainer, commsDetails);

                        commandHandler = new CLI_CommandHandler(commsDetails);

                        // False comes back both when no arguments are left and when a valid
                        // command's execution returns false, and both cases print this line.
                        if (!ExecuteArguments(commandHandler, args, argumentsContainer, commsDetails))
                        {
                            Console.WriteLine("No arguments were given!");
                        }
                    }
                    else
                    {
                        Console.WriteLine("Running multiple instances of this program has been disabled.");
                        // Waits two seconds, then exits with TerminalDefault.
                        Thread.Sleep(2000);

                        commsDetails.exitCode = ExitType.TerminalDefault;
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is logged and the log flushed before the console message, so the
                // file named in that message holds the exception.
                ElroNia.LogHeader("\nCaught exception ...");
                ElroNia.tsLog(1, exception.ToString());
                ElroNia.FlushAll("exit on error");

                Console.WriteLine("\n" + String.Format("{0:HH:mm:ss.fff}", DateTime.Now) + " SelsaRexCLI: ERROR - Fatal error.\nPlease e-mail file '" + ElroNia.GetFileName() + "' to 'support@vendor.example'");

                commsDetails.exitCode = ExitType.TerminalDefault;
            }

            // Both the normal and the exception paths reach this line, and the process exit code
            // is whatever commsDetails holds by now.
            Environment.Exit((int)commsDetails.exitCode);
        }

        private static CommsDetails InitialiseCommsDetails()
        {
            CommsDetails commsDetails = new CommsDetails()
            {
                adjustCommandLine = true,

                type = "USB",
                cmd = "",
                deviceDetails = "",

                exitCode = ExitType.Normal
            };

            return commsDetails;
        }

        private static bool isApplicationSingleInstance(Mutex _mutex)
        {
            // A timeout of 0 makes WaitOne return at once. It returns false when another process
            // owns the mutex.
            if (!_mutex.WaitOne(0, true)) { return false; }

            return true;
        }

		private static Assembly embeddedJsonAssembly;

		private static Assembly AssemblyEmbed_Json(object sender, ResolveEventArgs args)
		{
			// Only Newtonsoft.Json is handled, and returning null lets the normal resolution
			// failure stand for every other assembly. After the first load the cached Assembly is
			// returned.
			if (new AssemblyName(args.Name).Name != "Newtonsoft.Json") { return null; }
			if (embeddedJsonAssembly != null) { return embeddedJsonAssembly; }

			// The resource name must match the embedded file. The whole stream is read into a byte
			// array and loaded from memory.
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WelleRel.EmbeddedAssemblies.Newtonsoft.Json.dll"))
			{
				byte[] assemblyData = new byte[stream.Length];
				stream.Read(assemblyData, 0, assemblyData.Length);
				embeddedJsonAssembly = Assembly.Load(assemblyData);
				return embeddedJsonAssembly;
			}
		}

		/// <summary>
		/// Example: "--load" becomes "LOAD" and "-h" becomes "H". ParseArguments changes the same
		/// list object, so the caller's container holds the parsed form. With no arguments the
		/// command becomes HELP and the exit code is set to TerminalDefault.
		/// </summary>
		public static CommsDetails ArgumentsHandler(string[] _args, List<string> _argumentsContainer, CommsDetails _commDetails)
        {
            if (_args.Length > 0)
            {
                for (int x = 0; x < _argumentsContainer.Count; x++)
                {
                    _argumentsContainer[x] = _argumentsContainer[x].ToUpper();
                    _argumentsContainer[x] = _argumentsContainer[x].TrimStart('-');
                }

                _argumentsContainer = ParseArguments(_argumentsContainer);

                _commDetails.cmd = _argumentsContainer[0];
            }
            else
            {
                _argumentsContainer.Add("HELP");
                _commDetails.cmd = "HELP";

                _commDetails.exitCode = ExitType.TerminalDefault;
            }

            return _commDetails;
        }

        public static bool ExecuteArguments(CommandHandler _commandHandler, string[] _args, List<string> _argumentsContainer, CommsDetails _commDetails)
        {
            if (_argumentsContainer.Count > 0)
            {
                // The CLI commands take file names from the command line as given
                if (_commandHandler is CLI_CommandHandler cli) { cli.commandLine = _args; }

                // A valid command runs through ExecuteCommands. Any command line the handler
                // rejects goes, raw and not upper-cased, to WelleRel_Console, and the method then
                // always returns true.
                if (_commandHandler.isCommandValid(_commDetails.cmd, _argumentsContainer) == true)
                {
                    if (_commandHandler.ExecuteCommands(_commDetails))
                    {
                        return true;
                    }
                }
                else
                {
                    // Other command lines are the older console's (controller=X / LOC= / SN= / ZXY100 COMx <command> ...): it runs them or names the fault
                    new WelleRel_Console().runCommand(_args);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The first argument is already upper-cased here. Example: "fw.zyf" becomes
        /// ["FIRMWARE_UPDATE", "FW.ZYF"], and any further arguments are dropped by the Clear.
        /// </summary>
        private static List<string> ParseArguments(List<string> _argumentsContainer)
        {
            if ((_argumentsContainer[0].Contains(".ZYS")) ||
                (_argumentsContainer[0].Contains(".ZYF")) ||
                (_argumentsContainer[0].Contains(".ZYFS")))
            {
                string filename = _argumentsContainer[0];
                string command = "NULL";

                if (filename.Contains(".ZYS")) { command = "LOAD"; }
                // This runs after the .ZYS test, so a name containing both extensions, such as
                // "A.ZYS.ZYF", ends as FIRMWARE_UPDATE.
                if ((filename.Contains(".ZYF")) || (filename.Contains(".ZYFS"))) { command = "FIRMWARE_UPDATE"; }

                _argumentsContainer.Clear();
                _argumentsContainer.Add(command);
                _argumentsContainer.Add(filename);
            }

            if (_argumentsContainer.Count >= 2)
            {
                // Overwrite the commands that are executed as part of help
                if ((_argumentsContainer[0] == "H") || (_argumentsContainer[0] == "HELP"))
                {
                    // Example: ["H", "C"] becomes ["HELP", "CLEAR"]. ["H", "X", "C"] becomes just
                    // ["HELP"], because CLEAR is kept only when exactly two arguments were given.
                    // A lone ["H"] is never changed here.
                    bool clearRequired = false;

                    if (_argumentsContainer.Count == 2)
                    {
                        if ((_argumentsContainer[1] == "C") || (_argumentsContainer[1] == "CLEAR"))
                        {
                            clearRequired = true;
                        }
                    }

                    _argumentsContainer.Clear();
                    _argumentsContainer.Add("HELP");
                    if (clearRequired) { _argumentsContainer.Add("CLEAR"); }
                }
                else if ((_argumentsContainer[1] == "H") || (_argumentsContainer[1] == "HELP"))
                {
                    // Example: ["LOAD", "H", "C"] becomes ["HELP", "LOAD", "CLEAR"], so cmd
                    // becomes HELP with the named command as its subject.
                    string command = _argumentsContainer[0];
                    bool clearRequired = false;

                    if (_argumentsContainer.Count == 3)
                    {
                        if ((_argumentsContainer[2] == "C") || (_argumentsContainer[2] == "CLEAR"))
                        {
                            clearRequired = true;
                        }
                    }

                    _argumentsContainer.Clear();
                    _argumentsContainer.Add("HELP");
                    _argumentsContainer.Add(command);
                    if(clearRequired) { _argumentsContainer.Add("CLEAR"); }
                }
            }

            return _argumentsContainer;
        }
    }
}
