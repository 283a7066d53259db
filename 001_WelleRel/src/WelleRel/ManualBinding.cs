/*
 * Lists each attached controller next to a drop-down of available displays and writes the chosen
 * controller-to-display bindings through RalviLix when Save is confirmed. The constructor builds
 * the designer layout, positions the form, and calls build_list. build_list fills the shared
 * static arrays and counter on MultiDisplaySetup, and button_saveBindings_Click later reads them
 * back by the same index. Escape or Cancel closes the form without writing anything, and callers
 * can read bindingHasChanged afterwards.
 */
namespace WelleRel
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Bratetor.SolriTro;
	using System.Threading;
	
	/// <summary>
	/// Summary description for ManualBinding.
	/// </summary>
	public class ManualBinding : Form
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Disposes the designer container only on an explicit dispose, then lets the base Form
		/// release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel_MultiDisplayWizard2 = new System.Windows.Forms.Panel();
			this.panel_intro = new System.Windows.Forms.Panel();
			this.button_Cancel = new System.Windows.Forms.Button();
			this.label_Instruction = new System.Windows.Forms.Label();
			this.button_Save = new System.Windows.Forms.Button();
			this.panel_intro.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel_MultiDisplayWizard2
			// 
			this.panel_MultiDisplayWizard2.AutoScroll = true;
			this.panel_MultiDisplayWizard2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel_MultiDisplayWizard2.Location = new System.Drawing.Point(1, 134);
			this.panel_MultiDisplayWizard2.Name = "panel_MultiDisplayWizard2";
			this.panel_MultiDisplayWizard2.Size = new System.Drawing.Size(760, 316);
			this.panel_MultiDisplayWizard2.TabIndex = 0;
			// 
			// panel_intro
			// 
			this.panel_intro.Controls.Add(this.button_Cancel);
			this.panel_intro.Controls.Add(this.label_Instruction);
			this.panel_intro.Controls.Add(this.button_Save);
			this.panel_intro.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel_intro.Location = new System.Drawing.Point(0, 0);
			this.panel_intro.Name = "panel_intro";
			this.panel_intro.Size = new System.Drawing.Size(762, 128);
			this.panel_intro.TabIndex = 1;
			// 
			// button_Cancel
			// 
			this.button_Cancel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Cancel.Location = new System.Drawing.Point(620, 68);
			this.button_Cancel.Name = "button_Cancel";
			this.button_Cancel.Size = new System.Drawing.Size(117, 37);
			this.button_Cancel.TabIndex = 2;
			this.button_Cancel.Text = "&Cancel";
			this.button_Cancel.UseVisualStyleBackColor = true;
			this.button_Cancel.Click += new System.EventHandler(this.button_exit_Click);
			// 
			// label_Instruction
			// 
			this.label_Instruction.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label_Instruction.Location = new System.Drawing.Point(12, 25);
			this.label_Instruction.Name = "label_Instruction";
			this.label_Instruction.Size = new System.Drawing.Size(429, 64);
			this.label_Instruction.TabIndex = 1;
			this.label_Instruction.Text = "For each controller listed below, select the display.\r\nPress the \"Save\" button to store the assignment in the Windows registry.";
			this.label_Instruction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// button_Save
			// 
			this.button_Save.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button_Save.Location = new System.Drawing.Point(620, 25);
			this.button_Save.Name = "button_Save";
			this.button_Save.Size = new System.Drawing.Size(117, 37);
			this.button_Save.TabIndex = 0;
			this.button_Save.Text = "&Save";
			this.button_Save.UseVisualStyleBackColor = true;
			this.button_Save.Click += new System.EventHandler(this.button_saveBindings_Click);
			// 
			// ManualBinding
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(762, 462);
			this.Controls.Add(this.panel_intro);
			this.Controls.Add(this.panel_MultiDisplayWizard2);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManualBinding";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Multi-Display (Manual Setup)";
			this.panel_intro.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		 
        //***********************************
        // Constructors
        //***********************************
		#region Constructor
		public ManualBinding(Point p, String s)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// define where and how the form is to appear
			Location = new Point(p.X + 10, p.Y + 10);
			
			// With a null s, currentControllerKey stays null and build_list highlights no
			// controller label.
			if (s != null)  {
				// get controller key from the string supplied
				currentControllerKey = RalviLix.GetControllerUniqueKey(s);
			}
			
			// Escape is handled here for the form and again on each combo box in build_list, so it
			// also works while a drop-down has focus.
			KeyUp += new KeyEventHandler(process_key);
			
			// Must run after InitializeComponent, because the row widths are taken from
			// panel_MultiDisplayWizard2.Width.
			build_list();
			
		}
		#endregion
        
		//*************************************
		// public methods
		//*************************************
		#region public methods
		public void set_icon(Icon i) {
			Icon = i;
		}
		#endregion
		
		//*************************************
		// private methods
		//*************************************
		#region private methods
		private void build_list() {
			// Clearing first means a rebuild replaces the old rows instead of stacking new ones
			// under them.
			panel_MultiDisplayWizard2.Controls.Clear();
			
			//
			// find out how many controllers are attached
			//
			MultiDisplaySetup.numControllers = 0;
			System.Collections.Generic.List<String> controllers = new System.Collections.Generic.List<String>();
			foreach (String s in MultiDisplaySetup.getControllerList())
			{
				// Only entries containing both "vid_" and "pid_" (case-sensitive) are kept, and
				// their count sizes the arrays allocated below.
				if (s.Contains("vid_") && s.Contains("pid_")) {
					controllers.Add(s);
					MultiDisplaySetup.numControllers ++;
				}
			}
			
			Font font = new Font("Courier New", 9);
			// One row height, measured text height plus 10, is shared by every label and combo
			// box.
			int height = TextRenderer.MeasureText("AQjly0123456789!£$%^&*()@",
			                                      font).Height + 10;
			
			MultiDisplaySetup.controllerLabel = new Label[MultiDisplaySetup.numControllers];
			MultiDisplaySetup.displayListControl = new ComboBox[MultiDisplaySetup.numControllers];
			
			bool recommended2 = true;
			// The initial true is always overwritten; this result sets whether every row's label
			// and combo box is enabled.
			recommended2 = CommonFunctions.UserHasAdminRights();
			
			int top = 10;
			int hOffset = 24;
			// Rows are 760 - 24 = 736 pixels wide for up to two controllers, or 760 - 36 = 724 for
			// three or more.
			if (MultiDisplaySetup.numControllers > 2) {
				hOffset += 12;
			}
		    	
			for (int i = 0; i < MultiDisplaySetup.numControllers; i ++)
			{
				// -1 leaves the combo box unselected when no stored display matches.
				int index = -1;
				
				String display = null;
				
				String controllerKey = RalviLix.GetControllerUniqueKey(controllers[i]);
				if (controllerKey != null) {
					display = RalviLix.GetDisplayByController(controllerKey);
				}
				
				MultiDisplaySetup.controllerLabel[i] = new Label();
				MultiDisplaySetup.controllerLabel[i].AutoSize = false;
				MultiDisplaySetup.controllerLabel[i].BorderStyle = BorderStyle.FixedSingle;
				MultiDisplaySetup.controllerLabel[i].Enabled = recommended2;
				MultiDisplaySetup.controllerLabel[i].Font = font;
				MultiDisplaySetup.controllerLabel[i].UseMnemonic = false;
				MultiDisplaySetup.controllerLabel[i].Text = controllers[i];
				MultiDisplaySetup.controllerLabel[i].TextAlign = ContentAlignment.MiddleLeft;
				MultiDisplaySetup.controllerLabel[i].Size = new Size(panel_MultiDisplayWizard2.Width - hOffset, height);
				MultiDisplaySetup.controllerLabel[i].Location = new Point(12, top);
				// Each controller takes a label row, 5 pixels of space, its combo box and a
				// 40-pixel gap before the next label.
				top += MultiDisplaySetup.controllerLabel[i].Height + 5;
				
				// Marks the controller whose key was passed to the constructor, matched by
				// substring against the label text.
				if (currentControllerKey != null && MultiDisplaySetup.controllerLabel[i].Text.Contains(currentControllerKey)) {
					MultiDisplaySetup.controllerLabel[i].BackColor = SystemColors.Highlight;
					MultiDisplaySetup.controllerLabel[i].ForeColor = SystemColors.HighlightText;
				}
				
				panel_MultiDisplayWizard2.Controls.Add(MultiDisplaySetup.controllerLabel[i]);
			    
				MultiDisplaySetup.displayListControl[i] = new ComboBox();
				MultiDisplaySetup.displayListControl[i].DropDownStyle = ComboBoxStyle.DropDownList;
				MultiDisplaySetup.displayListControl[i].Items.Clear();
				MultiDisplaySetup.displayListControl[i].Enabled = recommended2;
				MultiDisplaySetup.displayListControl[i].Font = font;
				MultiDisplaySetup.displayListControl[i].Size = new Size(panel_MultiDisplayWizard2.Width - hOffset, height);
				MultiDisplaySetup.displayListControl[i].Location = new Point(12, top);
                MultiDisplaySetup.displayListControl[i].KeyUp += new KeyEventHandler(process_key);
				top += MultiDisplaySetup.displayListControl[i].Size.Height + 40;
				
				// add the first (empty) option
				MultiDisplaySetup.displayListControl[i].Items.Add("");
				
				// list the displays available
				for (int j = 0; j < MultiDisplaySetup.displayList.Count; j ++)
				{
					// get the display details
					String s = MultiDisplaySetup.displayList[j].ToString();
					
					String devName = DisplayDevices.GetDeviceNameFromDisplayDeviceStr(s);
					
					String devStr = "";
					Screen scr = DisplayDevices.GetScreenByDeviceName(devName);
					if (scr != null) {
						devStr = " (" + scr.Bounds.Width.ToString() + "x" + scr.Bounds.Height.ToString() + ") ";
					}
					
					// Item text is the optional " (WxH) " resolution followed by the display
					// string from its first double backslash onward.
					String s1 = s.Substring(s.IndexOf("\\\\"));
					MultiDisplaySetup.displayListControl[i].Items.Add(devStr + s1);
					if (display != null && s.Contains(display)) {
						// Offset by one because item 0 is the blank entry; if several displays
						// match, the last one wins.
						index = j + 1;
					}
				}
				panel_MultiDisplayWizard2.Controls.Add(MultiDisplaySetup.displayListControl[i]);
				
				if (index >= 0) {
					// highlight the current device if there is one
					MultiDisplaySetup.displayListControl[i].SelectedIndex = index;
				}
			}
		}
		
		void button_saveBindings_Click(object sender, EventArgs e)
		{
			if (disableButtons == true) {
				return;
			}
			
			bool bSelectionFound = false;
			
			for (int i = 0; i < MultiDisplaySetup.displayListControl.Length; i ++)
			{
				// The blank item at index 0 also counts as a selection, so only combo boxes never
				// selected fail this test.
				if (MultiDisplaySetup.displayListControl[i].SelectedIndex != -1) {
					bSelectionFound = true;
					break;
				}
			}
			
			// With no controllers at all the loop never runs and this message is shown.
			if (bSelectionFound == false) {
				MessageBox.Show("Invalid selection. Press \"Cancel\" to close without making changes.");
			}
			else {
				if (MessageBox.Show("Press \"OK\" to modify the registry settings at\nHKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Wisp\\Pen\\\n\nAlso, the calibration data for the controllers will be reset", "Touchscreen Assignment", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
				{
					// Set before any registry write, so callers see a change even if a later step
					// fails.
					bindingHasChanged = true;
					// remove all reference in the windows registry to controllers
					RalviLix.RemoveWindowsTouchControllerDisplayBindings();
					
					for (int i = 0; i < MultiDisplaySetup.numControllers; i ++)
					{
						// The controller's serial-mode device path, taken from its label text, is
						// prefixed with "20-" to form the binding key.
						String serialString = CommsUtils.getDevicePathFromDeviceDetails((int)VID_PIDMode.mode_serial, MultiDisplaySetup.controllerLabel[i].Text);
						
						String deviceKey = "20-";
						deviceKey += serialString;
						
						// get the deviceID of the selected display
						String deviceID = DisplayDevices.GetDeviceIDFromDeviceStr(MultiDisplaySetup.displayListControl[i].Text);
						// A binding is written only when the selected text yields a non-empty
						// device ID.
						if (deviceID.Length > 0) {
							// save the controller to display binding
							RalviLix.SetDisplayForController(deviceKey, deviceID);
						}
					}
					
					RalviLix.RemoveWindowsTouchCalibrationData();
					this.Enabled = false;
					// Sleeps on the UI thread with the form disabled for one second before the
					// bindings are reloaded from the registry.
					Thread.Sleep(1000);
					this.Enabled = true;
					RalviLix.UpdateControllerDisplayBindingFromRegistry();
					Close();
				}
			}
		}
		
		/// <summary>
		/// Shared by the form and every combo box, so Escape closes from either.
		/// </summary>
		private void process_key(Object o, KeyEventArgs kea)
		{
			if(kea.KeyCode == Keys.Escape)
			{
				Close();
			}
		}
		
		void button_exit_Click(object sender, EventArgs e)
		{
			Close();
		}
		
		/// <summary>
		/// Afterwards Save returns at once while Cancel and Escape still close the form.
		/// </summary>
		public void Disable() {
			disableButtons = true;
		}
		#endregion
		
		//***********************************
		// Member Variables
		//***********************************
		#region Member Variables
		private bool disableButtons = false;
		/// <summary>
		/// Read by callers after the form closes to learn whether Save was confirmed.
		/// </summary>
		public bool bindingHasChanged = false;
		
		private String currentControllerKey = null;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		
		/// <summary>
		/// Holds the generated label and combo box rows and scrolls when they overflow its height.
		/// </summary>
		private Panel panel_MultiDisplayWizard2;
		private Panel panel_intro;
		private Label label_Instruction;
		private Button button_Save;
		private Button button_Cancel;
		#endregion
	}
}
