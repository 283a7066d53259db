using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Windows7.Multitouch;
using Windows7.Multitouch.WinForms;

using MTScratchPad;

namespace TouchTest.Scripts.MainForm.Presenter
{
	public class MainFormPresenter
	{
		//-------------------------------
		//-- These are the variables ----
		//-------------------------------
		readonly I_MainFormView view;
		//
		//-----------------------------------
		// Admin related variables etc ------
		//-----------------------------------
		static string logFileName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "TouchTestLog.csv";
		static StringBuilder log = new StringBuilder();
		static object sbLock = new object();
		//
		//-------------------------------
		// Customisation Handling ------
		//-------------------------------
		private enum Customization { BRATETOR = 1, EDGE_X_ZXY200 = 2, FULL_SCREEN = 3 };
		//-- Static configuration --
		const Customization thisCustomization = Customization.BRATETOR;
		//
		//-------------------------------
		// Admin related ---------------
		//-------------------------------
		// Singular strokes by which the user has touched upon in the app are referenced using a dictionary and a list
		static readonly GenerateColor formColor = new GenerateColor();
		static readonly GenerateColor touchColor = new GenerateColor();
		static readonly Dictionary<int, Stroke> activeStrokes = new Dictionary<int, Stroke>();
		static readonly List<Stroke> finishedStrokes = new List<Stroke>();

		//-------------------------------
		// Colours used in this project
		//-------------------------------
		public static Color BGColour = Color.DodgerBlue; // Light Blue, opaque, Background colour
		public static Color PrimaryColour = Color.White; // Used for text highlights
		public static Color label1_BackColour = BGColour;
		public static Color label1_ForeColour = Color.White;

		//-------------------------------
		// Fetch Hardware related
		//-------------------------------
		private readonly Windows7.Multitouch.TouchHandler touchHandler;
		//
		//--- App Config settings
		public Bratetor.IniFile iniFile;
		//
		//-------------------------------
		// Object Declarations
		//-------------------------------

		// Timers
		static Timer clearScreenTimer;
		static Timer exitTimer;

		static Graphics graphics = null;

		//-------------------------------
		// Arguments Container adjustment
		//-------------------------------
		static List<string> commandLineArguments;

		//--- Hints
		public static bool hintRequest = false;

		// Full Screen related
		static private bool g_FullScreen = false;
		static private string g_BkImage = "";
		static private bool g_UseFixedColourSequence = false;
		static private readonly Color[] g_FixedColours = new Color[]{
			Color.Black, Color.Black, Color.Red, Color.DarkOrange, Color.Yellow,
			Color.LawnGreen, Color.Green, Color.CornflowerBlue, Color.Blue, Color.Purple
		};

		//-------------------------------
		// Exit distance handling
		//-------------------------------
		const byte EXIT_DISTANCE = 25; // 5^2 == 25, so don't bother working out the root of it

		//-------------------------------
		// Touch tracking
		//-------------------------------
		int lastTouchId;
		Boolean bShowTotalTouches = false;
		UInt64 ui64TotalNumTouches = 0;
		Point heldPoint = new Point(0, 0);

		static SolidBrush drawBrush = new SolidBrush(Color.FromArgb(140, 255, 255, 255));
		static Font drawFont = new Font("Courier", 16);

		//-------------------------------
		// Timer related
		//-------------------------------
		int lastStrokeCount = 21;
		int iniClearScreenTimer = 0;

		// Touch and hold the screen anywhere to exit the application.
		// A configuration option can disable this.
		Boolean bTouchToClose = true;



		// Text on the form ...
		string[] centreText_strings = new string[3];

		Point[] centreText_points = new Point[3];
		//
		//--- Settings from the config file...
		string strokeColour = "";
		//
		// Constructors
		public MainFormPresenter(I_MainFormView _view)
		{
			view = _view;
			view.Presenter = this;
			touchHandler = Windows7.Multitouch.WinForms.Factory.CreateHandler<TouchHandler>(this.view.MainForm);

			InitialiseGUI(Program.argumentsContainer);
		}
		//
		private void InitialiseWindowsTouchSupport()
		{
		}

		/// <summary>
		/// Handles the settings for the strokes: line width, colour, smoothing and maximum number of points,
		/// as read from the ini file.
		/// </summary>
		private void InitialiseStrokeSettings(Bratetor.IniFile iniFile)
		{
			int sw = 1; // Set the default stroke width
			if (this.view.MainForm.Width > 2000 || this.view.MainForm.Height > 2000)
			{ // On a high resolution screen (not standard windows 7 resolution)
				sw = 2;
			}

			this.strokeColour = iniFile.getString("StrokeColour");

			int sw_tmp = iniFile.getInt("StrokeWidth");
			if (sw_tmp > 0)
			{
				if (sw_tmp > 20)
				{ // Sets a maximum stroke width permitted
					sw_tmp = 20;
				}
				sw = sw_tmp;
			}

			int iMaxStrokeLength = iniFile.getInt("MaxLength");
			if (iMaxStrokeLength > 0)
			{
				Stroke.SetMaxPoints(iMaxStrokeLength);
			}

			if (iniFile.getInt("SmoothLines") > 0)
			{
				Stroke.SetLineSmooth(true);
			}
			// Set the line width on a per stroke basis here...
			Stroke.SetLineWidth(sw);
		}

		private void InitialiseWindowSettings(Bratetor.IniFile iniFile)
		{
			// Window settings
			int fullScreen = iniFile.getInt("FullScreen");
			if (fullScreen == 0)
			{
				g_FullScreen = false;
			}
			else if (fullScreen == 1)
			{
				g_FullScreen = true;
			}

			if (g_FullScreen)
			{
				this.view.MainForm.ControlBox = false;
				this.view.MainForm.FormBorderStyle = FormBorderStyle.None;
			}

			string bkcolor = iniFile.getString("BackColour");
			if (bkcolor != "")
			{
				this.view.MainForm.BackColor = Color.FromName(bkcolor);
			}

			g_BkImage = iniFile.getString("BackImage");
			if (g_BkImage != "")
			{
				try
				{
					Image img = new Bitmap(g_BkImage);
					this.view.MainForm.BackgroundImage = img;
				}
				catch (Exception ee)
				{
					System.Windows.Forms.MessageBox.Show("Set background image problem:\n" + ee.ToString());
					Application.Exit();
				}
			}
			this.iniClearScreenTimer = iniFile.getInt("ClearScreenTimer");
			if (this.iniClearScreenTimer > 0)
			{
				clearScreenTimer.Interval = 1000 * this.iniClearScreenTimer;
			}

			if (iniFile.getInt("ShowTotalTouches") > 0)
			{
				this.bShowTotalTouches = true;
			}

			if (iniFile.getInt("FixedColours") > 0)
			{
				g_UseFixedColourSequence = true;
			}
		}

		private void LoadSettingsFile()
		{
			this.iniFile = new Bratetor.IniFile();
			if (iniFile.fileExists())
			{
				iniFile.loadFile();
			}
		}

		// Initialisation as required
		public void InitialiseGUI(List<string> newCommandLineArguments)
		{
			// Clear out the old log file from the previous run
			if (System.IO.File.Exists(logFileName))
			{
				File.Delete(logFileName);
			}
			/*** Touch Handler ***/
			touchHandler.TouchDown += OnTouchDownHandler;
			touchHandler.TouchMove += OnTouchMoveHandler;
			touchHandler.TouchUp += OnTouchUpHandler;

			/*** Timer ***/
			clearScreenTimer = new Timer();
			clearScreenTimer.Interval = 3000;
			clearScreenTimer.Tick += new EventHandler(clearScreenTimer_Tick);
			clearScreenTimer.Enabled = false;
			exitTimer = new Timer();
			exitTimer.Interval = 3000;
			exitTimer.Tick += new EventHandler(exitTimer_Tick);
			exitTimer.Enabled = false;

			graphics = this.view.MainForm.CreateGraphics();
			graphics.SmoothingMode = SmoothingMode.AntiAlias;

			commandLineArguments = newCommandLineArguments;
		}

		//
		/// <summary>
		/// Evnet Handler which triggers when the Main Form is being loaded.
		/// Loads the settings, sets up the form text and runs the settings command.
		/// </summary>
		/// <param name="sender">Sender of the event</param>
		/// <param name="e">Event Argument</param>
		public void OnLoadForm(Object sender, EventArgs e) 
		{
			int os_ver = Environment.OSVersion.Version.Major;

			if (os_ver <= 5)
			{ // For Windows 7 we need to see minimum of 6.0.7600. see http://msdn.microsoft.com/en-us/library/windows/desktop/ms724834%28v=vs.85%29.aspx
				System.Windows.Forms.MessageBox.Show("This application is not compatible with Windows XP or earlier releases [" + os_ver + "]", "ERROR", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
				Application.Exit();
			}

			InitialiseWindowsTouchSupport();
			// Append the version to the form text.
			this.view.MainForm.Text += " - v" + BuildData.versionString;
			this.view.MainForm.BackColor = BGColour;
			this.view.MainForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;

			LoadSettingsFile();

			InitialiseStrokeSettings(iniFile);

			InitialiseWindowSettings(iniFile);


			this.centreText_strings[0] = "Press 'ESC' or touch and hold to exit";
			this.centreText_strings[1] = "F11 - Toggle Full-Screen";
			this.centreText_strings[2] = "Active Touches: " + "0";

			if (this.bShowTotalTouches == true)
			{
				this.centreText_strings[2] += ", TotalTouches: " + "0";
			}

			if (iniFile.getInt("disableTouchToClose") == 1)
			{
				this.bTouchToClose = false;
				this.centreText_strings[0] = "Press 'ESC' to exit";
			}


			//-------------------------
			// Process the command line ...
			//-------------------------
			CommsDetails commsDetails = new CommsDetails();

			// Creation of commandHandler and in return the creation of the comms link 
			commsDetails.Command = "SETTINGS";
			commsDetails.CommType = CommType.USB;
			GUI_CommandHandler commandHandler = new GUI_CommandHandler(commsDetails);

			if (commandHandler.isCommandValid(commsDetails.Command, Program.argumentsContainer))
			{
				// Execute the command
				commandHandler.ExecuteCommands(commsDetails);
			}

			// Force the maximum window size to be what we actually use. (re-draw the form to work to the full's length)
			OnResizeEnd();
		}

		//
		/// <summary>
		/// Event Handler for keyup Events
		/// 
		/// Defines the behaviours of certain key press events on the main form.
		/// </summary>
		/// <param name="sender">Object which triggered the handling of this event</param>
		/// <param name="e">Event Argument produced by sender</param>
		public void OnKeyUp(object sender, KeyEventArgs e)
		{
			// Exit on ESC, also available when the touch to exit function is turned off.
			if (e.KeyCode == Keys.Escape)
			{
				this.view.MainForm.Close();
			}
			// Full Screen shortcut
			if (e.KeyCode == Keys.F11)
			{
				g_FullScreen = !g_FullScreen;
				this.vToggleFullScreen();
			}

			if (e.KeyCode == Keys.B)
			{	// Gets a random colour assigned to the Background colour of this app
				this.view.MainForm.BackColor = formColor.GetColor(false, this.view.MainForm.BackColor);
			}

			if (e.KeyCode == Keys.C)
			{
				// Clears all of the strokes made within a single active session 
				activeStrokes.Clear();
				finishedStrokes.Clear();
				this.ui64TotalNumTouches = 0;
				this.vUpdateTouchCountString();
				tsLog("MainForm_KeyUp.Invalidate()");
				this.view.MainForm.Invalidate();
			}

			if (e.KeyCode == Keys.S)
			{ // Picks a new random stroke colour, when a fixed stroke colour has been configured.
				if (this.strokeColour != "")
				{
					this.strokeColour = (formColor.GetColor(false, Color.FromName(this.strokeColour))).ToString().Replace("Color [","").Replace("]","");
				}
			}
		}

		//
		/// <summary>
		/// OnPaint event handling
		/// </summary>
		/// <param name="sender">object which triggered this event</param>
		/// <param name="e">Event argument to pass into the sender object</param>
		public void OnPaint(object sender, PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

			DrawStrokes(e.Graphics, finishedStrokes);
			DrawStrokes(e.Graphics, activeStrokes.Values.ToList());
			// draw main form text 
			for (int i = 0; i < this.centreText_strings.Length; i++)
			{
				e.Graphics.DrawString(this.centreText_strings[i], drawFont, drawBrush, this.centreText_points[i]);
			}
		}

		//
		/// <summary>
		/// Event handler for resizing the main form.
		/// 
		/// Picks a text brush that contrasts with the back colour, centres the form text and redraws the form.
		/// </summary>
		public void OnResizeEnd()
		{
			drawBrush.Dispose();
			drawBrush = new SolidBrush(Color.FromArgb(140, 255, 255, 255));
			if (this.view.MainForm.BackColor.GetBrightness() >= 0.5)
			{
				drawBrush.Dispose();
				drawBrush = new SolidBrush(Color.FromArgb(140, 0, 0, 0));
			}

			Point c = new Point(this.view.MainForm.ClientSize.Width / 2, this.view.MainForm.ClientSize.Height / 2);
			for (int i = 0; i < this.centreText_strings.Length; i++)
			{
				string s = this.centreText_strings[i];
				if (s != null)
				{
					SizeF sf = graphics.MeasureString(s, drawFont, 400);
					Point offset = c;
					offset.Offset(-(int)(sf.Width / 2), i * drawFont.Height);
					this.centreText_points[i] = offset;
				}
			}

			tsLog("MainForm_ResizeEnd.Invalidate");
			this.view.MainForm.Invalidate();
		}

		//
		/// <summary>
		/// Event handler for Form is closing.
		/// Flush the logging buffer one final time, as we're going to exit now.
		/// </summary>
		/// <param name="sender">Object invoking this event handler</param>
		/// <param name="e">Form Close event arguments as generated by the sender</param>
		public void OnCloseForm(Object sender, FormClosingEventArgs e)
		{
			tsLog("MainForm_FormClosing");
			flushLog();
		}


		//
		/// <summary>
		/// Logging hook for a line of the log; no logging takes place in this build.
		/// </summary>
		/// <param name="s"></param>
		private void tsLog(string s)
		{
		}

		//
		/// <summary>
		/// Logging hook for writing the log file; no logging takes place in this build.
		/// </summary>
		private void flushLog()
		{
		}

		//
		//
		/// <summary>
		/// TouchDownHandler is used to process relative touches in real context to the application, and only context sensitive
		/// to the main form which this application is using.
		/// </summary>
		/// <param name="sender">Sender object which relays the event</param>
		/// <param name="e">Touch Event Arguments</param>
		private void OnTouchDownHandler(object sender, TouchEventArgs e)
		{
    		this.lastTouchId = e.Id;

			Stroke stroke;
			if (activeStrokes.TryGetValue(e.Id, out stroke))
			{
				FinishStroke(stroke);
				return;
			}
			else
			{
				stroke = new Stroke();
				stroke.Id = e.Id;
				activeStrokes[stroke.Id] = stroke;

				if (g_UseFixedColourSequence)
				{
					stroke.Color = g_FixedColours[activeStrokes.Count % 10];
				}
				else if (this.strokeColour == "")
				{
					stroke.Color = touchColor.GetColor(e.IsPrimaryContact, this.view.MainForm.BackColor);
				}
				else
				{
					stroke.Color = Color.FromName(this.strokeColour);
				}
			}
			ui64TotalNumTouches++;
			vUpdateTouchData();
			this.view.MainForm.Invalidate();
		}
		//
		//
		/// <summary>
		/// The touch up handler
		/// </summary>
		/// <param name="sender">sender object</param>
		/// <param name="e">touch event args</param>
		private void OnTouchUpHandler(object sender, TouchEventArgs e)
		{
			Stroke stroke;
			if (activeStrokes.TryGetValue(e.Id, out stroke))
			{
				FinishStroke(stroke);
			}
			vUpdateTouchData();
			this.view.MainForm.Invalidate();
		}

		//
		//
		private void OnTouchMoveHandler(object sender, TouchEventArgs e)
		{
			Stroke stroke;
			if (activeStrokes.TryGetValue(e.Id, out stroke))
			{
				stroke.Add(e.Location);

				this.view.MainForm.Invalidate();
			}
			vUpdateTouchData();
		}

		// Logic to determine whether the touch point is either moving or static
		private bool touchPointIsMoving(Point newPoint)
		{
			Boolean bTouchIsMoving = true; // Assume the touch is moving for the time being

			//Pythagorus (without the square root) ... 
			// a*a +b*b = c*c        ... where:
			// a = (heldPoint.X - newPoint.X);
			// b = (heldPoint.Y - newPoint.Y);
			// c is the maximum distance that the touch may drift before the application decides the touch was moving.
			float x = heldPoint.X - newPoint.X;
			x *= x;
			float y = heldPoint.Y - newPoint.Y;
			y *= y;

			if ((x+y) > EXIT_DISTANCE)
			{
				this.heldPoint.X = newPoint.X;
				this.heldPoint.Y = newPoint.Y;
				bTouchIsMoving = true;
			}
			else
			{
				bTouchIsMoving = false;
			}
			return (bTouchIsMoving);
		}
		//
		private void vUpdateTouchCountString()
		{
			this.centreText_strings[2] = "Active Touches: " + activeStrokes.Count.ToString();
			if (this.bShowTotalTouches == true)
			{
				this.centreText_strings[2] += ", TotalTouches: " + this.ui64TotalNumTouches.ToString();
			}
		}
		private void vUpdateTouchData()
		{
			int currStrokeCount = activeStrokes.Count;
			if (lastStrokeCount != currStrokeCount)
			{ // update the string count of touches, provided it is different to the last value printed
				this.vUpdateTouchCountString();

				lastStrokeCount = currStrokeCount;
			}

			if (currStrokeCount == 0 || this.bTouchToClose == false)
			{
				// ClearScreenTimer only kicks in again after all touches have been removed
				// If timer was designated for no-use, this will not take place
				if (this.iniClearScreenTimer > 0)
				{
					clearScreenTimer.Enabled = (currStrokeCount == 0);
				}
				// Exit timer making sure if all touches have been removed
				exitTimer.Enabled = false;
				return;
			}
			else if (currStrokeCount == 1)
			{
				clearScreenTimer.Enabled = false;
				Stroke s;
				if (activeStrokes.TryGetValue(lastTouchId, out s))
				{
					if (touchPointIsMoving(s.GetLastPoint()) == true)
					{
						// The point is moving, so must disable exitTimer
						exitTimer.Enabled = false;
					}
					else
					{
						exitTimer.Enabled = true;
					}
				}
				else
				{
					exitTimer.Enabled = false;
				}
			}
			else
			{
				// There are potentially multiple touches.  Proceed with clearing the timer and exit timer
				clearScreenTimer.Enabled = false;
				exitTimer.Enabled = false;
			}
		}
		//
		private void clearScreenTimer_Tick(Object sender, EventArgs e)
		{
			activeStrokes.Clear();
			finishedStrokes.Clear();
			tsLog("clearScreenTimer_Tick.Invalidate()");
			this.view.MainForm.Invalidate();
			clearScreenTimer.Enabled = false;
		}

		//
		private void exitTimer_Tick(Object sender, EventArgs e)
		{
			tsLog("exitTimer_Tick");
			this.view.MainForm.Close();
		}

		//
		//
		private void DrawStrokes(Graphics graphics, IEnumerable<Stroke> strokes)
		{
			foreach (Stroke stroke in strokes)
			{
				stroke.Draw(graphics);
			}

		}

		//
		//
		private void FinishStroke(Stroke stroke)
		{
			stroke.Seal();
			finishedStrokes.Add(stroke);
			activeStrokes.Remove(stroke.Id);
		}

		//
		/// <summary>
		/// Defines window style settings according to the class-wide bool g_FullScreen
		/// </summary>
		private void vToggleFullScreen()
		{
			if (g_FullScreen == true)
			{
				this.view.MainForm.ControlBox = false;
				this.view.MainForm.WindowState = FormWindowState.Maximized;
				this.view.MainForm.FormBorderStyle = FormBorderStyle.None;

			}
			else 
			{
				// Roll back to Default style always
				this.view.MainForm.ControlBox = true;
				this.view.MainForm.FormBorderStyle = FormBorderStyle.Sizable;

			}
		}
	}
}
