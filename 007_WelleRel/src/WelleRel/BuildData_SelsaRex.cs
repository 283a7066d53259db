using System;
using System.Windows.Forms;
using System.Reflection;
using Bratetor.SolriTro;

namespace WelleRel
{
	/// <summary>
	/// Holds info about the build date and an expiry method
	/// </summary>
	public class BuildData_SelsaRex
	{
		/// <summary>
		/// Describes intent of build
		/// </summary>
		public enum BuildStatus
		{
			UNKNOWN,
			DEVELOPMENT,
			ALPHA,
			BETA,
			RC
		}

		/// <summary>
		/// Returns the build status set in the body of the class
		/// </summary>
		public static BuildStatus buildStatus = WelleRel.BuildData_SelsaRex.BuildStatus.RC;

		/// <summary>
		/// Returns the library version as a string
		/// </summary>
		public static string Version
		{
			get
			{
				return GetVersion();
			}
		}

		/// <summary>
		/// Returns only the assembly version as a string
		/// </summary>
		public static string GetAssemblyData()
		{
			// Get assembly data
			//-------------------------------------------------------------------------

			AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();

			string version = assembly.Version.Major.ToString("00") + "." + assembly.Version.Minor.ToString("00") + "." + assembly.Version.Build.ToString("00");
			return version;

		}

		/// <summary>
		/// Returns the Build Year
		/// </summary>
		public static string BuildYear()
		{
			if (init())
			{
				return buildDateTime.Year.ToString();
			}
			return "9999";
		}

		/// <summary>
		/// Returns the Version as a string without LF chars
		/// </summary>
		/// <returns></returns>
		public static string InLineVersion()
		{
			return Version.Replace('\n', ' ');
		}

		static DateTime buildDateTime = DateTime.MinValue; // Holds the build date converted from the string below
		static string label = "App: xx.xx.xx";
		static string buildDateStr = "2021-08-05 16:00"; // Set this string before release

		static bool initialized = false; // Use to ensure we only parse once per run

		static bool init()
		{
			// If we have parsed the data once then no need to do so again.
			//-------------------------------------------------------------------------
			if ( initialized )
			{
				return true;
			}

			// Parse the date here so we can catch any errors.
			string assemblyVersion = GetAssemblyData();
			label = "App: " + assemblyVersion;
			if ( !DateTime.TryParse( buildDateStr, out buildDateTime ) )
			{
				return false;
			}

			initialized = true; // Allow to run only once
			return initialized;
		}

		static string GetVersion()
		{
			if ( !initialized ) init();

			string version = label + "\nLibrary: " + BuildData.Version;

			// Add any status info to the version on a new lines
			ushort daysBeforeExpiry = 0;

			switch ( buildStatus )
			{
				case BuildStatus.UNKNOWN:
					daysBeforeExpiry = 3;
					break;
				case BuildStatus.ALPHA:
					daysBeforeExpiry = 7;
					break;
				case BuildStatus.BETA:
					daysBeforeExpiry = 14;
					break;
				case BuildStatus.DEVELOPMENT:
					version += "\n***" + buildStatus + " BUILD***\nNOT FOR USE IN PRODUCTION";
					daysBeforeExpiry = 0;
					break;
				case BuildStatus.RC:
					// Not necessary just for clarity
					daysBeforeExpiry = 0;
					break;
			}

			if ( daysBeforeExpiry > 0 )
			{
				// Show status
				version += "\n***" + buildStatus + " BUILD***\nNOT FOR USE IN PRODUCTION";

				// Build date parses ok?
				if ( !init() )
				{
					string message1 = "Unable to determine the build date/time";
					MessageBox.Show( message1, "ERROR", MessageBoxButtons.OK );
					Console.WriteLine( message1 );

					string message2 = "Please e-mail support@vendor.example for more information";
					MessageBox.Show( message2, "ERROR", MessageBoxButtons.OK );
					Console.WriteLine( message2 );

					Environment.Exit( -1 );
				}

				// Has the build expired yet?
				DateTime currentDateTime = DateTime.Now;
				DateTime expiryDateTime = buildDateTime.AddDays( daysBeforeExpiry );
				if ( currentDateTime > expiryDateTime )
				{
					Console.WriteLine( "" );
					string message = "This " + buildStatus + " build (" + label + "_" + BuildData.Version + ") has expired";
					Console.WriteLine( message );
					MessageBox.Show( message, "ERROR", MessageBoxButtons.OK );

					string message2 = "Please e-mail support@vendor.example for more information";
					MessageBox.Show( message2, "ERROR", MessageBoxButtons.OK );
					Console.WriteLine( message2 );
					Environment.Exit( -1 );
				}
				else
				{
					ushort expiresInDays = (ushort)(1 + ( expiryDateTime - currentDateTime ).TotalDays);
					version += "\nThis build will expire in " + expiresInDays + " days";
				}
			}
			return version;
		}
	}
}
