/*
 * A form that forwards all of its events to the presenter and keeps no state of its own. Load
 * prepares the raw data display, and the panel's Resize lets it adapt to a new size. KeyUp handles
 * the exit key, and FormClosing lets the presenter react before the form goes.
 */
using System;
using System.Windows.Forms;
using WelleRel.Presenters;

namespace WelleRel.Views
{
	public partial class RawDataView : Form, I_RawDataView
	{
		/// <summary>Main GUI</summary>
		public RawDataPresenter Presenter { get; set; }

		/// <summary>This form, exposed to the presenter</summary>
		public Form RawData_Form { get { return this; } }

		/// <summary>Panel used to display the Raw Data</summary>
		public Panel TestSensor_Panel { get { return this.panel_TestSensor; } }

		/// <summary>Default Constructor</summary>
		public RawDataView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Closes the large Raw Data form
		/// </summary>
		private void LargeRawDataForm_KeyUp( object sender, KeyEventArgs e )
		{
			// The event arguments are forwarded unchanged; which key closes the form is decided by
			// the presenter.
			this.Presenter.OnKeyUp( sender, e );
		}

		/// <summary>
        /// Lets the presenter react to the display panel being resized
        /// </summary>
        private void panel_TestSensor_Resize( object sender, EventArgs e )
        {
            // The panel is docked to fill the form, so it resizes with the window and can do so
            // before a presenter is attached; this is the only handler that guards against a null
            // Presenter.
            if (this.Presenter != null)
            {
                this.Presenter.OnResize( sender, e );
            }
        }

		/// <summary>
		/// Lets the presenter prepare the Raw Data form when it loads
		/// </summary>
		private void LargeRawDataForm_Load( object sender, EventArgs e )
		{
			this.Presenter.OnLoadRawData( sender, e );
		}

		/// <summary>
		/// React to the User trying to close the form
		/// </summary>
		private void LargeRawDataForm_FormClosing( object sender, FormClosingEventArgs e )
		{
			// FormClosingEventArgs is passed as-is, so the presenter can stop the close by setting
			// Cancel.
			this.Presenter.OnCloseRawData( sender, e );
		}
	}
}
