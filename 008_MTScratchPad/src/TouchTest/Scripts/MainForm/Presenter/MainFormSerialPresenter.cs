using MTScratchPad;
using Bratetor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace TouchTest.Scripts.MainForm.Presenter
{
    public class MainFormSerialPresenter
    {
        readonly I_MainFormSerialView view;

        public static Thread ClearThread;

        // used for logging
        static string logFileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + "TouchTestLog.csv";
        static StringBuilder log = new StringBuilder();
        static object sbLock = new object();
        
        enum Customization
        {
            BRATETOR = 1,
            EDGE_X_ZXY200,
            FULL_SCREEN,
        };
        private const Customization thisCustomization = Customization.BRATETOR;

        static readonly GenerateColor formColor = new GenerateColor(),
            touchColor = new GenerateColor();
        static readonly Dictionary<int, Stroke> activeStrokes = new Dictionary<int, Stroke>();
        static readonly List<Stroke> finishedStrokes = new List<Stroke>();

        public static Color BGColour = Color.DodgerBlue;
        public static Color PrimaryColour = Color.White;

        public static Color label1_BackColour = BGColour;
        public static Color label1_ForeColour = Color.White;
        public IniFile iniFile;

        Timer updateUITimer;
        Timer exitTimer;
        
        static Graphics graphics = null;

        Point heldPoint = new Point(0, 0);
        static List<string> commandLineArguments;
        
        public static bool hintRequest = false;
        // INI-DEPENDT GLOBAL VARIABLES
        static bool g_FullScreen = false;
        static string g_BkImage = "";
        static bool g_UseFixedColourSequence = false;
        static readonly Color[] g_FixedColours = {Color.Black,Color.Black, Color.Red, Color.DarkOrange, Color.Yellow,
                                  Color.LawnGreen, Color.Green, Color.CornflowerBlue, Color.Blue, Color.Purple };
        const byte EXIT_DISTANCE = 25;
        int lastTouchId;

        int lastStrokeCount = 21;

        static bool bShowTotalTouches = false;
        static ulong ui64TotalNumTouches = 0;
        bool bTouchToClose = true;

        static string[] centreText_strings = new string[3];
        Point[] centreText_points = new Point[3];
        string strokeColour = "";
        static SolidBrush drawBrush = new SolidBrush(Color.FromArgb(140, 255, 255, 255));
        static Font drawFont = new Font("Courier", 16.0f);

        public static float timer = 0.0f;
        public static float timeout = 300.0f; // seconds

        int iniClearScreenTimer;

        static volatile bool clearRequested = false;

        public MainFormSerialPresenter(I_MainFormSerialView _view)
        {
            this.view = _view;
            this.view.Presenter = this;
            InitialiseGUI(MTScratchPad.Program.argumentsContainer);
        }

        private void InitialiseStrokeSettings(IniFile iniFile)
        {
            int strokeWidth = 1;         // Set initial width
            if (view.MainForm.Width > 2000 || view.MainForm.Height > 2000)
            {
                strokeWidth = 2;         // High resolution screen
            }

            // Read in stroke colour
            strokeColour = iniFile.getString("StrokeColour");

            // Read in stroke width
            int width = iniFile.getInt("StrokeWidth");

            // If width isn't 0 (representing that it wasn't there)
            if (width > 0)
            {
                // Max width is 20
                if (width > 20) width = 20;

                // Set stroke width
                strokeWidth = width;
            }

            // Read in maximum length of strokes
            int maxLength = iniFile.getInt("MaxLength");

            // If the length is greater to 0 (representing it isn't there) 
            if (maxLength > 0)
            {
                // Set the max length
                Stroke.SetMaxPoints(maxLength);
            }

            // Read in if we are configured to smoothe the strokes
            int smoothLines = iniFile.getInt("SmoothLines");

            // If we are configured to smooth the strokes
            if (smoothLines > 0)
            {
                Stroke.SetLineSmooth(true);
            }

            // Set the line width
            Stroke.SetLineWidth(strokeWidth);
        }

        private void InitialiseWindowSettings(IniFile iniFile)
        {
            // Read in our global fullscreen configuration
            int iFullScreen = iniFile.getInt("FullScreen");

            // If the user set it to false in the INI
            if (iFullScreen == 0)
            {
                g_FullScreen = false;
            }
            // If the user set it to true
            else if (iFullScreen == 1)
            {
                g_FullScreen = true;
            }

            // If we are full screen
            if (g_FullScreen == true)
            {
                // Hide the control box (this changes when pressing F11)
                view.MainForm.ControlBox = false;

                // Hide the border style (this changes when pressing F11)
                view.MainForm.FormBorderStyle = FormBorderStyle.None;
            }

            // Read in the background colour of the form
            string sBackColour = iniFile.getString("BackColour");

            // If the user has set one
            if (sBackColour != "")
            {
                // Set the background colours
                view.MainForm.BackColor = Color.FromName(sBackColour);
            }

            // Read in the path of the background image
            g_BkImage = iniFile.getString("BackImage");

            // If the user has set one
            if (g_BkImage != "")
            {
                // Change the background image
                // We don't need to do this to open it directly, but it is possible
                // That the user could press F11 from being Full Screen and then it
                // wouldn't reload the background image.

                try
                {
                    // Create a new image from the user path
                    Image i = new Bitmap(g_BkImage);

                    // Set the image to the URL
                    view.MainForm.BackgroundImage = i;
                }
                catch (Exception ex)
                {
                    // Image is bad, give a message box and exit the application
                    MessageBox.Show("Set background image problem:\n" + ex.ToString());
                    Application.Exit();
                }
            }

            // If the user wants to show total touches
            if (iniFile.getInt("ShowTotalTouches") > 0)
            {
                // We want to show it
                bShowTotalTouches = true;
            }

            // If the user wants to use a fixed colour sequence
            if (iniFile.getInt("FixedColours") > 0)
            {
                // Use the fixed colours
                g_UseFixedColourSequence = true;
            }
        }

        /// <summary>
        /// Loads in the settingsFile that the user can configure
        /// </summary>
        private void LoadSettingsFile()
        {
            // Load in our settings file
            iniFile = new IniFile();

            // If no config file exists and we want a hint.
            if (!iniFile.fileExists() && hintRequest)
            {
                iniFile.writeDefaults();
            }

            // Load the ini file
            iniFile.loadFile();
        }

        public void InitialiseGUI(List<string> newCommandLineArguments)
        {
            if (File.Exists(logFileName))
            {
                File.Delete(logFileName);
            }

            updateUITimer = new Timer();
            updateUITimer.Interval = 10;    // Check every 10ms
            updateUITimer.Tick += new EventHandler(UpdateUITimer_Tick);
            updateUITimer.Enabled = true;   // Enable  the timer at start

            exitTimer = new Timer();
            exitTimer.Interval = 3000;    // Check every 3000ms
            exitTimer.Tick += new EventHandler(exitTimer_Tick);
            exitTimer.Enabled = false;

            graphics = view.MainForm.CreateGraphics();
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            commandLineArguments = newCommandLineArguments;
        }

        public void OnShowForm(object senser, EventArgs e)
        {
            // Create the port with our defaults
            if (CommsWorker.Connect())
            {
                if (CommsWorker.eCommsType == CommsWorker.CommsType.SERIAL)
                {
                    CommsWorker.vSetConfigParam(CommsProtocol.ConfigParam.TOUCH_DATA_INTERVAL_TIMER_MS, 30);
                }
            }
            else
            {
                MessageBox.Show("Unable to connect to touch controller", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Application.Exit();
            }
        }

        public void OnLoadForm(object sender, EventArgs e)
        {
            view.MainForm.Text += " - v" + BuildData.versionString;

            // Set our default background colour
            view.MainForm.BackColor = BGColour;

            // Start maximized
            view.MainForm.WindowState = FormWindowState.Maximized;

            // Load our settings file into the form
            LoadSettingsFile();

            // Read in all of our config settings
            InitialiseStrokeSettings(iniFile);
            InitialiseWindowSettings(iniFile);

            // Write in our default title text
            centreText_strings[0] = "Press 'ESC' or touch and hold to exit";
            centreText_strings[1] = "F11 - Toggle Full-Screen";
            centreText_strings[2] = "Active Touches: 0";
            if (bShowTotalTouches)
            {
                centreText_strings[2] += ", TotalTouches: 0";
            }

            // Read in if we want to disable touch and hold to close
            if (iniFile.getInt("disableTouchToClose") == 1)
            {
                bTouchToClose = false;
                centreText_strings[0] = "Press 'ESC' to exit";
            }

            // Check for settings command
            CommsDetails detailContainer = new CommsDetails();
            detailContainer.CommType = CommType.Serial;
            detailContainer.Command = "SETTINGS";
            GUI_CommandHandler commandHandler = new GUI_CommandHandler(detailContainer);

            // If SETTINGS command is there
            if (commandHandler.isCommandValid(detailContainer.Command, Program.argumentsContainer))
            {
                // Execute the SETTINGS command (which changes the INI values)
                commandHandler.ExecuteCommands(detailContainer);
            }

            ClearThread = new Thread(OnClearScreenThread);
            ClearThread.Start();

            // Run our OnResizeEnd function which gets all of the data of our form and sets the starting position of the strings
            OnResizeEnd();
        }

        public void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Check if the user presses ESC
            if (e.KeyCode == Keys.Escape)
            {
                view.MainForm.Close();
            }

            // Check if the user presses F11
            if (e.KeyCode == Keys.F11)
            {
                // Change the form mode between fullscreen or windowed
                g_FullScreen = !g_FullScreen;
                vToggleFullScreen();
            }

            // Check if they push 'b'
            if (e.KeyCode == Keys.B)
            {
                view.MainForm.BackColor = formColor.GetColor(false, view.MainForm.BackColor);
            }

            // Check if they push 'c'
            if (e.KeyCode == Keys.C)
            {
                // Clear the touch lists
                lock (CommsWorker.commsThreadLock)
                {
                    activeStrokes.Clear();
                    finishedStrokes.Clear();

                    ui64TotalNumTouches = 0;
                    vUpdateTouchCountString();
                }

                // Reinvalidate the form, to remove the points
                tsLog("MainForm_KeyUp.Invalidate()");
                view.MainForm.Invalidate();
            }

            // Check if they pushed 's'
            if (e.KeyCode == Keys.S)
            {
                // If we have a stroke colour, forget the user config, randomise it
                if (strokeColour != "")
                {
                    // We use ToString() which makes the name = HTML colour code and then we
                    //  replace all the useless text around it to get a nice hex value
                    strokeColour = formColor.GetColor(false, Color.FromName(strokeColour)).ToString().Replace("Color [", "").Replace("]", "");
                }
            }
        }

        public void OnPaint(object sender, PaintEventArgs e)
        {
            // Set smoothing mode to Anti-Aliasing (results in nicer lines)
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // Draw the strokes (copied under the lock the comms thread changes them under)
            List<Stroke> finished, active;
            lock (CommsWorker.commsThreadLock)
            {
                finished = finishedStrokes.ToList();
                active = activeStrokes.Values.ToList();
            }
            DrawStrokes(e.Graphics, finished);
            DrawStrokes(e.Graphics, active);

            // Run through our centre text container
            for (int i = 0; i < centreText_strings.Length; i++)
            {
                // Draw the string
                e.Graphics.DrawString(centreText_strings[i], drawFont, drawBrush, centreText_points[i]);
            }
        }

        public void OnResizeEnd()
        {
            // Set the default drawing brush colour
            drawBrush.Dispose();
            drawBrush = new SolidBrush(Color.FromArgb(140, 255, 255, 255));

            // If we are using a light form colour
            if (view.MainForm.BackColor.GetBrightness() >= 0.5)
            {
                // Set the drawing brush colour to black
                drawBrush.Dispose();
                drawBrush = new SolidBrush(Color.FromArgb(140, 0, 0, 0));
            }

            // Get the centre of our form
            Point formOrigin = new Point(view.MainForm.ClientSize.Width / 2, view.MainForm.ClientSize.Height / 2);

            // Run every string that is in our array
            for (int i = 0; i < centreText_strings.Length; i++)
            {
                // Get the string at position i
                string str = centreText_strings[i];

                // Make sure the string exists
                if (str != null)
                {
                    // Create our measurement
                    SizeF strSize = graphics.MeasureString(str, drawFont, 400);

                    // Set point equals the form origin
                    Point strPoint = formOrigin;

                    // Offset the point, by minus half the width (so it is placed middle) and by i times height (so it descends downwards)
                    strPoint.Offset(-(int)strSize.Width / 2, i * drawFont.Height);

                    // Store the point in our array
                    centreText_points[i] = strPoint;
                }
            }

            // Send our width and height to CommsWorker, so it can decide if we are in the
            //  bottom right hand corner if the user is merely tapping
            CommsWorker.ClientWidth = view.MainForm.Width;
            CommsWorker.ClientHeight = view.MainForm.Height;

            tsLog("MainForm_ResizeEnd.Invalidate");
            view.MainForm.Invalidate();
        }

        public void OnCloseForm(object sender, FormClosingEventArgs e)
        {
            tsLog("MainForm_FormClosing");
            CommsWorker.Disconnect();
            ClearThread.Abort();
            flushLog();
        }

        private void tsLog(string s)
        {
        }

        private void flushLog()
        {
        }

        #region Stroke Functions

        public void OnTouchPressed(byte touchId)
        {
            // Check if the active strokes already contains the ID
            if (!activeStrokes.ContainsKey(touchId))
            {
                // Add a new stroke to our active strokes list
                Stroke strokeItem = new Stroke();                   // Create a new stroke
                strokeItem.Id = touchId;
                lastTouchId = touchId;

                // Set the finger colour of the active stroke item
                activeStrokes[strokeItem.Id] = strokeItem;          // Add stroke to Dictionarys

                // If we use the fixed colour sequence
                if (g_UseFixedColourSequence == true)
                {
                    strokeItem.Color = g_FixedColours[activeStrokes.Count % 10];
                }
                // If we use a random colour
                else if (strokeColour == "")
                {
                    // If this is our first piont, we want to new primary colour
                    if (activeStrokes.Count == 1)
                    {
                        strokeItem.Color = touchColor.GetColor(true, view.MainForm.BackColor);
                    }
                    // If it isn't out first point, we want to just randomise the colour
                    else
                    {
                        strokeItem.Color = touchColor.GetColor(false, view.MainForm.BackColor);
                    }
                }
                // If we use a stroke colour
                else
                {
                    // Set the stroke colour from our user config
                    strokeItem.Color = Color.FromName(strokeColour);
                }

                ui64TotalNumTouches++;
            }
            else
            {
                lastTouchId = touchId;

                FinishStroke(activeStrokes[touchId]);
                return;
            }

            vUpdateTouchData();

            view.MainForm.Invalidate();
            timer = 0.0f;
        }

        public void OnTouchRemoved(byte touchId)
        {
            // Check if the position exists
            if (activeStrokes.ContainsKey(touchId))
            {
                // Finish our stroke
                FinishStroke(activeStrokes[touchId]);
                timer = 0.0f;
            }

            vUpdateTouchData();
            view.MainForm.Invalidate();
        }

        public void OnTouchUpdated(byte touchId, TouchReport touchDetails)
        {
            // If the position exists
            if (activeStrokes.ContainsKey(touchId))
            {
                Point point = new Point();
                point.X = touchDetails.x;
                point.Y = touchDetails.y;

                // Add the point to our list
                activeStrokes[touchId].Add(point);
                timer = 0.0f;
            }
            vUpdateTouchData();
            view.MainForm.Invalidate();
        }
        #endregion

        bool touchPointIsMoving(Point newPoint)
        {
            long distxSqr = (heldPoint.X - newPoint.X);
            distxSqr *= distxSqr;
            long distySqr = (heldPoint.Y - newPoint.Y);
            distySqr *= distySqr;

            bool touchMoving = true;
            if ((distxSqr + distySqr) > EXIT_DISTANCE)
            {
                heldPoint.X = newPoint.X;
                heldPoint.Y = newPoint.Y;
                touchMoving = true;
            }
            else
            {
                // not enough to exit, keep testing
                touchMoving = false;
            }
            return touchMoving;
        }

        private static void vUpdateTouchCountString()
        {
            centreText_strings[2] = "Active Touches: " + activeStrokes.Count().ToString();
            if (bShowTotalTouches)
            {
                centreText_strings[2] += ", TotalTouches: " + ui64TotalNumTouches.ToString();
            }
        }

        private void vUpdateTouchData()
        {
            int strokeCount = activeStrokes.Count();
            if (false == (lastStrokeCount == strokeCount))
            {
                vUpdateTouchCountString();
                lastStrokeCount = strokeCount;
            }

            if ((0 == strokeCount) || (false == bTouchToClose))
            {
                // no touches, so no exit
                exitTimer.Enabled = false;
                return;
            }
            if (1 == strokeCount)
            {
                Stroke value;
                if (activeStrokes.TryGetValue(lastTouchId, out value))
                {
                    bool b = touchPointIsMoving(value.GetLastPoint());
                    if (b)
                    {
                        exitTimer.Enabled = false;
                        return;
                    }
                    exitTimer.Enabled = true;
                    return;
                }
                exitTimer.Enabled = false;
                return;
            }

            exitTimer.Enabled = false;
        }

        void UpdateUITimer_Tick(object sender, EventArgs e)
        {
            if (clearRequested)
            {
                clearRequested = false;
                // The comms thread changes the stroke lists under this lock
                lock (CommsWorker.commsThreadLock)
                {
                    activeStrokes.Clear();
                    finishedStrokes.Clear();
                    vUpdateTouchCountString();
                }
            }
            view.MainForm.Invalidate();
        }

        void exitTimer_Tick(object sender, EventArgs e)
        {
            tsLog("exitTimer_Tick");
            view.MainForm.Close();
        }
        #region Drawing

        void DrawStrokes(Graphics graphics, List<Stroke> strokes)
        {
            int count = strokes.Count;
            for (int i = 0; i < count; ++i)
            {
                try
                {
                    strokes[i].Draw(graphics);
                }
                catch (Exception)
                {

                }
            }
        }
        #endregion

        void FinishStroke(Stroke stroke)
        {
            stroke.Seal();
            finishedStrokes.Add(stroke);
            activeStrokes.Remove(stroke.Id);
        }

        /// <summary>
        /// Handles changing the mode between fullscreen and windowed
        /// </summary>
        private void vToggleFullScreen()
        {
            // If we are full screen
            if (g_FullScreen == true)
            {
                // Hide the top control area
                view.MainForm.ControlBox = false;

                // Maximize the form
                view.MainForm.WindowState = FormWindowState.Maximized;

                // Remove the border and title bar
                view.MainForm.FormBorderStyle = FormBorderStyle.None;
            }
            else
            {
                // Show the top control box
                view.MainForm.ControlBox = true;

                // Allow the form to be resized
                view.MainForm.FormBorderStyle = FormBorderStyle.Sizable;
            }
        }

        static void OnClearScreenThread()
        {
            while (true)
            {
                timer++;

                if (timer >= timeout)
                {
                    timer = 0.0f;

                    // clear the screen
                    // Ask the UI thread to clear the touch lists
                    clearRequested = true;
                }
                
                // This helps it run at a reasonable CPU load
                System.Threading.Thread.Sleep(1000);
            }
        } // OnClearScreenThread
    }
}
