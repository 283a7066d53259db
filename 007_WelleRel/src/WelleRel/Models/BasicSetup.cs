/*
 * Provides the shared base for full-screen touch setup routines. It sizes itself to a target
 * screen, positions two guidance labels, draws numbered targets with arrows on a panel, and plays
 * two-note beep patterns. Subclasses supply the state machine, sampling, data processing and
 * settings restore through the abstract members, and share the state, target, timer and
 * orientation fields declared here. TargetScreen must be set before InitialiseGraphics, and
 * InitialiseGraphics should run before DrawTarget so the screen fields hold real sizes rather than
 * the 200 by 200 defaults.
 */
namespace WelleRel.Models
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Bratetor.SolriTro;

    // Base class to support various setup tasks such as location emulation and defining the direction of the touch surface
    public abstract class BasicSetup
    {
        public Screen TargetScreen;

        /// <summary>
        /// Master switch read by PlayTones; when false, no tone plays and the last-played pattern
        /// is left unchanged.
        /// </summary>
        private bool SoundsOn = true;

        /// <summary>
        /// Holds the last pattern PlayTones actually played, so a repeated request for the same
        /// pattern is skipped; because it starts at FailRestart, the first failure request is
        /// silent until another pattern has played.
        /// </summary>
        private TonePattern failTonePattern = TonePattern.FailRestart;

        #region Fields

        protected int screen_w = 200;
        protected int screen_h = 200;
        protected int screen_centreX = 100;
        protected int screen_centreY = 100;
        /// <summary>
        /// Corner inset set by InitialiseGraphics: a fifteenth of the smaller half-dimension, so
        /// 1920x1080 gives min(960, 540) / 15 = 36.
        /// </summary>
        private int bdr;
        /// <summary>
        /// One pixel less than bdr, so a target circle centred bdr in from a corner stays inside
        /// the screen edge.
        /// </summary>
        private int radius;

        /// <summary>
        /// Equals the count of drawable targets, CENTRE through TOP_RIGHT.
        /// </summary>
        protected const int NUM_TARGETS = 5;
        protected bool DebugText;

        protected TouchController touchController;
        protected Panel panel_Form;
        protected Label label_Guidance;
        protected Label label_UserMessage;
        protected States eState;
        protected TargetId target;
        protected int stateSeconds;
        protected ScreenOrientation osScreenAngle;
        protected Font largeFont;
        protected Tone fingerDownTone;
        protected Tone fingerUpTone;
        protected Tone failedTone;

        #endregion

        protected enum TonePattern
        {
            FingerDown,
            FingerUp,
            FailRestart
        }

        /// <summary>
        /// PlaySound sounds frequency1 then frequency2, each for duration milliseconds, through the
        /// kernel32 Beep call, which blocks until each note ends, so a tone holds the calling
        /// thread for twice the duration.
        /// </summary>
        protected struct Tone
        {
            public int frequency1;
            public int frequency2;
            public int duration;

            public Tone(int _frequency1, int _frequency2, int _duration)
            {
                frequency1 = _frequency1;
                frequency2 = _frequency2;
                duration = _duration;
            }

            public void PlaySound()
            {
                BasicSetup.Beep(frequency1, duration);
                BasicSetup.Beep(frequency2, duration);
            }
        }

        /// <summary>
        /// Progress steps run up to COMPLETE at 255 and every failure value is 256 or above, so one
        /// numeric comparison separates failures from the rest.
        /// </summary>
        protected enum States
        {
            NULL_STATE,
            PREP_CONTROLLER,
            BEFORE_CHANGING_GLASS_THICKNESS,
            CHANGING_GLASS_THICKNESS,
            GET_TOUCH,
            RELEASE_TOUCH,
            UPDATING_CONTROLLER,

            COMPLETE = 255,

            FAILED_UNKNOWN_ERROR = 256,
            FAILED_NO_TOUCH,
            FAILED_NO_RELEASE,
            FAILED_NOISE,
            FAILED_RESTORE_SETTINGS
        }

        /// <summary>
        /// getTargetNum prints the numeric value, so CENTRE is drawn as 1 and the corners as 2 to
        /// 5; the P and PISS names below are aliases of the corner values and add no new members.
        /// </summary>
        protected enum TargetId
        {
            NULL_TARGET,
            CENTRE,
            TOP_LEFT,
            BOTTOM_LEFT,
            BOTTOM_RIGHT,
            TOP_RIGHT,
            END_TARGET,

            // the sample points P2-P5 (corners, clockwise from top left) and the last one sampled
            P2 = TOP_LEFT, P3 = BOTTOM_LEFT, P4 = BOTTOM_RIGHT, P5 = TOP_RIGHT,
            PISS_P2 = P2, PISS_P3 = P3, PISS_P4 = P4, PISS_P5 = P5, PISS_MAX = P5
        }

        /// <summary>
        /// Finger-up plays the finger-down notes in reverse order, and the failure tone uses a
        /// lower pair; each note lasts 100 ms.
        /// </summary>
        protected BasicSetup()
        {
            fingerDownTone = new Tone(392, 262, 100);
            fingerUpTone = new Tone(262, 392, 100);
            failedTone = new Tone(262, 196, 100);
        }

        /// <summary>
        /// Win32 Beep: frequency in hertz, duration in milliseconds; returns false if the tone
        /// could not be played.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "Beep")]
        public static extern bool Beep(int freq, int duration);

        #region Public methods

        /// <summary>
        /// Throws if TargetScreen is null. Example: a 1920x1080 screen gives centre (960, 540), bdr
        /// 36 and radius 35.
        /// </summary>
        public void InitialiseGraphics()
        {
            screen_w = TargetScreen.Bounds.Width;
            screen_h = TargetScreen.Bounds.Height;
            screen_centreX = (screen_w / 2);
            screen_centreY = (screen_h / 2);
            bdr = Math.Min(screen_centreX, screen_centreY) / 15;
            radius = bdr - 1;
        }

        /// <summary>
        /// Centres both labels horizontally on panel_Form; the guidance label sits a tenth of the
        /// spare height down and the user message directly beneath it. Example: panel height 1080
        /// with labels 40 and 60 high puts guidance at y 98 and the message at 138. Label sizes
        /// must be final before this runs.
        /// </summary>
        public void CentreGraphics()
        {
            int x = 0;
            int y = 0;
            x = ((panel_Form.Size.Width - label_Guidance.Size.Width) / 2);
            y = ((panel_Form.Size.Height - label_Guidance.Height - label_UserMessage.Height) / 10);
            label_Guidance.Location = new Point(x, y);
            x = ((panel_Form.Size.Width - label_UserMessage.Size.Width) / 2);
            y = (label_Guidance.Location.Y + label_Guidance.Size.Height);
            label_UserMessage.Location = new Point(x, y);
        }

        public abstract void StartStateMachine();

        public abstract void sampleData();

        public abstract int checkState();

        public abstract bool restoreSettings();

        public abstract void stopStateMachine();

        #endregion

        #region Private methods

        /// <summary>
        /// Starts from the system-wide orientation; with a controller attached and more than one
        /// screen, it instead reads the orientation of the display that MultiDisplaySetup maps to
        /// that controller.
        /// </summary>
        protected void InitialiseScreenOrientation()
        {
            osScreenAngle = SystemInformation.ScreenOrientation;
            if (touchController != null)
            {
                if (Screen.AllScreens.Length > 1)
                {
                    string displayString = MultiDisplaySetup.GetDisplayNameByDeviceDetails(touchController.DeviceDetails);
                    osScreenAngle = DisplayDevices.GetScreenOrientation(displayString);
                }
            }

            if (DebugText)
            {
                Console.WriteLine("osAngle:" + osScreenAngle.ToString());
            }
        }

        /// <summary>
        /// Computes a target centre from the screen size, fills a blue circle there, adds an arrow
        /// from near the screen centre for corner targets, and writes the target number in white
        /// inside the circle.
        /// </summary>
        protected void DrawTarget(TargetId _targetID)
        {
            Graphics graphObj;
            int arrowHeadX = screen_centreX;
            int arrowHeadY = screen_centreY;
            int bdr = Math.Min(arrowHeadX, arrowHeadY) / 15;
            int radius = bdr - 1;
            int center_md;
            int center_height;
            // Created once and reused on later calls.
            if (largeFont == null)
            {
                largeFont = new Font("Arial Bold", 24);
            }

            switch (_targetID)
            {
                case TargetId.CENTRE:
                    center_md = this.screen_w / 2;
                    center_height = this.screen_h / 2;
                    break;
                case TargetId.TOP_LEFT:
                    center_md = bdr;
                    center_height = bdr;
                    break;
                case TargetId.BOTTOM_LEFT:
                    center_md = bdr;
                    center_height = (this.screen_h - bdr);
                    break;
                case TargetId.BOTTOM_RIGHT:
                    center_md = (this.screen_w - bdr);
                    center_height = (this.screen_h - bdr);
                    break;
                case TargetId.TOP_RIGHT:
                    center_md = (this.screen_w - bdr);
                    center_height = bdr;
                    break;
                // Nothing is drawn and no Graphics object is created for these values.
                case TargetId.NULL_TARGET:
                case TargetId.END_TARGET:
                default:
                    return;
            }

            // Drawing through CreateGraphics is not kept by the panel, so a repaint of panel_Form
            // erases it and the target has to be drawn again.
            graphObj = panel_Form.CreateGraphics();
            graphObj.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rec = new Rectangle(center_md - radius, center_height - radius, radius * 2, radius * 2);
            SolidBrush brush = new SolidBrush(Color.Blue);

            graphObj.FillEllipse(brush, rec);

            // Only corner targets get an arrow, because CENTRE sits at screen_w / 2, which equals
            // arrowHeadX; this also keeps dx nonzero for the Atan division below.
            if (center_md != arrowHeadX) // drawing an arrow
            {
                int dx = (center_md - this.screen_centreX);
                int dy = (center_height - this.screen_centreY);

                // The head end lands 85% of the way toward the target and the tail moves 3% back
                // toward the centre. Example at 1920x1080 for TOP_LEFT (36, 36): dx -924, dy -504,
                // head end (175, 112), tail (63, 51), with integer division truncating toward
                // zero.
                arrowHeadX += dx * 85 / 100;
                arrowHeadY += dy * 85 / 100;
                center_md -= dx * 3 / 100;
                center_height -= dy * 3 / 100;

                PointF pt_tail = new PointF(center_md, center_height);
                PointF pt_head = new PointF(arrowHeadX, arrowHeadY);

                // A thick blue stroke with round caps is drawn first, then a 1-pixel white line
                // along its middle using the same pen.
                Pen arrow_pen = new Pen(Color.Blue, radius);
                arrow_pen.StartCap = LineCap.Round;
                arrow_pen.EndCap = LineCap.Round;
                graphObj.DrawLine(arrow_pen, pt_tail, pt_head);
                arrow_pen.Color = Color.White;
                arrow_pen.Width = 1;
                graphObj.DrawLine(arrow_pen, pt_tail, pt_head);

                brush.Color = Color.Blue;

                graphObj.FillEllipse(brush, pt_head.X - 5, pt_head.Y - 5, 10, 10);
                graphObj.DrawEllipse(arrow_pen, pt_head.X - 5, pt_head.Y - 5, 10, 10);

                PointF ptDx1;
                PointF ptDx2 = ptDx1 = pt_tail;
                // Atan only covers half a turn, so pi is added when dx > 0 to keep the angle
                // pointing from the tail back toward the centre. The two 10-pixel wings at ±pi/7
                // then form a triangle whose tip is pt_tail, pointing at the target. Example: dx
                // -924, dy -504 gives about 0.50 rad.
                double angle = Math.Atan((double)dy / (double)dx);
                if (dx > 0) angle += Math.PI;
                SizeF dirVect1 = new SizeF((float)(10 * Math.Cos(angle + Math.PI / 7)), (float)(10 * Math.Sin(angle + Math.PI / 7)));
                SizeF dirVect2 = new SizeF((float)(10 * Math.Cos(angle - Math.PI / 7)), (float)(10 * Math.Sin(angle - Math.PI / 7)));
                ptDx1 += dirVect1;
                ptDx2 += dirVect2;
                PointF[] points = { pt_tail, ptDx1, ptDx2 };
                graphObj.FillPolygon(brush, points);
                graphObj.DrawPolygon(arrow_pen, points);
                arrow_pen.Dispose();
            }

            // Centres the number text inside the target rectangle rec.
            StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip);
            stringFormat.Alignment = StringAlignment.Center;
            stringFormat.LineAlignment = StringAlignment.Center;

            brush.Color = Color.White;
            graphObj.DrawString(getTargetNum(_targetID), largeFont, brush, rec, stringFormat);
            stringFormat.Dispose();
            brush.Dispose();
            graphObj.Dispose();
        }

        protected String getTargetNum(TargetId _targetID)
        {
            return Enum.Format(typeof(TargetId), _targetID, "d");
        }

        /// <summary>
        /// Plays a pattern only when sounds are on and it differs from the last pattern played,
        /// then records it; the same pattern requested twice in a row sounds once.
        /// </summary>
        protected void PlayTones(TonePattern _tonePattern)
        {
            if ((SoundsOn) && (_tonePattern != failTonePattern))
            {
                switch (_tonePattern)
                {
                    case TonePattern.FingerDown:
                        fingerDownTone.PlaySound();
                        break;
                    case TonePattern.FingerUp:
                        fingerUpTone.PlaySound();
                        break;
                    case TonePattern.FailRestart:
                        failedTone.PlaySound();
                        break;
                    default:
                        break;
                }

                failTonePattern = _tonePattern;
            }
        }

        #endregion
        protected abstract void wipeTouchSamples();
        protected abstract void processData();
    }
}
