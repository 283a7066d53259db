using System;
using System.Threading;
using System.Threading.Tasks;

namespace WelleRel
{
	/// <summary>
	/// This class provides methods to display a "loading" spinner async to perform 
	/// feedback while performing a long running process syncronously.
	/// </summary>
	public static class ConsoleLoading
	{
		private const char consoleBlock = '■';
		const string consoleBack = "\r";

		static readonly int delay = 100;

		/// <summary>
		/// Runs a long function and console blocking spinner until it completes.
		/// </summary>
		/// <example>RunWhileLoading(() => myService.Connect(), ConsoleSpinner);</example>
		/// <typeparam name="TResult">The type of return from the function.</typeparam>
		/// <param name="_longFunc">The long function.</param>
		/// <returns></returns>
		public static TResult RunWhileLoading<TResult>(Func<TResult> _longFunc, Action<CancellationToken> _spinner)
		{
			// Create a task that can cancel the ConsoleSpinner
			CancellationTokenSource cts = new CancellationTokenSource();
			Task spinnerTask = Task.Factory.StartNew(() => { _spinner.Invoke(cts.Token); });

			TResult ret;

			try
			{
				ret = _longFunc.Invoke();
				cts.Cancel();
				spinnerTask.Wait();

				// Only reset the the cursor position and wipe spinner if the spinner function is running (i.e. not redirected from a console like DSCon)
				if (!Console.IsOutputRedirected)
				{
					// Step back over the spinner character
					Console.Write("\b");
				}
			}
			finally
			{
				cts.Cancel();
			}
			Thread.Sleep(500);
			return ret;
		}

		/// <summary>
		/// Runs a long action and console blocking spinner until it completes.
		/// </summary>
		/// <example>RunWhileLoading(() => myService.Connect(), ConsoleSpinner);</example>
		/// <param name="_longFunc">The long function.</param>
		/// <returns></returns>
		public static void RunWhileLoading(Action _longFunc, Action<CancellationToken> _spinner)
		{
			// Create a task that can cancel the ConsoleSpinner
			CancellationTokenSource cts = new CancellationTokenSource();
			Task spinnerTask = Task.Factory.StartNew(() => { _spinner.Invoke(cts.Token); });

			try
			{
				_longFunc.Invoke();
				cts.Cancel();
				spinnerTask.Wait();

				// Only reset the the cursor position and wipe spinner if the spinner function is running (i.e. not re-directed from a console like DSCon)
				if (!Console.IsOutputRedirected)
				{
					// Step back over the spinner character
					Console.Write("\b");
				}
			}
			finally
			{ 
				cts.Cancel();
			}
			Thread.Sleep(500);
		}

		/// <summary>
		/// Shows a ProgressBar with percentage, header and message. This is not iterative.
		/// </summary>
		/// <param name="_header">The startup header message</param>
		/// <param name="_percent">The percentage completion</param>
		/// <param name="_update">Update the header message</param>
		/// <param name="_message">A completed message</param>
		public static void ConsoleProgressBar(string _header, int _percent, bool _update = false, int _tasksRequired = -1, int _tasksCompleted = -1, string _message = "")
		{
			// Only reset the the cursor position and wipe spinner if the spinner function is running (i.e. not re-directed from a console like DSCon)
			if (!Console.IsOutputRedirected)
			{
				if (_update)
				{
					Console.Write(consoleBack); // Return to the start of the line
					Console.Write(_header + " ");
				}

				Console.Write("[");
				var p = (int)((_percent / 10f) + .5f);

				for (int i = 0; i < 10; ++i)
				{
					if (i >= p)
					{
						Console.Write(' ');
					}
					else
					{
						Console.ForegroundColor = ConsoleColor.Green;
						Console.Write(consoleBlock);
						Console.ResetColor();
					}
				}
				Console.Write("] {0,3:##0}%", _percent);
				Console.Write(" " + _message);
				if (_tasksCompleted != -1 && _tasksRequired != -1)
				{
					Console.WriteLine("\r\nCompleted: " + _tasksCompleted.ToString() + " / " +  _tasksRequired.ToString());
					Console.SetCursorPosition(0, Console.CursorTop - 2);
				}
			}
		}

		/// <summary>
		/// Shows a ProgressBar with percentage, header and message. This is not iterative.
		/// </summary>
		/// <param name="_header">The startup header message</param>
		/// <param name="_percent">The percentage completion</param>
		/// <param name="_update">Update the header message</param>
		/// <param name="_message">A completed message</param>
		public static void ConsoleProgressBar(string _header, int _percent, bool _update = false, string _message = "" )
		{
			// Only reset the the cursor position and wipe spinner if the spinner function is running (i.e. not re-directed from a console like DSCon)
			if (!Console.IsOutputRedirected)
			{
				if (_update)
				{
					Console.Write(consoleBack); // Return to the start of the line
					Console.Write(_header + " ");
				}

				Console.Write("[");
				var p = (int)( (_percent / 10f) + .5f );

				for (int i = 0; i < 10; ++i)
				{
					if (i >= p)
					{
						Console.Write(' ');
					}
					else
					{
						Console.ForegroundColor = ConsoleColor.Green;
						Console.Write(consoleBlock);
						Console.ResetColor();
					}
				}
				Console.Write("] {0,3:##0}%", _percent);
				if (_message != "")
				{
					Console.WriteLine("\r\n                                                 ");
					Console.SetCursorPosition(0, Console.CursorTop - 2);
					Console.WriteLine("\r\n" + _message);
					Console.SetCursorPosition(0, Console.CursorTop - 2);
				}
			}
		}

		/// <summary>
		/// An infinite loop to show the console spinner.
		/// </summary>
		/// <param name="_token"></param>
		public static void ConsoleSpinner(CancellationToken _token)
		{
			// Only reset the the cursor position and wipe spinner if the spinner function is running (i.e. not re-directed from a console like DSCon)
			if (!Console.IsOutputRedirected)
			{
				Console.Write(" ");
				while (!_token.IsCancellationRequested)
				{
					Console.Write("\b\\"); // Step back over the previous spinner character
					Thread.Sleep(delay);
					Console.Write("\b|");
					Thread.Sleep(delay);
					Console.Write("\b/");
					Thread.Sleep(delay);
					Console.Write("\b-");
					Thread.Sleep(delay);
					Console.Write("\b ");
				}
			}
		}
	}
}
