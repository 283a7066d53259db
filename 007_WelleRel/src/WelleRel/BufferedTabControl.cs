using System.Windows.Forms;

namespace WelleRel.Views
{
	/// <summary>
	/// This subclass controls the double buffering of the Tab Control (TabPageControl) base class for smooth graphical updates.
	/// </summary>
	public class BufferedTabControl : TabControl
	{
		/// <summary>
		/// Contructor for the Buffered Tab Control.
		/// </summary>
		public BufferedTabControl()
		{
			this.SetDoubleBuffered();
		}

		/// <summary>
		/// Enables double buffering on the control.
		/// </summary>
		public void SetDoubleBuffered()
		{
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}
	}
}
