/*
 * Abstract base for a touch-setup state machine. It holds the touch controller, the form panel and
 * guidance labels, screen geometry, the current state and target, and abstract hooks that
 * subclasses implement to start, sample, process, check, restore and stop. It also provides shared
 * helpers: reading the screen orientation, sizing the geometry from TargetScreen, centring the two
 * labels, drawing a numbered target with an arrow pointing to it, and playing beep patterns.
 * TargetScreen must be set before initTheGraphics, and initTheGraphics should run before
 * drawTarget, because drawTarget reads screen_w, screen_h, screen_cx and screen_cy, which
 * otherwise keep their 200/100 defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Bratetor.SolriTro;

namespace WelleRel
{

    public abstract class BasicSetup
    {
        /// <summary>
        /// Placeholder geometry that stays in use until initTheGraphics overwrites it from
        /// TargetScreen.
        /// </summary>
        protected int screen_w = 200;
        protected int screen_h = 200;
        protected int screen_cx = 100;
        protected int screen_cy = 100;
        private Boolean SoundsOn = true;

        protected Boolean DebugText;

        protected Bratetor.SolriTro.TouchController touchController;
        protected Panel panel_Form;
        protected Label label_Guidance;
        protected Label label_UserMessage;

        /// <summary>
        /// Equals the five targets between NULL_TARGET and END_TARGET (values 1 to 5).
        /// </summary>
        protected const int NUM_TARGETS = 5;

        /// <summary>
        /// Working states take the values 0 to 6; COMPLETE is fixed at 255 and the failure states
        /// follow it at 256 to 260.
        /// </summary>
        protected enum States
        {
            NULL_STATE = 0,
            PREP_CONTROLLER,
            BEFORE_CHANGING_GLASS_THICKNESS,
            CHANGING_GLASS_THICKNESS,
            GET_TOUCH,
            RELEASE_TOUCH,
            UPDATING_CONTROLLER,

            COMPLETE = 255,
            FAILED_UNKNOWN_ERROR = 256,
            FAILED_NO_TOUCH = 257,
            FAILED_NO_RELEASE = 258,
            FAILED_NOISE = 259,
            FAILED_RESTORE_SETTINGS = 260,
        }
        protected States eState;

        /// <summary>
        /// The numeric value of each target is the number drawn inside its circle (through
        /// getTargetNum), so reordering these members renumbers the targets on screen.
        /// </summary>
        protected enum TargetId
        {
            NULL_TARGET = 0,
            CENTRE,
            TOP_LEFT,
            BOTTOM_LEFT,
            BOTTOM_RIGHT,
            TOP_RIGHT,
            END_TARGET,
        }
        protected TargetId target = TargetId.NULL_TARGET;

        protected enum TonePattern { FingerDown, FingerUp, FailRestart };
        /// <summary>
        /// Starts as FailRestart, so if the first pattern requested is FailRestart it plays no
        /// sound.
        /// </summary>
        private TonePattern memTP = TonePattern.FailRestart;

        protected int stateSeconds = 0;

        public Screen TargetScreen;

        protected abstract void wipeTouchSamples();

        public abstract void startStateMachine();

        public abstract void sampleData();

        public abstract int checkState();

        public abstract Boolean restoreSettings();

        public abstract void stopStateMachine();

        protected abstract void processData();

        /// <summary>
        /// Beep blocks the calling thread for its duration, so each two-note pattern holds the
        /// caller for about 200 ms.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern Boolean Beep(int freq, int duration);

    
        protected ScreenOrientation osScreenAngle;
  
        /// <summary>
        /// Starts from the primary display's orientation. Only when a controller is present and
        /// more than one screen exists does it look up the display that matches the controller and
        /// use that display's orientation instead.
        /// </summary>
        protected void initScreenOrientation()
        {
            osScreenAngle = SystemInformation.ScreenOrientation;
            if( touchController != null && Screen.AllScreens.Length > 1)
            {
                String displayName = MultiDisplaySetup.GetDisplayNameByDeviceDetails(touchController.DeviceDetails);
                osScreenAngle = DisplayDevices.GetScreenOrientation(displayName);
            }

            if (DebugText)
            {
                Console.WriteLine("osAngle:" + osScreenAngle.ToString());
            }
        }

        protected Font fontLrg;

        /// <summary>
        /// Example: for a 1920x1080 screen, screen_cx = 960, screen_cy = 540, bdr = 540 / 15 = 36
        /// and radius = 35.
        /// </summary>
        public void initTheGraphics()
        { 
            screen_w = TargetScreen.Bounds.Width;
            screen_h = TargetScreen.Bounds.Height;
            screen_cx = screen_w / 2;
            screen_cy = screen_h / 2;
            bdr = Math.Min(screen_cx, screen_cy) / 15;
            radius = bdr - 1;
        }

        /// <summary>
        /// drawTarget declares locals with these same names and recomputes them, so it does not
        /// read these fields.
        /// </summary>
        private int bdr;
        int radius = 0;

        /// <summary>
        /// Centres each label horizontally. The guidance label sits at a tenth of the height left
        /// over after both labels, and the message label sits directly under it. Example: a
        /// 800-pixel panel with labels 40 and 30 high puts guidance at y = 730 / 10 = 73 and the
        /// message at 113.
        /// </summary>
        public void centreTheGraphics()
        {
            int x = 0;
            int y = 0;
            x = (panel_Form.Size.Width - label_Guidance.Size.Width) / 2;
            y = ((panel_Form.Size.Height - label_Guidance.Height - label_UserMessage.Height) / 10);
            label_Guidance.Location = new Point(x, y);

            x = (panel_Form.Size.Width - label_UserMessage.Size.Width) / 2;
            y = label_Guidance.Location.Y + label_Guidance.Size.Height;
            label_UserMessage.Location = new Point(x, y);
        }

        /// <summary>
        /// Draws directly onto the panel through CreateGraphics, so nothing is retained: a repaint
        /// of the panel erases the target.
        /// </summary>
        protected void drawTarget(TargetId t)
        {
            int sx = 0;
            int sy = 0;
            int cx = screen_cx;
            int cy = screen_cy;
            int bdr = Math.Min(cx, cy) / 15;

            int radius = bdr - 1;
            // The previous font is disposed before a new one is created, so repeated calls do not
            // pile up font handles.
            if (fontLrg != null) fontLrg.Dispose();
            fontLrg = new System.Drawing.Font("Arial Bold", 24);

            switch (t)
            {
                default:
                // NULL_TARGET, END_TARGET and any value not listed return before anything is
                // drawn.
                case TargetId.NULL_TARGET:
                    return;
                case TargetId.CENTRE:
                    sx = screen_w / 2;
                    sy = screen_h / 2;
                    break;
                case TargetId.TOP_LEFT:
                    // Corner targets sit bdr pixels in from the edges, so a circle of radius bdr -
                    // 1 fits fully on screen.
                    sx = bdr;
                    sy = bdr;
                    break;
                case TargetId.BOTTOM_LEFT:
                    sx = bdr;
                    sy = screen_h - bdr;
                    break;
                case TargetId.BOTTOM_RIGHT:
                    sx = screen_w - bdr;
                    sy = screen_h - bdr;
                    break;
                case TargetId.TOP_RIGHT:
                    sx = screen_w - bdr;
                    sy = bdr;
                    break;
            }

            Graphics g = panel_Form.CreateGraphics();

            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle ellipseRectangle = new Rectangle(sx - radius, sy - radius, radius * 2, radius * 2);

            SolidBrush myBrush = new SolidBrush(Color.Blue);
            g.FillEllipse(myBrush, ellipseRectangle);

            
            // Only the corner targets get an arrow. For CENTRE, sx equals cx, and this guard also
            // keeps dx non-zero for the Atan division below.
            if (sx != cx)
            {
                int dx =  sx - screen_cx;
                int dy =  sy - screen_cy;
                // The arrow runs from 85% of the way out from the centre to 3% of the way in from
                // the target. Example on 1920x1080 with TOP_LEFT: dx = -924 and dy = -504, so with
                // truncating integer division the inner end is (960 - 785, 540 - 428) = (175, 112)
                // and the tip is (36 + 27, 36 + 15) = (63, 51).
                cx  = cx + ((dx * 85) / 100);
                cy  = cy + ((dy * 85) / 100);
                sx = sx - ((dx * 3) / 100);
                sy = sy - ((dy * 3) / 100);
                
                PointF Pto1 = new PointF(sx, sy);
                PointF Pto2 = new PointF(cx, cy);

                // First a thick blue stroke as wide as the radius with round caps, then a 1-pixel
                // white line over it, then a small dot at the inner end.
                Pen customPen = new Pen(Color.Blue, radius);
                customPen.StartCap = LineCap.Round;
                customPen.EndCap = LineCap.Round;

                g.DrawLine(customPen, Pto1, Pto2);

                customPen.Color = Color.White;
                customPen.Width = 1;
                g.DrawLine(customPen, Pto1, Pto2);

                myBrush.Color = Color.Blue;
                g.FillEllipse(myBrush, Pto2.X - 5, Pto2.Y - 5, 10, 10);
                g.DrawEllipse(customPen, Pto2.X - 5, Pto2.Y - 5, 10, 10);

                PointF Pto3 = Pto1;
                PointF Pto4 = Pto1;
               
                // Atan only returns angles facing positive x. Adding pi when dx > 0 makes dang
                // always point from the target back toward the centre, so the barbs trail inward
                // and the arrowhead at Pto1 points at the target.
                double dang = Math.Atan((double)dy / dx);

                if (dx > 0)
                {
                    dang = dang + Math.PI;
                }
           
                // Each barb is 10 pixels long and is turned by the same fixed angle to either side
                // of dang.
                SizeF dir1 = new SizeF((float)(10 * Math.Cos(dang + 0.4487989505128276)), (float)(10 * (Math.Sin(dang + 0.4487989505128276))));
                SizeF dir2 = new SizeF((float)(10 * Math.Cos(dang - 0.4487989505128276)), (float)(10 * (Math.Sin(dang - 0.4487989505128276))));

                Pto3 = Pto3 + dir1;
                Pto4 = Pto4 + dir2;

                PointF[] ptsPolygon = { Pto1, Pto3, Pto4 };

                g.FillPolygon(myBrush, ptsPolygon);
                g.DrawPolygon(customPen, ptsPolygon);
                customPen.Dispose();
            }

            // Centres the number both ways inside the circle's bounding rectangle; NoClip lets the
            // text extend past the rectangle instead of being cut off.
            StringFormat centre_format = new StringFormat(StringFormatFlags.NoClip);
            centre_format.Alignment = StringAlignment.Center;
            centre_format.LineAlignment = StringAlignment.Center;
            myBrush.Color = Color.White;

            String TargetNum = getTargetNum(t);
            g.DrawString(TargetNum, fontLrg, myBrush, ellipseRectangle, centre_format);
            centre_format.Dispose();
            myBrush.Dispose();
            g.Dispose();
   
        }

        /// <summary>
        /// The "d" format gives the enum's integer value as text; for example, TOP_RIGHT gives "5".
        /// </summary>
        protected String getTargetNum(TargetId t)
        {
            return Enum.Format(typeof(TargetId), t, "d");
        }


        /// <summary>
        /// Plays nothing when sounds are off, and skips a pattern equal to the last one played, so
        /// calling FingerDown twice in a row beeps once. FingerDown falls from 392 Hz to 262 Hz,
        /// FingerUp rises between the same two notes, and FailRestart falls lower, from 262 Hz to
        /// 196 Hz.
        /// </summary>
        protected void PlayTones(TonePattern tp)
        {
            if (SoundsOn)
            {
                if (tp != memTP)
                {
                    switch (tp)
                    {
                        case TonePattern.FingerDown:
                            Beep(392, 100);
                            Beep(262, 100);
                            break;
                        case TonePattern.FingerUp:
                            Beep(262, 100);
                            Beep(392, 100);
                            break;
                        case TonePattern.FailRestart:
                            Beep(262, 100);
                            Beep(196, 100);
                            break;
                    }

                    // The last pattern is recorded only after it has actually played, so a muted
                    // request does not suppress the next one.
                    memTP = tp;
                }
            }
        }
    }
}
