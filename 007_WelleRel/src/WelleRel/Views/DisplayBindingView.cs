/*
 * Exposes the display binding form to its presenter through I_DisplayBindingView, with each member
 * a thin wrapper over a designer control or a form property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelleRel.Views
{
	public partial class DisplayBindingView : Form, I_DisplayBindingView
	{
		public DisplayBindingView()
		{ InitializeComponent(); }

		public event EventHandler OnClick
		{
			// One subscription attaches the handler to both buttons, and removal detaches it from
			// both.
			add { this.ManualOverride_Button.Click += value; this.Verify_Button.Click += value; }
			remove { this.ManualOverride_Button.Click -= value; this.Verify_Button.Click -= value; }
		}

		public KeyEventHandler DisplayBinding_KeyUp
		{
			set { this.KeyUp += value; }
		}

		public Panel DisplayBinding_Panel
		{ get { return this.MainDisplayBinding_Panel; } }

		public Icon DisplayBinding_Icon
		{ set { this.Icon = value; } }
	}
}
