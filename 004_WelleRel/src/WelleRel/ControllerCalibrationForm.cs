/*
 * Runs a full-screen, four-corner touch calibration against a touch controller and writes the
 * result back to the controller. The constructor turns the caller's margins and controller
 * suggestions into corner positions, then Load saves the current calibration, switches the
 * controller into single-touch silent data mode and starts a 100 ms collection timer. The packet
 * handler decodes each raw packet into a touch flag and coordinates and stores samples under an
 * orientation-adjusted slot, while the collection timer moves through touch and release steps once
 * each has lasted long enough. drawTarget paints the current target, and exitForm puts the
 * controller back and applies one of three exit actions. setScreen must run before Load, because
 * both Load and painting read targetScreen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bratetor.SolriTro;
using System.Drawing.Drawing2D;

namespace WelleRel
{
    public partial class ControllerCalibrationForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Placeholder screen metrics; drawTarget replaces them with the target screen's bounds on
        /// every paint.
        /// </summary>
        private int screen_w = 200;
        private int screen_h = 200;
        private int screen_cx = 100;
        private int screen_cy = 100;
        /// <summary>
        /// Controller shared with the caller; this form subscribes to its packet event for as long
        /// as it is open.
        /// </summary>
        private Bratetor.SolriTro.TouchController touchController;
        /// <summary>
        /// The four margins start as the caller's percentages, and the constructor then replaces
        /// them with derived corner margins.
        /// </summary>
        private int topMargin;
        private int bottomMargin;
        private int leftMargin;
        private int rightMargin; //As a percentage of the screen dimensions.
        /// <summary>
        /// Per-corner offsets read from the controller, in percent of the usable area; 5 is kept
        /// whenever the controller gives none or all eight read back as zero.
        /// </summary>
        private ushort suggestedX1 = 5;
        private ushort suggestedY1 = 5;
        private ushort suggestedX2 = 5;
        private ushort suggestedY2 = 5;
        private ushort suggestedX3 = 5;
        private ushort suggestedY3 = 5;
        private ushort suggestedX4 = 5;
        private ushort suggestedY4 = 5;
        /// <summary>
        /// Each target's distance in percent of the screen from its own edges: X from the left for
        /// 1 and 3 and from the right for 2 and 4, Y from the top for 1 and 2 and from the bottom
        /// for 3 and 4.
        /// </summary>
        private int margin1X;
        private int margin1Y;
        private int margin2X;
        private int margin2Y;
        private int margin3X;
        private int margin3Y;
        private int margin4X;
        private int margin4Y;

        /// <summary>
        /// A release counts only once no touch has been reported for this long.
        /// </summary>
        private readonly int releaseConfirmMs = 150;
        /// <summary>
        /// A touch must be held this long before the step advances; samples gathered meanwhile feed
        /// the average.
        /// </summary>
        private readonly int touchAveragingPeriodMs = 400;
        /// <summary>
        /// Sample lists are trimmed back when they reach this size, so each keeps at most 49 of its
        /// newest points.
        /// </summary>
        private readonly int MaxSampleCount = 50;

        /// <summary>
        /// Mode found in Load and put back in exitForm, so the forced single-touch mode does not
        /// last beyond the form.
        /// </summary>
        Bratetor.SolriTro.TouchController.DeviceMode deviceMode = Bratetor.SolriTro.TouchController.DeviceMode.UNKNOWN;
        private System.Windows.Forms.Screen targetScreen;

        SolidBrush redBrush = new SolidBrush(Color.Red);
        SolidBrush greenBrush = new SolidBrush(Color.Green);

        /// <summary>
        /// Mark the last moment the touch state disagreed: the touch timer is reset while untouched
        /// and the release timer while touched.
        /// </summary>
        DateTime startOfTouchTimer = DateTime.Now;
        DateTime startOfReleaseTimer = DateTime.Now;

        
        /// <summary>
        /// Enter maps to restoring the saved calibration; Escape does nothing further and so keeps
        /// the calibration that Load reset.
        /// </summary>
        enum ExitAction
        {
            DONT_DO_ANYTHING,
            RESTORE_PREVIOUS_CALIBRATION,
            SAVE_NEW_CALIBRATION
        }

        /// <summary>
        /// Odd values ask for a touch and the even value after each asks for its release; the
        /// packet handler relies on this odd/even split.
        /// </summary>
        enum TargetID
        {
            T0_NULL_TARGET,

            T1_TOUCH_TOP_LEFT,
            T2_RELEASE_TOP_LEFT,

            T3_TOUCH_TOP_RIGHT,
            T4_RELEASE_TOP_RIGHT,

            T5_TOUCH_BOTTOM_LEFT,
            T6_RELEASE_BOTTOM_LEFT,

            T7_TOUCH_BOTTOM_RIGHT,
            T8_RELEASE_BOTTOM_RIGHT,

            NUM_TARGETS
        }

        TargetID target;
        /// <summary>
        /// Starts at a value the timer never draws, so the first tick always repaints.
        /// </summary>
        TargetID prevTarget = TargetID.NUM_TARGETS;
        /// <summary>
        /// Slot where samples for the current target go; it may differ from target when the screen
        /// is rotated.
        /// </summary>
        TargetID dataStoreTarget;
        const TargetID firstTarget = TargetID.T1_TOUCH_TOP_LEFT;
        const TargetID lastTarget = TargetID.T8_RELEASE_BOTTOM_RIGHT;
        /// <summary>
        /// Kept across release steps so the square stays on the last touch position, drawn red.
        /// </summary>
        Point calibrationTarget = new Point();

        bool isTouched = false;
        bool prevIsTouched = false;

        UInt16 xPixel = 0;
        UInt16 yPixel = 0;

        /// <summary>
        /// Indexed by TargetID and created on the first touched packet; only the T1, T3, T5 and T7
        /// slots collect points.
        /// </summary>
        List<Point>[] allPoints;

        /// <summary>
        /// True between an accepted touch and its confirmed release.
        /// </summary>
        bool bWaitForRelease = false;
        /// <summary>
        /// Whole seconds counted by the watchdog since its last kick.
        /// </summary>
        private int watchdogTimer;

        //
        // TouchController operations
        //

        public ControllerCalibrationForm(Bratetor.SolriTro.TouchController new_touchController, int new_topMargin, int new_bottomMargin, int new_leftMargin, int new_rightMargin)
        {
            InitializeComponent();

            this.touchController = new_touchController;
            this.topMargin = new_topMargin;
            this.bottomMargin = new_bottomMargin;
            this.leftMargin = new_leftMargin;
            this.rightMargin = new_rightMargin;

            // Statuses 48 to 55 are read only when status 16 reports a value above 48.
            if (this.touchController.GetStatusValue(16).Value > 48)
            {
                suggestedX1 = this.touchController.GetStatusValue(48).Value;
                suggestedY1 = this.touchController.GetStatusValue(49).Value;
                suggestedX2 = this.touchController.GetStatusValue(50).Value;
                suggestedY2 = this.touchController.GetStatusValue(51).Value;
                suggestedX3 = this.touchController.GetStatusValue(52).Value;
                suggestedY3 = this.touchController.GetStatusValue(53).Value;
                suggestedX4 = this.touchController.GetStatusValue(54).Value;
                suggestedY4 = this.touchController.GetStatusValue(55).Value;
            }
            
            if (suggestedX1 == 0 && suggestedY1 == 0 && suggestedX2 == 0 && suggestedY2 == 0 && suggestedX3 == 0 && suggestedY3 == 0 && suggestedX4 == 0 && suggestedY4 == 0)
            {
                //Not enough statuses are available to retrieve the suggested margins.
                suggestedX1 = suggestedY1 = suggestedX2 = suggestedY2 = suggestedX3 = suggestedY3 = suggestedX4 = suggestedY4 = 5;
            }

            //Get the actual screen margins.
            int usable_width_percentage  = 100 - (this.leftMargin + this.rightMargin);
            int usable_height_percentage = 100 - (this.topMargin  + this.bottomMargin);
            // For example left 10 and right 10 give a usable width of 80, so a suggestion of 5
            // yields 10 + 5*80/100 = 14 percent; integer division truncates.
            margin1X = this.leftMargin + (suggestedX1 * usable_width_percentage  / 100);
            margin1Y = this.topMargin  + (suggestedY1 * usable_height_percentage / 100);

            margin2X = this.rightMargin + (suggestedX2 * usable_width_percentage  / 100);
            margin2Y = this.topMargin   + (suggestedY2 * usable_height_percentage / 100);

            margin3X = this.leftMargin   + (suggestedX3 * usable_width_percentage  / 100);
            margin3Y = this.bottomMargin + (suggestedY3 * usable_height_percentage / 100);

            margin4X = this.rightMargin  + (suggestedX4 * usable_width_percentage  / 100);
            margin4Y = this.bottomMargin + (suggestedY4 * usable_height_percentage / 100);

            // From here on the four margins hold derived corner values, which drawTarget uses for
            // its guide lines and exitForm for the saved corners.
            this.leftMargin   = margin1X;
            this.topMargin    = margin2Y;
            this.bottomMargin = margin3Y;
            this.rightMargin  = margin4X;
        }

        /// <summary>
        /// The existing calibration is saved before it is reset, so that exitForm can restore it.
        /// </summary>
        private void ControllerCalibrationForm_Load(object sender, EventArgs e)
        {
            // exitForm removes this handler; an equal delegate is enough to unsubscribe it.
            touchController.rawDataPacketEvent += new Bratetor.SolriTro.TouchController.RawDataPacketEvent(this.delegate_SilentDataMode_TouchPacket);

            touchController.SaveTouchCalibrationData();
            touchController.DisableFlashWrite();
            deviceMode = touchController.GetDeviceMode();
            touchController.SetDeviceMode(Bratetor.SolriTro.TouchController.DeviceMode.SINGLE_TOUCH);
            touchController.ResetTouchCalibration();
            touchController.EnableFlashWrite();
            
            // The packet handler ignores packets unless the controller is in silent touch data
            // mode.
            touchController.SetSilentTouchDataMode(true);
            target = firstTarget;
            // Needs targetScreen, so setScreen must already have run.
            dataStoreTarget = getRotatedStorageTarget(target);

            // The interval is set just after enabling; the 100 ms value is the one used from the
            // first tick onward.
            this.timer_collectData.Enabled = true;
            this.timer_collectData.Interval = 100;//ms

            timer_Watchdog_Kick();
        }

        private void ControllerCalibrationForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    exitForm(ExitAction.RESTORE_PREVIOUS_CALIBRATION);
                    break;

                case Keys.Escape:
                    exitForm(ExitAction.DONT_DO_ANYTHING);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Maps the on-screen corner the user is touching to the slot that stores its samples,
        /// based on the target screen's rotation. For example at Angle90 touching the on-screen
        /// top-right (T3) stores into T1. Release targets, and any orientation other than 90, 180
        /// or 270, return t unchanged.
        /// </summary>
        TargetID getRotatedStorageTarget(TargetID t)
        {
            TargetID rtn = t;

            switch (Bratetor.SolriTro.DisplayDevices.GetScreenOrientation(targetScreen.DeviceName))
            {
                case System.Windows.Forms.ScreenOrientation.Angle90:
                    switch (t)
                    {
                        case TargetID.T3_TOUCH_TOP_RIGHT: rtn = TargetID.T1_TOUCH_TOP_LEFT; break;
                        case TargetID.T7_TOUCH_BOTTOM_RIGHT: rtn = TargetID.T3_TOUCH_TOP_RIGHT; break;
                        case TargetID.T1_TOUCH_TOP_LEFT: rtn = TargetID.T5_TOUCH_BOTTOM_LEFT; break;
                        case TargetID.T5_TOUCH_BOTTOM_LEFT: rtn = TargetID.T7_TOUCH_BOTTOM_RIGHT; break;
                    }
                    break;
                
                case System.Windows.Forms.ScreenOrientation.Angle180:
                    switch (t)
                    {
                        case TargetID.T7_TOUCH_BOTTOM_RIGHT: rtn = TargetID.T1_TOUCH_TOP_LEFT; break;
                        case TargetID.T5_TOUCH_BOTTOM_LEFT: rtn = TargetID.T3_TOUCH_TOP_RIGHT; break;
                        case TargetID.T3_TOUCH_TOP_RIGHT: rtn = TargetID.T5_TOUCH_BOTTOM_LEFT; break;
                        case TargetID.T1_TOUCH_TOP_LEFT: rtn = TargetID.T7_TOUCH_BOTTOM_RIGHT; break;
                    }
                    break;

                case System.Windows.Forms.ScreenOrientation.Angle270:
                    switch (t)
                    {
                        case TargetID.T5_TOUCH_BOTTOM_LEFT: rtn = TargetID.T1_TOUCH_TOP_LEFT; break;
                        case TargetID.T1_TOUCH_TOP_LEFT: rtn = TargetID.T3_TOUCH_TOP_RIGHT; break;
                        case TargetID.T7_TOUCH_BOTTOM_RIGHT: rtn = TargetID.T5_TOUCH_BOTTOM_LEFT; break;
                        case TargetID.T3_TOUCH_TOP_RIGHT: rtn = TargetID.T7_TOUCH_BOTTOM_RIGHT; break;
                    }
                    break;
            }
            return rtn;
        }

        /// <summary>
        /// Computes pixel positions for the four targets and the margin guides from percentages of
        /// the target screen size, sets calibrationTarget for touch steps, and draws a green square
        /// for a touch step or a red one for a release step, plus the guide lines and the centred
        /// instructions.
        /// </summary>
        void drawTarget(System.Windows.Forms.PaintEventArgs e)
        {
            string infoText = "";

            Rectangle r = targetScreen.Bounds;
            screen_w  = r.Width;
            screen_h  = r.Height;
            screen_cx = screen_w / 2;
            screen_cy = screen_h / 2;

            // For example a 1920-wide screen with margin1X 14 gives x1 = 1920*14/100 = 268.
            int x1 = screen_w * margin1X / 100;
            int y1 = screen_h * margin1Y / 100;

            // Targets 2 and 4 measure X from the right edge and targets 3 and 4 measure Y from the
            // bottom edge.
            int x2 = screen_w * (100 - margin2X) / 100;
            int y2 = screen_h * margin2Y / 100;

            int x3 = screen_w * margin3X / 100;
            int y3 = screen_h * (100 - margin3Y) / 100;

            int x4 = screen_w * (100 - margin4X) / 100;
            int y4 = screen_h * (100 - margin4Y) / 100;

            // Guide lines use the derived margins set at the end of the constructor.
            int dx1 = screen_w * leftMargin / 100;
            int dx2 = screen_w * (100 - rightMargin) / 100;
            int dy1 = screen_h * topMargin / 100;
            int dy2 = screen_h * (100 - bottomMargin) / 100;

            int targetCx = 0;
            int targetCy = 0;

            infoText = "Touch and hold at the centre of the target";
            label_Guidance.ForeColor = Color.Green;
            bool bSetPosition = true;

            // Only touch steps kick the watchdog, and only when a paint happens; release steps and
            // NUM_TARGETS do not.
            switch (target)
            {
                case TargetID.T1_TOUCH_TOP_LEFT:
                    timer_Watchdog_Kick();//Reset the timer.
                    targetCx = x1; targetCy = y1;
                    break;
                case TargetID.T3_TOUCH_TOP_RIGHT:
                    timer_Watchdog_Kick();//Reset the timer.
                    targetCx = x2; targetCy = y2;
                    break;
                case TargetID.T5_TOUCH_BOTTOM_LEFT:
                    timer_Watchdog_Kick();//Reset the timer.
                    targetCx = x3; targetCy = y3;
                    break;
                case TargetID.T7_TOUCH_BOTTOM_RIGHT:
                    timer_Watchdog_Kick();//Reset the timer.
                    targetCx = x4; targetCy = y4;
                    break;
                // Release steps and NUM_TARGETS land here and keep the previous target position.
                default:
                    infoText = "Release the touch";
                    label_Guidance.ForeColor = Color.Red;
                    bSetPosition = false;
                    break;
            }

            if (bSetPosition)
            {
                calibrationTarget.X = targetCx;
                calibrationTarget.Y = targetCy;
            }

            Graphics graph = e.Graphics;
            graph.SmoothingMode = SmoothingMode.AntiAlias;
            int boxsize = 30;
            // A 30-pixel square centred on the target; integer halving makes it reach 15 pixels on
            // each side.
            Rectangle r2 = new Rectangle(calibrationTarget.X - boxsize / 2, calibrationTarget.Y - boxsize / 2, boxsize, boxsize);
            Point ptCentre = new Point(calibrationTarget.X, calibrationTarget.Y);
            if (bSetPosition)
            {
                graph.FillRectangle(greenBrush, r2);
            }
            else
            {
                graph.FillRectangle(redBrush, r2);
            }

            Pen blackPen = new Pen(Color.Black, 1f);
            Point p1 = new Point();
            Point p2 = new Point();


            // Top margin
            p1 = new Point(0, dy1);
            p2 = new Point(screen_w, dy1);
            graph.DrawLine(blackPen, p1, p2);

            // Bottom margin
            p1 = new Point(0, dy2);
            p2 = new Point(screen_w, dy2);
            graph.DrawLine(blackPen, p1, p2);

            p1 = new Point(dx1, 0);
            p2 = new Point(dx1, screen_h);
            graph.DrawLine(blackPen, p1, p2);

            p1 = new Point(dx2, 0);
            p2 = new Point(dx2, screen_h);
            graph.DrawLine(blackPen, p1, p2);
            blackPen.Dispose();


            // Label what's on the screen
            string sinfo = "";
            sinfo += "On-Board Controller Calibration";
            sinfo += "\n~~~\nCalibration data is saved";
            sinfo += "\nto the Touch Controller";
            sinfo += "\n~~~";
            sinfo += "\n'ENTER' - ignore changes to this calibration";
            sinfo += "\n'ESC' - restore default calibration";
            sinfo += "\n~~~";
            sinfo += "\n";
            label_Guidance.Text = sinfo + infoText;
            label_Guidance.Location = new Point(screen_cx - label_Guidance.Size.Width /2, screen_cy - label_Guidance.Size.Height /2) ;

            // screen_w/32 is an integer division before the float conversion; a 1920-wide screen
            // gives 60, clamped to 24, and a 640-wide screen gives 20.
            float fontsize = screen_w / 32;
            if (fontsize > 24)
            {
                fontsize = 24;
            }
            if (fontsize < 10)
            {
                fontsize = 10;
            }
            // The font is replaced only when its size, name or boldness differ, so repeated paints
            // do not allocate a new Font each time.
            if (label_Guidance.Font.Size != fontsize || label_Guidance.Font.Name != "Segoe UI" || !label_Guidance.Font.Bold)
            {
                label_Guidance.Font = new Font("Segoe UI", fontsize, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            }
        }

        /// <summary>
        /// Refreshes the display list, picks the screen bound to this controller and moves the form
        /// there maximized, falling back to the primary screen.
        /// </summary>
        internal string setScreen()
	    {
		    string rtnString="";

            Bratetor.SolriTro.MultiDisplaySetup.refreshDisplayList();
            RalviLix.UpdateControllerDisplayBindingFromRegistry();

            // Try a match for model first!
            targetScreen = MultiDisplaySetup.GetScreenForCalibration(touchController.DeviceDetails);

            // The window is set to Normal before moving it, because a maximized window keeps its
            // old position; maximizing after the move fills the chosen screen.
            if (targetScreen != null)
            {
                // Move form to correct screen - default load will go to primary!
                this.WindowState = FormWindowState.Normal;
                this.Location = new System.Drawing.Point(targetScreen.Bounds.Left, targetScreen.Bounds.Top);
                this.WindowState = FormWindowState.Maximized;
            }
            else
            {
                targetScreen = System.Windows.Forms.Screen.PrimaryScreen;
            }
            return rtnString;
	    }
        

        //
        // Events
        //

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            drawTarget(e);
        }

        /// <summary>
        /// Decodes one raw packet into isTouched, xPixel and yPixel, updates the touch and release
        /// timestamps, and adds a sample to the current storage slot while a touch step is active.
        /// Packets are dropped unless the controller is in silent touch data mode.
        /// </summary>
        private void delegate_SilentDataMode_TouchPacket(object sender, Bratetor.SolriTro.RawDataPacketEventArgs e)
        {
            if (touchController.rawDataState != Bratetor.SolriTro.TouchController.RawDataState.SilentTouchDataMode)
            {
                return;
            }

            // The shifted layout is used for every controller type except ZXY100, and also for a
            // ZXY100 when the port reports the HID device check as true.
            bool rev = true;
            if (touchController.touchControllerType == Bratetor.SolriTro.TouchController.TouchControllerType.ZXY100)
            {
                rev = false;
            }
            if (touchController.commsPort.isCrypteraHidEtsDevice())
            {
                rev = true;
            }

            if (rev)
            {
                // Parttd V3
                if ((byte)(e.DataBuffer[0] & 3) == 3)
                {
                    // In this layout a touch requires both low bits of byte 0 to be set.
                    isTouched = true;
                }
                else
                {
                    isTouched = false;
                }
                // Coordinates are little-endian: for example byte 3 = 16 and byte 2 = 5 give
                // 16*256+5 = 4101.
                xPixel = e.DataBuffer[3];
                xPixel *= (UInt16)256;
                xPixel += e.DataBuffer[2];
                yPixel = e.DataBuffer[5];
                yPixel *= (UInt16)256;
                yPixel += e.DataBuffer[4];
            }
            else
            {
                // In the other layout all three low bits must be set, and the coordinates start
                // one byte earlier.
                if ((byte)(e.DataBuffer[0] & 7) == 7)
                {
                    isTouched = true;
                }
                else
                {
                    isTouched = false;
                }
                xPixel = e.DataBuffer[2];
                xPixel *= (UInt16)256;
                xPixel += e.DataBuffer[1];
                yPixel = e.DataBuffer[4];
                yPixel *= (UInt16)256;
                yPixel += e.DataBuffer[3];
            }
            
            // Record the timestamp of a potential 'Touch' or 'Release' event.
            // These will be confirmed later...

            if (!prevIsTouched && isTouched)
            {
                // Potential touch happened.
                startOfTouchTimer = DateTime.Now;
            }
            else if (prevIsTouched && !isTouched)
            {
                // Potential release happened.
                startOfReleaseTimer = DateTime.Now;
            }

            // Now store a sample if touched
            if (isTouched)
            {
                startOfReleaseTimer = DateTime.Now; // It's positive. So a release isn't planned to happen yet.
                // Don't forget to create anything we need!
                if (allPoints == null)
                {
                    // One slot per TargetID value, each list created on first use.
                    allPoints = new List<Point>[(int)TargetID.NUM_TARGETS];
                }
                if (allPoints[(int)dataStoreTarget] == null)
                {
                    allPoints[(int)dataStoreTarget] = new List<Point>();
                }

                // Just get touch target points - not release points.
                if ((int)target % 2 == 1)
                {
                    // Only odd (touch) targets store points; during a release step the slot is
                    // even and nothing is added.
                    allPoints[(int)dataStoreTarget].Add(new Point(xPixel, yPixel));
                }

                // Erase when we've got enough samples.
                if (allPoints[(int)dataStoreTarget].Count == MaxSampleCount)
                {
                    // Runs right after the add, so a list reaching 50 drops its oldest point and
                    // never holds more than 49.
                    allPoints[(int)dataStoreTarget].RemoveAt(0);
                }
            }
            else
            {
                // Keeps moving the touch start while untouched, so hold time is measured from the
                // last untouched packet.
                startOfTouchTimer = DateTime.Now;
            }
            prevIsTouched = isTouched;
        }
        
        /// <summary>
        /// Advances through the steps: a touch held for at least 400 ms moves to the matching
        /// release step, and no touch for at least 150 ms moves to the next touch step, or to
        /// NUM_TARGETS after T8. Reaching NUM_TARGETS saves and closes; otherwise the panel
        /// repaints when the step has changed.
        /// </summary>
        private void timer_collectData_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while this tick runs and turned back on only at the end, so the
            // exit path leaves it stopped.
            timer_collectData.Enabled = false;

            if (bWaitForRelease)
            {
                // We are waiting for a release of the touch screen before we move to the next touch target.
                // (so that we don't get second offset point mixed in with our actual touch points.)
                if (!isTouched)
                {
                    TimeSpan intvl = DateTime.Now - startOfReleaseTimer;

                    // If a touch was previously active, we must confirm that the release
                    // lasted for at least a minimum time before we accept it as a valid release.
                    if (intvl.TotalMilliseconds >= releaseConfirmMs)
                    {
                        // After T8 the slot is not recomputed, since no further samples are
                        // stored.
                        if (target == TargetID.T8_RELEASE_BOTTOM_RIGHT)
                        {
                            // Last target
                            target = TargetID.NUM_TARGETS;
                        }
                        else
                        {
                            target++;
                            dataStoreTarget = getRotatedStorageTarget(target);
                        }
                        bWaitForRelease = false;
                    }
                }
            }
            else if (isTouched)
            {
                // We are waiting for a touch and now the touch screen is being touched
                // We confirm that it has been touched for a minimum number of milliseconds
                // before we accept it as a valid touch.
                TimeSpan intvl = DateTime.Now - startOfTouchTimer;
                // With 100 ms ticks, acceptance comes on the first tick after 400 ms of hold time.
                if (intvl.TotalMilliseconds >= touchAveragingPeriodMs)
                {
                    target++;
                    dataStoreTarget = getRotatedStorageTarget(target);
                    bWaitForRelease = true;
                }
            }

            // Make another attempt to exit the loop.
            if (target == TargetID.NUM_TARGETS)
            {
                // The full sequence runs T1 to T8 in order, so every touch slot has samples by the
                // time it gets here.
                exitForm(ExitAction.SAVE_NEW_CALIBRATION);
                return;
            }

            // Only refresh if things have changed
            if (target != prevTarget)
            {
                // A repaint also moves the target and, for touch steps, kicks the watchdog.
                panel_ControllerCalibration.Invalidate();
                prevTarget = target;
            }

            timer_collectData.Enabled = true;
        }

        /// <summary>
        /// Returns the integer mean of the stored points for slot t, truncated toward zero; for
        /// example X values 600 and 603 give 601.
        /// </summary>
        private Point getPointAverage(TargetID t)
        {
            int xSum = 0;
            int ySum = 0;
            // The slot must exist and be non-empty, otherwise this throws or the division below
            // fails on zero.
            int ptCount = allPoints[(int)t].Count;

            for (int i = 0; i < ptCount; i++)
            {
                Point p = allPoints[(int)t][i];
                xSum += p.X;
                ySum += p.Y;
            }

            return new Point(xSum / ptCount, ySum / ptCount);
        }

        /// <summary>
        /// Stops both timers, detaches from packets, turns silent mode off and puts back the saved
        /// device mode before applying the action, then closes the form in every case.
        /// </summary>
        private void exitForm(ExitAction exitAction)
        {
            this.timer_collectData.Enabled = false;
            this.timer_Watchdog.Enabled = false;

            touchController.rawDataPacketEvent -= new Bratetor.SolriTro.TouchController.RawDataPacketEvent(this.delegate_SilentDataMode_TouchPacket);
            touchController.SetSilentTouchDataMode(false);
            touchController.SetDeviceMode(deviceMode);
            
            switch (exitAction)
            {
                case ExitAction.RESTORE_PREVIOUS_CALIBRATION:
                    // Puts back the calibration saved in Load, undoing the reset.
                    touchController.RestoreSavedTouchCalibrationData(); 
                    break;

                case ExitAction.SAVE_NEW_CALIBRATION:
                    Point calibrationNWPixel,calibrationSEPixel;
                    calibrationNWPixel = new Point();
                    calibrationSEPixel = new Point();
                    // Corner positions on a 0 to 4096 scale from the derived margins; for example
                    // a left margin of 14 gives 4096*14/100 = 573.
                    calibrationNWPixel.X = 4096 * ((int)leftMargin) / 100;
                    calibrationNWPixel.Y = 4096 * ((int)topMargin) / 100;
                    calibrationSEPixel.X = 4096 * (100 - ((int)rightMargin)) / 100;
                    calibrationSEPixel.Y = 4096 * (100 - ((int)bottomMargin)) / 100;

                    Point p1 = getPointAverage(TargetID.T1_TOUCH_TOP_LEFT);
                    Point p2 = getPointAverage(TargetID.T3_TOUCH_TOP_RIGHT);
                    Point p3 = getPointAverage(TargetID.T5_TOUCH_BOTTOM_LEFT);
                    Point p4 = getPointAverage(TargetID.T7_TOUCH_BOTTOM_RIGHT);

                    // defaultP2 pairs the top-left X with the top-right Y, and defaultP4 pairs the
                    // bottom-right X with the bottom-left Y.
                    Point defaultP2 = new Point(p1.X, p2.Y);
                    Point defaultP4 = new Point(p4.X, p3.Y);

                    // When two targets share a margin along an axis, their readings are averaged;
                    // for example p1.X 600 and p3.X 620 give 610.
                    if (margin1X == margin3X)
                    {
                        defaultP2.X = (p1.X + p3.X) / 2;
                    }
                    if (margin2X == margin4X)
                    {
                        defaultP4.X = (p2.X + p4.X) / 2;
                    }
                    if (margin1Y == margin2Y)
                    {
                        defaultP2.Y = (p1.Y + p2.Y) / 2;
                    }
                    if (margin3Y == margin4Y)
                    {
                        defaultP4.Y = (p3.Y + p4.Y) / 2;
                    }
                    

                    // Passes the computed NW and SE corners together with the two combined
                    // measured points.
                    touchController.SetTouchCalibration(calibrationNWPixel, defaultP2, calibrationSEPixel, defaultP4);
                    break;
            }
            this.Close();
        }

        /// <summary>
        /// Restarts the one-second interval and clears the count, so the 20-second limit begins
        /// again.
        /// </summary>
        void timer_Watchdog_Kick()
        {
            timer_Watchdog.Enabled = false;
            timer_Watchdog.Interval = 1000;//1s
            watchdogTimer = 0;
            timer_Watchdog.Enabled = true;
        }

        /// <summary>
        /// Each tick adds one second; at 20 seconds without a kick the saved calibration is
        /// restored and the form closes.
        /// </summary>
        private void timer_Watchdog_Tick(object sender, EventArgs e)
        {
            timer_Watchdog.Enabled = false;
            watchdogTimer++;
            if (watchdogTimer >= 20)
            {
                exitForm(ExitAction.RESTORE_PREVIOUS_CALIBRATION);
            }
            else
            {
                timer_Watchdog.Enabled = true;
            }
        }


    }
}
