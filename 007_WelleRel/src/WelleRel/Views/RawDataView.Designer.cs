namespace WelleRel.Views
{
	partial class RawDataView
	{
		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( RawDataView ) );
			this.panel_TestSensor = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// panel_TestSensor
			// 
			this.panel_TestSensor.BackColor = System.Drawing.Color.Black;
			this.panel_TestSensor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_TestSensor.Location = new System.Drawing.Point( 0, 0 );
			this.panel_TestSensor.Margin = new System.Windows.Forms.Padding( 2 );
			this.panel_TestSensor.Name = "panel_TestSensor";
			this.panel_TestSensor.Size = new System.Drawing.Size( 1008, 730 );
			this.panel_TestSensor.TabIndex = 0;
			this.panel_TestSensor.Resize += new System.EventHandler( this.panel_TestSensor_Resize );
			// 
			// RawDataView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size( 1008, 730 );
			this.Controls.Add( this.panel_TestSensor );
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.MinimizeBox = false;
			this.Name = "RawDataView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SelsaRex - Test Sensor. Press \"ESC\" to exit.";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.LargeRawDataForm_FormClosing );
			this.Load += new System.EventHandler( this.LargeRawDataForm_Load );
			this.KeyUp += new System.Windows.Forms.KeyEventHandler( this.LargeRawDataForm_KeyUp );
			this.ResumeLayout( false );
		}

		#endregion

		private System.Windows.Forms.Panel panel_TestSensor;
	}
}
