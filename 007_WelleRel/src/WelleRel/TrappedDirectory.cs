using System.IO;
using System.Windows.Forms;

namespace WelleRel
{
	/// <summary>
	/// This class holds open and save file dialog directory logic
	/// </summary>
	public static class TrappedDirectory
	{
		/// <summary>
		/// This method sets the trapped mode so that the initial directory
		/// will be set to one above the current directory.
		/// </summary>
		/// <param name="_mode"></param>
		public static void setTrappedMode(bool _mode)
		{
			trappedMode = _mode;
		}

		/// <summary>
		/// This method gets current value of the trapped mode.
		/// </summary>
		/// <returns></returns>
		public static bool getTrappedMode()
		{
			return trappedMode;
		}

		/// <summary>
		/// This method returns the Open File Dialog object with the Initial Directory set to one above the currect.
		/// This is only valid for the trapped mode.
		/// </summary>
		/// <param name="_ofd"></param>
		/// <returns></returns>
		public static OpenFileDialog GetTrappedModeDirectory( OpenFileDialog _ofd )
		{
			if ( trappedMode )
			{
				// Go up one folder
				DirectoryInfo temp = Directory.GetParent(Directory.GetCurrentDirectory());
				_ofd.InitialDirectory = temp.FullName;
			}
			return _ofd;
		}

		/// <summary>
		/// This method returns the Save File Dialog object with the Initial Directory set to one above the currect.
		/// This is only valid for the trapped mode.
		/// </summary>
		/// <param name="_sfd"></param>
		/// <returns></returns>
		public static SaveFileDialog GetTrappedModeDirectory( SaveFileDialog _sfd )
		{
			if ( trappedMode )
			{
				// Go up one folder
				DirectoryInfo temp = Directory.GetParent(Directory.GetCurrentDirectory());
				_sfd.InitialDirectory = temp.FullName;
			}
			return _sfd;
		}

		static bool trappedMode = false; // Trapped mode controls where you may save/open files
	}
}
